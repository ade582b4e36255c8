using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The transfer code issue: asks the server for this account's transfer code through GUITransfer
/// and shows it with the user code and the code's expiry, to be entered on the other device
/// (PopupTransferInput).
/// </summary>
[RequireComponent(typeof(GUITransfer))]
public class PopupTransferPrint : UIWindow
{
	[SerializeField]
	private UILabel m_userCode;
	[SerializeField]
	private UILabel m_transferCode;
	[SerializeField]
	private UILabel m_expireTime;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		GUITransfer.GetTransferCode(this);
	}

	private void GetOK()
	{
		TransferData transfer = masterDataManager.Instance.userEtcData.transferData;
		m_userCode.text = masterDataManager.Instance.userDataInfo.UserCode;
		m_transferCode.text = transfer.TransferCode;
		m_expireTime.text = transfer.ExpireTime;
	}
}

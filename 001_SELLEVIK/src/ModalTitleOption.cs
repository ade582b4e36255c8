/*
 * Title-screen options window. Each action first checks isLock and returns if it is set, then sets
 * it, so only one sub-popup or help request runs at a time. The lock is cleared by the popup's
 * close callback or by the API callbacks. Initialize shows the account object only when
 * mailBkupFlg is set; otherwise it hides it and shifts m_offsetTransform by m_offset.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// メニュー画面のオプション
/// </summary>
public class ModalTitleOption : UIWindow
{
	/// <summary> ひも付け無しバージョン用バックアップ</summary>
	[SerializeField]
	private GameObject m_accountObject = null;
	[SerializeField]
	private float m_offset = 0f;
	[SerializeField]
	private Transform m_offsetTransform = null;

	bool isLock;

	public override void Hide ()
	{
		// Setting the lock stops any action from starting once closing has begun.
		if(this.isLock) { return; }
		this.isLock = true;
		base.Hide ();
	}

    public void OnTransfer()
	{
		if(this.isLock) { return; }
		this.isLock = true;
		UIManager.ShowModal("PopupTransferTitle", null, (Dictionary<string, object> d) => {
			this.UnLock ();
		});
	}

	public void OnRedl()
	{
		if(this.isLock) { return; }
		this.isLock = true;
		UIManager.ShowModal("PopupRedlConfirm", null, (Dictionary<string, object> d) => {
			this.UnLock ();
			// A "DataCleared" result is passed on to this window's own caller through its return
			// data.
			if(d != null && d.ContainsKey("DataCleared"))
			{
				//会員情報画面でデータクリアを実行した
				AddToReturnData("DataCleared", true);
			}
		});
	}

	public void OnAccount()
	{
		if(this.isLock) { return; }
		this.isLock = true;
		UIManager.ShowModal("PopupAccountRecover", null, (Dictionary<string, object> d) => {
			this.UnLock ();
		});
	}

	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);

		if (masterDataManager.Instance.mailBkupFlg == true)
		{
			if (m_accountObject != null)
			{
				m_accountObject.SetActive(true);
			}
		}
		else
		{
			if (m_accountObject != null)
			{
				m_accountObject.SetActive(false);
			}
			if (m_offsetTransform != null)
			{
				Util.SetLocalY(m_offsetTransform,m_offsetTransform.localPosition.y+m_offset);
			}
		}
	}

	public void GoHelp()
	{
		if(isLock) { return; }
		isLock = true;

		// Without initialised OAuth it authenticates first, and cbSuccessForOAuth then makes the
		// same support URL request. Any failure calls UnLock.
		if (NpOAuthController.isInitialized ())
		{
			APIAgent.Instance.Access( APIAccessId.ID.SYSTEM_GET_COMPASS_SUPPORT_URL, this, "SupportSuccess", "UnLock" );
		}
		else
		{
			APIAgent.Instance.AccessOAuth(this,"cbSuccessForOAuth","cbErrorForOAuth");
		}
	}
	
	void SupportSuccess()
	{
		Application.OpenURL(masterDataManager.Instance.userTemporary.m_oStrCompassSupoortUrl);

		isLock = false;
	}

	void UnLock()
	{
		isLock = false;
	}

	void cbSuccessForOAuth()
	{
		APIAgent.Instance.Access( APIAccessId.ID.SYSTEM_GET_COMPASS_SUPPORT_URL, this, "SupportSuccess", "UnLock" );
	}
	
	void cbErrorForOAuth()
	{
		UnLock();
	}
}

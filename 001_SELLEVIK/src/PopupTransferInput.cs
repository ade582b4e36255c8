using UnityEngine;

/// <summary>
/// The transfer code entry: the user code and the transfer code that the other device issued
/// (PopupTransferPrint) go to the server through GUITransfer; once it takes them this device is
/// that account (APIAccessForSystem.TakeOverAccount), and it signs in again from the title.
/// </summary>
[RequireComponent(typeof(GUITransfer))]
public class PopupTransferInput : UIWindow
{
	[SerializeField]
	private UIInput m_userCode;
	[SerializeField]
	private UIInput m_transferCode;

	public void OnSend()
	{
		GUITransfer.SendTransferCode(m_userCode.value, m_transferCode.value, this);
	}

	private void SendOK()
	{
		GUITransfer.SendOK();
		APIAgent.Instance.CallScreenForLogin();
	}

	private void SendFail()
	{
		GUITransfer.SendFail();
	}
}

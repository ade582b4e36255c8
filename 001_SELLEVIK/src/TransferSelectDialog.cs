using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Dialog that opens the code entry, code issue or mail account popup as a modal.
/// </summary>
public class TransferSelectDialog : UIWindow {
	
	//Transfer Select Dialog
	[SerializeField]GameObject m_accountObject;	//mail bkup account
	[SerializeField]float m_offset;				//置く場所のオフセット
	[SerializeField]Transform m_offsetTransform;	//オフセット値を新たに置く座標

	/// <summary>
	/// GOes the transfer input.
	/// </summary>
	public void GoTransferInput()
	{
		UIManager.ShowModal("PopupTransferInput");
		Debug.Log("TRANSFER INPUT");
	}
	
	/// <summary>
	/// GOes the transfer issue.
	/// </summary>
	public void GoTransferIssue()
	{
		UIManager.ShowModal("PopupTransferPrint");
		Debug.Log("TRANSFER ISSUE");
	}
	
	/// <summary>
	/// GOes the account.
	/// </summary>
	public void GoAccount()
	{
		UIManager.ShowModal("PopupAccountEntry");
		// The log text matches GoTransferIssue, so logs alone cannot tell these two actions apart.
		Debug.Log("TRANSFER ISSUE");
	}
	
	/// <summary>
	/// Backs the button.
	/// </summary>
	public void BackButton()
	{
		OnBack();
	}
	
	
	/// <summary>
	/// Initialize the specified data and cb.
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="cb">Cb.</param>
	public override void Initialize( Dictionary<string,object> data, System.Action<Dictionary<string,object>> cb)
	{
		base.Initialize(data,cb);
		
		// The flag is read once per Initialize, so a change while the dialog is open is not
		// reflected.
		if( masterDataManager.Instance.mailBkupFlg ) {
			//mail backup有効
			m_accountObject.SetActive(true);
		}
		else {
			//mail backup無効
			m_accountObject.SetActive(false);
			// With mail backup off the account row is hidden, so the element at m_offsetTransform
			// is moved by m_offset to close the gap.
			Util.SetLocalY(m_offsetTransform, m_offsetTransform.localPosition.y + m_offset);
		}
	}
}

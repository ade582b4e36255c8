using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks whether to retire from the battle: ButtonIndex 0 to retire, 1 to go on. An "addMessage"
/// (the arena's warning about its coins) is shown under the question.
/// </summary>
public class ModalRetireConfirmation : UIWindow
{
	[SerializeField]
	protected UILabel m_addMessageLabel;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		string addMessage = UIUtil.GetData<string>(data, "addMessage", string.Empty);
		if (m_addMessageLabel != null)
		{
			m_addMessageLabel.text = addMessage;
			m_addMessageLabel.gameObject.SetActive(!string.IsNullOrEmpty(addMessage));
		}
	}

	public void OnRetire()
	{
		AddToReturnData("ButtonIndex", 0);
		Hide();
	}

	public void OnCancel()
	{
		AddToReturnData("ButtonIndex", 1);
		Hide();
	}

	public override void OnBack()
	{
		OnCancel();
	}
}

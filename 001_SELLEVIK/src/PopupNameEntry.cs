/*
 * Name entry popup: OnNameEntory sends the typed name to the server when it has 1 to 10
 * characters. On success it calls the callback given to Initialize with null and hides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupNameEntry : UIWindow
{
	public static PopupNameEntry instance;

	[SerializeField]
	private UILabel entryName;

	private Action<Dictionary<string, object>> endAction;

	/// <summary>
	/// Back input does nothing while this popup is open.
	/// </summary>
	public override void OnBack()
	{
	}

	private void Awake()
	{
		// The static instance points to the most recently awakened popup.
		instance = this;
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		// The callback is withheld from the base window and kept in endAction, so it runs only
		// after the name is set.
		base.Initialize(data, null);
		endAction = cb;
	}

	protected void Update()
	{
	}

	private void NameEntory()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
		APIAccessParameter aPIAccessParameter = new APIAccessParameter();
		aPIAccessParameter.m_oStrNewPlayerName = entryName.text;
		APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_SET_USER_NAME, this, "EntrySuccess", "EntryError", aPIAccessParameter);
	}

	private void EntrySuccess()
	{
		endAction(null);
		Hide();
	}

	private void EntryError()
	{
	}

	public void OnNameEntory()
	{
		// Length counts UTF-16 characters, e.g. an 11-character name is ignored without feedback.
		if (entryName.text != string.Empty && entryName.text.Length <= 10)
		{
			NameEntory();
		}
	}

	public void OnTransfer()
	{
		UIManager.ShowModal("PopupTransferInput");
	}
}

/*
 * Takes a numeric room passcode and asks the server for that private PvP room. On success it opens
 * PopupPvPBattleReady as a private join. Every outcome ends by hiding this popup, and hiding also
 * resets swipe gestures.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopupPvPCodeInput : UIWindow
{
	[SerializeField]
	private UILabel T_CODE;
	private bool clickedFlag = false;
	#region Delegates


	#endregion

	#region Constants


	#endregion

	#region Enums


	#endregion

	#region UI Elements


	#endregion

	#region Public Methods

	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);
		GestureManager.Instance.IsOtherUI = true;
		clickedFlag = false;
	}

	public void OnEnter ()
	{
		if (T_CODE != null) {
			string code = T_CODE.text;  
			if (isVaild (ref code)) {
				// clickedFlag blocks duplicate requests from repeated taps until Hide clears it.
				if (!clickedFlag) {
					clickedFlag = true;
					RequestLobbyInfo (code);
				}
			} else {
				string title = UIManager.LocalizeTitleKey ("ERROR_PVP_ROOM_JOIN_PASS_INVALID");
				string msg = UIManager.LocalizeKey ("ERROR_PVP_ROOM_JOIN_PASS_INVALID");
				ShowInputError (title, msg);
			}
		}
	}

	public void OnCancel ()
	{
		GestureManager.Instance.SwipeReset ();
		base.Hide ();
	}

	private void ShowInputError (string title, string msg)
	{
		Dictionary<string, object> _data = new Dictionary<string, object> ();
		_data.Add ("Title", title);
		_data.Add ("Message", msg);
		_data.Add ("ConfirmText", UIManager.LocalizeKey ("BATTLEMENU_BUTTON1"));
		UIManager.ShowModal ("ModalMessage", _data, result => {
			//タップされたら閉じてトップに戻る
			Hide ();
		});
	}

	/// <summary>
	/// Passes only text that int.TryParse accepts. "0042" passes and is sent unchanged. Empty text,
	/// "12a", or a value past int range such as "3000000000" fails.
	/// </summary>
	private bool isVaild (ref string _id)
	{
		bool result = true;
		int _code = 0;
		
		if (string.IsNullOrEmpty (_id)) {
			result = false;
		}
		if (!int.TryParse (_id, out _code)) {
			result = false;
		}
		return result;
	}

	private void RequestLobbyInfo (string _password)
	{
		if (APIAgent.Instance != null) {
			var APIParam = new APIAccessParameter ();
			APIParam.m_nPvpPassword = _password;
			// The success and failure handlers are named by string, so renaming those methods
			// means changing these arguments too.
			APIAgent.Instance.Access (APIAccessId.ID.API_ArenaFriendRoomInfo, this, "GetRoomSucess", "GetRoomFail", APIParam);
		} else {
			GetRoomFail ();
		}
	}

	void GetRoomSucess ()
	{
		Hide ();
		Dictionary<string, object> data = new Dictionary<string, object> ();
		data.Add ("JoinType", PvPInfomation.JOIN_TYPE.PRIVATE_JOIN);
		UIManager.ShowModal ("PopupPvPBattleReady", data, null);
	}

	void GetRoomFail ()
	{
		Hide ();
	}

	/// <summary>
	/// Clears clickedFlag, then closes through OnCancel, which also calls SwipeReset.
	/// </summary>
	public override void Hide ()
	{
		try {
			clickedFlag = false;
			OnCancel ();
		} catch (Exception e) {
			Debug.Log (e.Message);
		}
	}
	#endregion
}

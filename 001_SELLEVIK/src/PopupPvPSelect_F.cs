/*
 * Offers creating or joining a private PvP room. Actions received in Initialize let room creation
 * remove the caller's party widget before PopupPvPBattleReady opens and rebuild it after that
 * modal closes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
// UIWindos - PopupPvPSelect_F
public class PopupPvpSelect_F : UIWindow

{
    #region UIParameters

    #endregion

	private Action m_LoadPartyHolderAction = null;
	private Action m_DestroyPartyAction = null;

    #region UIMethods

    public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{

        base.Initialize(data,cb);

		GestureManager.Instance.IsOtherUI = true;


		// 閉じたあとに呼ぶアクションの受け取り
		if (data != null && data.ContainsKey ("LoadParty")) {
			m_LoadPartyHolderAction = (Action)data ["LoadParty"];
		}
		if (data != null && data.ContainsKey ("DestoryParty")) {
			m_DestroyPartyAction = (Action)data ["DestoryParty"];
		}

    }

    #endregion

    #region UIButtonMessage
    public void OnCreateRoom ()
	{
		OnCancel ();
		//ボタンを押し終わったらパーティを破棄する。
		if (m_DestroyPartyAction != null) {
			m_DestroyPartyAction ();
		}

		Dictionary<string, object> data = new Dictionary<string, object> ();
		data.Add ("JoinType", PvPInfomation.JOIN_TYPE.PRIVATE_CREATE_ROOM);
		UIManager.ShowModal ("PopupPvPBattleReady", data, dict => {
			//モーダルから戻ってきたらパーティを再表示する。
			if (m_LoadPartyHolderAction != null) {
				m_LoadPartyHolderAction ();
			}
		});
    }
    public void OnEntryRoom ()
	{
		// Joining skips the party actions and hands off to the passcode popup.
		OnCancel ();
		UIManager.ShowModal ("PopupPvPCodeInput", null);
    }

    public void OnCancel()
    {
		GestureManager.Instance.SwipeReset ();
		base.Hide ();
    }

	public override void OnFinal ()
	{
		// Resets swipe state on final teardown as well as on cancel.
		GestureManager.Instance.SwipeReset ();
		base.OnFinal ();
	}

    #endregion

}

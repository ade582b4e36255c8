/*
 * Confirms leaving the player's guild or, when the "isBreakUp" parameter is true, breaking it up.
 * Initialize reads the flag, picks the matching localized title, caution and confirmation texts,
 * and keeps the OK button disabled for two seconds. Accepting sends GUILD_LEAVE or GUILD_BREAK_UP
 * with the current guild id. m_isLock then blocks both buttons until the success toast finishes or
 * the failure callback runs. A successful request closes all modals and opens the current guild
 * top screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupGuildLeaveConfirm : UIWindow
{
	[SerializeField] UILabel m_titleLabel;
	[SerializeField] UILabel m_cautionMsgLabel;
	[SerializeField] UILabel m_confirmMsgLabel;
	[SerializeField] GameObject m_okButton;

	bool m_isLock = false;		// ロック中(閉じない)
	/// <summary>
	/// Chooses both the text keys and the API call: true means break up, false means leave.
	/// </summary>
	bool m_isBreakUp = false;	// ぶっ壊すか

	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		InterpretParam();
		Setup();

		m_isLock = false;
	}

	public override void Hide ()
	{
		base.Hide();
	}

	void InterpretParam()
	{
		// A missing key defaults to false, so the popup then acts as a leave confirmation.
		m_isBreakUp = UIUtil.GetData<bool> (m_data, "isBreakUp", false);
	}

	void Setup()
	{
		var widgetKeyString =
			m_isBreakUp ?
			"GUILD_BREAK_TITLE" :
			"GUILD_LEAVE_TITLE";
		m_titleLabel.text = UIManager.LocalizeKey(widgetKeyString);

		var cautionMsgKeyString =
			m_isBreakUp ?
			"GUILD_BREAK_CAUTION" :
			"GUILD_LEAVE_CAUTION";
		m_cautionMsgLabel.text = UIManager.LocalizeKey(cautionMsgKeyString);

		var confirmMsgKeyString =
			m_isBreakUp ?
			"GUILD_BREAK_CONFIRM" :
			"GUILD_LEAVE_CONFIRM";
		m_confirmMsgLabel.text = UIManager.LocalizeKey(confirmMsgKeyString);

		// The OK button starts disabled; WaitDisableEnd enables it again after two seconds.
		UIUtil.SetDisableButtonWithLabel(m_okButton, true, false, 0.6f);
		StartCoroutine(WaitDisableEnd(2f, m_okButton));
	}

	//=====================================================
	// 入力イベント
	//=====================================================
	public void BtnAllow()
	{
		// Both buttons are ignored while a leave or break-up request is pending.
		if(m_isLock) return;
		RequestGuildLeave();
	}
	public void BtnDeny()
	{
		if(m_isLock) return;
		Hide();
	}


	//=====================================================
	// 内部メソッド
	//=====================================================

	IEnumerator WaitDisableEnd (float waitTime, GameObject _btnObj) {
		yield return new WaitForSeconds(waitTime);
		UIUtil.SetDisableButtonWithLabel(_btnObj, false, false, 0.6f);
	}

	//=====================================================
	// リクエスト/レスポンス
	//=====================================================
	void RequestGuildLeave()
	{
		int gdId = GuildManager.Instance.GetMyGuild().GuildId;
		// With no guild id above zero nothing is sent and the lock stays off.
		if(gdId <= 0) return;

		m_isLock = true;

		var param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>{
			{ "gdId", gdId },
		};

		if(m_isBreakUp){
			APIAgent.Instance.Access(APIAccessId.ID.GUILD_BREAK_UP, this, "cbBreakUpSuccess", "cbReqFail", param);
		}else{
			APIAgent.Instance.Access(APIAccessId.ID.GUILD_LEAVE, this, "cbLeaveSuccess", "cbReqFail", param);
		}

	}
	void cbLeaveSuccess()
	{
		// Only the leave path also exits the guild chat room and refreshes the chat UI when that
		// completes.
		Singleton<ChatManager>.Instance.LeaveGuildRoom(null,
			()=>{
				Singleton<ChatManager>.Instance.UpdateChatUI();
			});
		GuildManager.ShowToast(UIManager.LocalizeKey("GUILD_LEAVE_DONE"),
			()=>{
				// The lock is released only when the toast's callback runs, so the buttons stay
				// inert while the toast is shown.
				m_isLock = false;

				UIManager.HideAllModals();
				Singleton<GuildManager>.Instance.ShowCurrentGuildTop();
			});

	}
	void cbBreakUpSuccess ()
	{
		GuildManager.ShowToast(UIManager.LocalizeKey("GUILD_BREAKUP_DONE"),
			()=>{
				m_isLock = false;
				UIManager.HideAllModals();
				Singleton<GuildManager>.Instance.ShowCurrentGuildTop();
			});
	}
	void cbReqFail(object _cbarg = null)
	{
		// The lock is released before GuildManager handles the error, so the player can retry or
		// cancel.
		m_isLock = false;

		Singleton<GuildManager>.Instance.HandleAPIError(_cbarg, this);
	}
}

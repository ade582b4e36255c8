/*
 * Sends a request to join one guild when the player taps yes. m_isLock blocks a second tap and
 * also makes Hide do nothing, so the window cannot close while the request is pending. On success
 * the lock is cleared only after the toast finishes, and then the window closes; on failure the
 * lock is cleared and the error goes to GuildManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks to join the guild data["GuildId"] of the user data["UserData"] met in a battle or a
/// profile: sent to the API on yes; a toast tells it was sent.
/// </summary>
public class PopupGuildRequest : UIWindow
{
	public enum REQUEST_TYPE
	{
		JOIN_REQ,
	}

	[SerializeField] private UILabel m_messageLabel;

	private int m_guildId;
	private REQUEST_TYPE m_requestType;
	private bool m_isLock;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_guildId = UIUtil.GetData<int>(data, "GuildId", 0);
		m_requestType = UIUtil.GetData<REQUEST_TYPE>(data, "ReqType", REQUEST_TYPE.JOIN_REQ);
		if (m_messageLabel != null)
		{
			m_messageLabel.text = UIManager.LocalizeKey("GUILD_REQUEST_" + m_requestType.ToString());
		}
	}

	public void OnTapYes()
	{
		// A guild id of 0 or less, which is also the value when "GuildId" is missing, sends
		// nothing.
		if (m_isLock || m_guildId <= 0)
		{
			return;
		}
		m_isLock = true;
		APIAccessParameter param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>();
		param.m_parameterDictionary.Add("gdId", m_guildId);
		APIAgent.Instance.Access(APIAccessId.ID.GUILD_JOIN_REQUEST, this, "RequestSuccess", "RequestFail", param);
	}

	public void OnTapNo()
	{
		this.Hide();
	}

	private void RequestSuccess()
	{
		GuildManager.ShowToast(UIManager.LocalizeKey("GUILD_REQUEST_DONE"), () =>
		{
			// The lock must be cleared before Hide, because Hide returns early while m_isLock is
			// set.
			m_isLock = false;
			this.Hide();
		});
	}

	private void RequestFail(object callbackArgument = null)
	{
		m_isLock = false;
		Singleton<GuildManager>.Instance.HandleAPIError(callbackArgument, this);
	}

	public override void Hide()
	{
		if (m_isLock)
		{
			return;
		}
		base.Hide();
	}
}

/*
 * Invites one user to the player's guild. Yes sends the guild and user ids to the recruit API with
 * m_isLock set. Success shows a toast and closes from the toast's callback, while failure unlocks
 * and hands the error to GuildManager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks to invite the user data["GuildMember"] to the player's guild: sent to the API on yes; a
/// toast tells it was sent, and the window returns "isListReload".
/// </summary>
public class PopupGuildMemberInvite : UIWindow
{
	[SerializeField] private UILabel m_nameLabel;

	private GuildMemberData m_member;
	/// <summary>
	/// Stays true while the request or the toast runs, and Hide does nothing meanwhile.
	/// </summary>
	private bool m_isLock;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_member = UIUtil.GetData<GuildMemberData>(data, "GuildMember", null);
		if (m_nameLabel != null && m_member != null)
		{
			m_nameLabel.text = m_member.Nickname;
		}
	}

	public void OnTapYes()
	{
		// A second tap during a request, or a window opened with no member, sends nothing.
		if (m_isLock || m_member == null)
		{
			return;
		}
		m_isLock = true;
		APIAccessParameter param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>();
		param.m_parameterDictionary.Add("gdId", Singleton<GuildManager>.Instance.GetMyGuild().GuildId);
		param.m_parameterDictionary.Add("userId", m_member.UserId);
		APIAgent.Instance.Access(APIAccessId.ID.GUILD_USER_RECRUIT, this, "InviteSuccess", "InviteFail", param);
	}

	public void OnTapNo()
	{
		this.Hide();
	}

	private void InviteSuccess()
	{
		GuildManager.ShowToast(UIManager.LocalizeKey("GUILD_INVITE_DONE"), () =>
		{
			// The window unlocks only inside the toast's callback, so it stays until the toast
			// ends; Hide must come after this line or it would be ignored.
			m_isLock = false;
			AddToReturnData("isListReload", true);
			this.Hide();
		});
	}

	private void InviteFail(object callbackArgument = null)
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

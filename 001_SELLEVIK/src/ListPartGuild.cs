/*
 * Sends the player's answer to a guild invitation and reports the outcome to the owning list as an
 * int code. Setup runs on Initialize and again on each data update, so the same part can be
 * refilled with another guild. A reply locks the part until one of the success or failure handlers
 * runs; the Access call names those handlers by string. A join also sets and saves a prefs flag
 * before the list is told the player's guild changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One guild in a guild list (data: "GuildData", "viewType", "callbackInt"): its name, leader and
/// members. In the list of guilds inviting the player it answers the invite: joining (then the
/// list is told the player's guild changed) or turning it down (the list's data changed).
/// </summary>
public class ListPartGuild : UICommonWidget
{
	public enum VIEW_TYPE
	{
		NONE,
		REPLY_LIST,
	}

	public enum CB_TYPE
	{
		NONE,
		DATACHG,
		GUILDCHG,
	}

	[SerializeField] private UILabel m_nameLabel;
	[SerializeField] private UILabel m_leaderLabel;
	[SerializeField] private UILabel m_memberLabel;
	[SerializeField] private UILabel m_commentLabel;
	[SerializeField] private UITexture m_leaderIcon;
	[SerializeField] private GameObject m_replyButtons;

	private GuildData m_guild;
	private VIEW_TYPE m_viewType;
	private Action<int> m_callback;
	/// <summary>
	/// Set while a reply is in flight; only the three reply handlers clear it.
	/// </summary>
	private bool m_isLock;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		this.Setup(data);
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
		base.OnUpdateData(data, callback);
		this.Setup(data);
	}

	public void OnTapJoin()
	{
		this.Reply(true);
	}

	public void OnTapDeny()
	{
		this.Reply(false);
	}

	private void Reply(bool join)
	{
		// Taps are ignored while a reply is pending or before any guild is set.
		if (m_isLock || m_guild == null)
		{
			return;
		}
		m_isLock = true;
		APIAccessParameter param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>();
		param.m_parameterDictionary.Add("gdId", m_guild.GuildId);
		// 1 joins the guild, 0 turns the invitation down.
		param.m_parameterDictionary.Add("reply", join ? 1 : 0);
		APIAgent.Instance.Access(APIAccessId.ID.GUILD_INVITE_REPLY, this, join ? "JoinSuccess" : "DenySuccess", "ReplyFail", param);
	}

	private void JoinSuccess()
	{
		m_isLock = false;
		// The prefs flag is saved at once, before the list hears of the change.
		ElestPrefs.SetInt("GUILD_NEED_JOINER_TUTO", 1);
		ElestPrefs.Save();
		this.Callback(CB_TYPE.GUILDCHG);
	}

	private void DenySuccess()
	{
		m_isLock = false;
		this.Callback(CB_TYPE.DATACHG);
	}

	private void ReplyFail(object callbackArgument = null)
	{
		m_isLock = false;
		// After the error is handled, the list is told its data changed, just as on a refusal.
		Singleton<GuildManager>.Instance.HandleAPIError(callbackArgument, null);
		this.Callback(CB_TYPE.DATACHG);
	}

	private void Callback(CB_TYPE type)
	{
		if (m_callback != null)
		{
			// The list gets the CB_TYPE as an int: DATACHG is 1, GUILDCHG is 2.
			m_callback((int)type);
		}
	}

	private void Setup(Dictionary<string, object> data)
	{
		// Null data, the default of OnUpdateData, keeps the current guild and view.
		if (data == null)
		{
			return;
		}
		m_guild = UIUtil.GetData<GuildData>(data, "GuildData", null);
		m_viewType = UIUtil.GetData<VIEW_TYPE>(data, "viewType", VIEW_TYPE.NONE);
		m_callback = UIUtil.GetData<Action<int>>(data, "callbackInt", null);
		// Set before the guild check, so the reply buttons follow the view type even when no guild
		// is given.
		UIUtil.SetActive(m_replyButtons, m_viewType == VIEW_TYPE.REPLY_LIST);
		if (m_guild == null)
		{
			return;
		}
		if (m_nameLabel != null)
		{
			m_nameLabel.text = m_guild.GuildName;
		}
		if (m_leaderLabel != null)
		{
			m_leaderLabel.text = m_guild.LeaderName;
		}
		if (m_memberLabel != null)
		{
			m_memberLabel.text = m_guild.MemberCnt + "/" + m_guild.MemberMax;
		}
		if (m_commentLabel != null)
		{
			// The invitation's own comment wins; a null or empty one falls back to the guild's
			// comment.
			m_commentLabel.text = string.IsNullOrEmpty(m_guild.InviteComment) ? m_guild.GuildComment : m_guild.InviteComment;
		}
		// A leader monster id of 0 or less leaves the icon as it was.
		if (m_leaderIcon != null && m_guild.LeaderMonsId > 0)
		{
			MonsterManager.SetMonsterIconTexture(m_guild.LeaderMonsId, m_leaderIcon);
		}
	}
}

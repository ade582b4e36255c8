using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asks the guild's leader to confirm a change to a member (data["GuildMember"]): a user's request
/// to join (yes: let them in, no: turn them down), making the member the leader or a sub-leader,
/// taking back an invite to a user, or expelling a member. The change is sent to the API; when it
/// is done the window returns "isListReload".
/// </summary>
public class PopupGuildMemberConfirm : UIWindow
{
	public enum CONFIRM_TYPE
	{
		JOIN_REQ,
		CHANGE_ROLE_LEADER,
		CHANGE_ROLE_SUBLEADER,
		INVITE_CANCEL,
		EXPEL,
	}

	[SerializeField] private UILabel m_messageLabel;
	[SerializeField] private UILabel m_nameLabel;

	private GuildMemberData m_member;
	private CONFIRM_TYPE m_type;
	private bool m_isLock;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_member = UIUtil.GetData<GuildMemberData>(data, "GuildMember", null);
		m_type = UIUtil.GetData<CONFIRM_TYPE>(data, "confType", CONFIRM_TYPE.JOIN_REQ);
		if (m_nameLabel != null && m_member != null)
		{
			m_nameLabel.text = m_member.Nickname;
		}
		if (m_messageLabel != null)
		{
			m_messageLabel.text = UIManager.LocalizeKey("GUILD_MEMBER_CONFIRM_" + m_type.ToString());
		}
	}

	public void OnTapYes()
	{
		this.Send(true);
	}

	public void OnTapNo()
	{
		if (m_type == CONFIRM_TYPE.JOIN_REQ)
		{
			this.Send(false);
		}
		else
		{
			this.Hide();
		}
	}

	private void Send(bool yes)
	{
		if (m_isLock || m_member == null)
		{
			return;
		}
		m_isLock = true;
		APIAccessParameter param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>();
		param.m_parameterDictionary.Add("gdId", Singleton<GuildManager>.Instance.GetMyGuild().GuildId);
		param.m_parameterDictionary.Add("userId", m_member.UserId);
		APIAccessId.ID id;
		if (m_type == CONFIRM_TYPE.JOIN_REQ)
		{
			param.m_parameterDictionary.Add("reply", yes ? 1 : 0);
			id = APIAccessId.ID.GUILD_JOIN_REPLY;
		}
		else if (m_type == CONFIRM_TYPE.INVITE_CANCEL)
		{
			id = APIAccessId.ID.GUILD_INVITE_CANCEL;
		}
		else if (m_type == CONFIRM_TYPE.EXPEL)
		{
			id = APIAccessId.ID.GUILD_EXPEL;
		}
		else
		{
			GuildMemberData.ROLE role = (m_type == CONFIRM_TYPE.CHANGE_ROLE_LEADER) ? GuildMemberData.ROLE.LEADER : GuildMemberData.ROLE.SUBLEADER;
			param.m_parameterDictionary.Add("role", (int)role);
			id = APIAccessId.ID.GUILD_UPDATE_MEMBER_ROLE;
		}
		APIAgent.Instance.Access(id, this, "SendSuccess", "SendFail", param);
	}

	private void SendSuccess()
	{
		m_isLock = false;
		Singleton<GuildManager>.Instance.AddDirtyData(GuildManager.DIRTY.MEMBER_LIST);
		Singleton<GuildManager>.Instance.AddDirtyData(GuildManager.DIRTY.ROLE);
		AddToReturnData("isListReload", true);
		this.Hide();
	}

	private void SendFail(object callbackArgument = null)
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

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's guild: what the guild replies tell (SetResponse: the player's guild and its
/// members, the users the member search found, the users asking to join the guild, the guilds
/// that invite the player, the guild the player asked to join, the counts of requests and
/// invites), the members chosen for a call, the
/// caller of a guild call, which guild data wants fetching again (dirty) and how often the guild
/// top may fetch, and the guild windows (top, toast, notices). Replies: {gdInfo: guild, mList: [member], gdList: [guild], reqGd: guild,
/// reqCnt, invCnt, newInvCnt}, each part only when the activity carries it; the guild made, or
/// joined by answering its invite, is the player's; leaving or breaking up clears it.
/// </summary>
public class GuildManager : Singleton<GuildManager>
{
	public enum DIRTY
	{
		ROLE = 1 << 0,
		MEMBER_LIST = 1 << 1,
		GUILD_INFO = 1 << 2,
	}

	public enum INTERVAL_TYPE
	{
		TOP,
	}

	public enum HeaderBannerId
	{
		RECOMMEND,
	}

	private const string KEY_GUILD_INFO = "gdInfo";
	private const string KEY_MEMBER_LIST = "mList";
	private const string KEY_GUILD_LIST = "gdList";
	private const string KEY_REQUEST_GUILD = "reqGd";
	private const string KEY_REQUEST_COUNT = "reqCnt";
	private const string KEY_INVITE_COUNT = "invCnt";
	private const string KEY_NEW_INVITE_COUNT = "newInvCnt";

	/// <summary>
	/// Seconds the guild top waits before fetching the guild again.
	/// </summary>
	private const float TOP_INTERVAL_SEC = 60f;

	private GuildData m_myGuild = new GuildData();
	private List<GuildMemberData> m_members = new List<GuildMemberData>();
	private List<GuildMemberData> m_searchMembers = new List<GuildMemberData>();
	private List<GuildMemberData> m_joinReqMembers = new List<GuildMemberData>();
	private List<GuildData> m_inviteMeGuilds = new List<GuildData>();
	private GuildData m_joinRequestingGuild;
	private GuildData m_editGuild;
	private List<int> m_reqUserIdList = new List<int>();
	private BrotherCallerData m_brotherCaller;
	private int m_dirty;
	private Dictionary<INTERVAL_TYPE, float> m_intervals = new Dictionary<INTERVAL_TYPE, float>();
	private bool m_forceOpenGuildHint;

	/// <summary>
	/// Join requests other users sent to the player's guild.
	/// </summary>
	public int OtherJoinReqCntForMyGuild { get; set; }

	/// <summary>
	/// Guilds inviting the player, and those not seen yet.
	/// </summary>
	public int InviteCntForMe { get; set; }

	public int NewInviteCntForMe { get; set; }

	/// <summary>
	/// The user code of the host whose guild call is asked for (BROTHER_GET_MULTI_CALLER).
	/// </summary>
	public string requestUserCode { get; set; }

	/// <summary>
	/// Most members one guild call may go to.
	/// </summary>
	public int GUILD_PUSH_CALL_ONCE_MAX
	{
		get { return Constant("GUILD_PUSH_CALL_ONCE_MAX", 5); }
	}

	/// <summary>
	/// True when the world map should open the guild hint by itself (a guild-less player after a
	/// multiplayer quest).
	/// </summary>
	public bool IsForceOpenGuildHintInWorldMap
	{
		get { return m_forceOpenGuildHint && !this.IsInGuild(); }
	}

	public void Init()
	{
		m_myGuild = new GuildData();
		m_members.Clear();
		m_searchMembers.Clear();
		m_joinReqMembers.Clear();
		m_inviteMeGuilds.Clear();
		m_joinRequestingGuild = null;
		m_reqUserIdList.Clear();
		m_brotherCaller = null;
		m_dirty = 0;
		m_intervals.Clear();
		OtherJoinReqCntForMyGuild = 0;
		InviteCntForMe = 0;
		NewInviteCntForMe = 0;
	}

	/// <summary>
	/// Takes a guild reply (isJoinReq: a member list of the users asking to join the guild).
	/// </summary>
	public void SetResponse(APIAccessId.ID id, JSONObject json, bool isJoinReq = false)
	{
		if (id == APIAccessId.ID.GUILD_LEAVE || id == APIAccessId.ID.GUILD_BREAK_UP)
		{
			m_myGuild = new GuildData();
			m_members.Clear();
			OtherJoinReqCntForMyGuild = 0;
		}
		JSONObject info = json.GetJSONObject(KEY_GUILD_INFO);
		if (info != null && !info.IsNull)
		{
			GuildData guild = new GuildData(info);
			if (id == APIAccessId.ID.GUILD_INFO || id == APIAccessId.ID.GUILD_CREATE || id == APIAccessId.ID.GUILD_UPDATE_INFO || id == APIAccessId.ID.GUILD_INVITE_REPLY || this.IsMyGuild(guild))
			{
				m_myGuild = guild;
			}
		}
		JSONObject members = json.GetJSONObject(KEY_MEMBER_LIST);
		if (members != null && !members.IsNull)
		{
			List<GuildMemberData> list = (id == APIAccessId.ID.GUILD_SEARCH_MEMBER_CANDIDATE) ? m_searchMembers : isJoinReq ? m_joinReqMembers : m_members;
			list.Clear();
			for (int i = 0; i < members.Count; i++)
			{
				list.Add(new GuildMemberData(members[i]));
			}
		}
		JSONObject guilds = json.GetJSONObject(KEY_GUILD_LIST);
		if (guilds != null && !guilds.IsNull && id == APIAccessId.ID.GUILD_USER_INVITE_LIST)
		{
			m_inviteMeGuilds.Clear();
			for (int i = 0; i < guilds.Count; i++)
			{
				m_inviteMeGuilds.Add(new GuildData(guilds[i]));
			}
			InviteCntForMe = m_inviteMeGuilds.Count;
		}
		JSONObject request = json.GetJSONObject(KEY_REQUEST_GUILD);
		if (request != null)
		{
			m_joinRequestingGuild = request.IsNull ? null : new GuildData(request);
		}
		if (json.HasField(KEY_REQUEST_COUNT))
		{
			OtherJoinReqCntForMyGuild = json.GetInt(KEY_REQUEST_COUNT, 0);
		}
		if (json.HasField(KEY_INVITE_COUNT))
		{
			InviteCntForMe = json.GetInt(KEY_INVITE_COUNT, 0);
		}
		if (json.HasField(KEY_NEW_INVITE_COUNT))
		{
			NewInviteCntForMe = json.GetInt(KEY_NEW_INVITE_COUNT, 0);
		}
	}

	/// <summary>
	/// Keeps the caller of the guild call the caller reply named.
	/// </summary>
	public void SetBrotherCallerData(BrotherCallerData caller)
	{
		m_brotherCaller = caller;
	}

	public BrotherCallerData GetBrotherCallerData()
	{
		return m_brotherCaller;
	}

	public void ClearBrotherCallerData()
	{
		m_brotherCaller = null;
	}

	/// <summary>
	/// True when guilds are on and the player's rank is enough to join one; when not and
	/// showMessage, says why.
	/// </summary>
	public bool IsEnableGuild(bool showMessage = false)
	{
		bool enable = masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.MAIN_UI) && masterDataManager.Instance.userDataInfo.Lv >= this.GetNeedRankGuildJoin();
		if (!enable && showMessage)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("Message", UIUtil.Format(UIManager.LocalizeKey("GUILD_LOCK_TEXT"), this.GetNeedRankGuildJoin()));
			UIManager.ShowModal("ModalMessage", data);
		}
		return enable;
	}

	/// <summary>
	/// A guild-less player may make a guild from a multiplayer quest's result.
	/// </summary>
	public bool IsEnableMultiResultGuildCreate()
	{
		return this.IsEnableGuild(false) && !this.IsInGuild() && masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.MULTI_RESULT_RECRUIT);
	}

	public int GetNeedRankGuildJoin()
	{
		return Constant("GUILD_JOIN_NEED_RANK", 1);
	}

	public int GetInitialMemberMaxCnt()
	{
		return Constant("GUILD_MEMBER_MAX_INIT", 30);
	}

	public bool IsInGuild()
	{
		return m_myGuild != null && m_myGuild.GuildId > 0;
	}

	public GuildData GetMyGuild()
	{
		return m_myGuild;
	}

	/// <summary>
	/// The members of the player's guild (the player among them when includeSelf).
	/// </summary>
	public List<GuildMemberData> GetMyGuildMembers(bool includeSelf)
	{
		int me = masterDataManager.Instance.userDataInfo.UserId;
		List<GuildMemberData> list = new List<GuildMemberData>();
		foreach (GuildMemberData member in m_members)
		{
			if (includeSelf || member.UserId != me)
			{
				list.Add(member);
			}
		}
		return list;
	}

	/// <summary>
	/// The users the member search found, whom the guild may invite.
	/// </summary>
	public List<GuildMemberData> GetSearchMemberList()
	{
		return m_searchMembers;
	}

	/// <summary>
	/// The users asking to join the player's guild.
	/// </summary>
	public List<GuildMemberData> GetJoinReqMembers()
	{
		return new List<GuildMemberData>(m_joinReqMembers);
	}

	public GuildMemberData.ROLE GetSelfRole()
	{
		int me = masterDataManager.Instance.userDataInfo.UserId;
		foreach (GuildMemberData member in m_members)
		{
			if (member.UserId == me)
			{
				return member.Role;
			}
		}
		return (m_myGuild != null && m_myGuild.LeaderUserId == me) ? GuildMemberData.ROLE.LEADER : GuildMemberData.ROLE.MEMBER;
	}

	public List<GuildData> GetInviteMeGuildList()
	{
		return m_inviteMeGuilds;
	}

	/// <summary>
	/// The guild the player asked to join and waits on (null: none).
	/// </summary>
	public GuildData GetJoinRequestingGuild()
	{
		return m_joinRequestingGuild;
	}

	/// <summary>
	/// The guild being made or edited (the guild edit window's).
	/// </summary>
	public void SetEditGuild(GuildData guild)
	{
		m_editGuild = guild;
	}

	public GuildData GetEditGuild()
	{
		return m_editGuild;
	}

	// The members chosen for a guild call.

	public bool AddReqUserIdList(int userId)
	{
		if (m_reqUserIdList.Contains(userId) || m_reqUserIdList.Count >= this.GUILD_PUSH_CALL_ONCE_MAX)
		{
			return false;
		}
		m_reqUserIdList.Add(userId);
		return true;
	}

	public void RemoveReqUserIdList(int userId)
	{
		m_reqUserIdList.Remove(userId);
	}

	public bool IsContainsReqUserIdList(int userId)
	{
		return m_reqUserIdList.Contains(userId);
	}

	public void ClearReqUserIdList()
	{
		m_reqUserIdList.Clear();
	}

	public int CountReqUserIdList()
	{
		return m_reqUserIdList.Count;
	}

	public List<int> GetReqUserIdList()
	{
		return m_reqUserIdList;
	}

	// Which guild data wants fetching again.

	public void AddDirtyData(DIRTY dirty)
	{
		m_dirty |= (int)dirty;
	}

	public bool IsDirtyData(DIRTY dirty)
	{
		return (m_dirty & (int)dirty) != 0;
	}

	public bool isAnyDirty()
	{
		return m_dirty != 0;
	}

	public void ClearDirtyData()
	{
		m_dirty = 0;
	}

	/// <summary>
	/// True when the interval's wait since it was last restarted is over.
	/// </summary>
	public bool CanDoInterval(INTERVAL_TYPE type)
	{
		float last;
		return !m_intervals.TryGetValue(type, out last) || Time.realtimeSinceStartup - last >= TOP_INTERVAL_SEC;
	}

	public void RestartInterval(INTERVAL_TYPE type)
	{
		m_intervals[type] = Time.realtimeSinceStartup;
	}

	public void SetForceOpenGuildHint(bool force)
	{
		m_forceOpenGuildHint = force;
	}

	/// <summary>
	/// Guild notices for the player: the invites not yet seen. With checkOnly it only tells
	/// whether there are any; else it opens the invite list (callback: when it closes).
	/// </summary>
	public bool TryShowGuildNotice(bool checkOnly, Action<Dictionary<string, object>> callback)
	{
		bool hasNotice = !this.IsInGuild() && NewInviteCntForMe > 0;
		if (checkOnly || !hasNotice)
		{
			if (!checkOnly && callback != null)
			{
				callback(null);
			}
			return hasNotice;
		}
		UIManager.ShowModal("PopupGuildInviteList", null, callback);
		return true;
	}

	/// <summary>
	/// Shows on label (with target) how many of the guild's members are in the guild chat.
	/// </summary>
	public void SetOnlineMemberCount(GameObject target, UILabel label, string format)
	{
		Singleton<ChatManager>.Instance.GetOnlineGuildMember(userList =>
		{
			int me = masterDataManager.Instance.userDataInfo.UserId;
			int count = 0;
			foreach (int userId in userList)
			{
				if (userId != me)
				{
					count++;
				}
			}
			if (label != null)
			{
				label.text = string.Format(format, count);
			}
			UIUtil.SetActive(target, count > 0);
		});
	}

	/// <summary>
	/// Opens the guild top (the player's guild, or the guild hint for a player with none).
	/// </summary>
	public void ShowCurrentGuildTop(Action<Dictionary<string, object>> callback = null, bool playSound = true)
	{
		if (this.IsInGuild())
		{
			UIManager.ShowModal("ModalGuildTop", null, callback, playSound);
		}
		else
		{
			UIManager.ShowModal("PopupGuildHint", null, callback, playSound);
		}
	}

	public static void ShowGuildTop()
	{
		Instance.ShowCurrentGuildTop();
	}

	/// <summary>
	/// Shows the error of a guild request that failed (its callback argument); a guild that is
	/// gone is forgotten. closeAll closes every window after.
	/// </summary>
	public void HandleAPIError(object callbackArgument, UIBase window, bool closeAll = false)
	{
		APIAccessCallbackArgument argument = callbackArgument as APIAccessCallbackArgument;
		string title = UIManager.LocalizeTitleKey("GUILD_ERROR");
		string message = UIManager.LocalizeKey("GUILD_ERROR");
		if (argument != null && argument.m_oResult != null && argument.m_oResult.IsAnyError())
		{
			title = argument.m_oResult.GetErrorTitle();
			message = argument.m_oResult.GetErrorMessage();
			if (argument.m_nId == APIAccessId.ID.GUILD_INFO)
			{
				m_myGuild = new GuildData();
				m_members.Clear();
			}
		}
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("Title", title);
		data.Add("Message", message);
		UIManager.ShowModal("ModalMessage", data, x =>
		{
			if (closeAll)
			{
				UIManager.HideAllModals();
			}
			else if (window != null && window is UIWindow)
			{
				window.Hide();
			}
		});
	}

	/// <summary>
	/// Shows a message the player taps away (then callback).
	/// </summary>
	public static void ShowToast(string message, Action callback = null)
	{
		WeaponManager.ShowToast(message, callback);
	}

	/// <summary>
	/// The guild top's member order: leader, sub-leaders, then members, each by the time they
	/// joined.
	/// </summary>
	public static int CompareTopOrder(GuildMemberData a, GuildMemberData b)
	{
		int rank = RoleOrder(a.Role).CompareTo(RoleOrder(b.Role));
		return (rank != 0) ? rank : a.JoinUnixTime.CompareTo(b.JoinUnixTime);
	}

	public static Texture LoadHeaderBanner(HeaderBannerId id)
	{
		return AssetManager.GetEventBannerTexture("Bnr_Guild_" + id.ToString().ToLowerInvariant());
	}

	private static int RoleOrder(GuildMemberData.ROLE role)
	{
		switch (role)
		{
		case GuildMemberData.ROLE.LEADER:
			return 0;
		case GuildMemberData.ROLE.SUBLEADER:
			return 1;
		default:
			return 2;
		}
	}

	private bool IsMyGuild(GuildData guild)
	{
		return m_myGuild != null && m_myGuild.GuildId > 0 && m_myGuild.GuildId == guild.GuildId;
	}

	private static int Constant(string name, int defaultValue)
	{
		ConstantNumberTable.ConstantNumberData data = MasterDataAssets.GetConstantNumber(name);
		return (data != null) ? data.Value : defaultValue;
	}
}

/*
 * Shows the player's guild members or the join requests, chosen by data in Initialize. The list is
 * first requested from the API. On success the rows are rebuilt from GuildManager's lists; on
 * failure the error goes to GuildManager. A row calls back either to close the window or to fetch
 * the list again, and m_isLock keeps the window open while a request runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of guild members (data["dispType"]): the player's guild's members, or the users who
/// asked to join it; a row (ListPartGuildMember) a member, fetched from the API first.
/// </summary>
public class PopupGuildMemberList : UIWindow
{
	public enum DISP_TYPE
	{
		MEMBERS,
		JOIN_REQ,
	}

	[SerializeField] private UITable m_table;
	[SerializeField] private GameObject m_noMemberObj;

	private DISP_TYPE m_dispType;
	private List<GameObject> m_rows = new List<GameObject>();
	private bool m_isLock;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_dispType = UIUtil.GetData<DISP_TYPE>(data, "dispType", DISP_TYPE.MEMBERS);
		this.RequestList();
	}

	private void RequestList()
	{
		m_isLock = true;
		APIAccessParameter param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>();
		param.m_parameterDictionary.Add("gdId", Singleton<GuildManager>.Instance.GetMyGuild().GuildId);
		// The same API call serves both kinds of list, and this flag picks the join requests.
		param.m_parameterDictionary.Add("isJoinReq", m_dispType == DISP_TYPE.JOIN_REQ);
		APIAgent.Instance.Access(APIAccessId.ID.GUILD_MEMBER_LIST, this, "ListSuccess", "ListFail", param);
	}

	private void ListSuccess()
	{
		m_isLock = false;
		this.BuildList();
	}

	private void ListFail(object callbackArgument = null)
	{
		m_isLock = false;
		Singleton<GuildManager>.Instance.HandleAPIError(callbackArgument, this);
	}

	private void BuildList()
	{
		foreach (GameObject row in m_rows)
		{
			UnityEngine.Object.Destroy(row);
		}
		m_rows.Clear();
		GuildManager guild = Singleton<GuildManager>.Instance;
		List<GuildMemberData> members = (m_dispType == DISP_TYPE.JOIN_REQ) ? guild.GetJoinReqMembers() : guild.GetMyGuildMembers(true);
		members.Sort(GuildManager.CompareTopOrder);
		// Whether the player's role has RECRUIT_ACT permission is passed to every row as
		// canOperate.
		bool canOperate = GuildMemberData.IsPermission(guild.GetSelfRole(), GuildMemberData.PERMISSION.RECRUIT_ACT);
		// An empty list shows the no-member object instead of rows.
		UIUtil.SetActive(m_noMemberObj, members.Count == 0);
		Transform parent = (m_table != null) ? m_table.transform : base.transform;
		for (int i = 0; i < members.Count; i++)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("GuildMember", members[i]);
			param.Add("viewType", (m_dispType == DISP_TYPE.JOIN_REQ) ? ListPartGuildMember.VIEW_TYPE.JOIN_REQ : ListPartGuildMember.VIEW_TYPE.MEMBERS);
			param.Add("canOperate", canOperate);
			param.Add("reloadCallBack", new Action<int>(this.OnPartReload));
			UIBase row = UIManager.LoadCommonWidget("ListPartGuildMember", param, parent, true);
			if (row != null)
			{
				// Names are zero-padded indexes, so 7 becomes 00000007 and the names sort as
				// strings in list order.
				row.name = i.ToString("D8");
				m_rows.Add(row.gameObject);
			}
		}
		if (m_table != null)
		{
			m_table.Reposition();
		}
	}

	private void OnPartReload(int callbackType)
	{
		// A HIDE callback closes the window; any other type fetches and rebuilds the list.
		if ((ListPartGuildMember.CB_TYPE)callbackType == ListPartGuildMember.CB_TYPE.HIDE)
		{
			this.Hide();
			return;
		}
		this.RequestList();
	}

	public override void Hide()
	{
		// A close during a list request is ignored until ListSuccess or ListFail unlocks the
		// window.
		if (m_isLock)
		{
			return;
		}
		base.Hide();
	}
}

/*
 * Fetches the guild's invite candidates when the window opens and rebuilds one row per returned
 * member. Each row can send the same request again, so the list refreshes after an invite. Hiding
 * the window is blocked while a request is pending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The users the guild may invite (data["isRecommend"]: the ones the server recommends), fetched
/// by the member search; a row (ListPartGuildMember) a user, with its invite button.
/// </summary>
public class PopupGuildMemberSearchResult : UIWindow
{
	[SerializeField] private UITable m_table;
	[SerializeField] private GameObject m_noMemberObj;

	private List<GameObject> m_rows = new List<GameObject>();
	/// <summary>
	/// True from sending the search request until either callback runs; Hide does nothing while it
	/// is set.
	/// </summary>
	private bool m_isLock;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		this.RequestList();
	}

	private void RequestList()
	{
		m_isLock = true;
		APIAccessParameter param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>();
		param.m_parameterDictionary.Add("gdId", Singleton<GuildManager>.Instance.GetMyGuild().GuildId);
		param.m_parameterDictionary.Add("isRecommend", UIUtil.GetData<bool>(m_data, "isRecommend", false));
		// The success and failure handlers are named by string, so renaming ListSuccess or
		// ListFail breaks the callback.
		APIAgent.Instance.Access(APIAccessId.ID.GUILD_SEARCH_MEMBER_CANDIDATE, this, "ListSuccess", "ListFail", param);
	}

	private void ListSuccess()
	{
		m_isLock = false;
		// Rows from an earlier fetch are destroyed first, so a reload replaces the list instead of
		// appending to it.
		foreach (GameObject row in m_rows)
		{
			UnityEngine.Object.Destroy(row);
		}
		m_rows.Clear();
		List<GuildMemberData> users = Singleton<GuildManager>.Instance.GetSearchMemberList();
		UIUtil.SetActive(m_noMemberObj, users.Count == 0);
		// Computed once from the player's own role; without RECRUIT_ACT the rows are still built
		// but marked as not operable.
		bool canOperate = GuildMemberData.IsPermission(Singleton<GuildManager>.Instance.GetSelfRole(), GuildMemberData.PERMISSION.RECRUIT_ACT);
		Transform parent = (m_table != null) ? m_table.transform : base.transform;
		for (int i = 0; i < users.Count; i++)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("GuildMember", users[i]);
			param.Add("viewType", ListPartGuildMember.VIEW_TYPE.WILL_INVITE);
			param.Add("canOperate", canOperate);
			// The int argument is ignored; any reload fetches the whole list again with the same
			// recommend flag.
			param.Add("reloadCallBack", new Action<int>(x => this.RequestList()));
			UIBase row = UIManager.LoadCommonWidget("ListPartGuildMember", param, parent, true);
			if (row != null)
			{
				m_rows.Add(row.gameObject);
			}
		}
		if (m_table != null)
		{
			m_table.Reposition();
		}
	}

	private void ListFail(object callbackArgument = null)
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

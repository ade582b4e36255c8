/*
 * Builds one button per permission in MENUS that the player's role holds, and sends a tapped
 * button to that permission's popup. One flag stops a second tap from opening another popup until
 * the first closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The guild top's menu: a button (ListPartGuildMenu) for each thing the player's role may do, its
/// id the permission (GuildMemberData.PERMISSION): the join requests (1, with their count), breaking
/// the guild up (5) and leaving it (6).
/// </summary>
public class PopupGuildMenu : UIWindow
{
	/// <summary>
	/// Buttons are created in this order; a permission left out here never gets a button, even if
	/// the role holds it.
	/// </summary>
	private static readonly GuildMemberData.PERMISSION[] MENUS =
	{
		GuildMemberData.PERMISSION.RECRUIT_VIEW,
		GuildMemberData.PERMISSION.GUILD_BREAKUP,
		GuildMemberData.PERMISSION.LEAVE,
	};

	[SerializeField] private UIGrid m_grid;

	private bool m_isLock;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_isLock = false;
		GuildMemberData.ROLE role = Singleton<GuildManager>.Instance.GetSelfRole();
		Transform parent = (m_grid != null) ? m_grid.transform : base.transform;
		foreach (GuildMemberData.PERMISSION menu in MENUS)
		{
			if (!GuildMemberData.IsPermission(role, menu))
			{
				continue;
			}
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("guildMenuId", (int)menu);
			param.Add("callbackInt", new Action<int>(this.OnTapMenu));
			UIManager.LoadCommonWidget("ListPartGuildMenu", param, parent, true);
		}
		if (m_grid != null)
		{
			m_grid.Reposition();
		}
	}

	private void OnTapMenu(int guildMenuId)
	{
		if (m_isLock)
		{
			return;
		}
		m_isLock = true;
		// Cleared only when the opened modal closes, so the menu stays locked for as long as that
		// popup is up.
		Action<Dictionary<string, object>> unlock = x => { m_isLock = false; };
		switch ((GuildMemberData.PERMISSION)guildMenuId)
		{
		case GuildMemberData.PERMISSION.RECRUIT_VIEW:
			Dictionary<string, object> list = new Dictionary<string, object>();
			list.Add("dispType", PopupGuildMemberList.DISP_TYPE.JOIN_REQ);
			UIManager.ShowModal("PopupGuildMemberList", list, unlock);
			break;
		case GuildMemberData.PERMISSION.GUILD_BREAKUP:
		case GuildMemberData.PERMISSION.LEAVE:
			Dictionary<string, object> leave = new Dictionary<string, object>();
			// Both confirm popups share one window; this flag tells it whether the break-up or the
			// leave button was tapped.
			leave.Add("isBreakUp", guildMenuId == (int)GuildMemberData.PERMISSION.GUILD_BREAKUP);
			UIManager.ShowModal("PopupGuildLeaveConfirm", leave, unlock);
			break;
		default:
			// An id with no popup releases the lock right away, since no modal close would ever
			// clear it.
			m_isLock = false;
			break;
		}
	}
}

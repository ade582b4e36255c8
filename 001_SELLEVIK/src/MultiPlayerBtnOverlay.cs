using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Overlay over the stage clear result's co-player cards (one slot per entry of the result's
/// PlayUserList). Depending on the view type each slot shows a guild invite button (for co-players
/// with no guild) or a guild join button (for co-players in a guild); a tap opens the invite or the
/// join request popup for that co-player.
/// </summary>
public class MultiPlayerBtnOverlay : MonoBehaviour
{
	[SerializeField]
	private UIButton[] m_inviteButtons;
	[SerializeField]
	private UIButton[] m_joinButtons;

	private List<DungeonResultData.UserData> m_userList = new List<DungeonResultData.UserData>();
	private ModalStageClear.GUILD_VIEW_TYPE m_viewType = ModalStageClear.GUILD_VIEW_TYPE.DEFAULT;
	private bool m_isGray;
	private bool m_isLock;

	public void SetActive(bool active)
	{
		this.gameObject.SetActive(active);
	}

	public void SetData(List<DungeonResultData.UserData> userList)
	{
		m_userList = userList != null ? userList : new List<DungeonResultData.UserData>();
		UpdateButtons();
	}

	public void SetViewType(ModalStageClear.GUILD_VIEW_TYPE viewType)
	{
		m_viewType = viewType;
		UpdateButtons();
	}

	/// <summary>
	/// Grays the buttons out (and stops taps) while another window, such as the reward list, is over
	/// the result.
	/// </summary>
	public void SetGray(bool isGray)
	{
		m_isGray = isGray;
		SetButtonsEnabled(m_inviteButtons, !isGray);
		SetButtonsEnabled(m_joinButtons, !isGray);
	}

	private void SetButtonsEnabled(UIButton[] buttons, bool isEnabled)
	{
		if (buttons == null)
		{
			return;
		}
		foreach (UIButton button in buttons)
		{
			if (button != null)
			{
				button.isEnabled = isEnabled;
			}
		}
	}

	private void UpdateButtons()
	{
		for (int i = 0; i < SlotCount(); i++)
		{
			bool hasUser = i < m_userList.Count && m_userList[i].UserId > 0;
			bool inGuild = hasUser && m_userList[i].GuildId > 0;
			SetButton(m_inviteButtons, i, hasUser && !inGuild && m_viewType == ModalStageClear.GUILD_VIEW_TYPE.INVITE);
			SetButton(m_joinButtons, i, hasUser && inGuild && m_viewType == ModalStageClear.GUILD_VIEW_TYPE.JOIN);
		}
		SetGray(m_isGray);
	}

	private int SlotCount()
	{
		int inviteCount = m_inviteButtons != null ? m_inviteButtons.Length : 0;
		int joinCount = m_joinButtons != null ? m_joinButtons.Length : 0;
		return Mathf.Max(inviteCount, joinCount);
	}

	private void SetButton(UIButton[] buttons, int index, bool show)
	{
		if (buttons == null || index >= buttons.Length || buttons[index] == null)
		{
			return;
		}
		buttons[index].ButtonValue = index;
		buttons[index].gameObject.SetActive(show);
	}

	///<summary>招待ボタン: ボタンの ButtonValue がスロット番号</summary>
	public void OnTapInvite()
	{
		DungeonResultData.UserData user;
		if (!GetTappedUser(out user))
		{
			return;
		}
		GuildMemberData member = new GuildMemberData(user.UserId, user.NickName, user.Level, user.PlayMonsId, user.MStatBf, 0, user.FrameId, 0, user.TrophyNum);
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("GuildMember", member);
		m_isLock = true;
		UIManager.ShowModal("PopupGuildMemberInvite", param, (Dictionary<string, object> result) =>
		{
			m_isLock = false;
		}, false);
	}

	///<summary>参加申請ボタン: ボタンの ButtonValue がスロット番号</summary>
	public void OnTapJoin()
	{
		DungeonResultData.UserData user;
		if (!GetTappedUser(out user))
		{
			return;
		}
		userData data = new userData(user.UserId, user.Level, user.NickName, user.FrameId, 0, user.PlayMonsId, user.MStatBf);
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("GuildId", user.GuildId);
		param.Add("ReqType", PopupGuildRequest.REQUEST_TYPE.JOIN_REQ);
		param.Add("UserData", data);
		m_isLock = true;
		UIManager.ShowModal("PopupGuildRequest", param, (Dictionary<string, object> result) =>
		{
			m_isLock = false;
		}, false);
	}

	private bool GetTappedUser(out DungeonResultData.UserData user)
	{
		user = new DungeonResultData.UserData();
		if (m_isLock || m_isGray || UIButton.current == null)
		{
			return false;
		}
		int index = UIButton.current.ButtonValue;
		if (index < 0 || index >= m_userList.Count)
		{
			return false;
		}
		user = m_userList[index];
		return true;
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One seat of the guild top (data: its place "topPosition", the member "memberData", null for an
/// empty seat): the member's leader monster, name and role, and whether they are online.
/// </summary>
public class WidgetGuildMember : UICommonWidget
{
	[SerializeField] private GameObject m_memberObj;
	[SerializeField] private UITexture m_monsterIcon;
	[SerializeField] private UILabel m_nameLabel;
	[SerializeField] private UISprite m_roleSprite;
	[SerializeField] private GameObject m_onlineObj;

	private GuildMemberData m_member;

	/// <summary>
	/// The seated member's user id (0: an empty seat).
	/// </summary>
	public int UserId
	{
		get { return (m_member != null) ? m_member.UserId : 0; }
	}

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

	public void SetOnline(bool online)
	{
		UIUtil.SetActive(m_onlineObj, online && m_member != null);
	}

	private void Setup(Dictionary<string, object> data)
	{
		m_member = UIUtil.GetData<GuildMemberData>(data, "memberData", null);
		UIUtil.SetActive(m_memberObj, m_member != null);
		UIUtil.SetActive(m_onlineObj, false);
		if (m_member == null)
		{
			return;
		}
		if (m_monsterIcon != null && m_member.LeadMonsterId > 0)
		{
			MonsterManager.SetMonsterIconTexture(m_member.LeadMonsterId, m_monsterIcon);
		}
		if (m_nameLabel != null)
		{
			m_nameLabel.text = m_member.Nickname;
		}
		if (m_roleSprite != null)
		{
			m_roleSprite.gameObject.SetActive(m_member.Role != GuildMemberData.ROLE.MEMBER);
			m_roleSprite.spriteName = "Guild_Role_" + m_member.Role.ToString();
		}
	}
}

/*
 * Fills a reused list row from its data and opens the brother confirm window when tapped.
 * Initialize and OnUpdateData both run Setup, so a row handed new data redraws. OnClick picks the
 * confirm window's type from the row's list type and hands on the row's user and callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One user in a brother list (data: the list "type", the user "brotherData", and "callback", run
/// after an answer): their leader monster, name, level and last login; tapping it opens the brother
/// confirm window for that list (a request: approve or deny it).
/// </summary>
public class ListPartBrother : UICommonWidget
{
	/// <summary>
	/// Decides which confirm window OnClick opens.
	/// </summary>
	public enum ListType
	{
		ApplyList,
		BrotherList,
		SearchList,
	}

	[SerializeField] private UITexture m_monsterIcon;
	[SerializeField] private UILabel m_nameLabel;
	[SerializeField] private UILabel m_levelLabel;
	[SerializeField] private UILabel m_loginLabel;
	[SerializeField] private GameObject m_newObj;

	private ListType m_type;
	private BrotherData m_brother;
	private Action m_callback;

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

	public void OnClick()
	{
		if (m_brother == null)
		{
			return;
		}
		// SearchList and any other type open Search, ApplyList opens Approval, and BrotherList
		// opens Cancel.
		PopupBrotherConfirm.ConfirmType confirm = PopupBrotherConfirm.ConfirmType.Search;
		if (m_type == ListType.ApplyList)
		{
			confirm = PopupBrotherConfirm.ConfirmType.Approval;
		}
		else if (m_type == ListType.BrotherList)
		{
			confirm = PopupBrotherConfirm.ConfirmType.Cancel;
		}
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("brotherData", m_brother);
		param.Add("type", confirm);
		// The row's callback is handed on unchanged, and may be null.
		param.Add("callback", m_callback);
		UIManager.ShowModal("PopupBrotherConfirm", param);
	}

	private void Setup(Dictionary<string, object> data)
	{
		// Null data keeps the earlier type, user and labels.
		if (data == null)
		{
			return;
		}
		// A row with no "type" counts as ApplyList and so opens Approval.
		m_type = UIUtil.GetData<ListType>(data, "type", ListType.ApplyList);
		m_brother = UIUtil.GetData<BrotherData>(data, "brotherData", null);
		m_callback = UIUtil.GetData<Action>(data, "callback", null);
		// With no user, the labels keep their old text and OnClick does nothing.
		if (m_brother == null)
		{
			return;
		}
		// A LeadMonsterId of 0 or less leaves the icon as it was.
		if (m_monsterIcon != null && m_brother.LeadMonsterId > 0)
		{
			MonsterManager.SetMonsterIconTexture(m_brother.LeadMonsterId, m_monsterIcon);
		}
		if (m_nameLabel != null)
		{
			m_nameLabel.text = m_brother.Nickname;
		}
		if (m_levelLabel != null)
		{
			m_levelLabel.text = m_brother.Level.ToString();
		}
		if (m_loginLabel != null)
		{
			m_loginLabel.text = m_brother.LoginTime;
		}
		UIUtil.SetActive(m_newObj, m_brother.isNew);
	}
}

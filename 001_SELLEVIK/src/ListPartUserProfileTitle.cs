using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One title the player holds in the profile edit's title list (data: "TitleData", how many times
/// it was got "Count", the list "Parent"): tapping it makes it the player's title (on the shared
/// user data, which the edit window saves or restores) and marks it chosen.
/// </summary>
public class ListPartUserProfileTitle : UICommonWidget
{
	[SerializeField] private UILabel m_titleLabel;
	[SerializeField] private UISprite m_titleSprite;
	[SerializeField] private UITexture m_titleSubTexture;
	[SerializeField] private UILabel m_countLabel;
	[SerializeField] private GameObject m_selectedObj;

	private TitleTable.TitleData m_title;
	private PopupUserProfileEdit m_parent;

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

	/// <summary>
	/// Marks the part as chosen when its title is the player's.
	/// </summary>
	public void CheckSelected()
	{
		UIUtil.SetActive(m_selectedObj, m_title != null && masterDataManager.Instance.userDataInfo.TitleId == m_title.TitleId);
	}

	public void OnClick()
	{
		if (m_title == null)
		{
			return;
		}
		masterDataManager.Instance.userDataInfo.TitleId = m_title.TitleId;
		if (m_parent != null)
		{
			m_parent.OnTitleListPartSelected();
		}
		else
		{
			this.CheckSelected();
		}
	}

	private void Setup(Dictionary<string, object> data)
	{
		if (data == null)
		{
			return;
		}
		m_title = UIUtil.GetData<TitleTable.TitleData>(data, "TitleData", null);
		m_parent = UIUtil.GetData<PopupUserProfileEdit>(data, "Parent", null);
		UserTitle.SetupTitle(m_titleLabel, m_titleSprite, m_titleSubTexture, m_title, false);
		int count = UIUtil.GetData<int>(data, "Count", 0);
		if (m_countLabel != null)
		{
			m_countLabel.text = (count > 1) ? "x" + count.ToString("n0") : string.Empty;
		}
		this.CheckSelected();
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The row of what a stage (or a championship round) can drop: one DropItemObject a drop.
/// </summary>
public class WidgetItemGet : UIBase
{
	[SerializeField]
	private UIGrid m_grid;
	[SerializeField]
	private UIPanel m_panel;
	[SerializeField]
	private GameObject m_dropLabel;

	private List<DropItemObject> m_dropObjects = new List<DropItemObject>();

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		UIUtil.SetActive(m_dropLabel, UIUtil.GetData<bool>(data, "DropLabelActive", true));
	}

	/// <summary>
	/// Shows the drops of the stage (of one kind, when a kind is given).
	/// </summary>
	public void LoadDropData(int stageId, int dropType, bool touchEnabled)
	{
		Show(QuestManager.Instance.GetDropItemList(stageId, dropType), stageId, touchEnabled);
	}

	/// <summary>
	/// Shows the prizes of the championship round given at creation.
	/// </summary>
	public void LoadDropDataForChampionship()
	{
		PvPInfomation.RoundType round = UIUtil.GetData<PvPInfomation.RoundType>(m_data, "roundType", default(PvPInfomation.RoundType));
		ChampionshipDropInfo dropInfo = Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipDropInfo>("DropInfo", null);
		Show(dropInfo != null ? dropInfo.GetDropItemList(round) : new List<DropItem>(), -1, true);
	}

	private void Show(List<DropItem> items, int stageId, bool touchEnabled)
	{
		foreach (DropItemObject obj in m_dropObjects)
		{
			if (obj != null)
			{
				Destroy(obj.gameObject);
			}
		}
		m_dropObjects.Clear();
		Transform parent = m_grid != null ? m_grid.transform : transform;
		PopupQuestConfirm confirm = UIUtil.GetData<PopupQuestConfirm>(m_data, "PopupQuestConfirm", null);
		foreach (DropItem item in items)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("DropItem", item);
			data.Add("stageId", stageId);
			data.Add("IsForceDispNum", UIUtil.GetData<bool>(m_data, "IsDispNum", false));
			if (confirm != null)
			{
				data.Add("PopupQuestConfirm", confirm);
			}
			DropItemObject obj = (DropItemObject)UIManager.LoadCommonWidget("DropItemObject", data, parent);
			obj.setTouchenabled(touchEnabled);
			m_dropObjects.Add(obj);
		}
		if (m_grid != null)
		{
			m_grid.Reposition();
		}
	}

	/// <summary>
	/// Puts the row's panel just over the window's.
	/// </summary>
	public void SetDepthByUIWindow(UIWindow window)
	{
		if (m_panel != null)
		{
			window.SetPanelDepthByParent(m_panel, 1);
		}
	}

	public void SetDropItemObjectTouchEnabled(bool enabled)
	{
		foreach (DropItemObject obj in m_dropObjects)
		{
			if (obj != null)
			{
				obj.setTouchenabled(enabled);
			}
		}
	}
}

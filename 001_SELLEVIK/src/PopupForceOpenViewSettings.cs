using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Narrows the crystal-opened event list to one rebirth target: lists the categories of the
/// player's monsters that can be reborn as monster icons (WidgetMonsterIconForceOpen); tapping
/// one closes the popup with that category and the rebirth tab ("tabInfo", "categoryId"), closing
/// it otherwise keeps the list as it was ("HideForceWin").
/// </summary>
public class PopupForceOpenViewSettings : UIWindow
{
	[SerializeField]
	private UIScrollView m_scrollView;
	[SerializeField]
	private UIGrid m_grid;

	private bool m_isIconPressed;
	private WidgetMonsterIconForceOpen m_checkedWidget;

	/// <summary>
	/// Set while a tap is being handled, so that a second tap is ignored.
	/// </summary>
	public bool IsLock { get; set; }

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		IsLock = false;
		m_checkedWidget = null;

		List<int> categories = new List<int>();
		List<UIMonsterData> monsters = MonsterManager.GetMonsterDataList(MonsterManager.CurrentBehaviour);
		if (monsters != null)
		{
			foreach (UIMonsterData monster in monsters)
			{
				if (monster == null || monster.data == null || !monster.data.IsRebirthable)
				{
					continue;
				}
				monsterMasterData master = monster.data.MonsterMaster;
				if (master != null && !categories.Contains(master.MonsterCategoryId))
				{
					categories.Add(master.MonsterCategoryId);
				}
			}
		}
		foreach (int categoryId in categories)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("iconType", WidgetMonsterIconForceOpen.IconType.MONSTER);
			param.Add("categoryId", categoryId);
			param.Add("PopupForceOpenViewSettings", this);
			UIManager.LoadCommonWidget("WidgetMonsterIconForceOpen", param, m_grid.transform);
		}
		m_grid.Reposition();
	}

	public Vector3 GetScrollViewPanelPos()
	{
		return m_scrollView.transform.localPosition;
	}

	public bool IsIconPressed()
	{
		return m_isIconPressed;
	}

	public void SetIconPressed(bool pressed)
	{
		m_isIconPressed = pressed;
	}

	/// <summary>
	/// The monster icon the player picked.
	/// </summary>
	public void SetWidgetCheck(WidgetMonsterIconForceOpen widget)
	{
		m_checkedWidget = widget;
	}

	/// <summary>
	/// Closes with the picked monster's category and the rebirth tab.
	/// </summary>
	public void OnTapRefine()
	{
		if (m_checkedWidget == null)
		{
			return;
		}
		AddToReturnData("tabInfo", PopupEventList.FORCE_TAB_INFO.REBIRTH);
		AddToReturnData("categoryId", m_checkedWidget.CategoryID);
		Hide();
	}

	/// <summary>
	/// Closes without narrowing the list.
	/// </summary>
	public override void OnBack()
	{
		AddToReturnData("tabInfo", PopupEventList.FORCE_TAB_INFO.NORMAL);
		AddToReturnData("HideForceWin", true);
		Hide();
	}
}

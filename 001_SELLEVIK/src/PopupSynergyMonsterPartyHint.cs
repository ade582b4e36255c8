/*
 * Lists every world advice result record from master data in a scroll view. Each record becomes a
 * WidgetSynergyMonsterListParts widget, given its hint id and a reference to this popup. Widgets
 * can set and query a tips lock flag through SetTipsOpenWindowLock and IsLockedTipsWindow.
 * Initialize resets the flag to false each time the popup opens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupSynergyMonsterPartyHint : UIWindow
{
	[SerializeField]
	private UIPanel m_ScrollBarPanel;

	private ScrollViewSystem m_viewSystem;

	/// <summary>
	/// Replaced as a whole by SetWidgets; the list passed to widgets carries only ids.
	/// </summary>
	private List<WorldAdviceResultTable.WorldAdviceResultData> m_allHintList = new List<WorldAdviceResultTable.WorldAdviceResultData>();

	private bool m_tipsOpenLock;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		this.m_tipsOpenLock = false;
		this.m_viewSystem = base.transform.FindChild("Wrap/ScrollViewSystem").GetComponent<ScrollViewSystem>();
		this.m_viewSystem.Init();
		if (this.m_viewSystem.ScrollView != null)
		{
			base.SetPanelDepthByParent(this.m_viewSystem.ScrollView.panel, 1);
		}
		if (this.m_ScrollBarPanel != null)
		{
			// Unlike PopupSynergyHint, the scroll bar panel gets the same depth offset 1 as the
			// scroll view panel.
			base.SetPanelDepthByParent(this.m_ScrollBarPanel, 1);
		}
		this.SetWidgets();
	}

	private void SetWidgets()
	{
		this.m_allHintList = MasterDataAssets.GetWorldAdviceResultALL();
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		for (int i = 0; i < this.m_allHintList.Count; i++)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			// Each widget gets this popup under its own class name so it can reach the tips lock.
			dictionary.Add("PopupSynergyMonsterPartyHint", this);
			dictionary.Add("hintId", this.m_allHintList[i].WorldAdviceResultId);
			list.Add(dictionary);
		}
		this.m_viewSystem.SetData("UIWidgets/WidgetSynergyMonsterListParts", list, null, true);
	}

	public override void Hide()
	{
		base.Hide();
	}

	public void SetTipsOpenWindowLock(bool _lock)
	{
		this.m_tipsOpenLock = _lock;
	}

	public bool IsLockedTipsWindow()
	{
		return this.m_tipsOpenLock;
	}
}

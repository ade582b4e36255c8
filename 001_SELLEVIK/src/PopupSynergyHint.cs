/*
 * Lists synergy hints in a scroll view, one widget per id in the int array passed as "hintList".
 * If that key is missing or holds anything other than int[], Initialize hides the popup and stops.
 * Otherwise it sets up the scroll view and layers its panel and the scroll bar panel above the
 * window. SetWidgets then wraps each id in its own data dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupSynergyHint : UIWindow
{
	private ScrollViewSystem m_viewSystem;

	private int[] m_hintList;

	[SerializeField]
	private UIPanel m_ScrollBarPanel;

	[SerializeField]
	private GameObject m_arrowObj;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		if (data.ContainsKey("hintList") && data["hintList"] is int[])
		{
			this.m_hintList = (data["hintList"] as int[]);
		}
		else
		{
			this.Hide();
			return;
		}
		// The scroll view is found by child path, so the prefab must contain
		// "wrap/ScrollViewSystem".
		this.m_viewSystem = base.transform.FindChild("wrap/ScrollViewSystem").GetComponent<ScrollViewSystem>();
		this.m_viewSystem.Init();
		if (this.m_viewSystem.ScrollView != null)
		{
			// The scroll view panel gets offset 1 and the scroll bar panel offset 2, so the bar
			// draws above the list.
			base.SetPanelDepthByParent(this.m_viewSystem.ScrollView.panel, 1);
		}
		if (this.m_ScrollBarPanel != null)
		{
			base.SetPanelDepthByParent(this.m_ScrollBarPanel, 2);
		}
		// The arrow shows only when there are at least two hints, for example for an array of
		// length 2, but not for length 1 or an empty array.
		if (this.m_hintList.Length > 1)
		{
			this.m_arrowObj.SetActive(true);
		}
		else
		{
			this.m_arrowObj.SetActive(false);
		}
		this.SetWidgets();
	}

	private void SetWidgets()
	{
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		for (int i = 0; i < this.m_hintList.Length; i++)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			// Each widget receives only its own id under "hintId".
			dictionary.Add("hintId", this.m_hintList[i]);
			list.Add(dictionary);
		}
		this.m_viewSystem.SetData("UIPrefabs/WidgetSynergyHint", list, null, true);
	}

	public override void Hide()
	{
		base.Hide();
	}
}

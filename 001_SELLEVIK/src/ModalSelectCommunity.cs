using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The communities to choose from, when there are several (the world map's community button): a
/// banner (WidgetCommunity) each, which opens its page when tapped.
/// </summary>
public class ModalSelectCommunity : UIWindow
{
	[SerializeField] private UIGrid m_grid;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		Transform parent = (m_grid != null) ? m_grid.transform : base.transform;
		foreach (CommunityData community in masterDataManager.Instance.socialData.GetCommunityList())
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("CommunityData", community);
			UIManager.LoadCommonWidget("WidgetCommunity", param, parent, true);
		}
		if (m_grid != null)
		{
			m_grid.Reposition();
		}
	}
}

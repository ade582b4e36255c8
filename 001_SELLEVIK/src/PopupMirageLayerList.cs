using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The layers of a mirage, one row each (ListPartMirageLayer); a row that starts its stage takes
/// over the popup's callback.
/// </summary>
public class PopupMirageLayerList : UIWindow
{
	[SerializeField]
	private UIGrid m_grid;
	[SerializeField]
	private UILabel m_title;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		WorldSingleEventInfo eventInfo = UIUtil.GetData<WorldSingleEventInfo>(data, "EventInfo", null);
		MapObject mapObject = UIUtil.GetData<MapObject>(data, "MapObject", null);
		if (eventInfo == null)
		{
			return;
		}
		UIUtil.SetText(m_title, UIManager.LocalizeKey("MIRAGE_TITLE_" + eventInfo.Attribute));
		Transform parent = m_grid != null ? m_grid.transform : transform;
		foreach (WorldSingleEventLayerInfo layer in eventInfo.LayerInfo)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("EventInfo", eventInfo);
			param.Add("LayerInfo", layer);
			param.Add("Parent", this);
			param.Add("MapObject", mapObject);
			UIManager.LoadCommonWidget("ListPartMirageLayer", param, parent);
		}
		if (m_grid != null)
		{
			m_grid.Reposition();
		}
	}

	/// <summary>
	/// Hands the popup's callback over and leaves the popup without one.
	/// </summary>
	public Action<Dictionary<string, object>> TakeCallback()
	{
		Action<Dictionary<string, object>> callback = m_callback;
		m_callback = null;
		return callback;
	}
}

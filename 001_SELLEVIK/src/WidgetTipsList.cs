/*
 * Fills a tips-list row from the "TipsData" entry of its data, both on first setup and on each
 * data update; when that entry is missing, the row keeps what it showed before.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of the tips list: the tip's image and text.
/// </summary>
public class WidgetTipsList : DRVColumn
{
	[SerializeField]
	private UILabel m_descriptionLabel;
	[SerializeField]
	private UITexture m_image;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		Setup();
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
		Setup();
	}

	private void Setup()
	{
		TipsTable.TipsData tips = UIUtil.GetData<TipsTable.TipsData>(m_data, "TipsData", null);
		if (tips == null)
		{
			return;
		}
		UIUtil.SetText(m_descriptionLabel, UIUtil.ReplaceLine(tips.Description));
		if (m_image != null && !string.IsNullOrEmpty(tips.ImagePath))
		{
			// An empty image path leaves the earlier texture in place, while a path that loads
			// nothing or loads no texture sets it to null.
			m_image.mainTexture = Resources.Load(tips.ImagePath) as Texture;
		}
	}
}

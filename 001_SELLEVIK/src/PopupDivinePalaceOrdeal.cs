using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The event series of the divine palace, one row each (the series banner and name); a row opens
/// the series' trials (PopupDivinePalaceOrdealDetail). The palace screen that opens it is set as
/// its parent and lends it the series banners.
/// </summary>
public class PopupDivinePalaceOrdeal : UIWindow
{
	[SerializeField]
	private UIGrid m_grid;
	[SerializeField]
	private GameObject m_rowPrefab;
	[SerializeField]
	private UIPanel m_scrollPanel;

	private bool m_isBuilt;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		SetPanelDepthByParent(m_scrollPanel, 1);
	}

	/// <summary>
	/// The rows are made after the opener has set itself as parent.
	/// </summary>
	private void Start()
	{
		BuildList();
	}

	private void BuildList()
	{
		if (m_isBuilt || m_rowPrefab == null)
		{
			return;
		}
		m_isBuilt = true;
		EventCompletionSeriesData seriesData = masterDataManager.Instance.userCompletionData.GetSeriesData();
		if (seriesData == null)
		{
			return;
		}
		Transform parent = m_grid != null ? m_grid.transform : transform;
		ScreenDivinePalace palace = ParentUI as ScreenDivinePalace;
		foreach (EventCompletionSeriesItem item in seriesData.SeriesList)
		{
			GameObject row = Instantiate(m_rowPrefab);
			UIUtil.SetParent(row.transform, parent);
			row.name = item.Id.ToString("D8");

			UITexture banner = row.GetComponentInChildren<UITexture>();
			if (banner != null)
			{
				banner.mainTexture = palace != null ? palace.GetSeriesBannerTexture(item.Id) : EventCompletion.LoadSeriesTexture(((item.Id - 1) / ScreenDivinePalace.DIVINE_TEXTURE_SPLIT) * ScreenDivinePalace.DIVINE_TEXTURE_SPLIT + 1);
				// Each banner texture holds the series of its group one above another, the first on top.
				float margin = 1.0f / ScreenDivinePalace.DIVINE_TEXTURE_SPLIT;
				float yPos = 1.0f - margin - margin * ((item.Id - 1) % ScreenDivinePalace.DIVINE_TEXTURE_SPLIT);
				banner.uvRect = new Rect(0.0f, yPos, 1.0f, margin);
			}
			UILabel name = row.GetComponentInChildren<UILabel>();
			if (name != null)
			{
				name.text = item.Description;
			}
			UIButton button = row.GetComponentInChildren<UIButton>();
			if (button != null)
			{
				EventCompletionSeriesItem series = item;
				button.onClick.Add(new EventDelegate(() => OpenSeries(series)));
			}
		}
		if (m_grid != null)
		{
			m_grid.Reposition();
		}
	}

	private void OpenSeries(EventCompletionSeriesItem series)
	{
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add("SeriesData", series);
		UIManager.ShowModal("PopupDivinePalaceOrdealDetail", args);
	}
}

using System;
using System.Collections.Generic;

/// <summary>
/// The present information list (masterDataManager.presentInfoList): the present entries the
/// event list and the world map show ({"presentInfoList":[entries], "showCrystal", "hideBanners"}),
/// and the presents the last receive got, which ShowReceivedPresents shows.
/// </summary>
public class PresentInfoList
{
	private List<PresentInfoItem> m_items = new List<PresentInfoItem>();
	private List<AssetData> m_received = new List<AssetData>();
	private bool m_showCrystal;
	private bool m_hideBanners;

	public PresentInfoList(JSONObject json)
	{
		SetItems(json);
	}

	private void SetItems(JSONObject json)
	{
		if (json == null)
		{
			return;
		}
		JSONObject list = json.GetJSONObject("presentInfoList");
		if (list != null)
		{
			m_items.Clear();
			for (int i = 0; i < list.Count; i++)
			{
				m_items.Add(new PresentInfoItem(list[i]));
			}
		}
		m_showCrystal = json.GetInt("showCrystal", m_showCrystal ? 1 : 0) > 0;
		m_hideBanners = json.GetInt("hideBanners", m_hideBanners ? 1 : 0) > 0;
	}

	/// <summary>
	/// The receive request's parameters for one entry (SYSTEM_PRESENT_INFO_ITEM_RECEIVE).
	/// </summary>
	public static APIAccessParameter GetParametersForPresent(PresentInfoItem item)
	{
		APIAccessParameter param = new APIAccessParameter();
		param.m_naPresentRecieveIds = new int[] { item.InformationId };
		return param;
	}

	public List<PresentInfoItem> GetAllPresentItems()
	{
		return m_items;
	}

	/// <summary>
	/// The entries that can be received now (valid, shown and not received yet).
	/// </summary>
	public int GetAvailablePresentCount()
	{
		int count = 0;
		foreach (PresentInfoItem item in m_items)
		{
			if (item.IsValid()
				&& (item.Flags & PresentInfoItem.PresentInfoItemFlags.VISIBLE) > 0
				&& (item.Flags & PresentInfoItem.PresentInfoItemFlags.NOT_RECEIVED) > 0)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Whether the present box shows the crystals inside it.
	/// </summary>
	public bool CanShowCrystal()
	{
		return m_showCrystal;
	}

	/// <summary>
	/// Whether the world map hides its banners while the presents are shown.
	/// </summary>
	public bool ShouldHideBanners()
	{
		return m_hideBanners;
	}

	/// <summary>
	/// Takes the receive reply: {"receivedList":[{"assetCategoryId","assetValue","assetNum"}]} and the
	/// entries again ("presentInfoList").
	/// </summary>
	public void SetReceivedPresents(JSONObject json)
	{
		m_received.Clear();
		if (json == null)
		{
			return;
		}
		JSONObject list = json.GetJSONObject("receivedList");
		for (int i = 0; list != null && i < list.Count; i++)
		{
			m_received.Add(new AssetData((AssetData.CATEGORY)list[i].GetInt("assetCategoryId", 0), list[i].GetInt("assetValue", 0), list[i].GetInt("assetNum", 0)));
		}
		SetItems(json);
	}

	public int GetReceivedPresentCount()
	{
		return m_received.Count;
	}

	/// <summary>
	/// Shows what the last receive got; when it is closed the header updates again and onEnd is
	/// called.
	/// </summary>
	public void ShowReceivedPresents(Action onEnd)
	{
		Dictionary<string, object> args = new Dictionary<string, object>();
		args.Add("DataList", new List<AssetData>(m_received));
		args.Add("DispType", ModalPrizeOverview.DISP_TYPE.SHORT_SIMPLE);
		m_received.Clear();
		UIManager.ShowModal("ModalPrizeOverview", args, x =>
		{
			WindowIndicator indicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
			if (indicator != null)
			{
				indicator.header.LockUpdate = false;
			}
			if (onEnd != null)
			{
				onEnd();
			}
		});
	}
}

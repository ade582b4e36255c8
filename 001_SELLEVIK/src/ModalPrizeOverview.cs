using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of the prizes got ("DataList", assets), one prize overview part per prize: the short
/// total kinds (monsters or weapons) add up the prizes of the same asset into one line, the short
/// simple kinds list them as they came.
/// </summary>
public class ModalPrizeOverview : UIWindow
{
	public enum DISP_TYPE
	{
		SHORT_SIMPLE,
		SHORT_TOTAL,
		SHORT_SIMPLE_WPN,
		SHORT_TOTAL_WPN,
	}

	[SerializeField]
	private ScrollViewSystem m_viewSystem;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		List<AssetData> prizes = UIUtil.GetData<List<AssetData>>(data, "DataList", new List<AssetData>());
		DISP_TYPE dispType = UIUtil.GetData<DISP_TYPE>(data, "DispType", DISP_TYPE.SHORT_SIMPLE);
		if (dispType == DISP_TYPE.SHORT_TOTAL || dispType == DISP_TYPE.SHORT_TOTAL_WPN)
		{
			prizes = Total(prizes);
		}

		m_viewSystem.Init();
		if (m_viewSystem.ScrollView != null)
		{
			SetPanelDepthByParent(m_viewSystem.ScrollView.panel, 1);
		}
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		foreach (AssetData prize in prizes)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("AssetData", prize);
			list.Add(param);
		}
		m_viewSystem.SetData("ListPartPrizeOverview", list, null, true);
	}

	public override void OnBack()
	{
		Hide();
	}

	/// <summary>
	/// One prize per asset (category and value), its count the sum of theirs, in the order first
	/// met.
	/// </summary>
	private static List<AssetData> Total(List<AssetData> prizes)
	{
		List<AssetData> total = new List<AssetData>();
		foreach (AssetData prize in prizes)
		{
			AssetData same = total.Find(a => a.AssetCategoryId == prize.AssetCategoryId && a.AssetValue == prize.AssetValue);
			if (same != null)
			{
				same.AssetNum += prize.AssetNum;
			}
			else
			{
				total.Add(new AssetData(prize));
			}
		}
		return total;
	}
}

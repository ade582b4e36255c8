using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A campaign's daily presents (masterDataManager.presentCampaign), opened from the event list's
/// campaign entry (with its "campaignId") or after the campaign's mission, listed one prize
/// overview part each: its receive asks SYSTEM_PRESENT_CAMPAIGN_RECEIVE and shows what came.
/// </summary>
public class ModalPresentCampaign : UIWindow
{
	[SerializeField]
	private ScrollViewSystem m_viewSystem;

	private int m_campaignId;

	/// <summary>
	/// Set while the receive is asked; the window neither closes nor asks again.
	/// </summary>
	private bool m_isLock;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_campaignId = UIUtil.GetData<int>(data, "campaignId", 0);
		m_viewSystem.Init();
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		foreach (AssetData present in masterDataManager.Instance.presentCampaign.GetPresentList())
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("AssetData", present);
			list.Add(param);
		}
		m_viewSystem.SetData("ListPartPrizeOverview", list, null, true);
	}

	public override void Hide()
	{
		if (m_isLock)
		{
			return;
		}
		base.Hide();
	}

	public void OnReceive()
	{
		if (m_isLock)
		{
			return;
		}
		m_isLock = true;
		APIAccessParameter p = new APIAccessParameter();
		if (m_campaignId > 0)
		{
			p.m_parameterDictionary["campaignId"] = m_campaignId;
		}
		APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_PRESENT_CAMPAIGN_RECEIVE, this, "ReceiveSuccess", "ReceiveFail", p, false);
	}

	private void ReceiveSuccess()
	{
		m_isLock = false;
		Hide();
		if (masterDataManager.Instance.presentInfoList != null && masterDataManager.Instance.presentInfoList.GetReceivedPresentCount() > 0)
		{
			masterDataManager.Instance.presentInfoList.ShowReceivedPresents(null);
		}
	}

	private void ReceiveFail()
	{
		m_isLock = false;
	}
}

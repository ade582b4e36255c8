using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ranking window (RankingManager.OpenRankingList): under data["Title"], one page
/// (WidgetRankingList) each ranking kind of the ranking reply, asked for with the ranking request
/// the RankingManager holds (data["Skip"]: the reply the game has is shown as it is). Tapping a
/// ranked user opens their profile.
/// </summary>
public class PopupRankingList : UIWindow
{
	/// <summary>
	/// Which pages a ranking row's tabs offer.
	/// </summary>
	public enum TabType
	{
		ALL_RANK_FRIEND,
		ALL_GUILD,
		RANK_FRIEND,
	}

	[SerializeField] private UILabel m_titleLabel;
	[SerializeField] private Transform m_pageRoot;

	private List<WidgetRankingList> m_pages = new List<WidgetRankingList>();
	private bool m_showMissionListButton;
	private bool m_isLock;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		if (m_titleLabel != null)
		{
			m_titleLabel.text = UIUtil.GetData<string>(data, "Title", string.Empty);
		}
		m_showMissionListButton = UIUtil.GetData<bool>(data, "ShowMissionListButton", false);
		if (UIUtil.GetData<bool>(data, "Skip", false))
		{
			this.BuildPages();
			return;
		}
		m_isLock = true;
		APIAccessParameter param = new APIAccessParameter();
		param.m_RankingRequestData = RankingManager.Instance.RequestData;
		APIAgent.Instance.Access(APIAccessId.ID.API_RANKING_LIST, this, "RankingSuccess", "RankingFail", param);
	}

	private void RankingSuccess()
	{
		m_isLock = false;
		this.BuildPages();
	}

	private void RankingFail()
	{
		m_isLock = false;
		this.BuildPages();
	}

	/// <summary>
	/// A ranked user was tapped: their profile opens.
	/// </summary>
	public void OnPartTouch(RankingData data)
	{
		if (data == null || m_isLock)
		{
			return;
		}
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("userId", data.userId);
		UIManager.ShowModal("PopupUserProfile", param);
	}

	public override void Hide()
	{
		if (m_isLock)
		{
			return;
		}
		base.Hide();
	}

	private void BuildPages()
	{
		foreach (WidgetRankingList page in m_pages)
		{
			Object.Destroy(page.gameObject);
		}
		m_pages.Clear();
		RankingInfo info = masterDataManager.Instance.rankingInfo;
		if (info == null)
		{
			return;
		}
		RankingRequestData request = RankingManager.Instance.RequestData;
		foreach (KeyValuePair<RankingManager.RankingType, List<RankingData>> ranking in info.RankingMap)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("EventType", (EventData.EVENT_TYPE)request.EventType);
			param.Add("ViewType", (RankingManager.ViewType)request.ViewType);
			param.Add("RankingType", ranking.Key);
			param.Add("RankingData", ranking.Value);
			param.Add("ParentWindow", this);
			param.Add("ShowMissionListButton", m_showMissionListButton);
			WidgetRankingList page = UIManager.LoadCommonWidget("WidgetRankingList", param, (m_pageRoot != null) ? m_pageRoot : base.transform) as WidgetRankingList;
			if (page != null)
			{
				page.gameObject.SetActive(m_pages.Count == 0);
				m_pages.Add(page);
			}
		}
	}

	/// <summary>
	/// Shows the page of the tab index.
	/// </summary>
	public void OnTapTab(int index)
	{
		for (int i = 0; i < m_pages.Count; i++)
		{
			m_pages[i].gameObject.SetActive(i == index);
		}
	}
}

/*
 * Shows the championship's overall ranking in one of two kinds, all-time or monthly, chosen by
 * m_type. Initialize and both tap handlers send a ranking request for the current kind. BuildList,
 * named for both success and failure, clears the previous rows and rebuilds them from the cached
 * overall ranking for that kind and the TOPRANK view.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The championship's overall ranking (over all seasons, or the month's), a row
/// (ListPartChampionshipRankng) a ranked player: the ranking's top is asked (RANKING_LIST of the
/// championship, for the kind shown), then listed.
/// </summary>
public class ModalChampionshipRankingALL : UIWindow
{
	private const string ROW_WIDGET = "ListPartChampionshipRankng";

	[SerializeField] private UITable m_table;
	[SerializeField] private GameObject m_noRankingObj;

	/// <summary>
	/// Starts as ALL, so the first request after opening is for the all-time ranking.
	/// </summary>
	private RankingManager.CHAMPIONSHIP_OVERALL_RANKING_TYPE m_type = RankingManager.CHAMPIONSHIP_OVERALL_RANKING_TYPE.ALL;
	private List<GameObject> m_rows = new List<GameObject>();

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		this.RequestList();
	}

	public void OnTapAll()
	{
		// The kind must be set before RequestList, which sends m_type; BuildList later reads the
		// same value back.
		m_type = RankingManager.CHAMPIONSHIP_OVERALL_RANKING_TYPE.ALL;
		this.RequestList();
	}

	public void OnTapMonthly()
	{
		m_type = RankingManager.CHAMPIONSHIP_OVERALL_RANKING_TYPE.Monthly;
		this.RequestList();
	}

	private void RequestList()
	{
		RankingManager.Instance.SetupRequestData(0, RankingManager.EVENT_TYPE_CHAMPIONSHIP, null, (int)RankingManager.ViewType.TOPRANK, 10, 1, 5, 5, m_type);
		APIAccessParameter param = new APIAccessParameter();
		param.m_RankingRequestData = RankingManager.Instance.RequestData;
		APIAgent.Instance.Access(APIAccessId.ID.API_RANKING_LIST, this, "BuildList", "BuildList", param);
	}

	private void BuildList()
	{
		foreach (GameObject row in m_rows)
		{
			Object.Destroy(row);
		}
		m_rows.Clear();
		RankingInfo info = RankingManager.Instance.GetChampionShipOverallRankinginfo((int)m_type, (int)RankingManager.ViewType.TOPRANK);
		List<RankingData> records = (info != null) ? info.RankingDataList : null;
		// A null info, a null list and an empty list all show the no-ranking object. Only null
		// needs the early return, since an empty list adds no rows.
		UIUtil.SetActive(m_noRankingObj, records == null || records.Count == 0);
		if (records == null)
		{
			return;
		}
		Transform parent = (m_table != null) ? m_table.transform : base.transform;
		for (int i = 0; i < records.Count; i++)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("OverallRankData", records[i]);
			param.Add("ModalChampionshipRankingALL", this);
			UIBase row = UIManager.LoadCommonWidget(ROW_WIDGET, param, parent);
			if (row != null)
			{
				row.name = i.ToString("D8");
				m_rows.Add(row.gameObject);
			}
		}
		if (m_table != null)
		{
			m_table.Reposition();
		}
	}
}

/*
 * Asks the ranking API for the top ranking of one championship block, identified by its segment
 * id, and lists each returned entry as a row widget under the table. Initialize sends the request
 * and locks the window. RankingDone is named for both success and failure. It unlocks the window
 * and reads back the cached ranking for the same segment and TOPRANK view, so those two must match
 * the request. Hide does nothing while the window is locked.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ranking of one league block of a championship day (data: its round "league_type", its name
/// "LeagueName", its segment "segmentId"; "RankingList" opens it as a plain list): asked of the
/// ranking API, then a row (ListPartChampionshipRankng) a ranked player.
/// </summary>
public class ModalChampionshipBlockRanking : UIWindow
{
	public enum RankingType
	{
		Default,
		RankingList,
	}

	private const string ROW_WIDGET = "ListPartChampionshipRankng";

	[SerializeField] private UILabel m_titleLabel;
	[SerializeField] private UITable m_table;
	[SerializeField] private GameObject m_noRankingObj;

	private string m_segmentId;
	private int m_leagueType;
	private bool m_isLock;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_segmentId = UIUtil.GetData<string>(data, "segmentId", string.Empty);
		m_leagueType = UIUtil.GetData<int>(data, "league_type", 0);
		if (m_titleLabel != null)
		{
			m_titleLabel.text = UIUtil.GetData<string>(data, "LeagueName", string.Empty);
		}
		m_isLock = true;
		RankingManager.Instance.SetupRequestData(0, RankingManager.EVENT_TYPE_CHAMPIONSHIP, null, (int)RankingManager.ViewType.TOPRANK, 10, 1, 5, 5, m_segmentId);
		APIAccessParameter param = new APIAccessParameter();
		param.m_RankingRequestData = RankingManager.Instance.RequestData;
		APIAgent.Instance.Access(APIAccessId.ID.API_RANKING_LIST, this, "RankingDone", "RankingDone", param);
	}

	private void RankingDone()
	{
		m_isLock = false;
		ChampionshipRankingInfo info = RankingManager.Instance.GetChampionShipRankinginfo(m_segmentId, (int)RankingManager.ViewType.TOPRANK);
		// No cached info is treated as an empty list, which shows the no-ranking object and builds
		// no rows.
		List<ChampionshipRankingData> records = (info != null) ? info.rankingList : new List<ChampionshipRankingData>();
		UIUtil.SetActive(m_noRankingObj, records.Count == 0);
		Transform parent = (m_table != null) ? m_table.transform : base.transform;
		for (int i = 0; i < records.Count; i++)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("RankData", records[i]);
			param.Add("league_type", m_leagueType);
			param.Add("IsTransition", false);
			UIBase row = UIManager.LoadCommonWidget(ROW_WIDGET, param, parent);
			if (row != null)
			{
				// The zero-padded index keeps name order the same as list order: row 9 becomes
				// "00000009" and sorts before "00000010", where a plain "9" would sort after "10".
				row.name = i.ToString("D8");
			}
		}
		if (m_table != null)
		{
			m_table.Reposition();
		}
	}

	public override void Hide()
	{
		if (m_isLock)
		{
			return;
		}
		base.Hide();
	}
}

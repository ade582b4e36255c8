/*
 * Requests the championship battle history and lists it as row widgets: either every tournament of
 * one kind or the blocks of a single scheduled day. Initialize gathers the view type, the kind
 * count and an optional schedule record, sends them to the history API and locks the window.
 * HistoryDone, named for both outcomes, unlocks it and reads the cached history. It then builds
 * one parameter dictionary per row and passes each whole to a widget.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The championship's past tournaments (data["viewType"]): all the tournaments of a kind
/// (TOURNAMENT, data["typeCnt"]), or the blocks of one day (DETAIL, data["scheduleInfo"]). The
/// history is asked of the battle history API, then a row (WidgetChampionshipTournamentHistory) a
/// tournament, with its blocks.
/// </summary>
public class ModalChampionshipTournamentHistory : UIWindow
{
	public enum HistoryViewType
	{
		/// <summary>
		/// Each value equals the matching history type, so casting to int gives the API's getType
		/// value.
		/// </summary>
		TOURNAMENT = (int)ChampionshipHistoryInfo.HISTORY_TYPE.TOURNAMENT,
		DETAIL = (int)ChampionshipHistoryInfo.HISTORY_TYPE.DETAIL,
	}

	private const string ROW_WIDGET = "WidgetChampionshipTournamentHistory";

	[SerializeField] private UITable m_table;
	[SerializeField] private GameObject m_noHistoryObj;

	private HistoryViewType m_viewType;
	private int m_typeCnt;
	private ChampionshipScheduleRecord m_schedule;
	private bool m_isLock;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_viewType = UIUtil.GetData<HistoryViewType>(data, "viewType", HistoryViewType.TOURNAMENT);
		m_typeCnt = UIUtil.GetData<int>(data, "typeCnt", 0);
		m_schedule = UIUtil.GetData<ChampionshipScheduleRecord>(data, "scheduleInfo", null);
		m_isLock = true;
		APIAccessParameter param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>();
		param.m_parameterDictionary.Add("getType", (int)m_viewType);
		// A schedule record takes precedence over the typeCnt from data and over the empty segment
		// id.
		param.m_parameterDictionary.Add("typeCnt", (m_schedule != null) ? m_schedule.TypeCnt : m_typeCnt);
		param.m_parameterDictionary.Add("segmentId", (m_schedule != null) ? m_schedule.SegmentId : string.Empty);
		APIAgent.Instance.Access(APIAccessId.ID.CHAMPIONSHIP_BATTLE_HISTORY, this, "HistoryDone", "HistoryDone", param);
	}

	private void HistoryDone()
	{
		m_isLock = false;
		ChampionshipHistoryInfo history = Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipHistoryInfo>(APIAccessForChampionship.ManagementKey.BATTLE_HISTORY);
		List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
		if (history != null && m_viewType == HistoryViewType.TOURNAMENT)
		{
			// The tournament list is taken for the typeCnt from data, not the schedule's count; a
			// null list yields no rows.
			foreach (ChampionshipTournamentHistoryInfo tournament in history.GetTournamentData(m_typeCnt) ?? new List<ChampionshipTournamentHistoryInfo>())
			{
				rows.Add(new Dictionary<string, object>
				{
					{ "hist", tournament },
					{ "histInfo", history.GetDetailData(tournament.SegmentID) },
					{ "isUseWinnerList", history.IsUseWinnerList(tournament.SegmentID) },
				});
			}
		}
		else if (history != null && m_schedule != null)
		{
			// Any view other than TOURNAMENT reaches here, and with a schedule it gives exactly
			// one row for that segment. DETAIL without a schedule gives no rows and shows the
			// no-history object.
			ChampionshipTournamentHistoryInfo tournament = history.GetTournamentDataBySegmentID(m_schedule.TypeCnt, m_schedule.SegmentId);
			rows.Add(new Dictionary<string, object>
			{
				{ "hist", tournament },
				{ "histInfo", history.GetDetailData(m_schedule.SegmentId) },
				{ "isUseWinnerList", history.IsUseWinnerList(m_schedule.SegmentId) },
			});
		}
		UIUtil.SetActive(m_noHistoryObj, rows.Count == 0);
		Transform parent = (m_table != null) ? m_table.transform : base.transform;
		for (int i = 0; i < rows.Count; i++)
		{
			UIBase row = UIManager.LoadCommonWidget(ROW_WIDGET, rows[i], parent);
			if (row != null)
			{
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

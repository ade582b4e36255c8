/*
 * Caches championship history responses of three kinds: tournament lists per typeCnt, detail lists
 * and a winner-list flag per segment ID, and the most recent battles. UpdateData reads typeCnt,
 * getType and segmentId from the request that produced the response and routes the response to one
 * setter by getType. Each setter replaces what was stored under its key, and the getters return
 * null, or false for the flag, until data for that key has arrived.
 */
using System.Collections.Generic;

public class ChampionshipHistoryInfo
{
	/// <summary>過去に取得したトーナメント分の履歴情報</summary>
	private Dictionary<int, List<ChampionshipTournamentHistoryInfo>> m_torunamentHistoryDict = null;

	/// <summary>トーナメントのシーズンごとに、報酬の結果持ち帰りをしたかどうかのフラグ</summary>
	private Dictionary<string, bool> m_isUseWinnerList = null;
	/// <summary>過去に取得したトーナメント分の履歴情報</summary>
	private Dictionary<string, List<ChampionshipTournamentHistoryDetailInfo>> m_detailHistoryDict = null;
	/// <summary>直近の履歴情報</summary>
	private List<ChampionshipBattleHistory> m_RecentHistoryList;
	/// <summary>
	/// Null until a RECENT response has been received.
	/// </summary>
	public List<ChampionshipBattleHistory> RecentHistoryList
	{
		get { return m_RecentHistoryList; }
	}

	/// <summary>
	/// 履歴の種類
	/// </summary>
	public enum HISTORY_TYPE
	{
		/// <summary>
		/// Values match the request's getType: 1 tournament, 2 detail, 3 recent; NONE and unknown
		/// numbers store nothing.
		/// </summary>
		NONE,
		/// <summary>トーナメント全体</summary>
		TOURNAMENT,
		/// <summary>トーナメント1回戦、シード、予選、準決など（分割）</summary>
		DETAIL,
		/// <summary>直近の戦闘</summary>
		RECENT,
	}

	/// <summary>
	/// トーナメント履歴のデータを返す
	/// </summary>
	/// <param name="_typeCnt"></param>
	/// <returns></returns>
	public List<ChampionshipTournamentHistoryInfo> GetTournamentData(int _typeCnt)
	{
		if(m_torunamentHistoryDict == null || !m_torunamentHistoryDict.ContainsKey(_typeCnt))	return null;
		return m_torunamentHistoryDict[_typeCnt];
	}

	/// <summary>
	/// トーナメント履歴のデータを返す
	/// </summary>
	/// <param name="_typeCnt"></param>
	/// <param name="_segmentID"></param>
	/// <returns></returns>
	public ChampionshipTournamentHistoryInfo GetTournamentDataBySegmentID(int _typeCnt, string _segmentID)
	{
		if(m_torunamentHistoryDict == null || !m_torunamentHistoryDict.ContainsKey(_typeCnt))	return null;
		// Null when no tournament in that list has a matching SegmentID.
		return m_torunamentHistoryDict[_typeCnt].Find(c => c.SegmentID.Equals(_segmentID));
	}

	public bool IsUseWinnerList(string _segmentID)
	{
		if(m_isUseWinnerList == null || !m_isUseWinnerList.ContainsKey(_segmentID)) return false;
		return m_isUseWinnerList[_segmentID];
	}
	/// <summary>
	/// トーナメント詳細の履歴データを返す
	/// </summary>
	/// <param name="_segmentID"></param>
	/// <returns></returns>
	public List<ChampionshipTournamentHistoryDetailInfo> GetDetailData(string _segmentID)
	{
		if(m_detailHistoryDict == null || !m_detailHistoryDict.ContainsKey(_segmentID))	return null;
		return m_detailHistoryDict[_segmentID];
	}

	/// <summary>
	/// 履歴データを更新する
	/// </summary>
	/// <param name="_responseJson"></param>
	/// <param name="_requestJson"></param>
	public void UpdateData(JSONObject _responseJson, JSONObject _requestJson)
	{
		// Both objects are needed, since the keys come from the request and the data from the
		// response.
		if(_responseJson == null || _requestJson == null) return;
		int typeCnt = _requestJson.GetInt("typeCnt");
		int getType = _requestJson.GetInt("getType");
		string segmentId = _requestJson.GetString("segmentId");

		switch((HISTORY_TYPE)getType) {
		case HISTORY_TYPE.TOURNAMENT:
			SetTorunamentData(typeCnt, _responseJson);
			break;
		case HISTORY_TYPE.DETAIL:
			SetDetailData(segmentId, _responseJson);
			break;
		case HISTORY_TYPE.RECENT:
			SetRecentData(_responseJson);
			break;
		}
	}

	/// <summary>
	/// トーナメント用のデータをセット
	/// </summary>
	/// <param name="_typeCnt"></param>
	/// <param name="_json"></param>
	private void SetTorunamentData(int _typeCnt, JSONObject _json)
	{
		// The response is an array with one element per segment; the list built here replaces any
		// earlier list for the same typeCnt.
		List<ChampionshipTournamentHistoryInfo> tmpList = new List<ChampionshipTournamentHistoryInfo>();

		// セグメントの分ループ
		for(int i = 0; i < _json.Count; ++i)
		{
			// Null entries are skipped rather than turned into empty history rows.
			if(_json[i].IsNull) continue;
			ChampionshipTournamentHistoryInfo data = new ChampionshipTournamentHistoryInfo(_json[i]);
			tmpList.Add(data);
		}
		
		if(m_torunamentHistoryDict == null)				m_torunamentHistoryDict = new Dictionary<int, List<ChampionshipTournamentHistoryInfo>>();
		if(!m_torunamentHistoryDict.ContainsKey(_typeCnt))	m_torunamentHistoryDict.Add(_typeCnt, tmpList);
		else												m_torunamentHistoryDict[_typeCnt] = tmpList;
	}

	/// <summary>
	/// 詳細用のデータをセット
	/// </summary>
	/// <param name="_segmentID"></param>
	/// <param name="_json"></param>
	private void SetDetailData(string _segmentID, JSONObject _json)
	{
		// Without a segment ID nothing is stored, not even the winner-list flag.
		if(string.IsNullOrEmpty(_segmentID))	return;
		
		JSONObject setting = _json.GetJSONObject("setting");
		if(m_isUseWinnerList == null)				m_isUseWinnerList = new Dictionary<string, bool>();
		// Any value above 0 counts as using the winner list; 0 or a missing field reads as false.
		m_isUseWinnerList[_segmentID] = setting.GetInt("isUseWinnerList") > 0;

		// Battle entries come from the response's list field, one detail row per element.
		JSONObject battleListJson = _json.GetJSONObject("list");
		List<ChampionshipTournamentHistoryDetailInfo> tmpList = new List<ChampionshipTournamentHistoryDetailInfo>();
		
		// セグメントの分ループ
		for(int i = 0; i < battleListJson.Count; ++i)
		{
			ChampionshipTournamentHistoryDetailInfo data = new ChampionshipTournamentHistoryDetailInfo(battleListJson[i]);
			tmpList.Add(data);
		}
		
		if(m_detailHistoryDict == null)					m_detailHistoryDict = new Dictionary<string, List<ChampionshipTournamentHistoryDetailInfo>>();
		if(!m_detailHistoryDict.ContainsKey(_segmentID))	m_detailHistoryDict.Add(_segmentID, tmpList);
		else												m_detailHistoryDict[_segmentID] = tmpList;
	}

	/// <summary>
	/// 直近のデータをセット
	/// </summary>
	/// <param name="_json"></param>
	private void SetRecentData(JSONObject _json)
	{
		if(_json == null)	return;

		// The existing list object is cleared and refilled, so a reference obtained earlier from
		// RecentHistoryList shows the new battles.
		if(m_RecentHistoryList == null)	m_RecentHistoryList = new List<ChampionshipBattleHistory>();
		else							m_RecentHistoryList.Clear();

		for(int i = 0; i < _json.Count; ++i)
		{
			ChampionshipBattleHistory data = new ChampionshipBattleHistory(_json[i]);
			m_RecentHistoryList.Add(data);
		}
	}
}

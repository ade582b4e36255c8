/*
 * Holds one round of tournament history parsed from a JSON entry. A null entry leaves every value
 * at 0 or null, and GroundID is filled from the "groupId" key.
 */
using UnityEngine;

public class ChampionshipTournamentHistoryDetailInfo
{
	public int RoundID
	{
		get;
		private set;
	}
	public int RoundType
	{
		get;
		private set;
	}
	public int Ranking
	{
		get;
		private set;
	}
	public int WinPoint
	{
		get;
		private set;
	}
	public int BattleCount
	{
		get;
		private set;
	}
	public int WinCount
	{
		get;
		private set;
	}
	public int LoseCount
	{
		get;
		private set;
	}
	public int StartTime
	{
		get;
		private set;
	}
	public int EndTime
	{
		get;
		private set;
	}
	public string GroundID
	{
		get;
		private set;
	}
	public ChampionshipTournamentHistoryDetailInfo(JSONObject _json)
	{
		if (_json == null)
		{
			return;
		}
		this.RoundID = _json.GetInt("roundId");
		this.RoundType = _json.GetInt("roundType");
		this.Ranking = _json.GetInt("rank");
		this.WinPoint = _json.GetInt("winPt");
		this.BattleCount = _json.GetInt("battleCnt");
		this.WinCount = _json.GetInt("winCnt");
		this.LoseCount = _json.GetInt("loseCnt");
		// The start and end times are read as int values from the unix-time keys.
		this.StartTime = _json.GetInt("startUxTime");
		this.EndTime = _json.GetInt("endUxTime");
		this.GroundID = _json.GetString("groupId");
	}
}

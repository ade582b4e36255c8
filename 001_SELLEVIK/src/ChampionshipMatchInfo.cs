/*
 * Reads one round's sub-segment ID, round ID, start, end and cut-back times, and condition from
 * short JSON keys; a missing round ID defaults to 1, times to 0 and the condition to empty.
 */
using UnityEngine;

public class ChampionshipMatchInfo
{
	public ChampionshipMatchInfo(JSONObject json)
	{
		if(json == null) return;
		SubSegmentId = json.GetString("ssId"); ;
		RoundId = json.GetInt("rId", 1);
		StartTime = json.GetInt("sUT", 0);
		EndTime = json.GetInt("eUT", 0);
		CutBackTime = json.GetInt("cBUT", 0);
		ChampionshipCondition = json.GetString("con", string.Empty);
	}

	public string SubSegmentId { get; private set; } // サブセグメントID
	public int RoundId { get; private set; }			// ラウンドID
	public int StartTime { get; private set; }			// 開始時間
	public int EndTime { get; private set; }			// 終了時間
	public int CutBackTime { get; private set; }		// 受付切り替え時間
	public string ChampionshipCondition { get; private set; } // 大会の条件
}

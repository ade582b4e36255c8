using System.Collections.Generic;

/// <summary>
/// A championship group's ranking as the ranking reply gives it: the group and round, the players
/// that matter to the player (themselves, the first and second, the one on the border of the next
/// league and the one on the cut-off line), the border's name, and the ranked list. {groupId,
/// roundType, roundId, borderName, userPlayerData, topPlayerData, secondUserPlayerData,
/// borderPlayerData, cutOffLinePlayerData, rankingList: [record]} (a record as
/// ChampionshipRankingData reads it).
/// </summary>
public class ChampionshipRankingInfo
{
	public string groupId;
	public int roundType;
	public int roundId;
	public string borderName;
	public ChampionshipRankingData userPlayerData;
	public ChampionshipRankingData topPlayerData;
	public ChampionshipRankingData secondUserPlayerData;
	public ChampionshipRankingData borderPlayerData;
	public ChampionshipRankingData cutOffLinePlayerData;
	public List<ChampionshipRankingData> rankingList = new List<ChampionshipRankingData>();

	public ChampionshipRankingInfo(JSONObject json)
	{
		groupId = json.GetString("groupId", string.Empty);
		roundType = json.GetInt("roundType", 0);
		roundId = json.GetInt("roundId", 0);
		borderName = json.GetString("borderName", string.Empty);
		userPlayerData = Record(json, "userPlayerData");
		topPlayerData = Record(json, "topPlayerData");
		secondUserPlayerData = Record(json, "secondUserPlayerData");
		borderPlayerData = Record(json, "borderPlayerData");
		cutOffLinePlayerData = Record(json, "cutOffLinePlayerData");
		JSONObject list = json.GetJSONObject("rankingList");
		for (int i = 0; list != null && i < list.Count; i++)
		{
			rankingList.Add(new ChampionshipRankingData(list[i]));
		}
	}

	/// <summary>
	/// The player's own rank in the group (0: not ranked).
	/// </summary>
	public int GetMyRankByPercentData()
	{
		return (userPlayerData != null) ? userPlayerData.rank : 0;
	}

	private static ChampionshipRankingData Record(JSONObject json, string key)
	{
		JSONObject record = json.GetJSONObject(key);
		return (record != null && !record.IsEmpty) ? new ChampionshipRankingData(record) : null;
	}
}

using System.Collections.Generic;

/// <summary>
/// A ranking reply: the page shown and the total of ranked users, the lists by ranking type, and
/// the player's own record. {pageId, totalRecord, rankingList: {TYPE: [record...]}, myRanking:
/// record}, a record {rank, userId, frameId, titleId, score, arenaClassId, dispValue, nickname,
/// deckMonsterIds, monsterDetail: [{monsterId, level, souls, unlock, exUnlock}], leaderMonsterId,
/// leaderMonsterAwaken, leaderMonsterLevel, leaderMonsterSouls, exval, leaderMonsterExUnlock}.
/// </summary>
public class RankingInfo
{
	public int pageId;
	public int totalRecord;
	public Dictionary<RankingManager.RankingType, List<RankingData>> RankingMap = new Dictionary<RankingManager.RankingType, List<RankingData>>();
	public RankingData MyRankingData;

	public RankingInfo()
	{
	}

	public RankingInfo(JSONObject json)
	{
		if (json == null || json.IsNull)
		{
			return;
		}
		pageId = json.GetInt("pageId", 1);
		totalRecord = json.GetInt("totalRecord", 0);
		JSONObject lists = json.GetJSONObject("rankingList");
		if (lists != null && lists.keys != null)
		{
			for (int i = 0; i < lists.keys.Count; i++)
			{
				int type;
				if (!int.TryParse(lists.keys[i], out type))
				{
					continue;
				}
				List<RankingData> list = new List<RankingData>();
				JSONObject records = lists.list[i];
				for (int j = 0; j < records.Count; j++)
				{
					list.Add(CreateRankingData(records[j]));
				}
				RankingMap[(RankingManager.RankingType)type] = list;
			}
		}
		JSONObject mine = json.GetJSONObject("myRanking");
		if (mine != null && !mine.IsEmpty)
		{
			MyRankingData = CreateRankingData(mine);
		}
	}

	/// <summary>
	/// The records of the first (default) ranking.
	/// </summary>
	public List<RankingData> RankingDataList
	{
		get
		{
			List<RankingData> list;
			if (RankingMap.TryGetValue(RankingManager.RankingType.DEFAULT, out list))
			{
				return list;
			}
			foreach (List<RankingData> any in RankingMap.Values)
			{
				return any;
			}
			return null;
		}
	}

	public static RankingData CreateRankingData(JSONObject json)
	{
		if (json == null || json.IsNull)
		{
			return new RankingData();
		}
		List<RankingUserMonsterDetail> details = new List<RankingUserMonsterDetail>();
		JSONObject detailList = json.GetJSONObject("monsterDetail");
		for (int i = 0; detailList != null && i < detailList.Count; i++)
		{
			details.Add(new RankingUserMonsterDetail(detailList[i]));
		}
		return new RankingData(json.GetInt("rank", 0), json.GetInt("userId", 0), json.GetInt("frameId", 0), json.GetInt("titleId", 0), json.GetInt("score", 0), json.GetInt("arenaClassId", 0), json.GetString("dispValue", string.Empty), json.GetString("nickname", string.Empty), json.GetIntArray("deckMonsterIds"), details, json.GetInt("leaderMonsterId", 0), json.GetInt("leaderMonsterAwaken", 0) == 1, json.GetInt("leaderMonsterLevel", 0), json.GetInt("leaderMonsterSouls", 0), json.GetInt("exval", 0), json.GetInt("leaderMonsterExUnlock", 0) == 1);
	}
}

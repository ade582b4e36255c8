using System.Collections.Generic;

/// <summary>
/// One ranked player of a championship group: the ranking record, with the week's value (coins)
/// and the player's leader monster as it is shown. {rank, userId, ..., weeklyValue, monsterIcon:
/// {monsterId, level, souls, unlock, exUnlock}}.
/// </summary>
public class ChampionshipRankingData : RankingData
{
	public int weeklyValue;
	public RankingUserMonsterDetail monster;

	public ChampionshipRankingData(JSONObject json) : base(json.GetInt("rank", 0), json.GetInt("userId", 0), json.GetInt("frameId", 0), json.GetInt("titleId", 0), json.GetInt("score", 0), json.GetInt("arenaClassId", 0), json.GetString("dispValue", string.Empty), json.GetString("nickname", string.Empty), json.GetIntArray("deckMonsterIds"), new List<RankingUserMonsterDetail>(), json.GetInt("leaderMonsterId", 0), json.GetInt("leaderMonsterAwaken", 0) == 1, json.GetInt("leaderMonsterLevel", 0), json.GetInt("leaderMonsterSouls", 0), json.GetInt("exval", 0), json.GetInt("leaderMonsterExUnlock", 0) == 1)
	{
		weeklyValue = json.GetInt("weeklyValue", 0);
		JSONObject icon = json.GetJSONObject("monsterIcon");
		if (icon != null && !icon.IsNull)
		{
			monster = new RankingUserMonsterDetail(icon);
		}
	}

	/// <summary>
	/// True when the record is the player's own.
	/// </summary>
	public bool IsSelfRank()
	{
		return self;
	}
}

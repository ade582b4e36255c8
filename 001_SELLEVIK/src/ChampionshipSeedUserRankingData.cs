/// <summary>
/// One seeded player of a championship (who goes straight to a later round): their rank, points
/// and wins of the round before, who they are and their leader monster. {rank, userId, nickname,
/// frameId, titleId, point, preWinCnt, monsterIcon}.
/// </summary>
public class ChampionshipSeedUserRankingData
{
	public int rank;
	public int userId;
	public string nickName;
	public int frameId;
	public int titleId;
	public int point;
	public int preWinCnt;
	public RankingUserMonsterDetail monsterIcon;

	public ChampionshipSeedUserRankingData(JSONObject json)
	{
		rank = json.GetInt("rank", 0);
		userId = json.GetInt("userId", 0);
		nickName = json.GetString("nickname", string.Empty);
		frameId = json.GetInt("frameId", 0);
		titleId = json.GetInt("titleId", 0);
		point = json.GetInt("point", 0);
		preWinCnt = json.GetInt("preWinCnt", 0);
		JSONObject icon = json.GetJSONObject("monsterIcon");
		if (icon != null && !icon.IsNull)
		{
			monsterIcon = new RankingUserMonsterDetail(icon);
		}
	}
}

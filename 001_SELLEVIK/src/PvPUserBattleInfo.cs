/// <summary>
/// A user's arena record (the user data reply's battle info): battles, wins and longest winning
/// streak. {totalBattleCnt, totalWinCnt, maxStraightWinCnt}.
/// </summary>
public class PvPUserBattleInfo
{
	public int TotalBattleCnt { get; private set; }
	public int TotalWinCnt { get; private set; }
	public int MaxStraightWinCnt { get; private set; }

	public PvPUserBattleInfo(JSONObject json)
	{
		if (json == null || json.IsNull)
		{
			return;
		}
		TotalBattleCnt = json.GetInt("totalBattleCnt", 0);
		TotalWinCnt = json.GetInt("totalWinCnt", 0);
		MaxStraightWinCnt = json.GetInt("maxStraightWinCnt", 0);
	}
}

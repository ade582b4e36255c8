/// <summary>
/// One monster of a ranked user's party (or their leader), as a ranking reply gives it.
/// </summary>
public class RankingUserMonsterDetail
{
	public int MonsterID { get; private set; }
	public int Level { get; private set; }
	public int Soul { get; private set; }
	public bool Unlock { get; private set; }
	public bool ExUnlock { get; private set; }

	public RankingUserMonsterDetail(JSONObject json)
	{
		if (json == null || json.IsNull)
		{
			return;
		}
		MonsterID = json.GetInt("monsterId", 0);
		Level = json.GetInt("level", 0);
		Soul = json.GetInt("souls", 0);
		Unlock = json.GetInt("unlock", 0) == 1;
		ExUnlock = json.GetInt("exUnlock", 0) == 1;
	}
}

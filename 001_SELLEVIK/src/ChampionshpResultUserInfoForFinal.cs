/// <summary>
/// Adds qualifying and semifinal win counts and a monster ID, each defaulting to 0, to the base
/// result row read from the same JSON.
/// </summary>
public class ChampionshpResultUserInfoForFinal : ChampionshipResultUserInfo
{
	public int QualifyingWinCount { get; private set; }
	public int SemiFinalWinCount { get; private set; }
	public int MonsterID { get; private set; }

	public ChampionshpResultUserInfoForFinal(JSONObject json) : base(json)
	{
		if(json == null) return;
		string key = "qualifyingWinCnt";
		QualifyingWinCount = json.GetInt(key, 0);
		key = "semiFinalWinCnt";
		SemiFinalWinCount = json.GetInt(key, 0);
		key = "monsterId";
		MonsterID = json.GetInt(key, 0);
	}
}

/// <summary>
/// A user's championship record: who they are (leader monster, name, arena class), how often they
/// entered each round, their best rank and average ranks (hundredths) and best scores. {iconMonsterId,
/// nickname, arenaClass, championshipEntryNum, finalRoundEntryNum, semifinalRoundEntryNum,
/// qualifyingRoundEntryNum, bestRankInFinal, averageRankInSemifinal, averageRankInQualifyingRound,
/// bestScoreInFinal, bestScoreInSemifinal, bestScoreInQualifying}; a null record is all zero.
/// </summary>
public class ChampionshipExperienceData
{
	public int IconMonsterId { get; private set; }
	public string NickName { get; private set; }
	public int AreanaClass { get; private set; }
	public int ChampionshipEntryNum { get; private set; }
	public int FinalRoundEntryNum { get; private set; }
	public int SemifinalRoundEntryNum { get; private set; }
	public int QualifyingRoundEntryNum { get; private set; }
	public int BestRankInFinal { get; private set; }
	public int AverageRankInSemifinal { get; private set; }
	public int AverageRankInQualifyingRound { get; private set; }
	public int BestScoreInFinal { get; private set; }
	public int BestScoreInSemifinal { get; private set; }
	public int BestScoreInQualifying { get; private set; }

	public ChampionshipExperienceData(JSONObject json)
	{
		NickName = string.Empty;
		if (json == null || json.IsNull)
		{
			return;
		}
		IconMonsterId = json.GetInt("iconMonsterId", 0);
		NickName = json.GetString("nickname", string.Empty);
		AreanaClass = json.GetInt("arenaClass", 0);
		ChampionshipEntryNum = json.GetInt("championshipEntryNum", 0);
		FinalRoundEntryNum = json.GetInt("finalRoundEntryNum", 0);
		SemifinalRoundEntryNum = json.GetInt("semifinalRoundEntryNum", 0);
		QualifyingRoundEntryNum = json.GetInt("qualifyingRoundEntryNum", 0);
		BestRankInFinal = json.GetInt("bestRankInFinal", 0);
		AverageRankInSemifinal = json.GetInt("averageRankInSemifinal", 0);
		AverageRankInQualifyingRound = json.GetInt("averageRankInQualifyingRound", 0);
		BestScoreInFinal = json.GetInt("bestScoreInFinal", 0);
		BestScoreInSemifinal = json.GetInt("bestScoreInSemifinal", 0);
		BestScoreInQualifying = json.GetInt("bestScoreInQualifying", 0);
	}
}

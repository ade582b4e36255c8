/// <summary>
/// The seeds' block of the championship ranking
/// (RankingManager.championshipSeedUserRankingBlockData); no file reads a part of it, so it holds
/// nothing yet.
/// </summary>
public class ChampionshipSeedSettingData
{
}

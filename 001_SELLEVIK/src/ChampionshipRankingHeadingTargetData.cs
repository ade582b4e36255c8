/// <summary>
/// The heading the championship ranking is shown for
/// (RankingManager.championshipRankingHeadingTargetData); no file reads a part of it, so it holds
/// nothing yet.
/// </summary>
public class ChampionshipRankingHeadingTargetData
{
}

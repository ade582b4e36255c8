/// <summary>
/// The extra events a seasonal monster has (MonsterManager.GetSeasonalExEvent).
/// </summary>
public class SeasonalExInfo
{
	/// <summary>
	/// Kinds of extra event: EPISODE, the monster's route episode stages.
	/// </summary>
	public enum TYPE
	{
		EPISODE,
	}
}

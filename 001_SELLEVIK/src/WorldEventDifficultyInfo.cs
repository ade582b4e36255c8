/// <summary>
/// One difficulty of a world event: its stage, stamina and the user's record on it.
/// </summary>
public class WorldEventDifficultyInfo
{
	/// <summary>
	/// The difficulty tabs of an event, from the easiest.
	/// </summary>
	public enum DIFFICULTY
	{
		NORMAL = 1,
		HARD = 2,
		VERY_HARD = 3,
		EXTREME = 4,
	}

	public int WorldStageId { get; set; }
	/// <summary>
	/// The tab (DIFFICULTY as its number).
	/// </summary>
	public int Difficulty { get; set; }
	/// <summary>
	/// The difficulty level shown to the user.
	/// </summary>
	public int AbsoluteDifficulty { get; set; }
	public int NeedStamina { get; set; }
	public int Rank { get; set; }
	public int TotalScore { get; set; }
	public bool HasSingleChallenged { get; set; }
	public bool HasMultiChallenged { get; set; }
	public bool IsClear { get; set; }
	public bool IsNew { get; set; }
	public bool IsComplete { get; set; }
	public int AverageRank { get; set; }
	public int AverageMonsterLevel { get; set; }
	public int AverageSouls { get; set; }
	public string Message { get; set; }

	/// <summary>
	/// The boss of this difficulty's stage, or 0 when the stage is not in the master.
	/// </summary>
	public int MonsterId
	{
		get
		{
			WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData(WorldStageId);
			return stage != null ? stage.bossMonsterID : 0;
		}
	}
}

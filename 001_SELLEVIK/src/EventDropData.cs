/// <summary>
/// The prize categories of an event drop (DungeonEventDropData.prizeCategory).
/// </summary>
public static class EventDropData
{
	public enum PRIZE_CATEGORY
	{
		DP = 2,		// イベントポイント
	};
}

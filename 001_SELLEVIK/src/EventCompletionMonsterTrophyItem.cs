/// <summary>
/// One trophy of a boss monster: {"trophyId", "status", "statusValue", "trophyNum", "detailInfo"}.
/// StatusValue is the figure the trophy's sub description shows; DetailInfo picks the detail
/// panel (1-based, 0 for none).
/// </summary>
public class EventCompletionMonsterTrophyItem
{
	public enum TrophyStatus
	{
		NOT_COMPLETE = 0,
		NEW = 1,
		COMPLETE = 2,
	}

	public int Id { get; private set; }

	public TrophyStatus Status { get; private set; }

	public int StatusValue { get; private set; }

	public int TrophyCount { get; private set; }

	public int DetailInfo { get; private set; }

	public EventCompletionMonsterTrophyItem(JSONObject json)
	{
		Id = json.GetInt("trophyId", 0);
		Status = (TrophyStatus)json.GetInt("status", 0);
		StatusValue = json.GetInt("statusValue", 0);
		TrophyCount = json.GetInt("trophyNum", 0);
		DetailInfo = json.GetInt("detailInfo", 0);
	}
}

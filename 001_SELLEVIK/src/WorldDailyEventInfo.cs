/// <summary>
/// The daily dungeon opened with a key (WORLD_GET_DAILY_EVENT_INFO): its stage and how long it
/// stays open.
/// </summary>
public class WorldDailyEventInfo
{
	public WorldDailyEventInfo(JSONObject json)
	{
		stageId = json.GetInt("stageId", 0);
		remainUxTime = json.GetInt("remainUxTime", 0);
	}

	public int stageId;
	/// <summary>
	/// Seconds the dungeon stays open, from when the info was read.
	/// </summary>
	public int remainUxTime;
}

/// <summary>
/// The descent event (WORLD_GET_EVENT_INFO's "descentEventInfo"): its theme, period and the images
/// of the world top and the event list, which are fetched as the info is read.
/// </summary>
public class WorldDesentEventInfo
{
	public WorldDesentEventInfo(JSONObject json)
	{
		WorldEventThemeId = json.GetInt("worldEventThemeId", 0);
		InformationId = json.GetInt("informationId", 0);
		Description = json.GetString("description", string.Empty);
		EventStartTime = json.GetInt("eventStartTime", 0);
		EventEndTime = json.GetInt("eventEndTime", 0);

		JSONObject top = json.GetJSONObject("worldTopImage");
		if (top != null && !top.IsNull)
		{
			WorldTopImagePath = top.GetString("assetbundlePath", string.Empty);
			string url = top.GetString("accessPath", string.Empty);
			string saveId = System.IO.Path.GetFileNameWithoutExtension(WorldTopImagePath) + top.GetInt("slotIndex", 0);
			DownloadManager.Instance.StartDownloadRawImage(WorldTopImagePath, url, saveId, () => WorldTopImageDownloadFinished = true);
		}
		else
		{
			WorldTopImageDownloadFinished = true;
		}

		JSONObject list = json.GetJSONObject("eventListImage");
		if (list != null && !list.IsNull)
		{
			EventListImagePath = list.GetString("assetbundlePath", string.Empty);
			EventListImageUrl = list.GetString("accessPath", string.Empty);
			EventListImageSaveId = System.IO.Path.GetFileNameWithoutExtension(EventListImagePath) + list.GetInt("slotIndex", 0);
		}
	}

	public int WorldEventThemeId { get; private set; }
	public int InformationId { get; private set; }
	public string Description { get; private set; }
	/// <summary>
	/// Unix times of the event's start and end.
	/// </summary>
	public int EventStartTime { get; private set; }
	public int EventEndTime { get; private set; }
	public string WorldTopImagePath { get; private set; }
	public bool WorldTopImageDownloadFinished { get; private set; }
	public string EventListImagePath { get; private set; }
	public string EventListImageUrl { get; private set; }
	public string EventListImageSaveId { get; private set; }
}

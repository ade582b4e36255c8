/// <summary>
/// The arena event running now (WORLD_GET_EVENT_INFO's "arenaNormalInfo"): where on the map it
/// stands, when it opens and closes (unix times), its banner and text, and the news item that
/// tells of it.
/// </summary>
public class WorldPvPEventInfo
{
	// RemainingSecond counts from the moment this info was read.
	private int m_creationTime;

	public WorldPvPEventInfo(JSONObject json)
	{
		m_creationTime = UIUtil.GetNowTime();
		WorldPositionId = json.GetInt("worldPositionId", 0);
		OpenTime = json.GetInt("openTime", 0);
		CloseTime = json.GetInt("closeTime", 0);
		RemainingSecond = json.GetInt("remainingSecond", 0);
		Description = json.GetString("description", string.Empty);
		BannerImagePath = json.GetString("bannerImagePath", string.Empty);
		InformationId = json.GetInt("informationId", 0);
	}

	public int WorldPositionId { get; private set; }
	public int OpenTime { get; private set; }
	public int CloseTime { get; private set; }
	public int RemainingSecond { get; private set; }
	public string Description { get; private set; }
	public string BannerImagePath { get; private set; }
	public int InformationId { get; private set; }

	private int RemainingTime
	{
		get { return RemainingSecond - (UIUtil.GetNowTime() - m_creationTime); }
	}

	/// <summary>
	/// The time left as text (short form or the full one).
	/// </summary>
	public string DisplayTimeString(bool isShort)
	{
		int remaining = RemainingTime < 0 ? 0 : RemainingTime;
		return isShort ? UIUtil.GetTimeStringShort(remaining, false) : UIUtil.GetTimeString(remaining, true);
	}
}

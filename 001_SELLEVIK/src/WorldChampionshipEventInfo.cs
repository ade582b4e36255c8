/// <summary>
/// The championship running now (WORLD_GET_EVENT_INFO's "championshipInfo"): its round, league and
/// close time.
/// </summary>
public class WorldChampionshipEventInfo
{
	// RemainingSecond counts from the moment this info was read.
	private int m_creationTime;

	public WorldChampionshipEventInfo(JSONObject json)
	{
		m_creationTime = UIUtil.GetNowTime();
		RoundType = json.GetInt("roundType", 0);
		SubId = json.GetInt("subId", 0);
		SubName = json.GetString("subName", string.Empty);
		CloseTime = json.GetInt("closeTime", 0);
		RemainingSecond = json.GetInt("remainingSecond", 0);
	}

	public int RoundType { get; private set; }
	public int SubId { get; private set; }
	public string SubName { get; private set; }
	/// <summary>
	/// Unix time the championship closes.
	/// </summary>
	public int CloseTime { get; private set; }
	public int RemainingSecond { get; private set; }

	public bool IsValid
	{
		get { return RemainingTime > 0; }
	}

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

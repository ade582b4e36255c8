/// <summary>
/// One daily dungeon of the soul gate (WORLD_GET_EVENT_INFO's "dailyDungeonInfo" list): its stage,
/// where it stands and when it runs.
/// </summary>
public class WorldSeedEventInfo
{
	// RemainingSecond counts from the moment this info was read.
	private int m_creationTime;

	public WorldSeedEventInfo(JSONObject json)
	{
		m_creationTime = UIUtil.GetNowTime();
		WorldSeedEventId = json.GetInt("worldDailyDungeonId", 0);
		WorldStageId = json.GetInt("worldStageId", 0);
		WorldPositionId = json.GetInt("worldPositionId", 0);
		SubId = json.GetInt("subId", 0);
		OpenTime = json.GetInt("openTime", 0);
		CloseTime = json.GetString("closeTime", string.Empty);
		RemainingSecond = json.GetInt("remainingSecond", 0);
		NeedStamina = json.GetInt("needStamina", 0);
		PushId = json.GetInt("pushId", 0);
		PushBaseSecond = json.GetInt("basePushSecond", 0);
		PushMessage = json.GetString("pushMessage", string.Empty);
		PushRecivedFlg = json.GetInt("pushRecivedFlg", 0) == 1;
	}

	public int WorldSeedEventId { get; private set; }
	public int WorldStageId { get; private set; }
	public int WorldPositionId { get; private set; }
	/// <summary>
	/// How the gate was opened (ForceStageInfo.SoulGateSubType: 1 key, 2 crystal).
	/// </summary>
	public int SubId { get; private set; }
	/// <summary>
	/// Unix time the dungeon opens.
	/// </summary>
	public int OpenTime { get; private set; }
	/// <summary>
	/// Unix time the dungeon closes, as text.
	/// </summary>
	public string CloseTime { get; private set; }
	public int RemainingSecond { get; private set; }
	public int NeedStamina { get; private set; }
	public int PushId { get; private set; }
	public int PushBaseSecond { get; private set; }
	public string PushMessage { get; private set; }
	public bool PushRecivedFlg { get; private set; }

	/// <summary>
	/// Seconds until the dungeon closes (0 or less once it has).
	/// </summary>
	public int TimeTillClose
	{
		get { return RemainingSecond - (UIUtil.GetNowTime() - m_creationTime); }
	}

	/// <summary>
	/// True while fewer than RemainingSecond seconds have passed since the info was read.
	/// </summary>
	public bool IsValid
	{
		get { return UIUtil.GetNowTime() - m_creationTime < RemainingSecond; }
	}
}

/// <summary>
/// The user's record of one map action (WorldMapActionInfo): how often and when it was last used,
/// with the checks that decide whether it can be used again.
/// </summary>
public class WorldMapUsedAction
{
	private WorldMapActionInfo m_info;

	public WorldMapUsedAction(WorldMapActionInfo info)
	{
		m_info = info;
	}

	public int GetUseCount()
	{
		return m_info.CurrentCount;
	}

	/// <summary>
	/// Unix time of the last use.
	/// </summary>
	public int GetLastUsedTime()
	{
		return m_info.LastTimeStamp;
	}

	/// <summary>
	/// Counts one use now; the map data manager sends it to the server with its next save.
	/// </summary>
	public void Use()
	{
		m_info.CurrentCount++;
		m_info.LastTimeStamp = UIUtil.GetNowTime();
	}

	public void SetExtraValue(int value)
	{
		m_info.ExtraValue = value;
	}

	/// <summary>
	/// True while the action has uses left (a max of 0 or less has no limit).
	/// </summary>
	public bool CheckCountCondition(int maxCount)
	{
		return maxCount <= 0 || m_info.CurrentCount < maxCount;
	}

	/// <summary>
	/// True once waitTime seconds have passed since the last use.
	/// </summary>
	public bool CheckTimeStampCheck(int waitTime)
	{
		return UIUtil.GetNowTime() - m_info.LastTimeStamp >= waitTime;
	}
}


/// <summary>
/// The user's use of one world map action: how often and when (Unix time) it was used last, and
/// the value the action keeps.
/// </summary>
public class WorldMapActionInfo
{
	public int ActionID;
	public int CurrentCount;
	public int LastTimeStamp;
	public int ExtraValue;
}

/// <summary>
/// How many of one kind of trophy the player holds, of how many there are.
/// </summary>
public class EventCompletionProfileTrophyItem
{
	public int TrophyId { get; private set; }

	public int CurrentTrophies { get; private set; }

	public int MaxTrophies { get; private set; }

	public EventCompletionProfileTrophyItem(JSONObject json)
	{
		TrophyId = json.GetInt("trophyId", 0);
		CurrentTrophies = json.GetInt("current", 0);
		MaxTrophies = json.GetInt("max", 0);
	}
}

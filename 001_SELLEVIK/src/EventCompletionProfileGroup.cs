/*
 * Reads one profile group from its JSON: the description text, plus one
 * EventCompletionProfileTrophyItem per element of the "trophies" array, kept in array order.
 */
using System.Collections.Generic;

/// <summary>
/// One group of the trophy profile: {"description", "trophies": [{"trophyId", "current", "max"}]}.
/// </summary>
public class EventCompletionProfileGroup
{
	public string Description { get; private set; }

	public List<EventCompletionProfileTrophyItem> TrophyList { get; private set; }

	public EventCompletionProfileGroup(JSONObject json)
	{
		Description = json.GetString("description", string.Empty);
		TrophyList = new List<EventCompletionProfileTrophyItem>();
		JSONObject trophies = json.GetJSONObject("trophies");
		// Without a "trophies" array, the list stays empty rather than null, so readers can loop
		// over it without a null check.
		if (trophies != null)
		{
			for (int i = 0; i < trophies.Count; i++)
			{
				TrophyList.Add(new EventCompletionProfileTrophyItem(trophies[i]));
			}
		}
	}
}

using System.Collections.Generic;

/// <summary>
/// One boss monster's trophies: {"monsterId", "trophyList": [...]}.
/// </summary>
public class EventCompletionMonsterItem
{
	public int MonsterId { get; private set; }

	public List<EventCompletionMonsterTrophyItem> TrophyList { get; private set; }

	public EventCompletionMonsterItem(JSONObject json)
	{
		MonsterId = json.GetInt("monsterId", 0);
		TrophyList = new List<EventCompletionMonsterTrophyItem>();
		JSONObject list = json.GetJSONObject("trophyList");
		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				TrophyList.Add(new EventCompletionMonsterTrophyItem(list[i]));
			}
		}
	}

	/// <summary>
	/// The trophies won: those complete, new ones too.
	/// </summary>
	public int CurrentTrophies
	{
		get
		{
			int count = 0;
			foreach (EventCompletionMonsterTrophyItem item in TrophyList)
			{
				if (item.Status != EventCompletionMonsterTrophyItem.TrophyStatus.NOT_COMPLETE)
				{
					count += item.TrophyCount;
				}
			}
			return count;
		}
	}

	public int MaxTrophies
	{
		get
		{
			int count = 0;
			foreach (EventCompletionMonsterTrophyItem item in TrophyList)
			{
				count += item.TrophyCount;
			}
			return count;
		}
	}

	/// <summary>
	/// Whether the last play won a trophy (one the server marks new).
	/// </summary>
	public bool CheckForNewTrophies()
	{
		foreach (EventCompletionMonsterTrophyItem item in TrophyList)
		{
			if (item.Status == EventCompletionMonsterTrophyItem.TrophyStatus.NEW)
			{
				return true;
			}
		}
		return false;
	}
}

using System.Collections.Generic;

/// <summary>
/// One series of events, by the boss monsters whose trophies it counts.
/// </summary>
public class EventCompletionSeriesItem
{
	public int Id { get; private set; }

	public string Description { get; private set; }

	public List<int> MonsterIds { get; private set; }

	public EventCompletionSeriesItem(int id, string description, List<int> monsterIds)
	{
		Id = id;
		Description = description;
		MonsterIds = monsterIds;
	}
}

using System.Collections.Generic;

/// <summary>
/// The boss monsters' trophies read so far, by monster id.
/// </summary>
public class EventCompletionMonsterData
{
	private Dictionary<int, EventCompletionMonsterItem> m_items = new Dictionary<int, EventCompletionMonsterItem>();

	/// <summary>
	/// The monster's trophies, or null when none were read for it.
	/// </summary>
	public EventCompletionMonsterItem GetMonsterItemData(int monsterId)
	{
		EventCompletionMonsterItem item;
		return m_items.TryGetValue(monsterId, out item) ? item : null;
	}

	public void SetMonsterItemData(EventCompletionMonsterItem item)
	{
		m_items[item.MonsterId] = item;
	}

	public void Clear()
	{
		m_items.Clear();
	}
}

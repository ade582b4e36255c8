using System.Collections.Generic;

/// <summary>
/// Looks for world events that appeared since the map last looked (those not in its list) and
/// shows each on its map spot with the spot's unlock effect.
/// </summary>
public class MapEventCheckNewEvents : MapEvent
{
	/// <summary>
	/// SINGLE shows the first new event only, MULTIPLE shows them all.
	/// </summary>
	public enum EVENT_TYPE
	{
		SINGLE,
		MULTIPLE,
	}

	private List<WorldEventInfo> m_knownEvents;
	private EVENT_TYPE m_type;
	private Queue<MapObjectEventLevel> m_toPlay = new Queue<MapObjectEventLevel>();

	/// <summary>
	/// The events already shown (new ones are added to it) and how many to show.
	/// </summary>
	public void SetList(List<WorldEventInfo> knownEvents, EVENT_TYPE type)
	{
		m_knownEvents = knownEvents;
		m_type = type;
	}

	protected override void OnStart()
	{
		WorldQuestData data = masterDataManager.Instance.worldQuestData;
		if (data == null || data.worldEventInfo == null || m_world == null)
		{
			return;
		}
		foreach (WorldEventInfo info in data.worldEventInfo.Values)
		{
			if (info == null || !info.IsValid || IsKnown(info))
			{
				continue;
			}
			m_knownEvents.Add(info);
			MapObjectEventLevel spot = m_world.GetAdventMapObject(info.WorldPositionId) as MapObjectEventLevel;
			if (spot != null && spot.GetGameObject() != null)
			{
				m_toPlay.Enqueue(spot);
				if (m_type == EVENT_TYPE.SINGLE)
				{
					break;
				}
			}
		}
	}

	private bool IsKnown(WorldEventInfo info)
	{
		foreach (WorldEventInfo known in m_knownEvents)
		{
			if (known.WorldEventId == info.WorldEventId && known.WorldPositionId == info.WorldPositionId)
			{
				return true;
			}
		}
		return false;
	}

	protected override bool OnUpdate()
	{
		// One spot's effect at a time: the next starts once the effect flag is free again; the
		// last one started, the event ends (a spot's effect may wait on the map's next events).
		if (m_toPlay.Count == 0)
		{
			return true;
		}
		if (MapObjectEventLevel.IsEffectPlaying)
		{
			return false;
		}
		m_toPlay.Dequeue().RefreshEventLocation(true);
		return false;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something the world map plays in turn (a story event, a wait, a check for new events ...).
/// The map queues events and runs the first until it is finished; a locked event stays unfinished
/// until its lock is released.
/// </summary>
public class MapEvent : MonoBehaviour
{
	protected WorldMap m_world;

	private bool m_started;
	private bool m_finished;
	private bool m_lock;
	private bool m_deactivated;

	/// <summary>
	/// Ties an event loaded with the map (a story event prefab) to the map.
	/// </summary>
	public virtual void Load(WorldMap world)
	{
		m_world = world;
	}

	public void SetWorldMap(WorldMap world)
	{
		m_world = world;
	}

	/// <summary>
	/// Runs the event one frame; true once it is over.
	/// </summary>
	public bool Run()
	{
		if (m_deactivated)
		{
			return true;
		}
		if (!m_started)
		{
			m_started = true;
			OnStart();
		}
		if (!m_finished)
		{
			m_finished = OnUpdate();
		}
		return m_finished && !m_lock;
	}

	public bool IsDeactivated()
	{
		return m_deactivated;
	}

	/// <summary>
	/// Holds the event (as finished or not) until the lock is taken off.
	/// </summary>
	public void SetLock(bool isLock)
	{
		m_lock = isLock;
	}

	/// <summary>
	/// Ends the event at once; the map drops it from its queue.
	/// </summary>
	public void DeactivateMapEvent()
	{
		m_deactivated = true;
		m_lock = false;
		OnDeactivate();
	}

	protected virtual void OnStart()
	{
	}

	/// <summary>
	/// One frame of the event; true when it has finished.
	/// </summary>
	protected virtual bool OnUpdate()
	{
		return true;
	}

	protected virtual void OnDeactivate()
	{
	}

	/// <summary>
	/// The map progress at which an event object's event is no longer loaded: once its path has
	/// passed the object (path number to progress).
	/// </summary>
	public static Dictionary<int, int> BuildLoadConditions(MapObject obj)
	{
		Dictionary<int, int> conditions = new Dictionary<int, int>();
		conditions.Add(obj.GetPath(), obj.GetUnlockProgress() + 1);
		return conditions;
	}
}

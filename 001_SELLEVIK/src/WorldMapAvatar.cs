using System;
using UnityEngine;

/// <summary>
/// The player's marker on the world map: stands on a map object, walks to another one, and shows
/// the leader of the user's party.
/// </summary>
public class WorldMapAvatar : MonoBehaviour
{
	// Map units walked in a second.
	private const float WALK_SPEED = 2f;

	public UITexture m_LeaderIcon;

	private WorldMap m_world;
	private MapObject m_location;
	private MapObject m_target;
	private Action m_arrived;

	public void Setup(MapObject location, WorldMap world)
	{
		m_world = world;
		m_location = location;
		transform.position = location.GetPosition();
		Refresh();
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	/// <summary>
	/// The object the avatar stands on (or walks to).
	/// </summary>
	public MapObject GetCurrentLocation()
	{
		return m_target != null ? m_target : m_location;
	}

	/// <summary>
	/// Walks to the object (or jumps there when instant) and calls back on arrival.
	/// </summary>
	public void MoveTo(MapObject target, bool instant, Action arrived)
	{
		m_target = target;
		m_arrived = arrived;
		if (instant)
		{
			Arrive();
		}
	}

	void Update()
	{
		if (m_target == null)
		{
			return;
		}
		Vector3 goal = m_target.GetPosition();
		transform.position = Vector3.MoveTowards(transform.position, goal, WALK_SPEED * Time.deltaTime);
		if (Vector3.Distance(transform.position, goal) < 0.001f)
		{
			Arrive();
		}
	}

	private void Arrive()
	{
		transform.position = m_target.GetPosition();
		m_location = m_target;
		m_target = null;
		Action arrived = m_arrived;
		m_arrived = null;
		if (arrived != null)
		{
			arrived();
		}
	}

	/// <summary>
	/// Shows the party leader's icon.
	/// </summary>
	public void Refresh()
	{
		userMonsterData leader = MonsterManager.GetLeaderUserMonster();
		if (leader != null && m_LeaderIcon != null)
		{
			MonsterManager.SetMonsterIconTexture(leader.MonsterId, m_LeaderIcon);
		}
	}
}

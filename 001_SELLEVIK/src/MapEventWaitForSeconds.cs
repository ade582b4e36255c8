using System;
using UnityEngine;

/// <summary>
/// A queued wait of the world map: after the given seconds it calls back; the map's later events
/// run once it ends (or, while locked, once its lock is released).
/// </summary>
public class MapEventWaitForSeconds : MapEvent
{
	private float m_seconds;
	private Action m_callback;
	private float m_startTime;

	public void Setup(float seconds, Action callback)
	{
		m_seconds = seconds;
		m_callback = callback;
	}

	protected override void OnStart()
	{
		m_startTime = Time.time;
	}

	protected override bool OnUpdate()
	{
		if (Time.time - m_startTime < m_seconds)
		{
			return false;
		}
		if (m_callback != null)
		{
			m_callback();
		}
		return true;
	}
}

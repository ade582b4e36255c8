using System;
using UnityEngine;

/// <summary>
/// Moves the map's camera onto an object: after a delay it eases the camera's position and zoom
/// there over the given time, then calls back. WaitForFinish(true) holds it finished-but-running
/// until WaitForFinish(false).
/// </summary>
public class MapEventFocusCamera : MapEvent
{
	private Vector3 m_target;
	private float m_zoom;
	private float m_time;
	private float m_delay;
	private Action m_callback;
	private Vector3 m_from;
	private float m_fromZoom;
	private float m_startTime;

	public void Setup(Vector3 target, float zoom, Action callback, float time, float delay)
	{
		m_target = target;
		m_zoom = zoom;
		m_callback = callback;
		m_time = time;
		m_delay = delay;
	}

	public void WaitForFinish(bool wait)
	{
		SetLock(wait);
	}

	protected override void OnStart()
	{
		m_startTime = Time.time + m_delay;
		m_from = m_world.GetCameraPosition();
		m_fromZoom = m_world.GetMapCamera().orthographicSize;
	}

	protected override bool OnUpdate()
	{
		if (Time.time < m_startTime)
		{
			return false;
		}
		float t = m_time > 0f ? Mathf.Clamp01((Time.time - m_startTime) / m_time) : 1f;
		// Eased in and out, so the camera starts and stops softly.
		float eased = t * t * (3f - 2f * t);
		m_world.SetCameraPosition(Vector3.Lerp(m_from, m_target, eased));
		m_world.GetMapCamera().orthographicSize = Mathf.Lerp(m_fromZoom, m_zoom, eased);
		if (t < 1f)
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

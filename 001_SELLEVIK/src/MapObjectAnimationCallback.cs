using System;
using UnityEngine;

/// <summary>
/// Receives the animation events of a map object's animation (their index) and passes them on to
/// the map object.
/// </summary>
public class MapObjectAnimationCallback : MonoBehaviour
{
	private Action<int> m_callback;

	public void SetCallback(Action<int> callback)
	{
		m_callback = callback;
	}

	/// <summary>
	/// Called by an animation event.
	/// </summary>
	public void OnAnimationEvent(int index)
	{
		if (m_callback != null)
		{
			m_callback(index);
		}
	}
}

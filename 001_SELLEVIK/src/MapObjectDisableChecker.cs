using System;
using UnityEngine;

/// <summary>
/// Calls back when its object is switched off (a map object's tutorial hand, for one).
/// </summary>
public class MapObjectDisableChecker : MonoBehaviour
{
	private Action m_onDisabled;

	public void SetDisabledCallback(Action onDisabled)
	{
		m_onDisabled = onDisabled;
	}

	void OnDisable()
	{
		if (m_onDisabled != null)
		{
			m_onDisabled();
		}
	}
}

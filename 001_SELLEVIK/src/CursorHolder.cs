using System;
using UnityEngine;

/// <summary>
/// The pointing cursor over a map object (the arena, the mana well): tapping it runs the action
/// registered for it.
/// </summary>
public class CursorHolder : MonoBehaviour
{
	private Action m_touchAction;

	public void RegisterTouchAction(Action action)
	{
		m_touchAction = action;
	}

	/// <summary>
	/// The cursor was tapped.
	/// </summary>
	public void OnClick()
	{
		if (m_touchAction != null)
		{
			m_touchAction();
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A window, modal or popup over the screen: hiding it has UIManager close it.
/// </summary>
public class UIWindow : UIBase
{
	/// <summary>
	/// Whether a touch outside the window closes it.
	/// </summary>
	public bool CloseOnOutsideTouch = true;

	/// <summary>
	/// The window's animation, and the clip it plays as the window opens (none when null).
	/// </summary>
	[SerializeField]
	protected Animation m_animation;
	[SerializeField]
	protected AnimationClip m_OpenAnimation;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		if (m_animation != null && m_OpenAnimation != null)
		{
			m_animation.Play(m_OpenAnimation.name);
		}
	}

	/// <summary>
	/// Whether the window's animation is still playing.
	/// </summary>
	public bool IsAnimationPlaying()
	{
		return m_animation != null && m_animation.isPlaying;
	}

	public override void HideImmediately()
	{
		UIManager.Internal.CloseWindow(this);
	}
}

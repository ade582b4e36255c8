using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The grade frame a challenge mission gives, with its clear animation.
/// </summary>
public class WidgetGradeChallenge : UIBase
{
	[SerializeField]
	private UITexture m_frameTexture;
	[SerializeField]
	private Animation m_animation;
	[SerializeField]
	private AnimationClip m_clearAnimation;
	[SerializeField]
	private AnimationClip m_clearMinimumAnimation;

	private bool m_useMinimumAnimation;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_useMinimumAnimation = UIUtil.GetData<bool>(data, "useMinimumAnimation", false);
		int frameId = UIUtil.GetData<int>(data, "FrameId", 0);
		if (m_frameTexture != null && frameId > 0)
		{
			m_frameTexture.mainTexture = AssetManager.LoadGameObject("Images/GradeFrame", "GradeFrame_" + frameId.ToString("D3"), typeof(Texture)) as Texture;
		}
	}

	/// <summary>
	/// Plays the frame's clear animation (the short one when asked for).
	/// </summary>
	public void PlayWidgetClearAnimation()
	{
		AnimationClip clip = m_useMinimumAnimation && m_clearMinimumAnimation != null ? m_clearMinimumAnimation : m_clearAnimation;
		if (m_animation != null && clip != null)
		{
			m_animation.Play(clip.name);
		}
	}
}

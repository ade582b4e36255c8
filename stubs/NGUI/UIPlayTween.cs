// Stands in for NGUI's UIPlayTween: plays the tweens of a group on a target object when its own object is clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	/// <summary>The object whose tweens play; this object when not set or when it has none.</summary>
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	public bool resetOnPlay = false;
	public bool includeChildren = false;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UITweener[] Tweens (GameObject go)
	{
		if (go == null) return new UITweener[0];
		return includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
	}

	public void OnClick ()
	{
		if (enabled) Play(playDirection != AnimationOrTween.Direction.Reverse);
	}

	/// <summary>Plays the target's tweens of this group forward or in reverse; onFinished runs once the last of them ends.</summary>
	public void Play (bool forward)
	{
		UITweener[] tweens = Tweens(tweenTarget);
		if (tweens.Length == 0) tweens = Tweens(gameObject);
		List<UITweener> playing = new List<UITweener>();
		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			if (resetOnPlay) tw.ResetToBeginning();
			tw.Play(forward);
			playing.Add(tw);
		}
		int left = playing.Count;
		foreach (UITweener tw in playing)
		{
			EventDelegate.Add(tw.onFinished, () => { if (--left == 0) EventDelegate.Execute(onFinished); }, true);
		}
	}
}

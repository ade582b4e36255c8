// Stands in for NGUI's UITweener: the base of the Tween* components, running a 0-1 factor over frames (once, looping or back and forth) and calling back when a one-way run ends.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	/// <summary>Lets several tweens on one object be played as separate groups.</summary>
	public int tweenGroup = 0;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mDelayLeft;
	float mFactor;
	float mSign = 1f;

	void Update ()
	{
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}

		mFactor += (duration > 0f ? delta / duration : 1f) * mSign;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor += Mathf.Ceil(-mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mSign = -mSign; }
			else if (mFactor < 0f) { mFactor = -mFactor; mSign = -mSign; }
			mFactor = Mathf.Clamp01(mFactor);
		}
		else if ((mSign > 0f && mFactor >= 1f) || (mSign < 0f && mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, false);
	}

	/// <summary>Applies the tween at the given factor, through the easing method.</summary>
	public void Sample (float factor, bool isFinished)
	{
		float t = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f); break;
			case Method.EaseOut: t = Mathf.Sin(t * Mathf.PI * 0.5f); break;
			case Method.EaseInOut: t = 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI); break;
		}
		OnUpdate(t, isFinished);
	}

	protected abstract void OnUpdate (float factor, bool isFinished);

	public void Play () { Play(true); }

	/// <summary>Runs the tween forward (towards its end) or in reverse (towards its start) from where it is.</summary>
	public void Play (bool forward)
	{
		mSign = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward () { Play(true); }
	public void PlayReverse () { Play(false); }

	/// <summary>Puts the tween back at the start of its current direction, its delay to run again.</summary>
	public void ResetToBeginning ()
	{
		mStarted = false;
		mFactor = (mSign < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>Puts the tween at the end of its current direction.</summary>
	public void ResetToEnd ()
	{
		mStarted = false;
		mFactor = (mSign < 0f) ? 0f : 1f;
		Sample(mFactor, false);
	}

	public virtual void SetStartToCurrentValue () { }
}

// Stands in for NGUI's UILabel: a text widget, with its localization key, alignment, gradient and a count-up of numbers over frames.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;

	/// <summary>The localization key the label's text was made from.</summary>
	public string textKey;
	public bool applyGradient = true;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	// The running count-up, if any.
	bool mCounting;
	bool mCountDouble;
	double mCountFrom;
	double mCountTo;
	float mCountTime;
	float mCountDelay;
	float mCountElapsed;
	string mCountFormat;
	Action mCountFinished;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { mAlignment = value; }
	}

	/// <summary>The sound the running count-up plays, if any.</summary>
	public Enum countSound { get; private set; }

	/// <summary>Counts the text from one whole number to another over the given seconds, then calls back.</summary>
	public void InterpolateNumbers (long from, long to, float time, Action onFinished = null, float delay = 0f, string format = "{0}", Enum sound = null)
	{
		StartCount(false, from, to, time, onFinished, delay, format, sound);
	}

	/// <summary>Counts the text from one number to another, fractions kept, over the given seconds, then calls back.</summary>
	public void InterpolateNumbersDouble (double from, double to, float time, Action onFinished = null, float delay = 0f, string format = "{0}")
	{
		StartCount(true, from, to, time, onFinished, delay, format, null);
	}

	/// <summary>Stops a running count-up where it is, without calling back.</summary>
	public void InterpolateNumbersCancel ()
	{
		mCounting = false;
		mCountFinished = null;
		countSound = null;
	}

	void StartCount (bool isDouble, double from, double to, float time, Action onFinished, float delay, string format, Enum sound)
	{
		mCountDouble = isDouble;
		mCountFrom = from;
		mCountTo = to;
		mCountTime = time;
		mCountDelay = delay;
		mCountElapsed = 0f;
		mCountFormat = string.IsNullOrEmpty(format) ? "{0}" : format;
		mCountFinished = onFinished;
		countSound = sound;
		mCounting = true;
		ShowCount(from);
	}

	void ShowCount (double value)
	{
		if (mCountDouble) text = string.Format(mCountFormat, value);
		else text = string.Format(mCountFormat, (long)Math.Round(value));
	}

	void Update ()
	{
		if (!mCounting) return;
		mCountElapsed += Time.deltaTime;
		if (mCountElapsed < mCountDelay) return;
		float t = (mCountTime > 0f) ? Mathf.Clamp01((mCountElapsed - mCountDelay) / mCountTime) : 1f;
		ShowCount(mCountFrom + (mCountTo - mCountFrom) * t);
		if (t < 1f) return;
		mCounting = false;
		countSound = null;
		Action cb = mCountFinished;
		mCountFinished = null;
		if (cb != null) cb();
	}
}

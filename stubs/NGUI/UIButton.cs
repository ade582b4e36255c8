// Stands in for NGUI's UIButton: a clickable button that calls its onClick delegates while enabled, and shows its state by colour and sprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick delegates are running, or null.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	/// <summary>A value the game keeps on the button (e.g. which entry it stands for).</summary>
	public int ButtonValue;

	[SerializeField] string mNormalSprite;

	/// <summary>Whether the button can be clicked: the component enabled and its collider (if any) enabled.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	/// <summary>The sprite the target shows in the normal state.</summary>
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sprite = targetWidget as UISprite;
			if (sprite != null && mState != State.Disabled) sprite.spriteName = value;
		}
	}

	/// <summary>The click message: runs the onClick delegates when the button is enabled.</summary>
	public void OnClick ()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

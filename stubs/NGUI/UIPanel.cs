// Stands in for NGUI's UIPanel: draws the widgets below it in depth order, from its starting render queue, clipped to its region.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	public enum Clipping
	{
		None,
		TextureMask,
		SoftClip,
		ConstrainButDontClip,
	}

	public delegate void OnClippingMoved (UIPanel panel);

	public int startingRenderQueue = 3000;
	/// <summary>Called when the clip offset moves (a scroll view scrolled).</summary>
	public OnClippingMoved onClipMove;

	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Clipping mClipping = Clipping.None;
	[SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	List<UIDrawCall> mDrawCalls = new List<UIDrawCall>();
	Dictionary<UIWidget, UIDrawCall> mWidgetCalls = new Dictionary<UIWidget, UIDrawCall>();

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// <summary>The clip region's centre and size (x, y, width, height) before the clip offset.</summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set
		{
			if (mClipOffset == value) return;
			mClipOffset = value;
			if (onClipMove != null) onClipMove(this);
		}
	}

	/// <summary>The clip region with the clip offset applied.</summary>
	public Vector4 finalClipRegion
	{
		get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
	}

	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	/// <summary>The size of the visible area: the clip region when clipped, else the screen.</summary>
	public Vector2 GetViewSize ()
	{
		if (mClipping != Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		return new Vector2(Screen.width, Screen.height);
	}

	/// <summary>The draw calls of the widgets this panel draws now, in drawing order.</summary>
	public List<UIDrawCall> drawCalls
	{
		get { RebuildDrawCalls(); return mDrawCalls; }
	}

	public UIDrawCall GetDrawCall (UIWidget w)
	{
		RebuildDrawCalls();
		UIDrawCall dc;
		return mWidgetCalls.TryGetValue(w, out dc) ? dc : null;
	}

	void RebuildDrawCalls ()
	{
		foreach (UIDrawCall old in mDrawCalls) UIDrawCall.Release(old);
		mDrawCalls.Clear();
		mWidgetCalls.Clear();
		List<UIWidget> list = new List<UIWidget>();
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			if (w.enabled && w.panel == this) list.Add(w);
		}
		list.Sort((a, b) => a.depth.CompareTo(b.depth));
		for (int i = 0; i < list.Count; ++i)
		{
			UIDrawCall dc = UIDrawCall.Create(startingRenderQueue + i);
			mDrawCalls.Add(dc);
			mWidgetCalls[list[i]] = dc;
		}
	}
}

// Stands in for NGUI's UIDrawCall: one batch of a panel's widgets, drawn at its render queue.
using System.Collections.Generic;

public class UIDrawCall
{
	static List<UIDrawCall> mInactive = new List<UIDrawCall>();

	public int renderQueue;

	/// <summary>A draw call for the given render queue, reused from the inactive ones where there is one.</summary>
	public static UIDrawCall Create (int renderQueue)
	{
		UIDrawCall dc;
		if (mInactive.Count > 0)
		{
			dc = mInactive[mInactive.Count - 1];
			mInactive.RemoveAt(mInactive.Count - 1);
		}
		else dc = new UIDrawCall();
		dc.renderQueue = renderQueue;
		return dc;
	}

	/// <summary>Keeps a draw call that is no longer drawn for reuse.</summary>
	public static void Release (UIDrawCall dc)
	{
		if (dc != null && !mInactive.Contains(dc)) mInactive.Add(dc);
	}

	/// <summary>Frees the draw calls that are no longer drawn.</summary>
	public static void ReleaseInactive ()
	{
		mInactive.Clear();
	}
}

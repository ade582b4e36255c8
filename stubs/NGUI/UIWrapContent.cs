// Stands in for NGUI's UIWrapContent: a few row objects under a scroll view that are moved to the far end, and refilled through onInitializeItem, as they scroll out of view.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	/// <summary>Fills a row object: the object, its place among the row objects, and the index of the entry it now shows.</summary>
	public delegate void OnInitializeItem (GameObject go, int wrapIndex, int realIndex);

	/// <summary>Distance between rows, in pixels.</summary>
	public int itemSize = 100;
	/// <summary>The lowest and highest entry index; when equal there is no limit.</summary>
	public int minIndex = 0;
	public int maxIndex = 0;
	public OnInitializeItem onInitializeItem;
	/// <summary>Show the scroll bar even when the rows fit the view.</summary>
	public bool forceShowScrollBar = false;
	public GameObject m_scrollBar;
	public GameObject m_scrollThumb;
	/// <summary>Rows the scroll bar's thumb is offset by.</summary>
	public int scrolloffset = 0;

	UIScrollView mScroll;
	UIPanel mPanel;
	bool mHorizontal;
	bool mFirstTime = true;
	bool mScripted = false;
	List<Transform> mChildren = new List<Transform>();

	/// <summary>Finds the scroll view above, follows its moves, and lays the rows out from the first.</summary>
	public void InitialSetup ()
	{
		Transform t = transform;
		mScroll = null;
		while (t != null && mScroll == null)
		{
			mScroll = t.GetComponent<UIScrollView>();
			t = t.parent;
		}
		if (mScroll == null) return;
		mPanel = mScroll.panel;
		mHorizontal = (mScroll.movement == UIScrollView.Movement.Horizontal);
		if (mPanel != null)
		{
			mPanel.onClipMove -= OnMove;
			mPanel.onClipMove += OnMove;
		}
		SortBasedOnScrollMovement();
		if (forceShowScrollBar)
		{
			if (m_scrollBar != null) m_scrollBar.SetActive(true);
			if (m_scrollThumb != null) m_scrollThumb.SetActive(true);
		}
		WrapContent(true, true);
	}

	/// <summary>Makes the next wrap refill every row, moved or not.</summary>
	public void ResetFirstTime ()
	{
		mFirstTime = true;
	}

	/// <summary>Marks a move of the content by script as running (true) or over (false); while it runs the script wraps the rows itself and scrolling does not.</summary>
	public void SetProcessOnScroll (bool processing)
	{
		mScripted = processing;
	}

	/// <summary>Forgets the row objects (after they were destroyed).</summary>
	public void ClearChildren ()
	{
		mChildren.Clear();
	}

	/// <summary>Takes the active children (the scroll bar aside) as rows, in the order they lie along the scroll direction, one itemSize apart.</summary>
	public void SortBasedOnScrollMovement ()
	{
		mChildren.Clear();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform c = transform.GetChild(i);
			if (c.gameObject.activeSelf && c.gameObject != m_scrollBar && c.gameObject != m_scrollThumb) mChildren.Add(c);
		}
		if (mHorizontal) mChildren.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else mChildren.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform c = mChildren[i];
			Vector3 p = c.localPosition;
			if (mHorizontal) p.x = i * itemSize;
			else p.y = -i * itemSize;
			c.localPosition = p;
		}
	}

	void OnMove (UIPanel panel)
	{
		if (!mScripted) WrapContent(false, true);
	}

	/// <summary>
	/// Moves the rows that left the view by the length of all rows, to the other end, and refills them.
	/// refillAll refills every row (after a jump); hideOutOfRange hides rows past minIndex/maxIndex.
	/// </summary>
	public void WrapContent (bool refillAll, bool hideOutOfRange)
	{
		if (mPanel == null || mChildren.Count == 0 || itemSize <= 0) return;
		refillAll |= mFirstTime;
		mFirstTime = false;

		float extents = itemSize * mChildren.Count * 0.5f;
		Vector4 clip = mPanel.finalClipRegion;
		float center = mHorizontal ? clip.x : clip.y;
		bool limited = (minIndex != maxIndex);

		for (int i = 0; i < mChildren.Count; ++i)
		{
			Transform c = mChildren[i];
			Vector3 local = c.localPosition;
			float along = mHorizontal ? local.x : local.y;
			float distance = PositionInPanel(c) - center;
			bool moved = false;

			if (distance < -extents || distance > extents)
			{
				float shifted = along + (distance < 0f ? extents * 2f : -extents * 2f);
				int shiftedIndex = RealIndex(shifted);
				if (!limited || (minIndex <= shiftedIndex && shiftedIndex <= maxIndex))
				{
					along = shifted;
					if (mHorizontal) local.x = along;
					else local.y = along;
					c.localPosition = local;
					moved = true;
				}
			}

			int realIndex = RealIndex(along);
			if (moved || refillAll) UpdateItem(c, i, realIndex);
			if (hideOutOfRange && limited)
			{
				bool inRange = (minIndex <= realIndex && realIndex <= maxIndex);
				if (c.gameObject.activeSelf != inRange) c.gameObject.SetActive(inRange);
			}
		}
	}

	int RealIndex (float along)
	{
		return Mathf.RoundToInt(along / itemSize);
	}

	void UpdateItem (Transform item, int wrapIndex, int realIndex)
	{
		if (onInitializeItem != null) onInitializeItem(item.gameObject, wrapIndex, realIndex);
	}

	// The row's position along the scroll direction in the panel's space.
	float PositionInPanel (Transform item)
	{
		Vector3 p = item.localPosition;
		Transform t = item.parent;
		while (t != null && t != mPanel.transform)
		{
			p = Vector3.Scale(p, t.localScale) + t.localPosition;
			t = t.parent;
		}
		return mHorizontal ? p.x : p.y;
	}
}

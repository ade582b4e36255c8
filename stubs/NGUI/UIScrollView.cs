// Stands in for NGUI's UIScrollView: moves its content under its panel's clip region (dragging, momentum, moves by code), keeping the clipped area in place on screen.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public delegate void OnDragNotification ();

	public Movement movement = Movement.Horizontal;
	/// <summary>The speed the view keeps moving at after a drag, in units a 60th of a second; it dies down over time.</summary>
	public Vector3 currentMomentum = Vector3.zero;
	/// <summary>When false, presses and drags do not move the view.</summary>
	public bool CanDrag = true;
	public OnDragNotification onDragStarted;
	public OnDragNotification onDragFinished;
	/// <summary>Called whenever the content moves.</summary>
	public OnDragNotification OnObjectChanged;

	UIPanel mPanel;
	bool mPressed;
	bool mDragging;
	bool mHasStart;
	Vector3 mStartPosition;
	Vector2 mStartOffset;
	bool mClipFollows;
	Vector2 mClipAnchor;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public bool isDragging
	{
		get { return mPressed && mDragging; }
	}

	/// <summary>While true, the clip region follows moves of the view made straight on its transform, so it stays in place on screen.</summary>
	public bool ClippingForceUpdate
	{
		get { return mClipFollows; }
		set
		{
			mClipFollows = value;
			if (value && panel != null) mClipAnchor = (Vector2)transform.localPosition + panel.clipOffset;
		}
	}

	void RememberStart ()
	{
		if (mHasStart) return;
		mHasStart = true;
		mStartPosition = transform.localPosition;
		mStartOffset = (panel != null) ? panel.clipOffset : Vector2.zero;
	}

	void Awake ()
	{
		RememberStart();
	}

	Vector3 Restrict (Vector3 v)
	{
		if (movement == Movement.Horizontal) v.y = 0f;
		else if (movement == Movement.Vertical) v.x = 0f;
		v.z = 0f;
		return v;
	}

	/// <summary>Moves the content by the given amount; the clip region moves the other way so the visible area stays put.</summary>
	public void MoveRelative (Vector3 relative)
	{
		RememberStart();
		transform.localPosition += relative;
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			co.x -= relative.x;
			co.y -= relative.y;
			panel.clipOffset = co;
			if (mClipFollows) mClipAnchor = (Vector2)transform.localPosition + co;
		}
		if (OnObjectChanged != null) OnObjectChanged();
	}

	/// <summary>Moves the content to the given local position, as MoveRelative does.</summary>
	public void MoveToPosition (Vector3 position)
	{
		MoveRelative(position - transform.localPosition);
	}

	/// <summary>Puts the content back where it started, and stops it.</summary>
	public void ResetPosition ()
	{
		RememberStart();
		currentMomentum = Vector3.zero;
		DisableSpring();
		MoveToPosition(mStartPosition);
		if (panel != null) panel.clipOffset = mStartOffset;
	}

	/// <summary>Stops the spring that may be pulling the view.</summary>
	public void DisableSpring ()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	/// <summary>The scroll bar moved: no scroll bar is drawn here, so there is nothing to follow.</summary>
	public void OnScrollBar ()
	{
	}

	/// <summary>A press on the view's content begins (true) or ends (false).</summary>
	public void Press (bool pressed)
	{
		if (!CanDrag || !enabled) return;
		if (pressed)
		{
			mPressed = true;
			mDragging = false;
			currentMomentum = Vector3.zero;
			DisableSpring();
		}
		else
		{
			bool wasDragging = mDragging;
			mPressed = false;
			mDragging = false;
			if (wasDragging && onDragFinished != null) onDragFinished();
		}
	}

	/// <summary>The pressed pointer moved by the given amount.</summary>
	public void Drag (Vector2 delta)
	{
		if (!CanDrag || !enabled || !mPressed) return;
		if (!mDragging)
		{
			mDragging = true;
			if (onDragStarted != null) onDragStarted();
		}
		Vector3 move = Restrict(new Vector3(delta.x, delta.y, 0f));
		MoveRelative(move);
		currentMomentum = Vector3.Lerp(currentMomentum, move, 0.5f);
	}

	void Update ()
	{
		if (mClipFollows && panel != null) panel.clipOffset = mClipAnchor - (Vector2)transform.localPosition;
		if (mPressed) return;
		if (currentMomentum.sqrMagnitude < 0.0001f)
		{
			currentMomentum = Vector3.zero;
			return;
		}
		float frames = Time.deltaTime * 60f;
		MoveRelative(Restrict(currentMomentum * frames));
		currentMomentum *= Mathf.Pow(0.9f, frames);
	}
}

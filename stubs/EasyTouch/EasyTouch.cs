// Stands in for the EasyTouch input library: turns the pointer's presses and moves (from the engine's Input) into touch and swipe events.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public enum SwipeType
	{
		None,
		Left,
		Right,
		Up,
		Down,
	}

	public delegate void TouchDownHandler (Gesture gesture);
	public delegate void TouchUpHandler (Gesture gesture);
	public delegate void SwipeHandler (Gesture gesture);
	public delegate void SwipeEndHandler (Gesture gesture);

	static EasyTouch sInstance;
	static TouchDownHandler sTouchDown;
	static TouchUpHandler sTouchUp;
	static SwipeHandler sSwipe;
	static SwipeEndHandler sSwipeEnd;

	/// <summary>Every frame the pointer is down.</summary>
	public static event TouchDownHandler On_TouchDown { add { Ensure(); sTouchDown += value; } remove { sTouchDown -= value; } }
	/// <summary>When the pointer is let go.</summary>
	public static event TouchUpHandler On_TouchUp { add { Ensure(); sTouchUp += value; } remove { sTouchUp -= value; } }
	/// <summary>Every frame the pointer moves while down, past the swipe threshold.</summary>
	public static event SwipeHandler On_Swipe { add { Ensure(); sSwipe += value; } remove { sSwipe -= value; } }
	/// <summary>When the pointer is let go after a swipe.</summary>
	public static event SwipeEndHandler On_SwipeEnd { add { Ensure(); sSwipeEnd += value; } remove { sSwipeEnd -= value; } }

	// The scene holds one EasyTouch object; it is made on the first subscription, as no scene is loaded here.
	static void Ensure ()
	{
		if (sInstance != null) return;
		GameObject go = new GameObject("EasyTouch");
		DontDestroyOnLoad(go);
		sInstance = go.AddComponent<EasyTouch>();
	}

	/// <summary>How far, in pixels, the pointer must move before a press counts as a swipe.</summary>
	public float swipeThreshold = 20f;

	bool mDown;
	bool mSwiping;
	Vector2 mStart;

	void Update ()
	{
		Vector2 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			mDown = true;
			mSwiping = false;
			mStart = pos;
		}
		if (!mDown) return;

		Gesture g = new Gesture();
		g.position = pos;
		g.swipe = Direction(pos - mStart);

		if (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0))
		{
			mDown = false;
			if (mSwiping && sSwipeEnd != null) sSwipeEnd(g);
			if (sTouchUp != null) sTouchUp(g);
			return;
		}
		if (sTouchDown != null) sTouchDown(g);
		if ((pos - mStart).magnitude >= swipeThreshold)
		{
			mSwiping = true;
			if (sSwipe != null) sSwipe(g);
		}
	}

	static SwipeType Direction (Vector2 d)
	{
		if (d == Vector2.zero) return SwipeType.None;
		if (Mathf.Abs(d.x) >= Mathf.Abs(d.y)) return d.x < 0f ? SwipeType.Left : SwipeType.Right;
		return d.y < 0f ? SwipeType.Down : SwipeType.Up;
	}
}

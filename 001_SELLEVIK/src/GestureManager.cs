using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Touch gestures (taps, swipes, flicks) over the UI; made by the screens that use them.
/// </summary>
public class GestureManager : MonoBehaviour
{
	private static GestureManager s_instance = null;

	public static GestureManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new GameObject("SINGLETON::GestureManager").AddComponent<GestureManager>();
			}
			return s_instance;
		}
	}

	public static bool Exists
	{
		get
		{
			return s_instance != null;
		}
	}

	private GameObject m_swipeArea = null;
	private List<Action> m_swipeActions = null;
	private Collider m_flickArea = null;
	private Action m_flickLeft = null;
	private Action m_flickRight = null;
	private Action m_tapAction = null;
	private bool m_swiped = false;

	/// <summary>
	/// True while another window lies over the screen: no gesture acts then.
	/// </summary>
	public bool IsOtherUI { get; set; }

	/// <summary>
	/// False while the screen is turning a page (it sets it back when the page has moved).
	/// </summary>
	public bool CanSwipe { get; set; }

	/// <summary>
	/// True while the pointer is down and moving as a swipe.
	/// </summary>
	public bool IsSwiping { get; private set; }

	/// <summary>
	/// Page swipes over the area while it is shown: the first action for a swipe to the left, the
	/// second for a swipe to the right.
	/// </summary>
	public void SetSwipeInfo(GameObject area, List<Action> actions)
	{
		m_swipeArea = area;
		m_swipeActions = actions;
		CanSwipe = true;
	}

	/// <summary>
	/// Flicks over the area while it is shown: onLeft for a flick to the left, onRight for one to the
	/// right; enable false turns them off.
	/// </summary>
	public void SetFlickInfo(Collider area, Action onLeft, Action onRight, bool enable)
	{
		m_flickArea = enable ? area : null;
		m_flickLeft = enable ? onLeft : null;
		m_flickRight = enable ? onRight : null;
	}

	/// <summary>
	/// The action for a tap (a press let go without a swipe); null for none.
	/// </summary>
	public void TapSetting(Action onTap)
	{
		m_tapAction = onTap;
	}

	/// <summary>
	/// Gestures act again once the window over the screen has closed (also a window's close
	/// callback).
	/// </summary>
	public void SwipeReset(Dictionary<string, object> result = null)
	{
		IsOtherUI = false;
		IsSwiping = false;
		m_swiped = false;
		CanSwipe = true;
	}

	/// <summary>
	/// Drops the page swipes of the screen being left.
	/// </summary>
	public void FinishSwipe()
	{
		m_swipeArea = null;
		m_swipeActions = null;
		IsSwiping = false;
	}

	/// <summary>
	/// Drops the gesture settings of the screen being left.
	/// </summary>
	public void Reset()
	{
		FinishSwipe();
		SetFlickInfo(null, null, null, false);
		m_tapAction = null;
		IsOtherUI = false;
		CanSwipe = true;
	}

	void Awake()
	{
		CanSwipe = true;
		EasyTouch.On_Swipe += OnSwipe;
		EasyTouch.On_SwipeEnd += OnSwipeEnd;
		EasyTouch.On_TouchUp += OnTouchUp;
	}

	void OnSwipe(Gesture gesture)
	{
		IsSwiping = true;
		m_swiped = true;
	}

	void OnSwipeEnd(Gesture gesture)
	{
		IsSwiping = false;
		if (IsOtherUI)
		{
			return;
		}
		bool left = gesture.swipe == EasyTouch.SwipeType.Left;
		bool right = gesture.swipe == EasyTouch.SwipeType.Right;
		if (CanSwipe && m_swipeActions != null && m_swipeArea != null && m_swipeArea.activeInHierarchy)
		{
			int index = left ? 0 : (right ? 1 : -1);
			if (index >= 0 && index < m_swipeActions.Count && m_swipeActions[index] != null)
			{
				m_swipeActions[index]();
			}
		}
		if (m_flickArea != null && m_flickArea.gameObject.activeInHierarchy)
		{
			Action flick = left ? m_flickLeft : (right ? m_flickRight : null);
			if (flick != null)
			{
				flick();
			}
		}
	}

	void OnTouchUp(Gesture gesture)
	{
		bool swiped = m_swiped;
		m_swiped = false;
		if (!swiped && !IsOtherUI && m_tapAction != null)
		{
			m_tapAction();
		}
	}

	void OnDestroy()
	{
		EasyTouch.On_Swipe -= OnSwipe;
		EasyTouch.On_SwipeEnd -= OnSwipeEnd;
		EasyTouch.On_TouchUp -= OnTouchUp;
		if (s_instance == this)
		{
			s_instance = null;
		}
	}
}

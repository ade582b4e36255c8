using System;
using UnityEngine;

/// <summary>
/// A banner carousel: its slots show the data around the current one, the user swipes it round
/// and it turns by itself every few seconds while enabled.
/// </summary>
public class SwipeRotation : MonoBehaviour
{
	// Pixels a swipe must cover to turn the carousel.
	private const float SWIPE_DISTANCE = 50f;

	/// <summary>
	/// The slots, left to right; the middle one shows the current data.
	/// </summary>
	public GameObject[] m_Slots;
	public float m_AutoRotateSeconds = 5f;

	private int m_dataTotal;
	private int m_current;
	private bool m_enabled = true;
	private float m_lastTurn;
	private Vector2 m_touchStart;
	private bool m_touching;
	private Action<int, GameObject, int> m_update;

	public void SetDataTotal(int total)
	{
		m_dataTotal = total;
	}

	/// <summary>
	/// Called for each slot with the data index it shows, the slot and the middle slot's number.
	/// </summary>
	public void SetUpdateFunction(Action<int, GameObject, int> update)
	{
		m_update = update;
	}

	public void Initialize()
	{
		m_current = 0;
		m_lastTurn = Time.time;
		Refresh();
	}

	public void SetEnabled(bool enabled)
	{
		m_enabled = enabled;
		m_lastTurn = Time.time;
	}

	public int GetCurrentDataIndex()
	{
		return m_current;
	}

	private int CenterSlot
	{
		get { return m_Slots != null ? m_Slots.Length / 2 : 0; }
	}

	private void Refresh()
	{
		if (m_Slots == null || m_update == null || m_dataTotal <= 0)
		{
			return;
		}
		for (int i = 0; i < m_Slots.Length; i++)
		{
			int index = ((m_current + i - CenterSlot) % m_dataTotal + m_dataTotal) % m_dataTotal;
			m_update(index, m_Slots[i], CenterSlot);
		}
	}

	private void Turn(int step)
	{
		if (m_dataTotal <= 1)
		{
			return;
		}
		m_current = ((m_current + step) % m_dataTotal + m_dataTotal) % m_dataTotal;
		m_lastTurn = Time.time;
		Refresh();
	}

	void Update()
	{
		if (!m_enabled)
		{
			return;
		}
		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
			{
				m_touchStart = touch.position;
				m_touching = true;
			}
			else if (m_touching && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
			{
				m_touching = false;
				float dx = touch.position.x - m_touchStart.x;
				if (Mathf.Abs(dx) >= SWIPE_DISTANCE)
				{
					Turn(dx < 0f ? 1 : -1);
				}
			}
			return;
		}
		if (m_AutoRotateSeconds > 0f && Time.time - m_lastTurn >= m_AutoRotateSeconds)
		{
			Turn(1);
		}
	}
}

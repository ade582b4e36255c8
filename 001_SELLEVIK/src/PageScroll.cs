using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of pages, one widget a data entry, that the user swipes through one page at a time.
/// </summary>
public class PageScroll : MonoBehaviour
{
	public enum DIRECTION
	{
		LEFT,
		RIGHT,
	}

	// Pixels a swipe must cover to turn the page.
	private const float SWIPE_DISTANCE = 50f;

	public float m_PageWidth = 600f;

	private List<GameObject> m_pages = new List<GameObject>();
	private Vector2 m_touchStart;
	private bool m_touching;

	/// <summary>
	/// The page shown.
	/// </summary>
	public int DataIndex { get; private set; }

	/// <summary>
	/// Makes a widget of this name for each data entry and shows the page at index.
	/// </summary>
	public void SetData(string widgetName, List<Dictionary<string, object>> dataList, int index)
	{
		foreach (GameObject page in m_pages)
		{
			Destroy(page);
		}
		m_pages.Clear();
		for (int i = 0; i < dataList.Count; i++)
		{
			UIBase widget = UIManager.LoadCommonWidget(widgetName, dataList[i], transform);
			widget.transform.localPosition = new Vector3(i * m_PageWidth, 0f, 0f);
			m_pages.Add(widget.gameObject);
		}
		ShowPage(Mathf.Clamp(index, 0, Mathf.Max(0, dataList.Count - 1)));
	}

	/// <summary>
	/// Whether there is a page further that way.
	/// </summary>
	public bool IsMovable(DIRECTION direction)
	{
		return direction == DIRECTION.LEFT ? DataIndex > 0 : DataIndex < m_pages.Count - 1;
	}

	private void ShowPage(int index)
	{
		DataIndex = index;
		for (int i = 0; i < m_pages.Count; i++)
		{
			m_pages[i].transform.localPosition = new Vector3((i - index) * m_PageWidth, 0f, 0f);
		}
	}

	void Update()
	{
		if (Input.touchCount != 1)
		{
			return;
		}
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
			if (dx <= -SWIPE_DISTANCE && IsMovable(DIRECTION.RIGHT))
			{
				ShowPage(DataIndex + 1);
			}
			else if (dx >= SWIPE_DISTANCE && IsMovable(DIRECTION.LEFT))
			{
				ShowPage(DataIndex - 1);
			}
		}
	}
}

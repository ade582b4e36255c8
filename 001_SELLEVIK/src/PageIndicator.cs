using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The row of bulbs under a paged view (the party pages, the reward pages): one bulb a page, the
/// current page's lit.
/// </summary>
public class PageIndicator : UIBase
{
	[SerializeField]
	private UIGrid m_grid;
	[SerializeField]
	private GameObject m_bulbPrefab;
	[SerializeField]
	private string m_onSpriteName = "indicator_on";
	[SerializeField]
	private string m_offSpriteName = "indicator_off";

	private List<UISprite> m_bulbs = new List<UISprite>();
	private int m_current = -1;

	/// <summary>
	/// How many bulbs the indicator has.
	/// </summary>
	public int BulbCount
	{
		get { return m_bulbs.Count; }
	}

	/// <summary>
	/// Makes the bulbs: one for each page, perLine to a row; with centered the row is centred on
	/// the indicator.
	/// </summary>
	public void BuildIndicator(int count, int perLine, bool centered = false)
	{
		foreach (UISprite bulb in m_bulbs)
		{
			if (bulb != null)
			{
				Destroy(bulb.gameObject);
			}
		}
		m_bulbs.Clear();
		if (m_grid != null)
		{
			m_grid.maxPerLine = perLine;
		}
		AddSubIndicator(count);
		if (centered && m_grid != null)
		{
			int perRow = Mathf.Min(count, perLine > 0 ? perLine : count);
			m_grid.transform.localPosition = new Vector3(-(perRow - 1) * m_grid.cellWidth * 0.5f, m_grid.transform.localPosition.y, 0f);
		}
		m_current = -1;
	}

	/// <summary>
	/// Adds this many bulbs (none when it is 0 or less).
	/// </summary>
	public void AddSubIndicator(int count)
	{
		GameObject parent = m_grid != null ? m_grid.gameObject : gameObject;
		for (int i = 0; i < count; i++)
		{
			GameObject bulb = m_bulbPrefab != null ? NGUITools.AddChild(parent, m_bulbPrefab) : NGUITools.AddChild(parent, new GameObject("Bulb"));
			bulb.name = "Bulb" + m_bulbs.Count;
			UISprite sprite = bulb.GetComponent<UISprite>() ?? bulb.AddComponent<UISprite>();
			sprite.spriteName = m_offSpriteName;
			m_bulbs.Add(sprite);
		}
		GridReposition();
	}

	public void AdjustPosition(float x, float y, float z = 0f)
	{
		transform.localPosition = new Vector3(x, y, z);
	}

	public void GridReposition()
	{
		if (m_grid != null)
		{
			m_grid.Reposition();
		}
	}

	/// <summary>
	/// Lights the bulb of this page; with animate the lit bulb pops.
	/// </summary>
	public void UpdateIndicator(int index, bool animate = false)
	{
		for (int i = 0; i < m_bulbs.Count; i++)
		{
			m_bulbs[i].spriteName = i == index ? m_onSpriteName : m_offSpriteName;
		}
		if (animate && index != m_current && index >= 0 && index < m_bulbs.Count)
		{
			// The lit bulb grows and shrinks back once.
			GameObject bulb = m_bulbs[index].gameObject;
			TweenScale tween = bulb.GetComponent<TweenScale>() ?? bulb.AddComponent<TweenScale>();
			tween.from = Vector3.one * 1.2f;
			tween.to = Vector3.one;
			tween.duration = 0.3f;
			tween.ResetToBeginning();
			tween.PlayForward();
		}
		m_current = index;
	}
}

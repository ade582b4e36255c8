// Stands in for NGUI's UIGrid: lays its children out in fixed-size cells, in rows or columns, on Reposition or when repositionNow is set.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Cells in a line before the next line starts; 0 for one line.</summary>
	public int maxPerLine = 0;
	public bool hideInactive = true;
	/// <summary>Set to lay the children out at the next frame.</summary>
	public bool repositionNow = false;

	/// <summary>The children the grid lays out, in order.</summary>
	public List<Transform> GetChildList ()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}

	/// <summary>Puts each child in its cell: left to right then down (Horizontal), or top to bottom then right (Vertical).</summary>
	public void Reposition ()
	{
		repositionNow = false;
		List<Transform> list = GetChildList();
		int x = 0;
		int y = 0;
		foreach (Transform t in list)
		{
			Vector3 p = t.localPosition;
			p.x = x * cellWidth;
			p.y = -y * cellHeight;
			t.localPosition = p;
			if (arrangement == Arrangement.Horizontal)
			{
				if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
			}
			else
			{
				if (++y >= maxPerLine && maxPerLine > 0) { y = 0; ++x; }
			}
		}
	}

	void Update ()
	{
		if (repositionNow) Reposition();
	}
}

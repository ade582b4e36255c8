// Stands in for NGUI's UITable: lays its children out in rows (and columns), each row as tall and each column as wide as its largest child widget.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	/// <summary>Children in a row; 0 for a single column.</summary>
	public int columns = 0;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;
	public bool repositionNow = false;

	/// <summary>Stacks the children downwards, each cell sized by the widgets it holds.</summary>
	public void Reposition ()
	{
		repositionNow = false;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		int cols = (columns > 0) ? columns : 1;
		int rows = (list.Count + cols - 1) / cols;
		float[] widths = new float[cols];
		float[] heights = new float[rows];
		for (int i = 0; i < list.Count; ++i)
		{
			Vector2 size = SizeOf(list[i]);
			widths[i % cols] = Mathf.Max(widths[i % cols], size.x);
			heights[i / cols] = Mathf.Max(heights[i / cols], size.y);
		}
		float y = 0f;
		for (int r = 0; r < rows; ++r)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < list.Count; ++c)
			{
				Transform t = list[r * cols + c];
				Vector3 p = t.localPosition;
				p.x = x + padding.x;
				p.y = y - padding.y;
				t.localPosition = p;
				x += widths[c] + padding.x * 2f;
			}
			y -= heights[r] + padding.y * 2f;
		}
	}

	static Vector2 SizeOf (Transform t)
	{
		Vector2 size = Vector2.zero;
		foreach (UIWidget w in t.GetComponentsInChildren<UIWidget>())
		{
			size.x = Mathf.Max(size.x, w.width);
			size.y = Mathf.Max(size.y, w.height);
		}
		return size;
	}

	void Update ()
	{
		if (repositionNow) Reposition();
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lines up the tiles of a map area: each tile under the area shows its own part of the area's
/// texture, chosen by where the tile lies in the area's grid.
/// </summary>
public static class MapUVOffset
{
	public static void BuildUVs(GameObject area)
	{
		List<float> columns = new List<float>();
		List<float> rows = new List<float>();
		foreach (Transform tile in area.transform)
		{
			if (!columns.Contains(tile.localPosition.x))
			{
				columns.Add(tile.localPosition.x);
			}
			if (!rows.Contains(tile.localPosition.y))
			{
				rows.Add(tile.localPosition.y);
			}
		}
		if (columns.Count == 0)
		{
			return;
		}
		columns.Sort();
		rows.Sort();
		Vector2 scale = new Vector2(1f / columns.Count, 1f / rows.Count);
		foreach (Transform tile in area.transform)
		{
			Renderer r = tile.GetComponent<Renderer>();
			if (r == null || r.material == null)
			{
				continue;
			}
			r.material.SetTextureScale("_MainTex", scale);
			r.material.SetTextureOffset("_MainTex", new Vector2(columns.IndexOf(tile.localPosition.x) * scale.x, rows.IndexOf(tile.localPosition.y) * scale.y));
		}
	}
}

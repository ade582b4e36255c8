/*
 * Samples a smooth curve through a list of points as Catmull-Rom spans, m_SegmentsPerNode points
 * per span. The curve passes through every node and ends on the last one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the curved line of a map path through its objects (a Catmull-Rom curve).
/// </summary>
public class PathCreator : MonoBehaviour
{
	public int m_SegmentsPerNode = 8;

	public List<Vector3> BuildCurve(List<Vector3> nodes)
	{
		List<Vector3> curve = new List<Vector3>();
		for (int i = 0; i < nodes.Count - 1; i++)
		{
			// The neighbours are clamped at the ends, so the first span reuses p1 as p0 and the
			// last reuses p2 as p3.
			Vector3 p0 = nodes[Mathf.Max(i - 1, 0)];
			Vector3 p1 = nodes[i];
			Vector3 p2 = nodes[i + 1];
			Vector3 p3 = nodes[Mathf.Min(i + 2, nodes.Count - 1)];
			for (int s = 0; s < m_SegmentsPerNode; s++)
			{
				// t stays below 1. With 8 segments it runs 0, 0.125, … 0.875, so each span starts
				// exactly on its node.
				float t = (float)s / m_SegmentsPerNode;
				float t2 = t * t;
				float t3 = t2 * t;
				curve.Add(0.5f * ((2f * p1) + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3));
			}
		}
		// No span reaches t = 1, so the final node is added here.
		curve.Add(nodes[nodes.Count - 1]);
		return curve;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts the renderers of its object and of every child added to it (and their children) on one
/// sorting layer and order, as ParticleRenderOrder does for particle systems.
/// </summary>
public class RenderOrder : MonoBehaviour
{
	[SortingLayer]
	public string SortingLayer = "Default";

	public int SortingOrder;

	private string previousLayer;

	private List<GameObject> children = new List<GameObject>();

	private void Awake()
	{
		this.UpdateRenderOrder(false);
	}

	/// <summary>
	/// Reapplies only when the layer name changed since the last call, unless force is set.
	/// </summary>
	public void UpdateRenderOrder(bool force = false)
	{
		if (this.previousLayer != this.SortingLayer || force)
		{
			this.previousLayer = this.SortingLayer;
			this.Apply(base.gameObject);
			foreach (GameObject child in this.children)
			{
				if (child != null)
				{
					this.Apply(child);
				}
			}
		}
	}

	public void SetLayerAndOrder(string layerName, int order)
	{
		this.SortingLayer = layerName;
		this.SortingOrder = order;
		this.UpdateRenderOrder(true);
	}

	/// <summary>
	/// Adds an object whose renderers follow this one's layer and order from now on.
	/// </summary>
	public void AddChild(GameObject child)
	{
		if (child == null || this.children.Contains(child))
		{
			return;
		}
		this.children.Add(child);
		this.Apply(child);
	}

	private void Apply(GameObject target)
	{
		foreach (Renderer component in target.GetComponentsInChildren<Renderer>(true))
		{
			component.sortingLayerName = this.SortingLayer;
			component.sortingOrder = this.SortingOrder;
		}
	}
}

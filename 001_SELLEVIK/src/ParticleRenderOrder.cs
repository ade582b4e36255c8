/*
 * Applies a sorting layer and order to this object's renderer and to the renderers of the particle
 * systems on it and its active children, on Awake or whenever UpdateRenderOrder is called.
 */
using UnityEngine;

public class ParticleRenderOrder : MonoBehaviour
{
	private void Awake()
	{
		this.UpdateRenderOrder(false);
	}

	public void UpdateRenderOrder(bool force = false)
	{
		// Reapplies only when the layer name has changed or force is set, so a change to
		// SortingOrder alone needs force.
		if (this.previousLayer != this.SortingLayer || force)
		{
			this.previousLayer = this.SortingLayer;
			if (base.renderer != null)
			{
				base.renderer.sortingLayerName = this.SortingLayer;
				base.renderer.sortingOrder = this.SortingOrder;
			}
			ParticleSystem[] componentsInChildren = base.gameObject.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem particleSystem in componentsInChildren)
			{
				Renderer component = particleSystem.GetComponent<Renderer>();
				component.sortingLayerName = this.SortingLayer;
				component.sortingOrder = this.SortingOrder;
			}
		}
	}

	[SortingLayer]
	public string SortingLayer = "Default";

	public int SortingOrder;

	private string previousLayer;
}

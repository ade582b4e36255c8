/*
 * Like ParticleRenderOrder, but sets the sorting layer and order on its own renderer and on the
 * particle systems listed in TargetParticles in the inspector.
 */
using UnityEngine;

public class ParticleRenderOrderExplicit : MonoBehaviour
{
	private void Awake()
	{
		this.UpdateRenderOrder(false);
	}

	public void UpdateRenderOrder(bool force = false)
	{
		// previousLayer starts null, so the first call from Awake applies the values; after that,
		// a new SortingOrder alone needs force.
		if (this.previousLayer != this.SortingLayer || force)
		{
			this.previousLayer = this.SortingLayer;
			if (base.renderer != null)
			{
				base.renderer.sortingLayerName = this.SortingLayer;
				base.renderer.sortingOrder = this.SortingOrder;
			}
			foreach (ParticleSystem particleSystem in this.TargetParticles)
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

	[SerializeField]
	private ParticleSystem[] TargetParticles;

	private string previousLayer;
}

using UnityEngine;

/// <summary>
/// Puts the renderers of the particle systems under its object on one sorting layer and order.
/// </summary>
public class ParticleSortingOrder : MonoBehaviour
{
	[SortingLayer]
	public string SortingLayer = "Default";

	public int SortingOrder;

	private void Awake()
	{
		this.UpdateSortingOrder();
	}

	public void UpdateSortingOrder()
	{
		foreach (ParticleSystem particleSystem in base.gameObject.GetComponentsInChildren<ParticleSystem>(true))
		{
			Renderer component = particleSystem.GetComponent<Renderer>();
			if (component != null)
			{
				component.sortingLayerName = this.SortingLayer;
				component.sortingOrder = this.SortingOrder;
			}
		}
	}

	public void SetLayerAndOrder(string layerName, int order)
	{
		this.SortingLayer = layerName;
		this.SortingOrder = order;
		this.UpdateSortingOrder();
	}
}

/*
 * Sets a fixed render queue on particle materials. When no particles are assigned, Awake falls
 * back to every ParticleSystem under this object and applies renderQueue. UpdateRenderQueue later
 * either replaces the queue or, with increasement set, adds value to each material's current
 * queue.
 */
using UnityEngine;

public class ParticleSystemSetRenderQueue : MonoBehaviour
{
	[SerializeField] private ParticleSystem[] particleList;
	[SerializeField] private int renderQueue = 3000 ;


	void Awake ()
	{
		
		if (null == particleList || particleList.Length <= 0) {
			particleList = gameObject.GetComponentsInChildren<ParticleSystem>();
		}
		
		if (null != particleList) {
			foreach (ParticleSystem particle in particleList) {
				if (null != particle) {
					particle.renderer.material.renderQueue = renderQueue;
				}
			}
		}
		
		
	}
	
	public void UpdateRenderQueue(int value, bool increasement = false)
	{
		if (null != particleList)
		{
			foreach(ParticleSystem particle in particleList)
			{
				if (null != particle)
				{
					if (increasement)
					{
						Debug.Log(gameObject.name + "," + particle.renderer.material.renderQueue + "," + value);
						particle.renderer.material.renderQueue += value;
					}
					else
					{
						particle.renderer.material.renderQueue = value;
					}
				}
			}
		}
	}

}

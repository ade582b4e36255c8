/*
 * Keeps particle materials just behind or just in front of an NGUI widget's draw call. Each frame,
 * Update reads the render queue of that draw call, offsets it by -1 for BACK or +1 for FRONT, and
 * rewrites every listed particle material only when the value changes.
 */
using UnityEngine;

public class ParticleSystemCustom : MonoBehaviour
{
	public enum SORT_TYPE
	{
		FRONT = 0,
		BACK = 1
	}
	
	public UIWidget baseWidget = null;
	public ParticleSystem[] particleSystems = null;

	[SerializeField]
	public SORT_TYPE sortType = SORT_TYPE.BACK;

	const int NGUI_DEFAULT_RENDER_QUEUE = 3000;

	int renderQueue = NGUI_DEFAULT_RENDER_QUEUE;
	
	void Update()
	{
		if(particleSystems == null)
		{
			return;
		}

		if(baseWidget == null)
		{
			return;
		}

		if(baseWidget.drawCall == null)
		{
			return;
		}

		int correction = (sortType == SORT_TYPE.BACK)? -1 : 1;

		if(renderQueue != (baseWidget.drawCall.renderQueue + correction))
		{
			renderQueue = baseWidget.drawCall.renderQueue + correction;
			UpdateRenderQueue(renderQueue);
		}
	}

	public void UpdateRenderQueue(int value)
	{
		foreach(ParticleSystem particle in particleSystems)
		{
			particle.renderer.material.renderQueue = value;	
		}
	}
}

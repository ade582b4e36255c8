/*
 * Draws particles after all of a panel's draw calls. Awake gathers the ParticleSystem on this
 * object plus those under it, sets them to 3000 and runs Update once. Update finds and caches the
 * parent widget's panel, then sets the queue to startingRenderQueue plus the draw-call count plus
 * one whenever that value changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleSystemUISort : MonoBehaviour
{
	[SerializeField] private UIWidget m_parentWidget = null ;
	private UIPanel m_widgetPanel = null ; 
	private List<ParticleSystem> particleList;
	private int renderQueue = 3000 ;
	

	public UIWidget ParentWidget
	{
		get{ return m_parentWidget ; }
		set{ m_parentWidget= value ; }
	}

	void Awake ()
	{
		
		particleList = new List<ParticleSystem>();
		ParticleSystem particleTop = GetComponent<ParticleSystem>();
		
		if (null != particleTop)
			particleList.Add(particleTop);
		
		ParticleSystem[] particleChild = gameObject.GetComponentsInChildren<ParticleSystem>();
		
		foreach(ParticleSystem particle in particleChild)
		{
			particleList.Add(particle);
		}
		
		foreach(ParticleSystem particle in particleList)
		{
			if (null != particle) {
				particle.renderer.material.renderQueue = renderQueue;
			}
		}

		Update () ;
	}
	
	public void Update()
	{
		if ( null == m_parentWidget )
		{
			return ;
		}
	
		if ( null == m_widgetPanel )
		{
			// The panel is looked up once and cached, so a widget later moved to another panel
			// still uses the first one.
			m_widgetPanel = m_parentWidget.panel ;
			if ( null == m_widgetPanel )
			{
				return ;
			}
		}

		// Example: startingRenderQueue 3000 with 4 draw calls gives 3005.
		if(renderQueue != (m_widgetPanel.startingRenderQueue + m_widgetPanel.drawCalls.Count + 1))
		{
			renderQueue = m_widgetPanel.startingRenderQueue + m_widgetPanel.drawCalls.Count + 1 ;
			UpdateRenderQueue(renderQueue);
		}
	}
	
	public void UpdateRenderQueue(int value)
	{
		if (null != particleList)
		{
			foreach(ParticleSystem particle in particleList)
			{
				if (null != particle)
				{
					particle.renderer.material.renderQueue = value;
				}
			}
		}
	}
	
}

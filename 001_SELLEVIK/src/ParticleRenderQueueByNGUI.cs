using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the particles of this object, and of the children added to it, just after (offset queues
/// past) the draw call of an NGUI widget, so that they show over that widget whatever its panel's
/// render queue becomes.
/// </summary>
public class ParticleRenderQueueByNGUI : MonoBehaviour
{
	private UIWidget m_baseWidget;
	private int m_offset;
	private List<GameObject> m_children = new List<GameObject>();
	private int m_renderQueue = -1;

	public void SetBaseWidgetAndOffset(UIWidget widget, int offset)
	{
		m_baseWidget = widget;
		m_offset = offset;
		m_renderQueue = -1;
		UpdateRenderQueue();
	}

	public void AddChild(GameObject child)
	{
		m_children.Add(child);
		m_renderQueue = -1;
		UpdateRenderQueue();
	}

	void LateUpdate()
	{
		UpdateRenderQueue();
	}

	private void UpdateRenderQueue()
	{
		if (m_baseWidget == null)
		{
			return;
		}
		int queue;
		if (m_baseWidget.drawCall != null)
		{
			queue = m_baseWidget.drawCall.renderQueue;
		}
		else if (m_baseWidget.panel != null)
		{
			queue = m_baseWidget.panel.startingRenderQueue;
		}
		else
		{
			return;
		}
		queue += m_offset;
		if (queue == m_renderQueue)
		{
			return;
		}
		m_renderQueue = queue;
		SetRenderQueue(gameObject, queue);
		foreach (GameObject child in m_children)
		{
			if (child != null)
			{
				SetRenderQueue(child, queue);
			}
		}
	}

	private static void SetRenderQueue(GameObject go, int queue)
	{
		foreach (ParticleSystem particle in go.GetComponentsInChildren<ParticleSystem>(true))
		{
			particle.renderer.material.renderQueue = queue;
		}
	}
}

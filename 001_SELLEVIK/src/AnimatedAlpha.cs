using UnityEngine;

/// <summary>
/// An alpha an animation drives, passed on every frame to the object's widget (or renderer).
/// </summary>
public class AnimatedAlpha : MonoBehaviour
{
	public float alpha = 1f;

	private UIWidget m_widget;
	private Renderer m_renderer;

	void Awake()
	{
		m_widget = GetComponent<UIWidget>();
		m_renderer = GetComponent<Renderer>();
	}

	void LateUpdate()
	{
		if (m_widget != null)
		{
			m_widget.alpha = alpha;
		}
		else if (m_renderer != null && m_renderer.material != null)
		{
			Color c = m_renderer.material.color;
			c.a = alpha;
			m_renderer.material.color = c;
		}
	}
}

using UnityEngine;

/// <summary>
/// Scrolls a map object's material (its image) over time.
/// </summary>
public class AnimateMaterial : MonoBehaviour
{
	public Material m_material;
	public Vector2 m_scrollSpeed = new Vector2(0f, 0.1f);

	void Update()
	{
		if (m_material != null)
		{
			m_material.SetTextureOffset("_MainTex", m_material.GetTextureOffset("_MainTex") + m_scrollSpeed * Time.deltaTime);
		}
	}
}

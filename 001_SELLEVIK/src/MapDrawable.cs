using UnityEngine;

/// <summary>
/// The look of a map object: one sprite for each state (not revealed, revealed but passed, active)
/// and the custom sprites an object chooses among itself.
/// </summary>
public class MapDrawable : MonoBehaviour
{
	public enum DrawableType
	{
		UNREVEALED = 0,
		INACTIVE,
		ACTIVE,
		CUSTOM,
	}

	public SpriteRenderer m_Renderer;
	public Sprite m_Unrevealed;
	public Sprite m_Inactive;
	public Sprite m_Active;
	public Sprite[] m_Custom;

	private DrawableType m_current = DrawableType.UNREVEALED;

	public DrawableType GetCurrentDrawable()
	{
		return m_current;
	}

	/// <summary>
	/// Shows the sprite of the state; CUSTOM takes the custom sprite at customIndex.
	/// </summary>
	public void SetCurrentDrawable(DrawableType type, int customIndex = 0)
	{
		m_current = type;
		SpriteRenderer sr = m_Renderer != null ? m_Renderer : GetComponent<SpriteRenderer>();
		if (sr == null)
		{
			return;
		}
		switch (type)
		{
		case DrawableType.UNREVEALED:
			sr.sprite = m_Unrevealed;
			break;
		case DrawableType.INACTIVE:
			sr.sprite = m_Inactive;
			break;
		case DrawableType.ACTIVE:
			sr.sprite = m_Active;
			break;
		case DrawableType.CUSTOM:
			if (m_Custom != null && customIndex >= 0 && customIndex < m_Custom.Length)
			{
				sr.sprite = m_Custom[customIndex];
			}
			break;
		}
	}
}

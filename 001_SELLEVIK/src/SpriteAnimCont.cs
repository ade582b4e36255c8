using UnityEngine;

/// <summary>
/// Fades a label or sprite out: after Delay seconds its alpha goes to 0 over FadeTime, and the
/// object is hidden at the end unless told to stay.
/// </summary>
public class SpriteAnimCont : MonoBehaviour
{
	public float Delay = 0f;
	public float FadeTime = 0.3f;

	private bool m_fading = false;
	private bool m_keepActive = false;
	private float m_time = 0f;
	private float m_startAlpha = 1f;

	/// <summary>
	/// Starts the fade; _keepActive leaves the object shown (transparent) when it ends.
	/// </summary>
	public void fadeOutStart(bool _keepActive)
	{
		UIWidget widget = GetComponent<UIWidget>();
		m_startAlpha = widget != null ? widget.alpha : 1f;
		m_keepActive = _keepActive;
		m_time = 0f;
		m_fading = true;
	}

	void Update()
	{
		if (!m_fading)
		{
			return;
		}
		m_time += Time.deltaTime;
		if (m_time < Delay)
		{
			return;
		}
		float rate = FadeTime > 0f ? Mathf.Clamp01((m_time - Delay) / FadeTime) : 1f;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = m_startAlpha * (1f - rate);
		}
		if (rate >= 1f)
		{
			m_fading = false;
			if (!m_keepActive)
			{
				gameObject.SetActive(false);
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// The battle's stage background: its ground layers scroll while the party walks to the next
/// floor (the far layers slower), and their colour can be faded (darkened for a boss).
/// </summary>
public class StageBg : MonoBehaviour
{
	[SerializeField]
	private UITexture[] m_grounds = new UITexture[0];	// 手前から奥の順
	[SerializeField]
	private float m_scrollSpeed = 0.25f;				// 手前の地面の1秒あたりのUV移動量
	[SerializeField]
	private float m_stopTime = 0.5f;					// 減速して止まるまでの時間

	private bool m_scrolling = false;
	private bool m_stopping = false;
	private float m_speedRate = 0f;

	private bool m_fading = false;
	private float m_fadeTime = 0f;
	private float m_fadeTimer = 0f;
	private Color m_fadeFrom = Color.white;
	private Color m_fadeTo = Color.white;

	public bool isScrolling
	{
		get { return m_scrolling; }
	}

	public void StartScroll()
	{
		m_scrolling = true;
		m_stopping = false;
		m_speedRate = 1f;
	}

	/// <summary>
	/// _stop true stops at once; false slows down over the stop time first.
	/// </summary>
	public void StopScroll(bool _stop)
	{
		if (_stop)
		{
			m_scrolling = false;
			m_stopping = false;
			m_speedRate = 0f;
		}
		else if (m_scrolling)
		{
			m_stopping = true;
		}
	}

	public void StartFadeColor(float _time, Color _color)
	{
		m_fadeFrom = m_grounds.Length > 0 && m_grounds[0] != null ? m_grounds[0].color : Color.white;
		m_fadeTo = _color;
		m_fadeTime = _time;
		m_fadeTimer = 0f;
		m_fading = true;
		if (_time <= 0f)
		{
			SetAllGroundColors(_color);
		}
	}

	public void SetAllGroundColors(Color _color)
	{
		m_fading = false;
		foreach (UITexture ground in m_grounds)
		{
			if (ground != null)
			{
				ground.color = _color;
			}
		}
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (m_scrolling)
		{
			if (m_stopping)
			{
				m_speedRate -= m_stopTime > 0f ? dt / m_stopTime : 1f;
				if (m_speedRate <= 0f)
				{
					m_speedRate = 0f;
					m_scrolling = false;
					m_stopping = false;
				}
			}
			for (int i = 0; i < m_grounds.Length; i++)
			{
				if (m_grounds[i] == null)
				{
					continue;
				}
				Rect uv = m_grounds[i].uvRect;
				uv.x = Mathf.Repeat(uv.x + m_scrollSpeed * m_speedRate * dt / (i + 1), 1f);
				m_grounds[i].uvRect = uv;
			}
		}
		if (m_fading)
		{
			m_fadeTimer += dt;
			float rate = Mathf.Clamp01(m_fadeTimer / m_fadeTime);
			Color c = Color.Lerp(m_fadeFrom, m_fadeTo, rate);
			foreach (UITexture ground in m_grounds)
			{
				if (ground != null)
				{
					ground.color = c;
				}
			}
			if (rate >= 1f)
			{
				m_fading = false;
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// The aura effect drawn behind a monster's picture: its particle systems take the colour of the
/// monster's attribute, grow with its size, burn stronger with its level and whiten when it is
/// awakened; with no level the aura is off.
/// </summary>
public class MonsterAuraCombo : MonoBehaviour
{
	public enum AuraSize
	{
		Small,
		Med,
		Big,
	}

	public enum AuraLevel
	{
		None,
		Normal,
		Strong,
		Stronger,
		Strongest,
	}

	public enum AwakenLevel
	{
		None,
		Hyper,
	}

	public enum AuraColor
	{
		Red,
		Blue,
		Green,
		Yellow,
		Purple,
	}

	private static readonly Color[] s_colors =
	{
		new Color(1f, 0.25f, 0.1f, 1f),
		new Color(0.2f, 0.5f, 1f, 1f),
		new Color(0.3f, 1f, 0.3f, 1f),
		new Color(1f, 0.9f, 0.3f, 1f),
		new Color(0.7f, 0.3f, 1f, 1f),
	};

	private static readonly float[] s_sizeScales = { 0.75f, 1f, 1.5f };

	private ParticleSystem[] m_systems;
	private float[] m_baseSizes;

	/// <summary>
	/// As SetAura, with the aura stretched to width and height (in hundredths of its own size).
	/// </summary>
	public void SetAura(AuraSize size, AuraLevel level, AwakenLevel awakenLevel, AuraColor color, int width, int height)
	{
		transform.localScale = new Vector3(width * 0.01f, height * 0.01f, 1f);
		SetAura(size, level, awakenLevel, color);
	}

	public void SetAura(AuraSize size, AuraLevel level, AwakenLevel awakenLevel, AuraColor color)
	{
		if (m_systems == null)
		{
			m_systems = GetComponentsInChildren<ParticleSystem>(true);
			m_baseSizes = new float[m_systems.Length];
			for (int i = 0; i < m_systems.Length; i++)
			{
				m_baseSizes[i] = m_systems[i].startSize;
			}
		}

		Color c = s_colors[(int)color];
		if (awakenLevel == AwakenLevel.Hyper)
		{
			c = new Color((c.r + 1f) * 0.5f, (c.g + 1f) * 0.5f, (c.b + 1f) * 0.5f, 1f);
		}
		c.a = (float)level / (float)AuraLevel.Strongest;

		for (int i = 0; i < m_systems.Length; i++)
		{
			ParticleSystem ps = m_systems[i];
			ps.startColor = c;
			ps.startSize = m_baseSizes[i] * s_sizeScales[(int)size];
			ps.enableEmission = level != AuraLevel.None;
			if (level == AuraLevel.None)
			{
				ps.Stop();
			}
			else if (!ps.isPlaying)
			{
				ps.Play();
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// A spotlight of the gacha top that sweeps over the pick-up monster: its light takes the colour
/// of the gacha's kind (1 the usual gachas, 2 the event and festival gachas).
/// </summary>
public class DiscoLight : MonoBehaviour
{
	private static readonly Color[] s_colors =
	{
		new Color(1f, 0.95f, 0.7f, 1f),
		new Color(1f, 0.5f, 0.85f, 1f),
	};

	[SerializeField]
	private UIWidget[] m_lights = new UIWidget[1];

	public void ChangeDiscoLightColor(int colorType)
	{
		Color color = s_colors[Mathf.Clamp(colorType, 1, s_colors.Length) - 1];
		foreach (UIWidget light in m_lights)
		{
			light.color = color;
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Colours an effect's particles by attribute (fire red, water blue, wind green, light yellow,
/// dark purple): the main particles take the main attribute's colour, the sub particles the sub
/// attribute's (the main one's when there is none).
/// </summary>
public class ParticleColorChange : MonoBehaviour
{
	public Color Red = new Color(1.0f, 0.3f, 0.2f, 1.0f);
	public Color Blue = new Color(0.2f, 0.5f, 1.0f, 1.0f);
	public Color Green = new Color(0.3f, 0.9f, 0.3f, 1.0f);
	public Color Yellow = new Color(1.0f, 0.9f, 0.3f, 1.0f);
	public Color Purple = new Color(0.7f, 0.3f, 0.9f, 1.0f);

	[SerializeField]
	private ParticleSystem[] m_subParticles = new ParticleSystem[0];

	/// <summary>
	/// Every particle of the effect takes the colour.
	/// </summary>
	public void changeColor(Color _color)
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
		{
			ps.startColor = _color;
		}
	}

	public void changeColor(monsterMasterData.MONSTER_ATTRIBUTE _attribute, monsterMasterData.MONSTER_ATTRIBUTE _subAttribute)
	{
		Color main = getAttributeColor(_attribute);
		Color sub = _subAttribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE ? main : getAttributeColor(_subAttribute);
		List<ParticleSystem> subList = new List<ParticleSystem>(m_subParticles);
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
		{
			ps.startColor = subList.Contains(ps) ? sub : main;
		}
	}

	/// <summary>
	/// A skill's target attribute counts as the monster attribute of the same number.
	/// </summary>
	public void changeColor(masterDataManager.SKILL_TARGET_ATTRIBUTE _attribute)
	{
		changeColor((monsterMasterData.MONSTER_ATTRIBUTE)(int)_attribute, monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE);
	}

	private Color getAttributeColor(monsterMasterData.MONSTER_ATTRIBUTE _attribute)
	{
		switch (_attribute)
		{
		case monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE:
			return Blue;
		case monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN:
			return Green;
		case monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW:
			return Yellow;
		case monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE:
			return Purple;
		default:
			return Red;
		}
	}
}

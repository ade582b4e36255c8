using UnityEngine;

/// <summary>
/// The puzzle pattern of a skill (the shape of pieces that sets it off): a weapon's skill or an
/// event's skill pattern, drawn from its pattern picture at its size in cells.
/// </summary>
public class WidgetSkillPattern : UIBase
{
	/// <summary>
	/// Size of one cell of the pattern.
	/// </summary>
	private const int CellSize = 24;

	[SerializeField]
	private UITexture m_pattern;
	[SerializeField]
	private UISprite m_attribute;

	/// <summary>
	/// An event's skill pattern.
	/// </summary>
	public void SetSkillPattern(EventSkillPatternData pattern)
	{
		ShowPattern(pattern.PuzzleParam, pattern.Width, pattern.Height);
		m_attribute.gameObject.SetActive(false);
	}

	/// <summary>
	/// A weapon's skill pattern; with showAttribute the skill's attribute is shown too.
	/// </summary>
	public void SetSkillPatternForWeapon(WeaponActionSkillMasterCache skill, bool showAttribute)
	{
		ShowPattern(skill.PuzzleParam, skill.Width, skill.Height);
		m_attribute.gameObject.SetActive(showAttribute && skill.SkillAttribute > 0);
		if (showAttribute && skill.SkillAttribute > 0)
		{
			MonsterManager.SetAttributeSprite(skill.SkillAttribute, m_attribute);
		}
	}

	private void ShowPattern(string puzzleParam, int width, int height)
	{
		m_pattern.mainTexture = AssetManager.LoadTexture("Images/SkillPatterns/" + puzzleParam, 1, 1, TextureFormat.RGBA4444, false, false);
		m_pattern.width = Mathf.Max(1, width) * CellSize;
		m_pattern.height = Mathf.Max(1, height) * CellSize;
	}
}

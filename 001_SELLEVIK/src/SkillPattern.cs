using UnityEngine;

/// <summary>
/// One action skill slot of the battle's skill panel (WidgetSkillComponentForBattle2): the skill's
/// icon, its number title, name and description, and its puzzle pattern, which turns through four
/// orientations (base, "_a" variant, base flipped, "_a" mirrored) while the panel fades it.
/// </summary>
public class SkillPattern
{
	private GameObject m_root;
	private UITexture m_skillIcon;
	private UILabel m_skillNum;
	private UILabel m_skillName;
	private UILabel m_skillDescription;
	private UITexture m_pattern;
	private GameObject m_lock;

	private actionSkillMasterData m_skill;

	/// <summary>
	/// Rotation step from 1 to 4, picking which texture and flip changeTexture applies.
	/// </summary>
	private int m_currentRotation = 1;

	/// <summary>
	/// A locked slot (a later skill not yet learned) shows its lock and a gray pattern.
	/// </summary>
	public bool lockFlag;

	public SkillPattern(GameObject _obj)
	{
		m_root = _obj;
		if (_obj == null)
		{
			return;
		}
		m_skillIcon = GetChild<UITexture>("SkillIcon");
		m_skillNum = GetChild<UILabel>("L_SkillNum");
		m_skillName = GetChild<UILabel>("L_SkillName");
		m_skillDescription = GetChild<UILabel>("L_SkillDescription");
		m_pattern = GetChild<UITexture>("SkillPattern");
		Transform lockTrans = _obj.transform.FindChild("Lock");
		m_lock = lockTrans != null ? lockTrans.gameObject : null;
	}

	private T GetChild<T>(string path) where T : Component
	{
		Transform child = m_root.transform.FindChild(path);
		return child != null ? child.GetComponent<T>() : null;
	}

	/// <summary>
	/// Empties the slot: no skill, nothing shown.
	/// </summary>
	public void BlackOut()
	{
		m_skill = null;
		lockFlag = false;
		m_currentRotation = 1;
		if (m_root != null)
		{
			m_root.SetActive(false);
		}
	}

	/// <summary>
	/// The skill's icon.
	/// </summary>
	public void SetTexture(int skillId)
	{
		if (m_skillIcon != null)
		{
			MonsterManager.SetSkillIconTexture(skillId, m_skillIcon);
		}
	}

	/// <summary>
	/// The skill shown in this slot, with its number title ("Skill 1" ...). The pattern starts again
	/// from the first orientation.
	/// </summary>
	public void SetData(actionSkillMasterData _skill, string _skillNumStr)
	{
		m_skill = _skill;
		m_currentRotation = 1;
		if (m_skillNum != null)
		{
			m_skillNum.text = _skillNumStr;
		}
		if (m_skillName != null)
		{
			m_skillName.text = _skill != null ? _skill.SkillName : string.Empty;
		}
		if (m_skillDescription != null)
		{
			m_skillDescription.text = _skill != null ? _skill.SkillDescription : string.Empty;
		}
	}

	/// <summary>
	/// Shows the slot, with its lock when lockFlag is set.
	/// </summary>
	public void ActiveTrue()
	{
		if (m_root != null)
		{
			m_root.SetActive(true);
		}
		if (m_lock != null)
		{
			m_lock.SetActive(lockFlag);
		}
		DisplaySkillPattern();
	}

	public void UpdateAlpha(float _alpha)
	{
		if (m_pattern == null)
		{
			return;
		}
		Color color = m_pattern.color;
		color.a = _alpha;
		m_pattern.color = color;
	}

	/// <summary>
	/// Steps 1 and 3 use the base texture, 2 and 4 the "_a" variant; step 3 flips the pattern
	/// vertically and step 4 mirrors it horizontally.
	/// </summary>
	public void changeTexture()
	{
		if (m_skill == null || m_pattern == null)
		{
			return;
		}
		string path = "Images/SkillPatterns/" + m_skill.PuzzleParam;
		if (m_currentRotation == 2 || m_currentRotation == 4)
		{
			path += "_a";
		}
		m_pattern.mainTexture = AssetManager.LoadTexture(path, 1, 1, TextureFormat.RGBA4444, false, false);
		if (m_currentRotation == 3)
		{
			m_pattern.transform.localScale = new Vector3(1, -1, 1);
		}
		else if (m_currentRotation == 4)
		{
			m_pattern.transform.localScale = new Vector3(-1, 1, 1);
		}
		else
		{
			m_pattern.transform.localScale = Vector3.one;
		}

		m_currentRotation++;
		if (m_currentRotation == 5)
		{
			m_currentRotation = 1;
		}
	}

	/// <summary>
	/// Colours the pattern by the skill's target attribute (gray when locked), keeping the current
	/// alpha so a fade in progress is not undone.
	/// </summary>
	public void DisplaySkillPattern()
	{
		if (m_skill == null || m_pattern == null)
		{
			return;
		}
		Color color = Color.gray;
		int index = m_skill.Target_attribute - 1;
		if (!lockFlag && index >= 0 && index < MonsterManager.skillColors.Length)
		{
			color = MonsterManager.skillColors[index];
		}
		color.a = m_pattern.color.a;
		m_pattern.color = color;
	}
}

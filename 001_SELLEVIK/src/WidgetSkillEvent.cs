using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skill patterns of a skill event ("skillPatternList", sorted by points): one pattern with
/// its points per slot, one of them selected (tapping a slot selects it); GetSkillIndex says which.
/// </summary>
public class WidgetSkillEvent : UIBase
{
	[SerializeField]
	private GameObject[] m_patternRoots = new GameObject[3];
	[SerializeField]
	private UILabel[] m_pointLabels = new UILabel[3];
	[SerializeField]
	private GameObject[] m_selectedMarks = new GameObject[3];

	private List<WidgetSkillPattern> m_patterns = new List<WidgetSkillPattern>();
	private int m_skillIndex;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		List<EventSkillPatternData> patternList = UIUtil.GetData<List<EventSkillPatternData>>(data, "skillPatternList", new List<EventSkillPatternData>());
		for (int i = 0; i < m_patternRoots.Length; i++)
		{
			bool has = i < patternList.Count;
			m_patternRoots[i].SetActive(has);
			if (!has)
			{
				continue;
			}
			if (m_patterns.Count <= i)
			{
				WidgetSkillPattern pattern = (WidgetSkillPattern)UIManager.LoadCommonWidget("WidgetSkillPattern");
				NGUITools.AddChildWithoutInstantiate(m_patternRoots[i], pattern.gameObject);
				m_patterns.Add(pattern);
			}
			m_patterns[i].SetSkillPattern(patternList[i]);
			m_pointLabels[i].text = patternList[i].Point.ToString();
		}
		SelectSkill(0);
	}

	public int GetSkillIndex()
	{
		return m_skillIndex;
	}

	/// <summary>
	/// Selects the pattern in the slot.
	/// </summary>
	public void SelectSkill(int index)
	{
		m_skillIndex = index;
		for (int i = 0; i < m_selectedMarks.Length; i++)
		{
			UIUtil.SetActive(m_selectedMarks[i], i == index);
		}
	}
}

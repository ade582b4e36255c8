using System;
using UnityEngine;

/// <summary>
/// One pick-up monster of the gacha top's carousel: the monster's picture and name, and (unless
/// the gacha is a collaboration) where it is met and what it is, with its skills' notes. A tap on
/// it calls the callback set up.
/// </summary>
public class WidgetGachaTopMonster : UIBase
{
	[SerializeField]
	private UITexture m_monsterTexture;
	[SerializeField]
	private UILabel m_nameLabel;
	[SerializeField]
	private UILabel m_areaLabel;
	[SerializeField]
	private UILabel m_descriptionLabel;
	[SerializeField]
	private UILabel[] m_skillLabels = new UILabel[2];
	[SerializeField]
	private Animation m_rareRainbowAnimation;

	private Action m_infoCallback;

	/// <summary>
	/// The monster shown, its pick-up entry, and its page in the carousel.
	/// </summary>
	public int MonsterNumber;
	public GachaTopMonster gachaTopMonster;
	public int PageNumber;

	/// <summary>
	/// The monster's picture.
	/// </summary>
	public UITexture Image
	{
		get { return m_monsterTexture; }
	}

	public Vector3 localPosition
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void SetUp(Action infoCallback)
	{
		m_infoCallback = infoCallback;
	}

	/// <summary>
	/// Shows the monster of MonsterNumber; with showDetail, its area, description and skill notes.
	/// </summary>
	public void SetUpMonsterData(bool showDetail)
	{
		MonsterManager.SetMonsterTexture(MonsterNumber, m_monsterTexture);
		monsterMasterData master = masterDataManager.Instance.getMonsterMasterData(MonsterNumber);
		m_nameLabel.text = master != null ? master.MonsterName : string.Empty;

		bool detail = showDetail && gachaTopMonster != null;
		m_areaLabel.gameObject.SetActive(detail);
		m_descriptionLabel.gameObject.SetActive(detail);
		string[] skills = detail ? new string[] { gachaTopMonster.skillDescription1, gachaTopMonster.skillDescription2 } : new string[0];
		for (int i = 0; i < m_skillLabels.Length; i++)
		{
			bool has = i < skills.Length && !string.IsNullOrEmpty(skills[i]);
			m_skillLabels[i].gameObject.SetActive(has);
			if (has)
			{
				m_skillLabels[i].text = skills[i];
			}
		}
		if (detail)
		{
			m_areaLabel.text = gachaTopMonster.areaName;
			m_descriptionLabel.text = gachaTopMonster.description;
		}
	}

	/// <summary>
	/// Plays the entrance of a monster of rainbow rarity.
	/// </summary>
	public void PlayMonsterRareRainbowAnim()
	{
		m_rareRainbowAnimation.Play();
	}

	public void OnTapMonster()
	{
		if (m_infoCallback != null)
		{
			m_infoCallback();
		}
	}
}

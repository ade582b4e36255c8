using UnityEngine;

/// <summary>
/// One marker on the championship confirm screen's ranking gauge (the player, the first and
/// second, the border and the cut-off line): the player's rank, name and leader monster, placed at
/// a height on the gauge; the border shows its name and rank, and may show only its line.
/// </summary>
public class WidgetChampionshipRankingDisplayIcon : MonoBehaviour
{
	[SerializeField] private UILabel m_rankLabel;
	[SerializeField] private UILabel m_nameLabel;
	[SerializeField] private UILabel m_scoreLabel;
	[SerializeField] private UITexture m_monsterIcon;
	[SerializeField] private GameObject m_selfMark;
	[SerializeField] private GameObject m_iconObj;
	[SerializeField] private GameObject m_lineObj;
	[SerializeField] private UILabel m_borderNameLabel;
	[SerializeField] private UILabel m_borderRankNumLabel;
	[SerializeField] private UILabel m_noEntryLabel;

	public void SetIconObj(ChampionshipRankingData data, bool isSelf, PvPInfomation.RoundType round)
	{
		base.gameObject.SetActive(data != null);
		if (data == null)
		{
			return;
		}
		UIUtil.SetActive(m_iconObj, true);
		UIUtil.SetActive(m_noEntryLabel, false);
		UIUtil.SetActive(m_selfMark, isSelf);
		if (m_rankLabel != null)
		{
			m_rankLabel.text = data.rank.ToString("n0");
		}
		if (m_nameLabel != null)
		{
			m_nameLabel.text = data.nickName;
		}
		if (m_scoreLabel != null)
		{
			m_scoreLabel.text = string.Format(UIManager.LocalizeKey(data.dispValue, "{0}"), data.score.ToString("n0"));
		}
		int monsterId = (data.monster != null && data.monster.MonsterID > 0) ? data.monster.MonsterID : data.leaderMonsterId;
		if (m_monsterIcon != null && monsterId > 0)
		{
			MonsterManager.SetMonsterIconTexture(monsterId, m_monsterIcon);
		}
	}

	/// <summary>
	/// Places the marker at the height y on the gauge.
	/// </summary>
	public void SetIconPosition(float y)
	{
		Vector3 position = base.transform.localPosition;
		position.y = y;
		base.transform.localPosition = position;
	}

	/// <summary>
	/// The player has not entered: the marker says so instead of a rank.
	/// </summary>
	public void SetNoEntry()
	{
		base.gameObject.SetActive(true);
		UIUtil.SetActive(m_iconObj, false);
		UIUtil.SetActive(m_noEntryLabel, true);
		if (m_rankLabel != null)
		{
			m_rankLabel.text = "-";
		}
	}

	public void SetBorderNameLabel(string name)
	{
		if (m_borderNameLabel != null)
		{
			m_borderNameLabel.text = name;
		}
	}

	public void SetBorderRankNumLabel(int rank)
	{
		if (m_borderRankNumLabel != null)
		{
			m_borderRankNumLabel.text = rank.ToString("n0");
		}
	}

	/// <summary>
	/// Shows only the border's line (the border is the first place itself).
	/// </summary>
	public void ShowOnlyLineObj()
	{
		UIUtil.SetActive(m_iconObj, false);
		UIUtil.SetActive(m_lineObj, true);
	}
}

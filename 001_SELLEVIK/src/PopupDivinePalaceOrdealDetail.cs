using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The trials (trophies) of the divine palace's boss monsters, one monster at a time: the monster,
/// its won/all trophy count and one ListPartDivinePalaceTrophy row a trophy. Opened with a series
/// ("SeriesData", paged through its monsters, starting at "GoToMonster") or one monster
/// ("MonsterId"); "UseTab" marks the difficulty whose boss it is. In the RESULT layout (after a
/// stage clear) the trophies just won play their reveal one after another before it can close.
/// </summary>
public class PopupDivinePalaceOrdealDetail : UIWindow
{
	public enum Layout
	{
		DEFAULT = 0,
		RESULT,
	}

	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UITexture m_monsterTexture;
	[SerializeField]
	private UILabel m_monsterNameLabel;
	[SerializeField]
	private UILabel m_trophyCountLabel;
	[SerializeField]
	private Transform m_trophyRoot;
	[SerializeField]
	private UIPanel m_scrollPanel;
	[SerializeField]
	private GameObject m_prevButton;
	[SerializeField]
	private GameObject m_nextButton;
	[SerializeField]
	private GameObject m_closeButton;
	/// <summary>
	/// One tab a difficulty, from NORMAL (index 0).
	/// </summary>
	[SerializeField]
	private GameObject[] m_difficultyTabs;

	private Layout m_layout = Layout.DEFAULT;
	private List<int> m_monsterIds = new List<int>();
	private int m_index;
	private List<ListPartDivinePalaceTrophy> m_rows = new List<ListPartDivinePalaceTrophy>();
	private List<EventCompletionMonsterTrophyItem> m_rowTrophies = new List<EventCompletionMonsterTrophyItem>();
	private bool m_isAnimating;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		SetPanelDepthByParent(m_scrollPanel, 1);

		m_layout = UIUtil.GetData<Layout>(m_data, "Layout", Layout.DEFAULT);
		EventCompletionSeriesItem series = UIUtil.GetData<EventCompletionSeriesItem>(m_data, "SeriesData", null);
		int monsterId = UIUtil.GetData<int>(m_data, "MonsterId", 0);
		int goToMonster = UIUtil.GetData<int>(m_data, "GoToMonster", monsterId);

		m_monsterIds.Clear();
		if (series != null && series.MonsterIds != null)
		{
			m_monsterIds.AddRange(series.MonsterIds);
		}
		if (monsterId > 0 && !m_monsterIds.Contains(monsterId))
		{
			m_monsterIds.Add(monsterId);
		}
		m_index = Mathf.Max(0, m_monsterIds.IndexOf(goToMonster));

		UIUtil.SetText(m_titleLabel, series != null ? series.Description : string.Empty);

		// The difficulty tab is shown only when the opener names one.
		int tab = m_data != null && m_data.ContainsKey("UseTab") ? (int)UIUtil.GetData<WorldEventDifficultyInfo.DIFFICULTY>(m_data, "UseTab", WorldEventDifficultyInfo.DIFFICULTY.NORMAL) : 0;
		if (m_difficultyTabs != null)
		{
			for (int i = 0; i < m_difficultyTabs.Length; i++)
			{
				UIUtil.SetActive(m_difficultyTabs[i], tab == i + 1);
			}
		}

		ShowMonster();

		if (m_layout == Layout.RESULT)
		{
			StartCoroutine(PlayNewTrophies());
		}
	}

	private void ShowMonster()
	{
		foreach (ListPartDivinePalaceTrophy row in m_rows)
		{
			if (row != null)
			{
				Destroy(row.gameObject);
			}
		}
		m_rows.Clear();
		m_rowTrophies.Clear();

		bool hasPages = m_layout == Layout.DEFAULT && m_monsterIds.Count > 1;
		UIUtil.SetActive(m_prevButton, hasPages);
		UIUtil.SetActive(m_nextButton, hasPages);

		if (m_monsterIds.Count == 0)
		{
			UIUtil.SetText(m_monsterNameLabel, string.Empty);
			UIUtil.SetText(m_trophyCountLabel, string.Empty);
			return;
		}

		int monsterId = m_monsterIds[m_index];
		monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData(monsterId);
		UIUtil.SetText(m_monsterNameLabel, monsterData != null ? monsterData.MonsterName : string.Empty);
		if (m_monsterTexture != null)
		{
			MonsterManager.SetMonsterTexture(monsterId, m_monsterTexture);
		}

		EventCompletionMonsterItem item = masterDataManager.Instance.userCompletionData.GetMonsterData().GetMonsterItemData(monsterId);
		string countFormat = UIManager.LocalizeKey("BROTHER_CALL_LIST_ATTENTION_NUMS", "{0}/{1}");
		UIUtil.SetText(m_trophyCountLabel, item != null ? string.Format(countFormat, item.CurrentTrophies, item.MaxTrophies) : string.Format(countFormat, 0, 0));
		if (item == null || m_trophyRoot == null)
		{
			return;
		}

		// Rows are stacked downward, each one its own height below the previous.
		float y = 0f;
		foreach (EventCompletionMonsterTrophyItem trophy in item.TrophyList)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("TrophyData", trophy);
			param.Add("isResult", m_layout == Layout.RESULT);
			ListPartDivinePalaceTrophy row = UIManager.LoadCommonWidget("ListPartDivinePalaceTrophy", param, m_trophyRoot) as ListPartDivinePalaceTrophy;
			if (row == null)
			{
				continue;
			}
			row.transform.localPosition = new Vector3(0f, y, 0f);
			UIWidget rowWidget = row.GetComponent<UIWidget>();
			y -= rowWidget != null ? rowWidget.height : 0;
			m_rows.Add(row);
			m_rowTrophies.Add(trophy);
		}
	}

	/// <summary>
	/// RESULT layout: each trophy the last play won (NEW) plays its reveal in turn; closing waits.
	/// </summary>
	private IEnumerator PlayNewTrophies()
	{
		m_isAnimating = true;
		UIUtil.SetActive(m_closeButton, false);
		yield return new WaitForEndOfFrame();

		for (int i = 0; i < m_rows.Count; i++)
		{
			if (m_rowTrophies[i].Status != EventCompletionMonsterTrophyItem.TrophyStatus.NEW)
			{
				continue;
			}
			bool isEnd = false;
			m_rows[i].PlayAnimation(() => { isEnd = true; });
			while (!isEnd)
			{
				yield return new WaitForEndOfFrame();
			}
		}

		m_isAnimating = false;
		UIUtil.SetActive(m_closeButton, true);
	}

	public void OnTapPrev()
	{
		if (m_isAnimating || m_monsterIds.Count <= 1)
		{
			return;
		}
		m_index = (m_index + m_monsterIds.Count - 1) % m_monsterIds.Count;
		ShowMonster();
	}

	public void OnTapNext()
	{
		if (m_isAnimating || m_monsterIds.Count <= 1)
		{
			return;
		}
		m_index = (m_index + 1) % m_monsterIds.Count;
		ShowMonster();
	}

	public void OnTapClose()
	{
		if (m_isAnimating)
		{
			return;
		}
		Hide();
	}

	public override void OnBack()
	{
		OnTapClose();
	}
}

/*
 * Lists a championship group's ranking from ranking data already cached, merging the top entries
 * with the player's own entry, and can refresh it on demand. Initialize builds the list straight
 * from the cache without sending a request. OnTapReload asks for the group's TOPRANK_PLUS_SELF
 * view, and on success BuildList runs again. The lock set by the reload stops a second reload and
 * Hide from acting until either callback clears it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ranking of a championship group (data["GroupId"]): a row (ListPartChampionshipRankng) a
/// ranked player, the top of the ranking and the player's own place, from the ranking the game
/// has; with data["SetReloadButton"] the reload button asks the ranking again.
/// </summary>
public class ModalChampionshipRanking : UIWindow
{
	private const string ROW_WIDGET = "ListPartChampionshipRankng";

	[SerializeField] private UITable m_table;
	[SerializeField] private GameObject m_reloadButton;
	[SerializeField] private GameObject m_noRankingObj;

	private string m_groupId;
	private List<GameObject> m_rows = new List<GameObject>();
	private bool m_isLock;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_groupId = UIUtil.GetData<string>(data, "GroupId", string.Empty);
		UIUtil.SetActive(m_reloadButton, UIUtil.GetData<bool>(data, "SetReloadButton", false));
		this.BuildList();
	}

	public void OnTapReload()
	{
		if (m_isLock)
		{
			return;
		}
		m_isLock = true;
		RankingManager.Instance.SetupRequestData(0, RankingManager.EVENT_TYPE_CHAMPIONSHIP, null, (int)RankingManager.ViewType.TOPRANK_PLUS_SELF, 10, 1, 5, 5, m_groupId);
		APIAccessParameter param = new APIAccessParameter();
		param.m_RankingRequestData = RankingManager.Instance.RequestData;
		APIAgent.Instance.Access(APIAccessId.ID.API_RANKING_LIST, this, "ReloadSuccess", "ReloadFail", param);
	}

	private void ReloadSuccess()
	{
		m_isLock = false;
		this.BuildList();
	}

	private void ReloadFail()
	{
		// A failed reload leaves the rows already shown in place.
		m_isLock = false;
	}

	public override void Hide()
	{
		if (m_isLock)
		{
			return;
		}
		base.Hide();
	}

	private void BuildList()
	{
		// Rows from an earlier build are tracked in m_rows so that a reload can remove them before
		// adding new ones.
		foreach (GameObject row in m_rows)
		{
			Object.Destroy(row);
		}
		m_rows.Clear();
		List<ChampionshipRankingData> records = new List<ChampionshipRankingData>();
		foreach (int view in new int[] { (int)RankingManager.ViewType.TOPRANK, (int)RankingManager.ViewType.SELFRANK })
		{
			ChampionshipRankingInfo info = RankingManager.Instance.GetChampionShipRankinginfo(m_groupId, view);
			if (info == null)
			{
				continue;
			}
			foreach (ChampionshipRankingData record in info.rankingList)
			{
				// An entry with the same rank and user as one already added is skipped: if the
				// player is rank 7 in the top list, the rank 7 entry from the self list adds
				// nothing.
				if (!records.Exists(r => r.rank == record.rank && r.userId == record.userId))
				{
					records.Add(record);
				}
			}
		}
		// Sorting by rank puts the self entry at its position; for example, a self entry at rank
		// 25 lands after ranks 1 to 10.
		records.Sort((a, b) => a.rank.CompareTo(b.rank));
		UIUtil.SetActive(m_noRankingObj, records.Count == 0);
		Transform parent = (m_table != null) ? m_table.transform : base.transform;
		for (int i = 0; i < records.Count; i++)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("RankData", records[i]);
			param.Add("ModalChampionshipRanking", this);
			UIBase row = UIManager.LoadCommonWidget(ROW_WIDGET, param, parent);
			if (row != null)
			{
				row.name = i.ToString("D8");
				m_rows.Add(row.gameObject);
			}
		}
		if (m_table != null)
		{
			m_table.Reposition();
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The championship confirm screen's rank change: the player's row (ListPartChampionshipRankng of
/// data["RankingInfo"]'s player) slides out where it stood (data["LastRank"]) and in at its new
/// place, under the rows around it; when every row's slide has ended (StateAnimationEnd),
/// data["Callback"] runs.
/// </summary>
public class WidgetChampionshipRankingAnimation : UICommonWidget
{
	private const string ROW_WIDGET = "ListPartChampionshipRankng";

	[SerializeField] private Transform m_rowRoot;

	private List<ListPartChampionshipRankng> m_rows = new List<ListPartChampionshipRankng>();
	private Action m_callback;
	private int m_waiting;
	private bool m_done;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		ChampionshipRankingInfo info = UIUtil.GetData<ChampionshipRankingInfo>(data, "RankingInfo", null);
		int lastRank = UIUtil.GetData<int>(data, "LastRank", 0);
		m_callback = UIUtil.GetData<Action>(data, "Callback", null);
		Transform root = (m_rowRoot != null) ? m_rowRoot : base.transform;

		List<ChampionshipRankingData> records = new List<ChampionshipRankingData>();
		if (info != null)
		{
			foreach (ChampionshipRankingData record in new ChampionshipRankingData[] { info.topPlayerData, info.secondUserPlayerData, info.userPlayerData })
			{
				if (record != null && !records.Contains(record))
				{
					records.Add(record);
				}
			}
		}
		foreach (ChampionshipRankingData record in records)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("RankData", record);
			param.Add("WidgetChampionshipRankingAnimation", this);
			ListPartChampionshipRankng row = UIManager.LoadCommonWidget(ROW_WIDGET, param, root) as ListPartChampionshipRankng;
			if (row != null)
			{
				m_rows.Add(row);
			}
		}
		base.StartCoroutine(this.Play(info, lastRank));
	}

	/// <summary>
	/// A row's slide has ended.
	/// </summary>
	public void StateAnimationEnd()
	{
		m_waiting--;
		if (m_waiting <= 0)
		{
			this.Finish();
		}
	}

	public void DestroyAnimationWidget()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private IEnumerator Play(ChampionshipRankingInfo info, int lastRank)
	{
		yield return null;
		ListPartChampionshipRankng self = m_rows.Find(row => row != null && row.IsSelf());
		bool moved = self != null && info != null && info.userPlayerData != null && lastRank > 0 && lastRank != info.userPlayerData.rank;
		if (!moved)
		{
			this.Finish();
			yield break;
		}
		// The player's row slides out of its old place and in at the new one.
		m_waiting = 2;
		self.SetSlidePosition(info.userPlayerData.rank < lastRank);
		self.PlayAnimationSlideOut(true);
		while (m_waiting > 1)
		{
			yield return null;
		}
		self.SetSlidePositionAnimation(info.userPlayerData.rank < lastRank);
		self.PlayAnimationSlideIn(true);
	}

	private void Finish()
	{
		if (m_done)
		{
			return;
		}
		m_done = true;
		if (m_callback != null)
		{
			m_callback();
		}
	}
}

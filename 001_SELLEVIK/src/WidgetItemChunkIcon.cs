/*
 * Shows a monster's icon with how many of its piece kinds the player owns over its piece count.
 * Setup runs on Initialize and again on each data update, and it reads m_data each time. A tap
 * opens WindowDropItem for that monster.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list icon of a monster whose pieces can be collected; a tap shows the monster's pieces.
/// </summary>
public class WidgetItemChunkIcon : DRVColumn
{
	[SerializeField]
	private UITexture m_icon;
	[SerializeField]
	private UILabel m_countLabel;

	private int m_monsterId;
	private UIWindow m_parentWindow;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		Setup();
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
		Setup();
	}

	private void Setup()
	{
		m_monsterId = UIUtil.GetData<int>(m_data, "monsterId", 0);
		m_parentWindow = UIUtil.GetData<UIWindow>(m_data, "ParentWindow", null);
		MonsterManager.SetMonsterIconTexture(m_monsterId, m_icon);
		int owned = 0;
		// This counts entries with num above 0, not their total. Entries of 3, 0 and 1 give an
		// owned count of 2.
		if (masterDataManager.Instance.userMonster.monsterChunkDataList.ContainsKey(m_monsterId))
		{
			foreach (var chunk in masterDataManager.Instance.userMonster.monsterChunkDataList[m_monsterId])
			{
				if (chunk.num > 0)
				{
					owned++;
				}
			}
		}
		UIUtil.SetText(m_countLabel, owned + "/" + MasterDataAssets.getMonsterChunkCount(m_monsterId));
	}

	public override void OnTap()
	{
		// Taps are ignored while the parent window is animating.
		if (m_parentWindow != null && m_parentWindow.IsAnimationPlaying())
		{
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("monsterId", m_monsterId);
		UIManager.ShowModal("WindowDropItem", data);
	}
}

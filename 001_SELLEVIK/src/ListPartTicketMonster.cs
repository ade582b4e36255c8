using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One monster a ticket product can be exchanged for, in the shop's product details: the
/// monster's icon and name ("MonsterId").
/// </summary>
public class ListPartTicketMonster : UIBase
{
	[SerializeField]
	private UITexture m_monsterIcon;
	[SerializeField]
	private UILabel m_nameLabel;

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
		base.OnUpdateData(data, callback);
		int monsterId = UIUtil.GetData<int>(data, "MonsterId", 0);
		MonsterManager.SetMonsterIconTexture(monsterId, m_monsterIcon);
		monsterMasterData master = masterDataManager.Instance.getMonsterMasterData(monsterId);
		m_nameLabel.text = master != null ? master.MonsterName : string.Empty;
	}
}

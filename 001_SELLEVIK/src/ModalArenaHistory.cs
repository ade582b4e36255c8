using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The arena's battle history (the arena confirmation's history button): the player's past arena
/// battles as the server lists them (ARENA_USER_BATTLE_HISTORY), one WidgetPvPHistory row each,
/// whose tap shows that opponent's party.
/// </summary>
public class ModalArenaHistory : UIWindow
{
	[SerializeField] private Transform m_listRoot;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		APIAgent.Instance.Access(APIAccessId.ID.ARENA_USER_BATTLE_HISTORY, this, "HistorySuccess", "HistoryFail", new APIAccessParameter());
	}

	private void HistorySuccess()
	{
		foreach (PvPHistory history in PvPSystem.Instance.PvPHistoryList)
		{
			Dictionary<string, object> row = new Dictionary<string, object>();
			row.Add("HistoryData", history);
			UIManager.LoadCommonWidget("WidgetPvPHistory", row, m_listRoot);
		}
	}

	private void HistoryFail()
	{
		Hide();
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Confirms the solo tower's battle (ScreenSoloTower.OnQuestStart): the life it takes, and the
/// start of its stage with the last used party.
/// </summary>
public class PopupSoloTowerConfirm : UIWindow
{
	[SerializeField] private UILabel m_staminaLabel;	// 消費ライフ

	private SoloTowerInfo m_soloTowerInfo;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_soloTowerInfo = UIUtil.GetData<SoloTowerInfo>(data, "SoloTowerInfo", null);
		if (m_soloTowerInfo != null)
		{
			UIUtil.SetText(m_staminaLabel, m_soloTowerInfo.needStamina.ToString());
		}
	}

	/// <summary>
	/// バトル開始
	/// </summary>
	public void OnQuestStart()
	{
		if (m_soloTowerInfo == null || QuestManager.Instance.IsWaitingResponse)
		{
			return;
		}
		QuestManager.Instance.DungeonID = m_soloTowerInfo.worldStageId;
		QuestManager.Instance.QuestStartWithCB(QuestStartSuccess, null);
	}

	private void QuestStartSuccess()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("transitionType", UITransitionComponent.TRANSITION_TYPE.SOLO_BATTLE);
		dict.Add("minWaitTime", masterDataManager.Instance.BATTLE_LOAD_WAIT_TIME);
		UIManager.ChangeScreen("ScreenBattle", dict, "FadeImage");
		Hide();
	}
}

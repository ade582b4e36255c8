using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Confirms the battle of a special stage: a stage of the underground (its row's "addStageInfo",
/// on the window's confirmation background) or a monster's rebirth stage ("MonsterMaster"), and
/// starts it with the last used party.
/// </summary>
public class PopupRebirthQuestConfirm : UIWindow
{
	[SerializeField] private UILabel m_stageNameLabel;	// ステージ名
	[SerializeField] private UITexture m_background;		// 背景

	private int m_stageId;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		AdditionalWorldStageInfo stageInfo = UIUtil.GetData<AdditionalWorldStageInfo>(data, "addStageInfo", null);
		monsterMasterData monster = UIUtil.GetData<monsterMasterData>(data, "MonsterMaster", null);
		m_stageId = stageInfo != null ? stageInfo.WorldStageId : (monster != null ? monster.RebirthStageId : 0);
		WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData(m_stageId);
		UIUtil.SetText(m_stageNameLabel, stage != null ? stage.Name : string.Empty);
		Texture background = UIUtil.GetData<Texture>(data, "confirmBg", null);
		if (background != null && m_background != null)
		{
			m_background.mainTexture = background;
		}
	}

	/// <summary>
	/// バトル開始
	/// </summary>
	public void OnQuestStart()
	{
		if (m_stageId <= 0 || QuestManager.Instance.IsWaitingResponse)
		{
			return;
		}
		QuestManager.Instance.DungeonID = m_stageId;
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

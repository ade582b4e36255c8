/*
 * Shows a multiplayer guest confirmation window. Its title and description depend on whether the
 * guest's unit is dead and whether the host requested retirement. It also shows the stage's life
 * cost, current and maximum life with a progress bar, and, during a life-cost-down campaign, a
 * discount message. OK records "Response" in the return data before hiding; Back only plays a
 * sound and hides. Hide, while LockClose is set, passes the return data to the callback and keeps
 * the window open.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ModalMultiContinueSingleConfirm : UIWindow {
	
	/// <summary>
	/// 閉じる処理ロック
	/// </summary>
    private bool LockClose;
	public UIProgressBar m_progressBar;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb){
		base.Initialize(data, cb);
        // Reset on each Initialize so a lock from an earlier use does not carry over.
        LockClose = false;

		// パラメータ取得
		int    stageId        = 0;
		bool   unitDead       = false;
		
		if (m_data.ContainsKey("stageId"))
		{
			stageId        = (int)m_data["stageId"];
		}
		if (m_data.ContainsKey("unitDead"))
		{
			unitDead       = (bool)m_data["unitDead"];
		}

		// The two costs differ only in the last flag; the label shows consume_normal.
		int consume_normal   = DataAgent.Instance.GetConsumeLife(stageId, true, false);
		int consume_campaign = DataAgent.Instance.GetConsumeLife(stageId, true, true);
		string i_Life = consume_normal.ToString();
		string msg = string.Empty;
		string subMsg = string.Empty;

		//最大スタミナ取得
		int maxLife   = DataAgent.Instance.MaxLife;

		//現在持っているスタミナ取得
		int Life      = DataAgent.Instance.Life;

		if (unitDead)
		{
            // The host-retire title takes priority; the description key depends only on unitDead.
            if (MultiplayerSystem.Game.IsHostRequestRetire) 
            {
                msg = UIManager.LocalizeKey("GUEST_SINGLE_CHECK_HOST_RETIRE");
            }
            else 
            {
                msg = UIManager.LocalizeTitleKey("GUEST_SIGNLE_CHECK_CONTINUE");
            }
            subMsg = UIManager.LocalizeKey("GUEST_SIGNLE_CHECK_CONTINUE");
		}
		else
		{
            if (MultiplayerSystem.Game.IsHostRequestRetire) 
            {
                msg = UIManager.LocalizeKey("GUEST_SINGLE_CHECK_HOST_RETIRE");
            }
            else 
            {
                msg = UIManager.LocalizeTitleKey("GUEST_SIGNLE_CHECK_NEW");
            }
			subMsg = UIManager.LocalizeKey("GUEST_SIGNLE_CHECK_NEW");
		}

		// Each label is found by path and skipped when absent, so prefab variants missing a part
		// still initialize.
		if(transform.Find("Wrap/title") != null)
		{
			UILabel label_title_name = transform.Find("Wrap/title").GetComponent<UILabel>();
			label_title_name.text = msg;
		}

		if(transform.Find("Wrap/desc") != null)
		{
			UILabel label_desc = transform.Find("Wrap/desc").GetComponent<UILabel>();
			label_desc.text = subMsg;
		}

		// スタミナの表示
		if(transform.Find("Wrap/LifeStock/Label") != null) {
			UILabel lifeLabel = transform.Find("Wrap/LifeStock/Label").GetComponent<UILabel>();
			lifeLabel.text = UIManager.LocalizeKey("LIFE_TITLE");
		}
		if(transform.Find("Wrap/Life/LifeNum") != null) {
			UILabel lifeNum = transform.Find("Wrap/Life/LifeNum").GetComponent<UILabel>();
			lifeNum.text = i_Life;
		}
		if(transform.Find("Wrap/LifeStock/LifeMaxNum") != null) {
			UILabel lifeMaxNum = transform.Find("Wrap/LifeStock/LifeMaxNum").GetComponent<UILabel>();
			lifeMaxNum.text = maxLife.ToString();
		}
		if(transform.Find("Wrap/LifeStock/LifeNum") != null) {
			UILabel lifeNum = transform.Find("Wrap/LifeStock/LifeNum").GetComponent<UILabel>();
			lifeNum.text = Life.ToString();
		}
		if(transform.FindChild("Wrap/LifeStock/LifeProgress") != null) {
			m_progressBar = transform.FindChild("Wrap/LifeStock/LifeProgress").GetComponent<UIProgressBar>();
			// The bar fill is Life/maxLife, for example 30 of 120 gives 0.25. Float division means
			// a maxLife of 0 throws no exception.
			m_progressBar.value = (float)Life/(float)maxLife;
		}
		if(transform.FindChild("Wrap/LifeDiscountLabel_multi") != null)
		{
			CampaignListItem campaign = masterDataManager.Instance.userEtcData.GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.LIFE_COST_DOWN_CAMPAIGN);
			// The discount text and "campaignlifeConsumption" are set only when a campaign of that
			// type exists and consume_normal is below consume_campaign.
			if (campaign != null && consume_normal < consume_campaign)
			{
				AddToReturnData("campaignlifeConsumption", consume_normal);
				transform.FindChild("Wrap/LifeDiscountLabel_multi").GetComponent<UILabel>().text = campaign.GetSetting("detailMsg");
			}
		}
	}

	/// <summary>
	/// 閉じる処理
	/// </summary>
    public override void Hide()
    {
        //APIアクセス中ならそのまま処理をする
        //不具合対策、アクセス中に解散すると戻る基地中断するなどのトラブルが発生する
        //中断されると即切断が起きて、メッセージが表示されないことがあった
        if (LockClose)
        {
            // While locked, the callback receives the current return data, but base.Hide is
            // skipped, so the window stays open.
            if (m_callback != null)
            {
                m_callback(m_returnData);
            }
            return;
        }

        base.Hide();
    }

	public void OkButton(string success){
		// Added before Hide so the callback, run through Hide, sees it.
		AddToReturnData("Response", "success");
		Debug.Log("success is pushed");
		GameSoundManager.Instance.playSE ( GameSoundManager._SOUND_SE._SOUND_SE_OK , false,false,3);
		Hide();
	}

	public void BackButton(string failed){
		// No "Response" entry is added, so a receiver can tell Back from OK by its absence.
		GameSoundManager.Instance.playSE ( GameSoundManager._SOUND_SE._SOUND_SE_CANCEL , false,false,3);
		Hide();
	}

}

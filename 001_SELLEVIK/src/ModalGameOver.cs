/*
 * Shows the game-over window: the run's mana and experience, the stage and area names, the
 * continue cost in crystals beside the player's current star-piece count, and an optional awaken
 * notice. The choice goes back as ButtonIndex 0 for continue and 1 for retire. OnBack is
 * overridden with an empty body, so the back key neither closes the window nor picks an answer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ModalGameOver : UIWindow
{
	// アタッチ (FIlter) ================================
	[SerializeField]
	private UILabel comStageName;

	[SerializeField]
	private UILabel comWorldName;

	[SerializeField]
	private UILabel comMana;

	[SerializeField]
	private UILabel comExp;

	[SerializeField]
	private UILabel comNeedCrystal;

	[SerializeField]
	private UILabel comCrystalNumBefore;

	[SerializeField]
	private UILabel m_awakenNoticeLabel;

    /** 初期化 */
    private void Awake()
    {
    }

    /**
    */
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {	
        //元になるデータを保存
        base.Initialize(data, cb);

		//パラメータ取得
		int mana = (int)data["mana"];
		// "mana", "exp" and "stageid" are required and cast directly, so a missing key or a
		// non-int value throws. "awaken" is optional and stays false when absent.
		int exp = (int)data["exp"];
		int stageid = (int)data["stageid"];

		bool awaken = false;
		if(data != null) {
			if(data.ContainsKey("awaken")) {
				awaken = (bool)data["awaken"];
			}
		}

		// 自起動／新規移行覚醒メッセージ表示
		if(m_awakenNoticeLabel != null) {
			// The notice label is optional; when it is not assigned, the awaken flag is simply
			// ignored.
			m_awakenNoticeLabel.gameObject.SetActive(awaken);
		}

		// "#,##0" groups thousands and still prints 0 for zero. For example, 12345 shows as
		// "12,345" under a comma-separator culture.
		comMana.text = string.Format("{0:#,##0}", mana);
		comExp.text = string.Format("{0:#,##0}", exp);

		WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData(stageid);
		// The area is looked up only when the stage exists, and each label is cleared when its
		// lookup gives null.
		WorldAreaTable.WorldAreaData worldArea = stage != null ? MasterDataAssets.GetWorldArea(stage.WorldAreaID) : null;
		if(stage != null) {
			comStageName.text = stage.Name;
		} else {
			comStageName.text = string.Empty;
		}
		if(worldArea != null) {
			comWorldName.text = worldArea.Name;
		} else {
			comWorldName.text = string.Empty;
		}

		int beforeStarPiece = masterDataManager.Instance.userDataInfo.StarPiece;
		// The continue cost comes from DataAgent, while the balance shown next to it is the user's
		// star-piece count.
		int continueCost = DataAgent.Instance.ConsumeCrystals;
		comNeedCrystal.text = string.Format("{0:#,##0}", continueCost);
		comCrystalNumBefore.text = string.Format("{0:#,##0}", beforeStarPiece);
    }

	public void ContinueButtonPressed(){
		m_returnData.Clear();
		AddToReturnData("ButtonIndex", 0);
		Hide();
	}

	public void RetireButtonPressed(){
		m_returnData.Clear();
		AddToReturnData("ButtonIndex", 1);
		Hide();
	}

    /** 後ろでバックキー押した時の処理 */
    public override void OnBack()
    {
    }
}

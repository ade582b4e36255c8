/*
 * Runs the in-battle option window. It shows the stage and area names, the stage's challenge
 * status, an optional gimmick-hint banner, and BGM/SE volume sliders backed by saved client data.
 * Awake finds the labels and sliders by child path under "Wrap". Initialize then fills them,
 * taking the names straight from the data in mode 3 and from master data in other modes. The
 * result goes back under the return key "ButtonIndex": 0 after the player confirms retiring, and 1
 * on close or back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ModalGameOption : UIWindow
{
	/// <summary>
	/// These four are found in Awake by path rather than serialized. A renamed child under "Wrap"
	/// makes Awake fail with a null reference.
	/// </summary>
	private UILabel comStageName;
	private UILabel comWorldName;
	private UISlider comBGMSlider;
	private UISlider comSESlider;

	[SerializeField]
	private UISprite[] m_challengeStars;
	[SerializeField]
	private UILabel[] m_challengeStarLabels;
	[SerializeField]
	private GameObject m_challengeComplete;
	[SerializeField]
	private GameObject m_challengeRewardLabel;
	[SerializeField]
	private GameObject m_challengeRewardItem;
	[SerializeField]
	private GameObject[] m_challengeRewardItemDouble;
	[SerializeField]
	private GameObject m_gimmickHelpBanner;

	/// <summary>
	/// Set from the "mode" entry in Initialize. 3 switches the names and the retire dialog to the
	/// PvP variants. 1 enables the gimmick banner and the hint button.
	/// </summary>
	private int mode = 0;

	/// <summary>
	/// Key into the dungeon enemy skill table when the gimmick hint popup is opened.
	/// </summary>
	private int wave = 1;

	/// <summary>
	/// Stops a second retire confirmation from opening before the first one's callback has run.
	/// </summary>
	private bool isLock = false;

	private ModalRetireConfirmation retireWindow;

    /** 初期化 */
    private void Awake()
    {

		Transform area = transform.FindChild("Wrap");
		comStageName = area.FindChild("StageName/StageName").GetComponent<UILabel>();
		comWorldName = area.FindChild("StageName/WorldName").GetComponent<UILabel>();
		comSESlider  = area.FindChild("SE/SE_ON/SE_ON_Bg").GetComponent<UISlider>();
		comBGMSlider = area.FindChild("BGM/BGM_ON/BGM_ON_Bg").GetComponent<UISlider>();
		//チャレンジミッションは動的にEditを行う。

		retireWindow = null;
    }


    /**
    */
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {	
        //元になるデータを保存
        base.Initialize(data, cb);

		isLock = false;

		//パラメータ取得
		mode = UIUtil.GetData(data, "mode", 0); // 0:通常　1:冒険　3:PVP
		int stageid = UIUtil.GetData(data, "stageid", 0);
		string areaName = UIUtil.GetData(data, "areaName", string.Empty);
		string stageName = UIUtil.GetData(data, "stageName", string.Empty);
		wave = UIUtil.GetData(data, "wave", 0);

		//出力
		if(mode == 3) {
			comStageName.text = stageName;
			comWorldName.text = areaName;
		} else {
			WorldStageMasterData stage = null;
			WorldAreaTable.WorldAreaData worldArea = null;
			stage = masterDataManager.Instance.getWorldStageMasterData(stageid);
			if(stage != null) {
				worldArea = MasterDataAssets.GetWorldArea(stage.WorldAreaID);
				comStageName.text = stage.Name;
			} else {
				comStageName.text = string.Empty;
			}
			if(worldArea != null) {
				comWorldName.text = worldArea.Name;
			} else {
				comWorldName.text = string.Empty;
			}

			WorldChallengeTable.WorldChallengeData challengeData = MasterDataAssets.GetStageChallengeData(stageid);
			ModalChallenge.LoadChallenges(
				challengeData,
				stageid,
				this.m_challengeStars,
				this.m_challengeStarLabels,
				this.m_challengeComplete,
				this.m_challengeRewardLabel,
				this.m_challengeRewardItem,
				this.m_challengeRewardItemDouble
			);
		}
		// The banner shows only in mode 1 and only if the texture loads. In every other case it is
		// hidden explicitly, so a banner from an earlier use does not stay visible.
		if (mode == 1)
        {
			Texture adventureHintTexture = AssetManager.LoadGameObject(
				"Images/EventBanners/Bnr_gimmick_hint", 
				"Bnr_gimmick_hint", 
				typeof(Texture), false, false, false, false) as Texture;
			if (adventureHintTexture != null)
            {
				m_gimmickHelpBanner.GetComponent<UITexture>().mainTexture = adventureHintTexture;
				UIUtil.SetActive(m_gimmickHelpBanner, true);
			}
            else
            {
				UIUtil.SetActive(m_gimmickHelpBanner, false);
			}
		}
        else
        {
			UIUtil.SetActive(m_gimmickHelpBanner, false);
		}
		// Saved volumes are integers where 100 is the default maximum, scaled to the slider's 0–1
		// range. For example, a stored 75 becomes 0.75.
		comBGMSlider.value = ClientDataMgr.GetClientData(ClientDataMgr.DATA_ID.OPTION_BGM, 100) * 0.01f;
		comSESlider.value  = ClientDataMgr.GetClientData(ClientDataMgr.DATA_ID.OPTION_SE, 100) * 0.01f;
    }

	public void RetireButtonPressed(){
		if(isLock) return;
		isLock = true;

		string modal = "ModalRetireConfirmation";
		// For a normal PvP lobby, an extra coin message is added to or overwritten in this
		// window's own data, which is then handed to the confirmation.
		if(mode == 3) {
			modal = "ModalPvPRetireConfirmation";
			if(PvPSystem.LobbyInfo.LobbyType == PVP_LOBBY_TYPE.NORMAL) {
				if(m_data.ContainsKey("addMessage")) {
					m_data["addMessage"] = UIManager.LocalizeKey("PVP_RETIRECHECK_MESSAGE_COIN", "");
				} else {
					m_data.Add("addMessage", UIManager.LocalizeKey("PVP_RETIRECHECK_MESSAGE_COIN", ""));
				}
			}
		}
		retireWindow = (ModalRetireConfirmation)UIManager.ShowModal(modal, m_data, (_param) => {
			isLock = false;

			// Only ButtonIndex 0 from the confirmation closes this window, with ButtonIndex 0. A
			// missing key or any other answer just unlocks and leaves the options open.
			if(!_param.ContainsKey("ButtonIndex")) return;
			if( (int)_param["ButtonIndex"] == 0 ) {
				if(m_returnData != null) {
					m_returnData.Clear();
				}
				AddToReturnData("ButtonIndex", 0);
				Hide();
			}
		});
	}

	public void CloseButtonPressed(){
		m_returnData.Clear();
		AddToReturnData("ButtonIndex", 1);
		Hide();
	}

	public void GimmickHintButtonPressed()
    {
		// Works only in mode 1. If no skills are recorded for the current wave, the popup opens
		// with an empty parameter set.
		if(mode != 1) return;

		Dictionary<string, object> param = new Dictionary<string, object>();

		if(masterDataManager.Instance.battleData.battleInfo.DungeonEnemySkill != null && masterDataManager.Instance.battleData.battleInfo.DungeonEnemySkill.ContainsKey(this.wave)) {
			param.Add("EnemySkillList", masterDataManager.Instance.battleData.battleInfo.DungeonEnemySkill[this.wave]);
		}

		UIManager.ShowModal("PopupGimmickIcon", param, null);
	}

    /** 後ろでバックキー押した時の処理 */
    public override void OnBack()
    {
    	m_returnData.Clear();
		AddToReturnData("ButtonIndex", 1);
    	base.OnBack();
    }

	public void closeWindow()
	{
		// Hides an open retire confirmation first so it does not remain on screen, then closes the
		// same way the close button does.
		if(retireWindow != null){
			retireWindow.Hide();
		}
		CloseButtonPressed();
	}

	public void SetBGM() {
		// Converts back to 0–100 by truncation, so 0.756 saves as 75. All client data is saved,
		// then the sound manager reapplies the setting.
		float val = comBGMSlider.value;
		ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.OPTION_BGM, (int)(val * 100));
		ClientDataMgr.SaveAll();

		GameSoundManager.Instance.updateBGMSetting();
	}

	public void SetSE() {
		// Same round trip as SetBGM, for the sound-effect slider.
		float val = comSESlider.value;
		ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.OPTION_SE, (int)(val * 100));
		ClientDataMgr.SaveAll();

		GameSoundManager.Instance.updateSESetting();
	}
}

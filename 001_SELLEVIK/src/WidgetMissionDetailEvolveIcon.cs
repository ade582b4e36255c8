/*
 * Fills one mission-detail reward entry for an evolution material. Initialize reads the material
 * id, the optional select data and the parent references from the data dictionary. It then resets
 * the select controls in initUI, fills the texts and images in SetMonsterData, and shows the
 * select controls through SetSelectButton. Both tap handlers share the parent references, using
 * m_challengeWindow first and m_challengeWidget otherwise, and turn the parent's collider off
 * while a modal is open. Tapping the icon opens the monster information modal for the final
 * evolution of the material's monster. Tapping the select button opens the reward selection list
 * and reloads the parent's mission data when that list closes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mission details use only for evolve icon widget
/// </summary>
public class WidgetMissionDetailEvolveIcon : UICommonWidget {

    [SerializeField]
    private UITexture monsterImage;

    [SerializeField]
    private UITexture materialImage;

    [SerializeField]
    private UILabel skillName;

	[SerializeField]
	private UILabel skillDesc;

	[SerializeField]
	private GameObject[] rarityStars;


	[SerializeField]
	private UILabel materialTitle;

	[SerializeField]
	private UILabel evolveableLabel;

    [SerializeField]
    private UIButton selectButton;
    [SerializeField]
    private UILabel selectTextFirst;
    [SerializeField]
    private UILabel selectTextSecond;


    private int loadimageMonsterId;
    private int m_materialId;
    /// <summary>
    /// Marker object found by child path in initUI and cached here. It stays null when that child
    /// is absent, and each use checks for that.
    /// </summary>
    private GameObject GO_selectableReward;
    /// <summary>
    /// Null when the data has no SelectData entry of type MissionPrizeSelectData. In that case no
    /// select controls are shown, and the reward-select tap only logs an error.
    /// </summary>
    private MissionPrizeSelectData m_selectData;

    //親のPopup
    private PopupMissionChallenge m_challengeWindow;
    private WidgetMissionChallengeCollect m_challengeWidget;

    /// <summary>
    /// SelectButtonの表示非表示
    /// </summary>
    private void SetSelectButton()
    {
        // Only noticeViewType 1 and 2 change anything. Null select data, or any other value,
        // leaves the button and both texts hidden as initUI left them.
        if (m_selectData != null)
        {
            if (m_selectData.noticeViewType == 1)
            {
                //Normalタイプ
                SetItemSelectViewFirst();
            }
            else if (m_selectData.noticeViewType == 2)
            {
                //既に選択したもの
                SetItemSelectViewSecond();
            }
        }
    }

    /// <summary>
    /// ボタン押せるタイプ
    /// </summary>
    private void SetItemSelectViewFirst()
    {
        //テキストが入っていたら表示
        if (selectTextFirst != null)
        {
            // Turning the collider back on matters when the same widget was earlier set to view
            // type 2, which disables it.
            selectTextFirst.gameObject.SetActive(true);

            //ボックスコライダーをオン
            selectButton.GetComponent<BoxCollider>().enabled = true;
        }

        //ボタンがあったらオン
        if (selectButton != null)
        {
            selectButton.gameObject.SetActive(true);
        }

        //上のムシクイマーク
        if (GO_selectableReward != null)
        {
            GO_selectableReward.SetActive(true);
        }
    }

    /// <summary>
    /// 押せないタイプ
    /// </summary>
    private void SetItemSelectViewSecond()
    {
        //ボタンがあったらオン
        if (selectButton != null)
        {
            selectButton.gameObject.SetActive(true);
            // The button is shown but switched to the disabled state without a transition, and its
            // collider is turned off so it receives no taps.
            selectButton.SetState(UIButtonColor.State.Disabled, false);

            //ボックスコライダーをオフ
            selectButton.GetComponent<BoxCollider>().enabled = false;
        }

        if (selectTextSecond != null)
        {
            selectTextSecond.gameObject.SetActive(true);
        }

        if (GO_selectableReward != null)
        {
            // The selectable marker is hidden for an already chosen reward, unlike view type 1,
            // which shows it.
            GO_selectableReward.SetActive(false);
        }
    }

    private void initUI()
    {
        // The child lookup runs only until the marker is found; later calls reuse the cached
        // object.
        if (GO_selectableReward == null)
        {
            if (transform.FindChild("EvolveTexture/RewardText3") != null)
            {
                GO_selectableReward = transform.FindChild("EvolveTexture/RewardText3").gameObject;
            }
        }

        if (selectButton != null)
        {
            // The button and both texts start hidden on each Initialize, and SetSelectButton turns
            // on only what the view type needs. The marker's active state is not reset here.
            selectButton.gameObject.SetActive(false);
        }

        if (selectTextFirst != null)
        {
            selectTextFirst.gameObject.SetActive(false);
        }

        if (selectTextSecond != null)
        {
            selectTextSecond.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Data : MaterialId
    /// </summary>
    /// <param name="data"></param>
    /// <param name="cb"></param>
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
        base.Initialize(data, cb);

		UIUtil.LocalizeObject(gameObject);

        // MaterialId is required: a missing key throws from the dictionary indexer, and a non-int
        // value fails the cast.
        m_materialId = (int)data["MaterialId"];
        
        // Optional entries are type-checked with is, so a missing key or an object of another type
        // leaves the field null instead of throwing.
        if (data.ContainsKey("SelectData")
            && data["SelectData"] is MissionPrizeSelectData)
        {
            m_selectData = data["SelectData"] as MissionPrizeSelectData;
        }
        else
        {
            m_selectData = null;
        }

        if (data.ContainsKey("PopupMissionChallenge")
            && data["PopupMissionChallenge"] is PopupMissionChallenge)
        {
            m_challengeWindow = data["PopupMissionChallenge"] as PopupMissionChallenge;
        }
        else
        {
            m_challengeWindow = null;
        }

        if (data.ContainsKey("WidgetMissionChallengeCollect")
            && data["WidgetMissionChallengeCollect"] is WidgetMissionChallengeCollect)
        {
            m_challengeWidget = data["WidgetMissionChallengeCollect"] as WidgetMissionChallengeCollect;
        }
        else
        {
            m_challengeWidget = null;
        }

        // initUI must run before SetSelectButton, because it hides the controls that
        // SetSelectButton then turns back on.
        initUI();

	    // Set data
        SetMonsterData(m_materialId);

        //選択ボタンの表示非表示
        SetSelectButton();

		// The evolveable label is shown exactly when MonsterManager reports a monster that can
		// evolve with this material.
		evolveableLabel.gameObject.SetActive( MonsterManager.HasCanEvolveMonsterByMaterialId( m_materialId ) );
	}

    /// <summary>
    /// 進化後のモンスター
    /// </summary>
    public void OnTapShowEvoAfterMonster()
    {
        // Nothing happens when the material has no monster master data. Otherwise the modal shows
        // GetLastEvolutionMonsterId of the material's monster, not the material itself.
        monsterMasterData monsterMaterial = masterDataManager.Instance.getMaterialMonsterMasterData(m_materialId);
        if (monsterMaterial != null)
        {
            int showMonsterId = MonsterManager.GetLastEvolutionMonsterId(monsterMaterial.MonsterId);
            
            //タップしたらポップアップrとかwidgetのボックスコライダー切る
            if (m_challengeWindow != null)
            {
                // Only one parent collider is turned off, the window taking precedence over the
                // widget. The modal's close callback turns that same one back on, so the collider
                // stays off while the modal is open.
                m_challengeWindow.SetEnabledCollider(false);
            }
            else if (m_challengeWidget != null)
            {
                m_challengeWidget.SetEnabledCollider(false);
            }

			//物が変わったのでモンスターインフォに変更
			var modalParams = new Dictionary<string, object>();
			modalParams.Add("MonsterId", showMonsterId);
            modalParams.Add("auraOff", false);
			UIManager.ShowModal("ModalMonsterInformation", modalParams, (cb) =>
			{
                //こっちで戻すことでPopup開くときだけ戻せばとりあえずは完成
                if (m_challengeWindow != null)
                {
                    m_challengeWindow.SetEnabledCollider(true);
                }
                else if (m_challengeWidget != null)
                {
                    m_challengeWidget.SetEnabledCollider(true);
                }
			});
        }
    }



    private void SetMonsterData(int materialId)
    {
        // The material's monster master entry supplies EvolutionAfterID. The post-evolution
        // monster's entry supplies the rarity and skill, while the title comes from the evolution
        // material record.
        monsterMasterData monsterMaterial = masterDataManager.Instance.getMaterialMonsterMasterData(materialId);
        if (monsterMaterial != null)
        {
            int afterId = monsterMaterial.EvolutionAfterID;

            MaterialTable.MaterialData materialData = MasterDataAssets.GetEvolutionMaterialRecord(materialId);
            if (materialData != null)
            {
                this.materialTitle.text = materialData.Name;                
            }

            // Set parameter about monster.
            monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData(afterId);
            // The icon, stars and skill are set only when the post-evolution monster exists.
            // Otherwise they keep whatever the prefab or an earlier Initialize left.
            if (monsterData != null)
            {
                MonsterManager.SetEvolutionMaterialIconTexture(materialId, materialImage);

                // Set star rarity.
                for (int i = 0; i < rarityStars.Length; i++)
                {
                    // Stars with an index below Rare are shown: with five stars and Rare 3,
                    // indices 0 to 2 are on and indices 3 and 4 are off.
                    rarityStars[i].SetActive(i < monsterData.Rare);
                }

                // Get action skill
				actionSkillMasterData actionSkillData = masterDataManager.Instance.getActionSkillMasterData (monsterData.ActionSkillId);

                // set skill
                this.skillName.text = actionSkillData.SkillName;

				this.skillDesc.text = actionSkillData.SkillDescription;
            }
        }
    }

    /// <summary>
    /// Load monster downloable texture to specified texture.
    /// </summary>
    /// <param name="monsterId"></param>
    private void LoadMonsterImage(int monsterId)
    {
        string downloadableKey = "Images/QuestMonster/monster_" + monsterId.ToString("D4");
        if (AssetManager.IsImageExists(downloadableKey))
        {
            MonsterManager.SetMonsterTexture(monsterId, monsterImage);
        }
        else
        {
            // To serial call with 2 difference path.
            this.loadimageMonsterId = monsterId;
            List<int> naMonterIds = new List<int>();
            naMonterIds.Add(monsterId);
            APIAccessParameter accessParameter = new APIAccessParameter();
            accessParameter.m_naMonsterIdsForConsume = naMonterIds.ToArray();    // Convert all skill related to this monster.

            // To access assetbundle API.
            APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "Success", "Fail", accessParameter);
        }
    }

    private void Success()
    {
        if (monsterImage != null)
        {
            MonsterManager.SetMonsterTexture(loadimageMonsterId, monsterImage);
        }
    }

    private void Fail()
    {

    }

    /// <summary>
    /// リワードの選択
    /// </summary>
    public void OnTapRewardSelectButtonTapped()
    {
        // Without select data there is no mission to select for, so the tap is logged and ignored
        // before any collider is changed.
        if (m_selectData == null)
        {
            Debug.LogError("selectdata is null");
            return;
        }

        //タップしたらポップアップとかwidgetのボックスコライダー切る
        if (m_challengeWindow != null)
        {
            m_challengeWindow.SetEnabledCollider(false);
        }
        else if (m_challengeWidget != null)
        {
            m_challengeWidget.SetEnabledCollider(false);
        }

        //リワード選択
        var modalParams = new Dictionary<string, object>();
        // The selection list receives the mission id and event type taken from the select data.
        modalParams.Add("MissionId", m_selectData.missionId);
        modalParams.Add("EventType", m_selectData.eventType);
        UIManager.ShowModal("PopupMissionRewardSelectList", modalParams, (cb) =>
        {
            //親のポップアップのリロード
            if (m_challengeWindow != null)
            {
                // When the list closes, the parent reloads its mission data, with the window
                // preferred over the widget. If neither parent is set, only a warning is logged.
                m_challengeWindow.ReloadMissionData();
            }
            else if (m_challengeWidget != null)
            {
                m_challengeWidget.ReloadMissionData();
            }
            else
            {
                Debug.LogWarning("親のクラスがないからリロードできない");
            }
        });
    }
}

/*
 * Shows a monster reward in a mission detail: the current monster's name and image, plus stats,
 * rarity and skill taken from its evolved form when one exists. Initialize only stores the monster
 * id and the parent popup or widget. The labels and images are filled by SetMonsterData, which
 * caches the current entry in CRMMD and the evolved entry in AFMMD. Images that are missing
 * locally are requested through the parent's APIAccessMA with a callback, and the evolved image is
 * loaded only after the current one has been set. Tapping opens the monster information modal for
 * the final evolution while the parent's collider is off.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mission details use only for monster widget
/// </summary>
public class WidgetMissionDetailMonster : UICommonWidget {

	[SerializeField]
	private UITexture monsterImage;

    [SerializeField]
    private UITexture afterMonsterImage;

    [SerializeField]
    private UILabel monsterName;

    [SerializeField]
    private UILabel monsterHp;

    [SerializeField]
    private UILabel monsterAtk;

    [SerializeField]
    private UISprite skillIcon;

    [SerializeField]
    private UILabel skillIconText;

    [SerializeField]
    private UILabel skillName;

	[SerializeField]
	private UILabel skillDesc;

	[SerializeField]
	private GameObject[] rarityStars;

    private int m_monsterId;
    /// <summary>
    /// Master entry of the displayed monster; it is null until SetMonsterData finds it.
    /// </summary>
    private monsterMasterData CRMMD;
    /// <summary>
    /// Evolved entry, up to two evolution steps ahead, or null when the monster has no evolution.
    /// </summary>
    private monsterMasterData AFMMD;

    //親のPopup
    private PopupMissionChallenge m_challengeWindow;
    private WidgetMissionChallengeCollect m_challengeWidget;

    /// <summary>
    /// Data : monsterId
    /// </summary>
    /// <param name="data"></param>
    /// <param name="cb"></param>
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
        base.Initialize(data, cb);

		UIUtil.LocalizeObject(gameObject);

        // Both cached entries are cleared here, so only a later SetMonsterData call fills them.
        CRMMD = null;
        AFMMD = null;

        // MonsterId is required, and a missing key throws from the indexer. SetMonsterData may
        // later overwrite this value.
        m_monsterId = (int)data["MonsterId"];
        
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
	}

    /// <summary>
    /// モンスターデータクリック時に出すモールさん
    /// </summary>
    public void OnTapShowDetail()
    {
        // Uses m_monsterId, so the modal shows the final evolution of whichever monster Initialize
        // or SetMonsterData stored last. An unknown id makes the tap do nothing.
        monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData(m_monsterId);
        if (monsterData != null)
        {
            int showMonsterId = MonsterManager.GetLastEvolutionMonsterId(monsterData.MonsterId);

            //タップしたらポップアップrとかwidgetのボックスコライダー切る
            if (m_challengeWindow != null)
            {
                // Only one parent collider is turned off, the window first, and the close callback
                // re-enables that same one.
                m_challengeWindow.SetEnabledCollider(false);
            }
            else if (m_challengeWidget != null)
            {
                m_challengeWidget.SetEnabledCollider(false);
            }

			// 物が変わったのでモンスターインフォに変更
			var modalParams = new Dictionary<string, object>();

			modalParams.Add ("MonsterId", showMonsterId);
            modalParams.Add("auraOff", false);
			UIManager.ShowModal("ModalMonsterInformation", modalParams, ( cb ) =>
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

    public void SetMonsterData(int monsterId)
    {
        // An unknown id returns early and leaves m_monsterId and the labels unchanged, although
        // CRMMD is now null.
        CRMMD = masterDataManager.Instance.getMonsterMasterData(monsterId); // Current monster data
        if (CRMMD == null)
        {
            return;
        }
        m_monsterId = monsterId;
        int afterId = CRMMD.EvolutionAfterID;

        // AFMMD goes at most two steps down the evolution chain. With 10 evolving to 11 and 11 to
        // 12, AFMMD ends as 12; if 11 has no further evolution, it stays 11.
        AFMMD = masterDataManager.Instance.getMonsterMasterData(afterId);
        if (AFMMD != null)
        {
            // 進化後のモンスター、ちゃんとモンスターがいるかを検索しないといけない
            monsterMasterData AFMMDAF = masterDataManager.Instance.getMonsterMasterData(AFMMD.EvolutionAfterID);
            if (AFMMDAF != null)
            {
                AFMMD = AFMMDAF;
            }
        }

        if (CRMMD != null)
        {
            // Load and set monster image.
            LoadCRMonsterImage();

            // Stats, rarity and skill come from AFMMD when it is present and from CRMMD otherwise,
            // while the name set next always comes from CRMMD.
            monsterMasterData monsterData = AFMMD;

            if (monsterData == null)
            {
                monsterData = CRMMD;
            }

            monsterName.text = this.CRMMD.MonsterName;

            this.monsterHp.text = MonsterManager.GetMonsterMaxHp( monsterData.MonsterId).ToString();
            this.monsterAtk.text = MonsterManager.GetMonsterMaxAtk( monsterData.MonsterId).ToString();


			// Set star rarity.
			for ( int i = 0; i < rarityStars.Length; i++ )
			{
				// Star i is shown when i is below the Rare value of the chosen entry.
				rarityStars [ i ].SetActive( i < monsterData.Rare );
			}

			// Get action skill
            actionSkillMasterData actionSkillData = masterDataManager.Instance.getActionSkillMasterData(monsterData.ActionSkillId);
			MonsterManager.SetSkillIconTexture ( actionSkillData.SkillID, this.skillIcon, this.skillIconText );
			// set skill
			this.skillName.text = actionSkillData.SkillName;
			this.skillDesc.text = actionSkillData.SkillDescription;
        }
    }

    /// <summary>
    /// Load monster texture.
    /// </summary>
    private void SetCRMonsterImage()
    {
        // Because the evolved image is loaded only from here, its request is made only after the
        // current monster's texture has been set.
        MonsterManager.SetMonsterTexture(CRMMD.MonsterId, monsterImage);
        if (AFMMD != null)
        {
            // 進化後のモンスター画像ロード
            LoadAFMonsterImage();
        }
    }

    /// <summary>
    /// Load monster downloable texture to specified texture.
    /// </summary>
    private void LoadCRMonsterImage()
    {
        // Ids are zero-padded to four digits, so id 7 checks Images/QuestMonster/monster_0007.
        string downloadableKey = "Images/QuestMonster/monster_" + CRMMD.MonsterId.ToString("D4");
        if (AssetManager.IsImageExists(downloadableKey))
        {
            SetCRMonsterImage();
        }
        else
        {
            // 進化前であってもファイルは同じはず
            List<int> naMonterIds = new List<int>();
            naMonterIds.Add(CRMMD.MonsterId);
            APIAccessParameter accessParameter = new APIAccessParameter();
            accessParameter.m_naMonsterIdsForConsume = naMonterIds.ToArray();    // Convert all skill related to this monster.


            //反射物に変更したいのでAPIAgentでやるのではなくPopup、Widgetでやってあげる

            if (m_challengeWindow != null)
            {
                // The request goes through the parent, the window first, which runs
                // SetCRMonsterImage as its callback. With neither parent set, the image is not
                // requested at all.
                m_challengeWindow.SetCallbackMA(SetCRMonsterImage);
                m_challengeWindow.APIAccessMA(accessParameter);
            }
            else if (m_challengeWidget != null)
            {
                m_challengeWidget.SetCallbackMA(SetCRMonsterImage);
                m_challengeWidget.APIAccessMA(accessParameter);
            }
        }
    }

    /// <summary>
    /// Load monster texture.
    /// </summary>
    private void SetAFMonsterImage()
    {
        MonsterManager.SetMonsterTexture(AFMMD.MonsterId, afterMonsterImage);
    }

    /// <summary>
    /// Load monster downloable texture to specified texture.
    /// </summary>
    private void LoadAFMonsterImage()
    {
        // Uses the same key scheme as the current monster, for example id 12 gives monster_0012.
        // On a miss, the parent's request runs SetAFMonsterImage into afterMonsterImage.
        string downloadableKey = "Images/QuestMonster/monster_" + AFMMD.MonsterId.ToString("D4");
        if (AssetManager.IsImageExists(downloadableKey))
        {
            SetAFMonsterImage();
        }
        else
        {
            List<int> naMonterIds = new List<int>();
            naMonterIds.Add(AFMMD.MonsterId);
            APIAccessParameter accessParameter = new APIAccessParameter();
            accessParameter.m_naMonsterIdsForConsume = naMonterIds.ToArray();    // Convert all skill related to this monster.

            //反射物に変更したいのでAPIAgentでやるのではなくPopup、Widgetでやってあげる

            if (m_challengeWindow != null)
            {
                m_challengeWindow.SetCallbackMA(SetAFMonsterImage);
                m_challengeWindow.APIAccessMA(accessParameter);
            }
            else if (m_challengeWidget != null)
            {
                m_challengeWidget.SetCallbackMA(SetAFMonsterImage);
                m_challengeWidget.APIAccessMA(accessParameter);
            }
        }
    }
}

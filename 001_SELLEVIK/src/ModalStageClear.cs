/*
 * Runs the stage-clear result window. During Initialize, MakeResultInfo (or MakeTestResultInfo)
 * turns dungeonResultData into reward lists, per-slot gained EXP and EXP multipliers held in
 * m_info. ShowUI then draws the values from before the battle and sets mState to
 * MONSTER_ANIMATION_START. From there, Update moves a RESULT_STATE machine through the monster EXP
 * gauges, an optional awaken-bonus count, the player rank gauge and an artifact-slot modal, then
 * waits for a tap. Coroutines and iTween callbacks report back only through the shared flags
 * monsterAnimationFinished, playerAnimationFinished and mState. DialogTapped either skips the
 * running phase to its final values or, at TAP_WAITING, opens score screens that lead into
 * StartBonusItemAnimation's chain of reward modals, after which the window hides itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModalStageClear : UIWindow
{
    /// <summary>
    /// Length in seconds of the window after the monster phase starts in which a tap will not skip
    /// it if any slot gained EXP_BIG_RESULT or more. The same value sets how long the EXP bonus
    /// label stays up (2 - 0.1 = 1.9 s) and how long StartBonusItemAnimation waits first when a big
    /// EXP gain happened.
    /// </summary>
    private const float MONSTER_ANIMATION_SKIPPABLE_TIME = 2f;

    /// <summary>
    /// Update handles these states in order. Each *_START state does one action and moves on in the
    /// same frame. MONSTER_ANIMATION, MONSTER_KAKUSEI and PLAYER_RANK_ANIMATION poll a finished
    /// flag. PLAYER_ARTIFACT_SLOT_UP, TAP_WAITING and BONUS_ITEM_ANIMATION do nothing in Update, so
    /// only a modal callback, DialogTapped or a coroutine moves them on.
    /// </summary>
    private enum RESULT_STATE
    {
        NONE = 0,
        MONSTER_ANIMATION_START,
        MONSTER_ANIMATION,
        MONSTER_KAKUSEI_START,
        MONSTER_KAKUSEI,
        PLAYER_RANK_ANIMATION_START,
        PLAYER_RANK_ANIMATION,
        PLAYER_ARTIFACT_SLOT_UP_START,
        PLAYER_ARTIFACT_SLOT_UP,
        TAP_WAITING,
        BONUS_ITEM_ANIMATION_START,
        BONUS_ITEM_ANIMATION,
        ANIMATION_END,
        END
    }

    ///ギルドボタン押下時の該当するビュー
    public enum GUILD_VIEW_TYPE
    {
        /// <summary>
        /// ShowUI never picks UNKNOWN, and SetMultiPlayerTitleLabel has no case for it, so the
        /// title key stays empty for this value.
        /// </summary>
        UNKNOWN = 0,
        DEFAULT,    //!< 募集メンバー
        INVITE,     //!< ギルド勧誘可能
        JOIN,       //!< ギルド参加可能
    }

    /// <summary>
    /// Progress of one monster slot. NONE means its gauge tween has not started yet. RUNNING is set
    /// when PlayMonsterExpGaugeAnimation first runs for it. END is set when all its passes finish,
    /// or when the slot is empty or already at max level. DialogTapped uses this to choose between
    /// the drop animation and the jump-then-drop animation when it skips.
    /// </summary>
    private enum MONSTER_ANIMATION_STATE
    {
        NONE = 0,
        RUNNING,
        END
    }

    [SerializeField]
    private UnityEngine.GameObject m_bgNormal;
    [SerializeField]
    private UnityEngine.GameObject m_bgBonus;

    [SerializeField]
    private UnityEngine.GameObject m_bonusBanner;
    [SerializeField]
    private UnityEngine.GameObject m_cardPurchaseHolder;
    [SerializeField]
    private UnityEngine.GameObject m_cardNextTime;

    [SerializeField]
    private UnityEngine.GameObject m_borgIcon;
    [SerializeField]
    private UnityEngine.GameObject m_expCampaignIcon;

    [SerializeField]
    private UnityEngine.GameObject m_totalExpHolder;
    [SerializeField]
    private UILabel m_totalExpBonusLabel;
    [SerializeField]
    private UILabel[] m_campaignSubLabels;

    [SerializeField]
    private UILabel m_expText1;

    /// <summary>
    /// Shared completion flag for the monster phase. It is also reused for the awaken-bonus phase,
    /// which clears it at MONSTER_KAKUSEI_START. It is set by the end of the gauge chain, by the
    /// awaken interpolation callback, by SkipAwakenAnimation or by a tap. Update polls it each
    /// frame.
    /// </summary>
    private bool monsterAnimationFinished = false;
    /// <summary>
    /// Set when the player rank gauge finishes or is skipped. StartPlayerRankAnimation returns at
    /// once if it is already set.
    /// </summary>
    private bool playerAnimationFinished = false;

    /// <summary>
    /// Per-result data: stage names, member ids with their level and EXP before the battle, gained
    /// EXP per slot, and the boost multipliers worked out in MakeResultInfo. Almost every later
    /// step reads it.
    /// </summary>
    private StageResultInfoForUI m_info;

    private UILabel comStageName;
    private UILabel comWorldName;
    private UIProgressBar comPlayerExpGauge;
    private UILabel comPlayerRank;
    private UILabel comNeedExp;
    /// <summary>
    /// Each of these per-slot arrays has four entries indexed by party position 0 to 3. Awake fills
    /// them from the children box_QuestMonster0 to box_QuestMonster3.
    /// </summary>
    private UnityEngine.GameObject[] goMonsterBox = new UnityEngine.GameObject[4];
    private UITexture[] comMonsterIcons = new UITexture[4];
    private UISprite[] comMonsterBorders = new UISprite[4];
    private UISprite[] comMonsterAwakens = new UISprite[4];
    private UITexture[] comMonsterPics = new UITexture[4];
    private UIProgressBar[] comExpGauge = new UIProgressBar[4];
    private UILabel[] comMonsterLevel = new UILabel[4];
    private UILabel[] comMonsterLevelDiff = new UILabel[4];
    private UILabel[] comMonsterHP = new UILabel[4];
    private UILabel[] comMonsterHPDiff = new UILabel[4];
    private UILabel[] comMonsterATK = new UILabel[4];
    private UILabel[] comMonsterATKDiff = new UILabel[4];
    private UILabel[] m_comMonsterEXPDiff = new UILabel[4];
    private UILabel[] m_comMonsterEXPDiffLarge = new UILabel[4];
    private UILabel[] m_comMonsterEXPBonusLabel = new UILabel[4];
    private UILabel[] comMonsterEXP = new UILabel[4];
    private UILabel[] comMonsterEXPTitle = new UILabel[4];
    private UILabel[] comMonsterEXPNext = new UILabel[4];
    private UnityEngine.GameObject[] goMonsterLevelUpTexts = new UnityEngine.GameObject[4];
    private UnityEngine.GameObject[] goMonsterLevelMaxTexts = new UnityEngine.GameObject[4];
    private UnityEngine.ParticleSystem[] psMonsterLevelUpEffects = new UnityEngine.ParticleSystem[4];
    private UnityEngine.ParticleSystem[] psMonsterLevelUpEffectsLarge = new UnityEngine.ParticleSystem[4];

    private WorldStageMasterData worldStageMastrData;

    private UnityEngine.BoxCollider comTapAreaCollider;

    /// <summary>
    /// Starts at MONSTER_ANIMATION_SKIPPABLE_TIME and is reduced by Time.deltaTime each frame in
    /// MONSTER_ANIMATION. DialogTapped compares it with 0 to decide whether a skip is still
    /// blocked.
    /// </summary>
    private float m_monsterAnimationTime;
    [SerializeField]
    private float m_AnimationStartDelay = 0.3f;
    [SerializeField]
    private float m_AnimationIconDelay = 0.7f;
    [SerializeField]
    private float m_AnimationIconSoundDelay = 0.5f;
    [SerializeField]
    private float m_AnimationMonsterDelay = 1f;
    /// <summary>
    /// Running totals of level, HP and attack gains per slot. The gauge completion callback adds to
    /// them on each level-up and shows them as "+n". MonsterDropAnimation also reads lvDiff to drop
    /// the picture with no delay after multi-level gains.
    /// </summary>
    private int[] lvDiff = new int[4];
    private int[] atkDiff = new int[4];
    private int[] hpDiff = new int[4];
    /// <summary>
    /// Number of gauge passes left for each slot. The original count is kept so gained EXP can be
    /// split evenly across passes. Example: a monster at level 10 that ends at level 12 needs 3
    /// passes: two full fills to 1, then one fill to its final ratio.
    /// </summary>
    private int[] m_monsterLoopTimes = new int[4];
    private int[] m_monsterLoopTimesOriginal = new int[4];
    /// <summary>
    /// Gauge value at the start of the slot's current pass. The onupdate callback measures progress
    /// within the pass from here.
    /// </summary>
    private float[] m_monsterLoopStartValue = new float[4];
    /// <summary>
    /// Fraction of the final level's EXP span that the gauge ends on in its last pass. It is 0 when
    /// the monster reaches max level.
    /// </summary>
    private float[] monsterFinalRatios = new float[4];
    /// <summary>
    /// Seconds for one full 0-to-1 monster gauge fill. A partial pass takes the same share of this
    /// time as its share of the gauge.
    /// </summary>
    private float monsterGaugeTime = 1f;
    private MONSTER_ANIMATION_STATE[] monsterAnimationState = new MONSTER_ANIMATION_STATE[4];
    /// <summary>
    /// Set to true when the gained EXP takes the slot to max level, in which case its final ratio
    /// is 0.
    /// </summary>
    private bool[] monsterReachsMaxLevel = new bool[4];
    /// <summary>
    /// Seconds for one full 0-to-1 player rank gauge fill. Partial passes take the same share of
    /// this time.
    /// </summary>
    private const float gaugeTime = 2f;
    // ページ-速度
    private const float secondsPerCharacter = 0.01f;
    /// <summary>
    /// User monster data for each party slot, filled in ShowUI, with null for an empty slot.
    /// DialogTapped treats member[i].Level and Exp as the values after the battle, while m_info's
    /// memberMonsterCurrentLv and memberMonsterCurrentExp hold the values from before it.
    /// </summary>
    private userMonsterData[] member = new userMonsterData[4];
    /// <summary>
    /// resultItemList feeds the reward list modal and CheckMonsterCanEvolve. resultEventResultList
    /// holds EVENT-category drops for ModalStageClearSkillEvent. StartBonusItemAnimation reads
    /// resultManaList to decide on the mana modal.
    /// </summary>
    private List<ResultItem> resultItemList = new List<ResultItem>();
    private List<ResultItem> resultManaList = new List<ResultItem>();
    private List<ResultItem> resultEventResultList = new List<ResultItem>();
    ///結果で表示するエクストラ報酬アーティファクトリスト
    private List<ExtraRewardArtifact> resultExtraRewardArtifactList = new List<ExtraRewardArtifact>();
    [SerializeField]
    private GameObject goCardBonus;
    [SerializeField]
    private UIPanel comEffectPanel;
    [SerializeField]
    private UIPanel bgPanel;
    [SerializeField]
    private GameObject m_ReportTroubleButtonObj;
    [SerializeField]
    private UnityEngine.GameObject m_awakenBonus;
    [SerializeField]
    private UnityEngine.GameObject[] m_expBonusObject;
    [SerializeField]
    private UnityEngine.GameObject[] m_expBonusObject_Large;
    ///獲得Exp表示オブジェクト
    [SerializeField]
    private UnityEngine.GameObject       m_userRankGaugeObj;
    ///<summary>ギルドを作成ボタンが無いときのとじるボタン</summary>
    [SerializeField]
    private UnityEngine.GameObject       m_btnCloseCenter;
    ///<summary>ギルドを作成ボタンがあるときのとじるボタン</summary>
    [SerializeField]
    private UnityEngine.GameObject       m_btnCloseLeft;
    [Header("For Guild")]
    ///<summary>一緒に戦った人のルートオブジェクト</summary>
    [SerializeField]
    private UnityEngine.GameObject       m_multiPlayerObj;
    ///<summary>一緒に戦った人のウィジェット一覧</summary>
    [SerializeField]
    private UnityEngine.GameObject[]     m_rootWidgetMultiPlayerList;
    ///<summary>一緒に戦った人などのタイトルラベル</summary>
    [SerializeField]
    private UILabel                      m_multiPlayerTitleLabel;
    ///<summary>ギルドを作成ボタン</summary>
    [SerializeField]
    private UnityEngine.GameObject       m_btnGuildCreate;
    ///<summary>ギルドを作成ボタンを押したときのフレームエフェクト</summary>
    [SerializeField]
    private UnityEngine.GameObject       m_guildCreateEffect;
    ///<summary>一緒に戦った相手の背景タイトル</summary>
    [SerializeField]
    private UnityEngine.GameObject       m_withPlayersTitleObj;
    ///<summary>マルチプレイヤーのオーバーレイ</summary>
    private MultiPlayerBtnOverlay m_mpbOverlay = null;

    /// <summary>
    /// Current step of the result flow. It is written by Update, ShowUI, DialogTapped, modal
    /// callbacks and the bonus coroutines, and read by Update each frame.
    /// </summary>
    private RESULT_STATE mState;

    /// <summary>
    /// The awaken phase runs only when m_awakenBonusPoint and m_afterAwakenBonus are both above 0.
    /// MakeResultInfo sets the before value to 0, and SetAwakenBonusIcon later parses the lead
    /// monster's actual value into it.
    /// </summary>
    private float m_beforeAwakenBonus;
    private float m_awakenBonusPoint;
    private float m_afterAwakenBonus;
    /// <summary>
    /// True while the card shop opened by OnClick_CardPurchase is open. During that time,
    /// DialogTapped, OnTapGuildCreate and a second purchase click do nothing, and the player
    /// level-up modal is left out between gauge passes.
    /// </summary>
    private bool  m_purchaseWindowOpened = false;

    /// <summary>
    /// Number of artifact slots unlocked by this result. When it is above 0,
    /// PLAYER_ARTIFACT_SLOT_UP_START opens ModalArtifactSlotOpen.
    /// </summary>
    private int           m_artifactUnlockNum;

    /// <summary>
    /// Shared wait flag. It is cleared before each wait in StartBonusItemAnimation and set by a
    /// text animation finishing or by a modal's close callback.
    /// </summary>
    private bool rewardTextAnimationEnds;

    /// <summary>
    /// Caches widgets by fixed child paths under "Wrap". If a path is missing, FindChild gives null
    /// and the chained GetComponent call throws, so the prefab must contain every named child for
    /// all four slots.
    /// </summary>
    void Awake()
    {
        Transform baseObj = this.transform.FindChild("Wrap");
        comStageName = baseObj.FindChild("StageName/StageName").GetComponent<UILabel>();
        comWorldName = baseObj.FindChild("StageName/WorldName").GetComponent<UILabel>();
        comPlayerExpGauge = baseObj.FindChild("UserRank/RankBG/RankGauge").GetComponent<UIProgressBar>();
        comPlayerRank = baseObj.FindChild("UserRank/RankBG/RankNum").GetComponent<UILabel>();
        comNeedExp = baseObj.FindChild("UserRank/RankBG/NextRankExpNum").GetComponent<UILabel>();

        for (int i = 0; i < 4; i++)
        {
            goMonsterBox[i] = baseObj.FindChild("box_QuestMonster" + i).gameObject;
            comMonsterIcons[i] = baseObj.FindChild("box_QuestMonster" + i + "/MonsterIcon").GetComponent<UITexture>();
            comMonsterBorders[i] = baseObj.FindChild("box_QuestMonster" + i + "/MonsterBorder").GetComponent<UISprite>();
            comMonsterAwakens[i] = baseObj.FindChild("box_QuestMonster" + i + "/MonsterAwaken").GetComponent<UISprite>();
            comMonsterPics[i] = baseObj.FindChild("box_QuestMonster" + i + "/MonsterTexture").GetComponent<UITexture>();
            // The large monster picture stays hidden and only shows while MonsterJumpAnimation
            // runs. Whether it is showing also sets the gauge start delay in
            // PlayMonsterExpGaugeAnimation.
            comMonsterPics[i].gameObject.SetActive(false);
            comExpGauge[i] = baseObj.FindChild("box_QuestMonster" + i + "/ExpBarBG/ExpBar").GetComponent<UIProgressBar>();
            comMonsterLevel[i] = baseObj.FindChild("box_QuestMonster" + i + "/L_LvNum").GetComponent<UILabel>();
            comMonsterLevelDiff[i] = baseObj.FindChild("box_QuestMonster" + i + "/L_LVDiff").GetComponent<UILabel>();
            comMonsterHP[i] = baseObj.FindChild("box_QuestMonster" + i + "/L_HPNum").GetComponent<UILabel>();
            comMonsterATK[i] = baseObj.FindChild("box_QuestMonster" + i + "/L_ATKNum").GetComponent<UILabel>();
            comMonsterEXP[i] = baseObj.FindChild("box_QuestMonster" + i + "/L_EXPNum").GetComponent<UILabel>();
            comMonsterEXPTitle[i] = baseObj.FindChild("box_QuestMonster" + i + "/L_EXP").GetComponent<UILabel>();

            comMonsterHPDiff[i] = baseObj.FindChild("box_QuestMonster" + i + "/L_HPDiff").GetComponent<UILabel>();
            comMonsterATKDiff[i] = baseObj.FindChild("box_QuestMonster" + i + "/L_ATKDiff").GetComponent<UILabel>();
            m_comMonsterEXPDiff[i] = baseObj.FindChild("box_QuestMonster" + i + "/L_EXPDiff").GetComponent<UILabel>();
            m_comMonsterEXPDiffLarge[i] = baseObj.FindChild("box_QuestMonster" + i + "/L_EXPDiff_Large").GetComponent<UILabel>();
            m_comMonsterEXPBonusLabel[i] = baseObj.FindChild("box_QuestMonster" + i + "/L_EXP_Action").GetComponent<UILabel>();
            comMonsterEXPNext[i] = baseObj.FindChild("box_QuestMonster" + i + "/L_EXPNext").GetComponent<UILabel>();

            // Diff, bonus, level-up and max-level widgets start hidden. The gauge callbacks or the
            // skip path in DialogTapped show them once values are final.
            comMonsterHPDiff[i].gameObject.SetActive(false);
            comMonsterEXPTitle[i].gameObject.SetActive(false);
            comMonsterATKDiff[i].gameObject.SetActive(false);
            m_comMonsterEXPDiff[i].gameObject.SetActive(false);
            m_comMonsterEXPDiffLarge[i].gameObject.SetActive(false);
            m_comMonsterEXPBonusLabel[i].gameObject.SetActive(false);
            comMonsterLevelDiff[i].gameObject.SetActive(false);

            goMonsterLevelUpTexts[i] = baseObj.FindChild("box_QuestMonster" + i + "/LevelUpTextEffect").gameObject;
            goMonsterLevelUpTexts[i].SetActive(false);
            goMonsterLevelMaxTexts[i] = baseObj.FindChild("box_QuestMonster" + i + "/LevelMaxText").gameObject;
            goMonsterLevelMaxTexts[i].SetActive(false);
            psMonsterLevelUpEffects[i] = baseObj.FindChild("box_QuestMonster" + i + "/LevelUpEffect").particleSystem;
            psMonsterLevelUpEffectsLarge[i] = baseObj.FindChild("box_QuestMonster" + i + "/LevelUpEffect_Large").particleSystem;
            psMonsterLevelUpEffects[i].gameObject.SetActive(false);
            psMonsterLevelUpEffectsLarge[i].gameObject.SetActive(false);
        }
        comTapAreaCollider = baseObj.FindChild("TapArea").GetComponent<UnityEngine.BoxCollider>();
    }

    /// <summary>
    /// Opens the card shop once, and ignores clicks while it is already open.
    /// </summary>
    public void OnClick_CardPurchase()
    {
        if (m_purchaseWindowOpened)
        {
            return;
        }

        // closeCB is passed for both of OpenShop's callback slots. It clears the open flag and
        // shows the overlay again. If the VIP card is now valid, it shows the next-time note and
        // greys out both banners (color 60,60,60) with their button and tween turned off.
        System.Action closeCB = delegate {
            m_purchaseWindowOpened = false;

            if (m_mpbOverlay != null)
            {
                m_mpbOverlay.SetActive(true);
            }

            // Unity's overloaded == makes this true once the window has been destroyed. The flag
            // and overlay are reset first, but the banner changes are skipped.
            if (gameObject == null)
            {
                return;
            }

            VipData vipdata = masterDataManager.Instance.userDataInfo.Vip;
            if (vipdata != null && vipdata.IsValid)
            {
                VipCardData card = masterDataManager.Instance.userDataInfo.Vip.GetCard(masterDataManager.Instance.userDataInfo.Vip.TicketType);
                if (card != null)
                {
                    m_cardNextTime.SetActive(true);

                    Transform banner01 = m_cardPurchaseHolder.transform.FindChild("Bnr_1");
                    Transform banner02 = m_cardPurchaseHolder.transform.FindChild("Bnr_2");

                    if (banner01 != null)
                    {
                        banner01.GetComponent<UIButton>().enabled = false;
                        UISprite spr = banner01.GetComponent<UISprite>();
                        spr.color = new Color32(60, 60, 60, 255);
                        banner01.GetComponent<UIPlayTween>().enabled = false;
                    }

                    if (banner02 != null)
                    {
                        banner02.GetComponent<UIButton>().enabled = false;
                        UISprite spr = banner02.GetComponent<UISprite>();
                        spr.color = new Color32(60, 60, 60, 255);
                        banner02.GetComponent<UIPlayTween>().enabled = false;
                    }
                }
            }
        };

        m_purchaseWindowOpened = true;

        // The multiplayer overlay stays hidden while the shop is open, and closeCB restores it.
        if (m_mpbOverlay != null)
        {
            m_mpbOverlay.SetActive(false);
        }

        ShopManager.OpenShop(AssetData.CATEGORY.ELEMENTAL_CARD.ToString(), closeCB, closeCB, null, false);
    }

    private void MakeResultInfo()
    {
        // Reads the battle result from masterDataManager and fills m_info, the reward lists and
        // the awaken values. It also sets which EXP bonus widgets are showing. Initialize must
        // call it before ShowUI.
        DungeonResultData resultData = masterDataManager.Instance.worldQuestData.dungeonResultData;

        // The "as" cast gives null if the entry holds another type, and every later m_info access
        // would then throw.
        m_info = m_data["StageResultInfoForUI"] as StageResultInfoForUI;

        int silverTmp = 0;
        // Every reward under every key goes into resultItemList, in dictionary order.
        foreach (KeyValuePair<int, List<DungeonRewardData>> pair in resultData.RewardList)
        {
            List<DungeonRewardData> rewardList = pair.Value;
            for (int i = 0; i < rewardList.Count; i++)
            {
                ResultItem item = new ResultItem(rewardList[i]);
                AddResultItem(item);
            }
        }
        for (int loop = 0; loop < resultData.eventDropDataList.Count; loop++)
        {
            ResultItem item = new ResultItem(resultData.eventDropDataList[loop]);
            // Event drops are split by category. EVENT items go to the event list, and all others
            // join the normal item list.
            if (ResultItem.PRIZE_CATEGORY.EVENT == item.PrizeCategory)
            {
                // EVENTイベントカテゴリは除外する
                AddResultEvent(item);
            }
            else
            {
                AddResultItem(item);
            }
        }

        if (resultData.extraRewardOverall != null)
        {
            List<ExtraRewardArtifact> artList = resultData.extraRewardOverall.artifactList;
            // The artifact list is replaced only when the server sent one; otherwise the empty
            // list from the field initializer is kept.
            if (artList != null)
            {
                this.resultExtraRewardArtifactList = artList;
            }
        }

        // silverTmp is never changed from 0, so totalMana equals totalMoney.
        m_info.totalMana = resultData.totalMoney - silverTmp;
        m_info.gainedExp = resultData.TotalExp;

        if (resultData.AbilityDropList.Count > 0)
        {
            // Each entry overwrites awakenMonsterId and awakenAbilityId, so with several entries
            // only the last one iterated is kept.
            foreach (KeyValuePair<int, int> data in resultData.AbilityDropList)
            {
                int userMonsterId = data.Key;

                Debug.LogWarning("userMonsterId : " + userMonsterId);

                userMonsterData tmp = masterDataManager.Instance.userMonster.getMonsterData(userMonsterId);
                m_info.awakenMonsterId = tmp.MonsterId;
                m_info.awakenAbilityId = data.Value;
            }
        }

        m_info.ExAbilityUnlockAbilityId  = resultData.UnLockExAbilityID;
        int exCategoryId = resultData.UnlockExAbilityMonsterCategoryId;
        // The ex-ability monster id is set only for a positive category id when the user owns a
        // monster in that category. Otherwise it keeps its earlier value.
        if (exCategoryId > 0)
        {
            userMonsterData userMonster = masterDataManager.Instance.userMonster.getMonsterByCategory(exCategoryId);
            if (userMonster != null)
            {
                m_info.ExAbilityUnlockMonsterId = userMonster.MonsterId;
            }
        }

        // A slot whose userMonsterId is not in monsterExpList keeps 0 gained EXP. The loop stops
        // at the length of memberMonsterId, so slots past the party size stay 0.
        m_info.memberMonsterGainedNetExp = new int[4];

        for (int i = 0; i < 4; i++)
        {
            if (m_info.memberMonsterId.Length <= i)
            {
                break;
            }

            if (resultData.monsterExpList.ContainsKey(m_info.memberMonsterId[i]))
            {
                m_info.memberMonsterGainedNetExp[i] = resultData.monsterExpList[m_info.memberMonsterId[i]];
            }
        }

        // Both percentages must be positive for the awaken phase to run later. The before value is
        // filled in SetAwakenBonusIcon.
        if (resultData.bonusAbilityPercent > 0 && resultData.afterSecretAbilityPercent > 0)
        {
            m_beforeAwakenBonus = 0;
            m_afterAwakenBonus = resultData.afterSecretAbilityPercent;
            m_awakenBonusPoint = resultData.bonusAbilityPercent;
        }

        // An active VIP card multiplies totalExpBoost by the card's Exp value, and the Borg and
        // campaign rates below multiply it again. For example, if totalExpBoost arrives as 1, a
        // card Exp of 2 and a Borg bonus of 3 give 6.
        VipData vipdata = masterDataManager.Instance.userDataInfo.Vip;
        if (vipdata != null && vipdata.IsValid)
        {
            VipCardData card = masterDataManager.Instance.userDataInfo.Vip.GetCard(masterDataManager.Instance.userDataInfo.Vip.TicketType);
            if (card != null)
            {
                m_info.elementalCardBoost = card.Exp;
                m_info.totalExpBoost = m_info.totalExpBoost * m_info.elementalCardBoost;
            }
        }

        worldStageMastrData = masterDataManager.Instance.getWorldStageMasterData(m_info.stageID);
        if (worldStageMastrData != null)
        {
            // The Borg bonus applies only to Type 4 stages, and only when it is above 1. It
            // multiplies both the total boost and campaignBoost, which holds the campaign-only
            // part.
            if (worldStageMastrData.Type == 4)
            {
                if (GameManager.instance.BorgCampaignBonus > 1)
                {
                    m_info.isBorgCampaign = true;
                    m_info.totalExpBoost = m_info.totalExpBoost * GameManager.instance.BorgCampaignBonus;
                    m_info.campaignBoost = m_info.campaignBoost * GameManager.instance.BorgCampaignBonus;
                    Debug.LogWarning("borg exp bonus: " + m_info.campaignBoost);
                }
            }
        }

        // Only campaigns that are valid and have boostEffectType "1" count, and only when their
        // areaList contains this stage's WorldAreaID. A rate that fails to parse counts as 1. Each
        // match multiplies again, so two matching campaigns at rate 2 give x4.
        if (masterDataManager.Instance.userEtcData != null && masterDataManager.Instance.userEtcData.campaignList != null)
        {
            foreach (KeyValuePair<int, CampaignListItem> pair in masterDataManager.Instance.userEtcData.campaignList)
            {
                CampaignListItem campData = pair.Value;
                if (campData != null && campData.GetSetting("boostEffectType") != null && campData.GetSetting("boostEffectType") == "1" && campData.IsValid)
                {
                    int[] areaList = campData.GetIntArray("areaList");
                    if (areaList != null)
                    {
                        foreach (int areaId in areaList)
                        {
                            if (worldStageMastrData != null && areaId == worldStageMastrData.WorldAreaID)
                            {
                                int rate = 1;
                                try
                                {
                                    rate = int.Parse(campData.GetSetting("rate", "1"));
                                }
                                catch
                                {
                                    rate = 1;
                                }
                                m_info.isExpCampaign = true;
                                m_info.totalExpBoost = m_info.totalExpBoost * rate;
                                m_info.campaignBoost = m_info.campaignBoost * rate;
                                Debug.LogWarning("campaign exp bonus: " + m_info.campaignBoost);
                            }
                        }
                    }
                }
            }
        }

        Debug.LogWarning("Total exp bonus: " + m_info.totalExpBoost);

        // Counts how many of the three boosts are active. Two or more show only the large bonus
        // objects, exactly one shows only the normal ones, and none hides both sets.
        int activeBonusPowerup = 0;
        if (m_info.elementalCardBoost > 0)
            activeBonusPowerup++;
        if (m_info.isBorgCampaign)
            activeBonusPowerup++;
        if (m_info.isExpCampaign)
        {
            UITexture expIconTex = m_expCampaignIcon.transform.FindChild("Texture").GetComponent<UITexture>();
            if (expIconTex != null)
            {
                AssetManager.SetGeneralIcon("CMIcon_001", expIconTex);
            }

            activeBonusPowerup++;
        }
            
        if (activeBonusPowerup > 1)
        {
            foreach (GameObject go in m_expBonusObject)
            {
                go.SetActive(false);
            }
            foreach (GameObject go in m_expBonusObject_Large)
            {
                go.SetActive(true);
            }
        }
        else if (activeBonusPowerup > 0)
        {
            foreach (GameObject go in m_expBonusObject)
            {
                go.SetActive(true);
            }
            foreach (GameObject go in m_expBonusObject_Large)
            {
                go.SetActive(false);
            }
        }
        else
        {
            foreach (GameObject go in m_expBonusObject)
            {
                go.SetActive(false);
            }
            foreach (GameObject go in m_expBonusObject_Large)
            {
                go.SetActive(false);
            }
        }

        // Resets the Borg bonus to 1 after it has been read, so it only applies to this result.
        GameManager.instance.BorgCampaignBonus = 1;


        m_artifactUnlockNum = resultData.unlockArtifactSlotNum;

        // ShowUI uses playUserList to decide whether to build the multiplayer section.
        m_info.playUserList = resultData.PlayUserList;
    }

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        // Order matters here. Data is built before ShowUI reads it, per-slot states are reset
        // before ShowUI hands control to Update, and the background panel is kept out of view
        // until the bonus phase.
        mState = RESULT_STATE.NONE;

        // Runs before ShowUI reads member data through MonsterManager.
        MonsterManager.UpdateMonsterData();

        // A test flag on APIAgent swaps in the fixed data from MakeTestResultInfo instead of the
        // server result.
        if (APIAgent.Instance.IsTestResult)
            MakeTestResultInfo();
        else
            MakeResultInfo();
        for (int i = 0; i < 4; i++)
            monsterAnimationState[i] = MONSTER_ANIMATION_STATE.NONE;

        ShowUI();

        // The trouble-report button appears only when ReportUserDict is set, and only after the
        // window's own animation finishes.
        if (MultiplayerSystem.Instance.ReportUserDict != null)
            StartTroubleButtonAnimation();
        else
            m_ReportTroubleButtonObj.SetActive(false);

        // The background panel stays active but is moved to local y 10000. StartBonusItemAnimation
        // brings it back to 0, and ANIMATION_END moves it away again.
        SetPanelDepthByParent(bgPanel, 0);
        bgPanel.gameObject.SetActive(true);
        SetGameObjVisible(false, bgPanel.gameObject);

        // Runs after the data is built because it reads m_info.stageID.
        RequestVipCardMerchantPopup();
    }

    public override void Hide()
    {
        // Destroys the overlay that ShowUI created before hiding the window. This path also runs
        // from the ANIMATION_END state.
        UIManager.Internal.DestroyOverlay("MultiPlayerBtnOverlay");
        base.Hide();
    }

    /// <summary>
    /// Draws all values from before the battle, sets up the bonus banners and the multiplayer/guild
    /// section, and then starts the animation flow by setting mState.
    /// </summary>
    public void ShowUI()
    {
        comStageName.text = m_info.stageName;
        comWorldName.text = m_info.worldName;

        m_cardNextTime.SetActive(false);

        // Purchase banners show only outside the tutorial and when no card boost is active. When
        // both banners exist, only Bnr_1 is shown.
        if (!TutorialManager.Instance.IsTutorial && m_info.elementalCardBoost <= 0)
        {
            m_cardPurchaseHolder.SetActive(true);

            Transform banner01 = m_cardPurchaseHolder.transform.FindChild("Bnr_1");
            Transform banner02 = m_cardPurchaseHolder.transform.FindChild("Bnr_2");

            if (banner01 != null && banner02 != null)
            {
                banner02.gameObject.SetActive(false);
                banner01.gameObject.SetActive(true);
            }
        }
        else
        {
            m_cardPurchaseHolder.SetActive(false);
        }

        if (m_info.elementalCardBoost > 0 || m_info.isBorgCampaign || m_info.isExpCampaign)
        {
            m_bonusBanner.SetActive(true);
        }
        else
        {
            m_bonusBanner.SetActive(false);
        }

        // These bonus icons and holders start hidden. StartMonsterAnimation, or a tap in
        // MONSTER_ANIMATION, shows them.
        m_borgIcon.SetActive(false);
        m_expCampaignIcon.SetActive(false);
        goCardBonus.SetActive(false);
        m_totalExpHolder.SetActive(false);

        if (m_info.elementalCardBoost > 0)
        {
            m_bgNormal.SetActive(false);
            m_bgBonus.SetActive(true);
        }
        else
        {
            m_bgNormal.SetActive(true);
            m_bgBonus.SetActive(false);
        }

        // Each campaign sub-label shows campaignBoost. Key 4 is used when a card boost is also
        // active, and key 6 when it is not.
        if (m_info.isExpCampaign || m_info.isBorgCampaign)
        {
            foreach(UILabel label in m_campaignSubLabels)
            {
                label.gameObject.SetActive(true);

                if (m_info.elementalCardBoost > 0)
                {
                    label.text = UIUtil.Format(UIManager.LocalizeKey("RESULT_EXP_TITLE_4"), m_info.campaignBoost);
                }
                else
                {
                    label.text = UIUtil.Format(UIManager.LocalizeKey("RESULT_EXP_TITLE_6"), m_info.campaignBoost);
                }
            }
        }
        else
        {
            foreach (UILabel label in m_campaignSubLabels)
            {
                label.gameObject.SetActive(false);
            }
        }

        // Player gauge from the values before the battle. Example: level start EXP 1000, next
        // level at 1500 and current EXP 1200 give 300 needed and a ratio of 0.4. At max level both
        // values are 0.
        int preLevel = Singleton<StageResultManager>.Instance.getPreLevel();
        bool isMaxLevel = CalcUser.IsLevelMax(preLevel);

        int preExp = Singleton<StageResultManager>.Instance.getPreExp();
        int preLevelExp = Singleton<StageResultManager>.Instance.getPreLevelExp();
        int preNextLevelExp = Singleton<StageResultManager>.Instance.getPreNextLevelExp();
        int needExp = isMaxLevel ? 0 : preNextLevelExp - preExp;
        float ratio = isMaxLevel ? 0f : (float)(preExp - preLevelExp) / (float)(preNextLevelExp - preLevelExp);

        comPlayerRank.text = string.Format("{0:#,##0}", preLevel);
        comNeedExp.text = string.Format("{0:#,##0}", needExp);
        comPlayerExpGauge.value = ratio;

        for (int i = 0; i < 4; i++)
        {
            // Slots past the party size have their box hidden, and member keeps null there.
            if (m_info.memberMonsterId.Length <= i)
            {
                goMonsterBox[i].SetActive(false);
            }
            else
            {
                // memberMonsterIdはuserMonsterIdを保持しているので
                member[i] = MonsterManager.GetMonsterDataByUniqueID(m_info.memberMonsterId[i]).data;
            }
        }

        int memberCount = 0;
        for (int i = 0; i < 4; i++)
        {
            if (member[i] != null)
            {
                memberCount++;
                MonsterManager.SetMonsterIconTexture(member[i].MonsterId, comMonsterIcons[i]);
                MonsterManager.SetMonsterTexture(member[i].MonsterId, comMonsterPics[i]);
                comMonsterLevel[i].text = string.Format("{0:#,##0}", m_info.memberMonsterCurrentLv[i]);
                // A max-level slot hides its gauge and shows the max text. Otherwise the gauge is
                // the EXP within the level over the level's span. Example: CalcExp gives 200 at
                // this level and 500 at the next, so current EXP 350 gives 0.5.
                if (CalcMonster.IsLevelMax(member[i].MonsterId, m_info.memberMonsterCurrentLv[i]))
                {
                    comExpGauge[i].value = 0;
                    goMonsterLevelMaxTexts[i].SetActive(true);
                    comExpGauge[i].gameObject.SetActive(false);
                }
                else
                {
                    monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData(member[i].MonsterId);
                    comExpGauge[i].value = (float)(m_info.memberMonsterCurrentExp[i] - CalcMonster.CalcExp(monsterData, m_info.memberMonsterCurrentLv[i])) / (float)(CalcMonster.CalcExp(monsterData, m_info.memberMonsterCurrentLv[i] + 1) - CalcMonster.CalcExp(monsterData, m_info.memberMonsterCurrentLv[i]));
                }
                comMonsterHP[i].text = string.Format("{0:#,##0}", CalcMonster.CalcHp(member[i].MonsterId, m_info.memberMonsterCurrentLv[i], member[i].Souls));
                comMonsterATK[i].text = string.Format("{0:#,##0}", CalcMonster.CalcAttack(member[i].MonsterId, m_info.memberMonsterCurrentLv[i], member[i].Souls));
            }
        }

        UpdateMonsterIcons();

        bool isOnCreateGuildButton = false;
        m_guildCreateEffect.SetActive(false);
        // All four conditions must hold for the multiplayer section to appear.
        bool isEnableMultiPlayers = Singleton<GuildManager>.Instance.IsEnableGuild() &&         // ギルド対象
                                    (m_info.playUserList.Count > 0 ) &&                         // マルチプレイである
                                    (GameManager.instance.SelectDungeonId > 0) &&               // 自分がクエストスタートしているか
                                    masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.MULTI_RESULT_RECRUIT);                 // このボタンを表示するか
        m_multiPlayerObj.SetActive(isEnableMultiPlayers);

        if (isEnableMultiPlayers)
        {
            GuildManager mgr = Singleton<GuildManager>.Instance;
            bool isInGuild = mgr.IsInGuild();
            bool isCanInvite = false;
            if (isInGuild)
            {
                isCanInvite = GuildMemberData.IsPermission(mgr.GetSelfRole(), GuildMemberData.PERMISSION.RECRUIT_ACT);
            }

            GUILD_VIEW_TYPE vType = GUILD_VIEW_TYPE.DEFAULT;
            bool isNotGuildMemberExist = false;
            bool isGuildMemberExist = false;
            int index = 0;
            // Builds one WidgetWithPlayer per co-player under the matching root. The index is not
            // checked against m_rootWidgetMultiPlayerList, so that array needs at least as many
            // roots as playUserList has entries.
            foreach (DungeonResultData.UserData userData in m_info.playUserList)
            {
                Dictionary<string, object> args = new Dictionary<string, object>();
                args.Add("UserData", userData);
                UIManager.LoadCommonWidget("WidgetWithPlayer", args, m_rootWidgetMultiPlayerList[index].transform);
                if (userData.GuildId <= 0)
                {
                    isNotGuildMemberExist = true;
                }
                else
                {
                    isGuildMemberExist = true;
                }
                index++;
            }
            
            // INVITE is chosen when the user is in a guild and can recruit. When the user is not
            // in a guild, JOIN is chosen if any co-player has a guild, and the create button
            // appears if any co-player has none and the manager allows it. A guild member without
            // recruit permission stays on DEFAULT.
            if (isCanInvite)
            {
                vType = GUILD_VIEW_TYPE.INVITE;
            }
            else if(!isInGuild)
            {
                if (isGuildMemberExist)
                {
                    vType = GUILD_VIEW_TYPE.JOIN;
                }

                if (isNotGuildMemberExist && mgr.IsEnableMultiResultGuildCreate())
                {
                    isOnCreateGuildButton = true;
                }
            }

            m_mpbOverlay = UIManager.ShowOverlay("MultiPlayerBtnOverlay").GetComponent<MultiPlayerBtnOverlay>();
            if (m_mpbOverlay != null)
            {
                m_mpbOverlay.SetData(m_info.playUserList);
                m_mpbOverlay.SetViewType(vType);
            }

            SetMultiPlayerTitleLabel(vType);

            // With the multiplayer section shown, the rank gauge object moves to local y -32.
            Util.SetLocalY(m_userRankGaugeObj.transform, -32);
        }

        // Exactly one close button is shown: the centre one without the create button, or the left
        // one beside it.
        m_btnCloseCenter.SetActive(!isOnCreateGuildButton);
        m_btnCloseLeft.SetActive(isOnCreateGuildButton);
        m_btnGuildCreate.SetActive(isOnCreateGuildButton);

        mState = RESULT_STATE.MONSTER_ANIMATION_START;
    }

    ///<summary>マルチプレイヤー一覧のタイトルラベルを差し替える</summary>
    private void SetMultiPlayerTitleLabel(GUILD_VIEW_TYPE _vtype)
    {
        // Maps the view type to a localized title key. UNKNOWN matches no case and passes an empty
        // key.
        string key = string.Empty;
        switch (_vtype)
        {
            case GUILD_VIEW_TYPE.DEFAULT: key = "QUEST_RESULT_PLAY_MEMBER_1";    break;
            case GUILD_VIEW_TYPE.INVITE:  key = "QUEST_RESULT_PLAY_MEMBER_2";    break;
            case GUILD_VIEW_TYPE.JOIN:    key = "QUEST_RESULT_PLAY_MEMBER_3";    break;
        }
        m_multiPlayerTitleLabel.text = UIManager.LocalizeTitleKey(key);
    }

    private void SetGameObjVisible(bool visible, GameObject obj)
    {
        // Hides an object by moving it to local y 10000 rather than turning it off, so it stays
        // active. Passing true puts it back at y 0.
        if (visible)
        {
            Util.SetLocalY(obj.transform, 0);
        }
        else
        {
            Util.SetLocalY(obj.transform, 10000);
        }
    }

    private void StartTroubleButtonAnimation()
    {
        // The button is hidden until _WaitForAnimation sees that the window animation has ended.
        if (m_ReportTroubleButtonObj != null)
            m_ReportTroubleButtonObj.SetActive(false);

        StartCoroutine(_WaitForAnimation());
    }

    private IEnumerator _WaitForAnimation()
    {
        // Polls once per end of frame, then shows the button and plays its ResultMultiTrobleBtn
        // clip.
        while (IsAnimationPlaying())
            yield return new WaitForEndOfFrame();
        if (m_ReportTroubleButtonObj != null)
        {
            m_ReportTroubleButtonObj.SetActive(true);
            Animation _anim = m_ReportTroubleButtonObj.GetComponent<Animation>();
            _anim.Play("ResultMultiTrobleBtn");
        }
    }
    public void OnReportTrouble()
    {
        // The button is hidden again only when the popup's result contains a "Report" key.
        UIManager.ShowModal("PopupTroubleReport", null, (dict) => {
            if (dict.ContainsKey("Report"))
            {
                if (m_ReportTroubleButtonObj != null)
                    m_ReportTroubleButtonObj.SetActive(false);
            }
        });
    }
    private void UpdateMonsterIcons()
    {
        // A slot gets its attribute border only once its first secret ability is unlocked, and
        // attribute 0 otherwise. Empty slots get attribute 0 with no ex-ability flag.
        for (int i = 0; i < 4; i++)
        {
            if (member[i] != null)
            {
                int id = member[i].MonsterId;
                monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData(id);
                bool isAbilityUnlocked = MonsterManager.IsAbilityUnlocked(member[i], monsterData.SecretAbilityId1);
                bool isExAbilityUnlocked = member[i].ExUnlock;

                if (isAbilityUnlocked)
                {
                    MonsterManager.SetMonsterBorderTexture(member[i].Attribute, comMonsterBorders[i], comMonsterAwakens[i],  isExAbilityUnlocked);
                }
                else
                {
                    MonsterManager.SetMonsterBorderTexture(0, comMonsterBorders[i], comMonsterAwakens[i], isExAbilityUnlocked);
                }
            }
            else
            {
                MonsterManager.SetMonsterBorderTexture(0, comMonsterBorders[i], comMonsterAwakens[i], false);
            }
        }
    }

    private void Update()
    {
        // Moves the result flow on by one step per frame. Most states only wait on flags or
        // callbacks set elsewhere.
        switch (mState)
        {
            case RESULT_STATE.MONSTER_ANIMATION_START:
                // The coroutine is not started if a tap already finished the phase. The skip-block
                // timer starts here in either case.
                if (!monsterAnimationFinished)
                    StartCoroutine(StartMonsterAnimation());

                m_monsterAnimationTime = MONSTER_ANIMATION_SKIPPABLE_TIME;
                mState = RESULT_STATE.MONSTER_ANIMATION;
                break;
            case RESULT_STATE.MONSTER_ANIMATION:
                if (monsterAnimationFinished)
                {
                    // The awaken-bonus phase runs only when both awaken values are above 0;
                    // otherwise control goes straight to the player rank gauge.
                    if ((m_awakenBonusPoint > 0) && (m_afterAwakenBonus > 0))
                    {
                        mState = RESULT_STATE.MONSTER_KAKUSEI_START;
                    }
                    else
                    {
                        mState = RESULT_STATE.PLAYER_RANK_ANIMATION_START;
                    }
                }

                m_monsterAnimationTime -= Time.deltaTime;
                break;
            case RESULT_STATE.MONSTER_KAKUSEI_START:
                // The awaken phase only uses slot 0. If that slot is empty, the phase counts as
                // finished at once.
                if (member[0] != null)
                {
                    monsterAnimationFinished = false;
                    SetAwakenBonusIcon(member[0]);
                }
                else
                    monsterAnimationFinished = true;

                mState = RESULT_STATE.MONSTER_KAKUSEI;
                break;
            case RESULT_STATE.MONSTER_KAKUSEI:
                if (monsterAnimationFinished)
                    mState = RESULT_STATE.PLAYER_RANK_ANIMATION_START;
                break;
            case RESULT_STATE.PLAYER_RANK_ANIMATION_START:
                // Stops and hides the level-up particles on all four slots before the rank gauge
                // starts.
                for (int i = 0; i < member.Length; i++)
                {
                    ClearMonsterEffect(i);
                }

                if (!playerAnimationFinished)
                    StartCoroutine(StartPlayerRankAnimation());

                mState = RESULT_STATE.PLAYER_RANK_ANIMATION;
                break;
            case RESULT_STATE.PLAYER_RANK_ANIMATION:
                if (playerAnimationFinished)
                    mState = RESULT_STATE.PLAYER_ARTIFACT_SLOT_UP_START;
                break;
            case RESULT_STATE.PLAYER_ARTIFACT_SLOT_UP_START:
                if (m_artifactUnlockNum > 0)
                {
                    // The modal's close callback sets TAP_WAITING, and PLAYER_ARTIFACT_SLOT_UP
                    // does nothing until then.
                    UIManager.ShowModalNoBgmFade("ModalArtifactSlotOpen", null, 
                        (Dictionary<string, object> x) => 
                        {
                            mState = RESULT_STATE.TAP_WAITING;
                        }
                    );

                    mState = RESULT_STATE.PLAYER_ARTIFACT_SLOT_UP;
                }
                else
                {
                    mState = RESULT_STATE.TAP_WAITING;
                }
                break;
            case RESULT_STATE.PLAYER_ARTIFACT_SLOT_UP:
                break;
            // Only DialogTapped leaves this state.
            case RESULT_STATE.TAP_WAITING:
                break;
            case RESULT_STATE.BONUS_ITEM_ANIMATION_START:
                // The coroutine sets ANIMATION_END when its whole modal chain is done.
                StartCoroutine(StartBonusItemAnimation());
                mState = RESULT_STATE.BONUS_ITEM_ANIMATION;
                break;
            case RESULT_STATE.BONUS_ITEM_ANIMATION:
                break;
            case RESULT_STATE.ANIMATION_END:
                // Runs once: moves the background out of view, hides the window, clears the
                // report-user info and parks in END.
                SetGameObjVisible(false, bgPanel.gameObject);
                Hide();
                MultiplayerSystem.Instance.ResetReportUserInfo();
                mState = RESULT_STATE.END;
                break;
            case RESULT_STATE.END:
                return;
            default:
                return;
        }
    }

    private IEnumerator StartMonsterAnimation()
    {

        // Each wait below is followed by a check of monsterAnimationFinished, because a tap may
        // have finished the phase in the meantime.
        yield return new WaitForSeconds(m_AnimationStartDelay);

        if (monsterAnimationFinished)
            yield break;

        // An EXP campaign takes priority over the Borg icon. The icon sound starts after
        // m_AnimationIconSoundDelay in its own coroutine, while this one waits
        // m_AnimationIconDelay.
        if (m_info.isExpCampaign)
        {
            m_expCampaignIcon.SetActive(true);
            m_borgIcon.SetActive(false);
            StartCoroutine(delayPlaySE(m_AnimationIconSoundDelay, (int)GameSoundManager._SOUND_SE._SOUND_SE_RESULT_CAMPAIGN_GET));
            yield return new WaitForSeconds(m_AnimationIconDelay);
        }
        else
        {
            m_expCampaignIcon.SetActive(false);
            if (m_info.isBorgCampaign)
            {
                m_borgIcon.SetActive(true);
                StartCoroutine(delayPlaySE(m_AnimationIconSoundDelay, (int)GameSoundManager._SOUND_SE._SOUND_SE_RESULT_CAMPAIGN_GET));
                yield return new WaitForSeconds(m_AnimationIconDelay);
            }
            else
            {
                m_borgIcon.SetActive(false);
            }
        }

        if (monsterAnimationFinished)
            yield break;

        if (m_info.elementalCardBoost > 0)
        {
            goCardBonus.SetActive(true);
            StartCoroutine(delayPlaySE(m_AnimationIconSoundDelay, (int)GameSoundManager._SOUND_SE._SOUND_SE_RESULT_CAMPAIGN_GET));
        }
        else
        {
            goCardBonus.SetActive(false);
        }

        SetExpText();

        yield return new WaitForSeconds(m_AnimationMonsterDelay);

        if (monsterAnimationFinished)
            yield break;

        // Works out each slot's final level, final gauge ratio and number of passes. Example:
        // level 10 with 2500 EXP gains 1200. If CalcExp gives 3000 at level 12 and 4000 at level
        // 13, then 3700 EXP is level 12 with 700 left over, a ratio of 0.7 and 12 - 10 + 1 = 3
        // passes.
        bool isAnimationStarted = false;
        for (int i = 0; i < 4; i++)
        {
            if (member[i] == null)
                monsterAnimationState[i] = MONSTER_ANIMATION_STATE.END;
            else if (CalcMonster.IsLevelMax(member[i].MonsterId, m_info.memberMonsterCurrentLv[i]))
                monsterAnimationState[i] = MONSTER_ANIMATION_STATE.END;
            else
            {
                int level = CalcMonster.CalcLevel(member[i].MonsterId, m_info.memberMonsterCurrentExp[i] + m_info.memberMonsterGainedNetExp[i]);
                if (CalcMonster.IsLevelMax(member[i].MonsterId, level))
                {
                    monsterFinalRatios[i] = 0;
                    monsterReachsMaxLevel[i] = true;
                }
                else
                {
                    int expNeeded = CalcMonster.CalcExp(member[i].MonsterId, level);
                    int expLeftOver = m_info.memberMonsterGainedNetExp[i] + m_info.memberMonsterCurrentExp[i] - expNeeded;
                    monsterFinalRatios[i] = (float)expLeftOver / (float)(CalcMonster.CalcExp(member[i].MonsterId, level + 1) - CalcMonster.CalcExp(member[i].MonsterId, level));
                    monsterReachsMaxLevel[i] = false;
                }
                m_monsterLoopTimesOriginal[i] = m_monsterLoopTimes[i] = level - m_info.memberMonsterCurrentLv[i] + 1;
                isAnimationStarted = true;
            }
        }

        // Starts the chain at the first slot that is filled, below max level and has gained EXP.
        // The break means only one slot animates at a time, and each slot's final completion calls
        // the next index.
        for (int i = 0; i < 4; i++)
        {
            if (member[i] == null)
                continue;
            if (CalcMonster.IsLevelMax(member[i].MonsterId, m_info.memberMonsterCurrentLv[i]))
                continue;
            if (m_info.memberMonsterGainedNetExp[i] == 0)
                continue;

            PlayMonsterExpAnimation(i);
            break;
        }

        // if animations were not started because no monsters are eligible to level up
        if (!isAnimationStarted)
        {
            monsterAnimationFinished = true;
        }
        yield break;
    }

    private void PlayMonsterExpAnimation(int i)
    {
        // Stops any looping gauge sound before the next slot starts.
        GameSoundManager.Instance.stopLoopSe();

        // Index 4 is past the last slot, so the whole monster phase is finished.
        if (i > 3)
        {
            monsterAnimationFinished = true;
            return;
        }
        if (member[i] == null)
        {
            return;
        }
        // A max-level slot gets no gauge, and the chain moves to the next index.
        if (CalcMonster.IsLevelMax(member[i].MonsterId, m_info.memberMonsterCurrentLv[i]))
        {
            PlayMonsterExpAnimation(i + 1);
            return;
        }

        // When the total boost is above 1, the boost label is shown first, and the gauge follows
        // after a delay.
        if (m_info.totalExpBoost > 1)
        {
            StartCoroutine(PlayMonsterExpBonusAnimation(i));
        }
        else
        {
            PlayMonsterExpGaugeAnimation(i);
        }
    }

    private IEnumerator PlayMonsterExpBonusAnimation(int i)
    {
        // An out-of-range index ends the monster phase instead of indexing the label array.
        if (i < 0 || i >= m_comMonsterEXPBonusLabel.Length)
        {
            monsterAnimationFinished = true;
            yield break;
        }

        // Shows the boost multiplier, for example 4 with a boost of x4, for 1.9 s. The gauge then
        // starts unless a tap has already finished the phase.
        m_comMonsterEXPBonusLabel[i].text = string.Format(UIManager.LocalizeKey("RESULT_EXP_TITLE_3"), m_info.totalExpBoost);
        m_comMonsterEXPBonusLabel[i].gameObject.SetActive(true);

        yield return new WaitForSeconds(MONSTER_ANIMATION_SKIPPABLE_TIME - 0.1f);

        m_comMonsterEXPBonusLabel[i].gameObject.SetActive(false);

        if (!monsterAnimationFinished)
        {
            PlayMonsterExpGaugeAnimation(i);
        }
    }

    private void PlayMonsterExpGaugeAnimation(int i)
    {
        // Plays one gauge pass for slot i. Its oncomplete callback either starts the next pass for
        // the same slot or moves on to the next slot.
        if (i > 3)
        {
            monsterAnimationFinished = true;
            return;
        }
        if (member[i] == null)
        {
            return;
        }
        if (CalcMonster.IsLevelMax(member[i].MonsterId, m_info.memberMonsterCurrentLv[i]))
        {
            PlayMonsterExpAnimation(i + 1);
            return;
        }

        // Read before the state becomes RUNNING, so only the first pass makes the monster jump and
        // shows the diff label starting at "0".
        bool isFirstTime = monsterAnimationState[i] == MONSTER_ANIMATION_STATE.NONE;
        monsterAnimationState[i] = MONSTER_ANIMATION_STATE.RUNNING;
        // The last pass (loop count 1) goes to the final ratio, and earlier passes go to 1. Time
        // is the distance times monsterGaugeTime, so 0.25 to 1 takes 0.75 s. The 0.3 s delay
        // applies only while the picture is hidden, which is before the first jump.
        iTween.ValueTo(this.gameObject, iTween.Hash(
                        "name", "StageClear",
                        "from", comExpGauge[i].value,
                        "to", m_monsterLoopTimes[i] == 1 ? monsterFinalRatios[i] : 1,
                        "time", (m_monsterLoopTimes[i] == 1 ? monsterFinalRatios[i] - comExpGauge[i].value : 1 - comExpGauge[i].value) * monsterGaugeTime,
                        "delay", comMonsterPics[i].gameObject.activeSelf ? 0 : 0.3f,
                        "onstart", new Action<float>((value) =>
                        {
                            // Records where this pass started so onupdate can turn the gauge value
                            // into progress within the pass.
                            m_monsterLoopStartValue[i] = comExpGauge[i].value;
                            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EXP_GAUGE_UP, true, false, ADVLoader.PLY_ID._PLY_ID_OPTION_SE);

                            if (isFirstTime)
                            {
                                m_comMonsterEXPBonusLabel[i].gameObject.SetActive(false);
                                MonsterJumpAnimation(i);
                                // Gains at or above EXP_BIG_RESULT use the large diff label and an
                                // extra sound; smaller gains use the normal label.
                                if (m_info.memberMonsterGainedNetExp[i] >= masterDataManager.Instance.EXP_BIG_RESULT)
                                {
                                    m_comMonsterEXPDiffLarge[i].gameObject.SetActive(true);
                                    m_comMonsterEXPDiffLarge[i].text = "0";
                                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_MONSTER_GET, false, false, ADVLoader.PLY_ID._PLY_ID_OPTION_SE);
                                }
                                else
                                {
                                    m_comMonsterEXPDiff[i].gameObject.SetActive(true);
                                    m_comMonsterEXPDiff[i].text = "0";
                                }
                            }
                        }),
                        "onstarttarget", this.gameObject,
                        "onupdate", new Action<float>((value) =>
                        {
                            comExpGauge[i].value = value;

                            // If the target is not above the start value, it is moved 0.001 past
                            // the start so the division below never divides by zero.
                            float star = m_monsterLoopTimes[i] == 1 ? monsterFinalRatios[i] : 1;
                            if (star - m_monsterLoopStartValue[i] <= 0f) 
                            {
                                star = m_monsterLoopStartValue[i] + 0.001f;
                            }
                            float ratio = (value - m_monsterLoopStartValue[i]) / (star - m_monsterLoopStartValue[i]);
                            // Gained EXP is split evenly over the original passes, and full passes
                            // are added to the progress in the current one. Example: 900 EXP over
                            // 3 passes is 300 each, so halfway through the second pass shows 1 x
                            // 300 + 0.5 x 300 = 450. Integer division drops any remainder, and
                            // oncomplete writes the exact total at the end.
                            int gainedEXP = m_info.memberMonsterGainedNetExp[i] / m_monsterLoopTimesOriginal[i];
                            int displayGainedEXP = (int)((m_monsterLoopTimesOriginal[i] - m_monsterLoopTimes[i]) * gainedEXP + ratio * gainedEXP);

                            if (m_info.memberMonsterGainedNetExp[i] >= masterDataManager.Instance.EXP_BIG_RESULT)
                            {
                                m_comMonsterEXPDiffLarge[i].text = string.Format("{0:n0}", displayGainedEXP);
                            }
                            else
                            {
                                m_comMonsterEXPDiff[i].text = string.Format("{0:n0}", displayGainedEXP);
                            }
                        }),
                        "onupdatetarget", this.gameObject,
                        "oncomplete", new Action<float>((value) =>
                        {
                            // The level label is the only running copy of the displayed level, so
                            // it is read back and raised by one on each full pass.
                            int preLevel = int.Parse(comMonsterLevel[i].text);
                            // A level-up happens only on passes before the last, so 3 passes give
                            // two level-ups (10 to 12). HP, attack and level diffs build up in
                            // hpDiff, atkDiff and lvDiff.
                            if (m_monsterLoopTimes[i] > 1)
                            {
                                preLevel++;
                                comMonsterLevel[i].text = string.Format("{0:#,##0}", preLevel);
                                comMonsterHP[i].text = string.Format("{0:#,##0}", CalcMonster.CalcHp(member[i].MonsterId, preLevel, member[i].Souls));
                                comMonsterATK[i].text = string.Format("{0:#,##0}", CalcMonster.CalcAttack(member[i].MonsterId, preLevel, member[i].Souls));
                                hpDiff[i] += CalcMonster.CalcHp(member[i].MonsterId, preLevel) - CalcMonster.CalcHp(member[i].MonsterId, preLevel - 1);
                                atkDiff[i] += CalcMonster.CalcAttack(member[i].MonsterId, preLevel, member[i].Souls) - CalcMonster.CalcAttack(member[i].MonsterId, preLevel - 1, member[i].Souls);
                                lvDiff[i]++;
                                comMonsterHPDiff[i].gameObject.SetActive(true);
                                comMonsterATKDiff[i].gameObject.SetActive(true);
                                comMonsterLevelDiff[i].gameObject.SetActive(true);
                                comMonsterHPDiff[i].text = "+" + hpDiff[i];
                                comMonsterATKDiff[i].text = "+" + atkDiff[i];
                                comMonsterLevelDiff[i].text = "+" + lvDiff[i];
                                TweenScale ts = comMonsterLevel[i].gameObject.GetComponent<TweenScale>();
                                if (ts != null)
                                {
                                    ts.ResetToBeginning();
                                    ts.PlayForward();
                                }
                                MonsterLevelUpAnimation(i);
                            }
                            m_monsterLoopTimes[i]--;
                            // With passes left, the gauge resets to 0 and the next pass starts for
                            // the same slot.
                            if (m_monsterLoopTimes[i] > 0)
                            {
                                comExpGauge[i].value = 0;
                                PlayMonsterExpGaugeAnimation(i);
                            }
                            else
                            {
                                // After the last pass, the picture drops, the slot is marked END
                                // and either the max-level text or the user monster's EXP figures
                                // are shown. The exact gained EXP replaces the rounded value, and
                                // the chain moves to the next slot.
                                MonsterDropAnimation(i);
                                monsterAnimationState[i] = MONSTER_ANIMATION_STATE.END;

                                bool isMaxLevel = CalcMonster.IsLevelMax(member[i].MonsterId, preLevel);
                                if (isMaxLevel)
                                {
                                    goMonsterLevelMaxTexts[i].SetActive(true);
                                    comMonsterEXPTitle[i].gameObject.SetActive(false);
                                    comMonsterEXPNext[i].gameObject.SetActive(false);
                                    comMonsterEXP[i].gameObject.SetActive(false);
                                    comExpGauge[i].gameObject.SetActive(false);
                                }
                                else
                                {
                                    userMonsterData monsterData = masterDataManager.Instance.userMonster.GetUserMonsterData(member[i].MonsterId);
                                    comMonsterEXPTitle[i].gameObject.SetActive(true);
                                    comMonsterEXP[i].text = string.Format("{0:n0}", monsterData.ExpFromLevel);
                                    comMonsterEXPNext[i].text = "/" + string.Format("{0:n0}", monsterData.ExpBaseForNextLevel);
                                }

                                if (m_info.memberMonsterGainedNetExp[i] >= masterDataManager.Instance.EXP_BIG_RESULT)
                                {
                                    m_comMonsterEXPDiffLarge[i].gameObject.SetActive(true);
                                    m_comMonsterEXPDiffLarge[i].text = string.Format("{0:n0}", m_info.memberMonsterGainedNetExp[i]);
                                }
                                else
                                {
                                    m_comMonsterEXPDiff[i].gameObject.SetActive(true);
                                    m_comMonsterEXPDiff[i].text = string.Format("{0:n0}", m_info.memberMonsterGainedNetExp[i]);
                                }

                                GameSoundManager.Instance.stopLoopSe();

                                PlayMonsterExpAnimation(i + 1);
                            }
                        }),
                        "oncompletetarget", this.gameObject
                        ));
    }

    private void MonsterJumpAnimation(int i, bool skip = false)
    {
        // Replaces the slot's icon with its large picture at y 80 and raises it to y 150 over 1 s,
        // starting the level-up particles as it moves. Gains of EXP_BIG_RESULT or more use the
        // large particle effect.
        UITexture level1Texture = comMonsterPics[i];
        UITexture portraitTexture = comMonsterIcons[i];
        ParticleSystem psLevelUpEffect = psMonsterLevelUpEffects[i];

        if (m_info.memberMonsterGainedNetExp[i] >= masterDataManager.Instance.EXP_BIG_RESULT)
        {
            psLevelUpEffect = psMonsterLevelUpEffectsLarge[i];
        }

        // A picture already at y 150 has already jumped, so it is not jumped again.
        if (level1Texture.transform.localPosition.y == 150)
            return;
        Util.SetLocalY(level1Texture.transform, 80);
        level1Texture.gameObject.SetActive(true);
        portraitTexture.gameObject.SetActive(false);
        Color col = level1Texture.color;
        col.a = 1f;
        level1Texture.color = col;
        psLevelUpEffect.gameObject.SetActive(false);

        iTween.MoveTo(level1Texture.gameObject, iTween.Hash(
                        "name", "StageClear",
                        "y", 150,
                        "time", 1f,
                        "islocal", true,
                        "onstart", new Action<float>((value) =>
                        {
                            psLevelUpEffect.gameObject.SetActive(true);
                            psLevelUpEffect.Play();
                        }),
                        "oncomplete", new Action<float>((value) =>
                        {
                            // DialogTapped passes skip = true, so the drop follows at once when
                            // the jump completes. Normal gauge passes call the drop themselves
                            // after the last pass.
                            if (skip)
                                MonsterDropAnimation(i);
                        })
                      ));
    }

    private void MonsterLevelUpAnimation(int i)
    {
        // Shows the level-up text, plays its particle system if it has one, and plays the level-up
        // sound.
        goMonsterLevelUpTexts[i].SetActive(true);
        ParticleSystem ps = goMonsterLevelUpTexts[i].GetComponent<ParticleSystem>();
        if (ps != null)
            ps.Play();
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MONSTER_LV_UP, false, false, ADVLoader.PLY_ID._PLY_ID_OPTION_SE);
    }

    private void MonsterDropAnimation(int i)
    {
        // Stops both particle effects, then moves the picture down to y 100 in 0.2 s while fading
        // it from 1 to 0. When the move finishes, the picture is hidden and the icon shown again.
        psMonsterLevelUpEffects[i].Stop();
        psMonsterLevelUpEffectsLarge[i].Stop();
        // Normally waits 0.5 s before dropping, but drops at once after gaining more than one
        // level.
        float time = 0.5f;
        if (lvDiff[i] > 1)
            time = 0;

        iTween.MoveTo(comMonsterPics[i].gameObject, iTween.Hash(
        "name", "StageClear",
        "y", 100,
        "time", 0.2f,
        "delay", time,
        "islocal", true,
        "easetype", iTween.EaseType.easeInQuad,
        "oncomplete", new Action<float>((value) =>
            {
                comMonsterPics[i].gameObject.SetActive(false);
                comMonsterIcons[i].gameObject.SetActive(true);
            }),
            "oncompletetarget", this.gameObject
        ));

        // Resets the icon to full opacity before it reappears.
        Color col = comMonsterIcons[i].color;
        col.a = 1f;
        comMonsterIcons[i].color = col;
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "name", "StageClear",
            "from", 1,
            "to", 0,
            "time", 0.2f,
            "delay", time,
            "onupdate", new Action<float>((value) =>
            {
                col = comMonsterPics[i].color;
                col.a = value;
                comMonsterPics[i].color = col;
            }),
            "onupdatetarget", this.gameObject
        ));
    }

    private void ClearMonsterEffect(int i)
    {
        // Stops and turns off both particle effects for slot i.
        psMonsterLevelUpEffects[i].Stop();
        psMonsterLevelUpEffectsLarge[i].Stop();
        psMonsterLevelUpEffects[i].gameObject.SetActive(false);
        psMonsterLevelUpEffectsLarge[i].gameObject.SetActive(false);
    }


    /// <summary>
    /// State for the player gauge passes. loopTime counts the level-ups still to show and drops by
    /// one per pass, and the pass run with loopTime 0 ends at finalRatio.
    /// </summary>
    private int loopTime;
    private float finalRatio;
    private bool reachMaxLevel;
    private IEnumerator StartPlayerRankAnimation()
    {
        // Works out the player's level-ups from the EXP before the battle plus the gained EXP, and
        // starts the gauge chain. Example: level 5 rising to 7 sets loopTime 2, giving two full
        // passes with level-up modals, then a last pass to finalRatio.
        if (playerAnimationFinished)
            yield break;

        int preLevel = Singleton<StageResultManager>.Instance.getPreLevel();
        int preExp = Singleton<StageResultManager>.Instance.getPreExp();
        int finalLv = CalcUser.CalcLevel(preExp + m_info.gainedExp);

        userData ud = masterDataManager.Instance.userDataInfo;
        if (!CalcUser.IsLevelMax(preLevel))
        {
            loopTime = finalLv - preLevel;
            if (!CalcUser.IsLevelMax(finalLv))
            {
                // The final ratio comes from userDataInfo, which holds the values after the
                // battle, and not from the values before it.
                finalRatio = ((float)ud.Exp - (float)CalcUser.CalcExp(ud.Lv)) / ((float)CalcUser.CalcExp(ud.Lv + 1) - (float)CalcUser.CalcExp(ud.Lv));
                reachMaxLevel = false;
            }
            else
            {
                finalRatio = 0;
                reachMaxLevel = true;
            }
            PlayPlayerExpGaugeAnimation();
        }
        else
        {
            playerAnimationFinished = true;
        }
        // Adds the gained EXP to the stored previous EXP whether or not a gauge animation ran.
        Singleton<StageResultManager>.Instance.AddPreExp(m_info.gainedExp);
        yield break;
    }

    private void PlayPlayerExpGaugeAnimation()
    {
        // Each pass plays a looping gauge sound that oncomplete stops.
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EXP_GAUGE_UP, true, false, ADVLoader.PLY_ID._PLY_ID_OPTION_SE);
        iTween.ValueTo(this.gameObject, iTween.Hash(
                        "name", "StageClear",
                        "from", comPlayerExpGauge.value,
                        "to", loopTime == 0 ? finalRatio : 1,
                        "time", (loopTime == 0 ? finalRatio - comPlayerExpGauge.value : 1 - comPlayerExpGauge.value) * gaugeTime,
                        "onupdate", new Action<float>((value) =>
                        {
                            comPlayerExpGauge.value = value;
                            int preLv = int.Parse(comPlayerRank.text);
                            // The EXP still needed is the unfilled share of the displayed level's
                            // span. Example: a span of 400 with the gauge at 0.25 shows 300.
                            int needV = (int)((1f - value) * (CalcUser.CalcExp(preLv + 1) - CalcUser.CalcExp(preLv)));
                            comNeedExp.text = string.Format("{0:#,##0}", needV);
                        }),
                        "onupdatetarget", this.gameObject,
                        "oncomplete", new Action<float>((value) =>
                        {
                            GameSoundManager.Instance.stopLoopSe();

                            // The rank label goes up by one after each full pass but not after the
                            // last, partial one.
                            if (loopTime > 0)
                            {
                                int preLevel = int.Parse(comPlayerRank.text) + 1;
                                comPlayerRank.text = string.Format("{0:#,##0}", preLevel);
                            }
                            loopTime--;
                            if (loopTime >= 0)
                            {
                                comPlayerExpGauge.value = 0;
                                // When the last level-up reaches max level, only "0" is shown as
                                // needed EXP and no further pass is started. Otherwise a level-up
                                // modal opens between passes, and its close callback starts the
                                // next pass. While the shop is open the modal is skipped and the
                                // next pass starts at once.
                                if (loopTime == 0 && reachMaxLevel)
                                {
                                    comNeedExp.text = "0";
                                }
                                else if (!m_purchaseWindowOpened)
                                {
                                    Dictionary<string, object> args = new Dictionary<string, object>();
                                    args.Add("currentLevel", int.Parse(comPlayerRank.text));
                                    UIManager.ShowModalNoBgmFade("ModalStageClearLevelUp", args,
                                        (Dictionary<string, object> x) =>
                                        {
                                            PlayPlayerExpGaugeAnimation();
                                        }
                                    );
                                }
                                else
                                {
                                    PlayPlayerExpGaugeAnimation();
                                }
                            }
                            else
                            {
                                // After the last pass, the exact needed EXP comes from the user's
                                // data and the phase is marked finished.
                                userData data = masterDataManager.Instance.userDataInfo;
                                int needV = CalcUser.CalcExp(data.Lv + 1) - data.Exp;
                                comNeedExp.text = string.Format("{0:#,##0}", needV);

                                playerAnimationFinished = true;
                            }
                        }),
                        "oncompletetarget", this.gameObject
                        ));
    }

    /// <summary>
    /// インベントリにある進化素材の中に、現在召喚できる動物が存在するか
    /// </summary>
    /// <returns>存在したらそのモンスターID、なければ0</returns>
    private int CheckMonsterCanEvolve()
    {
        // Only MATERIAL rewards are checked. Each is mapped to its monster master record, and the
        // ids that MonsterManager says can evolve are kept.
        List<ResultItem> materialList = new List<ResultItem>();
        foreach (ResultItem item in resultItemList)
        {
            if (item.AssetCategory == AssetData.CATEGORY.MATERIAL)
            {
                materialList.Add(item);
            }
        }

        if (materialList.Count > 0)
        {
            List<int> monsterCanEvolve = new List<int>();
            for (int i = 0; i < materialList.Count; i++)
            {
                int materialId = materialList[i].AssetId;
                monsterMasterData monsterData = masterDataManager.Instance.getMaterialMonsterMasterData(materialId);
                if (MonsterManager.IsMonsterCanEvolve(monsterData.MonsterId))
                {
                    monsterCanEvolve.Add(monsterData.MonsterId);
                }
            }

            int currentMonsterId = 0;
            // The monster from getMyMonsterUserData is returned first if it is in the list;
            // otherwise the first match in reward order is returned. With no match the result is
            // 0.
            userMonsterData monsterUserData = MonsterManager.getMyMonsterUserData();
            if (monsterUserData != null)
            {
                currentMonsterId = monsterUserData.MonsterId;
            }

            if (monsterCanEvolve.Count > 0)
            {
                // 見つかった（装備している）進化素材モンスターを返す
                for (int i = 0; i < monsterCanEvolve.Count; i++)
                {
                    if (currentMonsterId > 0 && monsterCanEvolve[i] == currentMonsterId)
                    {
                        return currentMonsterId;
                    }
                }

                // 装備中の進化素材モンスターがなければ先頭にあるモンスターを返す
                return monsterCanEvolve[0];
            }
        }

        return 0;
    }

    private void ShowTextAnimation(UILabel label, string msg, System.Action cb = null)
    {
        // Typewriter effect: a tween from 0 to length - 1 shows that many leading characters,
        // rounded down. On completion the full text is written and the callback runs. A
        // 30-character message takes 0.3 s.
        iTween.ValueTo(this.gameObject, iTween.Hash(
            "name", "StageClear",
            "from", 0,
            "to", msg.Length - 1,
            "time", msg.Length * secondsPerCharacter,
            "onupdate", new Action<float>((value) =>
            {
                label.text = msg.Substring(0, (int)value);
            }),
            "onupdatetarget", this.gameObject,
            "oncomplete", new Action<float>((value) =>
            {
                label.text = msg;
                if (cb != null)
                    cb();
            }),
            "oncompletetarget", this.gameObject
        ));
    }

    private void AddResultEvent(ResultItem _item)
    {
        resultEventResultList.Add(_item);
    }

    private void AddResultMana(ResultItem _item)
    {
        this.resultManaList.Add(_item);
    }

    private void AddResultItem(ResultItem _item)
    {
        this.resultItemList.Add(_item);
    }

    private IEnumerator StartBonusItemAnimation()
    {
        // Shows the post-result modals one after another. Each one is waited on by polling its
        // flag at the end of every frame, and the chain ends by setting ANIMATION_END.
        bool isWaitAnim = false;

        // Waits MONSTER_ANIMATION_SKIPPABLE_TIME first if any slot gained EXP_BIG_RESULT or more.
        for (int i = 0; i < 4; i++)
        {
            if (m_info.memberMonsterGainedNetExp[i] >= masterDataManager.Instance.EXP_BIG_RESULT)
            {
                isWaitAnim = true;
            }
        }

        if (isWaitAnim)
        {
            yield return new WaitForSeconds(MONSTER_ANIMATION_SKIPPABLE_TIME);
        }

        SetGameObjVisible(true, bgPanel.gameObject);

        string manaText = string.Empty;
        // The mana modal opens only when the mana list has entries and totalMana is above 0.
        if (resultManaList.Count > 0)
        {
            for (int i = 0; i < resultManaList.Count; i++)
            {
                string temp = resultManaList[i].DisplayName;
                manaText += temp + System.Environment.NewLine;
            }
            if (m_info.totalMana > 0)
            {
                UIBase modal = UIManager.ShowModalNoBgmFade("ModalStageClearRewardMana", null,
                    (Dictionary<string, object> x) =>
                    {
                        rewardTextAnimationEnds = true;
                    }
                );

                UILabel message = modal.transform.FindChild("wrap/MessageBG/Message").GetComponent<UILabel>();
                BoxCollider col = modal.transform.FindChild("wrap/TapArea").GetComponent<BoxCollider>();
                // The modal's tap area stays off until the mana count-up completes, so it cannot
                // be closed before then.
                col.enabled = false;
                if (manaText != string.Empty)
                {
                    ShowTextAnimation(message, manaText, () =>
                                      {
                                          rewardTextAnimationEnds = true;
                                      });
                }

                int previousMana = Singleton<StageResultManager>.Instance.getPreMana();
                UILabel totalManaLabel = modal.transform.FindChild("wrap/mana_amounts/GetTotalMana/Num_GetTotalMana").GetComponent<UILabel>();
                totalManaLabel.text = string.Format("{0:#,##0}", previousMana);
                UILabel obtainedManaLabel = modal.transform.FindChild("wrap/mana_amounts/GetMana/Num_GetMana").GetComponent<UILabel>();
                obtainedManaLabel.text = string.Format("{0:#,##0}", m_info.totalMana);

                // The first wait ends when the reward text finishes typing or the modal closes,
                // since both set the flag.
                while (!rewardTextAnimationEnds)
                {
                    yield return new WaitForEndOfFrame();
                }

                yield return new WaitForSeconds(0.5f);

                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_RESULT_MANA_COUNT, false, false, ADVLoader.PLY_ID._PLY_ID_OPTION_SE);

                rewardTextAnimationEnds = false;
                // Counts the gained mana into the total. The tween runs value from totalMana to 0,
                // and total = previous + mana - value. Example: previous 1000 and mana 300 show
                // 1200 total and 100 gained when value is 100.
                iTween.ValueTo(this.gameObject, iTween.Hash(
                    "name", "StageClear",
                    "from", m_info.totalMana,
                    "to", 0,
                    "time", 0.5f,
                    "onupdate", new Action<float>((value) =>
                    {
                totalManaLabel.text = string.Format("{0:#,##0}", previousMana + m_info.totalMana - (int)value);
                        obtainedManaLabel.text = string.Format("{0:#,##0}", value);
                    }),
                    "onupdatetarget", this.gameObject,
                    "oncomplete", new Action<float>((value) =>
                    {
                        GameSoundManager.Instance.stopLoopSe();
                totalManaLabel.text = string.Format("{0:#,##0}", previousMana + m_info.totalMana);
                        obtainedManaLabel.text = "0";
                        col.enabled = true;
                    }),
                    "oncompletetarget", this.gameObject
                ));

                // The flag was cleared before the count-up, and the tween's completion only turns
                // the tap area back on. This second wait therefore ends only when the player
                // closes the modal, after which the mana is added to the stored previous value.
                while(!rewardTextAnimationEnds)
                {
                    yield return new WaitForEndOfFrame();
                }

                Singleton<StageResultManager>.Instance.AddPreMana(m_info.totalMana);
            }
        }

        bool isEndAnim = false;

        // 実績 
        isEndAnim = false;
        // The challenge modal opens only if some status entry is above 1.
        if( masterDataManager.Instance.worldQuestData.dungeonResultData.ChallengeComplete != null && masterDataManager.Instance.worldQuestData.dungeonResultData.ChallengeComplete.Length > 0 )
        {
            int[] newStatus = masterDataManager.Instance.worldQuestData.dungeonResultData.ChallengeComplete;
            bool newCheck = false;
            for( int i = 0; i < newStatus.Length; i++ ) {
                if( newStatus[i] > 1 ) {
                    newCheck = true;
                }
            }
            if( newCheck ) {
                Dictionary<string, object> resultParams = new Dictionary<string, object>();
                resultParams.Add("stageId",m_info.stageID);
                resultParams.Add("newCompleteStatus",newStatus);
                UIManager.ShowModalNoBgmFade( "ModalChallenge",resultParams,
                    (x) =>
                    {
                        isEndAnim = true;
                    }
                );
                while( !isEndAnim ) {
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        isEndAnim = false;
        // Builds the reward list with MONSTER_CHUNK items first, sorted by ascending AssetId, then
        // all other items in their original order. Example: chunks 30 and 12 plus one material
        // become 12, 30, material.
        if (resultItemList.Count > 0)
        {
            Dictionary<string, object> resultParams = new Dictionary<string, object>();
            List<ResultItem> _itemList = new List<ResultItem>();
            List<ResultItem> _chunkList = new List<ResultItem>();
            foreach (ResultItem _item in resultItemList)
            {
                if (_item.AssetCategory == AssetData.CATEGORY.MONSTER_CHUNK)
                {
                    _chunkList.Add(_item);
                }
            }
            if (_chunkList.Count > 0)
            {
                _chunkList.Sort((ResultItem x, ResultItem y) => { return (x.AssetId - y.AssetId); });
                foreach (ResultItem _item in _chunkList)
                {
                    _itemList.Add(_item);
                }
            }
            foreach (ResultItem _item in resultItemList)
            {
                if (_item.AssetCategory != AssetData.CATEGORY.MONSTER_CHUNK)
                {
                    _itemList.Add(_item);
                }
            }
            resultParams.Add("itemList", _itemList);
            resultParams.Add("resultExRewardAfs",this.resultExtraRewardArtifactList);
            UIManager.ShowModalNoBgmFade("ModalStageClearRewardList", resultParams,
                        (Dictionary<string, object> x) =>
                        {
                            isEndAnim = true;
                        }
                    );

            while (!isEndAnim)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        isEndAnim = false;
        if (resultEventResultList.Count > 0)
        {
            Dictionary<string, object> resultParams = new Dictionary<string, object>();
            resultParams.Add("resultItemList", resultEventResultList);
            UIManager.ShowModalNoBgmFade("ModalStageClearSkillEvent", resultParams,
                        (Dictionary<string, object> x) =>
                        {
                            isEndAnim = true;
                        }
                    );

            while (!isEndAnim)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // An awaken unlock takes priority over an extra-episode unlock, and the effect plays only
        // when both its monster and ability ids are above 0.
        int _awakenEffectMonsterId = 0;
        int _awakenEffectAbilityId = 0;
        if (m_info.IsEnableAwaken)
        {
            _awakenEffectMonsterId = m_info.awakenMonsterId;
            _awakenEffectAbilityId = m_info.awakenAbilityId;
        }
        else if (m_info.IsEnableExtraEpisode)
        {
            _awakenEffectMonsterId = m_info.ExAbilityUnlockMonsterId;
            _awakenEffectAbilityId = m_info.ExAbilityUnlockAbilityId;
        }

        if (_awakenEffectMonsterId > 0 && _awakenEffectAbilityId > 0)
        {
            // A preview types out a message naming the monster and holds for 2.5 s. Then the
            // ArousalAbility prefab is created under the effect panel with the monster and ability
            // textures. In episode mode it gets the episode titles instead of the normal title.
            comEffectPanel.gameObject.SetActive(true);
            SetPanelDepthByParent(comEffectPanel, 1);

            comEffectPanel.transform.FindChild("PreEffect").gameObject.SetActive(true);
            MonsterManager.SetMonsterTexture(_awakenEffectMonsterId, comEffectPanel.transform.FindChild("PreEffect/abilityMonster").GetComponent<UITexture>());
            UILabel label = comEffectPanel.transform.FindChild("PreEffect/MessageBG/Message").GetComponent<UILabel>();
            string msg = UIManager.LocalizeKey("STAGE_CLEAR_AWAKEN");
            if (m_info.IsEnableExtraEpisode)
            {
                msg = UIManager.LocalizeKey("STAGE_CLEAR_EPISODE");
            }
            msg = string.Format(msg, masterDataManager.Instance.getMonsterMasterData(_awakenEffectMonsterId).MonsterName);
            rewardTextAnimationEnds = false;
            ShowTextAnimation(label, msg, () =>
            {
                rewardTextAnimationEnds = true;
            });

            while (!rewardTextAnimationEnds)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(2.5f);
            comEffectPanel.transform.FindChild("PreEffect").gameObject.SetActive(false);

            GameObject goAwakenAnimationRef = AssetManager.LoadGameObject("Quest/Parts/ArousalAbility", string.Empty, typeof(GameObject)) as GameObject;
            GameObject go = GameObject.Instantiate(goAwakenAnimationRef);
            ArousalAnimationManager animManager = go.GetComponent<ArousalAnimationManager>();
            Transform trans = go.transform;
            trans.parent = comEffectPanel.transform;
            trans.localScale = Vector3.one;
            trans.localPosition = Vector3.zero;

            UIUtil.RecursiveLayerChange(go.transform, LayerMask.NameToLayer("2DNoBlur"));

            MonsterManager.SetMonsterTexture(_awakenEffectMonsterId, trans.FindChild("abilityMonster").GetComponent<UITexture>());

            AbilityTable.AbilityData amd = MasterDataAssets.GetAbilityRecord(_awakenEffectAbilityId);
            MonsterManager.SetMonsterTexture(_awakenEffectMonsterId, trans.FindChild("abilityMonsterWave").GetComponent<UITexture>());
            MonsterManager.SetAbilityIconTexture(_awakenEffectAbilityId, trans.FindChild("abilityIcon").GetComponent<UITexture>());
            MonsterManager.SetAbilityIconTexture(_awakenEffectAbilityId, trans.FindChild("abilityIconActive").GetComponent<UITexture>());
            trans.FindChild("abilityName").GetComponent<UILabel>().text = amd.Name;

            //エクストラエピソードで解放された場合
            if (m_info.IsEnableExtraEpisode)
            {
                animManager.SetPlayMode(ArousalAnimationManager.PLAY_TYPE.EPISODE);

                trans.FindChild("abilityTitle").GetComponent<UILabel>().text = string.Empty;
                UILabel _long1 = trans.FindChild("abilityTitleLong1").GetComponent<UILabel>();
                UIUtil.SetActive( _long1.gameObject, true);
                _long1.text = UIManager.LocalizeKey("EX_ABILITY_GET_TITLE_1");
                UILabel _long2 = trans.FindChild("abilityTitleLong2").GetComponent<UILabel>();
                UIUtil.SetActive(_long2.gameObject, true);
                _long2.text = UIManager.LocalizeKey("EX_ABILITY_GET_TITLE_2");
                trans.FindChild("abilityText1").GetComponent<UILabel>().text = UIManager.LocalizeKey("EX_ABILITY_LIBERATION");
            }

            #region 音声再生スケジュール
            // These sounds are timed against the arousal animation at 0, 0.5, 2.5 and 2.7 s.
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_ABILITY_START, false, false, ADVLoader.PLY_ID._PLY_ID_OPTION_SE);
            StartCoroutine(delayPlaySE(0.5f, (int)GameSoundManager._SOUND_SE._SOUND_SE_ABILITY_SPARK));
            StartCoroutine(delayPlaySE(2.5f, (int)GameSoundManager._SOUND_SE._SOUND_SE_ABILITY_FINISH));
            StartCoroutine(delayPlaySE(2.7f, (int)GameSoundManager._SOUND_SE._SOUND_SE_ABILITY_BREAK));
            #endregion
            // Waits until IsPlaying becomes true, then until the animation ends. IsPlaying stays
            // true once set, so the end is read from the object's Animation.
            while( !animManager.IsPlaying ) {
                yield return new WaitForEndOfFrame();
            }
            Animation arousalAnim = go.GetComponent<Animation>();
            while( arousalAnim != null && arousalAnim.isPlaying ) {
                yield return new WaitForEndOfFrame();
            }
        }

        // Lobiシェア
        if( RecWrapper.Instance.IsCapturing ) {
            // If recording is on, it is stopped first. The share modal opens only when the
            // recording type and a finished movie allow it; otherwise the chain goes on at once.
            bool isLobiEnd = false;
            // まずは終了
            RecWrapper.Instance.StopRecoding();
            // ネイティブシェアの場合
            if( RecWrapper.Instance.IsLobiRec && RecWrapper.Instance.HasMovie ) {
                UIManager.ShowModal("ModalLobiShare", null,
                                    (Dictionary<string, object> x) => {
                                        isLobiEnd = true;
                                    },
                                    false
                );
            }
            else {
                isLobiEnd = true;
            }
            while( !isLobiEnd ) {
                yield return new WaitForEndOfFrame();
            }
        }

        // ミラージュ解放
        isEndAnim = false;
        // The mirage unlock animation shows only when the result names a positive mirage monster,
        // and it gets that monster's layer and stage id.
        if ( masterDataManager.Instance.worldQuestData.dungeonResultData.mirageUnlockMonster > 0 )
        {
            Dictionary<string, object> args = new Dictionary<string, object>();
            args.Add("monsterId",masterDataManager.Instance.worldQuestData.dungeonResultData.mirageUnlockMonster);
            args.Add("layer",masterDataManager.Instance.worldQuestData.dungeonResultData.mirageUnlockLayer);
            args.Add("stageId",masterDataManager.Instance.worldQuestData.dungeonResultData.mirageStageId);
            UIManager.ShowModalNoBgmFade("ModalMirageReleaseAnimation", args,
                        (Dictionary<string, object> x) =>
                        {
                            isEndAnim = true;
                        }
                    );

            while (!isEndAnim)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        //神の宮殿：階層初回クリア演出
        isEndAnim = false;
        // For a stage with a boss monster, the detail popup shows only when that boss's completion
        // data reports new trophies.
        if ((worldStageMastrData != null) && (worldStageMastrData.bossMonsterID > 0))
        {
            EventCompletionMonsterItem compData = masterDataManager.Instance.userCompletionData.GetMonsterData().GetMonsterItemData(worldStageMastrData.bossMonsterID);
            if (compData != null && compData.CheckForNewTrophies())
            {
                Dictionary<string, object> args = new Dictionary<string, object>();
                args.Add("MonsterId", worldStageMastrData.bossMonsterID);
                args.Add("Layout", PopupDivinePalaceOrdealDetail.Layout.RESULT);
                args.Add("UseTab", (WorldEventDifficultyInfo.DIFFICULTY)worldStageMastrData.difficulty);
                UIManager.ShowModalNoBgmFade("PopupDivinePalaceOrdealDetail", args, (Dictionary<string, object> x) => { isEndAnim = true; });
                while (!isEndAnim)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        //転生クエストであれば演出を表示
        if (worldStageMastrData != null && worldStageMastrData.Type == 11)
        {
            monsterMasterData monsterMstData = masterDataManager.Instance.getRebirthMonsterMasterDataFromStageId(worldStageMastrData.WorldStageID);
            int prevMonsterId = monsterMstData.EvolutionBeforeID;
            userMonsterData userMonster = masterDataManager.Instance.userMonster.GetUserMonsterData(prevMonsterId);

            if (userMonster != null)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("TitleName", m_info.stageName);
                param.Add("RebirthMonsterMstData", monsterMstData);
                param.Add("UserMonsterData", userMonster);

                UIManager.ShowModalNoBgmFade("PopupRebirthQuestResult", param, m_callback);
                m_returnData.Clear();
                m_callback = null;
            }
        }

        // An evolvable monster's popup takes priority over the synergy hint. It also takes over
        // m_callback and is not waited on, while the hint popup is. If the rebirth popup ran
        // first, m_callback is already null here.
        int _id = CheckMonsterCanEvolve();
        int evolvableMonsterId = 0;
        if (_id != 0)
        {
            evolvableMonsterId = MonsterManager.GetMonsterDataByMonsterID(_id, false).data.UserMonsterId;
        }

        if ( evolvableMonsterId != 0 )
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("userMonsterId", evolvableMonsterId);
            UIManager.ShowModalNoBgmFade("PopupEvolveInfo", param, m_callback);
            m_returnData.Clear();
            m_callback = null;
        }
        else
        {
            DungeonResultData resultData = masterDataManager.Instance.worldQuestData.dungeonResultData;

            bool isPartyTipsEnd = false;

            if (resultData != null && resultData.HasAdviceResult && resultData.adviceResultData.Length > 0)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("hintList", resultData.adviceResultData);
                UIManager.ShowModal("PopupSynergyHint", param, x=> {
                    isPartyTipsEnd = true;
                });
            }
            else
            {
                isPartyTipsEnd = true;
            }

            while(!isPartyTipsEnd)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // Update hides the window on the next frame.
        mState = RESULT_STATE.ANIMATION_END;
    }

    ///ギルド作成ボタンタップ時
    public void OnTapGuildCreate()
    {
        // Ignored while the shop is open. The overlay is hidden while the guild popup is up and
        // restored in its callback.
        if (m_purchaseWindowOpened)
        {
            return;
        }

        if (m_mpbOverlay != null)
        {
            m_mpbOverlay.SetActive(false);
        }

        Dictionary<string, object> args = new Dictionary<string, object>();
        args.Add("ParamList", WidgetGuildEditStep.GetSlideHelpParam(WidgetGuildEditStep.SLIDE_TYPE.GUILD_MAKE));
        args.Add("from", PopupSlideGuildEdit.FROM_TYPE.MULTI_RESULT);

        UIManager.ShowModal("PopupSlideGuildEdit", args, (result) => {
            if (m_mpbOverlay != null)
            {
                m_mpbOverlay.SetActive(true);
            }

            // Being in a guild once the popup closes means a guild was just created. The create
            // button goes away, the title switches to INVITE if the new role can recruit, and the
            // title tweens and sound play.
            if (Singleton<GuildManager>.Instance.IsInGuild())
            {
                //ギルドを作成したので、ギルドボタンを消す処理など
                m_btnCloseLeft.SetActive(false);
                m_btnGuildCreate.SetActive(false);
                m_btnCloseCenter.SetActive(true);

                bool isInvitePermission = GuildMemberData.IsPermission(Singleton<GuildManager>.Instance.GetSelfRole(), GuildMemberData.PERMISSION.RECRUIT_ACT);
                if (isInvitePermission)
                {
                    if (m_mpbOverlay != null)
                    {
                        m_mpbOverlay.SetViewType(GUILD_VIEW_TYPE.INVITE);
                    }
                    SetMultiPlayerTitleLabel(GUILD_VIEW_TYPE.INVITE);
                }

                //エフェクト表示
                m_guildCreateEffect.SetActive(true);
                TweenAlpha ta = m_withPlayersTitleObj.GetComponent<TweenAlpha>();
                if (ta != null)
                {
                    ta.enabled = true;
                }
                TweenPosition tp = m_withPlayersTitleObj.GetComponent<TweenPosition>();
                if (tp != null)
                {
                    tp.enabled = true;
                }

                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_CHANGE_TRIBE, false, false, ADVLoader.PLY_ID._PLY_ID_OPTION_SE);
            }
        });
    }

    public void DialogTapped()
    {
        // Handles a tap or the back key according to the current state. Taps while the shop is
        // open, or in states not listed, do nothing.
        if (m_purchaseWindowOpened)
        {
            return;
        }

        switch (mState)
        {
            case RESULT_STATE.MONSTER_ANIMATION:
                // Shows the bonus icons and EXP text in their final form, as StartMonsterAnimation
                // would.
                if (m_info.isExpCampaign)
                {
                    m_expCampaignIcon.SetActive(true);
                    m_borgIcon.SetActive(false);
                }
                else
                {
                    if (m_info.isBorgCampaign)
                    {
                        m_borgIcon.SetActive(true);
                    }
                    else
                    {
                        m_borgIcon.SetActive(false);
                    }
                }

                if (m_info.elementalCardBoost > 0)
                {
                    goCardBonus.SetActive(true);
                }
                else
                {
                    goCardBonus.SetActive(false);
                }

                SetExpText();

                // Within the first MONSTER_ANIMATION_SKIPPABLE_TIME, a tap does not skip if any
                // slot gained EXP_BIG_RESULT or more.
                if (m_monsterAnimationTime > 0f)
                {
                    for (int j = 0; j < m_info.memberMonsterGainedNetExp.Length; j++)
                    {
                        if (m_info.memberMonsterGainedNetExp[j] >= masterDataManager.Instance.EXP_BIG_RESULT)
                        {
                            return;
                        }
                    }
                }

                // The skip marks the phase finished and stops every tween named "StageClear". It
                // then resets every slot's picture and icon and writes the final values for slots
                // not yet at END.
                monsterAnimationFinished = true;
                GameSoundManager.Instance.stopLoopSe();

                iTween.StopByName(this.gameObject, "StageClear");
                StopCoroutine(StartMonsterAnimation());
                for (int i = 0; i < member.Length; i++)
                {
                    StopCoroutine(PlayMonsterExpBonusAnimation(i));
                    goMonsterLevelUpTexts[i].SetActive(false);
                    comMonsterPics[i].gameObject.SetActive(false);
                    comMonsterIcons[i].gameObject.SetActive(true);
                    Util.SetLocalY(comMonsterPics[i].transform, 60);
                    m_comMonsterEXPBonusLabel[i].gameObject.SetActive(false);

                    if (member[i] == null || monsterAnimationState[i] == MONSTER_ANIMATION_STATE.END)
                        continue;

                    // Compares the level before the battle with member data after it. Example:
                    // level 10 before and 12 after gives a level-up shown as "+2", with HP and
                    // attack diffs taken between those two levels.
                    bool hasLevelUp = m_info.memberMonsterCurrentLv[i] != member[i].Level;
                    bool isMaxLevel = CalcMonster.IsLevelMax(member[i].MonsterId, member[i].Level);
                    monsterMasterData masterData = masterDataManager.Instance.getMonsterMasterData(member[i].MonsterId);

                    if (isMaxLevel)
                    {
                        comExpGauge[i].value = 0;
                        comExpGauge[i].gameObject.SetActive(false);
                        goMonsterLevelMaxTexts[i].SetActive(true);
                    }
                    else
                    {
                        comExpGauge[i].value = (float)(member[i].Exp - CalcMonster.CalcExp(masterData, member[i].Level)) / (float)(CalcMonster.CalcExp(masterData, member[i].Level + 1) - CalcMonster.CalcExp(masterData, member[i].Level));
                        userMonsterData monsterData = masterDataManager.Instance.userMonster.GetUserMonsterData(member[i].MonsterId);
                        comMonsterEXPTitle[i].gameObject.SetActive(true);
                        comMonsterEXP[i].text = "" + monsterData.ExpFromLevel;
                        comMonsterEXPNext[i].text = "/" + monsterData.ExpBaseForNextLevel;
                        if (m_info.memberMonsterGainedNetExp[i] >= masterDataManager.Instance.EXP_BIG_RESULT)
                        {
                            m_comMonsterEXPDiffLarge[i].gameObject.SetActive(true);
                            m_comMonsterEXPDiffLarge[i].text = string.Format("{0:n0}", m_info.memberMonsterGainedNetExp[i]);
                            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_MONSTER_GET, false, false, ADVLoader.PLY_ID._PLY_ID_OPTION_SE);
                        }
                        else
                        {
                            m_comMonsterEXPDiff[i].gameObject.SetActive(true);
                            m_comMonsterEXPDiff[i].text = string.Format("{0:n0}", m_info.memberMonsterGainedNetExp[i]);
                        }
                    }
                    if (hasLevelUp)
                    {
                        int hp = CalcMonster.CalcHp(member[i].MonsterId, member[i].Level) - CalcMonster.CalcHp(member[i].MonsterId, m_info.memberMonsterCurrentLv[i]);
                        int atk = CalcMonster.CalcAttack(member[i].MonsterId, member[i].Level, member[i].Souls) - CalcMonster.CalcAttack(member[i].MonsterId, m_info.memberMonsterCurrentLv[i], member[i].Souls);
                        comMonsterHP[i].text = string.Format("{0:#,##0}", CalcMonster.CalcHp(member[i].MonsterId, member[i].Level, member[i].Souls));
                        comMonsterATK[i].text = string.Format("{0:#,##0}", CalcMonster.CalcAttack(member[i].MonsterId, member[i].Level, member[i].Souls));
                        comMonsterLevel[i].text = string.Format("{0:#,##0}", member[i].Level);
                        comMonsterHPDiff[i].gameObject.SetActive(true);
                        comMonsterATKDiff[i].gameObject.SetActive(true);
                        comMonsterLevelDiff[i].gameObject.SetActive(true);
                        comMonsterHPDiff[i].text = "+" + hp;
                        comMonsterATKDiff[i].text = "+" + atk;
                        comMonsterLevelDiff[i].text = "+" + (member[i].Level - m_info.memberMonsterCurrentLv[i]);
                        TweenScale ts = comMonsterLevel[i].gameObject.GetComponent<TweenScale>();
                        if (ts != null)
                        {
                            ts.ResetToBeginning();
                            ts.PlayForward();
                        }
                    }

                    // Slots that gained no EXP keep their values with no animation.
                    if (m_info.memberMonsterGainedNetExp[i] == 0)
                        continue;

                    // A slot mid-gauge just drops its picture. A slot that never started, and is
                    // not at max level, gets the level-up effect if it levelled and a jump that
                    // drops afterwards.
                    if (monsterAnimationState[i] == MONSTER_ANIMATION_STATE.RUNNING)
                    {
                        MonsterDropAnimation(i);
                    }
                    else if (!isMaxLevel && monsterAnimationState[i] == MONSTER_ANIMATION_STATE.NONE)
                    {
                        if (hasLevelUp)
                            MonsterLevelUpAnimation(i);
                        MonsterJumpAnimation(i, true);
                    }

                }

                // After a skip, the next state is picked with the same rule Update uses.
                if ((m_awakenBonusPoint > 0) && (m_afterAwakenBonus > 0))
                {
                    mState = RESULT_STATE.MONSTER_KAKUSEI_START;
                }
                else
                {
                    mState = RESULT_STATE.PLAYER_RANK_ANIMATION_START;
                }
                break;
            case RESULT_STATE.MONSTER_KAKUSEI:
                // Jumps the awaken count to its final value and goes straight to the rank gauge.
                SkipAwakenAnimation();
                mState = RESULT_STATE.PLAYER_RANK_ANIMATION_START;
                break;
            case RESULT_STATE.PLAYER_RANK_ANIMATION:
                // Stops the rank tweens and writes the final rank, needed EXP and gauge from the
                // user's data before moving to the artifact step.
                GameSoundManager.Instance.stopLoopSe();
                iTween.StopByName(this.gameObject, "StageClear");
                StopCoroutine("StartPlayerRankAnimation");
                userData data = masterDataManager.Instance.userDataInfo;
                comPlayerRank.text = "" + data.Lv;
                if (CalcUser.IsLevelMax(data.Lv))
                {
                    comNeedExp.text = "0";
                    comPlayerExpGauge.value = 0;
                }
                else
                {
                    comNeedExp.text = string.Format("{0:#,##0}", CalcUser.CalcExp(data.Lv + 1) - data.Exp);
                    comPlayerExpGauge.value = ((float)data.Exp - (float)CalcUser.CalcExp(data.Lv)) / ((float)CalcUser.CalcExp(data.Lv + 1) - (float)CalcUser.CalcExp(data.Lv));
                }
                playerAnimationFinished = true;
                mState = RESULT_STATE.PLAYER_ARTIFACT_SLOT_UP_START;
                break;
            case RESULT_STATE.TAP_WAITING:
                // Clears the slot effects, then opens the matching score screen. Each screen's
                // callback sets BONUS_ITEM_ANIMATION_START. The tap area is turned off so later
                // taps do not reach this handler again.
                for (int i = 0; i < member.Length; i++)
                {
                    ClearMonsterEffect(i);
                }

                if (masterDataManager.Instance.worldQuestData.eventRankingScore != null)
                {
                    // A positive TotalScore uses ModalScoreDropBonus. EventType 11 with a negative
                    // totalScore opens the tower ranking list with fixed request values. Any other
                    // ranking score uses ModalScore.
                    if(masterDataManager.Instance.worldQuestData.eventRankingScore.TotalScore > 0)
                    {
                        Action act = () =>
                        {
                            mState = RESULT_STATE.BONUS_ITEM_ANIMATION_START;
                        };
                        Dictionary<string, object> param = new Dictionary<string, object>();
                        param.Add("ResultCB", act);
                        UIManager.ShowModal("ModalScoreDropBonus", param);
                    }
                    //特殊演出：マッチ3・極の塔の特殊演出
                    else if(masterDataManager.Instance.worldQuestData.eventRankingScore.EventType == 11 && masterDataManager.Instance.worldQuestData.eventRankingScore.totalScore < 0)
                    {
                        System.Action<Dictionary<string, object>> backOnResultCB = (dict) =>
                        {
                            mState = RESULT_STATE.BONUS_ITEM_ANIMATION_START;
                        };
                        int worldTowerEventId = masterDataManager.Instance.worldQuestData.towerEventInfo.WorldTowerEventId;
                        int eventType = masterDataManager.Instance.worldQuestData.eventRankingScore.EventType;
                        int[] selectedBattleTypes = { 1 };
                        RankingManager.Instance.SetupRequestData(worldTowerEventId, eventType, selectedBattleTypes, 1, 10, 1, 5, 5, null);
                        RankingManager.OpenRankingList(EventData.EVENT_TYPE.TOWER_MAP, masterDataManager.Instance.worldQuestData.towerEventInfo.WorldTowerEventTitle, false, backOnResultCB, false);
                    }
                    else
                    {
                        Action act = () =>
                        {
                            mState = RESULT_STATE.BONUS_ITEM_ANIMATION_START;
                        };
                        Dictionary<string, object> param = new Dictionary<string, object>();
                        param.Add("ResultCB", act);
                        UIManager.ShowModal("ModalScore", param);
                    }
                }
                else if (masterDataManager.Instance.worldQuestData.soloTowerScoreData != null && masterDataManager.Instance.worldQuestData.soloTowerScoreData.ClearFloorNum() > 0)
                {
                    StartCoroutine(StartSoloTowerScore());
                }
                else
                {
                    mState = RESULT_STATE.BONUS_ITEM_ANIMATION_START;
                }
                comTapAreaCollider.enabled = false;
                break;
            default:
                break;
        }
    }

    private IEnumerator StartSoloTowerScore()
    {
        // Waits for the solo tower score popup, then the all-ranking popup when rankingFlg is
        // positive, and then starts the bonus phase.
        bool isOpen = true;

        UIManager.ShowModal("PopupSoloTowerScore", null, (x) =>
        {
            isOpen = false;
        });

        while (isOpen)
        {
            yield return new WaitForEndOfFrame();
        }

        if (masterDataManager.Instance.worldQuestData.dungeonResultData.rankingFlg > 0)
        {
            isOpen = true;

            UIManager.ShowModal("PopupSoloTowerAllRanking", null, (x) =>
            {
                isOpen = false;
            }, false);

            while (isOpen)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        mState = RESULT_STATE.BONUS_ITEM_ANIMATION_START;
    }

    public override void OnBack()
    {
        // The back key behaves exactly like a tap.
        DialogTapped();
    }

    IEnumerator delayPlaySE(float _time, int _se)
    {
        // Plays the sound after _time seconds. The int is cast back to the sound enum.
        yield return new WaitForSeconds(_time);
        GameSoundManager.Instance.playSE((GameSoundManager._SOUND_SE)_se, false, true, ADVLoader.PLY_ID._PLY_ID_OPTION_SE);
    }

    private void MakeTestResultInfo()
    {
        // Builds a fixed StageResultInfoForUI and stores it in a new m_data under the key
        // MakeResultInfo reads, for use when APIAgent reports a test result.
        m_info = new StageResultInfoForUI();
        m_info.stageID = 1;
        m_info.gainedExp = 15;
        m_info.totalMana = 8300;
        m_info.ExAbilityUnlockMonsterId = 1872;
        m_info.ExAbilityUnlockAbilityId = 1864;
        m_info.memberMonsterGainedNetExp = new int[4];
        m_info.memberMonsterGainedNetExp[0] = 100000;
        m_info.memberMonsterGainedNetExp[1] = 500000;
        m_info.memberMonsterGainedNetExp[2] = 500000;
        m_info.memberMonsterGainedNetExp[3] = 500000;
        m_info.isBorgCampaign = false;
        m_info.elementalCardBoost = 2;
        m_info.totalExpBoost = 2;

        m_data = new Dictionary<string, object>();

        m_data.Add("StageResultInfoForUI", m_info);
    }

    private void SetAwakenBonusIcon(userMonsterData monsterData)
    {
        // Shows the awaken badge, plays ResultAwakeRate if an animation is set and prints the
        // bonus. For example, a bonus of 3 prints "+3.0%".
        m_awakenBonus.SetActive(true);

        if (m_animation != null)
        {
            m_animation.Play("ResultAwakeRate");
        }

        // Parses the monster's percent text after removing "%", with invariant culture, so "12.5%"
        // becomes 12.5. If parsing fails, the error is logged and the before value stays 0.
        m_beforeAwakenBonus = 0;
        try
        {
            m_beforeAwakenBonus = float.Parse(monsterData.SecretAbilityPercent.Replace("%", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (System.Exception ee)
        {
            Debug.Log(ee);
        }

        UILabel kakuseiLabel = m_awakenBonus.transform.FindChild("AwakeBatch/AwakeBonusNum").GetComponent<UILabel>();
        kakuseiLabel.text = string.Format("+{0:#,0.0}%", m_awakenBonusPoint);

        StartCoroutine(_WaitForAwakeAnimation());
    }

    private void SkipAwakenAnimation()
    {
        // Moves the clip to 1 s and stops it, cancels the number count and writes the final
        // percent. It then marks the awaken phase finished.
        Debug.LogWarning("SkipAwakenAnimation!!!");

        UILabel label = m_awakenBonus.transform.FindChild("AwakeBatch/AwakeNum").GetComponent<UILabel>();
        if (m_animation != null && m_animation.isPlaying)
        {
            m_animation["ResultAwakeRate"].time = 1f;
            m_animation.Sample();
            m_animation.Stop();
        }

        StopCoroutine(_WaitForAwakeAnimation());
        label.InterpolateNumbersCancel();
        label.text = string.Format("{0:#,0.0}%", m_afterAwakenBonus);

        monsterAnimationFinished = true;
    }

    private IEnumerator _WaitForAwakeAnimation()
    {

        // Shows the before value, waits one end of frame, then waits while the clip plays. After
        // that it counts the label up to the after value, and the count's completion callback
        // marks the phase finished.
        UILabel label = m_awakenBonus.transform.FindChild("AwakeBatch/AwakeNum").GetComponent<UILabel>();
        label.text = string.Format("{0:#,0.0}%", m_beforeAwakenBonus);

        yield return new WaitForEndOfFrame();

        if (m_animation != null)
        {
            while (m_animation.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        label.InterpolateNumbersDouble(m_beforeAwakenBonus, m_afterAwakenBonus, 1, () => { monsterAnimationFinished = true; }, 0, "{0:#,0.0}%");
    }

    public void RequestVipCardMerchantPopup()
    {
        // Does nothing without result data or while VIP time remains; otherwise it records this
        // stage id on masterDataManager.
        if (m_info == null)
        {
            return;
        }

        VipData vipdata = masterDataManager.Instance.userDataInfo.Vip;
        if (vipdata != null && vipdata.RemainingTimeNow > 0)
        {
            return;
        }

        masterDataManager.Instance.vipCardMerchantInfoViewStage = m_info.stageID;
    }

    private void SetExpText()
    {
        // Does nothing without m_info or m_expText1. The total EXP holder shows only when a card
        // boost is active.
        if (m_info == null || m_expText1 == null)
        {
            return;
        }

        if (m_info.elementalCardBoost > 0)
        {
            m_totalExpHolder.SetActive(true);
        }
        else
        {
            m_totalExpHolder.SetActive(false);
        }

        //合計exp
        int active = 0;
        if (m_info.elementalCardBoost > 0)
            active++;
        if (m_info.isBorgCampaign)
            active++;
        if (m_info.isExpCampaign)
            active++;

        if (active >= 2)
        {
            m_expText1.gameObject.SetActive(true);
            // The second argument is the fallback text used when the key has no translation, and
            // the fallback "{0}倍UP中!" is filled with the multiplier.
            m_expText1.text = UIManager.LocalizeKey("RESULT_EXP_TITLE_1", "合計EXP");
            string expBonusString = UIManager.LocalizeKey("RESULT_EXP_TITLE_2", "{0}倍UP中!");
            int expBonus = m_info.totalExpBoost;
            m_totalExpBonusLabel.text = string.Format(expBonusString, expBonus);
        }
        //獲得EXP
        else if (active > 0)
        {
            int expBonus = 0;
            if (m_info.totalExpBoost > 0)
            {
                expBonus = m_info.totalExpBoost;
            }
            m_expText1.gameObject.SetActive(true);
            m_expText1.text = UIManager.LocalizeKey("RESULT_EXP_TITLE_5", "獲得EXP");
            string expBonusString = UIManager.LocalizeKey("RESULT_EXP_TITLE_2", "{0}倍UP中!");
            m_totalExpBonusLabel.text = string.Format(expBonusString, expBonus);
        }
    }
}

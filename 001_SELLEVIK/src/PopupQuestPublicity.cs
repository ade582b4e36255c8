/*
 * Builds and drives a pop-up that announces one world stage before the player starts it.
 * Initialize reads the stage master data, the event info and flags from the passed dictionary. It
 * fills the boss-soul counter, the banner texture and the remaining-time text, then decides which
 * bottom buttons (challenge, force open, condition not met, capture, close) are shown. It then
 * runs helpers in a fixed order: rebirth navi, repayment label, advice buttons, trophies,
 * difficulty buttons, rotating banner, first-pop hint and a delayed sub-boss notice. Update keeps
 * the remaining-time label current every frame, and the tap handlers open further modals.
 * m_apiLock blocks Hide and most handlers while a trophy request is running.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;
using UnityEngine;

/// <summary>
/// Its fields are filled by Initialize and read later by Update and the tap handlers. Several
/// handlers dereference m_stageMaster without a null check, so they assume Initialize ran with a
/// non-null "StageMasterData" entry.
/// </summary>
public class PopupQuestPublicity : UIWindow
{
    public const string INITKEY_TOWER_MULTIPLE = "TowerMultipleStageCategoryId";
    /// <summary>
    /// Copied from the stage master's WorldStageID. It stays 0 when the data has no
    /// "StageMasterData" key, and the rest of Initialize still runs with that 0.
    /// </summary>
    int DungeonID;
    WorldStageMasterData m_stageMaster = null;
    /// <summary>
    /// First taken from the "EventInfo" entry, then replaced in Initialize by the lookup
    /// getWorldEventInfo(DungeonID). Every step after that lookup, including Update and
    /// OnButtonPress, sees the looked-up value.
    /// </summary>
    WorldEventInfo m_eventInfo = null;
    /// <summary>
    /// Set only in the branch where no "EventInfo" was passed. SetupRebirthButton and
    /// OnClick_openRebirthNavi use it as the fallback when m_eventInfo is null.
    /// </summary>
    WorldEventInfo m_forceOpenEventInfo = null;
    // Whether the back button closes the pop-up.
    bool IsUseOnBack = true;

    [SerializeField] Transform m_wrap;
    [SerializeField] UISprite m_backgroundSprite;
    [SerializeField] UITexture m_eventBanner;
    /// <summary>
    /// Shown in normal mode and hidden in skip mode, always the opposite of m_skippableButton.
    /// </summary>
    [SerializeField] GameObject[] m_standardGroup;
    [SerializeField] GameObject[] m_skippableButton;
    [SerializeField] GameObject[] m_adviceButtons;
    [SerializeField] UILabel m_timeLabel;
    /// <summary>
    /// Trophy buttons and textures are toggled together from CanShowTrophyInfo.
    /// </summary>
    [SerializeField] GameObject[] m_trophyButton;
    [SerializeField] UITexture[] m_trophyTexture;

    // ボスソウルパーツ
    [SerializeField] GameObject m_bossSoulObject;
    [SerializeField] UILabel m_bossSoulText;
    [SerializeField] UILabel m_bossSouls;
    [SerializeField] UISprite m_bossSoulIcon;

    /// <summary>
    /// Made visible only in the "before opening / force opened" branch of Initialize, and only when
    /// force opening is allowed.
    /// </summary>
    [SerializeField] GameObject m_forceOpenBtn;

    [SerializeField] GameObject m_forceOpenDefault;
    /// <summary>
    /// m_forceOpenDefault and m_forceOpenRepayment are alternatives. SetForceOpenButton shows
    /// exactly one of them, or neither when either reference is missing.
    /// </summary>
    [SerializeField] GameObject m_forceOpenRepayment;
    [SerializeField] UILabel m_forceOpenRepaymentButtonLabel;
    [SerializeField] GameObject m_forceOpenRepaymentLabel;    // 購入額更新ラベルなど
    [SerializeField] GameObject m_forceOpenCampaignIcon;      // キャンペーン種別表示部

    [SerializeField] GameObject m_challengeBtn;
    [SerializeField] GameObject m_forceChallengeBalloon;
    [SerializeField] GameObject m_notConditionBtn;
    [SerializeField] GameObject m_notConditionText;

    [SerializeField] GameObject m_captureBtn;
    [SerializeField] GameObject m_borgHelpButton;
    [SerializeField] GameObject m_closeButton;
    [SerializeField] GameObject m_itemGetContainer;

    #region Rebirth Navi
    [Header("Rebirth Navi")]
    [SerializeField] GameObject m_rebirthButton;
    /// <summary>
    /// "New" mark on the rebirth button, shown while the EVO_NAVI_ORDEAL_CONFIRM_NEW preference is
    /// still 0.
    /// </summary>
    [SerializeField] GameObject m_evoNaviButtonNewPop;
    #endregion

    #region Difficulty Objects
    [Header("Difficulty Objects")]
    [SerializeField] GameObject[] m_difficultyButtons;
    [SerializeField] UILabel[] m_staminaLabels;
    [SerializeField] UILabel[] m_difficultyLabels;
    [SerializeField] GameObject m_dropBonus;
    [SerializeField] GameObject[] m_lifeList;
    [SerializeField] GameObject[] m_dropBonusList;
    [SerializeField] GameObject[] m_clearStatusRoots;
    #endregion

    Header m_header = null;
    int m_towerMultipleStageCategoryId = 0;
    /// <summary>
    /// Set when the trophy completion request is sent and cleared by either API callback. While it
    /// is set, Hide, OpenAdventHintPopup, OpenTrophyPopup, OnTapSynergyMonsterPartyList,
    /// OnMonsterBunner and OnForceOpen return without doing anything.
    /// </summary>
    bool m_apiLock = false;
    /// <summary>
    /// Read from "IsForceOpened", used to pick the button layout, and passed on to the confirm
    /// window as "isForceOpened".
    /// </summary>
    bool m_isForceOpen = false;
    /// <summary>
    /// Set when the rest time is already over during Initialize, or when Update counts down to
    /// zero. It is cleared again when the looked-up event is in its open time. OnButtonPress
    /// refuses to start the quest while it is true.
    /// </summary>
    bool m_isPeriodOver = false;
    bool m_canSkip = false;
    /// <summary>
    /// The label Update writes the countdown into. It is null unless the event is open, and it is
    /// set back to null for rarity 3 or lower and when the period ends, which stops the per-frame
    /// updates.
    /// </summary>
    UILabel m_ordealRestLabel = null;
    /// <summary>
    /// The last value written to the label: whole minutes in minute mode, seconds in second mode,
    /// or -1 after the special message. Each branch compares against it so the label is rewritten
    /// only when the shown value changes.
    /// </summary>
    int m_lastDispTime = 0;

    WorldStageTable.WorldStageData m_stageData = null;

    /// <summary>
    /// Navi entries built by PopupEvolveNaviReverse.CreateNaviList. The button is shown and the
    /// modal opened only when this is non-null and non-empty.
    /// </summary>
    List<Dictionary<string, object>> m_rebirthNaviParameters = null;





    #region For Banner
    [Header("For Banner")]
    [SerializeField] SwipeRotation m_swipeRotation = null;
    [SerializeField] UIPanel m_swipePanel = null;
    /// <summary>
    /// Parallel to m_ShowBannerTexList. Every SetUpBanner step adds to both lists, so one index
    /// gives a banner's type and its texture, and that index is also the SwipeRotation data index.
    /// </summary>
    List<RotationBannerType> m_ShowBannerTypeList = null;
    List<Texture> m_ShowBannerTexList = null;
    /// <summary>
    /// Monster category ids copied from the event info. SetKillerMonsterId and GetKillerParams turn
    /// them into monster ids.
    /// </summary>
    int[] m_KillerList;
    int[] m_EpisodeList;
    /// <summary>
    /// Monster id picked for the banner icon, or -1 when no monster could be found. A banner is
    /// added only when the id is above 0.
    /// </summary>
    int m_viewKillMonsterId;
    int m_viewEpisodeMonsterId;

    /// <summary>
    /// The explicit values are not used for ordering. The banners appear in the order SetUpBanner
    /// adds them: invite, comeback, killer, episode, guild.
    /// </summary>
    enum RotationBannerType
    {
        GUILD = 0,
        KILLER_MONSTER = 1,
        EPISODE_MONSTER = 2,
        INVITE = 3,
        COMEBACK = 4,
    }
    #endregion



    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb = null)
    {
        // The base call runs first, so the overrides below replace any state it sets up.
        base.Initialize(data, cb);

        // Cleared before anything else, so the fallback used by the rebirth navi can only come
        // from this call.
        m_forceOpenEventInfo = null;

        // 画面ブラー
        WindowIndicator wi = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
        // The header blur is turned off while the pop-up is open, and OnFinal turns it back on. If
        // there is no indicator window, m_header stays null and OnFinal skips the restore.
        if (wi != null)
        {
            m_header = wi.header;
            m_header.ToggleBlur(false);
        }

        // Reset here so it can be set again below, both in the banner-only branch and by the later
        // open-time check.
        m_isPeriodOver = false;

        // 引数
        if (data != null && data.ContainsKey("StageMasterData"))
        {
            // A missing "EventInfo" yields null, which sends control to the banner lookup branch
            // further down.
            m_eventInfo = UIUtil.GetData<WorldEventInfo>(data, "EventInfo", null);
            m_stageMaster = UIUtil.GetData<WorldStageMasterData>(data, "StageMasterData", null);
            m_isForceOpen = UIUtil.GetData<bool>(data, "IsForceOpened", false);

            // An early return here skips every later step, including the buttons, the banner and
            // the sub-boss coroutine, so the window keeps its prefab state.
            if(m_stageMaster == null) {
                return;
            }

            DungeonID = m_stageMaster.WorldStageID;
            // Row from the stage table for this dungeon. It may be null, in which case the
            // boss-soul section is skipped and the button section below falls back to hiding the
            // condition text.
            m_stageData = MasterDataAssets.GetWorldStageMasterByDungeonID(DungeonID);

            // ボスソウルのパーツ
            if (m_stageData != null)
            {
                WorldStageMasterData stData = masterDataManager.Instance.getWorldStageMasterData(m_stageData.WorldStageId);
                monsterMasterData msData = masterDataManager.Instance.getMonsterMasterData(m_stageData.BossMonsterId);

                // Three cases: a stage with sub-bosses hides the soul display, a released boss
                // shows the player's soul count, and otherwise the display stays visible but
                // greyed out with "-".
                if (stData != null && stData.SubBossMonsterIds.Count > 0)
                {
                    // ランダムボスの場合ボスソウルは何が出るか判らないので非表示
                    m_bossSoulObject.SetActive(false);
                }
                else if (msData != null && msData.ReleaseFlg == true)
                {
                    m_bossSoulObject.SetActive(true);
                    // プレイヤーが持っているボスソウルをテキスト表示
                    userMonsterData data2 = masterDataManager.Instance.userMonster.getMonsterByCategory(msData.MonsterCategoryId);
                    if (data2 != null)
                    {
                        // "n0" adds group separators and no decimals in the current culture; for
                        // example, 12345 becomes "12,345" under an English culture.
                        m_bossSouls.text = data2.Souls.ToString("n0");
                    }
                    else
                    {
                        m_bossSouls.text = "0";
                    }
                }
                else
                {
                    // ダミークエストのためモンスター未実装
                    m_bossSoulObject.SetActive(true);
                    m_bossSoulText.color = Color.gray;
                    m_bossSouls.color = Color.gray;
                    m_bossSoulIcon.color = Color.gray;
                    m_bossSouls.text = "-";
                }
            }

            // Decides at the end of this block whether the text is wrapped in the
            // LEFT_COUNT_FORMAT template, or left as it is for special messages and expired
            // periods.
            bool timeLabelIsVisible = true;

            if (m_eventInfo != null)
            {
                if (!string.IsNullOrEmpty(m_eventInfo.BannerFilePath))
                {

                    Debug.LogWarning(m_eventInfo.BannerFilePath);

                    Texture tex = AssetManager.LoadTexture(m_eventInfo.BannerFilePath, 1, 1, TextureFormat.RGBA4444, false, false);
                    if (tex != null)
                    {
                        m_eventBanner.mainTexture = tex;
                    }
                }

                // Checked in priority order: a one-time event shows infinity, a server-word
                // recommendation shows its raw message, a close time gives a countdown, and
                // anything else shows infinity.
                if(m_eventInfo.OneTimeFlag)
                {
                    m_timeLabel.text = UIManager.LocalizeKey("INFINITY_SYMBOL", "∞");
                }
                else if (m_eventInfo.RecommendType == WorldEventInfo.RECOMMEND_PRIORITY.TYPE_ONLY_SERVER_WORD
                    && !string.IsNullOrEmpty(m_eventInfo.SpecialPriorityMsg))
                {
                    // [重点案内】表示の開催期間表示だった場合は文字列埋め込む
                    m_timeLabel.text = m_eventInfo.SpecialPriorityMsg;
                    timeLabelIsVisible = false;
                }
                else if (m_eventInfo.CloseTime != null && !m_eventInfo.CloseTime.Equals(string.Empty))
                {
                    // 残り時間テキスト
                    TimeSpan span = DateTime.UtcNow - new DateTime(1970, 1, 1);

                    // CloseTime is parsed as seconds since the Unix epoch, and long.Parse throws
                    // if the string is not numeric. For example, if closeTime is now + 5400,
                    // remainingSec is 5400 and the label shows about 1.5 hours.
                    var closeTime = long.Parse(m_eventInfo.CloseTime);
                    int remainingSec = (int)(closeTime - (long)span.TotalSeconds);
                    // A close time already in the past gives a negative value, so the
                    // server-supplied RemainingSecond is used instead.
                    remainingSec = (remainingSec < 0) ? m_eventInfo.RemainingSecond : remainingSec;

                    if (WorldEventInfo.IsInfinityPeriod(remainingSec))
                        m_timeLabel.text = UIManager.LocalizeKey("INFINITY_SYMBOL", "∞");
                    else
                        m_timeLabel.text = UIUtil.GetTimeString(remainingSec, true);
                }
                else
                {
                    m_timeLabel.text = UIManager.LocalizeKey("INFINITY_SYMBOL", "∞");
                }

                // These lists later decide which monster banners SetUpBanner adds.
                m_KillerList = m_eventInfo.KillerMonsters;
                m_EpisodeList = m_eventInfo.EpisodeMonsters;
            }
            else
            {
                // No event info was passed, so a banner-only info is looked up by stage id. If
                // none exists, one is synthesised below.
                WorldEventInfo eventInfo = masterDataManager.Instance.getWorldEventInfoForBanner(m_stageMaster.WorldStageID);
                if (eventInfo == null)
                {
                    // The synthesised info is marked banner-only, used as the force-open fallback,
                    // and added to the shared worldEventInfo collection under this stage id.
                    eventInfo = new WorldEventInfo();
                    eventInfo.WorldStageId = m_stageMaster.WorldStageID;
                    eventInfo.m_isBannerOnly = true;
                    eventInfo.BannerFilePath = masterDataManager.Instance.shirenBannerFilePath;
                    m_forceOpenEventInfo = eventInfo;

                    // headIdx is always 0 here. tail takes the current shared
                    // shirenBannerLastIndex, which is then incremented, so each synthesised banner
                    // gets its own index. For example, with a counter of 3, the path is formatted
                    // with 3, the save id ends in "3", and the counter becomes 4.
                    int headIdx = 0;
                    int tail = masterDataManager.Instance.shirenBannerLastIndex;
                    masterDataManager.Instance.shirenBannerLastIndex++;
                    if (!string.IsNullOrEmpty(eventInfo.BannerFilePath))
                    {
                        eventInfo.BannerFilePath = UIUtil.Format(eventInfo.BannerFilePath, tail);
                        // "D4" pads the boss id to four digits, so 57 becomes "0057" in the access
                        // URL.
                        string id = m_stageMaster.bossMonsterID.ToString("D4");
                        string saveId = Path.GetFileNameWithoutExtension(eventInfo.BannerFilePath) + tail;
                        eventInfo.ImageSaveId = saveId;
                        Texture tex = null;

                        string accessUrl = masterDataManager.Instance.shirenBannerAccessPath;
                        accessUrl = UIUtil.Format(accessUrl, id, headIdx);
                        // The download is asynchronous: the banner texture is set only inside this
                        // callback, after the file is saved, so the banner keeps its previous
                        // texture until then.
                        DownloadManager.Instance.StartDownloadRawImage(eventInfo.BannerFilePath, accessUrl, eventInfo.ImageSaveId,
                            (() =>
                            {
                                tex = AssetManager.LoadTexture(eventInfo.BannerFilePath, 1, 1, TextureFormat.RGBA4444, false, false);
                                if (tex != null)
                                {
                                    m_eventBanner.mainTexture = tex;
                                }
                            })
                        );
                    }
                    masterDataManager.Instance.worldQuestData.worldEventInfo.Add(m_stageMaster.WorldStageID, eventInfo);
                }
                else
                {
                    // An existing info is assumed to have its banner file already available, so it
                    // is loaded directly without a download.
                    Texture tex = AssetManager.LoadTexture(eventInfo.BannerFilePath, 1, 1, TextureFormat.RGBA4444, false, false);
                    if (tex != null)
                    {
                        m_eventBanner.mainTexture = tex;
                    }
                    m_forceOpenEventInfo = eventInfo;
                }
                m_KillerList = eventInfo.KillerMonsters;
                m_EpisodeList = eventInfo.EpisodeMonsters;

                // 期間あり過去クエストでシナリオ開放未完了の場合の期間外判定
                int ordealRestSec = QuestManager.GetOrdealRestSec(eventInfo);
                if (ordealRestSec <= 0)
                {
                    timeLabelIsVisible = false;
                    m_isPeriodOver = true;
                }
            }

            if (timeLabelIsVisible)
            {
                // Wraps the text built above in the localized "remaining" template, so "∞" or a
                // time string becomes the full phrase.
                m_timeLabel.text = UIUtil.Format(UIManager.LocalizeKey("LEFT_COUNT_FORMAT"), m_timeLabel.text);
            }
            else
            {
                m_timeLabel.text = m_timeLabel.text;
            }
        }

        // Only the presence of the "CanSkip" key matters; its value is never read.
        m_canSkip = data != null && data.ContainsKey("CanSkip");
        if (m_canSkip)
        {
            // In skip mode, neither outside touches nor the back button can close the window, so
            // the player must use the skip or challenge buttons.
            CloseOnOutsideTouch = false;
            IsUseOnBack = false;

            foreach (GameObject obj in m_standardGroup)
                obj.SetActive(false);
            foreach (GameObject obj in m_skippableButton)
                obj.SetActive(true);
        }
        else
        {
            foreach (GameObject obj in m_standardGroup)
                obj.SetActive(true);
            foreach (GameObject obj in m_skippableButton)
                obj.SetActive(false);
        }

        if (m_stageData == null)
        {
            m_stageData = MasterDataAssets.GetWorldStageMasterByDungeonID(DungeonID); // フォールバック
        }

        // The hint button is visible only when StageWebViewManager reports a hint for this
        // dungeon.
        if (StageWebViewManager.Instance.IsShowHintAtPublicity(DungeonID))
        {
            m_borgHelpButton.SetActive(true);
        }
        else
        {
            m_borgHelpButton.SetActive(false);
        }


        // Replaces whatever "EventInfo" was passed. An event in its open time cancels the
        // period-over state set in the banner-only branch.
        m_eventInfo = masterDataManager.Instance.getWorldEventInfo(DungeonID);
        if (m_eventInfo != null && m_eventInfo.IsOpenTime())
        {
            m_isPeriodOver = false;
        }

        // All three are hidden first. The branch below turns them on only for the "not yet open /
        // force opened" case.
        m_forceOpenBtn.SetActive(false);
        m_captureBtn.SetActive(false);
        m_closeButton.SetActive(false);

        // 下部のBtン設定
        bool isValidFOBtn = false;
        bool isHaveFOBtn = false;
        bool isForcedOpen = false;

        // The event itself records that it has been force opened.
        if (m_eventInfo != null && m_eventInfo.IsForceOpend)
        {
            isHaveFOBtn = true;
        }
        // Force opening is allowed by QuestManager, then withdrawn if the user level is below the
        // playable level for this stage's rarity.
        isValidFOBtn = QuestManager.Instance.IsChallengeRare4EventStage();
        isForcedOpen = m_isForceOpen;
        if (m_stageData != null)
        {
            ForceStageInfoItem item = masterDataManager.Instance.forceStageInfo.GetItemTargetRare((int)(ForceStageInfoItem.OPEN_TYPE.ORDEAL_COMPLETE), m_stageData.Rare);
            if (item != null && masterDataManager.Instance.userDataInfo.Lv < item.playableUserLevel)
            {
                isValidFOBtn = false;

                // プレイ可能レベル未達成の「強制開放を選択する」は無効化
                m_notConditionText.GetComponent<UILabel>().text = UIUtil.Format(UIManager.LocalizeKey("POPUP_QUEST_PUBLICITY_BTN02"), item.playableUserLevel);
            }
        }
        else
        {
            m_notConditionText.SetActive(false);
        }

        // && binds tighter than ||, so this reads as (event exists and is not in open time) or
        // (event not flagged force-opened but opened by force). When neither holds, the challenge
        // and not-met buttons keep their prefab state, and force open, capture and close stay
        // hidden.
        if (m_eventInfo != null && !m_eventInfo.IsOpenTime() || (!isHaveFOBtn && isForcedOpen))
        {
            // 開催期間前か強制開放ボタンが無い場合
            // 常時開催の場合は、強制開放ボタンを非表示にして挑戦できるようにする
            if (isValidFOBtn)
            {
                // 強制開放可能な場合
                m_forceOpenBtn.SetActive(true);
                m_challengeBtn.SetActive(false);
                m_notConditionBtn.SetActive(false);

                m_captureBtn.SetActive(true);
                m_closeButton.SetActive(true);

                // Campaign labels are refreshed only when the force-open button is actually shown.
                SetForceOpenCampaign();
            }
            else
            {
                // 強制開放ボタンを非表示
                m_forceOpenBtn.SetActive(false);
                m_challengeBtn.SetActive(false);
                m_notConditionBtn.SetActive(true);

                m_captureBtn.SetActive(true);
                m_closeButton.SetActive(true);
            }

            // 報酬リストの表示
            // m_stageData can be null here, so the reward list is shown only when it exists.
            if (m_stageData != null)
            {
                // The reward list widget is placed in m_itemGetContainer and given the stage type
                // before the drops for this dungeon are loaded.
                Dictionary<string, object> wdata = new Dictionary<string, object>();
                wdata.Add("stageType", m_stageData.Type);
                WidgetItemGet widgetCamp = UIManager.LoadCommonWidget("WidgetItemGet", wdata, m_itemGetContainer.transform, true) as WidgetItemGet;
                widgetCamp.SetDepthByUIWindow(this);
                widgetCamp.LoadDropData(DungeonID, 0, true);
            }
        }


        // 生まれ変わりナビ
        SetupRebirthButton();

        // 購入額更新キャンペーンは常時ラベル表示
        SetRepaymentCampaignLabel();

        // 残り時間テキストは非表示
        m_timeLabel.transform.parent.gameObject.SetActive(false);
        // The countdown wrapper, hidden just above, comes back only for an event in its open time.
        // Ranking stages also need stage data.
        if (m_eventInfo != null && m_eventInfo.IsOpenTime())
        {
            // 神絶のみ残り時間表示
            if (m_stageMaster != null && m_stageMaster.RankingStatus == WorldStageMasterData.RANKING_STATUS.RANKING_ON)
            {
                // 開催後の神絶のみ表示
                m_stageData = MasterDataAssets.GetWorldStageMasterByDungeonID(DungeonID);
                if (m_stageData != null)
                {
                    m_timeLabel.transform.parent.gameObject.SetActive(true);
                    m_ordealRestLabel = m_timeLabel;
                    // Rarity 3 or lower gets a fixed "remaining ∞" text, and the label is detached
                    // so Update never overwrites it. A rarity 4 stage keeps m_ordealRestLabel and
                    // shows a live countdown.
                    if (m_stageData.Rare <= 3)
                    {
                        // HR、SRは無期限
                        string localized = UIManager.LocalizeKey("LEFT_COUNT_FORMAT", "残り {0}");
                        m_ordealRestLabel.text = string.Format(localized, UIManager.LocalizeKey("INFINITY_SYMBOL", "∞"));
                        m_ordealRestLabel = null;
                    }
                }
            }
            else
            {
                m_timeLabel.transform.parent.gameObject.SetActive(true);
                m_ordealRestLabel = m_timeLabel;
            }

            // 期間外の場合は下部の残り時間表記を消す
            if (m_isPeriodOver)
            {
                m_timeLabel.transform.parent.gameObject.SetActive(false);
            }
        }

       
        // Can only hide the advice buttons; when the flag is set they keep their prefab state.
        SetAdviceButton();


        // トロフィーボタン表示

        if ( masterDataManager.Instance.userCompletionData.CanShowTrophyInfo() )
        {
            foreach (var trophyObj in m_trophyButton) {
                trophyObj.SetActive( true );
            }

            foreach (var trophyTex in m_trophyTexture) {
                // Every trophy texture receives the same item texture.
                UserItemData.SetItemTexture(
                    16, 
                    trophyTex    
                );
            }
        }
        else {
             foreach (var trophyObj in m_trophyButton) {
                trophyObj.SetActive( false );
             }  
        }        
        

        // Must run after m_canSkip and m_eventInfo are final, because both decide the button
        // layout and the background height.
        SetupDifficultyButtons();


        // Runs after SetupDifficultyButtons because it reads the background height and the m_wrap
        // position that method sets.
        SetUpBanner();

        StageWebViewManager.Instance.CheckFirstPop(DungeonID, true);


        // Started by name, so renaming OpenSubBossMonsterMessage would stop the notice without a
        // compile error.
        StartCoroutine("OpenSubBossMonsterMessage");
    }

    void SetRepaymentCampaignLabel()
    {
        // Reads the event info after the lookup in Initialize, not the passed one.
        if (m_eventInfo != null && m_eventInfo.ForceOpenRepaymentFlg)
        {
            // 購入額更新キャンペーンのお知らせラベル表示
            m_forceOpenRepaymentLabel.gameObject.SetActive(true);
        }
        else
        {
            // 購入額更新キャンペーンのお知らせラベル非表示
            m_forceOpenRepaymentLabel.gameObject.SetActive(false);
        }
    }

    #region Rebirth Navi
    /// <summary>
    /// The button is shown only when the master flag is on, an event info exists (the looked-up one
    /// or the force-open fallback), and the navi list is non-empty.
    /// </summary>
    void SetupRebirthButton()
    { 
        m_rebirthButton.SetActive(false);

        WorldEventInfo evtInfo = (m_eventInfo != null) ? m_eventInfo : m_forceOpenEventInfo;

        if( masterDataManager.Instance.isUseRebirthListBtn )
        {
            if(evtInfo != null)
            {
                m_rebirthNaviParameters = PopupEvolveNaviReverse.CreateNaviList(evtInfo );
                if(m_rebirthNaviParameters != null && m_rebirthNaviParameters.Count > 0 )
                {
                    // ナビボタンを表示
                    m_rebirthButton.SetActive(true);

                    // A stored 0 means the player has not opened this navi yet, so the "new" mark
                    // is shown. OnClick_openRebirthNavi stores 1.
                    Int32 newPopFlag = ElestPrefs.GetInt("EVO_NAVI_ORDEAL_CONFIRM_NEW");
                    if (0 == newPopFlag)
                        m_evoNaviButtonNewPop.SetActive(true);
                    else
                        m_evoNaviButtonNewPop.SetActive(false);
                }
            }
            else
            {
                Debug.LogError("SetupRebirthButton() -> Event info NULL");
            }
              
        }

    }
    
    // 生まれ変わりナビゲーション
    public void OnClick_openRebirthNavi()
    {
        // Does nothing when SetupRebirthButton built no entries.
        if (m_rebirthNaviParameters != null && m_rebirthNaviParameters.Count > 0)
        {
            // The preference is written and saved only on the first open, which permanently
            // removes the "new" mark for later pop-ups.
            if (0 == ElestPrefs.GetInt("EVO_NAVI_ORDEAL_CONFIRM_NEW"))
            {
                ElestPrefs.SetInt("EVO_NAVI_ORDEAL_CONFIRM_NEW", 1);
                ElestPrefs.Save();
            }
            m_evoNaviButtonNewPop.SetActive(false);
            // The monster name comes from the looked-up info, then from the force-open fallback,
            // and is empty if neither exists.
            string monsterName = string.Empty;
            if ( m_eventInfo != null ){
                monsterName = m_eventInfo.MonsterName;
            }
            else if ( m_forceOpenEventInfo != null ){
                monsterName = m_forceOpenEventInfo.MonsterName;
            }
            Dictionary<string,object> evoParam = new Dictionary<string, object> ();
            evoParam.Add("paramList",m_rebirthNaviParameters);
            evoParam.Add("MonsterName", monsterName);
            UIManager.ShowModal("PopupEvolveNaviReverse", evoParam, null); 
        }
    }
    #endregion



    IEnumerator OpenSubBossMonsterMessage()
    {
        // Waits for two frame ends so the notice opens after this window has had its first frames
        // to appear.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // The default of -1 means a missing "monsterId" key shows no notice. Choosing the stage's
        // own boss shows none either.
        int selectedMonsterId = UIUtil.GetData<int>(m_data, "monsterId", -1);
        if (selectedMonsterId > 0 &&
            selectedMonsterId != m_stageMaster.bossMonsterID)
        {
            // サブボスモンスターが選択されていた場合、メッセージを表示
            Dictionary<string, object> param = new Dictionary<string, object>();

            string messageText = UIManager.LocalizeKey("SUB_BOSS_MONSTER_NOTICE");
            // Fills the notice template with the selected monster's name and the stage name. The
            // monster master data must exist for the selected id.
            messageText = UIUtil.Format(messageText, 
                masterDataManager.Instance.getMonsterMasterData(selectedMonsterId).MonsterName,
                m_stageMaster.Name);

            param.Add("Title", UIManager.LocalizeTitleKey("SUB_BOSS_MONSTER_NOTICE"));
            param.Add("Message", messageText);

            ModalMessage modalMessage = UIManager.ShowModal("ModalMessage", param) as ModalMessage;
        }
    }



    void SetAdviceButton()
    {
        // Hides every advice button when there is no event, or when the event does not request
        // advice buttons.
        if (m_eventInfo == null || !m_eventInfo.SynergyMonsterAdviceButtonFlg)
        {
            for (int i = 0; i < m_adviceButtons.Length; ++i)
                m_adviceButtons[i].SetActive(false);
        }
    }

    public void SkipBoss()
    {
        // The return value is recorded before Hide, so it is kept even if Hide is blocked by
        // m_apiLock.
        AddToReturnData("didSkip", true);
        Hide();
    }

    public override void Hide()
    {
        // While the trophy request is running the window cannot close, so the API callbacks always
        // find it open.
        if (m_apiLock) {
            return;
        }

        base.Hide();
    }

    public void OnClick_openBorgHelp()
    {
        StageWebViewManager.Instance.ShowHint(DungeonID);
    }


    /// <summary>
    /// Opens the capture pop-up for the boss. It passes the difficulty info for the event's current
    /// difficulty, or null when no event exists.
    /// </summary>
    public void OpenAdventHintPopup()
    {
        if (m_apiLock) {
            return;
        }

        WorldEventDifficultyInfo difInfo = null;
        if (m_eventInfo != null)
        {
            difInfo = m_eventInfo.GetDifficultyInfo(m_eventInfo.GetDifficulty());
        }

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("stageId", DungeonID);
        param.Add("MonsterID", m_stageMaster.bossMonsterID);
        param.Add("WorldEventDifficultyInfo", difInfo);

        UIManager.ShowModal("PopupAdventBossCapture", param);
    }

    public void OpenTrophyPopup()
    {
        if (m_apiLock) {
            return;
        }

        // If completion data for the boss is already present, the pop-up opens immediately.
        // Otherwise it is fetched first.
        EventCompletionMonsterItem item = masterDataManager.Instance.userCompletionData.GetMonsterData().GetMonsterItemData(m_stageMaster.bossMonsterID);
        if (item != null)
        {
            _OpenTrophyPopup();
        }
        else
        {
            // Locked before the request so Hide and the other taps wait until one of the callbacks
            // clears it.
            m_apiLock = true;

            // 情報がない場合は個別取得
            APIAccessParameter apiData = new APIAccessParameter();
            apiData.m_nMonsterId = m_stageMaster.bossMonsterID;

            // The success and error callbacks are passed by name as strings, so _OpenTrophyPopup
            // and GetTrophyDataError must keep these names.
            APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_MONSTER, this, "_OpenTrophyPopup", "GetTrophyDataError", apiData);
        }
    }

    // APIに失敗した際のコールバック関数
    void GetTrophyDataError()
    {
        // Clears the lock only, so the player can tap again or close the window.
        m_apiLock = false;
    }

    // APIに成功した際のコールバック関数(Completionモンスター更新足)
    void _OpenTrophyPopup()
    {
        // Unlocks first, then checks the data again. If the request returned nothing for the boss,
        // an error message is shown instead of the detail pop-up.
        m_apiLock = false;

        EventCompletionMonsterItem item = masterDataManager.Instance.userCompletionData.GetMonsterData().GetMonsterItemData(m_stageMaster.bossMonsterID);
        if (item != null)
        {
            Dictionary<string, object> trophyModalParams = new Dictionary<string, object>();
            trophyModalParams.Add("MonsterId", m_stageMaster.bossMonsterID);
            UIManager.ShowModal("PopupDivinePalaceOrdealDetail", trophyModalParams);
        }
        else
        {
            // エラーダイアログを表示
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("Title", UIManager.LocalizeTitleKey("DIVINE_PALACE_NO_TROPHY_EVENT"));
            param.Add("Message", UIManager.LocalizeKey("DIVINE_PALACE_NO_TROPHY_EVENT"));
            UIManager.ShowModal("ModalMessage", param);
        }
    }

    public void OnTapSynergyMonsterPartyList()
    {
        if (m_apiLock) {
            return;
        }

        // The party list needs both an event and a positive dungeon id.
        if (m_eventInfo == null)
        {
            return;
        }

        // パーティリスト
        if (DungeonID > 0)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("stageId", this.DungeonID);
            d.Add("EventInfo", this.m_eventInfo);
            UIManager.ShowModal("PopupQuestPublicitySkill", d);
        }
    }

    public void OnMonsterBunner()
    {
        if (m_apiLock) {
            return;
        }

        // The information modal opens only for a boss with a positive id whose master data exists
        // and is released.
        if (m_stageMaster.bossMonsterID > 0)
        {
            monsterMasterData monMaster = masterDataManager.Instance.getMonsterMasterData(m_stageMaster.bossMonsterID);
            // モンスター未発表の場合、タップ無効
            if (monMaster == null || monMaster.ReleaseFlg != true)
            {
                return;
            }

            Dictionary<string, object> p = new Dictionary<string, object>();
            p.Add("MonsterId", m_stageMaster.bossMonsterID );
            UIManager.ShowModal("ModalMonsterInformation", p);
        }
    }

    public void OnForceOpen()
    {
        if(m_apiLock) {
            return ;
        }

        // 解放方法選択へ
        Dictionary<string, object> param = new Dictionary<string, object>();

        // Only the stage master is passed. The callback refreshes the force-open button and
        // campaign icon from the current user data when the modal closes.
        param.Add("StageMasterData", m_stageMaster);

        UIManager.ShowModal(
            "PopupForceOpenSelectConfirm", 
            param, 
            (x) => {
                SetForceOpenCampaign();
            }
        );
    }

    void Update()
    {
        // Runs every frame, but the countdown method returns at once while m_ordealRestLabel is
        // null.
        UpdateOrdealRestTime();
    }

    /// <summary>
    /// For example, 3600 s gives 60 minutes and a write, with m_lastDispTime set to 60. The next
    /// write happens at 3599 s (59.98 minutes, so 59). At 60 s the minute value is exactly 1, so
    /// second mode takes over and writes every second. Negative rests return early, so the
    /// period-over branch is reached only at exactly 0.
    /// </summary>
    void UpdateOrdealRestTime()
    {
        if(m_ordealRestLabel == null || m_eventInfo == null) {
            return;
        }

        // 特殊な表示がありその場合は残り時間表示が不要な場合は速攻で抜ける
        if (!m_eventInfo.IsForceOpend &&
            m_eventInfo.RecommendType == WorldEventInfo.RECOMMEND_PRIORITY.TYPE_ONLY_SERVER_WORD &&
            !string.IsNullOrEmpty(m_eventInfo.SpecialPriorityMsg))
        {
            // -1 marks that the message is already shown, so it is not written again every frame.
            if (m_lastDispTime < 0) {
                // 同文言でループしないように
                return;
            }

            m_ordealRestLabel.text = m_eventInfo.SpecialPriorityMsg;
            m_lastDispTime = -1;
            return;
        }

        int ordealRestSec = QuestManager.GetOrdealRestSec(m_eventInfo);
        if (ordealRestSec < 0) {
            return;
        }

        // Float division, so 90 s gives 1.5 minutes. The cast to int below truncates this to whole
        // minutes for comparison.
        float remainingMinutes = (float)ordealRestSec / 60;

        if (remainingMinutes > 1 && m_lastDispTime != (int)remainingMinutes)
        {
            // 分表記
            string localized = UIManager.LocalizeKey("LEFT_COUNT_FORMAT", "残り {0}");
            // An infinite period shows the infinity symbol instead of a time string.
            if (WorldEventInfo.IsInfinityPeriod(ordealRestSec))
                localized = string.Format(localized, UIManager.LocalizeKey("INFINITY_SYMBOL", "∞"));
            else
                localized = string.Format(localized, UIUtil.GetTimeString(ordealRestSec, true));
            m_ordealRestLabel.text = localized;
            m_lastDispTime = (int)remainingMinutes;
        }
        else if (remainingMinutes <= 1 && ordealRestSec > 0 && m_lastDispTime != ordealRestSec)
        {
            // 秒表記
            string localized = UIManager.LocalizeKey("LEFT_COUNT_FORMAT", "残り {0}");
            localized = string.Format(localized, UIUtil.GetTimeString(ordealRestSec, true));
            m_ordealRestLabel.text = localized;
            m_lastDispTime = ordealRestSec;
        }
        else if (ordealRestSec <= 0 && m_lastDispTime != ordealRestSec)
        {
            // 期間外
            string localized = UIManager.LocalizeKey("PERIOD_OVER_TEXT", "開催期間外");
            m_ordealRestLabel.text = localized;
            m_lastDispTime = ordealRestSec;
            // Detaching the label stops further updates, and the period-over flag makes
            // OnButtonPress refuse to start the quest.
            m_ordealRestLabel = null;
            m_isPeriodOver = true;
        }
    }

    /// <summary>
    /// Three modes: an open event fills the buttons from its difficulty infos, a tower
    /// multiple-stage category fills them from the tower stages, and otherwise every button is
    /// disabled and hidden.
    /// </summary>
    void SetupDifficultyButtons()
    {
        for (int i = 0; i < m_clearStatusRoots.Length; i++)
            m_clearStatusRoots[i].SetActive(false);

        // 必要スタミナ数を設定。
        if (m_eventInfo != null && m_eventInfo.IsOpenTime())
        {
            bool shouldDrawDropBonus = false;
            int visibleButtonCount = 0;

            // The original Y positions are stored as slots, and visible buttons are packed into
            // the first slots in order. For example, with difficulties 1 and 3 present, button 0
            // stays in slot 0, button 2 moves to slot 1, and button 1 is disabled.
            float[] buttonYPositions = new float[m_difficultyButtons.Length];
            for (int i = 0; i < m_difficultyButtons.Length; i++)
                buttonYPositions[i] = m_difficultyButtons[i].transform.localPosition.y;

            for (int i = 0; i < m_difficultyButtons.Length; ++i)
            {
                WorldEventDifficultyInfo difficultyInfo = null;

                difficultyInfo = m_eventInfo.GetDifficultyInfo(i + 1);

                if (difficultyInfo != null)
                {
                    Vector3 moved = m_difficultyButtons[i].transform.localPosition;
                    moved.y = buttonYPositions[visibleButtonCount];
                    m_difficultyButtons[i].transform.localPosition = moved;

                    ++visibleButtonCount;

                    // The first visible difficulty hides its drop-bonus marker and moves its label
                    // to y = 0. Every later visible difficulty shows its marker.
                    if (!shouldDrawDropBonus)
                    {
                        if (m_dropBonusList[i] != null)
                        {
                            m_dropBonusList[i].SetActive(false);

                            Vector3 pos = m_difficultyLabels[i].transform.localPosition;
                            pos.y = 0;
                            m_difficultyLabels[i].transform.localPosition = pos;
                        }
                    }
                    else
                    {
                        if (m_dropBonusList[i] != null)
                            m_dropBonusList[i].SetActive(true);
                    }
                    shouldDrawDropBonus = true;


                    #region lifebomb
                    int worldStageId = difficultyInfo.WorldStageId;
                    // The item or stamina cost is set first, then the life-bomb display, both
                    // using this difficulty's own stage id.
                    SetConsumeDisp(i, worldStageId, difficultyInfo.NeedStamina);

                    SetConsumeLifeDisp(i, worldStageId,
                                        difficultyInfo.NeedStamina, //NeedStemina),
                                        difficultyInfo.HasSingleChallenged,
                                        difficultyInfo.HasMultiChallenged);
                    #endregion


                    // The status markers have the priority new, then all clear, then clear. Each
                    // root needs the named child, or FindChild returns null and the call throws.
                    if (difficultyInfo.IsNew)
                    {
                        m_clearStatusRoots[i].SetActive(true);
                        m_clearStatusRoots[i].transform.FindChild("new").gameObject.SetActive(true);
                        continue;
                    }
                    else if (difficultyInfo.IsClear && difficultyInfo.IsComplete)
                    {
                        m_clearStatusRoots[i].SetActive(true);
                        m_clearStatusRoots[i].transform.FindChild("all_clear").gameObject.SetActive(true);
                        continue;
                    }
                    else if (difficultyInfo.IsClear)
                    {
                        m_clearStatusRoots[i].SetActive(true);
                        m_clearStatusRoots[i].transform.FindChild("clear").gameObject.SetActive(true);
                        continue;
                    }

                }
                else
                {
                    m_staminaLabels[i].text = string.Empty;

                    // The third difficulty also hides the shared m_dropBonus object when it is
                    // missing.
                    if (i == 2)
                        m_dropBonus.SetActive(false);

                    DisableButton(m_difficultyButtons[i]);
                }
            }

            // Skip mode counts one more visible button for the background height, relabels every
            // difficulty as a challenge, and uses the emphasised sprite on active buttons.
            if (m_canSkip)
            {
                ++visibleButtonCount;

                for (int i = 0; i < m_difficultyLabels.Length; ++i)
                {
                    if (m_difficultyLabels[i] != null)
                    {
                        m_difficultyLabels[i].text = UIManager.LocalizeKey("MISSION_NOTICE_CHALLENGE");
                    }
                }

                // 青色で表示する
                for (int i = 0; i < m_difficultyButtons.Length; ++i)
                {
                    if (m_difficultyButtons[i] != null && m_difficultyButtons[i].activeSelf) {
                        UIButton targetButton = m_difficultyButtons[i].GetComponent<UIButton>();
                        if (targetButton != null) {
                            targetButton.normalSprite = "Button_Square_Emphasize";
                        }
                    }
                }
            }

            // For example, two visible buttons give height 830, so the offset is (935 - 830) * 0.5
            // = 52.5 and the wrap moves 52.5 units down. Three or more buttons keep 935 with no
            // shift.
            switch (visibleButtonCount)
            {
                case 0:
                case 1:
                    m_backgroundSprite.height = 735;
                    break;
                case 2:
                    m_backgroundSprite.height = 830;
                    break;
                case 3:
                default:
                    m_backgroundSprite.height = 935;
                    break;
            }

            float heightOffset = (935 - m_backgroundSprite.height) * 0.5f;
            m_wrap.localPosition += -Vector3.up * heightOffset;
        }
        else if (m_towerMultipleStageCategoryId > 0)
        {
            WorldTowerMultipleStages multipleStageMasterData = masterDataManager.Instance.worldQuestData.towerMultipleStages;
            for (int i = 0; i < m_difficultyButtons.Length; ++i)
            {
                // The index is turned into the 1-based difficulty enum, the same mapping the event
                // branch uses.
                WorldTowerMultipleStages.MulStage targetStage = multipleStageMasterData.GetStage(m_towerMultipleStageCategoryId, (WorldEventDifficultyInfo.DIFFICULTY)(i + 1));
                if (targetStage == null)
                {
                    m_staminaLabels[i].text = string.Empty;

                    if (i == 2)
                        m_dropBonus.SetActive(false);

                    DisableButton(m_difficultyButtons[i]);
                    continue;
                }
                // The stage table row must exist here, because its NeedStamina is read without a
                // check.
                WorldStageTable.WorldStageData stageData = MasterDataAssets.GetWorldStageMasterByDungeonID(targetStage.WorldStageId);

                SetConsumeDisp(i, targetStage.WorldStageId, stageData.NeedStamina);

                SetConsumeLifeDisp(i, targetStage.WorldStageId,
                                        stageData.NeedStamina, //NeedStemina),
                                        true,true);

                // A locked stage is greyed out and loses its collider but stays visible, because
                // isDisp is true.
                if (targetStage.LockState == WorldTowerMultipleStages.LockStat.LOCKED)
                    DisableButton(m_difficultyButtons[i], true);
            }
        }
        else
        {
            foreach (GameObject button in m_difficultyButtons)
                DisableButton(button);
        }
    }

    /// <summary>
    /// When the stage requires items, their icons replace the life display. Otherwise the life
    /// display and the stamina number are shown and all three item groups are hidden. The button
    /// needs the ItemSingle, ItemDouble and ItemTriple children.
    /// </summary>
    private void SetConsumeDisp(int idx, int stageId, int needStamina)
    {
        int i = idx;
        // The required items are looked up for the current world and this difficulty's stage.
        List<WorldStageRequirementItem> reqItemList = QuestManager.Instance.GetNeedItemListForQuest(masterDataManager.Instance.worldQuestData.GetCurrentWorld(), stageId);
        if (reqItemList != null && reqItemList.Count > 0)
        {
            SetItemList(m_difficultyButtons[i], reqItemList);

            if (m_lifeList[i] != null)
                m_lifeList[i].SetActive(false);
        }
        else
        {
            if (m_lifeList[i] != null)
                m_lifeList[i].SetActive(true);


            m_difficultyButtons[i].transform.FindChild("ItemSingle").gameObject.SetActive(false);
            m_difficultyButtons[i].transform.FindChild("ItemDouble").gameObject.SetActive(false);
            m_difficultyButtons[i].transform.FindChild("ItemTriple").gameObject.SetActive(false);

            m_staminaLabels[i].text = needStamina.ToString();
        }

    }

    /// <summary>
    /// For example, with needStamina 10, both challenged, a solo remainder of 4 and a multi
    /// remainder of 10, solo becomes 4 and multi stays 10. The values differ, so the solo label
    /// with cost 4 is shown. An unchallenged mode counts as 0, which also makes the display appear.
    /// </summary>
    private void SetConsumeLifeDisp(int idx, int stageId, int needStamina, bool singleChallenged, bool multiChallenged)
    {
        int i = idx;

        int soloConsume  = needStamina;
        int multiConsume = needStamina;
        if (!singleChallenged) soloConsume = 0;
        if (!multiChallenged) multiConsume = 0;

        int soloRemainder = DataAgent.Instance.GetConsumeLife(stageId, false);//ソロライフ
        if (soloConsume > soloRemainder) {
            soloConsume = soloRemainder;
        }

        int multiRemainder = DataAgent.Instance.GetConsumeLife(stageId, true);//マルチライフ


        if (multiConsume > multiRemainder)
            multiConsume = multiRemainder;

        Transform lifeBomb = m_difficultyButtons[i].transform.FindChild("life_bomb_1");
        if (lifeBomb != null)
        {
            //無料コストとスタミナ参加型コストが同じか？
            if (multiConsume != needStamina || soloConsume != needStamina) {
                //表示してマルチチャレンジ1回でいくつ消費するかを計算→表示
                lifeBomb.gameObject.SetActive(true);
                
                //【ソロ・マルチ】表示
                if (multiConsume == soloConsume) {
                    lifeBomb.FindChild("SoloMulti_text_01").gameObject.SetActive(true);
                    lifeBomb.FindChild("Solo_text_01").gameObject.SetActive(false);
                    lifeBomb.FindChild("Multi_text_01").gameObject.SetActive(false);
                    lifeBomb.FindChild("Cost_0").GetComponent<UILabel>().text = soloConsume.ToString();

                }
                else {
                    //【ソロ】表示
                    if (soloConsume < multiConsume) {
                        lifeBomb.FindChild("Solo_text_01").gameObject.SetActive(true);
                        lifeBomb.FindChild("Multi_text_01").gameObject.SetActive(false);
                        lifeBomb.FindChild("SoloMulti_text_01").gameObject.SetActive(false);
                        lifeBomb.FindChild("Cost_0").GetComponent<UILabel>().text = soloConsume.ToString();


                    }
                    //【マルチ】表示
                    else if (soloConsume > multiConsume) {
                        lifeBomb.FindChild("Multi_text_01").gameObject.SetActive(true);
                        lifeBomb.FindChild("Solo_text_01").gameObject.SetActive(false);
                        lifeBomb.FindChild("SoloMulti_text_01").gameObject.SetActive(false);
                        lifeBomb.FindChild("Cost_0").GetComponent<UILabel>().text = multiConsume.ToString();

                    }
                }


            }
            else {
                lifeBomb.gameObject.SetActive(false);
            }

        }
    }

    private void SetItemList(GameObject button, List<WorldStageRequirementItem> reqItemList)
    {
        //reqItemList から３つのドロップ画像を設定
        Transform parent = null;
        // Only one to three items are supported. Any other count returns and leaves the item
        // groups as they were.
        switch (reqItemList.Count)
        {
            case 1: // 単一
                parent = button.transform.FindChild("ItemSingle");
                button.transform.FindChild("ItemSingle").gameObject.SetActive(true);
                button.transform.FindChild("ItemDouble").gameObject.SetActive(false);
                button.transform.FindChild("ItemTriple").gameObject.SetActive(false);
                break;
            case 2: // ２つ
                parent = button.transform.FindChild("ItemDouble");
                button.transform.FindChild("ItemSingle").gameObject.SetActive(false);
                button.transform.FindChild("ItemDouble").gameObject.SetActive(true);
                button.transform.FindChild("ItemTriple").gameObject.SetActive(false);
                break;
            case 3: // 3つ
                parent = button.transform.FindChild("ItemTriple");
                button.transform.FindChild("ItemSingle").gameObject.SetActive(false);
                button.transform.FindChild("ItemDouble").gameObject.SetActive(false);
                button.transform.FindChild("ItemTriple").gameObject.SetActive(true);
                break;
            default:
                return;
        }


        for (int i = 0; i < reqItemList.Count; ++i)
        {
            WorldStageRequirementItem reqData = reqItemList[i];

            // "D2" pads the index, so items are looked up as Item01, Item02 and Item03 under the
            // chosen group.
            Transform item = parent.FindChild(string.Format("Item{0:D2}", i + 1));
            item.gameObject.SetActive(true);

            UILabel label = item.FindChild("Possession_E").gameObject.GetComponent<UILabel>();
            label.text = reqData.ReqNumString;

            GameObject itemTex = item.FindChild("Item_texture").gameObject;
            GameObject manaTex = item.FindChild("mana_texture").gameObject;
            GameObject crystalTex = item.FindChild("crystal_texture").gameObject;

            // Any category other than 4 and 2 falls to default and shows the item's own texture
            // from its ItemId.
            switch (reqData.Category)
            {
                default:
                    UserItemData.SetItemTexture(reqData.ItemId, itemTex.GetComponent<UITexture>());
                    itemTex.SetActive(true);
                    manaTex.SetActive(false);
                    crystalTex.SetActive(false);
                    break;
                case 4:
                    //消耗するのは魔力
                    itemTex.SetActive(false);
                    manaTex.SetActive(true);
                    crystalTex.SetActive(false);
                    break;
                case 2:
                    //消耗するのはクリスタル
                    itemTex.SetActive(false);
                    manaTex.SetActive(false);
                    crystalTex.SetActive(true);
                    break;
            }
        }
    }

    public override void OnFinal()
    {
        // Restores the blur that Initialize turned off.
        if (m_header != null)
        {
            m_header.ToggleBlur(true);
        }

        base.OnFinal();
    }

    private void DisableButton(GameObject o, bool isDisp = false)
    {
        // Every child sprite is tinted translucent grey and the BoxCollider is disabled, so the
        // button must have a collider. It is then hidden unless isDisp is true.
        UISprite[] sprites = o.GetComponentsInChildren<UISprite>();
        foreach (UISprite s in sprites)
        {
            s.color = new Color(0.678f, 0.678f, 0.678f, 0.623f);
        }
        o.GetComponent<BoxCollider>().enabled = false;

        o.SetActive(isDisp);
    }

    /// <summary>
    /// difficulty is 1-based, matching GetDifficultyInfo(i + 1) in SetupDifficultyButtons. A
    /// missing difficulty just closes the window. An expired period shows a message and keeps it
    /// open. Otherwise the configured confirm window opens and this one closes.
    /// </summary>
    public void OnButtonPress(int difficulty)
    {
        WorldEventDifficultyInfo difficultyInfo = null;

        UnityEngine.Debug.Log("difficulty === " + difficulty);

        if (m_eventInfo != null)
        {
            difficultyInfo = m_eventInfo.GetDifficultyInfo(difficulty);
            if (difficultyInfo == null)
            {
                Hide();
                return;
            }

            if (m_isPeriodOver)
            {
                string localized = UIManager.LocalizeKey("ERROR_WORLD_START_CLOSE");
                // ダイアログを表示
                Dictionary<string, object> param = new Dictionary<string, object>();
                // Only the message is shown; the window stays open so the player can close it.
                param.Add("Message", UIManager.LocalizeKey("ERROR_WORLD_START_CLOSE"));
                UIManager.ShowModal("ModalMessage", param);
                return;
            }
       
            Dictionary<string, object> d = new Dictionary<string, object>();
            // Event mode hands over the event's monster, attribute and difficulty info so the
            // confirm window can show the event battle.
            d.Add("Mode", "Event");
            d.Add("DungeonID", difficultyInfo.WorldStageId);
            d.Add("MonsterID", m_eventInfo.MonsterId1);
            d.Add("WorldEventId", m_eventInfo.WorldEventId);
            d.Add("Attribute", m_eventInfo.Attribute);
            d.Add("MonsterName", m_eventInfo.MonsterName);
            d.Add("WorldEventDifficultyInfo", difficultyInfo);
            d.Add("isForceOpened", m_isForceOpen);
            UIManager.ShowModal(masterDataManager.Instance.confirmWindowName, d);
            Hide();
        }
        else if (m_towerMultipleStageCategoryId > 0)
        {
            WorldTowerMultipleStages multipleStageMasterData = masterDataManager.Instance.worldQuestData.towerMultipleStages;
            WorldTowerMultipleStages.MulStage targetStage = multipleStageMasterData.GetStage(m_towerMultipleStageCategoryId, (WorldEventDifficultyInfo.DIFFICULTY)difficulty);
            if (targetStage == null)
            {
                Hide();
                return;
            }

            Dictionary<string, object> d = new Dictionary<string, object>();
            // Tower stages use "Normal" mode and pass the tower event info instead of a
            // WorldEventInfo.
            d.Add("Mode", "Normal");
            d.Add("DungeonID", targetStage.WorldStageId);
            d.Add("WorldTowerEventInfo", masterDataManager.Instance.worldQuestData.towerEventInfo); //mode(Normalなら WorldTowerEventInfo, それ以外( Event )なら WorldEventInfo が一つ
            d.Add("isForceOpened", m_isForceOpen);
            UIManager.ShowModal(masterDataManager.Instance.confirmWindowName, d);
            Hide();
        }
    }

    /// <summary>強制開放キャンペーンオブジェクトセットアップ：無料　知人フレンドのみ</summary>
    private void SetObjForceOpenFree()
    {
        // The daily free limit is formatted into the label text. A missing label child only skips
        // the text; the icon is still loaded.
        int freeCampaignLimit = masterDataManager.Instance.userEtcData.GetForceOpenFreeCampaignLimit();
        m_forceOpenCampaignIcon.SetActive(true);
        Transform text_obj = m_forceOpenCampaignIcon.transform.FindChild("T_1dayfree");
        if (text_obj != null)
        {
            text_obj.gameObject.SetActive(true);
            UILabel display_label = text_obj.GetComponent<UILabel>();
            if ( display_label != null ) {
                string label_text = UIManager.LocalizeKey("ORDEAL_RELEASE_DAYFREE");
                display_label.text = UIUtil.Format(label_text, freeCampaignLimit.ToString());
            }
        }
        LoadForceOpenCampaignIcon();
    }
    /// <summary>強制開放キャンペーンオブジェクトセットアップ：無料　ギルドフレンドのみ</summary>
    private void SetObjForceOpenFreeGuild()
    {
        // Same layout as the friend-only free case, with the guild text key.
        int freeCampaignLimit = masterDataManager.Instance.userEtcData.GetForceOpenFreeCampaignLimit();
        m_forceOpenCampaignIcon.SetActive(true);
        Transform text_obj = m_forceOpenCampaignIcon.transform.FindChild("T_1dayfree");
        if (text_obj != null) {
            text_obj.gameObject.SetActive(true);
            UILabel display_label = text_obj.GetComponent<UILabel>();
            if ( display_label != null ) {
                string label_text = UIManager.LocalizeKey("ORDEAL_RELEASE_GUILDFREE");
                display_label.text = UIUtil.Format(label_text, freeCampaignLimit.ToString());
            }
        }
        LoadForceOpenCampaignIcon();
    }
    /// <summary>強制開放キャンペーンオブジェクトセットアップ：割引</summary>
    private void SetObjForceOpenDiscount()
    {
        // The discount text has no number to fill in.
        m_forceOpenCampaignIcon.SetActive(true);
        Transform text_obj = m_forceOpenCampaignIcon.transform.FindChild("T_discount");
        if (text_obj != null) {
            text_obj.gameObject.SetActive(true);
            UILabel display_label = text_obj.GetComponent<UILabel>();
            if ( display_label != null ) {
                display_label.text = UIManager.LocalizeKey("ORDEAL_RELEASE_DISCOUNT");
            }
        }
        LoadForceOpenCampaignIcon();
    }


    /// <summary>
    /// A valid repayment campaign swaps in the repayment button. Its label shows the remaining free
    /// count when that is above 0, and the refund text otherwise. Without the campaign the default
    /// button is shown.
    /// </summary>
    private void SetForceOpenButton()
    {
        if (m_forceOpenDefault == null || m_forceOpenRepayment == null) {
            return;
        }
        if (masterDataManager.Instance.userEtcData.IsCampaignValid(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_REPAYMENT))
        {
          m_forceOpenDefault.SetActive(false);
          m_forceOpenRepayment.SetActive(true);
          if (masterDataManager.Instance.userEtcData.GetForceOpenFreeCampaignCount() > 0)
          {
            int remainCount = masterDataManager.Instance.userEtcData.GetForceOpenFreeCampaignCount();
            string label_text = UIManager.LocalizeKey("FORCE_OPEN_FREE_CONFIRM_COUNT");
            m_forceOpenRepaymentButtonLabel.text = UIUtil.Format(label_text, remainCount.ToString());
          } else {
            m_forceOpenRepaymentButtonLabel.text = UIManager.LocalizeKey("ORDEAL_RELEASE_REFUND");
          }
        }
        else
        {
            m_forceOpenDefault.SetActive(true);
            m_forceOpenRepayment.SetActive(false);
        }
    }


    /// <summary>
    /// Checked in priority order: free, then guild free, then discount. A negative price from
    /// GetPriceForceOpenCampaign is treated as not applicable. With no rule for the rarity, or no
    /// match, the icon is hidden.
    /// </summary>
    private void SetForceOpenCampaign()
    {
        SetForceOpenButton();

        // The button is refreshed first, so it stays correct even when the campaign icon is
        // skipped.
        if (m_stageData == null || m_forceOpenCampaignIcon == null) {
            return;
        }
        ForceStageInfoItem item = masterDataManager.Instance.forceStageInfo.GetItemTargetRare((int)(ForceStageInfoItem.OPEN_TYPE.ORDEAL_COMPLETE), m_stageData.Rare);
        if (item != null &&
            (masterDataManager.Instance.userEtcData.GetForceOpenFreeCampaignCount() > 0) &&
            (masterDataManager.Instance.userEtcData.GetPriceForceOpenCampaign(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_FREE, item.assetOverwriteKey) >= 0)
        ) {
            SetObjForceOpenFree();
        }
        else if (item != null &&
            (masterDataManager.Instance.userEtcData.GetForceOpenFreeCampaignCount() > 0) &&
            (masterDataManager.Instance.userEtcData.GetPriceForceOpenCampaign(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_GUILD, item.assetOverwriteKey) >= 0)
        ) {
            SetObjForceOpenFreeGuild();
        }
        else if (
            item != null && (masterDataManager.Instance.userEtcData.IsCampaignValid(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_DISCOUNT)) &&
            (masterDataManager.Instance.userEtcData.GetPriceForceOpenCampaign(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_DISCOUNT, item.assetOverwriteKey) >= 0)
        ) {
            SetObjForceOpenDiscount();
        } else {
            m_forceOpenCampaignIcon.SetActive(false);
        }
    }

    private void LoadForceOpenCampaignIcon()
    {
        // Loads the shared force-open icon into the campaign object's texture, if it has one.
        UITexture campaignIconTexture = m_forceOpenCampaignIcon.GetComponent<UITexture>();
        if (campaignIconTexture != null) {
            AssetManager.SetGeneralIcon("ForceOpenIcon", campaignIconTexture);
        }
    }

    /// <summary>
    /// For each category, the owned monster's id is used, or the highest-step master monster if
    /// none is owned. One of these ids is picked at random. UnityEngine.Random.Range with ints
    /// excludes the maximum, so three candidates give an index from 0 to 2.
    /// </summary>
    private void SetKillerMonsterId()
    {
        if (m_KillerList == null || m_KillerList.Length == 0)
        {
            m_viewKillMonsterId = -1;
            return;
        }

        List<int> monsterList = new List<int>();
        for (int i = 0; i < m_KillerList.Length; i++)
        {
            userMonsterData userData = masterDataManager.Instance.userMonster.getMonsterByCategory(m_KillerList[i]);
            if (userData != null)
            {
                monsterList.Add(userData.MonsterId);
            }
            else
            {
                monsterMasterData masterData = masterDataManager.Instance.getMaxStepMonsterMasterData(m_KillerList[i], true);
                if (masterData != null)
                {
                    monsterList.Add(masterData.MonsterId);
                }
            }
        }

        // Reset before the pick, so a list whose categories all fail to resolve still ends at -1.
        m_viewKillMonsterId = -1;
        if (monsterList.Count == 0) return;

        m_viewKillMonsterId = monsterList[UnityEngine.Random.Range(0, monsterList.Count)];
    }

    /// <summary>
    /// Same resolution and random pick as SetKillerMonsterId, for the episode list.
    /// </summary>
    private void SetEpisodeMonsterId()
    {
        if (m_EpisodeList == null || m_EpisodeList.Length == 0)
        {
            m_viewEpisodeMonsterId = -1;
            return;
        }

        List<int> monsterList = new List<int>();
        for (int i = 0; i < m_EpisodeList.Length; i++)
        {
            userMonsterData userData = masterDataManager.Instance.userMonster.getMonsterByCategory(m_EpisodeList[i]);
            if (userData != null)
            {
                monsterList.Add(userData.MonsterId);
            }
            else
            {
                monsterMasterData masterData = masterDataManager.Instance.getMaxStepMonsterMasterData(m_EpisodeList[i], true);
                if (masterData != null)
                {
                    monsterList.Add(masterData.MonsterId);
                }
            }
        }

        m_viewEpisodeMonsterId = -1;
        if (monsterList.Count == 0) return;

        m_viewEpisodeMonsterId = monsterList[UnityEngine.Random.Range(0, monsterList.Count)];
    }

    private void SetUpBanner()
    {
        if(m_swipeRotation == null){
            return;
        }

        // Rebuilt from scratch on every call, so the banner set reflects the current user data.
        m_ShowBannerTypeList = new List<RotationBannerType>();
        m_ShowBannerTexList = new List<Texture>();

        // フレンド招待…Bnr_QuestEvent_008
        // カムバック…Bnr_QuestEvent_009
        if (masterDataManager.Instance.userEtcData.IsChgInviteBnr ) { // IsChgInviteBnr
            m_ShowBannerTypeList.Add(RotationBannerType.INVITE);
            m_ShowBannerTexList.Add(AssetManager.GetEventBannerTexture("Bnr_QuestEvent_008"));
        }
        if ( masterDataManager.Instance.userEtcData.IsDisplayComeBackBnr ) { // IsDisplayComeBackBnr
            m_ShowBannerTypeList.Add(RotationBannerType.COMEBACK);
            m_ShowBannerTexList.Add(AssetManager.GetEventBannerTexture("Bnr_QuestEvent_009"));
        }

        SetKillerMonsterId();
        SetEpisodeMonsterId();

        if (m_viewKillMonsterId > 0)
        {
            m_ShowBannerTypeList.Add(RotationBannerType.KILLER_MONSTER);
            m_ShowBannerTexList.Add(AssetManager.GetEventBannerTexture("Bnr_QuestEvent_007"));
        }

        if (m_viewEpisodeMonsterId > 0)
        {
            m_ShowBannerTypeList.Add(RotationBannerType.EPISODE_MONSTER);
            m_ShowBannerTexList.Add(AssetManager.GetEventBannerTexture("Bnr_QuestEvent_006"));
        }

        if (GuildManager.Instance.IsEnableGuild(false))
        {
            m_ShowBannerTypeList.Add(RotationBannerType.GUILD);
            m_ShowBannerTexList.Add(AssetManager.GetEventBannerTexture("Bnr_QuestEvent_002"));
        }

        // With no banners at all, the swipe panel is hidden and SwipeRotation is never
        // initialised.
        if ( m_ShowBannerTexList.Count == 0 )
        {
            UIUtil.SetActive(m_swipePanel.gameObject, false);
            return;
        }

        var pos = m_swipePanel.transform.localPosition;
        // Places the panel 84 units above the background's bottom edge, in the rotation's local
        // space. For example, with height 830, wrap y -52.5 and rotation y 0: -415 + 84 - (-52.5)
        // = -278.5.
        pos.y = -m_backgroundSprite.height * 0.5f + 84f - ( m_wrap.localPosition.y + m_swipeRotation.transform.localPosition.y );
        m_swipePanel.transform.localPosition = pos;

        this.SetPanelDepthByParent( m_swipePanel, 1 );
        // The data total equals the banner count, so SwipeRotation asks for indices inside both
        // lists.
        m_swipeRotation.SetDataTotal( m_ShowBannerTypeList.Count );
        m_swipeRotation.SetUpdateFunction( EventSwipeUpdate );
        m_swipeRotation.Initialize();
    }
    
    /// <summary>
    /// Called by SwipeRotation for each shown slot. Out-of-range indices are ignored. The slot
    /// object needs Monster, InfoIcon and, for monster banners, Balloon children.
    /// </summary>
    private void EventSwipeUpdate(int index, GameObject gObj, int centerIndex)
    {      
        if (index >= 0 && index < m_ShowBannerTypeList.Count)
        {
            UIUtil.UITexture_SetTexture( gObj, m_ShowBannerTexList[index] );

            GameObject monsterObj = gObj.transform.FindChild("Monster").gameObject;
            GameObject infoObj = gObj.transform.FindChild("InfoIcon").gameObject;

            var rType = m_ShowBannerTypeList[index];

            // 季節モンスター対象です
            bool showMonster = (m_viewKillMonsterId > 0 || m_viewEpisodeMonsterId > 0);
            showMonster &= ( rType == RotationBannerType.KILLER_MONSTER || rType == RotationBannerType.EPISODE_MONSTER );

            if (showMonster)
            {
                UITexture iconTexture = monsterObj.transform.FindChild("MonsterIconTexture").GetComponent<UITexture>();
                if (rType == RotationBannerType.KILLER_MONSTER)
                {
                    MonsterManager.SetMonsterIconTexture(m_viewKillMonsterId, iconTexture);
                }
                else if (rType == RotationBannerType.EPISODE_MONSTER)
                {
                    MonsterManager.SetMonsterIconTexture(m_viewEpisodeMonsterId, iconTexture);
                }
            }

            bool showInfo = showMonster && rType == RotationBannerType.EPISODE_MONSTER;

            UIUtil.SetActive(monsterObj, showMonster);
            UIUtil.SetActive(infoObj, showInfo);

            if (rType == RotationBannerType.KILLER_MONSTER)
            {
                // The balloon stays while the player has not dismissed the killer help.
                // OnTapKillerHint sets the flag when the help closes.
                UIUtil.SetActive(gObj.transform.FindChild("Balloon").gameObject, (ElestPrefs.GetInt("KILLER_BANNER_NEW") == 0));
            }
            else if (rType == RotationBannerType.EPISODE_MONSTER)
            {
                UIUtil.SetActive(gObj.transform.FindChild("Balloon").gameObject, (ElestPrefs.GetInt("EPISODE_BANNER_NEW") == 0));
            }
            else if(rType == RotationBannerType.INVITE)
            {
                // 現在は演出はありません
            }
            else if(rType == RotationBannerType.COMEBACK)
            {
                // 現在は演出はありません
            }
        }
    }
    public void OnTapBanner()
    {
        if(m_swipeRotation == null){
            return;
        }
        // The current data index is checked against the banner list before the type is read.
        int currentIndex = m_swipeRotation.GetCurrentDataIndex();
        if (currentIndex >= 0 && currentIndex < m_ShowBannerTypeList.Count)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            List<Dictionary<string, object>> monsterParams = null;
            switch (m_ShowBannerTypeList[currentIndex])
            {
                case RotationBannerType.GUILD:
                {
                    // メリット誘導一旦無しに
                    d.Add("route", PopupBrotherHint.BeforeRoute.Other);
                    UIManager.ShowModal("PopupGuildHint", d);
                    break;
                }
                case RotationBannerType.KILLER_MONSTER:
                    monsterParams = GetKillerParams();
                    ModalSimpleMonsterList.SimpleListCallBack setUpDelegate;
                    if(monsterParams != null){
                        // Runs when the list modal sets itself up. On the first view it also opens
                        // the help, then configures the two bottom buttons.
                        setUpDelegate = (_modal) => {
                            _modal.TitleStr = UIManager.LocalizeKey("SIMPLE_MONSTER_LIST_TITLE_KILLER");
                            _modal.SubDesc = UIManager.LocalizeKey("SIMPLE_MONSTER_LIST_MESSAGE_KILLER");
                            
                            // 初回表示時はモーダル立ち上げ時と同時にヘルプ画面を表示。
                            Int32 killerFirstShowFlag = ElestPrefs.GetInt("KILLER_BANNER_NEW");
                            
                            if (0 == killerFirstShowFlag)
                                OnTapKillerHint(_modal);
                            
                            SetUpMonsterListButton(_modal); //ボタン系
                        };
                        // The left button hides the modal and the right one goes to the gacha
                        // screen.
                        d.Add( "widgetName" , "WidgetSynergyMonster" );
                        d.Add( "paramList"  , monsterParams );
                        d.Add( "listType"   , ModalSimpleMonsterList.LIST_TYPE.SET_DATA );
                        d.Add( "setUp"      , setUpDelegate );
                        d.Add( "hintAction" , new ModalSimpleMonsterList.SimpleListCallBack( OnTapKillerHint ) );
                        d.Add( "rightAction", new ModalSimpleMonsterList.SimpleListCallBack(GoToGacha) );
                        d.Add( "leftAction" , new ModalSimpleMonsterList.SimpleListCallBack((_modal) => { _modal.Hide(); }) );
                        UIManager.ShowModal("ModalSimpleMonsterList", d);
                    }
                    break;
                case RotationBannerType.EPISODE_MONSTER:
                    monsterParams = GetEpisodeParams();
                    if(monsterParams != null){
                        setUpDelegate = (_modal) => {
                            _modal.TitleStr = UIManager.LocalizeKey( "SIMPLE_MONSTER_LIST_TITLE_EX01" );
                            _modal.SubDesc = UIManager.LocalizeKey("SIMPLE_MONSTER_LIST_MESSAGE_EX");
                            
                            // 初回表示時はモーダル立ち上げ時と同時にヘルプ画面を表示。
                            Int32 episodeFirstShowFlag = ElestPrefs.GetInt("EPISODE_BANNER_NEW");
                            
                            if (0 == episodeFirstShowFlag)
                                OnTapEpisodeHint(_modal);

                            SetUpMonsterListButton(_modal);
                        };
                        d.Add(  "widgetName"    , "WidgetSynergyMonster" );
                        d.Add(  "paramList"     , monsterParams );
                        d.Add(  "listType"      , ModalSimpleMonsterList.LIST_TYPE.SET_DATA );
                        d.Add(  "setUp"         , setUpDelegate );
                        d.Add(  "hintAction"    , new ModalSimpleMonsterList.SimpleListCallBack( OnTapEpisodeHint ) );
                        d.Add(  "rightAction"   , new ModalSimpleMonsterList.SimpleListCallBack( GoToGacha ) );
                        d.Add(  "leftAction"    , new ModalSimpleMonsterList.SimpleListCallBack( (_modal) => { _modal.Hide(); } ) );
                        UIManager.ShowModal("ModalSimpleMonsterList", d);
                    }
                    break;
                case RotationBannerType.INVITE:
                // The swipe is paused while the invite pop-up is open and resumes from its close
                // callback. Nothing happens if friend invites are unavailable.
                if( masterDataManager.Instance.isFriendInviteAvailable() ) {

                    m_swipeRotation.SetEnabled(false);
                    UIManager.ShowModal("PopupInvite", null, (x) => { 
                        m_swipeRotation.SetEnabled(true);
                    } );

                }
                break;
                case RotationBannerType.COMEBACK:
                    
                    // 通常の紹介コードをもらう場合と挙動は同じなのでPopupInviteを使います
                    // カムバック紹介モードのフラグを立てて起動
                    Dictionary<string, object> pList2;
                    // Reuses PopupInvite with comeback parameters and pauses the swipe the same
                    // way as the invite case.
                    pList2 = new Dictionary<string, object>();
                    pList2.Add( "type", 2 ); //コンバック紹介モードのIDは2です
                    pList2.Add( "comebackInvite", true );

                // コードの使用受付スタートです
                    m_swipeRotation.SetEnabled(false);
                    UIManager.ShowModal("PopupInvite", pList2, (x) => { 
                        m_swipeRotation.SetEnabled(true);
                    } );
                    break;
            }
        }
    }

    private void SetUpMonsterListButton(ModalSimpleMonsterList _modal)
    {
        if (_modal == null)
        {
            return;
        }
        // Sets the left button to the battle menu text and the right button to the emphasised
        // gacha text.
        _modal.SetUpButton(ModalSimpleMonsterList.BUTTON.DOUBLE_LEFT, UIManager.LocalizeKey("BATTLEMENU_BUTTON1"), true, false, "Button_Square_Normal");
        _modal.SetUpButton(ModalSimpleMonsterList.BUTTON.DOUBLE_RIGHT, UIManager.LocalizeKey("EVOLVE_INFO_BUTTON_GACHA"), true, false, "Button_Square_Emphasize");
    }


    
    /// <summary>
    /// Returns null only when there is no killer list. Entries whose monster data cannot be found
    /// are skipped, so the result can be empty. Owned monsters also carry isHaving, isArousal and
    /// exUnlock.
    /// </summary>
    private List<Dictionary<string ,object >>  GetKillerParams(){
        int[] monsterArray = m_KillerList;
        if (monsterArray == null)
        {
            return null;
        }

        var monList = new List<Dictionary<string, object>>();

        for (int i = 0; i < monsterArray.Length; i++)
        {
            userMonsterData userData = masterDataManager.Instance.userMonster.getMonsterByCategory(monsterArray[i]);
            monsterMasterData monData = null;
            Dictionary<string, object> dic = new Dictionary<string, object>();
            if (userData != null)
            {
                dic.Add("isHaving", true);
                monData = masterDataManager.Instance.getMonsterMasterData(userData.MonsterId);
                dic.Add("isArousal", MonsterManager.IsAbilityUnlocked( userData, monData.SecretAbilityId1) );
                dic.Add("exUnlock" , userData.ExUnlock);
            }
            else
            {
                monData = masterDataManager.Instance.getMaxStepMonsterMasterData(monsterArray[i], true);
            }
            
            if( monData == null ){
                continue;
            }
            dic.Add("useMI" , true );
            dic.Add("monsterId" , monData.MonsterId);

            monList.Add( dic );
        }
        return monList;
    }



    /// <summary>
    /// Like GetKillerParams, but it also sets showAbi. An owned monster is greyed only when it has
    /// no EX ability, and an unowned one is always greyed, monster included.
    /// </summary>
    private List<Dictionary<string ,object >>  GetEpisodeParams(){
        int[] monsterArray = m_EpisodeList;
        if (monsterArray == null)
        {
            return null;
        }

        var monList = new List<Dictionary<string, object>>();

        for (int i = 0; i < monsterArray.Length; i++)
        {
            userMonsterData userData = masterDataManager.Instance.userMonster.getMonsterByCategory(monsterArray[i]);
            monsterMasterData monData = null;
            Dictionary<string, object> dic = new Dictionary<string, object>();
            if (userData != null)
            {
                dic.Add("isHaving", true);
                monData = masterDataManager.Instance.getMonsterMasterData(userData.MonsterId);
                dic.Add("isArousal", MonsterManager.IsAbilityUnlocked( userData, monData.SecretAbilityId1) );
                dic.Add("grayOut", (userData.ExAbilityId <= 0) );
                dic.Add("exUnlock" , userData.ExUnlock);
            }
            else
            {
                monData = masterDataManager.Instance.getMaxStepMonsterMasterData(monsterArray[i], true);
                dic.Add("isMonsterGrayOut", true);
                dic.Add("grayOut", true);
            }

            if( monData == null ){
                continue;
            }
            dic.Add("useMI"     , true );
            dic.Add("showAbi"   , true );
            dic.Add("monsterId" , monData.MonsterId);
            monList.Add( dic );
        }

        return monList;
    }

    /// <summary>
    /// The modal is hidden before the screen change, and a null modal only skips the hide.
    /// </summary>
    private void GoToGacha(ModalSimpleMonsterList _modal)
    {
        if (_modal != null)
        {
            _modal.Hide();
        }

        UIManager.ChangeScreen("ScreenGachaTop");
    }

    /// <summary>
    /// The flag is saved only after the help pop-up closes, so the killer balloon and the automatic
    /// first-view help come back until the help has been dismissed once.
    /// </summary>
    private void OnTapKillerHint(ModalSimpleMonsterList _modal)
    {
        if (_modal == null) {
            return;
        }
        
        Dictionary<string, object> modalParam = new Dictionary<string, object>();
        modalParam.Add("ParamList" , SubTutoKillerParam );
        UIManager.ShowModal( "PopupSlideHelp" , modalParam , (x) => {
            Int32 newPopFlag = ElestPrefs.GetInt("KILLER_BANNER_NEW");
            
            if (0 == newPopFlag)
            {
                ElestPrefs.SetInt("KILLER_BANNER_NEW" , 1);
                ElestPrefs.Save();
            }
        } );
    }

    /// <summary>
    /// Same first-view handling as the killer hint, stored under EPISODE_BANNER_NEW.
    /// </summary>
    private void OnTapEpisodeHint(ModalSimpleMonsterList _modal)
    {
        if (_modal == null)
        {
            return;
        }
        Dictionary<string, object> modalParam = new Dictionary<string, object>();
        modalParam.Add("ParamList", SubTutoEpisodeParam);
        UIManager.ShowModal("PopupSlideHelp", modalParam, (x) => {
            Int32 newPopFlag = ElestPrefs.GetInt("EPISODE_BANNER_NEW");
            
            if (0 == newPopFlag)
            {
                ElestPrefs.SetInt("EPISODE_BANNER_NEW" , 1);
                ElestPrefs.Save();
            }
        } );
    }

    /// <summary>キラーチュートリアルスクロールリストです</summary>
    private static List<Dictionary<string,object>> SubTutoKillerParam
    {
        get
        {
            // A new list is built on every read, so the titles and descriptions are localized at
            // the time the help opens.
            var param = new List<Dictionary<string,object>>();
            param.Add( new Dictionary<string, object>(){
                { "WidgetName"      , "WidgetTipsSlide"},
                { "Title"           , UIManager.LocalizeTitleKey("SEASONAL_TUTORIAL_01") },
                { "Description"     , UIManager.LocalizeKey ("SEASONAL_TUTORIAL_01") },
                { "ImageFileName"   , "Tutorial_seasonal_01" },
            } );
            param.Add( new Dictionary<string, object>(){
                { "WidgetName"      , "WidgetTipsSlide"},
                { "Title"           , UIManager.LocalizeTitleKey ("SEASONAL_TUTORIAL_02")},
                { "Description"     , UIManager.LocalizeKey("SEASONAL_TUTORIAL_02")},
                { "ImageFileName"   , "Tutorial_seasonal_02" },
            } );
            return param;
        }
    }

    /// <summary>エピソードチュートリアル説明スクロールリスト</summary>
    private static List<Dictionary<string,object>> SubTutoEpisodeParam
    {
        get
        {
            // Two slides with the same layout as the killer help, using the episode tutorial keys
            // and images.
            var param = new List<Dictionary<string,object>>();
            param.Add( new Dictionary<string, object>(){
                { "WidgetName"      , "WidgetTipsSlide"},
                { "Title"           , UIManager.LocalizeTitleKey("SEASONAL_TUTORIAL_03")},
                { "Description"     , UIManager.LocalizeKey ("SEASONAL_TUTORIAL_03")},
                { "ImageFileName"   , "Tutorial_seasonal_03" },
            } );
            param.Add( new Dictionary<string, object>(){
                { "WidgetName"      , "WidgetTipsSlide"},
                { "Title"           , UIManager.LocalizeTitleKey ("SEASONAL_TUTORIAL_04")},
                { "Description"     , UIManager.LocalizeKey("SEASONAL_TUTORIAL_04")},
                { "ImageFileName"   , "Tutorial_seasonal_04" },
            } );
            return param;
        }
    }

    public override void OnBack()
    {
        // In skip mode the back button does nothing, so the window can only be left through its
        // own buttons.
        if (IsUseOnBack)
        {
            base.OnBack();
        }
    }
}

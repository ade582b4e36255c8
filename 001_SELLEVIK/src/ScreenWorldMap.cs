/*
 * Runs the world-map screen. Initialize sets up the header, footer and sound, then either asks the
 * server for the information list or, while a cooldown holds, treats that step as done. The
 * _WaitForLoadedMap coroutine waits for the map, may redirect to a gacha screen, handles jump
 * requests passed in m_data, places hint balloons and starts the popup queue that SetupPopupQueue
 * filled. Each popup callback calls DequePopup to move the queue on. Update polls shared flags
 * every frame to drive button states, countdowns, badges and force transits. Event banners are
 * built in UpdateBannerType, shown through a swipe callback and cached per banner type.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using UnityEngine;

public class ScreenWorldMap : UIScreen
{
    /// <summary>
    /// The map GameObject and its WorldMap component stay null until _WaitForLoadedMap gets past
    /// its load waits. m_state turns READY only after that, and Update returns early before READY,
    /// so the per-frame code can rely on m_map.
    /// </summary>
    private GameObject m_worldMap;
    private WorldMap m_map;
    /// <summary>
    /// Shared header/footer window from Initialize. ToogleButtonsDisable and Update_MissionButton
    /// use it without a null check, so they depend on Initialize having run first.
    /// </summary>
    private WindowIndicator indicator;

    [SerializeField]
    private GameObject SubEventTitleBanner = null;

    [SerializeField]
    private GameObject CursorHolder = null;

    [SerializeField]
    private GameObject GachaHintBoxL = null;

    [SerializeField]
    private GameObject GachaHintBoxR = null;

    [SerializeField]
    private GameObject GachableHintBallon = null;

    [Header("Present Box")]
    [SerializeField]
    private GameObject OpenEventListButton = null;

    [SerializeField]
    private GameObject[] BannerObjects = null;

    [SerializeField]
    private SwipeRotation m_eventSwipeRotation = null;

    [SerializeField]
    private UILabel m_presentCount = null;

    [SerializeField]
    private UILabel m_presentLabel = null;

    [SerializeField]
    private Animation m_presentAnimation = null;

    [SerializeField]
    private GameObject m_presentInsideItems = null;

    [Header("Other")]
    [SerializeField]
    private GameObject OpenInfoListButton = null;

    [SerializeField]
    private GameObject OpenMissionListButton = null;

    [SerializeField]
    private GameObject InfoIcon = null;

    [SerializeField]
    private GameObject TravelBack = null;
    [SerializeField]
    private UILabel InfoLabel = null;

    /// <summary>
    /// IsApiReturn turns true when the information request ends, whether it succeeds or fails.
    /// IsApiFinish turns true only on success, or when the request is skipped. _WaitForLoadedMap
    /// and Update wait on IsApiReturn, while several tap handlers refuse input until IsApiFinish is
    /// set.
    /// </summary>
    private bool IsApiFinish = false;
    private bool IsApiReturn = false;

    /// <summary>
    /// Set when SetupPopupQueue finishes queuing, or at once when the cooldown skips the request.
    /// IsEnableShowMissionAlert reads it so a mission alert cannot start while the queue is still
    /// being filled.
    /// </summary>
    private bool m_isSetupPopupQueueFinish = false;

    private bool m_isFinishedTutorialIsland = false;

    /// <summary>
    /// Bit set of CTRL_EVENT_SUB_BANNER values. SetSubBannerCtrlFlg ORs a value in and
    /// isEnableSubBanner tests for it. For example, LIFE_SALE (2) plus STAGE_FORCE_OPEN (8) gives
    /// 10. Initialize resets it to 0.
    /// </summary>
    private int m_ctrlSubBunner = 0;

    /// <summary>
    /// State machine for the mission button, advanced by Update_MissionButton. The "Before" copy
    /// holds the last state that was applied, so work runs only when the state changes.
    /// WAITING_ANIMATION is the exception and is polled every frame.
    /// </summary>
    private MISSION_BUTTON_STATE m_missionButtonState;
    private MISSION_BUTTON_STATE m_missionButtonStateBefore;
    private Animation m_missionAnimation;
    private LOCATIOIN_BUTTON_TYPE m_LocationButtonType;
    private int NotificationCount;
    /// <summary>
    /// Static, so it outlives screen instances. Notify sets it after showing the news modal once;
    /// from then on only WillNotify's date check lets the modal show again.
    /// </summary>
    private static bool Notified;
    /// <summary>
    /// Static switch read by Update. While it is true, LimitedCountdown runs every READY frame.
    /// FlashMissionButtonObject sets it when limited missions exist; LimitedCountdown clears it at
    /// expiry and ResetWithDestroyWorld clears it on reset.
    /// </summary>
    private static bool NeedLimitationMissionCount;
    private string AppendTextFromLabel;
    /// <summary>
    /// Static copy of the main path progress last seen by ShowGachableBoxHint. When the progress
    /// has not changed, the tutorial and hint placement there is skipped, even across new screen
    /// instances. It goes back to 0 only through ResetWithDestroyWorld.
    /// </summary>
    private static int LastProgress;
    /// <summary>
    /// Last value LimitedCountdown wrote: remaining seconds when under a day, otherwise whole days.
    /// A matching value skips rebuilding the label text.
    /// </summary>
    private int LastLimitationMissionTime;
    /// <summary>
    /// Sum of the invite counts last applied to the brother badge. Initialize sets -1 so that the
    /// first Update, with non-negative counts, sees a change and calls SetBrotherBadge.
    /// </summary>
    private int BrotherBadgeNum;
    private bool m_isStageForceOpenNewsBanner;
    private bool m_forceInfoFinish;
    /// <summary>
    /// Mirrors the flag last passed to ToogleButtonsDisable. The tutorial branch of Update reads it
    /// so it disables the buttons only once instead of every frame.
    /// </summary>
    private bool m_isButtonDisabled;
    private EVENT_BANNER_TYPE LastBannerType;
    private GameObject myMonsterObj;
    /// <summary>
    /// isEnableForceTransit is armed once popups may run. Update calls _forceTransit in FREE map
    /// state until doneForceTransit is true. Returning from background, or calling
    /// reEnableForceTransit, clears doneForceTransit so the transit is tried again.
    /// </summary>
    private bool isEnableForceTransit;
    private bool doneForceTransit;
    /// <summary>
    /// Tracks whether the shortcut spinner's scale tween is running. Update starts it when a map
    /// touch begins and resets the scale to one when the touch ends.
    /// </summary>
    private bool m_spinnerStarted;
    /// <summary>
    /// Copy of m_map.CurrentMapState that Update last acted on. Update compares the two each frame
    /// and calls SetIndicatorByMapState only when they differ.
    /// </summary>
    private WorldMap.MapState m_mapState;
    private bool m_AnniversaryForce;
    /// <summary>
    /// Set when a "no effect" information item is new. When set, tutorial, championship, invite and
    /// brother-hint popups are left out of the queue, as is the normal forced-info modal in
    /// OpenInformation.
    /// </summary>
    private bool m_skipPop;
    /// <summary>
    /// Counts ToogleEventButton(true) rebuilds. UpdateTimers resets it about once a second, so only
    /// a burst of more than five failures inside one interval switches the banner off.
    /// </summary>
    private int eventBannerRetries;
    /// <summary>
    /// True from the start of the grand-slam image download until its completion callback. The
    /// delayed loader's wait predicate polls it.
    /// </summary>
    private bool _downloadingGrandSlamImage;
    /// <summary>
    /// State for SetupStageForceOpen. m_forceOpenEventInfo holds the event object last examined,
    /// and the banner is rebuilt only when master data returns a different object reference.
    /// m_stageForceOpenLimit is the expire time used for the remaining-time label.
    /// </summary>
    private bool m_isStageForceOpen;
    private int m_stageForceOpenLimit;
    private WorldEventInfo m_forceOpenEventInfo;
    /// <summary>
    /// Set inside a priority-info modal's close callback when its data holds "GachaIndex" or
    /// "igShowModal". OpenForceInformationPriority then stops showing the rest of its list.
    /// </summary>
    private bool m_forceInfoBreak;
    /// <summary>
    /// Overwritten by each IsForceAlert or IsForceAlertPriority call, so it holds whichever count
    /// was read last.
    /// </summary>
    private int ForceInfoCount;
    /// <summary>
    /// Static so push registration is attempted once per process. Only NONE or FAILED lets
    /// _WaitForLoadedMap start another attempt.
    /// </summary>
    private static PUSH_INIT_STATUS s_pushInitStatus;
    private static string LastNotifyDate = string.Empty;

    /// <summary>
    /// Balloons created by AddMyMonPopToMap with autoClean. The list drives duplicate checks by
    /// stage ID and SetPopSlideUpper, and DeleteMyMonPop destroys and clears every entry.
    /// </summary>
    private List<mymonPop> mymonPopList = new List<mymonPop>();
    /// <summary>
    /// Cache from localize key to text, filled on first use by GetPopMessage.
    /// </summary>
    private Dictionary<string, string> m_popMessageList = new Dictionary<string, string>();
    /// <summary>
    /// Stage IDs that receive an ATTRIBUTE balloon from SetAttributeHintPop.
    /// </summary>
    private int[] m_attributeHitPopStage = new int[] { 11, 31, 51, 71, 91 };
    private float m_TreasureBannerTimer = -1f;
    /// <summary>
    /// Time.time of the last championship countdown refresh. It starts at -1, so the first call
    /// passes the one-second throttle once Time.time is above 0.
    /// </summary>
    private float m_championshipBannerTimer = -1f;
    /// <summary>
    /// Realtime at which the app went to background, or -1 when none is pending. OnApplicationPause
    /// compares it against backgroundRefreshTimeout on resume.
    /// </summary>
    private float m_backgroundTimer = -1f;

    [SerializeField]
    private GameObject missionAppearAbridgementObj = null;

    [SerializeField]
    private GameObject NewMissionDisplay = null;

    [SerializeField]
    private GameObject NewMissionDisplayGreenBadge = null;

    [SerializeField]
    private GameObject NewMissionDisplayRedBadge = null;

    [SerializeField]
    private GameObject AbleToReservePrizeLabel = null;

    /// <summary>
    /// ミッション数
    /// </summary>
    [SerializeField]
    private UILabel MissionNumbers = null;

    #region マイモンのミッション
    /// <summary>
    /// マイモンスターのミッションボタンOBJ
    /// </summary>
    [SerializeField]
    private GameObject MyMonsterMissionBtn = null;

    /// <summary>
    /// マイモンスターのミッションボタンモンスター画像
    /// </summary>
    [SerializeField]
    private UITexture MyMonsterMissionBtnMonsterTexture = null;

    /// <summary>
    /// マイモンスターのミッションボタンテキストトップ
    /// </summary>
    [SerializeField]
    private UILabel MyMonsterMissionTopLabel = null;

    /// <summary>
    /// マイモンスターのミッションボタンテキストボトム
    /// </summary>
    [SerializeField]
    private UILabel MyMonsterMissionBottomLabel = null;
    #endregion

    /// <summary>
    /// きょうだいクエスト初回限定ポップ
    /// </summary>
    [SerializeField]
    private GameObject BrotherDailyMissionPop = null;

    #region タイマー

    /// <summary>
    /// タイマー更新の間隔（秒
    /// </summary>
    private float m_interval = 1.0f;

    /// <summary>
    /// 前回タイマーを更新した時から経過した時間（秒
    /// </summary>
    private float m_delta = 1.0f;

    #endregion

    #region BANNER GUI

    /// <summary>
    /// ワールドに出すバナーの種類
    /// </summary>
    [SerializeField]
    private List<EVENT_BANNER_TYPE> WorldEventBannerTypeList = new List<EVENT_BANNER_TYPE>();

    /// <summary>
    /// False when there are no banner types, the retry limit was hit, or the tutorial hid the
    /// banners. ToogleButtonsDisable re-shows the event button only while this is true.
    /// </summary>
    private bool m_eventBannerEnable = true;

    [SerializeField] private Animation BannerAnimation;

    [SerializeField] private AnimationClip BannerOpenClip;

    /// <summary>
    /// Texture cache per banner type. The setup methods store a loaded texture here, and their
    /// failure paths store null so the next call loads again.
    /// </summary>
    private Dictionary<EVENT_BANNER_TYPE, Texture> m_eventBannerTextureMap = new Dictionary<EVENT_BANNER_TYPE, Texture>();

    /// <summary>
    /// Present-info banner textures keyed by MapBannerId, because several present banners can be
    /// shown at once.
    /// </summary>
    private Dictionary<int, Texture> m_presentInfoBannerTextureMap = new Dictionary<int, Texture>();

    private Dictionary<int, Texture> m_shinkirouBannerTextureMap = new Dictionary<int, Texture>();
    #endregion

    [SerializeField] private UILabel FeverLable;

    #region Stage Force Open
    [SerializeField] private GameObject StageForceOpenBanner;

    [SerializeField] private GameObject StageForceOpenBadge;

    [SerializeField] private GameObject StageForceOpenEndBadge;

    [SerializeField] private UISprite MissionIcon;

    [SerializeField] private UILabel missionLabel;

    #endregion

    /// <summary>
    /// Passing true shows the footer tabs and header members and hides the back button; false does
    /// the opposite. The gacha footer icon and label switch to the artifact variant only when
    /// CheckGachable returns ALLOW. Does nothing while indicator is null.
    /// </summary>
    void ToogleHeaderFooterMember(bool flag)
    {
        if (indicator != null)
        {
            indicator.footer.SwitchFooterTab(flag);
            indicator.footer.SwitchBackButton(!flag);
            indicator.header.SwitchMembers(flag);
            if (Singleton<ArtifactManager>.Instance.CheckGachable() == ArtifactManager.GACHABLE.ALLOW)
            {
                indicator.footer.ChangeIcon(Footer.ICON_IDX.GACHA, "footer_gnavi_summon_artifact");
                indicator.footer.ChangeText(Footer.ICON_IDX.GACHA, UIManager.LocalizeKey("TOPPAGE_SUMMON_AND_ARTIFACT"));
            }
        }
    }

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        // 強制遷移フラグをリセット
        this.isEnableForceTransit = false;
        // Both force-transit flags start cleared. They are armed later by the cooldown branch
        // below or by SetupPopupQueue.
        this.doneForceTransit = false;

        this.m_ctrlSubBunner = 0;

        // Deltaリセット
        m_delta = 1.0f;

        m_skipPop = false;

        // Selects world 1 in the quest data and drops to the low frame-rate pair. OnFinal restores
        // the same pair.
        masterDataManager.Instance.worldQuestData.SetCurrentWorld(1);
        UIUtil.changeFrameRate(UIUtil.eFrameRateType.LOW, UIUtil.eFrameRateType.SUPER_LOW);

        // Adds a PopupQueueManager to this screen. SetupPopupQueue and DequePopup later reach it
        // through PopupQueueManager.Instance.
        this.gameObject.AddComponent<PopupQueueManager>();

        // Cached so the WAITING_ANIMATION state can poll isPlaying every frame without a lookup.
        m_missionAnimation = OpenMissionListButton.GetComponent<Animation>();

        indicator = UIManager.ShowCommonWindow("WindowIndicator") as WindowIndicator;

        ToogleHeaderFooterMember(true);

        Singleton<ChatManager>.Instance.Init();

        // The `is` test is false when the cast above gave null, which guards the footer access.
        if (indicator is WindowIndicator)
        {
            if (indicator.footer != null)
                indicator.footer.SetChatUI();
        }

        //前画面がタイトルならBGM再生
        if (UIManager.PreviousScreen() == "ScreenDownloadTitle")
        {
            GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_TITLE);
        }
        else
        {
            // bgmマップに変更
            GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_MAP);
        }

        if (!masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.MAIN_UI))
        {
            if (m_Brother != null)
            {
                m_Brother.SetActive(false);
            }
        }

        // Set to -1 so the first Update differs from any real invite sum and refreshes the badge.
        BrotherBadgeNum = -1;

        //進化ナビバナーの表示設定
        SetEvoNaviButton();

        //リストア時に強制遷移の予約を復帰させる
        Singleton<FirstExecManager>.Instance.checkReservedForceTransitForRestore();

        // 初期化
        NewMissionDisplay.SetActive(false);
        AbleToReservePrizeLabel.SetActive(false);
        BrotherDailyMissionPop.SetActive(false);


        // The server request is considered only with map data present, outside the tutorial, and
        // when no jump key came in m_data. Otherwise both API flags are set at once, so loading
        // never waits on the network.
        if (masterDataManager.Instance != null
            && masterDataManager.Instance.worldQuestData != null
            && masterDataManager.Instance.worldQuestData.mapDataInfo != null
            && masterDataManager.Instance.worldQuestData.mapDataInfo.Count > 0
            && !TutorialManager.Instance.IsTutorial
            && !isJumpMapObjectFromOtherScreen())
        {

            // While the cooldown has expired, buttons stay disabled until GetInformatinSuccess
            // re-enables them. GetInformatinFail sets only IsApiReturn, so after a failure the
            // buttons stay disabled and IsApiFinish stays false. The cooldown timer restarts as
            // soon as the request is sent.
            if (DataAgent.Instance.IsValidWorldInitRequest())
            {
                // クールタイム切れてるのでAPIをアクセス
                this.ToogleButtonsDisable(true);
                UIUtil.IsReportNetSpdNextAccess = true;
                m_isSetupPopupQueueFinish = false;
                APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_INFORMATION_LIST, this, "GetInformatinSuccess", "GetInformatinFail");
                DataAgent.Instance.SetWorldInitRequestTimer();
            }
            else
            {
                // クールタイムが明けてないのでマップオブジェクトの再配置だけ行う
                IsApiFinish = true;
                IsApiReturn = true;
                ToogleEventButton();
                ToggleMissionCount();

                this.isEnableForceTransit = true;
                m_isSetupPopupQueueFinish = true;
            }
        }
        else
        {
            IsApiFinish = true;
            IsApiReturn = true;
            ToogleEventButton();
            ToggleMissionCount();
        }

        // LOADING keeps Update from running its per-frame logic until _WaitForLoadedMap sets
        // READY.
        this.m_state = UIState.LOADING;

        this.StartCoroutine(_WaitForLoadedMap());

        ToogleInfoCount();

        // In the tutorial, every button is disabled and the banners are hidden. Update's tutorial
        // branch keeps them disabled afterwards.
        if (TutorialManager.Instance.IsTutorial)
        {
            this.ToogleButtonsDisable(true);
            this.HideAllEventBanner();
        }

        SendLoginEvent();

        // The recommend button starts hidden. SetRecommendMMButton decides its state after the map
        // loads, and Update then follows NeedRecommendMonster.
        RecommendMMButtonObj.SetActive(false);
    }

    public void UpdateCardInfo()
    {
        // Both widgets are enabled first; BY_NOTHING then hides them. Any ticket type the switch
        // does not list falls through to the gold ribbon.
        if (m_elementalCardBanner != null && m_elementalCardBannerText != null)
        {
            m_elementalCardBanner.enabled = true;
            m_elementalCardBannerText.enabled = true;

            switch (masterDataManager.Instance.userDataInfo.Vip.TicketType)
            {
                case (int)PopupVipCardUpgrade.VIP_CARD_TYPE.BY_NOTHING:
                    m_elementalCardBannerText.enabled = false;
                    m_elementalCardBanner.enabled = false;
                    break;
                case (int)PopupVipCardUpgrade.VIP_CARD_TYPE.RAINBOW:
                    m_elementalCardBannerText.text = UIManager.LocalizeKey("CARD_RAINBOW");
                    m_elementalCardBanner.spriteName = "rainbow_ribbon";
                    break;
                case (int)PopupVipCardUpgrade.VIP_CARD_TYPE.GOLD:
                    m_elementalCardBannerText.text = UIManager.LocalizeKey("CARD_GOLD");
                    m_elementalCardBanner.spriteName = "gold_ribbon";
                    break;
                case (int)PopupVipCardUpgrade.VIP_CARD_TYPE.SILVER:
                    m_elementalCardBannerText.text = UIManager.LocalizeKey("CARD_SILVER");
                    m_elementalCardBanner.spriteName = "silver_ribbon";
                    break;
                //gold以下または不正な場合はgoldにしておく
                default:
                    m_elementalCardBannerText.text = UIManager.LocalizeKey("CARD_GOLD");
                    m_elementalCardBanner.spriteName = "gold_ribbon";
                    break;
            }
        }
    }

    public void OpenBuyCrystalPopup()
    {
        // Players with any VIP card go to their profile. Players without one go to the crystal
        // shop. Nothing happens during the tutorial.
        if (TutorialManager.Instance.IsTutorial) return;

        if (masterDataManager.Instance.userDataInfo.Vip.TicketType != (int)PopupVipCardUpgrade.VIP_CARD_TYPE.BY_NOTHING)
        {
            OpenPlayerProfile();
        }
        else
        {
            ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.CRYSTALSHOP);
        }
    }

    public void OnTapOpenModalCommunity()
    {
        // A selection modal appears only with more than one community; a count of one or zero goes
        // straight to the official handler.
        if (masterDataManager.Instance.socialData.GetCommunityList().Count > 1)
        {
            UIManager.ShowModal("ModalSelectCommunity");
        }
        else
        {
            CommunityBridge.OfficialCommunityHandler();
        }
    }

    public void OnTapOpenBrotherTop()
    {
        // マスタートグル(メインUI系)
        if (!masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.MAIN_UI))
        {
            return;
        }

        // The modal's close data decides the follow-up. Only "ToGuild" true, outside the tutorial,
        // while the player is in a guild, opens the guild top.
        var param = new Dictionary<string, object>();
        UIManager.ShowModal("PopupGuildInviteList", param, (dict) =>
        {
            if (UIUtil.GetData(dict, "ToGuild", false) && !TutorialManager.Instance.IsTutorial)
            {
                if (Singleton<GuildManager>.Instance.IsInGuild())
                    GuildManager.ShowGuildTop();
            }
        });
    }

    public void OnTapEvolveNavi()
    {
        if (TutorialManager.Instance.IsTutorial)
        {
            return;
        }

        // The "new" marker is recomputed when the modal closes. It stays visible while either pref
        // reads 0, which also covers a key never written.
        UIManager.ShowModal("PopupEvolveNavi", null, x =>
        {
            var evoNaviOrdealNew = ElestPrefs.GetInt("EVO_NAVI_ORDEAL_CONFIRM_NEW") == 0;
            var evoNaviEpisodeNew = ElestPrefs.GetInt("EPISODE_EVOL_NAVI_NEW") == 0;
            UIUtil.SetActive(m_evoNaviButtonNewPop, evoNaviOrdealNew || evoNaviEpisodeNew);
        });
    }

    [SerializeField]
    private GameObject m_Community = null;

    [SerializeField]
    private GameObject m_Brother = null;

    [SerializeField]
    private GameObject m_BrotherLabel = null;

    [SerializeField]
    private GameObject m_BrotherCampaignRibbon = null;

    [SerializeField]
    private GameObject m_BrotherCampaignCrystal = null;

    [SerializeField]
    private GameObject m_BrotherCampaignMakeBrother = null;

    [SerializeField]
    private GameObject m_BrotherBadge = null;

    [SerializeField]
    private UILabel m_BrotherBadgeNum = null;

    [SerializeField]
    private GameObject m_BrotherNewContent = null;

    [SerializeField]
    private UnityEngine.GameObject m_LifeSaleObject = null;

    private void SetBrotherRibbon()
    {
    }

    private void SetBrotherBadge()
    {
        //キャンペーン対象なら
        SetBrotherRibbon();

        //きょうだいバッジ(種類問わず合計数を表示)
        bool isCategoryMenu = false;
        // The brother button is visible only with pending invites and the guild UI enabled. The
        // numeric badge shows only the new-invite count; for example, 3 new invites shows "3".
        var newCnt = Singleton<GuildManager>.Instance.NewInviteCntForMe;
        if (Singleton<GuildManager>.Instance.InviteCntForMe > 0
            && masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.MAIN_UI)
            && m_Brother != null)
        {
            m_Brother.SetActive(true);
        }
        else
        {
            m_Brother.SetActive(false);
        }

        if (!isCategoryMenu && newCnt > 0)
        {
            m_BrotherBadge.SetActive(true);
            m_BrotherBadgeNum.text = newCnt.ToString();
        }
        else
        {
            m_BrotherBadge.SetActive(false);
        }
    }

    public void OpenPlayerProfile()
    {
        UIManager.ShowModal("PopupUserProfile");
    }

    private bool isJumpMapObjectFromOtherScreen()
    {
        // Returns true when m_data carries any of the five listed jump keys. Initialize then skips
        // the server request so the map can jump without waiting.
        if (m_data == null)
        {
            return false;
        }

        if (m_data.ContainsKey("JumpToLevel")
            || m_data.ContainsKey("JumpToObject")
            || m_data.ContainsKey("JumpToWorldPosition")
            || m_data.ContainsKey("JumpToManaIzumi")
            || m_data.ContainsKey("JumpToPvp"))
        {
            return true;
        }
        return false;
    }

    private void SendLoginEvent()
    {
        // The login event fires on the very first run or when year, month or day differ from the
        // stored time. The stored time is overwritten afterwards either way. For example, a last
        // login at 23:59 and a new one at 00:01 the next day fires the event.
        if (PlayerPrefs.HasKey("LastLoginTime"))
        {
            string now = CalcTimeString.GetTimeString();
            string last = PlayerPrefs.GetString("LastLoginTime");
            Debug.Log(now);
            Debug.Log(last);
            bool isSameDay = CalcTimeString.GetYear(last) == CalcTimeString.GetYear(now)
                && CalcTimeString.GetMonth(last) == CalcTimeString.GetMonth(now)
                && CalcTimeString.GetDay(last) == CalcTimeString.GetDay(now);
            if (!isSameDay)
            {
                Partytrack.sendEvent(Partytrack.EVENT_LOGIN);
                Debug.Log("Send LOGIN EVENT");
            }
        }
        else
        {
            Partytrack.sendEvent(Partytrack.EVENT_LOGIN);
            Debug.Log("Send LOGIN EVENT");
        }
        PlayerPrefs.SetString("LastLoginTime", CalcTimeString.GetTimeString());
    }

    public void ToogleButtonsDisable(bool Flag)
    {
        // Passing true disables every listed button and hides the sub-event title. The event list
        // button is re-shown only when banners are enabled. The mission button state set here is
        // applied by Update_MissionButton on a later frame.
        m_isButtonDisabled = Flag;
        indicator.DisableButton(OpenInfoListButton.transform, Flag);
        indicator.DisableButton(m_Brother.transform, Flag);
        UIUtil.SetActive(SubEventTitleBanner, !Flag);
        if (m_eventBannerEnable)
        {
            UIUtil.SetActive(OpenEventListButton, !Flag);
        }

        m_missionButtonState = Flag ? MISSION_BUTTON_STATE.DISABLE : MISSION_BUTTON_STATE.ENABLE;

        // The badge is refreshed only while the brother button is already visible.
        if (m_Brother.activeSelf)
        {
            SetBrotherBadge();
        }

        indicator.DisableButton(m_elementalCard.transform, Flag);
        indicator.DisableButton(MyMonsterMissionBtn.transform, Flag);

        // When the tutorial hides evo navi, the button is deactivated outright instead of being
        // disabled.
        if (!TutorialManager.Instance.IsHideEvoNavi())
        {
            indicator.DisableButton(m_evoNaviButton.transform, Flag);
        }
        else
        {
            m_evoNaviButton.SetActive(false);
        }

        indicator.DisableButton(TravelBack.transform, Flag);

        // Enabling still keeps the multiplayer button off while MultiplayerSystem reports it
        // unavailable.
        if (!Flag)
        {
            indicator.footer.DisableMultiButton(MultiplayerSystem.Instance.IsUnavailable());
        }
        else
        {
            indicator.footer.DisableMultiButton(true);
        }

        indicator.footer.ToogleGachaEventTab();
        indicator.footer.ToogleShopEventTab();
        indicator.footer.ToggleMonsterEventTab();
        indicator.footer.ToggleGuild();
        indicator.footer.DisableChatBox(Flag);

        // Disabling hides the update banner; enabling rebuilds it through SetupUpdateBanner, which
        // shows it only when an update notice is new.
        if (Flag)
        {
            UIUtil.SetActive(UpdateBannerObj, false);
        }
        else
        {
            SetupUpdateBanner();
        }
    }

    private IEnumerator _WaitForLoadedMap()
    {
        // Waits in order for map assets, then the map object, then the WorldMap's own load,
        // yielding one frame per check.
        while (!WorldMapDataManager.Instance.IsFinishedLoadingAssets())
        {
            yield return new WaitForEndOfFrame();
        }

        while (WorldMapDataManager.Instance.WorldMapObj == null)
        {
            yield return new WaitForEndOfFrame();
        }

        m_worldMap = WorldMapDataManager.Instance.WorldMapObj;
        m_map = m_worldMap.GetComponent<WorldMap>();

        // An inactive map object is reactivated and has its objects refreshed here. Advent quests
        // are rechecked only if the API already finished; otherwise the RecheckAdvent coroutine
        // started by GetInformatinSuccess does it.
        bool wasInactive = false;
        if (!m_worldMap.activeSelf)
        {
            MapObjectEventLevel.IsEffectPlaying = false;
            m_worldMap.SetActive(true);
            wasInactive = true;
        }

        while (!m_map.IsLoaded())
        {
            yield return new WaitForEndOfFrame();
        }

        // Registers the event-list button collider, and the footer's "MapBlocker" collider when it
        // exists, through AddUIMapCollider.
        m_map.AddUIMapCollider(OpenEventListButton.GetComponent<BoxCollider>());
        if (indicator != null)
        {
            Transform footerBlock = indicator.footer.transform.FindChild("MapBlocker");
            if (footerBlock != null)
            {
                m_map.AddUIMapCollider(footerBlock.GetComponent<BoxCollider>());
            }
        }

        m_map.UpdateAvatar();

        if (wasInactive)
        {
            m_map.RefreshObjets();
            if (IsApiFinish)
            {
                m_map.RecheckAdventQuests();
            }
        }

        // Waits for the information request to return, in either outcome, and for the map to leave
        // LOAD before any redirect decision.
        while (!IsApiReturn || m_map.CurrentMapState == WorldMap.MapState.LOAD)
        {
            yield return new WaitForEndOfFrame();
        }

        // The brick sheet overlay goes up when one of the gacha redirects below is likely. OnFinal
        // closes it.
        bool enableBrickSheet = false;
        if (!IsForceAlertPriority() && NeedTransitionAnniversaryGacha())
        {
            enableBrickSheet = true;
        }
        if (masterDataManager.Instance.gachaData.GetCountByGachaType(GachaData.GachaCategory.MiniFree) > 0)
        {
            enableBrickSheet = true;
        }
        if (!IsForceAlertPriority() && masterDataManager.Instance.gachaData.GetForceGachaIndex() >= 0)
        {
            enableBrickSheet = true;
        }
        if (TutorialManager.NeedSecondGacha() || TutorialManager.NeedCmGacha())
        {
            enableBrickSheet = true;
        }

        if (enableBrickSheet)
        {
            UIManager.ShowOverlay("BrickSheet", null, null);
            yield return new WaitForEndOfFrame();
        }

        // Computed before READY so that banner rebuilds read the current news-banner state.
        m_isStageForceOpenNewsBanner = IsStageForceOpenNewsBanner();

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // From here on Update runs its per-frame logic.
        this.m_state = UIState.READY;

        while (UIManager.IsInTransition())
        {
            yield return new WaitForEndOfFrame();
        }

        if (!TutorialManager.Instance.IsTutorial)
        {
            // Push registration starts only from NONE or FAILED, and the static callbacks record
            // the outcome. Cloud auto-save is attempted in the same non-tutorial branch.
            if (s_pushInitStatus != PUSH_INIT_STATUS.INITIALIZING && s_pushInitStatus != PUSH_INIT_STATUS.SUCCESS)
            {
                s_pushInitStatus = PUSH_INIT_STATUS.INITIALIZING;
                NpPushController.InitPush(NpAddrController.PUSH_API_SENDERID,
                    new NpPushController.ServerSendSuccess(pushInitSuccess),
                    new NpPushController.ServerSendError(pushInitError));
            }
            Singleton<CloudDataManager>.Instance.TryAutoSave();
        }

        // Redirects are tried in a fixed order: second tutorial gacha, CM gacha through an API
        // fetch, MiniFree, anniversary, forced gacha index, then free Rare with price 0. Each ends
        // the coroutine, so no hints, jumps or popup queue run on this visit.
        if (TutorialManager.NeedSecondGacha())
        {
            TutorialManager.NeedSecondGachaPlay = true;
            UIManager.ChangeScreen("ScreenGachaTop", null);
            yield break;
        }

        if (TutorialManager.NeedCmGacha())
        {
            APIAgent.Instance.Access(APIAccessId.ID.GACHA_GET_LIST, this, "SuccessGoToCmGacha", "FaildRetryGachaList", null, true);
            yield break;
        }

        // The default MiniFree index is used only when that entry's type really is MiniFree.
        int gachaIndex = masterDataManager.Instance.gachaData.GetDefaultIndex(GachaData.GachaCategory.MiniFree, true);
        if (masterDataManager.Instance.gachaData.gachaLists[gachaIndex].GachaType == GachaData.GachaCategory.MiniFree)
        {
            var p = new Dictionary<string, object>();
            p.Add("GachaIndex", gachaIndex);
            UIManager.ChangeScreen("ScreenGachaTop", p);
            yield break;
        }

        // Priority notices are shown before the anniversary redirect when the CM70 info item
        // exists. The coroutine waits for OpenForceInformationPriority to set m_forceInfoFinish.
        if (IsForceAlertPriority() && masterDataManager.Instance.userEtcData.GetInformation(masterDataManager.Instance.cm70GachaInfoId) != null)
        {
            m_forceInfoFinish = false;
            this.StartCoroutine(OpenForceInformationPriority());
            while (!m_forceInfoFinish)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        if (NeedTransitionAnniversaryGacha())
        {
            var param = new Dictionary<string, object>();
            param.Add("GachaIndex", masterDataManager.Instance.gachaData.GetDefaultIndex(GachaData.GachaCategory.AnniversaryFree, true));
            UIManager.ChangeScreen("ScreenGachaTop", param);
            yield break;
        }

        gachaIndex = masterDataManager.Instance.gachaData.GetForceGachaIndex();
        if (gachaIndex >= 0)
        {
            var param = new Dictionary<string, object>();
            param.Add("GachaIndex", gachaIndex);
            UIManager.ChangeScreen("ScreenGachaTop", param);
            yield break;
        }

        gachaIndex = masterDataManager.Instance.gachaData.GetDefaultIndexFree(GachaData.GachaCategory.Rare);
        if (gachaIndex >= 0
            && masterDataManager.Instance.gachaData.gachaLists[gachaIndex].GachaType == GachaData.GachaCategory.Rare
            && masterDataManager.Instance.gachaData.gachaLists[gachaIndex].Free > 0
            && masterDataManager.Instance.gachaData.gachaLists[gachaIndex].Price == 0)
        {
            var p = new Dictionary<string, object>();
            p.Add("GachaIndex", gachaIndex);
            UIManager.ChangeScreen("ScreenGachaTop", p);
            yield break;
        }

        // Any remaining priority notices are shown once every gacha redirect has been ruled out.
        if (IsForceAlertPriority())
        {
            m_forceInfoFinish = false;
            this.StartCoroutine(OpenForceInformationPriority());
            while (!m_forceInfoFinish)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        m_map.SetScreenChangeComplete();

        AddCmGachaHintPop();
        AddMovieGachaHintPop();

        // Each option flag is true only by the presence of its key, whatever value that key holds.
        // A missing "monsterId" becomes -1.
        if (m_data != null && m_data.ContainsKey("JumpToLevel") && !TutorialManager.IsTutorialBridge())
        {
            int stageID = (int)m_data["JumpToLevel"];
            int monsterId = UIUtil.GetData(m_data, "monsterId", -1);
            bool forceTouch = false;
            bool isHint = false;
            bool forcePublicityPopup = false;
            if (m_data.ContainsKey("ForceTouchJump"))
            {
                forceTouch = true;
            }
            if (m_data.ContainsKey("IsHintJump"))
            {
                isHint = true;
            }
            if (m_data.ContainsKey("ForcePublicityPopup"))
            {
                forcePublicityPopup = true;
            }
            m_map.JumpToLevel(stageID, false, isHint, forceTouch, forcePublicityPopup, monsterId);
        }

        if (m_data != null && m_data.ContainsKey("JumpToObject"))
        {
            MapObject mObj = (MapObject)m_data["JumpToObject"];
            // The camera moves at default zoom. The force-touch key is rechecked inside the
            // callback after the move completes.
            m_map.MoveCameraToObject(mObj, m_map.DefaultZoomToPercent(), () =>
            {
                if (m_data.ContainsKey("ForceTouchJump"))
                {
                    mObj.ForceTouch();
                }
            }, 1f, 0f);
        }

        if (m_data != null && m_data.ContainsKey("JumpToWorldPosition"))
        {
            int worldPos = (int)m_data["JumpToWorldPosition"];
            MapObject eventStageObject = m_map.GetAdventMapObject(worldPos);
            if (eventStageObject != null)
            {
                m_map.MoveCameraToObject(eventStageObject, m_map.DefaultZoomToPercent(), () =>
                {
                    if (m_data.ContainsKey("ForceTouchJump"))
                    {
                        eventStageObject.ForceTouch();
                    }
                }, 1f, 0f);
            }
        }

        if (m_data != null && m_data.ContainsKey("JumpToManaIzumi"))
        {
            // The mana well is found through its action's required path and progress, and cast to
            // the well type to set its level from the mission count.
            WorldMapAction action = WorldMapDataManager.Instance.GetActionByTag("Action:Mana_Well");
            int wellPath = action.RequiredPath;
            int wellNode = action.RequiredProgress;
            MapObject_Glotama_ManaWell izumi = (MapObject_Glotama_ManaWell)m_map.GetPathByNumber(wellPath).GetObjectAt(wellNode);
            m_map.MoveCameraToObject(izumi, m_map.DefaultZoomToPercent(), () =>
            {
                izumi.SetToLevel(masterDataManager.Instance.missionData.currentCount, null);
            }, 1f, 0f);
        }

        if (m_data != null && m_data.ContainsKey("JumpToPvp"))
        {
            MapPath path = m_map.GetPathByNumber(45);
            if (path != null)
            {
                MapObject mobject = path.GetObjectAt(0);
                if (mobject != null)
                {
                    m_map.MoveCameraToObject(mobject, m_map.DefaultZoomToPercent(), null, 1f, 0f);
                }
            }
        }

        if (m_data != null && m_data.ContainsKey("JumpToPath"))
        {
            // Steps back from the path's progress to the nearest LEVEL object. For example,
            // progress 5 with non-level objects at 5 and 4 and a level at 3 lands on 3. A walk
            // that reaches -1 is clamped to 0.
            int pathnum = (int)m_data["JumpToPath"];
            MapPath path = m_map.GetPathByNumber(pathnum);
            int progress = path.GetProgress();
            while (progress >= 0 && path.GetObjectAt(progress) != null && path.GetObjectAt(progress).GetType() != MapObject.MapObjectType.LEVEL)
            {
                progress--;
            }
            if (progress < 0)
            {
                progress = 0;
            }
            MapObject mobject = path.GetObjectAt(progress);
            if (mobject != null)
            {
                m_map.MoveCameraToObject(mobject, m_map.DefaultZoomToPercent(), null, 1f, 0f);
            }
        }

        m_isFinishedTutorialIsland = m_map.IsAlreadyOpenAttributeIslands();

        // The location button always starts in go-to-avatar mode here.
        m_LocationButtonType = LOCATIOIN_BUTTON_TYPE.GO_TO_NOW_POSITION;
        ToggleLocationButton();

        // Three hint coroutines run in parallel; two of them wait for FREE map state before
        // placing balloons.
        this.StartCoroutine(WaitMapAnimationAndShowHint());
        this.StartCoroutine(ShowGachableBoxHint());
        this.StartCoroutine(SetMissionHintBaloon());

        SetRecommendMMButton();
        SetupUpdateBanner();

        // Starts the popup queue only after the map's own popups finish.
        m_map.WaitForPopupsToFinish(() =>
        {
            DequePopup();
        });
    }

    private void SetEvoNaviButton()
    {
        // When evo navi is hidden, the brother button moves to local zero and takes the evo navi
        // widget's anchor through CopyAnchorTo.
        if (TutorialManager.Instance.IsHideEvoNavi())
        {
            m_Brother.gameObject.transform.localPosition = Vector3.zero;
            UIWidget brotherWidget = m_Brother.GetComponent<UIWidget>();
            UIWidget evoNaviWidget = m_evoNaviButton.GetComponent<UIWidget>();
            evoNaviWidget.CopyAnchorTo(brotherWidget);
            m_evoNaviButton.SetActive(false);
        }
        else
        {
            m_evoNaviButton.SetActive(true);
        }

        var evoNaviOrdealNew = ElestPrefs.GetInt("EVO_NAVI_ORDEAL_CONFIRM_NEW") == 0;
        var evoNaviEpisodeNew = ElestPrefs.GetInt("EPISODE_EVOL_NAVI_NEW") == 0;
        UIUtil.SetActive(m_evoNaviButtonNewPop, evoNaviOrdealNew || evoNaviEpisodeNew);
    }

    public bool NeedTransitionAnniversaryGacha()
    {
        // Needs at least one AnniversaryFree gacha. Then any one of these triggers it: the special
        // cancel flag is off, tutorial progress is before STAGE_5, or the player came from the
        // download title.
        if (masterDataManager.Instance.gachaData != null
            && masterDataManager.Instance.gachaData.GetCountByGachaType(GachaData.GachaCategory.AnniversaryFree) > 0)
        {
            if (!masterDataManager.Instance.specialGachaTransCancelFlg
                || TutorialManager.Instance.TutorialProgress < TutorialManager.ISLAND_PROGRESS.STAGE_5
                || UIManager.PreviousScreen() == "ScreenDownloadTitle")
            {
                return true;
            }
        }
        return false;
    }

    private void SuccessGoToCmGacha()
    {
        // API success callback, called by name. It marks the giant gacha as played and opens the
        // first free Rare gacha, or only logs a warning when none is found.
        TutorialManager.SetGiantGachaPlay();
        int gachaIndex = masterDataManager.Instance.gachaData.GetDefaultIndexFree(GachaData.GachaCategory.Rare);
        if (gachaIndex < 0)
        {
            Debug.LogWarning("CM Gacha is not found!");
            return;
        }

        var param = new Dictionary<string, object>();
        param.Add("GachaIndex", gachaIndex);
        UIManager.ChangeScreen("ScreenGachaTop", param);
    }

    private void FaildRetryGachaList()
    {
        // Failure callback that sends the same request again, with no retry limit.
        APIAgent.Instance.Access(APIAccessId.ID.GACHA_GET_LIST, this, "SuccessGoToCmGacha", "FaildRetryGachaList", null, true);
    }

    private IEnumerator SetMissionHintBaloon()
    {
        // Waits until the map reaches FREE before building mission balloons.
        while (m_map.CurrentMapState != WorldMap.MapState.FREE)
        {
            yield return new WaitForEndOfFrame();
        }
        ShowMissionHintBaloon();
    }

    private void ShowMissionHintBaloon()
    {
        // Clears every tracked balloon first, then rebuilds them. AddMyMonPopToMap rejects a
        // second balloon on the same stage, so the order of these calls decides which balloon wins
        // a shared stage.
        DeleteMyMonPop();

        List<MissionListData> missionList = masterDataManager.Instance.missionData.GetPopMapMissionList();
        for (int i = 0; i < missionList.Count; i++)
        {
            // Missions in the my-monster or second-monster categories show that monster's face.
            // The CM balloon is added when a CM stage is configured and the destination type
            // matches.
            if (missionList[i].missionCategoryId == masterDataManager.Instance.missionData.getMY_MONSTER_MISSION_CATEGORY())
            {
                userMonsterData myMonster = MonsterManager.getMyMonsterUserData();
                if (myMonster != null)
                {
                    AddMyMonPopToMap(missionList[i].destinationId, myMonster.MonsterId, (int)POP_TYPE.MONSTER, true, -1);
                }
            }

            if (missionList[i].missionCategoryId == masterDataManager.Instance.missionData.getSECOND_MONSTER_MISSION_CATEGORY())
            {
                userMonsterData secondMonster = MonsterManager.getSecondMonsterUserData();
                if (secondMonster != null)
                {
                    AddMyMonPopToMap(missionList[i].destinationId, secondMonster.MonsterId, (int)POP_TYPE.MONSTER, true, -1);
                }
            }

            if (masterDataManager.Instance.missionCmBalloonStageId > 0
                && missionList[i].destinationType == masterDataManager.Instance.missionData.getCM_MISSION_DESTINATION_TYPE())
            {
                AddMyMonPopToMap(missionList[i].destinationId, 0, (int)POP_TYPE.CM_MISSION, true, -1);
            }
        }

        SetCMGachaMonsterMissionPop();
        SetAttributeHintPop();
        SetMinigachaHintPop();
        AddCmGachaHintPop();
        AddMovieGachaHintPop();
    }

    private string GetPopMessage(string _messageKey)
    {
        // Localizes each key once and serves later requests from m_popMessageList.
        if (m_popMessageList.ContainsKey(_messageKey))
        {
            return m_popMessageList[_messageKey];
        }
        string message = UIManager.LocalizeKey(_messageKey);
        m_popMessageList.Add(_messageKey, message);
        return message;
    }

    private void SetCMGachaMonsterMissionPop()
    {
        // Does nothing at STAGE_7 while the movie gacha is open. Otherwise each world-popup type 1
        // mission shows the monster given by its prizeExtraValue.
        if (masterDataManager.Instance.specialMovieGachaOpenFlg
            && TutorialManager.Instance.TutorialProgress == TutorialManager.ISLAND_PROGRESS.STAGE_7)
        {
            return;
        }

        List<MissionListData> missionList = masterDataManager.Instance.missionData.GetMissionListDataByWorldPopupType(1);
        for (int i = 0; i < missionList.Count; i++)
        {
            if (missionList[i].worldPopupType == 1)
            {
                AddMyMonPopToMap(missionList[i].destinationId, missionList[i].prizeExtraValue, (int)POP_TYPE.MONSTER, true, -1);
            }
        }
    }

    private void SetAttributeHintPop()
    {
        // Uses fixed position 0. AddMyMonPopToMap drops ATTRIBUTE balloons whose stage index is
        // below the current path progress.
        if (CheckAttributeHintPopable())
        {
            for (int i = 0; i < m_attributeHitPopStage.Length; i++)
            {
                AddMyMonPopToMap(m_attributeHitPopStage[i], 0, (int)POP_TYPE.ATTRIBUTE, true, 0);
            }
        }
    }

    public void SetMinigachaHintPop()
    {
        WorldMinigachaInfo minigachaInfo = masterDataManager.Instance.worldminigachaInfo;
        // One MINIGACHA balloon per target stage. Nothing happens when the info is null or the
        // list is empty.
        if (minigachaInfo != null && minigachaInfo.targetStages.Length > 0)
        {
            for (int i = 0; i < minigachaInfo.targetStages.Length; i++)
            {
                AddMyMonPopToMap(minigachaInfo.targetStages[i], 0, (int)POP_TYPE.MINIGACHA, true, -1);
            }
        }
    }

    private bool CheckAttributeHintPopable()
    {
        // True only when path 0 progress is above 11; for example, 12 gives true and 11 gives
        // false. A missing path gives false.
        MapPath path = m_map.GetPathByNumber(0);
        if (path == null)
        {
            return false;
        }

        int progress = path.GetProgress();
        if (progress > 11)
        {
            return true;
        }
        return false;
    }

    private IEnumerator ShowGachableBoxHint()
    {
        // With no path 0, nothing is set up, including the sub banners.
        MapPath Path = m_map.GetPathByNumber(0);
        if (Path == null)
        {
            yield break;
        }

        int Progress = Path.GetProgress();
        // Past progress 11, the force-open and life-sale banners are set up and WDD is updated and
        // positioned. Below that threshold, only the life-sale banner is hidden.
        if (Progress > 11)
        {
            SetupStageForceOpen(true);
            SetupLifeSaleBanner();
            if (WDD != null)
            {
                WDD.UpdateData(null, null);
                SetSubBannerCtrlFlg(CTRL_EVENT_SUB_BANNER.WEEKLY_DROP);
                SetSubBannerGoodPosition(CTRL_EVENT_SUB_BANNER.WEEKLY_DROP);
            }
        }
        else if (m_LifeSaleObject != null)
        {
            m_LifeSaleObject.SetActive(false);
        }

        // Stops once the progress matches the static LastProgress, so the hints below are placed
        // once per progress value.
        if (LastProgress == Progress)
        {
            yield break;
        }
        LastProgress = Progress;

        MapPath pathChaosDragon = m_map.GetPathByNumber(28);
        if (pathChaosDragon == null)
        {
            yield break;
        }

        int progressChaosDragon = pathChaosDragon.GetProgress();
        // The tutorial object 0 balloon goes up when path 28 progress is exactly 1.
        if (progressChaosDragon == 1)
        {
            AddTutorialObjectOnMap(0);
        }

        // Until the second gacha sub-tutorial is done, the stage-5 balloon appears at progress 4
        // immediately. At progress 3 or 5 it appears after the map reaches FREE.
        if (!DataAgent.Instance.SubTutorialFlag[DataAgent.SubStep.SecondGacha])
        {
            if (Progress == 4)
            {
                AddTutorialObjectOnMap(5);
            }
            if (Progress == 3 || Progress == 5)
            {
                while (m_map.CurrentMapState != WorldMap.MapState.FREE)
                {
                    yield return new WaitForEndOfFrame();
                }
                AddTutorialObjectOnMap(5);
            }
        }

        // Attribute balloons are added right when progress reaches 12, the first value that
        // CheckAttributeHintPopable accepts.
        if (Progress == 12)
        {
            SetAttributeHintPop();
        }

        SetMinigachaHintPop();
    }

    private void AddCmGachaHintPop()
    {
        // CM and anniversary balloons are suppressed from STAGE_3 to STAGE_7 while the movie gacha
        // is open.
        if (IsShowMovieGachaAnim())
        {
            return;
        }

        if (masterDataManager.Instance.specialGachaOpenFlg)
        {
            // With the special gacha open, the anniversary balloon sits on stage 3 while the
            // latest stage is from 1 to 3. It returns early so the CM balloon is not added.
            int anniversaryStageId = 3;
            if (TutorialManager.Instance.LatestStageId > 0 && TutorialManager.Instance.LatestStageId <= anniversaryStageId)
            {
                AddMyMonPopToMap(anniversaryStageId, 0, (int)POP_TYPE.ANNIVERSARY, true, -1);
                return;
            }
        }

        if (masterDataManager.Instance.missionCmBalloonStageId > 0 && TutorialManager.Instance.IsShowGacha20Balloon)
        {
            int cmStageId = masterDataManager.Instance.missionCmBalloonStageId;
            // The CM balloon shows while the latest stage is from 1 up to the configured CM stage;
            // for example, CM stage 5 with latest stage 4 shows it.
            if (TutorialManager.Instance.LatestStageId > 0 && TutorialManager.Instance.LatestStageId <= cmStageId)
            {
                AddMyMonPopToMap(cmStageId, 0, (int)POP_TYPE.CM_MISSION, true, -1);
            }
        }
    }

    private void AddMovieGachaHintPop()
    {
        // Active from STAGE_3 to STAGE_8 while the movie gacha is open. Up to STAGE_7 both
        // balloons, on stages 6 and 7, are added; at STAGE_8 only the stage 7 balloon is.
        if (masterDataManager.Instance.specialMovieGachaOpenFlg
            && TutorialManager.Instance.TutorialProgress >= TutorialManager.ISLAND_PROGRESS.STAGE_3
            && TutorialManager.Instance.TutorialProgress <= TutorialManager.ISLAND_PROGRESS.STAGE_8)
        {
            int monsterId = 0;
            if (TutorialManager.Instance.TutorialProgress <= TutorialManager.ISLAND_PROGRESS.STAGE_7)
            {
                AddMyMonPopToMap(6, monsterId, (int)POP_TYPE._20GACHA_ANIM, true, -1);
            }
            if (TutorialManager.Instance.TutorialProgress <= TutorialManager.ISLAND_PROGRESS.STAGE_8)
            {
                AddMyMonPopToMap(7, monsterId, (int)POP_TYPE.MOVIEGACHA_ANIM, true, -1);
            }
        }
    }

    private void AddTutorialObjectOnMap(int StageID)
    {
        // Builds the attachments for one tutorial case, then places them on the path-0 LEVEL
        // object whose unlock progress equals StageID. When several match, the last one wins.
        List<MapAttachObject> attachList = new List<MapAttachObject>();
        float scale = 1f;
        Vector2 pos = new Vector2(0f, 0f);

        switch (StageID)
        {
            case 0:
                {
                    // With scale 1 every offset is in plain units; x = scale gives an offset of 1.
                    pos.x = scale;
                    pos.y = scale * 235f;
                    MapAttachObject attach = new MapAttachObject(pos, scale, GachableHintBallon, string.Empty, "ChaosDragon");
                    attachList.Add(attach);
                }
                break;
            case 2:
                {
                    pos.x = scale * 25f;
                    pos.y = scale * -60f;
                    MapAttachObject cursor = new MapAttachObject(pos, scale, this.CursorHolder, string.Empty, string.Empty);
                    attachList.Add(cursor);

                    pos = new Vector2(0f, 0f);
                    pos.x = scale;
                    pos.y = scale * 250f;
                    MapAttachObject balloon = new MapAttachObject(pos, scale, GachableHintBallon, "TUTORIAL_BALLOON_MISSION_POINT_" + StageID, "GachableHintBallon");
                    attachList.Add(balloon);
                }
                break;
            case 5:
                {
                    pos.x = scale;
                    MapPath path = m_map.GetPathByNumber(0);
                    if (path == null)
                    {
                        return;
                    }
                    int progress = path.GetProgress();
                    // Progress 3 or 4 lifts the balloon by 175, progress 5 and above by 230, and
                    // anything else leaves y at 0.
                    if (progress == 3 || progress == 4)
                    {
                        pos.y = scale * 175f;
                    }
                    else if (progress >= 5)
                    {
                        pos.y = scale * 230f;
                    }
                    MapAttachObject attach = new MapAttachObject(pos, scale, GachableHintBallon, "TUTORIAL_BALLOON_MISSION_POINT_" + StageID, "SecondGachaBaloon");
                    attachList.Add(attach);
                }
                break;
            case 8:
                {
                    pos = new Vector2(0f, 0f);
                    pos.x = scale;
                    pos.y = scale * 250f;
                    MapPath path = m_map.GetPathByNumber(0);
                    if (path == null)
                    {
                        return;
                    }
                    int progress = path.GetProgress();
                    // Progress 6 or 7 gives (-35, 155), 8 and above keeps (1, 250), and lower
                    // progress also keeps (1, 250).
                    if (progress == 7 || progress == 6)
                    {
                        pos.y = scale * 155f;
                        pos.x = scale * -35f;
                    }
                    else if (progress >= 8)
                    {
                        pos.y = scale * 250f;
                    }
                    MapAttachObject attach = new MapAttachObject(pos, scale, GachableHintBallon, "TUTORIAL_BALLOON_MISSION_POINT_" + StageID, "FirstEvoBaloon");
                    attachList.Add(attach);
                }
                break;
        }

        if (attachList.Count == 0)
        {
            return;
        }

        Dictionary<int, MapPath> mapPaths = WorldMapDataManager.Instance.MapPaths;
        if (mapPaths == null)
        {
            return;
        }

        MapPath firstPath = mapPaths[0];
        MapObject target = null;
        List<MapObject> objectList = firstPath.GetObjectList();
        for (int i = 0; i < objectList.Count; i++)
        {
            if (objectList[i].GetType() == MapObject.MapObjectType.LEVEL && objectList[i].GetUnlockProgress() == StageID)
            {
                target = objectList[i];
            }
        }

        // Stage 0 has no matching level, so it falls back to the world's advent object 0.
        if (target == null && StageID == 0)
        {
            target = objectList[0].GetWorld().GetAdventMapObject(0);
        }

        if (target == null)
        {
            return;
        }

        GameObject targetObject = target.GetGameObject();
        WorldMap world = target.GetWorld();
        if (world == null)
        {
            return;
        }

        GameObject attachPoint = world.GetNGUIAttachPoint(WorldMap.PanelType.NORMAL);
        // Each attachment is added under the NORMAL NGUI panel at the target's world position.
        // AdjustAttachObject then applies its offset.
        foreach (MapAttachObject attach in attachList)
        {
            GameObject child = NGUITools.AddChild(attachPoint, attach.GetLoadObject());
            child.transform.position = targetObject.transform.position;
            child.transform.localScale = Vector3.one;
            attach.AdjustAttachObject(child.transform);

            // The balloon setup is chosen by the attachment Name. Each PlayAnimation call waits in
            // its own coroutine until the handler is idle before playing its clip.
            if (attach.Name == "ChaosDragon")
            {
                child.GetComponent<GachableHintBalloon>().SetMonsterActive();
                child.GetComponent<GachableHintBalloon>().SetMonterTextureByMonsterID(118);
                child.GetComponent<GachableHintBalloon>().SetBottomText(GetPopMessage("GACHABLE_HINT_03"));

                MapPath path = m_map.GetPathByNumber(0);
                if (path == null)
                {
                    return;
                }
                int progress = path.GetProgress();
                if (progress == 4)
                {
                    attach.PlayAnimation("GachableHintBalloon");
                    attach.PlayAnimation("GachableHintBalloon02");
                }
                else
                {
                    attach.PlayAnimation("GachableHintBalloon02");
                }
            }
            else if (attach.Name == "SecondGachaBaloon")
            {
                child.GetComponent<GachableHintBalloon>().SetGachaActive();
                child.GetComponent<GachableHintBalloon>().SetPositionByPositionId(1);
            }
            else if (attach.Name == "FirstEvoBaloon")
            {
                child.GetComponent<GachableHintBalloon>().SetMonsterActive();
                child.GetComponent<GachableHintBalloon>().SetMonterTextureByMonsterID(106);
                child.GetComponent<GachableHintBalloon>().SetBottomText(GetPopMessage("GACHABLE_HINT_04"));
                child.GetComponent<GachableHintBalloon>().SetPositionByPositionId(1);
            }
            else if (attach.Name == "SecondEvoBaloon")
            {
                child.GetComponent<GachableHintBalloon>().SetMonsterActive();
                child.GetComponent<GachableHintBalloon>().SetMonterTextureByMonsterID(107);
                child.GetComponent<GachableHintBalloon>().SetBottomText(GetPopMessage("GACHABLE_HINT_04"));
            }
            else if (attach.Name == "GachableHintBallon")
            {
                MapPath path = m_map.GetPathByNumber(0);
                if (path == null)
                {
                    return;
                }
                // The gacha hint balloon plays only the "02" clip at progress 4, plays both clips
                // at progress 2, 3 or 5, and plays nothing at other progress.
                int progress = path.GetProgress();
                child.GetComponent<GachableHintBalloon>().SetGachaActive();
                if (progress == 4)
                {
                    attach.PlayAnimation("GachableHintBalloon02");
                }
                else if (progress == 2 || progress == 3 || progress == 5)
                {
                    attach.PlayAnimation("GachableHintBalloon");
                    attach.PlayAnimation("GachableHintBalloon02");
                }
            }
        }
    }

    private bool IsCurrentStageAvater(int stageId)
    {
        // True when the avatar's current location has this stage ID. AddMyMonPopToMap uses it to
        // choose larger offsets, so the balloon clears the avatar.
        WorldMapAvatar avatar = m_map.GetWorldmapAvatar();
        if (avatar != null)
        {
            MapObject location = avatar.GetCurrentLocation();
            if (location != null && location.GetID() == stageId)
            {
                return true;
            }
        }
        return false;
    }

    public GameObject AddMyMonPopToMap(int _stageid, int _monsterId, int popType = 0, bool autoClean = true, int position = -1)
    {
        // Returns null, with a warning, for a stage already holding a tracked balloon, stage 0,
        // missing paths, an unknown stage, or no LEVEL object at the stage's index. Otherwise it
        // returns the new balloon.
        if (IsContainMyMonPop(_stageid))
        {
            Debug.LogWarning("既にポップが出ている stageid:" + _stageid);
            return null;
        }

        if (_stageid == 0)
        {
            Debug.LogWarning("stageIdが0 stageid:" + _stageid);
            return null;
        }

        Dictionary<int, MapPath> mapPaths = WorldMapDataManager.Instance.MapPaths;
        if (mapPaths == null)
        {
            Debug.LogWarning("[AddMyMonPopToMap] No MapPaths");
            return null;
        }

        // The result holds [path number, index on path]; a path of -1 means the stage is unknown.
        List<int> pathAndProgress = WorldMapDataManager.Instance.GetPathAndProgress(_stageid);
        if (pathAndProgress[0] == -1)
        {
            Debug.LogWarning("マイキャラドロップ情報がおかしい stageid:" + _stageid);
            return null;
        }

        int pathNumber = pathAndProgress[0];
        int progressIndex = pathAndProgress[1];
        MapPath path = mapPaths[pathNumber];
        MapObject target = null;
        List<MapObject> objectList = path.GetObjectList();
        for (int i = 0; i < objectList.Count; i++)
        {
            if (objectList[i].GetType() == MapObject.MapObjectType.LEVEL && i == progressIndex)
            {
                target = objectList[i];
            }
        }

        if (target == null)
        {
            Debug.LogWarning("マイキャラドロップ場所がなかった stageid:" + _stageid);
            return null;
        }

        float scale = 1f;
        Vector2 pos = new Vector2(0f, 0f);
        // Offsets depend on avatar presence and balloon type. For example, away from the avatar, a
        // MONSTER balloon on a target with special bit 1 gets y 210, and a CM balloon on stage 5
        // gets (30, 170).
        if (IsCurrentStageAvater(_stageid))
        {
            pos.y = 225f;
            if (popType == (int)POP_TYPE.CM_MISSION || popType == (int)POP_TYPE.ANNIVERSARY)
            {
                if (_stageid == 3)
                {
                    pos.y = 220f;
                }
                else
                {
                    pos.y = 220f;
                    pos.x = 30f;
                }
            }
            else if (popType == (int)POP_TYPE.MOVIEGACHA || popType == (int)POP_TYPE.MOVIEGACHA_ANIM)
            {
                pos.y = 170f;
                pos.x = 100f;
            }
            else if (popType == (int)POP_TYPE._20GACHA_ANIM)
            {
                pos.x = 50f;
                pos.y = 170f;
            }
            else if (_stageid == 7)
            {
                pos.y = 154f;
                pos.x = 33f;
            }
        }
        else
        {
            pos.y = 170f;
            if ((target.GetSpecialValue() & 1) > 0)
            {
                pos.y = 210f;
            }

            if (popType == (int)POP_TYPE.CM_MISSION || popType == (int)POP_TYPE.ANNIVERSARY)
            {
                if (_stageid == 3)
                {
                    pos.y = 170f;
                }
                else
                {
                    pos.y = 170f;
                    pos.x = 30f;
                }
            }
            else if (popType == (int)POP_TYPE.MOVIEGACHA || popType == (int)POP_TYPE.MOVIEGACHA_ANIM)
            {
                pos.x = 90f;
                pos.y = 190f;
            }
            else if (popType == (int)POP_TYPE._20GACHA_ANIM)
            {
                pos.x = 35f;
                pos.y = 170f;
            }
        }

        MapAttachObject attach = new MapAttachObject(pos, scale, GachableHintBallon, string.Empty, "MyMonsterBallon" + _stageid);

        // Drops an ATTRIBUTE balloon when its index is below the path progress; for example, index
        // 11 with progress 30 returns null.
        if (popType == (int)POP_TYPE.ATTRIBUTE && progressIndex < path.GetProgress())
        {
            return null;
        }

        // The target passed the LEVEL check above, so its drop marker is always removed before the
        // balloon is added.
        if (target.GetType() == MapObject.MapObjectType.LEVEL)
        {
            MapObjectLevel level = (MapObjectLevel)target;
            level.RemoveDropMarker();
        }

        GameObject targetObject = target.GetGameObject();
        WorldMap world = target.GetWorld();
        GameObject attachPoint = world.GetNGUIAttachPoint(WorldMap.PanelType.NORMAL);
        GameObject pop = NGUITools.AddChild(attachPoint, attach.GetLoadObject());
        pop.transform.position = targetObject.transform.position;
        pop.transform.localScale = Vector3.one;

        mymonPop popInfo = new mymonPop(_stageid, pop, popType);
        // Untracked balloons (autoClean false) belong to the caller. They escape duplicate checks,
        // SetPopSlideUpper and DeleteMyMonPop.
        if (autoClean)
        {
            mymonPopList.Add(popInfo);
        }

        attach.AdjustAttachObject(pop.transform);

        if (popType == (int)POP_TYPE.MONSTER)
        {
            pop.GetComponent<GachableHintBalloon>().SetMonsterActive();
            pop.GetComponent<GachableHintBalloon>().SetMonterTextureByMonsterID(_monsterId);
        }
        else if (popType == (int)POP_TYPE.CM_MISSION)
        {
            pop.GetComponent<GachableHintBalloon>().SetCMBalloon();
        }
        else if (popType == (int)POP_TYPE.ANNIVERSARY)
        {
            pop.GetComponent<GachableHintBalloon>().SetAnniversaryBalloon();
        }
        else if (popType == (int)POP_TYPE.ATTRIBUTE)
        {
            int emblemAttr = DataAgent.Instance.GetEmblemAttr(_stageid);
            string areaName = QuestManager.Instance.GetAreaName(_stageid).ToString();
            string message = GetPopMessage("GACHABLE_STAGE01");
            pop.GetComponent<GachableHintBalloon>().SetAttributeActive(emblemAttr, message, areaName);
        }
        else if (popType == (int)POP_TYPE.MINIGACHA)
        {
            GachableHintBalloon balloon = pop.GetComponent<GachableHintBalloon>();
            if (balloon != null)
            {
                balloon.SetGachaActiveAndText(UIManager.LocalizeKey("MINIGACHA_BALLOON_TOP"), UIManager.LocalizeKey("MINIGACHA_BALLOON_BOTTOM"));
            }
            if (target.IsBlocked() && target.GetType() == MapObject.MapObjectType.LEVEL)
            {
                MapObjectLevel level = (MapObjectLevel)target;
                level.CheckMinigachaPathBoss();
            }
        }
        else if (popType == (int)POP_TYPE.MOVIEGACHA)
        {
            pop.GetComponent<GachableHintBalloon>().SetMovieGachaBalloon();
        }
        else if (popType == (int)POP_TYPE.MOVIEGACHA_ANIM)
        {
            pop.GetComponent<GachableHintBalloon>().SetMovieGachaBalloonAnim();
        }
        else if (popType == (int)POP_TYPE._20GACHA_ANIM)
        {
            pop.GetComponent<GachableHintBalloon>().Set20GachaBalloonAnim();
        }

        if (position == -1)
        {
            // Position -1 derives the side from the target's special bits: bit 4 gives 1,
            // otherwise bit 8 gives 2, otherwise 0. A value of 12 gives 1 because bit 4 is tested
            // first.
            int positionId = (target.GetSpecialValue() & 4) > 0 ? 1 : (target.GetSpecialValue() & 8) > 0 ? 2 : 0;
            pop.GetComponent<GachableHintBalloon>().SetPositionByPositionId(positionId);
        }
        else
        {
            pop.GetComponent<GachableHintBalloon>().SetPositionByPositionId(position);
        }

        // The bottom text is set last for every type, after the type-specific setup above.
        pop.GetComponent<GachableHintBalloon>().SetBottomText(GetPopMessage("GACHABLE_HINT_04"));
        return pop;
    }

    private bool UseSetPopSlideUpper()
    {
        // Sliding is turned off at STAGE_6 and STAGE_7 while the movie gacha is open.
        if ((masterDataManager.Instance.specialMovieGachaOpenFlg && TutorialManager.Instance.TutorialProgress == TutorialManager.ISLAND_PROGRESS.STAGE_6)
            || (masterDataManager.Instance.specialMovieGachaOpenFlg && TutorialManager.Instance.TutorialProgress == TutorialManager.ISLAND_PROGRESS.STAGE_7))
        {
            return false;
        }
        return true;
    }

    public void SetPopSlideUpper(int _targetStage)
    {
        if (!UseSetPopSlideUpper())
        {
            return;
        }

        // Only tracked balloons on the target stage slide up; a stage with none does nothing.
        for (int i = 0; i < mymonPopList.Count; i++)
        {
            if (mymonPopList[i].stageId == _targetStage)
            {
                if (mymonPopList[i].pop != null)
                {
                    GachableHintBalloon balloon = mymonPopList[i].pop.GetComponent<GachableHintBalloon>();
                    if (balloon != null)
                    {
                        balloon.SetballoonSlideUp();
                    }
                }
            }
        }
    }

    private void ToggleLocationButton()
    {
        if (TravelBack == null)
        {
            return;
        }

        GameObject icon = TravelBack.transform.FindChild("icon").gameObject;
        GameObject label = TravelBack.transform.FindChild("Label").gameObject;
        GameObject shortCutIcon = TravelBack.transform.FindChild("ShortCut_anime/icon").gameObject;
        GameObject shortCutLabel = TravelBack.transform.FindChild("Label_ShortCut").gameObject;

        // All four children are hidden first, then only the pair for the current type is shown.
        // NONE leaves the button empty.
        icon.SetActive(false);
        label.SetActive(false);
        shortCutIcon.SetActive(false);
        shortCutLabel.SetActive(false);

        if (m_LocationButtonType == LOCATIOIN_BUTTON_TYPE.SHOW_SHORT_CUT)
        {
            shortCutIcon.SetActive(true);
            shortCutLabel.SetActive(true);
        }
        else if (m_LocationButtonType == LOCATIOIN_BUTTON_TYPE.GO_TO_NOW_POSITION)
        {
            icon.SetActive(true);
            label.SetActive(true);
        }
    }

    public void FlashMissionButtonObject()
    {
        AbleToReservePrizeLabel.SetActive(false);
        missionAppearAbridgementObj.SetActive(false);

        if (masterDataManager.Instance.missionData != null)
        {
            masterDataManager.Instance.missionData.FilteringMissionNewNotificationList();
            int missionNum = masterDataManager.Instance.missionData.missionNum;
            // Three displays. With no missions, the icon closes and the count shows. With pending
            // notices under abridgement, the abridgement object shows. Otherwise the badge shows
            // the count, or a red "!" when a mission is cleared.
            if (missionNum <= 0)
            {
                MissionNumbers.text = missionNum.ToString();
                NewMissionDisplay.SetActive(false);
                MissionIcon.spriteName = "Foooter_gnavi_mission_close";
            }
            else if (masterDataManager.Instance.missionData.showNotificationDataListCount() > 0 && TargetMissionManager.Instance.IsMissionAppearAbridgement())
            {
                MissionIcon.spriteName = "Foooter_gnavi_mission_open";
                NewMissionDisplay.SetActive(false);
                missionAppearAbridgementObj.SetActive(true);
            }
            else
            {
                NewMissionDisplay.SetActive(true);
                MissionNumbers.text = missionNum.ToString();
                if (masterDataManager.Instance.missionData.IsMissionClear())
                {
                    NewMissionDisplayRedBadge.SetActive(true);
                    NewMissionDisplayGreenBadge.SetActive(false);
                    AbleToReservePrizeLabel.SetActive(true);
                    MissionNumbers.text = "!";
                }
                else
                {
                    NewMissionDisplayRedBadge.SetActive(false);
                    NewMissionDisplayGreenBadge.SetActive(true);
                }
                MissionIcon.spriteName = "Foooter_gnavi_mission_open";
            }
        }

        // Any limited mission replaces the normal label with the countdown object and switches on
        // the static flag that Update reads.
        if (masterDataManager.Instance.missionData.limitationMission.Count > 0)
        {
            LimitationMissionObj.SetActive(true);
            missionLabel.gameObject.SetActive(false);
            NeedLimitationMissionCount = true;
        }
        else
        {
            LimitationMissionObj.SetActive(false);
            NeedLimitationMissionCount = false;
            missionLabel.gameObject.SetActive(true);
        }
    }

    private void ToggleMissionCount()
    {
        FlashMissionButtonObject();

        // Balloons are rebuilt only when some already exist, so this refresh does not add balloons
        // to a map that had none.
        if (mymonPopList.Count > 0)
        {
            ShowMissionHintBaloon();
            AddCmGachaHintPop();
        }

        TargetMissionManager.Instance.SetMapObjectMissionIcon();
        SetMyMonsterMissionBtn();
        SetBrotherDailyMissionPop();
        // Clearing the dirty flag stops Update from calling this again until mission data marks it
        // dirty.
        masterDataManager.Instance.missionData.MissionBadgeDirtyFlg = false;
    }

    private void LimitedCountdown()
    {
        if (masterDataManager.Instance.missionData.limitationMission.Count > 0)
        {
            LimitationMission mission = masterDataManager.Instance.missionData.limitationMission[0];
            TimeSpan elapsed = DateTime.Now - masterDataManager.Instance.missionData.limitationTimeWorld;
            // Remaining time is the server's seconds minus the time elapsed since
            // limitationTimeWorld. For example, 5000 minus 1000 elapsed gives 4000, shown as
            // "01:06:40". 86400 or more shows whole days, and 0 or less ends the countdown.
            int remaining = mission.remainingSecond - (int)elapsed.TotalSeconds;
            if (remaining > 0)
            {
                if (remaining < 86400)
                {
                    int current = remaining;
                    int hours = remaining / 3600;
                    int minutes = remaining % 3600 / 60;
                    int seconds = remaining % 3600 % 60;
                    if (hours > 99)
                    {
                        hours = 99;
                    }
                    // The label is rebuilt only when the value changes; the value is stored either
                    // way.
                    if (current != LastLimitationMissionTime)
                    {
                        string format = "{0}:{1}:{2}";
                        string text = UIUtil.Format(format, new object[] { hours.ToString().PadLeft(2, '0'), minutes.ToString().PadLeft(2, '0'), seconds.ToString().PadLeft(2, '0') });
                        LimitationMissionTime.text = text;
                    }
                    LastLimitationMissionTime = current;
                }
                else
                {
                    int days = remaining / 86400;
                    if (days != LastLimitationMissionTime)
                    {
                        string format = UIManager.LocalizeKey("LIMITATION_DAYS", "{0}日");
                        string text = UIUtil.Format(format, new object[] { days });
                        LimitationMissionTime.text = text;
                    }
                    LastLimitationMissionTime = days;
                }
            }
            else
            {
                // At expiry the countdown hides, the flag stops further polling, and map mission
                // icons are refreshed.
                NeedLimitationMissionCount = false;
                LimitationMissionObj.SetActive(false);
                missionLabel.gameObject.SetActive(true);
                TargetMissionManager.Instance.SetMapObjectMissionIcon();
            }
        }
        else
        {
            LimitationMissionObj.SetActive(false);
            missionLabel.gameObject.SetActive(true);
        }
    }

    private void ToogleInfoCount()
    {
        if (HasNotification())
        {
            // The info icon is shown with DataAgent's count while that count is above 0, and
            // hidden otherwise.
            InfoIcon.SetActive(true);
            InfoLabel.text = DataAgent.Instance.InfoCount.ToString();
        }
        else
        {
            InfoIcon.SetActive(false);
        }
    }

    private bool CanNotify()
    {
        // True only before the first notification in this process, and only while information
        // exists.
        return !Notified && HasNotification();
    }

    private bool WillNotify()
    {
        // True when information exists and the day field differs from the last notification.
        return HasNotification() && IsDateChanged();
    }

    private bool HasNotification()
    {
        return DataAgent.Instance.InfoCount > 0;
    }

    private bool IsDateChanged()
    {
        // Compares only the middle "dd" field of "MM/dd/yyyy" against the stored value; the same
        // day number in another month counts as unchanged.
        string[] dateParts = DateTime.Now.ToString("MM/dd/yyyy").Split(new char[] { '/' });
        string day = dateParts[1];
        return !day.Equals(LastNotifyDate);
    }

    private void Notify()
    {
        // Records the day and the static flag before opening the modal, passing the information
        // count.
        if (CanNotify() || WillNotify())
        {
            Notified = true;
            string[] dateParts = DateTime.Now.ToString("MM/dd/yyyy").Split(new char[] { '/' });
            string day = dateParts[1];
            Debug.Log("Date:" + day);
            LastNotifyDate = day;

            var param = new Dictionary<string, object>();
            param.Add("News", DataAgent.Instance.InfoCount);
            UIManager.ShowModal("ModalNewsNotification", param);
        }
    }

    private void Update_MissionButton()
    {
        // Skips repeated work unless the state changed or it is waiting on an animation.
        if (m_missionButtonState != MISSION_BUTTON_STATE.WAITING_ANIMATION && m_missionButtonState == m_missionButtonStateBefore)
        {
            return;
        }
        m_missionButtonStateBefore = m_missionButtonState;

        switch (m_missionButtonState)
        {
            case MISSION_BUTTON_STATE.DISABLE:
                indicator.DisableButton(OpenMissionListButton.transform, true);
                break;
            // Plays the button animation with its colliders off, then waits. When the clip ends,
            // colliders come back, the state is set to DISABLE, and the map state re-applies
            // ENABLE if the map is FREE.
            case MISSION_BUTTON_STATE.PLAY_ANIMATION:
                if (OpenMissionListButton != null)
                {
                    OpenMissionListButton.GetComponent<Animation>().Play();
                }
                indicator.DisableButton(OpenMissionListButton.transform, false);
                SetMissionButtonCollider(false);
                m_missionButtonState = MISSION_BUTTON_STATE.WAITING_ANIMATION;
                break;
            case MISSION_BUTTON_STATE.WAITING_ANIMATION:
                if (!m_missionAnimation.isPlaying)
                {
                    SetMissionButtonCollider(true);
                    m_missionButtonState = MISSION_BUTTON_STATE.DISABLE;
                    SetIndicatorByMapState();
                }
                break;
            case MISSION_BUTTON_STATE.ENABLE:
            default:
                indicator.DisableButton(OpenMissionListButton.transform, false);
                SetMissionButtonCollider(true);
                break;
        }
    }

    private void SetMissionButtonCollider(bool _IsEnable)
    {
        // Switches the mission button and my-monster button colliders together, so neither can be
        // tapped mid-animation.
        BoxCollider missionCollider = OpenMissionListButton.GetComponent<BoxCollider>();
        if (missionCollider != null)
        {
            missionCollider.enabled = _IsEnable;
        }

        BoxCollider myMonsterCollider = MyMonsterMissionBtn.GetComponent<BoxCollider>();
        if (myMonsterCollider != null)
        {
            myMonsterCollider.enabled = _IsEnable;
        }
    }

    private void SetIndicatorByMapState()
    {
        // EVENT and OBJECT_CONTROL halt the header and footer and disable buttons. FREE re-enables
        // them outside the tutorial. LOAD changes nothing.
        switch (m_mapState)
        {
            case WorldMap.MapState.LOAD:
                break;
            case WorldMap.MapState.EVENT:
                indicator.header.TutorialHalt(true);
                indicator.footer.TutorialHalt(true);
                ToogleButtonsDisable(true);
                break;
            case WorldMap.MapState.FREE:
                if (!TutorialManager.Instance.IsTutorial)
                {
                    indicator.header.TutorialHalt(false);
                    indicator.footer.TutorialHalt(false);
                    ToogleButtonsDisable(false);
                }
                break;
            case WorldMap.MapState.OBJECT_CONTROL:
                indicator.header.TutorialHalt(true);
                indicator.footer.TutorialHalt(true);
                ToogleButtonsDisable(true);
                break;
        }
    }

    private void UpdateTimers()
    {
        // Runs about once a second from Update: refreshes the force-open banner text and resets
        // the banner retry counter.
        SetupStageForceOpen(false);
        ResetEventBannerRetries();
    }

    private void Update()
    {
        // The timer tick runs before any gating, so the banner and retry work continues even while
        // loading.
        m_delta += Time.deltaTime;
        if (m_delta >= m_interval)
        {
            m_delta = 0f;
            UpdateTimers();
        }

        if (!IsApiReturn)
        {
            return;
        }

        if (m_state != UIState.READY)
        {
            return;
        }

        // Map state changes are tracked only after a successful or skipped API step. After a
        // failed request, SetIndicatorByMapState is not driven from here.
        if (IsApiFinish && m_mapState != m_map.CurrentMapState)
        {
            m_mapState = m_map.CurrentMapState;
            SetIndicatorByMapState();
        }

        if (NeedLimitationMissionCount)
        {
            LimitedCountdown();
        }

        if (!TutorialManager.Instance.IsTutorial)
        {
            if (NotificationCount != DataAgent.Instance.InfoCount)
            {
                NotificationCount = DataAgent.Instance.InfoCount;
                ToogleInfoCount();
            }

            // The location button and restore check run only with no modal open and the map FREE.
            if (UIManager.GetModalCount() < 1 && m_mapState == WorldMap.MapState.FREE)
            {
                Singleton<FirstExecManager>.Instance.checkReservedForceTransitForRestore();

                if (m_LocationButtonType == LOCATIOIN_BUTTON_TYPE.SHOW_SHORT_CUT)
                {
                    if (!TravelBack.activeSelf)
                    {
                        TravelBack.SetActive(true);
                    }

                    if (m_map != null && m_shortCutSpinner != null)
                    {
                        if (m_map.IsTouching())
                        {
                            if (!m_spinnerStarted)
                            {
                                m_spinnerStarted = true;
                                m_shortCutSpinnerScaleAnim.enabled = true;
                                m_shortCutSpinnerScaleAnim.ResetToBeginning();
                                m_shortCutSpinnerScaleAnim.Play();
                            }
                        }
                        else if (m_spinnerStarted)
                        {
                            m_spinnerStarted = false;
                            m_shortCutSpinnerScaleAnim.enabled = false;
                            m_shortCutSpinnerScaleAnim.transform.localScale = Vector3.one;
                        }

                        // Copies the camera direction to the spinner every other frame.
                        if (Time.frameCount % 2 == 0)
                        {
                            m_shortCutSpinner.localEulerAngles = m_map.GetCameraDirectionEulerAngles();
                        }
                    }
                }
                else if (m_LocationButtonType == LOCATIOIN_BUTTON_TYPE.GO_TO_NOW_POSITION)
                {
                    // The travel-back button shows only while the avatar is off screen.
                    TravelBack.SetActive(!m_map.IsAvatarOnScreen());
                }
            }

            // Any change in the summed invite counts refreshes the brother button and badge.
            int brotherCount = Singleton<GuildManager>.Instance.InviteCntForMe + Singleton<GuildManager>.Instance.NewInviteCntForMe;
            if (BrotherBadgeNum != brotherCount)
            {
                BrotherBadgeNum = brotherCount;
                SetBrotherBadge();
            }
        }
        else
        {
            // Tutorial frames keep buttons disabled, the travel-back button hidden and the mission
            // display hidden.
            if (!m_isButtonDisabled)
            {
                ToogleButtonsDisable(true);
            }
            TravelBack.SetActive(false);
            NewMissionDisplay.SetActive(false);
        }

        if (m_mapState != WorldMap.MapState.FREE)
        {
            RecommendMMButtonObj.SetActive(false);
        }
        else
        {
            RecommendMMButtonObj.SetActive(NeedRecommendMonster);
            // Force transits are tried only in FREE state. _forceTransit sets doneForceTransit
            // except when a hold is in effect, so a held transit is retried every FREE frame.
            if (isEnableForceTransit && !doneForceTransit)
            {
                _forceTransit();
            }
        }

        // Mission counts are rebuilt only in FREE state outside the tutorial, after a completed
        // API step.
        if (masterDataManager.Instance.missionData.MissionBadgeDirtyFlg
            && !TutorialManager.Instance.IsTutorial
            && IsApiFinish
            && m_mapState == WorldMap.MapState.FREE)
        {
            ToggleMissionCount();
        }

        Update_MissionButton();
    }

    public int SetPresentCount()
    {
        int count = 0;
        if (masterDataManager.Instance.presentInfoList != null)
        {
            count = masterDataManager.Instance.presentInfoList.GetAvailablePresentCount();
        }

        // "n0" adds group separators for the current culture, so 1234 can show as "1,234". At 0
        // the count badge hides and the event label shows instead.
        m_presentCount.text = count.ToString("n0");
        m_presentInsideItems.SetActive(false);

        if (count <= 0)
        {
            m_presentCount.transform.parent.gameObject.SetActive(false);
            m_presentLabel.text = UIManager.LocalizeKey("PRESENT_BOX_EVENT");
        }
        else
        {
            // The inside-items object shows only when the present list allows crystals.
            if (masterDataManager.Instance.presentInfoList != null && masterDataManager.Instance.presentInfoList.CanShowCrystal())
            {
                m_presentInsideItems.SetActive(true);
            }
            m_presentCount.transform.parent.gameObject.SetActive(true);
            m_presentLabel.text = UIManager.LocalizeKey("PRESENT_BOX_GET");
            m_presentAnimation.Play("EventTitlePresent");
        }
        return count;
    }

    public void PlayPresentOpenSoundEffect()
    {
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_EVO_OVER);
    }

    public void PlayPresentOpenAnimation()
    {
        m_presentCount.transform.parent.gameObject.SetActive(false);
        ToogleEventButton();
        m_presentAnimation.Play("EventTitlePresentOpen");
    }

    public void PlayPresentGetAnimation()
    {
        // The indicator plays its present animations when available; otherwise the close animation
        // plays directly.
        if (indicator != null)
        {
            indicator.PlayPresentAnimations();
        }
        else
        {
            PlayPresentCloseAnimation();
        }
    }

    public void PlayPresentCloseAnimation()
    {
        m_presentAnimation.Play("EventTitlePresentClose");
    }

    private void UpdateBannerType()
    {
        // Rebuilds the list from scratch. Each valid present item with flag bit 8 adds its own
        // PRESENT_INFO entry, so several can appear. Most event types add at most one entry.
        WorldEventBannerTypeList.Clear();

        if (!TutorialManager.Instance.IsTutorial)
        {
            if (masterDataManager.Instance.presentInfoList != null)
            {
                foreach (PresentInfoItem item in masterDataManager.Instance.presentInfoList.GetAllPresentItems())
                {
                    if (item != null && item.IsValid() && (item.Flags & 8) > 0)
                    {
                        WorldEventBannerTypeList.Add(EVENT_BANNER_TYPE.PRESENT_INFO);
                    }
                }
            }

            if (masterDataManager.Instance.worldQuestData != null)
            {
                if (m_isStageForceOpenNewsBanner)
                {
                    WorldEventBannerTypeList.Add(EVENT_BANNER_TYPE.STAGE_FORCE_OPEN_NEWS);
                }

                if (masterDataManager.Instance.worldQuestData.worldChampionshipEventInfo != null
                    && masterDataManager.Instance.worldQuestData.worldChampionshipEventInfo.IsValid)
                {
                    WorldEventBannerTypeList.Add(EVENT_BANNER_TYPE.CHAMPIONSHIP);
                }

                if (masterDataManager.Instance.worldQuestData.IsUseSoloTowerTopBanner())
                {
                    WorldEventBannerTypeList.Add(EVENT_BANNER_TYPE.GRAND_SLAM);
                }

                // Fever takes the place of the normal treasure banner; only one of the two is
                // added.
                if (masterDataManager.Instance.worldQuestData.HasFeverTime())
                {
                    WorldEventBannerTypeList.Add(EVENT_BANNER_TYPE.TREASURE_EVENT_FEVER);
                }
                else if (masterDataManager.Instance.worldQuestData.IsTreasureOpened())
                {
                    WorldEventBannerTypeList.Add(EVENT_BANNER_TYPE.TREASURE_EVENT);
                }

                if (masterDataManager.Instance.worldQuestData.towerEventInfo != null
                    && masterDataManager.Instance.worldQuestData.towerEventInfo.WorldTowerEventId > 0
                    && masterDataManager.Instance.worldQuestData.towerEventInfo.IsValid
                    && !string.IsNullOrEmpty(masterDataManager.Instance.worldQuestData.towerEventInfo.InnerBannerImagePath))
                {
                    WorldEventBannerTypeList.Add(EVENT_BANNER_TYPE.TOWER);
                }

                if (masterDataManager.Instance.worldQuestData.worldSingleEventInfo != null)
                {
                    foreach (KeyValuePair<int, WorldSingleEventInfo> pair in masterDataManager.Instance.worldQuestData.worldSingleEventInfo)
                    {
                        if (pair.Value.IsValid)
                        {
                            WorldEventBannerTypeList.Add(EVENT_BANNER_TYPE.SHINKIROU);
                            break;
                        }
                    }
                }

                // With a descent event open, its banner is added, plus NEW_ORDEAL when an icon ID
                // exists. Otherwise, with world events, NEW_ORDEAL takes the place of
                // ADVENT_QUEST.
                if (masterDataManager.Instance.worldQuestData.IsDescentEventOpened
                    && masterDataManager.Instance.worldQuestData.GetOpenedDesentEventInfo() != null)
                {
                    WorldDesentEventInfo desentInfo = masterDataManager.Instance.worldQuestData.GetOpenedDesentEventInfo();
                    if (desentInfo != null)
                    {
                        WorldEventBannerTypeList.Add(EVENT_BANNER_TYPE.SHURAISAI);
                    }
                    if (masterDataManager.Instance.worldQuestData.GetNewOrdealMonsterIconId() > 0)
                    {
                        WorldEventBannerTypeList.Add(EVENT_BANNER_TYPE.NEW_ORDEAL);
                    }
                }
                else if (masterDataManager.Instance.worldQuestData.worldEventInfo.Count > 0)
                {
                    if (masterDataManager.Instance.worldQuestData.GetNewOrdealMonsterIconId() > 0)
                    {
                        WorldEventBannerTypeList.Add(EVENT_BANNER_TYPE.NEW_ORDEAL);
                    }
                    else
                    {
                        WorldEventBannerTypeList.Add(EVENT_BANNER_TYPE.ADVENT_QUEST);
                    }
                }
            }

            // SetPresentCount also updates the present label. A default banner is added only when
            // presents exist and no other type was added.
            int presentCount = SetPresentCount();
            if (presentCount > 0 && WorldEventBannerTypeList.Count == 0)
            {
                WorldEventBannerTypeList.Add(EVENT_BANNER_TYPE.DEFAULT_BANNER);
            }
        }

        if (WorldEventBannerTypeList.Count > 0)
        {
            // Sorts by position in the server's order list. Types missing from it get type × 1000,
            // which places them after the listed types, in enum order. For example, order [7, 1]
            // ranks GRAND_SLAM 0, PRESENT_INFO 1 and CHAMPIONSHIP 2000.
            List<int> bannerOrder = masterDataManager.Instance.worldQuestData.m_worldBannerOrder;
            if (bannerOrder != null && bannerOrder.Count > 0)
            {
                var orderedList = new List<KeyValuePair<EVENT_BANNER_TYPE, int>>();
                foreach (EVENT_BANNER_TYPE bannerType in WorldEventBannerTypeList)
                {
                    int order = bannerOrder.IndexOf((int)bannerType);
                    if (order < 0)
                    {
                        order = (int)bannerType * 1000;
                    }
                    orderedList.Add(new KeyValuePair<EVENT_BANNER_TYPE, int>(bannerType, order));
                }

                orderedList.Sort((lhs, rhs) => lhs.Value - rhs.Value);

                WorldEventBannerTypeList.Clear();
                foreach (KeyValuePair<EVENT_BANNER_TYPE, int> pair in orderedList)
                {
                    WorldEventBannerTypeList.Add(pair.Key);
                }
            }
            // The first banner after sorting is published as the current banner type.
            WorldMapDataManager.Instance.NowEventBannerType = WorldEventBannerTypeList[0];
        }
        else
        {
            WorldMapDataManager.Instance.NowEventBannerType = EVENT_BANNER_TYPE.NONE;
        }
    }

    private void SetupLifeSaleBanner()
    {
        bool isWeeklyDropValid = false;
        if (WDD != null && WDD.IsValidData())
        {
            isWeeklyDropValid = true;
        }

        // The life-sale banner always hides first. A valid weekly-drop widget keeps it hidden;
        // otherwise a valid campaign shows it with its bannerMsg setting.
        if (m_LifeSaleObject != null && m_LifeSaleObject.activeSelf)
        {
            m_LifeSaleObject.SetActive(false);
        }

        if (isWeeklyDropValid)
        {
            return;
        }

        CampaignListItem campaign = masterDataManager.Instance.userEtcData.GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.LIFE_COST_DOWN_CAMPAIGN);
        if (campaign != null && campaign.IsValid)
        {
            Transform info = m_LifeSaleObject.transform.FindChild("LifeSale_Drop/T_Info");
            if (info != null)
            {
                // Flags the sub banner before positioning, so later positioning sees it.
                SetSubBannerCtrlFlg(CTRL_EVENT_SUB_BANNER.LIFE_SALE);
                SetSubBannerGoodPosition(CTRL_EVENT_SUB_BANNER.LIFE_SALE);

                string message = string.Empty;
                message = UIUtil.ReplaceLine(campaign.GetSetting("bannerMsg", null));
                info.GetComponent<UILabel>().text = message;
                m_LifeSaleObject.SetActive(true);
            }
        }
    }

    private void ResetEventBannerRetries()
    {
        eventBannerRetries = 0;
    }

    private void ToogleEventButton(bool isRetry = false)
    {
        // A setup failure passes true and adds to the counter; any other call resets it. The sixth
        // failure inside one timer interval hides the button for good, until the next non-retry
        // call.
        if (isRetry)
        {
            Debug.LogWarning("ToggleEventButton retries: " + eventBannerRetries);
            eventBannerRetries++;
        }
        else
        {
            eventBannerRetries = 0;
        }

        if (eventBannerRetries > 5)
        {
            OpenEventListButton.SetActive(false);
            m_eventBannerEnable = false;
            UnityEngine.Debug.LogWarning("Event Banner setup failed. (Retry loop break)");
            return;
        }

        // In the tutorial, the button and banner list are left untouched.
        if (TutorialManager.Instance.IsTutorial)
        {
            return;
        }

        if (masterDataManager.Instance.worldQuestData != null)
        {
            UpdateBannerType();
            if (WorldEventBannerTypeList.Count > 0)
            {
                OpenEventListButton.SetActive(true);
                m_eventBannerEnable = true;
                SetupBanner();
            }
            else
            {
                OpenEventListButton.SetActive(false);
                m_eventBannerEnable = false;
            }
        }
    }

    private void SetupBanner()
    {
        // When the presents say banners should hide, every banner object hides and the button
        // collider shrinks to a 274 × 80 box centered at y 60. The swipe rotation is skipped.
        if (masterDataManager.Instance.presentInfoList != null && masterDataManager.Instance.presentInfoList.ShouldHideBanners())
        {
            if (BannerObjects != null)
            {
                foreach (GameObject bannerObject in BannerObjects)
                {
                    bannerObject.SetActive(false);
                }
            }

            BoxCollider buttonCollider = OpenEventListButton.GetComponent<BoxCollider>();
            if (buttonCollider != null)
            {
                buttonCollider.center = new Vector3(0f, 60f, 0f);
                buttonCollider.size = new Vector3(274f, 80f, 0f);
            }
            return;
        }

        // The swipe rotation gets one slot per list entry and calls EventSwipeUpdate to fill each
        // slot.
        m_eventSwipeRotation.SetDataTotal(WorldEventBannerTypeList.Count);
        m_eventSwipeRotation.SetUpdateFunction(EventSwipeUpdate);
        m_eventSwipeRotation.Initialize();
    }

    private void SetActiveBannerObjects(GameObject gObj, int bannerStatus)
    {
        // Each child is active only if its BANNER_OBJECT_STATUS bit is set. For example, status 12
        // shows the sub text and countdown and hides the icon and large text.
        Transform monsterIcon = gObj.transform.FindChild("MonsterIconTexture");
        if (monsterIcon != null)
        {
            bool active = (bannerStatus & (int)BANNER_OBJECT_STATUS.MONSTER_ICON_TEXTURE) > 0;
            monsterIcon.gameObject.SetActive(active);
        }

        UILabel subTextLarge = gObj.transform.FindChild("T_SubTextLarge").GetComponent<UILabel>();
        if (subTextLarge != null)
        {
            bool active = (bannerStatus & (int)BANNER_OBJECT_STATUS.SUB_TEXT_LARGE) > 0;
            subTextLarge.gameObject.SetActive(active);
        }

        Transform subText = gObj.transform.FindChild("T_SubText");
        if (subText != null)
        {
            bool active = (bannerStatus & (int)BANNER_OBJECT_STATUS.SUB_TEXT) > 0;
            subText.gameObject.SetActive(active);
        }

        Transform countDown = gObj.transform.FindChild("CountDown");
        if (countDown != null)
        {
            bool active = (bannerStatus & (int)BANNER_OBJECT_STATUS.COUNT_DOWN) > 0;
            countDown.gameObject.SetActive(active);
        }
    }

    private void EventSwipeUpdate(int index, GameObject gObj, int centerIndex)
    {
        EVENT_BANNER_TYPE bannerType = EVENT_BANNER_TYPE.ADVENT_QUEST;
        // An index outside the list falls back to the advent banner.
        if (index >= 0 && index < WorldEventBannerTypeList.Count)
        {
            bannerType = WorldEventBannerTypeList[index];
        }

        switch (bannerType)
        {
            case EVENT_BANNER_TYPE.ADVENT_QUEST:
                SetupAdventBanner(gObj);
                break;
            case EVENT_BANNER_TYPE.TREASURE_EVENT:
            case EVENT_BANNER_TYPE.TREASURE_EVENT_FEVER:
                SetupTreasureBanner(gObj);
                break;
            case EVENT_BANNER_TYPE.CHAMPIONSHIP:
                SetupChampionshipBanner(gObj);
                break;
            case EVENT_BANNER_TYPE.GRAND_SLAM:
                SetupGrandSlamBanner(gObj);
                break;
            case EVENT_BANNER_TYPE.SHURAISAI:
                SetupShuraisaiBanner(gObj);
                break;
            case EVENT_BANNER_TYPE.STAGE_FORCE_OPEN_NEWS:
                SetupStageForceOpenNews(gObj);
                break;
            case EVENT_BANNER_TYPE.PRESENT_INFO:
                // A present banner's position among present banners is the number of PRESENT_INFO
                // entries before it. In [PRESENT, CHAMP, PRESENT], index 2 gives presentIndex 1.
                int presentIndex = 0;
                for (int i = 0; i < index; i++)
                {
                    if (i < WorldEventBannerTypeList.Count && WorldEventBannerTypeList[i] == EVENT_BANNER_TYPE.PRESENT_INFO)
                    {
                        presentIndex++;
                    }
                }
                SetupPresentInfoBanner(gObj, presentIndex);
                break;
            case EVENT_BANNER_TYPE.DEFAULT_BANNER:
                SetupDefaultBanner(gObj);
                break;
            case EVENT_BANNER_TYPE.TOWER:
                SetupTowerBanner(gObj);
                break;
            case EVENT_BANNER_TYPE.SHINKIROU:
                SetupShinkirouBanner(gObj);
                break;
            case EVENT_BANNER_TYPE.NEW_ORDEAL:
                SetupNewOrdealBanner(gObj);
                break;
            default:
                SetupAdventBanner(gObj);
                break;
        }
    }

    private void SetupDefaultBanner(GameObject gObj)
    {
        int bannerStatus = 0;
        UITexture texture = gObj.GetComponent<UITexture>();
        if (texture != null)
        {
            // Clears the texture, then uses the cache or loads the bundled default image and
            // caches it when found.
            texture.mainTexture = null;
            if (m_eventBannerTextureMap.ContainsKey(EVENT_BANNER_TYPE.DEFAULT_BANNER) && m_eventBannerTextureMap[EVENT_BANNER_TYPE.DEFAULT_BANNER] != null)
            {
                texture.mainTexture = m_eventBannerTextureMap[EVENT_BANNER_TYPE.DEFAULT_BANNER];
            }
            else
            {
                texture.mainTexture = AssetManager.LoadGameObject("Images/EventBanners/Bnr_Map_Default", "Bnr_Map_Default", typeof(Texture), false, false, false, false, null) as Texture;
                if (texture.mainTexture != null)
                {
                    m_eventBannerTextureMap[EVENT_BANNER_TYPE.DEFAULT_BANNER] = texture.mainTexture;
                }
            }
        }
        SetActiveBannerObjects(gObj, bannerStatus);
    }

    private void SetupNewOrdealBanner(GameObject gObj)
    {
        int bannerStatus = 0;
        UITexture texture = gObj.GetComponent<UITexture>();
        if (texture != null)
        {
            texture.mainTexture = null;
            if (m_eventBannerTextureMap.ContainsKey(EVENT_BANNER_TYPE.NEW_ORDEAL) && m_eventBannerTextureMap[EVENT_BANNER_TYPE.NEW_ORDEAL] != null)
            {
                texture.mainTexture = m_eventBannerTextureMap[EVENT_BANNER_TYPE.NEW_ORDEAL];
            }
            else
            {
                Texture loaded = AssetManager.LoadGameObject("Images/EventBanners/Map_ordeal_quest_new", "Map_ordeal_quest_new", typeof(Texture), false, false, false, false, null) as Texture;
                if (loaded != null)
                {
                    texture.mainTexture = loaded;
                    m_eventBannerTextureMap[EVENT_BANNER_TYPE.NEW_ORDEAL] = loaded;
                }
            }
        }

        // The new-ordeal icon is set from the quest data's icon ID, and the status bit keeps it
        // visible.
        int monsterIconId = masterDataManager.Instance.worldQuestData.GetNewOrdealMonsterIconId();
        Transform monsterIcon = gObj.transform.FindChild("MonsterIconTexture");
        if (monsterIcon != null)
        {
            UITexture iconTexture = monsterIcon.GetComponent<UITexture>();
            if (iconTexture != null)
            {
                monsterIcon.gameObject.SetActive(true);
                MonsterManager.SetMonsterIconTexture(monsterIconId, iconTexture);
                bannerStatus |= (int)BANNER_OBJECT_STATUS.MONSTER_ICON_TEXTURE;
            }
        }
        SetActiveBannerObjects(gObj, bannerStatus);
    }

    private void SetupAdventBanner(GameObject gObj)
    {
        int bannerStatus = 0;
        UITexture texture = gObj.GetComponent<UITexture>();
        if (texture != null)
        {
            texture.mainTexture = null;
            if (m_eventBannerTextureMap.ContainsKey(EVENT_BANNER_TYPE.ADVENT_QUEST) && m_eventBannerTextureMap[EVENT_BANNER_TYPE.ADVENT_QUEST] != null)
            {
                texture.mainTexture = m_eventBannerTextureMap[EVENT_BANNER_TYPE.ADVENT_QUEST];
            }
            else
            {
                // Fills the texture through SetMonsterBannerTexture, then caches whatever texture
                // that produced.
                MonsterManager.SetMonsterBannerTexture(0, texture);
                if (texture.mainTexture != null)
                {
                    m_eventBannerTextureMap[EVENT_BANNER_TYPE.ADVENT_QUEST] = texture.mainTexture;
                }
            }
        }
        SetActiveBannerObjects(gObj, bannerStatus);
    }

    private void SetupPresentInfoBanner(GameObject gObj, int index)
    {
        int bannerStatus = 0;
        PresentInfoItem presentItem = null;
        int count = 0;
        if (masterDataManager.Instance.presentInfoList != null)
        {
            // Finds the index-th present item, using the same filter as UpdateBannerType.
            foreach (PresentInfoItem item in masterDataManager.Instance.presentInfoList.GetAllPresentItems())
            {
                if (item != null && item.IsValid() && (item.Flags & 8) > 0)
                {
                    if (count == index)
                    {
                        presentItem = item;
                        break;
                    }
                    count++;
                }
            }
        }

        // When the item is gone, the present texture cache is cleared and a retry rebuild of the
        // banner list starts.
        if (presentItem == null)
        {
            m_presentInfoBannerTextureMap.Clear();
            ToogleEventButton(true);
            return;
        }

        UITexture texture = gObj.GetComponent<UITexture>();
        if (texture != null)
        {
            texture.mainTexture = null;
            if (m_presentInfoBannerTextureMap.ContainsKey(presentItem.MapBannerId) && m_presentInfoBannerTextureMap[presentItem.MapBannerId] != null)
            {
                texture.mainTexture = m_presentInfoBannerTextureMap[presentItem.MapBannerId];
            }
            else if (presentItem.HasMapBanner())
            {
                // Finished downloads load at once. Otherwise the delayed loader polls the download
                // flag and then loads and caches the texture.
                if (presentItem.MapBannerDownloadFinished)
                {
                    Texture loaded = AssetManager.LoadTexture(presentItem.MapBannerPath, 1, 1, TextureFormat.RGBA4444, false, false);
                    if (loaded != null)
                    {
                        m_presentInfoBannerTextureMap[presentItem.MapBannerId] = loaded;
                        texture.mainTexture = loaded;
                    }
                }
                else
                {
                    DelayedTextureLoader loader = gObj.GetComponent<DelayedTextureLoader>();
                    if (loader != null)
                    {
                        Func<bool> isWaiting = () => !presentItem.MapBannerDownloadFinished;
                        Func<Texture> loadTexture = () =>
                        {
                            Texture loaded = AssetManager.LoadTexture(presentItem.MapBannerPath, 1, 1, TextureFormat.RGBA4444, false, false);
                            if (loaded != null)
                            {
                                m_presentInfoBannerTextureMap[presentItem.MapBannerId] = loaded;
                            }
                            return loaded;
                        };
                        // Present loaders use 1000 plus the banner ID, so for non-negative IDs
                        // they differ from the small enum values the other banners pass.
                        int loaderId = 1000 + presentItem.MapBannerId;
                        loader.DelayLoadTexture(isWaiting, loadTexture, loaderId);
                    }
                }
            }
        }

        // Flag bit 16 shows the countdown. Bit 512 routes the banner text to the large label
        // instead of the normal one.
        if ((presentItem.Flags & 16) > 0)
        {
            Transform countDown = gObj.transform.FindChild("CountDown");
            if (countDown != null)
            {
                countDown.gameObject.SetActive(true);
                UILabel timer = countDown.transform.FindChild("L_Timer").GetComponent<UILabel>();
                timer.text = UIUtil.Format(UIManager.LocalizeKey("PVP_TIME_LEFT_TO_CLOSE"), new object[] { UIUtil.GetTimeStringShort(presentItem.GetRemainingTime(), false) });
                bannerStatus |= (int)BANNER_OBJECT_STATUS.COUNT_DOWN;
            }
        }

        if (!string.IsNullOrEmpty(presentItem.MapBannerText))
        {
            if ((presentItem.Flags & 512) > 0)
            {
                UILabel subTextLarge = gObj.transform.FindChild("T_SubTextLarge").GetComponent<UILabel>();
                if (subTextLarge != null)
                {
                    subTextLarge.gameObject.SetActive(true);
                    subTextLarge.text = presentItem.MapBannerText;
                    bannerStatus |= (int)BANNER_OBJECT_STATUS.SUB_TEXT_LARGE;
                }
            }
            else
            {
                UILabel subText = gObj.transform.FindChild("T_SubText").GetComponent<UILabel>();
                if (subText != null)
                {
                    subText.text = presentItem.MapBannerText;
                    subText.gameObject.SetActive(true);
                    bannerStatus |= (int)BANNER_OBJECT_STATUS.SUB_TEXT;
                }
            }
        }

        SetActiveBannerObjects(gObj, bannerStatus);
    }

    private void SetupTowerBanner(GameObject gObj)
    {
        WorldTowerEventInfo eventInfo = null;
        // Uses the same tower conditions as UpdateBannerType; if they no longer hold, the cache is
        // cleared and the banner list is rebuilt.
        if (masterDataManager.Instance.worldQuestData.towerEventInfo != null
            && masterDataManager.Instance.worldQuestData.towerEventInfo.WorldTowerEventId > 0
            && masterDataManager.Instance.worldQuestData.towerEventInfo.IsValid
            && !string.IsNullOrEmpty(masterDataManager.Instance.worldQuestData.towerEventInfo.InnerBannerImagePath))
        {
            eventInfo = masterDataManager.Instance.worldQuestData.towerEventInfo;
        }

        if (eventInfo == null)
        {
            m_eventBannerTextureMap[EVENT_BANNER_TYPE.TOWER] = null;
            ToogleEventButton(true);
            return;
        }

        UITexture texture = gObj.GetComponent<UITexture>();
        if (texture != null)
        {
            texture.mainTexture = null;
            if (m_eventBannerTextureMap.ContainsKey(EVENT_BANNER_TYPE.TOWER) && m_eventBannerTextureMap[EVENT_BANNER_TYPE.TOWER] != null)
            {
                texture.mainTexture = m_eventBannerTextureMap[EVENT_BANNER_TYPE.TOWER];
            }
            else
            {
                DelayedTextureLoader loader = gObj.GetComponent<DelayedTextureLoader>();
                if (loader != null)
                {
                    Func<bool> isWaiting = () => !eventInfo.InnerBannerDownloadFinished;
                    Func<Texture> loadTexture = () =>
                    {
                        Texture loaded = AssetManager.LoadTexture(eventInfo.InnerBannerImagePath, 1, 1, TextureFormat.RGBA4444, false, false);
                        if (loaded != null)
                        {
                            m_eventBannerTextureMap[EVENT_BANNER_TYPE.TOWER] = loaded;
                        }
                        return loaded;
                    };
                    loader.DelayLoadTexture(isWaiting, loadTexture, (int)EVENT_BANNER_TYPE.TOWER);
                }
            }
        }

        // Sets child states directly instead of through SetActiveBannerObjects: countdown on, both
        // text labels and the icon off.
        Transform countDown = gObj.transform.FindChild("CountDown");
        if (countDown != null)
        {
            countDown.gameObject.SetActive(true);
            UILabel timer = countDown.transform.FindChild("L_Timer").GetComponent<UILabel>();
            timer.text = UIUtil.Format(UIManager.LocalizeKey("PVP_TIME_LEFT_TO_CLOSE"), new object[] { UIUtil.GetTimeStringShort(eventInfo.TimeTillClose, false) });
        }

        Transform subText = gObj.transform.FindChild("T_SubText");
        if (subText != null)
        {
            subText.gameObject.SetActive(false);
        }

        UILabel subTextLarge = gObj.transform.FindChild("T_SubTextLarge").GetComponent<UILabel>();
        if (subTextLarge != null)
        {
            subTextLarge.gameObject.SetActive(false);
        }

        Transform monsterIcon = gObj.transform.FindChild("MonsterIconTexture");
        if (monsterIcon != null)
        {
            monsterIcon.gameObject.SetActive(false);
        }
    }

    private void SetupShinkirouBanner(GameObject gObj)
    {
        int bannerStatus = 0;
        WorldSingleEventInfo eventInfo = null;
        if (masterDataManager.Instance.worldQuestData.worldSingleEventInfo != null)
        {
            // Uses the first valid single event, matching the one entry added in UpdateBannerType.
            foreach (KeyValuePair<int, WorldSingleEventInfo> pair in masterDataManager.Instance.worldQuestData.worldSingleEventInfo)
            {
                if (pair.Value.IsValid)
                {
                    eventInfo = pair.Value;
                    break;
                }
            }
        }

        if (eventInfo == null)
        {
            m_eventBannerTextureMap[EVENT_BANNER_TYPE.SHINKIROU] = null;
            ToogleEventButton(true);
            return;
        }

        UITexture texture = gObj.GetComponent<UITexture>();
        if (texture != null)
        {
            texture.mainTexture = null;
            if (m_eventBannerTextureMap.ContainsKey(EVENT_BANNER_TYPE.SHINKIROU) && m_eventBannerTextureMap[EVENT_BANNER_TYPE.SHINKIROU] != null)
            {
                texture.mainTexture = m_eventBannerTextureMap[EVENT_BANNER_TYPE.SHINKIROU];
            }
            else
            {
                MonsterManager.SetSoloEventBannerTexture(0, texture);
                if (texture.mainTexture != null)
                {
                    m_eventBannerTextureMap[EVENT_BANNER_TYPE.SHINKIROU] = texture.mainTexture;
                }
            }
        }
        SetActiveBannerObjects(gObj, bannerStatus);
    }

    private void SetupShuraisaiBanner(GameObject gObj)
    {
        int bannerStatus = 0;
        // Both failure checks clear the cache and rebuild, covering a descent event that closed
        // after the list was built.
        if (!masterDataManager.Instance.worldQuestData.IsDescentEventOpened)
        {
            ToogleEventButton(true);
            m_eventBannerTextureMap[EVENT_BANNER_TYPE.SHURAISAI] = null;
            return;
        }

        WorldDesentEventInfo desInfo = masterDataManager.Instance.worldQuestData.GetOpenedDesentEventInfo();
        if (desInfo == null)
        {
            ToogleEventButton(true);
            m_eventBannerTextureMap[EVENT_BANNER_TYPE.SHURAISAI] = null;
            return;
        }

        UITexture texture = gObj.GetComponent<UITexture>();
        if (texture != null)
        {
            texture.mainTexture = null;
            if (m_eventBannerTextureMap.ContainsKey(EVENT_BANNER_TYPE.SHURAISAI) && m_eventBannerTextureMap[EVENT_BANNER_TYPE.SHURAISAI] != null)
            {
                texture.mainTexture = m_eventBannerTextureMap[EVENT_BANNER_TYPE.SHURAISAI];
            }
            else
            {
                DelayedTextureLoader loader = gObj.GetComponent<DelayedTextureLoader>();
                if (loader != null)
                {
                    Func<bool> isWaiting = () => !desInfo.WorldTopImageDownloadFinished;
                    Func<Texture> loadTexture = () =>
                    {
                        Texture loaded = AssetManager.LoadTexture(desInfo.WorldTopImagePath, 1, 1, TextureFormat.RGBA4444, false, false);
                        if (loaded != null)
                        {
                            m_eventBannerTextureMap[EVENT_BANNER_TYPE.SHURAISAI] = loaded;
                        }
                        return loaded;
                    };
                    loader.DelayLoadTexture(isWaiting, loadTexture, (int)EVENT_BANNER_TYPE.SHURAISAI);
                }
            }
        }
        SetActiveBannerObjects(gObj, bannerStatus);
    }

    private void SetupGrandSlamBanner(GameObject gObj)
    {
        int bannerStatus = 0;
        SoloTowerInfo _info = null;
        // Only the first solo tower entry is used.
        if (masterDataManager.Instance.worldQuestData.soloTowerInfoList.Count > 0)
        {
            _info = masterDataManager.Instance.worldQuestData.soloTowerInfoList[0];
        }

        if (_info == null || !_info.IsValid)
        {
            ToogleEventButton(true);
            m_eventBannerTextureMap[EVENT_BANNER_TYPE.GRAND_SLAM] = null;
            return;
        }

        UITexture texture = gObj.GetComponent<UITexture>();
        if (texture != null)
        {
            texture.mainTexture = null;
            if (m_eventBannerTextureMap.ContainsKey(EVENT_BANNER_TYPE.GRAND_SLAM) && m_eventBannerTextureMap[EVENT_BANNER_TYPE.GRAND_SLAM] != null)
            {
                texture.mainTexture = m_eventBannerTextureMap[EVENT_BANNER_TYPE.GRAND_SLAM];
            }
            else
            {
                _downloadingGrandSlamImage = true;
                Action onDownloaded = () =>
                {
                    _downloadingGrandSlamImage = false;
                };

                // The download starts only with image data, a URL and a non-empty file path. The
                // loader waits on _downloadingGrandSlamImage, which the download callback clears.
                if (_info.topBannerImageData != null && _info.topBannerImageData.url != null && _info.topBannerImageData.filePath != string.Empty)
                {
                    DownloadManager.Instance.StartDownloadRawImage(_info.topBannerImageData.filePath, _info.topBannerImageData.url, _info.topBannerImageData.filePath, onDownloaded);

                    DelayedTextureLoader loader = gObj.GetComponent<DelayedTextureLoader>();
                    if (loader != null)
                    {
                        Func<bool> isWaiting = () => _downloadingGrandSlamImage;
                        Func<Texture> loadTexture = () =>
                        {
                            Texture loaded = AssetManager.LoadTexture(_info.topBannerImageData.filePath, 1, 1, TextureFormat.RGBA4444, false, false);
                            if (loaded != null)
                            {
                                m_eventBannerTextureMap[EVENT_BANNER_TYPE.GRAND_SLAM] = loaded;
                            }
                            return loaded;
                        };
                        loader.DelayLoadTexture(isWaiting, loadTexture, (int)EVENT_BANNER_TYPE.GRAND_SLAM);
                    }
                }
            }
        }

        // The remaining-reward line shows only for a positive count, formatted with group
        // separators.
        if (_info.topBannerNum > 0)
        {
            UILabel subText = gObj.transform.FindChild("T_SubText").GetComponent<UILabel>();
            if (subText != null)
            {
                string format = UIManager.LocalizeKey("SCORE_EVENT_TOP_BANNER_TEXT", "先着報酬残り{0}個");
                subText.text = string.Format(format, _info.topBannerNum.ToString("n0"));
                subText.gameObject.SetActive(true);
                bannerStatus |= (int)BANNER_OBJECT_STATUS.SUB_TEXT;
            }
        }

        Transform countDown = gObj.transform.FindChild("CountDown");
        if (countDown != null)
        {
            countDown.gameObject.SetActive(true);
            bannerStatus |= (int)BANNER_OBJECT_STATUS.COUNT_DOWN;
            UILabel timer = countDown.transform.FindChild("L_Timer").GetComponent<UILabel>();
            timer.text = UIUtil.Format(UIManager.LocalizeKey("PVP_TIME_LEFT_TO_CLOSE"), new object[] { UIUtil.GetTimeStringShort(_info.TimeTillClose, false) });
        }

        SetActiveBannerObjects(gObj, bannerStatus);
    }

    private void SetupStageForceOpenNews(GameObject gObj)
    {
        int bannerStatus = 0;
        UITexture texture = gObj.GetComponent<UITexture>();
        if (texture != null)
        {
            texture.mainTexture = null;
            if (m_eventBannerTextureMap.ContainsKey(EVENT_BANNER_TYPE.STAGE_FORCE_OPEN_NEWS) && m_eventBannerTextureMap[EVENT_BANNER_TYPE.STAGE_FORCE_OPEN_NEWS] != null)
            {
                texture.mainTexture = m_eventBannerTextureMap[EVENT_BANNER_TYPE.STAGE_FORCE_OPEN_NEWS];
            }
            else
            {
                // Loads the bundled news image once and caches it.
                Texture loaded = AssetManager.LoadGameObject("Images/EventBanners/Bnr_StageForceOpenNews", "Bnr_StageForceOpenNews", typeof(Texture), false, false, false, false, null) as Texture;
                if (loaded != null)
                {
                    texture.mainTexture = loaded;
                    m_eventBannerTextureMap[EVENT_BANNER_TYPE.STAGE_FORCE_OPEN_NEWS] = loaded;
                }
            }
        }
        SetActiveBannerObjects(gObj, bannerStatus);
    }

    private void SetupTreasureBanner(GameObject gObj)
    {
        int bannerStatus = 0;
        WorldQuestData questData = masterDataManager.Instance.worldQuestData;
        TreasureEventInfo TEI = null;
        // TEI is the first treasure event entry, and it is treated as missing when invalid. The
        // fever index only decides whether the fever text shows. Both treasure banner types share
        // the TREASURE_EVENT cache key.
        int feverIndex = questData.GetFeverIndex();
        if (masterDataManager.Instance.worldQuestData.treasureEventInfo.Count > 0)
        {
            TEI = masterDataManager.Instance.worldQuestData.treasureEventInfo[0];
            if (!TEI.IsValid)
            {
                TEI = null;
            }
        }

        if (TEI == null)
        {
            Debug.LogWarning("No treasure event found at fever index: " + feverIndex);
            ToogleEventButton(true);
            m_eventBannerTextureMap[EVENT_BANNER_TYPE.TREASURE_EVENT] = null;
            return;
        }

        UITexture texture = gObj.GetComponent<UITexture>();
        if (texture != null)
        {
            texture.mainTexture = null;
            if (m_eventBannerTextureMap.ContainsKey(EVENT_BANNER_TYPE.TREASURE_EVENT) && m_eventBannerTextureMap[EVENT_BANNER_TYPE.TREASURE_EVENT] != null)
            {
                texture.mainTexture = m_eventBannerTextureMap[EVENT_BANNER_TYPE.TREASURE_EVENT];
            }
            else
            {
                DelayedTextureLoader loader = gObj.GetComponent<DelayedTextureLoader>();
                if (loader != null)
                {
                    Func<bool> isWaiting = () => !TEI.WorldTopBannerData.DownloadFinished;
                    Func<Texture> loadTexture = () =>
                    {
                        Texture loaded = AssetManager.LoadTexture(TEI.WorldTopBannerData.filePath, 1, 1, TextureFormat.RGBA4444, false, false);
                        if (loaded != null)
                        {
                            m_eventBannerTextureMap[EVENT_BANNER_TYPE.TREASURE_EVENT] = loaded;
                        }
                        return loaded;
                    };
                    loader.DelayLoadTexture(isWaiting, loadTexture, (int)EVENT_BANNER_TYPE.TREASURE_EVENT);
                }
            }
        }

        Transform countDown = gObj.transform.FindChild("CountDown");
        if (countDown != null)
        {
            countDown.gameObject.SetActive(true);
            bannerStatus |= (int)BANNER_OBJECT_STATUS.COUNT_DOWN;
            UILabel timer = countDown.transform.FindChild("L_Timer").GetComponent<UILabel>();
            timer.text = UIUtil.Format(UIManager.LocalizeKey("PVP_TIME_LEFT_TO_CLOSE"), new object[] { UIUtil.GetTimeStringShort(TEI.RemainingTime, false) });
        }

        UILabel subText = gObj.transform.FindChild("T_SubText").GetComponent<UILabel>();
        // The fever text is written here but made visible through the SUB_TEXT bit in
        // SetActiveBannerObjects.
        if (subText != null && feverIndex == 0 && TEI.IsFeverValid)
        {
            string feverTime = UIUtil.GetTimeStringShort(TEI.FeverRemainingAmount, false);
            subText.text = string.Format(UIManager.LocalizeKey("EVENT_FEVER_TIME", string.Empty), feverTime);
            bannerStatus |= (int)BANNER_OBJECT_STATUS.SUB_TEXT;
        }

        SetActiveBannerObjects(gObj, bannerStatus);
    }

    private void SetupChampionshipBanner(GameObject gObj)
    {
        int bannerStatus = 0;
        WorldChampionshipEventInfo eventInfo = masterDataManager.Instance.worldQuestData.worldChampionshipEventInfo;
        if (eventInfo == null || !eventInfo.IsValid)
        {
            ToogleEventButton(true);
            m_eventBannerTextureMap[EVENT_BANNER_TYPE.CHAMPIONSHIP] = null;
            return;
        }

        UITexture texture = gObj.GetComponent<UITexture>();
        if (texture != null)
        {
            texture.mainTexture = null;
            if (m_eventBannerTextureMap.ContainsKey(EVENT_BANNER_TYPE.CHAMPIONSHIP) && m_eventBannerTextureMap[EVENT_BANNER_TYPE.CHAMPIONSHIP] != null)
            {
                texture.mainTexture = m_eventBannerTextureMap[EVENT_BANNER_TYPE.CHAMPIONSHIP];
            }
            else
            {
                // Builds the image name from the league or collabo prefix, the round and the sub
                // ID. For example, non-collabo ROOKIE, round 3, sub 12 gives
                // "Map_Championship_open_Rookie_03_0012". When that image is missing, the name
                // falls back to sub "0000" without the collabo prefix.
                string collaboPrefix = string.Empty;
                string leaguePrefix = string.Empty;
                if (Singleton<ChampionshipDataManager>.Instance.CommonInfo.IsChampionshipCollabo)
                {
                    ChampionshipCollaboInfo collaboInfo = Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipCollaboInfo>(EventData.EVENT_TYPE.COLLABO, null);
                    collaboPrefix = collaboInfo.EventId.ToString("D4") + "_";
                }
                else
                {
                    switch (masterDataManager.Instance.userDataInfo.LeagueLevelType)
                    {
                        case PvPInfomation.LeagueLevelType.ROOKIE:
                            leaguePrefix = "Rookie_";
                            break;
                        case PvPInfomation.LeagueLevelType.VETERAN:
                            leaguePrefix = "Veteran_";
                            break;
                    }
                }

                string bannerName = "Map_Championship_open_" + leaguePrefix + collaboPrefix + eventInfo.RoundType.ToString("D2") + "_" + eventInfo.SubId.ToString("D4");
                Texture loaded = AssetManager.LoadGameObject("Images/EventBanners/" + bannerName, bannerName, typeof(Texture), false, false, false, false, null) as Texture;
                if (loaded == null)
                {
                    bannerName = "Map_Championship_open_" + leaguePrefix + eventInfo.RoundType.ToString("D2") + "_0000";
                    loaded = AssetManager.LoadGameObject("Images/EventBanners/" + bannerName, bannerName, typeof(Texture), false, false, false, false, null) as Texture;
                }

                if (loaded != null)
                {
                    texture.mainTexture = loaded;
                    m_eventBannerTextureMap[EVENT_BANNER_TYPE.CHAMPIONSHIP] = texture.mainTexture;
                }
            }
        }

        UILabel subText = gObj.transform.FindChild("T_SubText").GetComponent<UILabel>();
        if (subText != null)
        {
            subText.text = eventInfo.SubName;
            bannerStatus |= (int)BANNER_OBJECT_STATUS.SUB_TEXT;
        }

        // The countdown text updates at most once a second. The COUNT_DOWN bit is set only on
        // calls that pass this check, and SetActiveBannerObjects sets the countdown's active state
        // from that bit.
        if (eventInfo.IsValid && m_championshipBannerTimer + 1f < Time.time)
        {
            m_championshipBannerTimer = Time.time;
            Transform countDown = gObj.transform.FindChild("CountDown");
            if (countDown != null)
            {
                countDown.gameObject.SetActive(true);
                UILabel timer = countDown.transform.FindChild("L_Timer").GetComponent<UILabel>();
                timer.text = eventInfo.DisplayTimeString(false);
                bannerStatus |= (int)BANNER_OBJECT_STATUS.COUNT_DOWN;
            }
        }

        SetActiveBannerObjects(gObj, bannerStatus);
    }

    private void HideAllEventBanner()
    {
        // Used during the tutorial: turns off the event list button and both sub banners, and
        // marks banners disabled.
        m_eventBannerEnable = false;
        OpenEventListButton.SetActive(false);
        if (StageForceOpenBanner != null)
        {
            StageForceOpenBanner.SetActive(false);
        }
        if (m_LifeSaleObject != null)
        {
            m_LifeSaleObject.SetActive(false);
        }
    }

    private void SetupStageForceOpen(bool isChangeType)
    {
        // A different event object from master data triggers a full rebuild. A null or
        // not-yet-open event switches the banner state off and forgets the object, so it is
        // examined again on every tick.
        WorldEventInfo eventInfo = masterDataManager.Instance.getWorldEventInfoByEventId(ForceStageInfo.FORCE_OPENED_EVENT_ID);
        if (!object.ReferenceEquals(eventInfo, m_forceOpenEventInfo))
        {
            m_forceOpenEventInfo = eventInfo;
            if (m_forceOpenEventInfo == null)
            {
                m_isStageForceOpen = false;
                return;
            }

            if (!m_forceOpenEventInfo.IsForceOpend || !m_forceOpenEventInfo.IsOpenTime())
            {
                m_isStageForceOpen = false;
                m_forceOpenEventInfo = null;
                return;
            }

            m_isStageForceOpen = true;
            m_stageForceOpenLimit = m_forceOpenEventInfo.ForceExpireTime;

            // Loads the banner image named by event ID when it exists, then sets the monster icon
            // and the "open" label.
            Texture bannerTexture = AssetManager.LoadGameObject("Images/EventBanners/Bnr_StageForceOpen_" + m_forceOpenEventInfo.WorldEventId, "Bnr_StageForceOpen_" + m_forceOpenEventInfo.WorldEventId, typeof(Texture), false, false, false, false, null) as Texture;
            if (bannerTexture != null)
            {
                UITexture forceOpenTexture = StageForceOpenBanner.gameObject.transform.FindChild("ForceOpen").GetComponent<UITexture>();
                forceOpenTexture.mainTexture = bannerTexture;
            }

            UITexture monsterIcon = StageForceOpenBanner.gameObject.transform.FindChild("ForceOpen/MonsterBorder/MonsterIconTexture").GetComponent<UITexture>();
            MonsterManager.SetMonsterIconTexture(m_forceOpenEventInfo.MonsterId1, monsterIcon);

            UILabel info2 = StageForceOpenBanner.gameObject.transform.FindChild("ForceOpen/Bomb/T_Info2").GetComponent<UILabel>();
            if (info2 != null)
            {
                info2.text = UIManager.LocalizeKey("SCREEN_WORLD_MAP_FORCE_OPEN_BANNER01", "開催中");
            }

            // Flags the force-open sub banner and resets its position, so the other sub banners
            // stack below it.
            SetSubBannerCtrlFlg(CTRL_EVENT_SUB_BANNER.STAGE_FORCE_OPEN);
            SetSubBannerGoodPosition(CTRL_EVENT_SUB_BANNER.STAGE_FORCE_OPEN);

            StageForceOpenBanner.SetActive(true);
            StageForceOpenBadge.SetActive(true);
            StageForceOpenEndBadge.SetActive(false);
        }

        if (m_isStageForceOpen)
        {
            UILabel info3 = StageForceOpenBanner.gameObject.transform.FindChild("ForceOpen/T_Info3").GetComponent<UILabel>();
            if (info3 != null)
            {
                string text = string.Empty;
                // Sets the footer text each tick. A follow-up event shows the challenge text and a
                // closed event shows the retry text with the end badge; both stop later updates. A
                // positive limit shows remaining time, and anything else stops updates.
                if (m_forceOpenEventInfo.GetAnotherEvent() != null)
                {
                    text = UIManager.LocalizeKey("EVENT_BTN_TOWER_CHALLENGE");
                    m_isStageForceOpen = false;
                }
                else if (!m_forceOpenEventInfo.IsOpenTime())
                {
                    text = UIManager.LocalizeKey("FORCE_OPEN_AGAIN", "もう一度開放する");
                    m_isStageForceOpen = false;
                    StageForceOpenBadge.SetActive(false);
                    StageForceOpenEndBadge.SetActive(true);
                }
                else if (m_stageForceOpenLimit > 0)
                {
                    string remaining = UIUtil.GetRemainingTimeString(m_stageForceOpenLimit, false);
                    string format = UIManager.LocalizeKey("LEFT_COUNT_FORMAT", "残り {0}");
                    text = UIUtil.Format(format, new object[] { remaining });
                }
                else
                {
                    m_isStageForceOpen = false;
                }

                // Assigns only when the text differs, so the label is not rewritten every second.
                if (info3.text != text)
                {
                    info3.text = text;
                }
            }
        }
    }

    private IEnumerator WaitMapAnimationAndShowHint()
    {
        // The CM balloon is tried immediately, then the other balloons wait for FREE state.
        AddCmGachaHintPop();

        while (m_map.CurrentMapState != WorldMap.MapState.FREE)
        {
            yield return new WaitForEndOfFrame();
        }

        bool _isTutorial = TutorialManager.Instance.IsTutorial;

        // Only the first matching branch runs: the movie balloon at STAGE_2, the anniversary
        // balloon up to STAGE_3, CM while CM gacha count remains, or the plain tutorial cursor at
        // STAGE_2.
        if (masterDataManager.Instance.specialMovieGachaOpenFlg && TutorialManager.Instance.TutorialProgress == TutorialManager.ISLAND_PROGRESS.STAGE_2)
        {
            ShowMovieGachaBalloon();
        }
        else if (masterDataManager.Instance.specialGachaOpenFlg && TutorialManager.Instance.TutorialProgress <= TutorialManager.ISLAND_PROGRESS.STAGE_3)
        {
            ShowCMMissionBalloon(3);
        }
        else if (!masterDataManager.Instance.specialMovieGachaOpenFlg && masterDataManager.Instance.remainingCmGachaCnt > 0)
        {
            ShowCMMissionBalloon(masterDataManager.Instance.missionCmBalloonStageId);
        }
        else if (_isTutorial && TutorialManager.Instance.TutorialProgress == TutorialManager.ISLAND_PROGRESS.STAGE_2)
        {
            AddTutorialObjectOnMap(2);
        }

        if (_isTutorial)
        {
            // The stage is 2 only on the second-quest arrow step. For stage 1, the sequence
            // advances unless it is already on the first-quest arrow step.
            int TutorialStage = TutorialManager.Instance.Sequence == TutorialManager._SEQ_TUTORIAL._SEQ_SHOW_TAP_ARROW_ON_SECOND_QUEST ? 2 : 1;
            if (TutorialStage == 1 && TutorialManager.Instance.Sequence != TutorialManager._SEQ_TUTORIAL._SEQ_SHOW_TAP_ARROW_ON_FIRST_QUEST)
            {
                TutorialManager.Instance.NextSequence(null, false);
            }
        }
    }

    private void ShowTransTutorialObject()
    {
        // Places a finger cursor on the trans-skill tutorial stage when that tutorial is needed.
        if (TutorialManager.Instance.NeedTransSkillTutorial())
        {
            ShowFingerCursor(masterDataManager.Instance.transSkillTutorialStageId);
        }
    }

    private void ShowFingerCursor(int _stageId)
    {
        // Adds an untracked cursor at offset (25, -60) over the stage. Nothing happens when the
        // stage has no map object.
        MapObject target = m_map.GetMapObjectFromStageId(_stageId);
        if (target != null)
        {
            MapAttachObject cursor = new MapAttachObject(new Vector2(25f, -60f), 1f, this.CursorHolder, string.Empty, string.Empty);
            GameObject attachPoint = m_map.GetNGUIAttachPoint(WorldMap.PanelType.NORMAL);
            GameObject child = NGUITools.AddChild(attachPoint, cursor.GetLoadObject());
            child.transform.position = target.GetGameObject().transform.position;
            child.transform.localScale = Vector3.one;
            cursor.AdjustAttachObject(child.transform);
        }
    }

    private void ShowCMMissionBalloon(int _stageId)
    {
        string prefsKey = string.Empty;
        // The pop type follows the flags, and the prefs key records that the focus animation
        // already played. Once it has, only the tutorial cursor may be added at STAGE_2.
        if (masterDataManager.Instance.specialGachaOpenFlg)
        {
            AddMyMonPopToMap(_stageId, 0, (int)POP_TYPE.ANNIVERSARY, true, -1);
            prefsKey = "PLAY_STAGE3_ANIGACHA_ANIM";
        }
        else
        {
            if (masterDataManager.Instance.specialMovieGachaOpenFlg)
            {
                AddMyMonPopToMap(_stageId, 0, (int)POP_TYPE._20GACHA_ANIM, true, -1);
            }
            else
            {
                AddMyMonPopToMap(_stageId, 0, (int)POP_TYPE.CM_MISSION, true, -1);
            }
            prefsKey = "PLAY_CM_MISSION_ANIM";
        }

        if (ElestPrefs.GetInt(prefsKey) > 0)
        {
            if (TutorialManager.Instance.IsTutorial && TutorialManager.Instance.TutorialProgress == TutorialManager.ISLAND_PROGRESS.STAGE_2)
            {
                AddTutorialObjectOnMap(2);
            }
            return;
        }

        string dialogText = string.Empty;
        // The dialog text stays empty when isGachaMissing. For the 70 gacha, if the focus
        // animation may not play, it returns without saving the key, so it is tried again next
        // time.
        if (!TutorialManager.isGachaMissing)
        {
            if (masterDataManager.Instance.specialGachaOpenFlg)
            {
                if (!TutorialManager.Instance.IsPlayFocusAnimFor70Gacha())
                {
                    return;
                }
                dialogText = UIManager.LocalizeKey("CM_BALLOON_DIALOG_TEXT_70GACHA");
            }
            else
            {
                dialogText = UIManager.LocalizeKey("CM_BALLOON_DIALOG_TEXT");
            }
        }

        bool played = TutorialManager.Instance.PlayFocusAnimation(_stageId, dialogText, () =>
        {
            if (TutorialManager.Instance.IsTutorial)
            {
                AddTutorialObjectOnMap(2);
            }
        });

        // The key is saved only when the animation really played.
        if (played)
        {
            ElestPrefs.SetInt(prefsKey, 1);
            ElestPrefs.Save();
        }
    }

    private bool IsShowMovieGachaAnim()
    {
        // True from STAGE_3 to STAGE_7 while the movie gacha is open.
        return masterDataManager.Instance.specialMovieGachaOpenFlg
            && TutorialManager.Instance.TutorialProgress >= TutorialManager.ISLAND_PROGRESS.STAGE_3
            && TutorialManager.Instance.TutorialProgress <= TutorialManager.ISLAND_PROGRESS.STAGE_7;
    }

    private void ShowMovieGachaBalloon()
    {
        string prefsKey = string.Empty;
        // Always targets stage 7 with the MOVIEGACHA type, guarded by its own prefs key like
        // ShowCMMissionBalloon.
        AddMyMonPopToMap(7, 0, (int)POP_TYPE.MOVIEGACHA, true, -1);
        prefsKey = "GKEY_MOVIE_GACHA_ANIM";

        if (ElestPrefs.GetInt(prefsKey) > 0)
        {
            if (TutorialManager.Instance.IsTutorial && TutorialManager.Instance.TutorialProgress == TutorialManager.ISLAND_PROGRESS.STAGE_2)
            {
                AddTutorialObjectOnMap(2);
            }
            return;
        }

        string dialogText = UIManager.LocalizeKey("CM_BALLOON_DIALOG_TEXT_MOVIEGACHA");
        bool played = TutorialManager.Instance.PlayFocusAnimation(7, dialogText, () =>
        {
            if (TutorialManager.Instance.IsTutorial)
            {
                AddTutorialObjectOnMap(2);
            }
        });

        if (played)
        {
            ElestPrefs.SetInt(prefsKey, 1);
            ElestPrefs.Save();
        }
    }

    private void GetInformatinSuccess()
    {
        // Success callback called by name. It re-enables buttons, sets both flags, rebuilds
        // banners, then rechecks advent quests and fills the popup queue once the map exists.
        ToogleButtonsDisable(false);
        IsApiFinish = true;
        IsApiReturn = true;
        ToogleEventButton();
        this.StartCoroutine(RecheckAdvent());
        this.StartCoroutine(SetupPopupQueue());
        UIUtil.CheckNetworkSpdInfoResult();
    }

    private IEnumerator RecheckAdvent()
    {
        // Waits until the map is assigned and loaded before refreshing objects and advent quests.
        while (m_map == null)
        {
            yield return new WaitForEndOfFrame();
        }
        while (!m_map.IsLoaded())
        {
            yield return new WaitForEndOfFrame();
        }
        m_map.RefreshObjets();
        m_map.RecheckAdventQuests();
    }

    private void GetInformatinFail()
    {
        // Failure only unblocks loading and rebuilds banners. IsApiFinish stays false, so taps
        // that need it remain refused.
        IsApiReturn = true;
        ToogleEventButton();
    }

    [Header("For Update Banner")]
    [SerializeField]
    private GameObject UpdateBannerObj = null;

    [SerializeField]
    private UITexture UpdateBannerTexture = null;

    public void OpenEventListPopup()
    {
        // Opens only outside the tutorial with the map FREE. Closing the popup re-reads the
        // news-banner flag for the next banner rebuild.
        if (TutorialManager.Instance.IsTutorial)
            return;

        if (m_mapState != WorldMap.MapState.FREE)
            return;

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("WorldQuestData", masterDataManager.Instance.worldQuestData);
        UIManager.ShowModal("PopupEventList", data, x =>
        {
            //ポップを閉じたときに再設定してOK
            m_isStageForceOpenNewsBanner = IsStageForceOpenNewsBanner();
        });

    }

    public void OpenInformationPopup()
    {
        // Needs a completed API step and no tutorial.
        if (TutorialManager.Instance.IsTutorial || !IsApiFinish)
            return;

        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);

        UIManager.ShowModal("PopupNewsList");
    }

    public void OnTapMissionListBtn()
    {
        if (TutorialManager.Instance.IsTutorial || !IsApiFinish)
            return;

        // With abridged notices pending, the notice popup is forced instead of opening the mission
        // list.
        if (masterDataManager.Instance.missionData.showNotificationDataListCount() > 0 && TargetMissionManager.Instance.IsMissionAppearAbridgement())
        {
            //マップのステートは　ボタンが見えない場合もfreeなので、強制的にポップアップさせる
            TargetMissionManager.Instance.SetMissionAppearForce();
            FlashMissionButtonObject();
            TargetMissionManager.Instance.PopupMissionNotice(false);
        }
        else
        {
            OpenMissionListPopup();
            BrotherDailyMissionPop.SetActive(false);
        }
    }

    private void OpenMissionListPopup()
    {
        var data = new Dictionary<string, object>();
        UIManager.ShowModal("PopupMission", data);
    }

    public void OpenDailyBannWebView()
    {
        // Opens only in FREE state, passing the weekly event's URL and a localized title to the
        // web view.
        if (m_mapState != WorldMap.MapState.FREE)
            return;

        string title = UIManager.LocalizeKey("DAILY_DROP_WEBVIEW_TITLE", "曜日別ドロップ率アップキャンペーン");

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("url", WorldWeeklyEventInfo.GetWebViewURL());
        data.Add("title", title);

        UIManager.ShowModal("PopupOptionsWebPolicy", data);
    }

    public void OpenLifeSaleWebView()
    {
        if (m_mapState != WorldMap.MapState.FREE)
            return;

        Dictionary<string, object> data = new Dictionary<string, object>();
        // The page URL is the API root plus a fixed path; "OnlyUrl" is passed with it.
        string urlRoot = NpAddrController.GetApiRootUrl();
        data.Add("url", urlRoot + "quest/StaminaCampaignInfo");
        data.Add("title", UIManager.LocalizeKey("LIFE_SALE_CP_TITLE", "キャンペーン対象STAGE"));
        data.Add("OnlyUrl", true);
        UIManager.ShowModal("PopupNewsInfo", data);
    }

    // 強制解放ダンジョン
    public void OpenStageForceOpenPopup()
    {
        // Does nothing unless the event exists and is force-opened. A follow-up event, when
        // present, replaces it, so the popup shows that event's stage.
        WorldEventInfo wei = masterDataManager.Instance.getWorldEventInfoByEventId(ForceStageInfo.FORCE_OPENED_EVENT_ID);
        if (wei == null) return;
        if (!wei.IsForceOpend) return;

        WorldEventInfo weForEnd = wei.GetAnotherEvent();
        if (weForEnd != null) wei = weForEnd;

        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("StageMasterData", masterDataManager.Instance.getWorldStageMasterData(wei.WorldStageId));
        data.Add("IsForceOpened", wei.IsForceOpend);
        UIManager.ShowModal("PopupQuestPublicity", data, x => { });
    }

    public static void ResetWithDestroyWorld()
    {
        // Destroys a loaded world and resets the statics, so the next visit places hints again and
        // re-evaluates the recommend button and limited missions.
        if (WorldMapDataManager.Instance.IsWorldMapLoaded())
        {
            WorldMapDataManager.Instance.DestroyWorld();
        }
        ScreenWorldMap.LastProgress = 0;
        ScreenWorldMap.RecommendMonsterTapped = false;
        ScreenWorldMap.NeedRecommendMonster = false;
        ScreenWorldMap.NeedLimitationMissionCount = false;
    }

    public override void OnFinal()
    {
        // Removes tracked balloons and the brick sheet, stops auto-save and releases the
        // event-banner lock. It then resets map state and map events, restores the frame rate and
        // calls the base last.
        DeleteMyMonPop();

        UIManager.CloseOverlay("BrickSheet");

        StopCoroutine("WaitTransitionAndDeque");


        // Save自動実行タスクを終了させる。
        Singleton<CloudDataManager>.Instance.StopTryAutoSave();

        if (DataAgent.Instance.EventBannerLock)
        {
            DataAgent.Instance.EventBannerLock = false;
        }

        // Cache control runs only if the map object was ever obtained.
        if (m_worldMap != null)
            UIManager.controlCacheBeforeChangeScreen();

        if (m_map != null)
            m_map.ResetWorldState();

        TargetMissionManager.Instance.DeactivateMapEvent();

        if (masterDataManager.Instance.worldminigachaInfo != null)
            masterDataManager.Instance.worldminigachaInfo.DeactivateMapEvent();

        TutorialManager.Instance.DeactivateTransMapEvent();

        UIUtil.changeFrameRate(UIUtil.eFrameRateType.LOW, UIUtil.eFrameRateType.SUPER_LOW);
        base.OnFinal();
    }

    public override void OnBack()
    {
        // Quits only when the modal's "Response" equals "success"; closing it any other way keeps
        // the app running.
        var dict = new Dictionary<string, object>();
        dict.Add("Title", UIManager.LocalizeTitleKey("APPLICATION_QUIT"));
        dict.Add("Message", UIManager.LocalizeKey("APPLICATION_QUIT"));
        dict.Add("Layout", ModalMessage.Layout.TWO_BUTTON);
        UIManager.ShowModal("ModalMessage", dict, (result) =>
        {
            if (result.ContainsKey("Response"))
            {
                var res = (string)result["Response"];
                if (res.Equals("success"))
                {
                    Debug.LogWarning("Application Quit");
                    Application.Quit();
                }
            }
        });

    }

	void OnApplicationPause(bool pauseStatus) {

        // Pausing records realtime, but only when a refresh timeout is configured.
        if (pauseStatus)
        {
            // バックグラウンド移行
            if (masterDataManager.Instance.backgroundRefreshTimeout > 0)
            {
                m_backgroundTimer = Time.realtimeSinceStartup;
            }
        }
        else
        {
            // Resuming re-arms the force transit so a transit that arrived in background runs on
            // the next FREE frame.
            if (isEnableForceTransit)
            {
                doneForceTransit = false;
            }

            // A longer absence reloads the current screen through ScreenPassthrough. For example,
            // a timeout of 600 with 700 seconds away reloads, unless a transition is running.
            if (masterDataManager.Instance.backgroundRefreshTimeout > 0 && m_backgroundTimer > -1)
            {
                float diff = Time.realtimeSinceStartup - m_backgroundTimer;
                m_backgroundTimer = -1;
                Debug.LogWarning("Return to world map: " + diff);
                if (diff > masterDataManager.Instance.backgroundRefreshTimeout && !UIManager.IsInTransition()) {
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("ChangeToScreen", UIManager.CurrentScreen().name);
                    UIManager.ChangeScreen("ScreenPassthrough", param);
                }
            }
        }
    }

    public override void StartTransition()
    {
        // Leaving for the gacha screen sets FINAL through GachaSuccess; other next screens leave
        // the state unchanged.
        if (UIManager.NextScreen() == "ScreenGachaTop")
        {
            GachaSuccess();
        }
    }

    void GachaSuccess()
    {
        this.m_state = UIState.FINAL;
    }

    void GachaFail()
    {
        this.m_state = UIState.FINAL_ERROR;
    }

    public void TravelBackButton()
    {
        // Moves the camera to the avatar; ignored during the tutorial.
        if (TutorialManager.Instance.IsTutorial)
            return;

        // アバターへカメラを移動する
        m_map.MoveCameraToPlayer(null);
    }

    #region OTHER_EVENT_BANNER
    private void SetBrotherDailyMissionPop()
    {
        // Hidden first, and kept hidden while a my-monster mission button is due. Otherwise shown
        // when IsShowBrotherDailyMissionPop returns true.
        BrotherDailyMissionPop.SetActive(false);
        //myモンスターバブーンが出ているとき
        if (masterDataManager.Instance.missionData.myMonsterMissionBtn != null)
        {
            return;
        }

        if (IsShowBrotherDailyMissionPop())
        {
            BrotherDailyMissionPop.SetActive(true);
        }
    }

    private bool IsShowBrotherDailyMissionPop()
    {
        // Needs a positive "worldTopPop" campaign setting and a brother daily mission. An
        // unparsable value stays 0, which hides the pop.
        CampaignListItem cli = masterDataManager.Instance.userEtcData.GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.BROTHER_DAILY_MISSION);
        if (cli != null && cli.setting.ContainsKey("worldTopPop"))
        {
            int val = 0;
            int.TryParse(cli.setting["worldTopPop"], out val);
            //クエストがある場合のみ表示
            if (val > 0 && TargetMissionManager.Instance.HasBrotherDailyMission())
            {
                return true;
            }
        }
        return false;
    }
    #endregion

    #region RECOMMEND MONSTER
    /// <summary>
    /// Static: one tap hides the recommend button until ResetWithDestroyWorld. NeedRecommendMonster
    /// is what Update reads in FREE state to decide visibility.
    /// </summary>
    public static bool RecommendMonsterTapped = false;
    public static bool NeedRecommendMonster = false;

    [SerializeField]
    private GameObject RecommendMMButtonObj = null;
    [SerializeField]
    private UITexture RecommendMMIcon = null;
    [SerializeField]
    private UITexture RecommendMMMaterial = null;

    private void SetRecommendMMButton()
    {
        // Reset first, so the early returns for competing balloons leave Update hiding the button.
        NeedRecommendMonster = false;
        //一度タップしたら表示しない
        if (RecommendMonsterTapped)
        {
            RecommendMMButtonObj.SetActive(false);
            return;
        }

        //対象がなければボタン非表示
        bool needShow = false;

        //myモンスターバブーンが出ているとき
        if (masterDataManager.Instance.missionData.myMonsterMissionBtn != null)
        {
            return;
        }

        //きょうだいクエストバブーンが出ているとき
        if (IsShowBrotherDailyMissionPop())
        {
            return;
        }

        // 対象がいて、まだ進化させていないならボタン表示
        int target = 0;
        // Shown only for the first recommendation, when its user monster exists,
        // IsMonsterCanEvolve returns false for it, and a drop stage is set.
        if (masterDataManager.Instance.recommendMM.Count > 0)
        {
            target = masterDataManager.Instance.recommendMM[0].UserMonsterId;
            if (target > 0)
            {
                userMonsterData umd = masterDataManager.Instance.userMonster.getMonsterData(target);
                if (umd != null)
                {
                    monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData(umd.MonsterId);
                    bool isEvolved = MonsterManager.IsMonsterCanEvolve(mmd.MonsterId);
                    if (!isEvolved)
                    {
                        int dropInfo = masterDataManager.Instance.recommendMM[0].MaterialDropStageId;
                        if (dropInfo > 0)
                        {
                            needShow = true;
                            RecommendMMButtonObj.SetActive(true);
                            NeedRecommendMonster = true;
                            MonsterManager.SetMonsterIconTexture(mmd.MonsterId, RecommendMMIcon);
                            MonsterManager.SetEvolutionMaterialIconTexture(mmd.MaterialId, RecommendMMMaterial);
                        }
                    }
                }
            }
        }
        if (!needShow)
        {
            RecommendMMButtonObj.SetActive(false);
        }
    }

    public void RecommendMMButton()
    {
        // Marks the button tapped, then jumps to the material's drop stage when one is set.
        RecommendMMButtonObj.SetActive(false);
        NeedRecommendMonster = false;
        RecommendMonsterTapped = true;

        //対象がなければ表示されないはずだが念のため確認
        if (masterDataManager.Instance.recommendMM.Count == 0)
        {
            return;
        }
        int target = masterDataManager.Instance.recommendMM[0].UserMonsterId;
        if (target > 0)
        {
            userMonsterData umd = masterDataManager.Instance.userMonster.getMonsterData(target);
            if (umd != null)
            {
                monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData(umd.MonsterId);
                int mmid = mmd.MaterialId;
                int dropInfo = masterDataManager.Instance.recommendMM[0].MaterialDropStageId;
                if (dropInfo > 0)
                {
                    this.m_map.JumpToLevel(dropInfo, false, false, false, false, -1);
                }
            }
        }
    }

    //myモンスターミッション
    private void SetMyMonsterMissionBtn()
    {
        //無効なら終了
        if (MyMonsterMissionBtn == null)
        {
            Debug.LogError("ScreenWorldMap MyMonsterMissionBtn is NULL");
            return;
        }
        // Hidden first. Shown only when a notification, its mission and the selected user monster
        // all exist; otherwise a warning is logged.
        MyMonsterMissionBtn.SetActive(false);

        //マイモンの報酬チェック
        if (masterDataManager.Instance.missionData.myMonsterMissionBtn != null)
        {
            MissionNotification mn = masterDataManager.Instance.missionData.myMonsterMissionBtn;
            MissionListData mld = masterDataManager.Instance.missionData.GetMissionListDataByMissionID(mn.missionId, mn.eventType);
            if (mld != null)
            {
                userMonsterData umd = masterDataManager.Instance.userMonster.getMonsterData(mld.selectionId);
                if (umd != null && MyMonsterMissionBtnMonsterTexture != null)
                {
                    List<MissionPrizeData> prize = null;
                    prize = mld.missionPrizeList;

                    //有効なアイテムがある場合
                    foreach (MissionPrizeData mpd in prize)
                    {
                        if (mpd.selectData == null)
                        {
                            continue;
                        }
                        else if (mpd.selectData.noticeViewType == 1)
                        {
                            if (MyMonsterMissionTopLabel != null)
                            {
                                MyMonsterMissionTopLabel.gameObject.SetActive(true);
                            }

                            if (MyMonsterMissionBottomLabel != null)
                            {
                                MyMonsterMissionBottomLabel.text = UIManager.LocalizeKey("WORLD_MYMISSION_TEXT_2");
                            }
                        }
                        else if (mpd.selectData.noticeViewType == 2)
                        {
                            if (MyMonsterMissionTopLabel != null)
                            {
                                MyMonsterMissionTopLabel.gameObject.SetActive(false);
                            }

                            if (MyMonsterMissionBottomLabel != null)
                            {
                                MyMonsterMissionBottomLabel.text = UIManager.LocalizeKey("WORLD_MYMISSION_TEXT_3");
                            }
                        }
                    }

                    //マイモンスターを表示する
                    MyMonsterMissionBtn.SetActive(true);
                    MonsterManager.SetMonsterIconTexture(umd.MonsterId, MyMonsterMissionBtnMonsterTexture);
                }
                else
                {
                    Debug.LogWarning(string.Format("マイモンスターミッションに指定されたusermonsterIdがみつからない usermonsterId:{0}", mld.selectionId));
                }
            }
            else
            {
                Debug.LogWarning(string.Format("マイモンスターボタンを出すためのミッションが見つからない  missionId:{0} eventType:{1}", mn.missionId, mn.eventType));
            }
        }
    }

    //自分のモンスターのミッションボタンを押したときのコールバック
    public void OnTapMyMonsterMissionBtn()
    {
        // Needs a completed API step and no tutorial.
        if (TutorialManager.Instance.IsTutorial || !IsApiFinish)
        {
            return;
        }
        OpenMyMonsterMission();
    }

    //自分のモンスターのミッションを実行
    private void OpenMyMonsterMission()
    {
        // Opens the challenge popup for the same mission that SetMyMonsterMissionBtn displayed.
        if (masterDataManager.Instance.missionData.myMonsterMissionBtn != null)
        {
            MissionNotification mn = masterDataManager.Instance.missionData.myMonsterMissionBtn;
            MissionListData mld = masterDataManager.Instance.missionData.GetMissionListDataByMissionID(mn.missionId, mn.eventType);
            if (mld != null)
            {
                var data = new Dictionary<string, object>();
                data.Add("MissionId", mld.missionId);
                data.Add("EventType", mld.eventType);
                data.Add("FromMyMonsterMissionBtn", true);
                UIManager.ShowModal("PopupMissionChallenge", data);
            }
        }
    }

    #endregion

    private void DequePopup()
    {
        // Advances the queue with WaitLock as its hold test. Every queued popup's close callback
        // calls this.
        if (PopupQueueManager.Instance != null)
        {
            PopupQueueManager.Instance.DequePopup(WaitLock);
        }
    }

    private bool WaitLock()
    {
        // True while the map is missing, the mana-well tutorial hand is showing, or a tutorial
        // overlay board is active.
        bool isMapMissing = m_map == null;
        bool isManaWellTutorial = IsManaWellTutorial();
        bool isBoardActive = false;
        GameObject overlay = UIManager.Internal.GetOverlay("TutorialOverlay", false);
        TutorialOverlayManager overlayManager = null;
        if (overlay != null)
        {
            overlayManager = overlay.GetComponent<TutorialOverlayManager>();
            if (overlayManager != null)
            {
                isBoardActive = overlayManager.IsAnyBoardsActive();
            }
        }
        return isMapMissing || isManaWellTutorial || isBoardActive;
    }

    public bool reEnableForceTransit()
    {
        // Re-arms the transit only when it was enabled before, and reports whether it did.
        if (isEnableForceTransit)
        {
            doneForceTransit = false;
            return true;
        }
        return false;
    }

    private IEnumerator SetupPopupQueue()
    {
        // Waits for the map before registering the world dequeue test.
        while (m_map == null)
        {
            yield return new WaitForEndOfFrame();
        }

        PopupQueueManager.Instance.setDequeWorldPopup(WaitLock);

        // In the tutorial, any active force transit is cancelled and nothing is queued;
        // m_isSetupPopupQueueFinish stays false.
        if (TutorialManager.Instance.IsTutorial)
        {
            if (Singleton<FirstExecManager>.Instance.isForceTransitActive())
            {
                Debug.LogWarning("SetupPopupQueue: ForceTransitActive but IsTutorialExists is true");
                Singleton<FirstExecManager>.Instance.cancelForceTransit(true);
            }
            yield break;
        }

        // A force transit that runs or holds ends setup here, so nothing else is queued and the
        // finish flag stays false.
        isEnableForceTransit = true;
        if (!doneForceTransit && _forceTransit())
        {
            yield break;
        }

        // A new "no effect" information item sets m_skipPop, which suppresses several popups
        // queued below. This check is skipped on the tutorial island.
        int[] _infoList = masterDataManager.Instance.ForceNoEffectInfoIdList;
        if (!TutorialManager.Instance.IsTutorialIsland)
        {
            foreach (int _infoId in _infoList)
            {
                informationListItem _item = masterDataManager.Instance.userEtcData.GetInformation(_infoId);
                if (_item != null && _item.IsNew)
                {
                    m_skipPop = true;
                }
            }
        }

        if (masterDataManager.Instance.RepaymentStatus > 0)
        {
            PopupQueueManager.Instance.AddToQueue(ShowRepaymentPopup);
        }

        if (masterDataManager.Instance.IsWorldMapForcePopup())
        {
            PopupQueueManager.Instance.AddToQueue(ShowVipCardMerchantPopup);
        }

        if (!m_skipPop && IsEvolutionPieceTutorial())
        {
            PopupQueueManager.Instance.AddToQueue(EvolePieceTutorial);
        }

        if (!m_skipPop && IsSoulPieceTutorial())
        {
            PopupQueueManager.Instance.AddToQueue(SoulPieceTutorial);
        }

        if (IsNewInformation() && !TutorialManager.Instance.IsSkipPop && masterDataManager.Instance.needWorldPopInformation)
        {
            PopupQueueManager.Instance.AddToQueue(OpenInformation);
        }

        if (IsSecretShop())
        {
            PopupQueueManager.Instance.AddToQueue(CheckForSecretShop);
        }

        if (IsSolridorGachaCrystalCampaignResume())
        {
            PopupQueueManager.Instance.AddToQueue(ShowSolridorCrystalCampaignResume);
        }

        // At most one secret shop is queued, chosen in the order gacha, crystal, crystal campaign.
        if (IsSecretGachaShop() || IsSecretCrystalShop() || IsSecretCrystalCampaignShop())
        {
            if (IsSecretGachaShop())
            {
                PopupQueueManager.Instance.AddToQueue(ShowSecretGachaShop);
            }
            else if (IsSecretCrystalShop())
            {
                PopupQueueManager.Instance.AddToQueue(ShowSecretCrystalShop);
            }
            else if (IsSecretCrystalCampaignShop())
            {
                PopupQueueManager.Instance.AddToQueue(ShowSecretCrystalCampaignShop);
            }
        }

        if (IsGachaResume())
        {
            PopupQueueManager.Instance.AddToQueue(ShowGachaResume);
        }

        if (!m_skipPop && IsChampionshipFirstTutorial())
        {
            PopupQueueManager.Instance.AddToQueue(ShowChampionshipTutorial);
        }

        if (!m_skipPop && IsFriendInvitePopup())
        {
            PopupQueueManager.Instance.AddToQueue(ShowFriendInvitePop);
        }

        if (masterDataManager.Instance.missionData != null)
        {
            masterDataManager.Instance.missionData.FilteringMissionNewNotificationList();
        }

        if (IsSecretCrystalMonthlyShop())
        {
            PopupQueueManager.Instance.AddToQueue(ShowSecretCrystalMonthlyShop);
        }

        if (IsMyMonsterMission())
        {
            PopupQueueManager.Instance.AddToQueue(OpenMyMonsterMissionWebView);
        }

        // Mission notices run as a map event, and the mirage and underground checks follow inside
        // its callback. Without notices, those checks run here at once.
        if (IsMissionPopup())
        {
            MapEventCheckMissions missionEvent = m_map.CreateCheckMissionEvent(() =>
            {
                ShowMissonAlert();
                CheckForMirageAndUnderground();
            });
            TargetMissionManager.Instance.SetMissionMapEvent(missionEvent);
        }
        else
        {
            CheckForMirageAndUnderground();
        }

        m_isSetupPopupQueueFinish = true;
    }

    private void CheckForMirageAndUnderground()
    {
        // The mirage list is queued when a forced single event is valid. Underground then takes
        // priority over the guild notice and the brother hint.
        if (IsMiragePopup())
        {
            PopupQueueManager.Instance.AddToQueue(OpenMirageStageList);
        }

        if (IsUnderGroundPop)
        {
            PopupQueueManager.Instance.AddToQueue(OpenUndergroundModal);
        }
        else if (masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.MAIN_UI))
        {
            GuildManager guildManager = Singleton<GuildManager>.Instance;
            // A notice that can show is queued as a second TryShowGuildNotice call whose close
            // advances the queue. Otherwise a pending guild hint may be queued when m_skipPop is
            // off.
            if (guildManager.TryShowGuildNotice(true, null))
            {
                guildManager.SetForceOpenGuildHint(false);
                PopupQueueManager.Instance.AddToQueue(() =>
                {
                    Singleton<GuildManager>.Instance.TryShowGuildNotice(false, x =>
                    {
                        DequePopup();
                    });
                });
            }
            else if (!m_skipPop && guildManager.IsForceOpenGuildHintInWorldMap)
            {
                guildManager.SetForceOpenGuildHint(false);
                PopupQueueManager.Instance.AddToQueue(ShowBrotherHint);
            }
        }
    }

    public bool IsEnableShowMissionAlert()
    {
        // False until the queue is set up, while the map is not FREE, or while a modal is open.
        if (!m_isSetupPopupQueueFinish || m_mapState != WorldMap.MapState.FREE || UIManager.GetModalCount() > 0)
        {
            return false;
        }
        return true;
    }

    public bool ReShowMissionAlert()
    {
        // Shows the mission notice only when IsEnableShowMissionAlert allows it, and reports
        // whether it did.
        if (!IsEnableShowMissionAlert())
        {
            return false;
        }
        ShowMissonAlert();
        return true;
    }

    public static bool checkForceTransitCancels()
    {
        // Cancels the pending transit when its feature is unavailable: multiplayer for MULTIJOIN,
        // guild switches for brother apply and push multi-call. Returns true when it cancels.
        FirstExecManager firstExec = Singleton<FirstExecManager>.Instance;
        ForceTransitSchemeData.TransitType transitType = firstExec.forceTransitSchemeData.GetTransitType;
        if (transitType == ForceTransitSchemeData.TransitType.MULTIJOIN)
        {
            if (MultiplayerSystem.Instance.IsUnavailable())
            {
                firstExec.cancelForceTransit(true);
                return true;
            }
        }
        else if (transitType == ForceTransitSchemeData.TransitType.BROTHERAPPLY)
        {
            if (!masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.BROTHER_APPLY))
            {
                firstExec.cancelForceTransit(true);
                return true;
            }
        }
        else if (transitType == ForceTransitSchemeData.TransitType.PUSHMULTICALL
            && !masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.PUSH_MULTI_CALL))
        {
            firstExec.cancelForceTransit(true);
            return true;
        }
        return false;
    }

    public static bool checkForceTransitHolds()
    {
        // A push multi-call marked IsHold is kept waiting without being cancelled.
        FirstExecManager firstExec = Singleton<FirstExecManager>.Instance;
        ForceTransitSchemeData.TransitType transitType = firstExec.forceTransitSchemeData.GetTransitType;
        if (transitType == ForceTransitSchemeData.TransitType.PUSHMULTICALL && firstExec.forceTransitSchemeData.IsHold)
        {
            return true;
        }
        return false;
    }

    private bool _forceTransit()
    {
        FirstExecManager firstExec = Singleton<FirstExecManager>.Instance;
        // Returns true when a transit was started or is held, false when none is active, it was
        // cancelled, or the route check failed.
        if (!firstExec.isForceTransitActive())
        {
            return false;
        }

        ForceTransitSchemeData.TransitType transitType = firstExec.forceTransitSchemeData.GetTransitType;

        if (checkForceTransitCancels())
        {
            doneForceTransit = true;
            return false;
        }

        if (checkForceTransitHolds())
        {
            return true;
        }

        // Marked done before the route check, so a failing route is not retried every frame.
        doneForceTransit = true;

        if (!firstExec.forceTransitSchemeData.transitedRoute("ScreenWorldMap"))
        {
            return false;
        }

        if (transitType == ForceTransitSchemeData.TransitType.MULTIJOIN || transitType == ForceTransitSchemeData.TransitType.PUSHMULTICALL)
        {
            // When the player is the host, the last hosted stage is reopened: map type 2 goes to
            // the tower screen after any transition, a LEVEL object is touched, and anything else
            // opens as a world event. A failure cancels the transit.
            if (firstExec.forceTransitSchemeData.isHostEqualSelf())
            {
                int stageId = firstExec.GetLastHostedStageId();
                if (stageId > 0)
                {
                    if (WorldQuestData.getMapTypeFromStage(stageId) == 2)
                    {
                        this.StartCoroutine(WaitTransitionAndChangeScreen("ScreenTowerMap"));
                    }
                    else
                    {
                        WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
                        MapObject mapObject = worldMap.GetMapObjectFromStageId(stageId);
                        if (mapObject != null && mapObject.GetType() == MapObject.MapObjectType.LEVEL)
                        {
                            mapObject.ForceTouch();
                        }
                        else
                        {
                            QuestManager.Instance.DungeonID = stageId;
                            if (!QuestManager.Instance.OpenWorldEvent(stageId, true, false))
                            {
                                firstExec.cancelForceTransit(true);
                            }
                        }
                    }
                }
                else
                {
                    firstExec.cancelForceTransit(true);
                    return false;
                }
            }
            else
            {
                // A guest gets the SNS join popup with the host's code. Other transit types open
                // the brother apply list; both cancel the transit afterwards.
                firstExec.closePopupForJoin();
                var param = new Dictionary<string, object>();
                param.Add("HostUserCode", firstExec.forceTransitSchemeData.HostUserCode);
                param.Add("RoomType", MultiplayerLobbySystem.ROOM_TYPE.SNS);
                UIManager.ShowModal("PopupMultiplayerJoin", param);
                firstExec.cancelForceTransit(true);
            }
        }
        else
        {
            firstExec.closePopupForJoin();
            UIManager.ShowModal("PopupBrotherApplyList");
            firstExec.cancelForceTransit(true);
        }
        return true;
    }

    private IEnumerator WaitTransitionAndChangeScreen(string scrName)
    {
        // Waits for the current transition to end. The tower screen first calls its entry API and
        // cancels the transit if that fails.
        while (UIManager.IsInTransition())
        {
            yield return new WaitForEndOfFrame();
        }

        if (scrName == "ScreenTowerMap")
        {
            TowerMapDataManager.Instance.APIToEnterTowerMap(() =>
            {
                UIManager.ChangeScreen(scrName, null, "FadeImage");
            }, () =>
            {
                Singleton<FirstExecManager>.Instance.cancelForceTransit(true);
            });
        }
        else
        {
            UIManager.ChangeScreen(scrName, null, "FadeImage");
        }
    }

    private bool IsEvolutionPieceTutorial()
    {
        // True when any stone count is positive and the sub-tutorial is not done; an empty list
        // gives false.
        bool isDone = DataAgent.Instance.SubTutorialFlag[DataAgent.SubStep.EvolutionPiece];
        foreach (userStoneData stone in masterDataManager.Instance.userMonster.stoneDataList)
        {
            if (stone.StoneCount > 0)
            {
                return !isDone;
            }
        }
        return false;
    }

    private bool IsSoulPieceTutorial()
    {
        // Uses the same rule as IsEvolutionPieceTutorial, applied to seed counts.
        bool isDone = DataAgent.Instance.SubTutorialFlag[DataAgent.SubStep.SoulPiece];
        List<userSeedData> seedList = masterDataManager.Instance.userMonster.GetSeedDataList();
        foreach (userSeedData seed in seedList)
        {
            if (seed.SeedCount > 0)
            {
                return !isDone;
            }
        }
        return false;
    }

    private bool IsMyMonsterMission()
    {
        // Needs a my-monster, path 0 progress exactly 4, and the sub-tutorial not done.
        bool hasMyMonster = MonsterManager.getMyMonsterUserData() != null;
        bool isTargetProgress = false;
        bool isDone = DataAgent.Instance.SubTutorialFlag[DataAgent.SubStep.MyMonsterMission];
        MapPath path = m_map.GetPathByNumber(0);
        if (path != null)
        {
            int progress = path.GetProgress();
            isTargetProgress = progress == 4;
        }
        return hasMyMonster && isTargetProgress && !isDone;
    }

    private bool IsNewInformation()
    {
        return GetNewInformationCount() > 0;
    }

    private bool IsForceAlert()
    {
        // Adds one to the count when the anniversary info is pending and records that in
        // m_AnniversaryForce.
        m_AnniversaryForce = false;
        ForceInfoCount = masterDataManager.Instance.ForceInformationCount;
        if (TutorialManager.Instance.CheckAnniversaryInfo)
        {
            m_AnniversaryForce = true;
            ForceInfoCount++;
        }
        return ForceInfoCount > 0;
    }

    private bool IsForceAlertPriority()
    {
        ForceInfoCount = masterDataManager.Instance.ForceInformationPriorityCount;
        return ForceInfoCount > 0;
    }

    private bool IsLoginBonus()
    {
        return masterDataManager.Instance.loginBonus > 0;
    }

    private bool IsSecretShop()
    {
        // Each secret shop check needs its info object and a non-empty item list; the monthly one
        // also needs remaining time.
        return masterDataManager.Instance.secretMerchantInfo != null
            && masterDataManager.Instance.secretMerchantInfo.ItemList != null
            && masterDataManager.Instance.secretMerchantInfo.ItemList.Count > 0;
    }

    private bool IsSolridorGachaCrystalCampaignResume()
    {
        return masterDataManager.Instance.secretCrystalSolridorMerchantResumeInfo != null
            && masterDataManager.Instance.secretCrystalSolridorMerchantResumeInfo.ItemList != null
            && masterDataManager.Instance.secretCrystalSolridorMerchantResumeInfo.ItemList.Count > 0;
    }

    private bool IsSecretCrystalShop()
    {
        return masterDataManager.Instance.secretCrystalMerchantInfo != null
            && masterDataManager.Instance.secretCrystalMerchantInfo.ItemList != null
            && masterDataManager.Instance.secretCrystalMerchantInfo.ItemList.Count > 0;
    }

    private bool IsSecretCrystalCampaignShop()
    {
        return masterDataManager.Instance.secretCrystalCampaignMerchantInfo != null
            && masterDataManager.Instance.secretCrystalCampaignMerchantInfo.ItemList != null
            && masterDataManager.Instance.secretCrystalCampaignMerchantInfo.ItemList.Count > 0;
    }

    private bool IsSecretCrystalMonthlyShop()
    {
        return masterDataManager.Instance.secretCrystalMerchantMonthlyInfo != null
            && masterDataManager.Instance.secretCrystalMerchantMonthlyInfo.ItemList != null
            && masterDataManager.Instance.secretCrystalMerchantMonthlyInfo.ItemList.Count > 0
            && masterDataManager.Instance.secretCrystalMerchantMonthlyInfo.RemainingSecond > 0;
    }

    private bool IsSecretGachaShop()
    {
        return masterDataManager.Instance.secretGachaMerchantInfo != null
            && masterDataManager.Instance.secretGachaMerchantInfo.ItemList != null
            && masterDataManager.Instance.secretGachaMerchantInfo.ItemList.Count > 0;
    }

    private bool IsGachaResume()
    {
        // True when saved gacha result and theme entries exist in the local data file.
        return LocalQuestMgr.isExistOtherDataFile()
            && LocalQuestMgr.Load_OtherFileData("GachaResult") != null
            && LocalQuestMgr.Load_OtherFileData("GachaThemeId") != null;
    }

    private bool IsFriendInvitePopup()
    {
        // Blocked while the mana-well progress step (progress 6) is active.
        if (!masterDataManager.Instance.isFriendInviteAvailable())
        {
            return false;
        }
        if (IsProgressManawellTutorial())
        {
            return false;
        }
        return TutorialManager.NeedOpenFriendinviteWorldMap;
    }

    private bool IsMiragePopup()
    {
        // True when the forced single event is still present and valid in the event table.
        WorldSingleEventInfo forceEvent = masterDataManager.Instance.worldQuestData.forcePopupWorldSingleEvent;
        if (forceEvent != null
            && masterDataManager.Instance.worldQuestData.worldSingleEventInfo.ContainsKey(forceEvent.WorldSingleEventId)
            && masterDataManager.Instance.worldQuestData.worldSingleEventInfo[forceEvent.WorldSingleEventId].IsValid)
        {
            return true;
        }
        return false;
    }

    private void OpenMirageStageList()
    {
        // Re-checks validity, then clears the forced event so it opens only once. Every path ends
        // in DequePopup, either at once or when the modal closes.
        if (!IsMiragePopup())
        {
            DequePopup();
            return;
        }

        WorldSingleEventInfo forceEvent = masterDataManager.Instance.worldQuestData.forcePopupWorldSingleEvent;
        masterDataManager.Instance.worldQuestData.forcePopupWorldSingleEvent = null;

        WorldSingleEventInfo eventInfo = null;
        if (masterDataManager.Instance.worldQuestData.worldSingleEventInfo.ContainsKey(forceEvent.WorldSingleEventId))
        {
            eventInfo = masterDataManager.Instance.worldQuestData.worldSingleEventInfo[forceEvent.WorldSingleEventId];
        }

        if (eventInfo != null)
        {
            MapObject mapObject = null;
            if (m_map != null)
            {
                mapObject = m_map.GetAdventMapObject(eventInfo.WorldPositionId);
            }

            var param = new Dictionary<string, object>();
            param.Add("EventInfo", eventInfo);
            param.Add("MapObject", mapObject);
            UIManager.ShowModal("PopupMirageLayerList", param, x =>
            {
                DebugEx.LogLime("PopupMirageLayerList->DequePopup()");
                DequePopup();
            });
        }
        else
        {
            DequePopup();
        }
    }

    private bool IsUnderGroundPop
    {
        get
        {
            // True at once when any gate's stage matches the stored first-clear stage. Otherwise
            // it needs the tutorial step pending, at least one gate reached, every gate new, and
            // the player's level at least the RequiredRank of the last gate enumerated.
            int firstClearStageId = ElestPrefs.GetInt("FIRST_CLEAR_STAGE_ID");
            bool isAllNew = true;
            int requiredRank = 100;
            bool isReached = false;
            Dictionary<int, UndergroundGateInfo> gateDic = masterDataManager.Instance.worldQuestData.UndergroundGateDic;
            foreach (KeyValuePair<int, UndergroundGateInfo> pair in gateDic)
            {
                if (pair.Value.StageId == firstClearStageId)
                {
                    return true;
                }
                if (!pair.Value.IsNew)
                {
                    isAllNew = false;
                }
                requiredRank = pair.Value.RequiredRank;
                if (m_map != null && !isReached)
                {
                    MapObject gateObject = m_map.GetAdventMapObject(pair.Key);
                    if (gateObject.GetPathObject().GetProgress() >= gateObject.GetUnlockProgress())
                    {
                        isReached = true;
                    }
                }
            }

            bool needTutorial = !AdditionalTutorialManager.Instance.IsFlgOn(AdditionalTutorialManager.TUTORIAL_STEP.UndergroundOpen);
            if (needTutorial && isReached && isAllNew && masterDataManager.Instance.userDataInfo.Lv >= requiredRank)
            {
                return true;
            }
            return false;
        }
    }

    private void OpenUndergroundModal()
    {
        int firstClearStageId = ElestPrefs.GetInt("FIRST_CLEAR_STAGE_ID");
        int targetPositionId = 0;
        bool isAllNew = true;
        int requiredRank = 100;
        bool isReached = false;
        Dictionary<int, UndergroundGateInfo> gateDic = masterDataManager.Instance.worldQuestData.UndergroundGateDic;
        foreach (KeyValuePair<int, UndergroundGateInfo> pair in gateDic)
        {
            // Here only a positive first-clear stage picks the target gate.
            if (firstClearStageId > 0 && pair.Value.StageId == firstClearStageId)
            {
                targetPositionId = pair.Key;
            }
            if (!pair.Value.IsNew)
            {
                isAllNew = false;
            }
            requiredRank = pair.Value.RequiredRank;
            if (m_map != null && !isReached)
            {
                MapObject gateObject = m_map.GetAdventMapObject(pair.Key);
                if (gateObject.GetPathObject().GetProgress() >= gateObject.GetUnlockProgress())
                {
                    isReached = true;
                }
            }
        }

        bool needTutorial = !AdditionalTutorialManager.Instance.IsFlgOn(AdditionalTutorialManager.TUTORIAL_STEP.UndergroundOpen);
        // When the tutorial conditions hold, the slide help opens. Its close saves the step and
        // runs this method again, which then skips the help and touches the target gate.
        if (needTutorial && isReached && isAllNew && masterDataManager.Instance.userDataInfo.Lv >= requiredRank)
        {
            var param = new Dictionary<string, object>();
            param.Add("ParamList", AdditionalWorldUtil.OpenSubTutoParam);
            UIManager.ShowModal("PopupSlideHelp", param, x =>
            {
                AdditionalTutorialManager.Instance.SaveAndRequestTutorialStep(AdditionalTutorialManager.TUTORIAL_STEP.UndergroundOpen);
                OpenUndergroundModal();
            });
            return;
        }

        if (targetPositionId <= 0)
        {
            DequePopup();
            return;
        }

        MapObject target = m_map.GetAdventMapObject(targetPositionId);
        if (target == null)
        {
            DequePopup();
            return;
        }

        target.ForceTouch();
        DequePopup();
    }

    private bool IsMissionPopup()
    {
        // Blocked during the mana-well progress step. Otherwise true when notices exist and are
        // not abridged.
        if (IsProgressManawellTutorial())
        {
            return false;
        }

        if (masterDataManager.Instance.missionData.showNotificationDataListCount() > 0 && !TargetMissionManager.Instance.IsMissionAppearAbridgement())
        {
            return true;
        }
        return false;
    }

    private bool IsChampionshipFirstTutorial()
    {
        // Pending only when championship is reachable and its first tutorial flag is off.
        if (Singleton<ChampionshipDataManager>.Instance.CommonInfo.CanGoToChampionship)
        {
            return !AdditionalTutorialManager.Instance.IsFlgOn(AdditionalTutorialManager.TUTORIAL_STEP.ChampionshipFirstTutorial);
        }
        return false;
    }

    private void EvolePieceTutorial()
    {
        // Shows the shard tutorial, saves the step, and advances the queue when it closes.
        DataAgent.Instance.ShowAndSaveSubTutorial(DataAgent.SubStep.EvolutionPiece, "TUTORIAL_EVOLUTION_SHARD", "tutorial_evolve_peace", () =>
        {
            DequePopup();
        });
    }

    private void SoulPieceTutorial()
    {
        DataAgent.Instance.ShowAndSaveSubTutorial(DataAgent.SubStep.SoulPiece, "TUTORIAL_SOUL_SEED", "tutorial_soul_seed", () =>
        {
            DequePopup();
        });
    }

    private void OpenMyMonsterMissionWebView()
    {
        // Saves the step before opening the web view. Closing it refreshes the mission list
        // through the API, and both API callbacks advance the queue.
        if (MonsterManager.getMyMonsterUserData() != null)
        {
            DataAgent.Instance.SaveSubTutorialStep(DataAgent.SubStep.MyMonsterMission);

            var param = new Dictionary<string, object>();
            param["url"] = APIAgent.Instance.GetUrlForMyMonsterMission_Tutorial();
            param["title"] = UIManager.LocalizeKey("MY_MONSTER_WEB_TITLE");
            Action<Dictionary<string, object>> onClose = cbdict =>
            {
                FlashMissionListData();
            };
            UIManager.ShowModal("PopupWebMyMonsterMission", param, onClose);
        }
        else
        {
            DequePopup();
        }
    }

    private void FlashMissionListData()
    {
        APIAgent.Instance.Access(APIAccessId.ID.MISSION_LIST_AND_RESULT, this, "FlashMissionSuccess", "FlashMissionEroor");
    }

    /// <summary>
    /// Rebuilds mission counts only while the screen's widgets still exist, then advances the
    /// queue.
    /// </summary>
    public void FlashMissionSuccess()
    {
        if (NewMissionDisplay != null)
        {
            ToggleMissionCount();
        }
        DequePopup();
    }

    public void FlashMissionEroor()
    {
        DequePopup();
    }

    private void ShowPvPTutorial()
    {
        // Saves the PVP web-view step, then opens the arena tutorial page; closing it advances the
        // queue.
        DataAgent.Instance.SaveSubTutorialStep(DataAgent.SubStep.PVPTutoWebView);

        var param = new Dictionary<string, object>();
        param.Add("title", UIManager.LocalizeKey("PVP_BATTLE_OPTION_TITLE"));
        param.Add("url", APIAgent.Instance.GetUrlForArena_FirstTutorial());
        Action<Dictionary<string, object>> onClose = cbdict =>
        {
            DequePopup();
        };
        UIManager.ShowModal("ModalWebWindow", param, onClose);
    }

    private void ShowChampionshipTutorial()
    {
        // Saves both tutorial steps before opening the championship help page.
        AdditionalTutorialManager.Instance.SaveAndRequestTutorialStep(AdditionalTutorialManager.TUTORIAL_STEP.ChampionshipFirstTutorial);
        DataAgent.Instance.SaveSubTutorialStep(DataAgent.SubStep.PVPTutoWebView);

        var param = new Dictionary<string, object>();
        param.Add("title", UIManager.LocalizeKey("CHAMPIONSHIP_HELP_TITLE"));
        param.Add("url", APIAgent.Instance.GetUrl(APIAgent.URL.URL_CHAMPIONSHIP_INFO) + "1");
        Action<Dictionary<string, object>> onClose = cbdict =>
        {
            DequePopup();
        };
        UIManager.ShowModal("ModalWebWindow", param, onClose);
    }

    private void ShowFriendInvitePop()
    {
        // Clears the request flag first, so the invite popup is queued only once.
        TutorialManager.NeedOpenFriendinviteWorldMap = false;
        Action<Dictionary<string, object>> onClose = cbdict =>
        {
            DequePopup();
        };
        UIManager.ShowModal("PopupInvite", null, onClose);
    }

    private void OpenInformation()
    {
        // Priority notices were already shown during loading, so the queue just advances here.
        if (IsForceAlertPriority())
        {
            DequePopup();
            DebugEx.LogLime("OpenInformation deque");
            return;
        }

        if (IsForceAlert())
        {
            bool isShown = false;
            // The anniversary info replaces every other forced notice and advances the queue when
            // closed.
            if (m_AnniversaryForce)
            {
                TutorialManager.Instance.OpenAnniversaryInfo(() =>
                {
                    DequePopup();
                });
                return;
            }

            if (!isShown)
            {
                isShown = ShowTargetPop();
            }

            if (!m_skipPop && !isShown)
            {
                int targetInfoId = 0;
                // Shows the first forced ID that is still new, and zeroes its entry so it is not
                // shown again. Opening it clears its new flag, resets the unconfirmed count and
                // updates the icon.
                for (int i = 0; i < ForceInfo.Count; i++)
                {
                    int infoIndex = masterDataManager.Instance.userEtcData.GetInformationIndex(ForceInfo[i]);
                    if (ForceInfo[i] > 0 && infoIndex >= 0 && masterDataManager.Instance.userEtcData.informationListItems[infoIndex].IsNew)
                    {
                        targetInfoId = ForceInfo[i];
                        ForceInfo[i] = 0;
                        break;
                    }
                }

                for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++)
                {
                    if (masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == targetInfoId
                        && masterDataManager.Instance.userEtcData.informationListItems[i].IsNew)
                    {
                        var param = new Dictionary<string, object>();
                        param.Add("index", i);
                        param.Add("isForceOpend", true);
                        Action<Dictionary<string, object>> nextModal = dict =>
                        {
                            DequePopup();
                        };
                        param.Add("NextModal", nextModal);
                        UIManager.ShowModal("PopupNewsInfo", param);
                        isShown = true;

                        if (masterDataManager.Instance.userEtcData.informationListItems[i].IsNew)
                        {
                            masterDataManager.Instance.userEtcData.informationListItems[i].IsNew = false;
                            masterDataManager.Instance.userEtcData.ResetUnConfirmCnt();
                            ToogleInfoCount();
                        }
                        break;
                    }
                }
            }

            if (!isShown)
            {
                DequePopup();
            }
            return;
        }

        // The login bonus comes next, and the full news list only after that.
        if (IsLoginBonus())
        {
            ShowLoginBonus();
            return;
        }

        // The news list is throttled by the configured delay, 43200 seconds by default, measured
        // with Time.time. For example, last opened at 100 with now at 20000 gives 19900 elapsed,
        // under the delay, so it is skipped. The first open is never throttled.
        ConstantNumberTable.ConstantNumberData delayData = MasterDataAssets.GetConstantNumber("INFO_LIST_DELAY_TIME");
        int delayTime = 43200;
        if (delayData != null)
        {
            delayTime = delayData.Value;
        }

        if (masterDataManager.Instance.m_openNewsListTime > 0f
            && (int)(Time.time - masterDataManager.Instance.m_openNewsListTime) < delayTime)
        {
            DequePopup();
            return;
        }

        masterDataManager.Instance.m_openNewsListTime = Time.time;

        var data = new Dictionary<string, object>();
        Action<Dictionary<string, object>> onNext = dict =>
        {
            DequePopup();
        };
        data.Add("NextModal", onNext);
        UIManager.ShowModal("PopupNewsList", data);
    }

    private bool ShowTargetPop()
    {
        // The tutorial island shows no target notice.
        if (TutorialManager.Instance.IsTutorialIsland)
        {
            return false;
        }

        int[] infoIdList = masterDataManager.Instance.ForceNoEffectInfoIdList;
        // Shows only the first new item in the "no effect" list.
        foreach (int infoId in infoIdList)
        {
            informationListItem infoItem = masterDataManager.Instance.userEtcData.GetInformation(infoId);
            if (infoItem != null && infoItem.IsNew)
            {
                var param = new Dictionary<string, object>();
                param.Add("infoItem", infoItem);
                param.Add("isForceOpend", true);
                Action<Dictionary<string, object>> nextModal = dict =>
                {
                    DequePopup();
                };
                param.Add("NextModal", nextModal);
                UIManager.ShowModal("PopupNewsInfo", param);
                return true;
            }
        }
        return false;
    }

    private IEnumerator OpenForceInformationPriority()
    {
        bool _isTutorial = TutorialManager.Instance.IsTutorialIsland;
        List<int> forceIndexList = new List<int>();

        // Collects the indexes of positive, existing, priority notices. The CM70 notice is kept
        // only while a free anniversary gacha exists, and all others must be new.
        for (int i = 0; i < ForceInfo.Count; i++)
        {
            if (ForceInfo[i] <= 0)
            {
                continue;
            }

            int index = masterDataManager.Instance.userEtcData.GetInformationIndex(ForceInfo[i]);
            if (index < 0)
            {
                continue;
            }

            informationListItem _infoItem = masterDataManager.Instance.userEtcData.informationListItems[index];
            if (_infoItem.Priority <= 0)
            {
                continue;
            }

            if (_infoItem.InformationId == masterDataManager.Instance.cm70GachaInfoId)
            {
                if (masterDataManager.Instance.gachaData.GetDefaultIndexFree(GachaData.GachaCategory.AnniversaryFree) < 0)
                {
                    continue;
                }
            }
            else if (!_infoItem.IsNew)
            {
                continue;
            }

            if (!_isTutorial
                && masterDataManager.Instance.ForceNoEffectInfoIdList.Length > 0
                && Array.IndexOf(masterDataManager.Instance.ForceNoEffectInfoIdList, _infoItem.InformationId) >= 0)
            {
                m_skipPop = true;
            }

            // A display-once notice is skipped when WasOpenedOneTimeList.Add reports its ID was
            // already recorded.
            if (_infoItem.IsSetting(informationListItem.InfoSettings.IS_DISPLAY_ONLY_ONCE)
                && !masterDataManager.Instance.WasOpenedOneTimeList.Add(_infoItem.InformationId))
            {
                continue;
            }

            forceIndexList.Add(index);
            // Zeroing the shared entry keeps OpenInformation from showing it again. Category 12
            // ends the collection after it is added.
            ForceInfo[i] = 0;

            if (_infoItem.CategoryType == 12)
            {
                break;
            }
        }

        bool infoClosed = false;
        m_forceInfoBreak = false;

        int listIndex = 0;
        // Shows one modal at a time, waiting for each to close. Close data with "GachaIndex" or
        // "igShowModal" stops the loop; otherwise the counts refresh and the next notice opens.
        while (listIndex < forceIndexList.Count)
        {
            infoClosed = false;
            Action<Dictionary<string, object>> NextModal = x =>
            {
                infoClosed = true;
                if (x != null)
                {
                    if (x.ContainsKey("GachaIndex") || x.ContainsKey("igShowModal"))
                    {
                        m_forceInfoBreak = true;
                    }
                }
            };

            var data = new Dictionary<string, object>();
            data.Add("index", forceIndexList[listIndex]);
            data.Add("isForceOpend", true);
            data.Add("NextModal", NextModal);
            UIManager.ShowModal("PopupNewsInfo", data);

            while (!infoClosed)
            {
                yield return new WaitForEndOfFrame();
            }

            if (m_forceInfoBreak)
            {
                break;
            }

            masterDataManager.Instance.userEtcData.ResetUnConfirmCnt();
            ToogleInfoCount();
            listIndex++;
        }

        // Signals the waiting load coroutine in every outcome, including an empty list.
        m_forceInfoFinish = true;
    }

    private void ShowLoginBonus()
    {
        bool isShown = false;
        // loginBonus holds an information ID. The matching item is shown once and the field is
        // cleared; with no match the queue just advances.
        for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++)
        {
            if (masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == masterDataManager.Instance.loginBonus)
            {
                var param = new Dictionary<string, object>();
                param.Add("index", i);
                param.Add("isForceOpend", true);
                Action<Dictionary<string, object>> nextModal = dict =>
                {
                    DequePopup();
                };
                param.Add("NextModal", nextModal);
                UIManager.ShowModal("PopupNewsInfo", param);
                masterDataManager.Instance.loginBonus = 0;
                isShown = true;
                break;
            }
        }

        if (!isShown)
        {
            DequePopup();
        }
    }

    private void CheckForSecretShop()
    {
        // Each shop popup advances the queue on close. The MerchantType values select the variant
        // PopupMerchant shows.
        UIManager.ShowModal("PopupSoulAlchemist", null, x =>
        {
            DequePopup();
        });
    }

    private void ShowSecretCrystalShop()
    {
        var param = new Dictionary<string, object>();
        param.Add("MerchantType", 0);
        UIManager.ShowModal("PopupMerchant", param, x =>
        {
            DequePopup();
        });
    }

    private void ShowSecretCrystalCampaignShop()
    {
        var param = new Dictionary<string, object>();
        param.Add("MerchantType", 1);
        UIManager.ShowModal("PopupMerchant", param, x =>
        {
            DequePopup();
        });
    }

    private void ShowSecretCrystalMonthlyShop()
    {
        var param = new Dictionary<string, object>();
        param.Add("MerchantType", 8);
        UIManager.ShowModal("PopupMerchant", param, x =>
        {
            DequePopup();
        });
    }

    private void ShowSolridorCrystalCampaignResume()
    {
        var param = new Dictionary<string, object>();
        // ViewType 1 maps to type 5 and 2 to type 6. Any other value sends no type.
        if (masterDataManager.Instance.secretCrystalSolridorMerchantResumeInfo != null)
        {
            if (masterDataManager.Instance.secretCrystalSolridorMerchantResumeInfo.ViewType == 1)
            {
                param.Add("MerchantType", 5);
            }
            else if (masterDataManager.Instance.secretCrystalSolridorMerchantResumeInfo.ViewType == 2)
            {
                param.Add("MerchantType", 6);
            }
        }
        UIManager.ShowModal("PopupMerchant", param, x =>
        {
            DequePopup();
        });
    }

    private void ShowSecretGachaShop()
    {
        if (masterDataManager.Instance.secretGachaMerchantInfo == null)
        {
            DequePopup();
            return;
        }

        if (masterDataManager.Instance.secretGachaMerchantInfo.ItemList == null)
        {
            DequePopup();
            return;
        }

        // Exactly one item uses the single-merchant popup; any other count opens the gacha
        // merchant list.
        if (masterDataManager.Instance.secretGachaMerchantInfo.ItemList.Count == 1)
        {
            var param = new Dictionary<string, object>();
            param.Add("MerchantType", 4);
            UIManager.ShowModal("PopupMerchant", param, x =>
            {
                DequePopup();
            });
        }
        else
        {
            UIManager.ShowModal("PopupGachaMerchant", null, x =>
            {
                DequePopup();
            });
        }
    }

    private void ShowGachaResume()
    {
        UIManager.ShowModal("PopupGachaResume", null, dict =>
        {
            DequePopup();
        });
    }

    private void ShowMissonAlert()
    {
        TargetMissionManager.Instance.PopupMissionNotice(false);
    }

    private void ShowRepaymentPopup()
    {
        var param = new Dictionary<string, object>();
        UIManager.ShowModal("ModalPrizeRepayment", param, x =>
        {
            DequePopup();
        });
    }

    private void ShowVipCardMerchantPopup()
    {
        // Clears BorgFlg before showing, which IsWorldMapForcePopup may read next time.
        masterDataManager.Instance.vipCardMerchantInfo.BorgFlg = false;
        var param = new Dictionary<string, object>();
        param.Add("MerchantType", 7);
        UIManager.ShowModal("PopupMerchant", param, x =>
        {
            DequePopup();
        });
    }

    private void ShowBrotherHint()
    {
        // With the guild UI disabled it returns without opening a modal.
        if (!masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.MAIN_UI))
        {
            return;
        }

        var param = new Dictionary<string, object>();
        param.Add("route", PopupBrotherHint.BeforeRoute.GameOver);
        UIManager.ShowModal("PopupGuildHint", param, x =>
        {
            DequePopup();
        });
    }

    private int GetNewInformationCount()
    {
        int count = 0;
        // Counts items that are new and not hidden; IsNewInformation tests this for above zero.
        for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++)
        {
            if (masterDataManager.Instance.userEtcData.informationListItems[i].IsNew
                && !masterDataManager.Instance.userEtcData.informationListItems[i].IsHidden)
            {
                count++;
            }
        }
        return count;
    }

    private List<int> ForceInfo
    {
        get
        {
            // Shared master-data list. Entries are set to 0 as they are shown, so both force-info
            // paths skip them.
            return masterDataManager.Instance.ForceInformation;
        }
    }

    private bool IsManaWellTutorial()
    {
        MapPath path = m_map.GetPathByNumber(0);
        if (path == null)
        {
            return false;
        }

        int progress = path.GetProgress();
        // True at progress 7 while the fountain sub-tutorial is pending and the well shows its
        // tutorial hand. WaitLock then holds the queue.
        if (progress == 7 && !DataAgent.Instance.SubTutorialFlag[DataAgent.SubStep.Fountain])
        {
            WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
            WorldMapAction action = WorldMapDataManager.Instance.GetActionByTag("Action:Mana_Well");
            int wellPath = action.RequiredPath;
            int wellNode = action.RequiredProgress;
            MapObject_Glotama_ManaWell manaWell = (MapObject_Glotama_ManaWell)worldMap.GetPathByNumber(wellPath).GetObjectAt(wellNode);
            if (manaWell.HasTutorialHand())
            {
                return true;
            }
        }
        return false;
    }

    public void DeleteMyMonPop()
    {
        // Destroys each tracked balloon that still exists and empties the list. Untracked balloons
        // stay.
        for (int i = 0; i < mymonPopList.Count; i++)
        {
            GameObject pop = mymonPopList[i].pop;
            if (pop != null)
            {
                Destroy(pop);
            }
        }
        mymonPopList.Clear();
    }

    private bool IsContainMyMonPop(int _stageId)
    {
        // Linear search by stage ID over tracked balloons only.
        for (int i = 0; i < mymonPopList.Count; i++)
        {
            if (mymonPopList[i].stageId == _stageId)
            {
                return true;
            }
        }
        return false;
    }

    private bool IsProgressManawellTutorial()
    {
        MapPath path = m_map.GetPathByNumber(0);
        if (path == null)
        {
            return false;
        }

        int progress = path.GetProgress();
        // True only at path 0 progress 6. It blocks the friend-invite and mission popups.
        if (progress == 6)
        {
            return true;
        }
        return false;
    }

    public void PlayMissionIconAnimation()
    {
        // Refreshes the button contents and starts the play-animation state, which
        // Update_MissionButton runs on the next frame.
        if (OpenMissionListButton != null)
        {
            FlashMissionButtonObject();
            m_missionButtonState = MISSION_BUTTON_STATE.PLAY_ANIMATION;
        }
    }

    private static void pushResponse(string responseSt)
    {
        Debug.Log("pushResponse responseSt: " + responseSt);
    }

    /// <summary>
    /// Static callbacks passed as delegates to the push controller. They record the outcome in the
    /// static status.
    /// </summary>
    private static void pushInitSuccess()
    {
        Debug.Log("pushInitSuccess!");
        s_pushInitStatus = PUSH_INIT_STATUS.SUCCESS;
    }

    private static void pushInitError()
    {
        Debug.Log("pushInitError!");
        s_pushInitStatus = PUSH_INIT_STATUS.FAILED;
    }

    private void SetSubBannerGoodPosition(CTRL_EVENT_SUB_BANNER _ctrl)
    {
        // Stacks sub banners under the force-open banner. With it active, life sale sits 250 below
        // it and WDD is adjusted to its position; otherwise both use the origin.
        Vector3 subEventPosition = SubEventTitleBanner.transform.localPosition;
        switch (_ctrl)
        {
            case CTRL_EVENT_SUB_BANNER.LIFE_SALE:
                if (isEnableSubBanner(CTRL_EVENT_SUB_BANNER.STAGE_FORCE_OPEN))
                {
                    Vector3 forceOpenPosition = StageForceOpenBanner.transform.localPosition;
                    m_LifeSaleObject.transform.localPosition = new Vector3(0f, forceOpenPosition.y - 250f, 0f);
                }
                else
                {
                    m_LifeSaleObject.transform.localPosition = new Vector3(0f, 0f, 0f);
                }
                break;
            case CTRL_EVENT_SUB_BANNER.WEEKLY_DROP:
                if (isEnableSubBanner(CTRL_EVENT_SUB_BANNER.STAGE_FORCE_OPEN))
                {
                    Vector3 forceOpenPosition = StageForceOpenBanner.transform.localPosition;
                    WDD.SetAdjustPosition(forceOpenPosition);
                }
                else
                {
                    WDD.SetAdjustPosition(new Vector3(0f, 0f, 0f));
                }
                break;
            case CTRL_EVENT_SUB_BANNER.STAGE_FORCE_OPEN:
                StageForceOpenBanner.transform.localPosition = new Vector3(0f, 0f, 0f);
                break;
        }
    }

    private void SetSubBannerCtrlFlg(CTRL_EVENT_SUB_BANNER _ctrl)
    {
        // Flags accumulate until Initialize resets them to 0.
        m_ctrlSubBunner |= (int)_ctrl;
    }

    public bool isEnableSubBanner(CTRL_EVENT_SUB_BANNER _ctrl)
    {
        // Requires every bit of the given value to be set.
        return (m_ctrlSubBunner & (int)_ctrl) == (int)_ctrl;
    }

    public bool IsStageForceOpenNewsBanner()
    {
        // Needs a non-zero descent type, the first-display pref not set to 1, and a challengeable
        // rare4 event stage.
        if (masterDataManager.Instance.forceStageDescentType == 0)
        {
            return false;
        }

        if (ElestPrefs.GetInt("STAGE_FORCE_OPEN_FIRSTDISP") == 1)
        {
            return false;
        }

        if (!QuestManager.Instance.IsChallengeRare4EventStage())
        {
            return false;
        }
        return true;
    }

    private IEnumerator DisplayAfterTransition(GameObject gameObject)
    {
        // Waits for the current screen transition to end, then activates the object if it still
        // exists.
        while (UIManager.IsInTransition())
        {
            yield return null;
        }

        if (gameObject == null)
        {
            yield break;
        }

        gameObject.SetActive(true);
    }

    public informationListItem UpdateInfo
    {
        get
        {
            return masterDataManager.Instance.UpdateInfo;
        }
    }

    private bool IsDisplayUpdateBanner
    {
        get
        {
            // Shown only when update info exists and is still marked new.
            return masterDataManager.Instance.HasUpdateInfo && masterDataManager.Instance.UpdateInfoIsNew;
        }
    }

    private string UpdateInfoUrl
    {
        get
        {
            return masterDataManager.Instance.UpdateInfoUrl;
        }
    }

    public void SetupUpdateBanner()
    {
        // Hidden first. Shown only when the notice is new and the title texture exists; the
        // texture is assigned only if its widget is set.
        UIUtil.SetActive(UpdateBannerObj, false);
        if (!IsDisplayUpdateBanner)
        {
            return;
        }

        Texture bannerTexture = AssetManager.Title.GetTexture("Bnr_update_1");
        if (bannerTexture == null)
        {
            return;
        }

        UIUtil.SetActive(UpdateBannerObj, true);
        if (UpdateBannerTexture == null)
        {
            return;
        }
        UpdateBannerTexture.mainTexture = bannerTexture;
    }

    public void OnTapUpdateBanner()
    {
        NoticeOpenUpdateInfo(true);
    }

    public void OnTapUpdateBannerClose()
    {
        UIUtil.SetActive(UpdateBannerObj, false);
        NoticeOpenUpdateInfo(false);
    }

    private void NoticeOpenUpdateInfo(bool isOpen)
    {
        // Saves the update ID before anything else. Without an info item it opens the URL directly
        // if asked. Otherwise it marks the item read and reports it through the present API, whose
        // success opens the URL only when isOpen.
        ElestPrefs.SetInt(ElestPrefs.GKEY_UPDATE_INFO_ID, masterDataManager.Instance.UpdateInfoId);
        ElestPrefs.Save();
        informationListItem info = UpdateInfo;
        if (info == null)
        {
            if (isOpen)
            {
                OpenUpdateInfo();
            }
            masterDataManager.Instance.UpdateInfoIsNew = false;
            return;
        }

        info.IsNew = false;
        info.WasOpened = true;
        masterDataManager.Instance.UpdateInfoIsNew = false;

        APIAccessParameter param = new APIAccessParameter();
        param.m_nPresentRecieveType = 3;
        APIAgent.Instance.Access(APIAccessId.ID.INFORMATION_GET_PRESENT, this, isOpen ? "OpenUpdateInfo" : null, "NoticeOpenUpdateInfo", param, false);
    }

    private void OpenUpdateInfo()
    {
        UIUtil.SetActive(UpdateBannerObj, false);
        // The URL is formatted with the player's user code.
        Application.OpenURL(UIUtil.Format(UpdateInfoUrl, new object[] { masterDataManager.Instance.userDataInfo.UserCode }));
    }

    [SerializeField] private UILabel LimitationMissionLabel;

    [SerializeField] private GameObject LimitationMissionObj;

    [SerializeField] private UILabel LimitationMissionTime;

    [SerializeField]
    private WidgetDailyDrop WDD;

    [SerializeField]
    private UnityEngine.GameObject m_elementalCard = null;
    [SerializeField]
    private UILabel m_elementalCardBannerText = null;
    [SerializeField]
    private UISprite m_elementalCardBanner = null;

    [SerializeField]
    private GameObject m_evoNaviButton = null;
    [SerializeField]
    private GameObject m_evoNaviButtonNewPop = null;

    [SerializeField]
    private Transform m_shortCutSpinner = null;
    [SerializeField]
    private UITweener m_shortCutSpinnerScaleAnim = null;

    /// <summary>
    /// Tracks one balloon: its stage for duplicate checks, its instance for deletion, and its pop
    /// type.
    /// </summary>
    private struct mymonPop
    {
        public int stageId;
        public GameObject pop;
        public int popType;

        public mymonPop(int _stageId, GameObject _pop, int _popType)
        {
            stageId = _stageId;
            pop = _pop;
            popType = _popType;
        }
    }

    /// <summary>
    /// Holds an offset and a prefab for one map attachment. The fifth constructor argument becomes
    /// Name, which callers compare to choose the balloon setup.
    /// </summary>
    public class MapAttachObject
    {
        private Vector2 Position;
        public GameObject AttachObject;
        private Animation AnimationHandler;
        public string Name;

        public MapAttachObject(Vector2 _Pos, float _Scale, GameObject _LoadObject, string _Key, string _Animation)
        {
            Position = _Pos;
            AttachObject = _LoadObject;
            Name = _Animation;
        }

        public void AdjustAttachObject(Transform AttachObject)
        {
            // Localizes the instance, sets its scale to one, adds the stored offset to its local
            // position, and finds its Animation for later clips.
            UIUtil.LocalizeObject(AttachObject.gameObject, false);
            AttachObject.localScale = Vector3.one;
            Util.SetLocalY(AttachObject, AttachObject.localPosition.y + Position.y);
            Util.SetLocalX(AttachObject, AttachObject.localPosition.x + Position.x);
            AnimationHandler = AttachObject.GetComponentInChildren<Animation>();
        }

        public GameObject GetLoadObject()
        {
            return AttachObject;
        }

        public void PlayAnimation(string Clip)
        {
            // Runs on UIManager.Internal because this class cannot start coroutines itself.
            UIManager.Internal.StartCoroutine(WaitandPlay(Clip));
        }

        private IEnumerator WaitandPlay(string Clip)
        {
            // Waits while a clip is playing, then plays the requested clip. Nothing plays when no
            // Animation was found.
            while (AnimationHandler != null && AnimationHandler.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            if (AnimationHandler != null)
            {
                AnimationHandler.Play(Clip);
            }
        }
    }

    /// <summary>
    /// Bit values combined into the status mask read by SetActiveBannerObjects.
    /// </summary>
    public enum BANNER_OBJECT_STATUS
    {
        MONSTER_ICON_TEXTURE = 1,
        SUB_TEXT_LARGE = 2,
        SUB_TEXT = 4,
        COUNT_DOWN = 8,
    }

    /// <summary>
    /// Bit values stored in m_ctrlSubBunner.
    /// </summary>
    public enum CTRL_EVENT_SUB_BANNER
    {
        LIFE_SALE = 2,
        WEEKLY_DROP = 4,
        STAGE_FORCE_OPEN = 8,
    }

    /// <summary>
    /// These integers are matched against the server's banner order, multiplied by 1000 for
    /// unlisted types, and used as delayed-loader IDs.
    /// </summary>
    public enum EVENT_BANNER_TYPE
    {
        NONE = 0,
        PRESENT_INFO = 1,
        CHAMPIONSHIP = 2,
        PVP = 3,
        TOWER = 4,
        TREASURE_EVENT = 5,
        TREASURE_EVENT_FEVER = 6,
        GRAND_SLAM = 7,
        SHURAISAI = 8,
        STAGE_FORCE_OPEN_NEWS = 9,
        SHINKIROU = 10,
        ADVENT_QUEST = 11,
        DEFAULT_BANNER = 12,
        NEW_ORDEAL = 13,
    }

    private enum LOCATIOIN_BUTTON_TYPE
    {
        NONE = 0,
        GO_TO_NOW_POSITION = 1,
        SHOW_SHORT_CUT = 2,
    }

    private enum MISSION_BUTTON_STATE
    {
        ENABLE = 0,
        DISABLE = 1,
        PLAY_ANIMATION = 2,
        WAITING_ANIMATION = 3,
    }

    /// <summary>
    /// Passed to AddMyMonPopToMap as int to choose offsets and balloon content.
    /// </summary>
    public enum POP_TYPE
    {
        MONSTER = 0,
        CM_MISSION = 1,
        ATTRIBUTE = 2,
        ANNIVERSARY = 3,
        MINIGACHA = 4,
        MOVIEGACHA = 5,
        MOVIEGACHA_ANIM = 6,
        _20GACHA_ANIM = 7,
    }

    private enum PUSH_INIT_STATUS
    {
        NONE = 0,
        INITIALIZING = 1,
        SUCCESS = 2,
        FAILED = 3,
    }
}

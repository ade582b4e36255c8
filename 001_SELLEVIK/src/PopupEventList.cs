using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Collections;

/// <summary>
/// Most fields are assigned in the inspector, but InitTab overwrites the TabCovoer* cover fields
/// with children found under the active tab header, so inspector values for those covers only
/// survive where InitTab does not touch them.
/// </summary>
public class PopupEventList : UIWindow
{
	/// <summary>
	/// Stored as an int in m_currentTab and compared through casts everywhere. The same int is
	/// forwarded as "tabType" to the list parts, so reordering these members changes what those
	/// parts receive.
	/// </summary>
	public enum TAB_INFO
	{
		NOW = 0,
		SCHEDULE,
		RECOMMEND,
        FORCEOPEN
	}

    /// <summary>
    /// InitTab activates exactly one of the three header objects for the chosen value and hides the
    /// other two. Initialize chooses between TWO_TAB and THREE_FORCEOPEN_TAB based on whether
    /// masterDataManager.forceStageDescentType is nonzero.
    /// </summary>
    public enum TAB_LAYOUT
    {
        TWO_TAB = 0,
        THREE_TAB,
        THREE_FORCEOPEN_TAB
    }

    /// <summary>
    /// Sub-mode of the FORCEOPEN tab, kept in m_currentForceTab. OnTapForceSetting falls back to
    /// NORMAL whenever the settings modal returns a negative categoryId, so REBIRTH is only reached
    /// with a valid rebirth source category in m_forceOpenRebirthCategoryId.
    /// </summary>
    public enum FORCE_TAB_INFO
    {
        NORMAL = 0,
        REBIRTH
    }

    /// <summary>
    /// The three alternative tab headers; each one holds a "TabButton" child whose cover objects
    /// InitTab looks up by name.
    /// </summary>
    [SerializeField]
    private GameObject m_TwoTabObject = null;
    [SerializeField]
    private GameObject m_ThreeTabObject = null;
    [SerializeField]
    private GameObject m_ThreeTabObjectForce = null;

    /// <summary>
    /// The Now, Schedule and Recommend tabs show the single button and hide the pair; both
    /// force-open sub tabs do the reverse.
    /// </summary>
    [SerializeField]
    private GameObject m_ButtonSingle = null;
    [SerializeField]
    private GameObject m_ButtonDoubleLeft = null;
    [SerializeField]
    private GameObject m_ButtonDoubleRight = null;

	// リストタブ
    [SerializeField]
    private GameObject TableViewNowWrapper = null;		// ナウ
    [SerializeField]
    private GameObject TableViewScheduleWrapper = null;	// スケジュール
    [SerializeField]
    private GameObject TableViewRecommendWrapper = null;	// おすすめ試練
    [SerializeField]
    private GameObject TableViewForceWrapper = null;    // クリスタル開放

    /// <summary>
    /// These hold the UIWrapContentMulti (Now, Schedule, Recommend) or UITable (map-supplied list
    /// on TableViewNow) that the build methods fetch with GetComponent each time.
    /// </summary>
    [SerializeField]
    private GameObject TableViewNow = null;		// ナウ
    [SerializeField]
    private GameObject TableViewSchedule = null;	// スケジュール
    [SerializeField]
    private GameObject TableViewRecommend = null;	// おすすめ試練

    /// <summary>
    /// Its UIScrollView is reset after rebuilds and after BuildEventListFromWorldMap; Initialize
    /// gives it depth PANEL_DEPTH_SCROLLVIEW relative to the parent window.
    /// </summary>
    [SerializeField]
    private UIPanel ScrollViewPanel = null;
    /// <summary>
    /// Parent transform for the pooled LIstPartEvent rows on the Now tab. It sits under
    /// TableViewNow, so RebuildEventListWait spares this object while destroying its siblings and
    /// then empties it separately.
    /// </summary>
    [SerializeField]
    private UIPanel ScrollViewSubPanel_Shirens = null;
    [SerializeField]
    private UIPanel ScrollViewPanelSchedule = null;
    [SerializeField]
    private UIPanel ScrollViewPanelRecommend = null;
    [SerializeField]
    private UIPanel ScrollViewPanelForce = null;

    /// <summary>
    /// Tab covers: each Set* method deactivates only the cover of the tab it selects and activates
    /// the rest, so an active cover marks an unselected tab.
    /// </summary>
    [SerializeField]
    private GameObject TabCovoerNow = null;
    [SerializeField]
    private GameObject TabCovoerSchedule = null;
    [SerializeField]
    private GameObject TabCovoerRecommend = null;
    [SerializeField]
    private GameObject TabCovoerForce = null;

    /// <summary>
    /// Swapped as a pair: InlayNormal for the three list tabs, InlayForceOpen for both force-open
    /// sub tabs.
    /// </summary>
    [SerializeField]
    private GameObject InlayNormal = null;
    [SerializeField]
    private GameObject InlayForceOpen = null;

    /// <summary>
    /// Shown on the force-open sub tabs and, on the schedule tab, only when eventSchedulePushFlg is
    /// set. OpenScheduleHint decides what a press does by reading m_currentTab.
    /// </summary>
    [SerializeField]
    private GameObject ScheduleHintButton = null;
    [SerializeField]
    private GameObject ScrollBarBgNow = null;

    // クリスタル開放の文面
    [SerializeField]
    private UILabel ForceOpenTabText = null;
    /// <summary>
    /// InitTab shows SettingButtonText and hides SettingButtonTextAgain; BuildForceOpenEventList
    /// swaps them after a list has been built.
    /// </summary>
    [SerializeField]
    private UILabel SettingButtonText = null;
    [SerializeField]
    private UILabel SettingButtonTextAgain = null;
    /// <summary>
    /// Shown by Initialize only when forceStageDescentType equals 1.
    /// </summary>
    [SerializeField]
    private GameObject NewIcon = null;
    // 通常のクリスタル開放画面
    [SerializeField]
    private GameObject ForceOpenNormalObject = null;
    // クリスタル再生産の開放画面
    [SerializeField]
    private GameObject ForceOpenRebirthObject = null;
    /// <summary>
    /// The normal and rebirth description labels both receive the same localized message in
    /// InitTab; the rebirth monster label gets its own text in SetForceTabRebirth.
    /// </summary>
    [SerializeField]
    private UILabel ForceOpenNormalDescriptionText = null;
    [SerializeField]
    private UILabel ForceOpenRebirthDescriptionText = null;
    [SerializeField]
    private UILabel ForceOpenRebirthMonsterText = null;
    [SerializeField]
    private UITexture ForceOpenRebirthMonsterIcon = null;
    /// <summary>
    /// These two notices are hidden in Initialize and SetForceTabNormal and are chosen at the end
    /// of BuildForceOpenEventList from the counts of related monsters with and without an event.
    /// </summary>
    [SerializeField]
    private GameObject ForceOpenRebirthNoEvent = null;
    [SerializeField]
    private GameObject ForceOpenRebirthWithNotEvent = null;


    // スクロールビュー本体
    [SerializeField]
    private GameObject m_forceOpenWidgetPrefab = null;	// モンスターを選択するウィジェット
    /// <summary>
    /// Scroll view, scroll bar panel and wrap container of the force-open grid;
    /// BuildForceOpenEventList resets the view, sets both panel depths and repopulates
    /// m_wrapContent.
    /// </summary>
    [SerializeField]
    private UIScrollView m_scrollView = null;
    [SerializeField]
    private UIPanel m_scrollbarPanel = null;
    [SerializeField]
    private UIWrapContent m_wrapContent = null;
    /// <summary>
    /// One parameter dictionary per grid icon, rebuilt on every BuildForceOpenEventList.
    /// UpdateTradePart maps a pooled widget to an entry here, and widgets whose computed index
    /// falls outside this list are deactivated.
    /// </summary>
    private List<Dictionary<string, object>> m_forceOpenWidgetParamList = new List<Dictionary<string, object>>();

    /// <summary>
    /// Activated by SetForceOpenCampaign when a free or discount campaign applies, otherwise
    /// hidden; its UITexture receives the general icon.
    /// </summary>
    [SerializeField]
    private GameObject m_forceOpenCampaignIcon = null;

    // クリスタル解放関連で使用する定数群
    private const int FORCE_OPEN_EVENT_LIST_ROW = 6;
    /// <summary>
    /// FORCE_OPEN_EVENT_LIST_COLUMN and the widget width and height place the first pooled icons in
    /// a four-column grid, and UNSCROLLABLE_COUNT is the icon count up to which the scroll bar
    /// stays hidden.
    /// </summary>
    private const int FORCE_OPEN_EVENT_LIST_COLUMN = 4;
    private const int FORCE_OPEN_EVENT_LIST_WIDGET_WIDTH = 140;
    private const int FORCE_OPEN_EVENT_LIST_WIDGET_HEIGHT = 140;
    private const int FORCE_OPEN_EVENT_LIST_UNSCROLLABLE_COUNT = 16;
    /// <summary>
    /// GetScheduleList compares this against GetPastTimeFromSchedueGet and calls the schedule API
    /// only when more than 600 seconds have passed since the last fetch.
    /// </summary>
    public const int SCHEDULE_LIST_VALID_TIME = 600;// スケジュールリストの更新間隔(秒)
    /// <summary>
    /// EvemtFiltering drops every entry whose stage rarity is below this, regardless of the user's
    /// refine filters.
    /// </summary>
    public const int FORCE_OPEN_EVENT_MIN_RARITY = 4;
    /// <summary>
    /// Linear functions of the screen aspect (height / width) used in BuildForceOpenEventList; for
    /// a 1920 x 1080 screen aspect is 0.5625, giving offset 0.5625 * 11.3 - 5.1 = 1.256, stored as
    /// 1 in scrolloffset.
    /// </summary>
    private const float SCROLL_WRAP_OFFSET_BASE = -5.1f;
    private const float SCROLL_WRAP_OFFSET_RATIO = 11.3f;
    private const float SCROLL_WRAP_POS_BASE = -164f;
    private const float SCROLL_WRAP_POS_RATIO = 200f;

    /// <summary>
    /// Set only when Initialize receives "WorldQuestData"; BuildEventList, BuildRecommendEventList
    /// and the Get*Count helpers read it without checking for null.
    /// </summary>
    private WorldQuestData WorldData;
    /// <summary>
    /// Taken from the world map object in Initialize; most Load* helpers return null when it is
    /// missing, so no widget is made.
    /// </summary>
    private WorldMap m_map;
    /// <summary>
    /// These three flags let each list build only once per window; the Set* tab methods check them
    /// before starting coBuildEventList, and only m_EventlistBuiltComplete is reset in Initialize.
    /// </summary>
    private bool m_EventlistBuiltComplete = false;			// 初回のみ構築する
    private bool m_RecommendListBuiltComplete = false;		// 初回のみ構築する
    private bool m_ForceOpenListBuiltComplete = false;      // 初回のみ構築する

    private bool m_checkForceOpenTutorial = false;
    /// <summary>
    /// Holds the tutorial overlay opened by the hint methods; each board's OnTap replaces the
    /// handler with the next board's, so the field is reused across the chain.
    /// </summary>
    private TutorialOverlayManager TOM = null;

    [SerializeField]
    private int MAX_RECOMMEND_NUM = 5;

    /// <summary>
    /// Read by ChangeTab, coBuildEventList, OpenScheduleHint and the row update callbacks, so
    /// changing it without calling ChangeTab leaves the visible tab out of step.
    /// </summary>
    private int m_currentTab = 0;			// 当面 TAB_INFO で管理 / 初期値はTAB_INFO.NOW
    private int m_currentForceTab = 0;
    /// <summary>
    /// True while a tab is being built or the window is still opening; the OnTap*Tab handlers
    /// return immediately while it is set, and CheckForForceOpenTutorial waits for it to clear.
    /// </summary>
    private bool m_tablock;
    /// <summary>
    /// List passed under "DataList"; read only by BuildEventListFromWorldMap.
    /// </summary>
    private List<WorldEventInfo> m_worldEventInfo = null;
    /// <summary>
    /// True on the "WorldQuestData" path, where WaitForAnimation calls ChangeTab; false on the
    /// "DataList" path, where it calls BuildEventListFromWorldMap. Also forwarded as "isWorld" to
    /// list parts.
    /// </summary>
    private bool m_isFromEventBanner;

    /// <summary>
    /// Set by each tutorial hint method and cleared on its last board tap; Hide refuses to close
    /// while it is true.
    /// </summary>
    private bool m_subTutoLock = false;

    private System.Diagnostics.Stopwatch m_stopWatch;

    /// <summary>
    /// Set by OnTapForceSetting while the settings modal is open and cleared by its callback,
    /// RebuildPresentList and RebuildScheduleList. Both Hide and ChangeTab return early while it is
    /// true.
    /// </summary>
    public bool IsLock
    {
        get
        {
            return m_isLock;
        }
        set
        {
            m_isLock = value;
        }
    }

    /**
     * サイズ一覧
     * switch (true) {
     * case (width >= 660 && height >= 330): return 'LL'; 400
     * case (width >= 600 && height >= 300): return 'L'; 360
     * case (width >= 330 && height >= 165): return 'M'; 200
     * case (width >= 287 && height >= 143): return 'S'; 170
     * default: return 'SS'; 120
     * }
     */
	[SerializeField]
	private int EVENT_BOX_SIZE_LL = 400;
	/// <summary>
	/// Row sizes handed to RegisterGroup for each group: LL for treasure rows, L for tower,
	/// championship, descent, large present and trade rows, M for pooled event rows, borg and
	/// single schedule rows, S for soul gate rows and SS for present rows; the single-event summary
	/// uses L + 20, 380 with the defaults.
	/// </summary>
	[SerializeField]
	private int EVENT_BOX_SIZE_L = 360;
	[SerializeField]
	private int EVENT_BOX_SIZE_M = 200;
	[SerializeField]
	private int EVENT_BOX_SIZE_S = 170;
	[SerializeField]
	private int EVENT_BOX_SIZE_SS = 120;

    /// <summary>
    /// Filled in BuildEventList with the WorldPositionId of every valid event whose EventThemeType
    /// is 1; LoadDesentEventItem reads it to choose a position for its banner.
    /// </summary>
    private List<int> m_syuraisaiPosList = new List<int>();

    /// <summary>
    /// Order matters: the layout must be chosen before InitTab rebinds the tab covers, and
    /// m_tablock is set before the coroutines start so no tab tap can run until WaitForAnimation
    /// releases it.
    /// </summary>
    public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string,object>> cb ) 
    {
        base.Initialize( data, cb );
        m_EventlistBuiltComplete = false;
        m_checkForceOpenTutorial = false;
        m_subTutoLock = false;

        // Depth 1 for the main view and 2 for the sub view keep the pooled event rows under
        // ScrollViewSubPanel_Shirens drawn above the rest of the Now list.
        SetPanelDepthByParent( ScrollViewPanel, PANEL_DEPTH_SCROLLVIEW );
        SetPanelDepthByParent(ScrollViewSubPanel_Shirens, PANEL_DEPTH_SUB_SCROLLVIEW);
        if (ScrollViewPanelSchedule != null)
        {
            SetPanelDepthByParent( ScrollViewPanelSchedule, PANEL_DEPTH_SCROLLVIEW );
        }
        if (ScrollViewPanelRecommend != null)
        {
            SetPanelDepthByParent( ScrollViewPanelRecommend, PANEL_DEPTH_SCROLLVIEW );
        }

        if (ScheduleHintButton != null)
        {
            ScheduleHintButton.SetActive(false);
        }

        // クリスタル解放
        if (ForceOpenNormalObject != null)
        {
            ForceOpenNormalObject.SetActive(false);
        }
        if (ForceOpenRebirthObject != null)
        {
            ForceOpenRebirthObject.SetActive(false);
        }
        if (ForceOpenRebirthNoEvent != null)
        {
            ForceOpenRebirthNoEvent.SetActive(false);
        }
        if (ForceOpenRebirthWithNotEvent != null)
        {
            ForceOpenRebirthWithNotEvent.SetActive(false);
        }

        if (NewIcon != null)
        {
            if (masterDataManager.Instance.forceStageDescentType == 1)
            {
                NewIcon.SetActive(true);
            }
            else
            {
                NewIcon.SetActive(false);
            }
        }

        // GetComponent here assumes WorldMapDataManager already holds its map object; the Load*
        // helpers check m_map for null, not the lookup chain.
        m_map = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
        m_forceOpenRebirthCategoryId = -1;

        // 初期タブ
        m_currentTab = (int)TAB_INFO.NOW;
        // Only the presence of "OpenScheduleTab" is checked; its value is never read.
        if (data.ContainsKey("OpenScheduleTab")) m_currentTab = (int)TAB_INFO.SCHEDULE;

        m_currentForceTab = (int)FORCE_TAB_INFO.NORMAL;

        // Released by WaitForAnimation once the open animation ends, so tab taps during opening
        // are ignored.
        m_tablock = true;

        //--------------------
        // マップ画面の招待枠から開く場合
        if (data.ContainsKey("WorldQuestData")) 
        {
            WorldData = data["WorldQuestData"] as WorldQuestData;
            m_isFromEventBanner = true;

            // A nonzero forceStageDescentType adds the force-open tab; zero gives only the Now and
            // Schedule tabs.
            if (masterDataManager.Instance.forceStageDescentType != 0)
            {
                m_CurrentTabLayOut = TAB_LAYOUT.THREE_FORCEOPEN_TAB;
            }
            else
            {
                m_CurrentTabLayOut = TAB_LAYOUT.TWO_TAB;
            }
        }
        else if (data.ContainsKey("DataList"))
        {
            m_worldEventInfo = data["DataList"] as List<WorldEventInfo>;
			m_isFromEventBanner = false;

            if (masterDataManager.Instance.forceStageDescentType != 0)
            {
                m_CurrentTabLayOut = TAB_LAYOUT.THREE_FORCEOPEN_TAB;
            }
            else
            {
                m_CurrentTabLayOut = TAB_LAYOUT.TWO_TAB;
            }
		}
        else
        {
			// Calls the base Hide directly, so this class's Hide lock checks and wrapper
			// deactivation are not applied; the rest of Initialize still runs afterwards.
			base.Hide();
		}

        // InitTab reads m_CurrentTabLayOut, so it has to follow the branch above.
        InitTab();

        // Closed later by whichever build path finishes: BuildEventList, BuildScheduleList,
        // BuildEventListFromWorldMap or the force-open build.
        UIManager.ShowOverlay( "Spinner" );

        // The two coroutines run side by side. WaitForAnimation clears m_tablock and ChangeTab may
        // immediately set it again for the first build, so CheckForForceOpenTutorial usually waits
        // until that build ends; on the DataList path nothing sets it again and the tutorial check
        // runs right after the animation.
        StartCoroutine( WaitForAnimation() );
        StartCoroutine(CheckForForceOpenTutorial());
    }

    /// <summary>
    /// Panel depths passed to SetPanelDepthByParent; the scroll bar shares the sub scroll view's
    /// depth.
    /// </summary>
    private const int PANEL_DEPTH_SCROLLVIEW = 1;
    private const int PANEL_DEPTH_SUB_SCROLLVIEW = 2;
    private const int PANEL_DEPTH_SCROLLBAR = 2;


    /// <summary>
    /// Shows the header for the current layout, hides the other two and rebinds the TabCovoer*
    /// fields to the covers under the shown header's "TabButton" child. Covers not found here, such
    /// as TabCovoerRecommend in the two-tab layout, keep their inspector value.
    /// </summary>
    private void InitTab()
    {
        Transform trans = null;
        if (m_CurrentTabLayOut == TAB_LAYOUT.TWO_TAB)
        {
            if (m_ThreeTabObject != null)
            {
                m_ThreeTabObject.SetActive(false);
            }
            if (m_ThreeTabObjectForce != null)
            {
                m_ThreeTabObjectForce.SetActive(false);
            }
            if (m_TwoTabObject != null)
            {
                m_TwoTabObject.SetActive(true);
                trans = m_TwoTabObject.transform.FindChild("TabButton");
                TabCovoerNow = trans.FindChild("BtnNormalMissionCover").gameObject;
                TabCovoerSchedule = trans.FindChild("BtnTimerMissionCover").gameObject;
            }
        }
        else if (m_CurrentTabLayOut == TAB_LAYOUT.THREE_TAB)
        {
            if (m_TwoTabObject != null)
            {
                m_TwoTabObject.SetActive(false);
            }
            if (m_ThreeTabObjectForce != null)
            {
                m_ThreeTabObjectForce.SetActive(false);
            }
            if (m_ThreeTabObject != null)
            {
                m_ThreeTabObject.SetActive(true);
                trans = m_ThreeTabObject.transform.FindChild("TabButton");
                TabCovoerNow = trans.FindChild("BtnNormalMissionCover").gameObject;
                TabCovoerSchedule = trans.FindChild("BtnTimerMissionCover").gameObject;
                TabCovoerRecommend = trans.FindChild("BtnPickupMissionCover").gameObject;
            }
        }
        else if (m_CurrentTabLayOut == TAB_LAYOUT.THREE_FORCEOPEN_TAB)
        {
            // Only the force-open layout fills these labels and resets the settings button texts
            // to their first-visit state.
            ForceOpenTabText.text = UIManager.LocalizeKey("POPUP_EVENT_LIST_FORCE_TAB_TEXT");
            ForceOpenNormalDescriptionText.text = UIManager.LocalizeKey("POPUP_EVENT_LIST_FORCE_MESSAGE_TEXT");
            ForceOpenRebirthDescriptionText.text = UIManager.LocalizeKey("POPUP_EVENT_LIST_FORCE_MESSAGE_TEXT");
            SettingButtonText.text = UIManager.LocalizeKey("POPUP_EVENT_LIST_BTN01");
            SettingButtonTextAgain.text = UIManager.LocalizeKey("POPUP_EVENT_LIST_BTN02");
            this.SettingButtonText.gameObject.SetActive(true);
            this.SettingButtonTextAgain.gameObject.SetActive(false);

            if (m_TwoTabObject != null)
            {
                m_TwoTabObject.SetActive(false);
            }
            if (m_ThreeTabObject != null)
            {
                m_ThreeTabObject.SetActive(false);
            }
            if (m_ThreeTabObjectForce != null)
            {
                m_ThreeTabObjectForce.SetActive(true);
                trans = m_ThreeTabObjectForce.transform.FindChild("TabButton");
                TabCovoerNow = trans.FindChild("BtnNormalMissionCover").gameObject;
                TabCovoerSchedule = trans.FindChild("BtnTimerMissionCover").gameObject;
                TabCovoerForce = trans.FindChild("BtnForceOpenCover").gameObject;
            }
        }
    }

    /// <summary>
    /// Overwritten in Initialize on both data paths before InitTab reads it.
    /// </summary>
    private TAB_LAYOUT m_CurrentTabLayOut = TAB_LAYOUT.THREE_FORCEOPEN_TAB;

    /// <summary>
    /// The first two end-of-frame waits give the open animation time to start, since
    /// IsAnimationPlaying could still report false on the opening frame; the loop then waits for it
    /// to finish before any list work.
    /// </summary>
    private IEnumerator WaitForAnimation()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        while( IsAnimationPlaying() ) 
        {
            yield return new WaitForEndOfFrame();
        }

        // Runs before the tab unlock so the campaign icon is set before the first build shows the
        // list.
        SetForceOpenCampaign();

        m_tablock = false;

        if (m_isFromEventBanner)
        {
            ChangeTab();
        }
        else
        {
            BuildEventListFromWorldMap();
        }
    }

    /// <summary>
    /// クリスタル解放無料キャンペーンの表示・非表示
    /// </summary>
    private void SetForceOpenCampaign()
    {
        if (masterDataManager.Instance.userEtcData.GetForceOpenFreeCampaignCount() > 0
            && masterDataManager.Instance.userEtcData.IsCampaignValid(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_FREE))
        {
            this.SetObjForceOpenFree();
        }
        else if (masterDataManager.Instance.userEtcData.GetForceOpenFreeCampaignCount() > 0
            && masterDataManager.Instance.userEtcData.IsCampaignValid(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_GUILD))
        {
            this.SetObjForceOpenFreeGuild();
        }
        else if (masterDataManager.Instance.userEtcData.IsCampaignValid(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_DISCOUNT))
        {
            this.SetObjForceOpenDiscount();
        }
        else
        {
            m_forceOpenCampaignIcon.SetActive(false);
        }
    }

    /// <summary>
    /// クリスタル開放の1日無料キャンペーンのアイコンを表示する
    /// </summary>
    private void SetObjForceOpenFree()
    {
        int limit = masterDataManager.Instance.userEtcData.GetForceOpenFreeCampaignLimit();
        m_forceOpenCampaignIcon.SetActive(true);
        var campaignTextObj = m_forceOpenCampaignIcon.transform.FindChild("T_1dayfree");
        if (campaignTextObj != null)
        {
            campaignTextObj.gameObject.SetActive(true);
            var campaignTextObjLabel = campaignTextObj.GetComponent<UILabel>();
            if (campaignTextObjLabel != null)
            {
                string text = UIManager.LocalizeKey("ORDEAL_RELEASE_DAYFREE");
                campaignTextObjLabel.text = UIUtil.Format(text, limit.ToString());
            }
        }
        this.LoadForceOpenCampaignIcon();
    }

    /// <summary>
    /// クリスタル開放のギルド無料キャンペーンのアイコンを表示する
    /// </summary>
    private void SetObjForceOpenFreeGuild()
    {
        int limit = masterDataManager.Instance.userEtcData.GetForceOpenFreeCampaignLimit();
        m_forceOpenCampaignIcon.SetActive(true);
        var campaignTextObj = m_forceOpenCampaignIcon.transform.FindChild("T_1dayfree");
        if (campaignTextObj != null)
        {
            campaignTextObj.gameObject.SetActive(true);
            var campaignTextObjLabel = campaignTextObj.GetComponent<UILabel>();
            if (campaignTextObjLabel != null)
            {
                string text = UIManager.LocalizeKey("ORDEAL_RELEASE_GUILDFREE");
                campaignTextObjLabel.text = UIUtil.Format(text, limit.ToString());
            }
        }
        this.LoadForceOpenCampaignIcon();
    }

    /// <summary>
    /// クリスタル開放無料キャンペーンのアイコン表示する
    /// </summary>
    private void LoadForceOpenCampaignIcon()
    {
        UITexture t = m_forceOpenCampaignIcon.GetComponent<UITexture>();
        if (t != null)
        {
            AssetManager.SetGeneralIcon("ForceOpenIcon", t);
        }
    }

    /// <summary>
    /// クリスタル開放の割引キャンペーンのアイコンを表示する
    /// </summary>
    private void SetObjForceOpenDiscount()
    {
        m_forceOpenCampaignIcon.SetActive(true);
        var campaignTextObj = m_forceOpenCampaignIcon.transform.FindChild("T_discount");
        if (campaignTextObj != null)
        {
            campaignTextObj.gameObject.SetActive(true);
            var campaignTextObjLabel = campaignTextObj.GetComponent<UILabel>();
            if (campaignTextObjLabel != null)
            {
                campaignTextObjLabel.text = UIManager.LocalizeKey("ORDEAL_RELEASE_DISCOUNT");
            }
        }
        this.LoadForceOpenCampaignIcon();
    }

    /// <summary>
    /// When the indicator still has queued animations and the current screen is the world map, the
    /// map replays its present animation; header.LockUpdate is only cleared in the other case, when
    /// the indicator exists but those conditions fail.
    /// </summary>
    public override void OnFinal()
    {
        base.OnFinal();

        UIBase screen = UIManager.CurrentScreen();
        WindowIndicator indicator = UIManager.GetWindow( "WindowIndicator" ) as WindowIndicator;
        if( indicator != null
            && indicator.GetCurrentAnimationQueueCount() > 0
            && screen != null
            && screen.GetType() == typeof( ScreenWorldMap )) 
        {
			ScreenWorldMap map = ( ScreenWorldMap )screen;

            // 最後に出たものを再登場させることでキューの順番を保つ
			map.PlayPresentOpenAnimation();
        } 
        else if( indicator != null ) 
        {
            indicator.header.LockUpdate = false;
        }
    }

    /// <summary>
    /// ポップアップを閉じる時はこちらを呼び出す（アニメーション等なら専用のに書いちゃって下さい）
    /// </summary>
    public override void Hide()
    {
        if (this.IsLock || m_subTutoLock)
        {
            return;
        }

        if ( TableViewNowWrapper != null )
        {
            TableViewNowWrapper.SetActive( false );
        }

        if (TableViewScheduleWrapper != null)
		{
			TableViewScheduleWrapper.SetActive( false );
		}

        if (TableViewRecommendWrapper != null)
		{
			TableViewRecommendWrapper.SetActive( false );
		}

        if (TableViewForceWrapper != null)
        {
            TableViewForceWrapper.SetActive( false );
        }


		UIManager.CloseOverlay( "Spinner" );

		base.Hide();
    }

    /// <summary>
    /// The Schedule branch sets m_tablock itself because SetTabSuchedule may wait on an API call;
    /// ScheduleSuccess or ScheduleFail clear it. Schedule rebuilds on every visit, while the other
    /// tabs build only once through their built flags.
    /// </summary>
    private void ChangeTab()
    {
        if (this.IsLock)
        {
            return;
        }

		if (m_currentTab == (int)TAB_INFO.NOW)
		{
			SetTabNow();
		}
		else if (m_currentTab == (int)TAB_INFO.SCHEDULE)
		{
			m_tablock = true;
			SetTabSuchedule();
		}
		else if (m_currentTab == (int)TAB_INFO.RECOMMEND)
		{
			SetTabRecommend();
		}
        else if (m_currentTab == (int)TAB_INFO.FORCEOPEN)
        {
            this.SetTabForceOpen();
        }
	}

	/// <summary>
	/// Shows the recommend wrapper and normal inlay, uncovers the recommend tab and, on the first
	/// visit, builds the list through coBuildEventList while m_tablock is held.
	/// </summary>
	private void SetTabRecommend() 
    {
		TableViewNowWrapper.SetActive( false );
		TableViewScheduleWrapper.SetActive( false );
		TableViewRecommendWrapper.SetActive( true );
        TableViewForceWrapper.SetActive(false);

        InlayNormal.SetActive(true);
        InlayForceOpen.SetActive(false);


        if (TabCovoerNow != null)
        {
            TabCovoerNow.SetActive(true);
        }
        if (TabCovoerSchedule != null)
        {
            TabCovoerSchedule.SetActive(true);
        }
        if (TabCovoerRecommend != null)
        {
            TabCovoerRecommend.SetActive(false);
        }
        if (TabCovoerForce != null)
        {
            TabCovoerForce.SetActive(true);
        }

        if (m_ButtonSingle != null)
        {
            m_ButtonSingle.SetActive(true);
        }
        if (m_ButtonDoubleLeft != null)
        {
            m_ButtonDoubleLeft.SetActive(false);
        }
        if (m_ButtonDoubleRight != null)
        {
            m_ButtonDoubleRight.SetActive(false);
        }


		if (!m_RecommendListBuiltComplete)
		{
			m_tablock = true;

			StartCoroutine( coBuildEventList() );
		}
	}

	/// <summary>
	/// Same pattern as SetTabRecommend for the Now tab; it also hides ScheduleHintButton, which the
	/// schedule and force-open tabs may have shown.
	/// </summary>
	private void SetTabNow() 
    {
		TableViewNowWrapper.SetActive( true );
		TableViewScheduleWrapper.SetActive( false );
		TableViewRecommendWrapper.SetActive( false );
        TableViewForceWrapper.SetActive(false);

        InlayNormal.SetActive(true);
        InlayForceOpen.SetActive(false);

        if (TabCovoerNow != null)
        {
            TabCovoerNow.SetActive(false);
        }
        if (TabCovoerSchedule != null)
        {
            TabCovoerSchedule.SetActive(true);
        }
        if (TabCovoerRecommend != null)
        {
            TabCovoerRecommend.SetActive(true);
        }
        if (TabCovoerForce != null)
        {
            TabCovoerForce.SetActive(true);
        }

        if (this.ScheduleHintButton != null)
        {
            this.ScheduleHintButton.SetActive(false);
        }

        if (m_ButtonSingle != null)
        {
            m_ButtonSingle.SetActive(true);
        }
        if (m_ButtonDoubleLeft != null)
        {
            m_ButtonDoubleLeft.SetActive(false);
        }
        if (m_ButtonDoubleRight != null)
        {
            m_ButtonDoubleRight.SetActive(false);
        }


		if (!m_EventlistBuiltComplete)
		{
			m_tablock = true;

			StartCoroutine( coBuildEventList() );
		}
	}

	/// <summary>
	/// Values of m_currentForceTab other than the two FORCE_TAB_INFO members fall through the
	/// switch and change nothing.
	/// </summary>
	private void SetTabForceOpen()
    {
        switch (m_currentForceTab)
        {
            case (int)FORCE_TAB_INFO.NORMAL:
                this.SetForceTabNormal();
                break;
            case (int)FORCE_TAB_INFO.REBIRTH:
                this.SetForceTabRebirth();
                break;
        }
	}

    /// <summary>
    /// クリスタル開放タブ：通常
    /// </summary>
    private void SetForceTabNormal()
    {
        TableViewNowWrapper.SetActive(false);
        TableViewScheduleWrapper.SetActive(false);
        TableViewRecommendWrapper.SetActive(false);
        TableViewForceWrapper.SetActive(true);

        InlayNormal.SetActive(false);
        InlayForceOpen.SetActive(true);
        this.ForceOpenNormalObject.SetActive(true);
        this.ForceOpenRebirthObject.SetActive(false);
        this.ForceOpenRebirthNoEvent.SetActive(false);
        this.ForceOpenRebirthWithNotEvent.SetActive(false);

        if (this.ScheduleHintButton != null)
        {
            this.ScheduleHintButton.SetActive(true);
        }

        if (TabCovoerNow != null)
        {
            TabCovoerNow.SetActive(true);
        }
        if (TabCovoerSchedule != null)
        {
            TabCovoerSchedule.SetActive(true);
        }
        if (TabCovoerRecommend != null)
        {
            TabCovoerRecommend.SetActive(true);
        }
        if (TabCovoerForce != null)
        {
            TabCovoerForce.SetActive(false);
        }


        if (m_ButtonSingle != null)
        {
            m_ButtonSingle.SetActive(false);
        }
        if (m_ButtonDoubleLeft != null)
        {
            m_ButtonDoubleLeft.SetActive(true);
        }
        if (m_ButtonDoubleRight != null)
        {
            m_ButtonDoubleRight.SetActive(true);
        }


        if (!m_ForceOpenListBuiltComplete)
        {
            m_tablock = true;

            StartCoroutine(coBuildEventList());
        }
    }

    /// <summary>
    /// クリスタル開放タブ：再生産用
    /// </summary>
    private void SetForceTabRebirth()
    {
        TableViewNowWrapper.SetActive(false);
        TableViewScheduleWrapper.SetActive(false);
        TableViewRecommendWrapper.SetActive(false);
        TableViewForceWrapper.SetActive(true);

        InlayNormal.SetActive(false);
        InlayForceOpen.SetActive(true);
        this.ForceOpenNormalObject.SetActive(false);
        this.ForceOpenRebirthObject.SetActive(true);

        if (this.ScheduleHintButton != null)
        {
            // ScheduleHintButtonの中身はforce open時の「！」
            this.ScheduleHintButton.SetActive(true);
        }
        int maxStep = masterDataManager.Instance.getMaxStepMonsterMasterData(m_forceOpenRebirthCategoryId);
        var mm = masterDataManager.Instance.getEvolutionMonsterMasterData(m_forceOpenRebirthCategoryId, maxStep);

        string relationMonsterText = UIUtil.Format(UIManager.LocalizeKey("REBIRTH_NEED_MONSTER_TEXT", "{0}に必要なモンスター"), mm.MonsterName);
        relationMonsterText += "\n" + UIManager.LocalizeKey("POPUP_EVENT_LIST_FORCE_MESSAGE_TEXT");
        ForceOpenRebirthMonsterText.text = relationMonsterText;
        MonsterManager.SetMonsterIconTexture(mm.MonsterId, ForceOpenRebirthMonsterIcon);

        if (TabCovoerNow != null)
        {
            TabCovoerNow.SetActive(true);
        }
        if (TabCovoerSchedule != null)
        {
            TabCovoerSchedule.SetActive(true);
        }
        if (TabCovoerRecommend != null)
        {
            TabCovoerRecommend.SetActive(true);
        }
        if (TabCovoerForce != null)
        {
            TabCovoerForce.SetActive(false);
        }


        if (m_ButtonSingle != null)
        {
            m_ButtonSingle.SetActive(false);
        }
        if (m_ButtonDoubleLeft != null)
        {
            m_ButtonDoubleLeft.SetActive(true);
        }
        if (m_ButtonDoubleRight != null)
        {
            m_ButtonDoubleRight.SetActive(true);
        }

        if (!m_ForceOpenListBuiltComplete)
        {
            m_tablock = true;

            StartCoroutine(coBuildEventList());
        }
    }

    /// <summary>
    /// Requests user completion data with outOfDivinePalaceFlg set. The two method names are passed
    /// in the same positions where GetScheduleList passes ScheduleSuccess and ScheduleFail; netUIOn
    /// false is the last argument.
    /// </summary>
    private void DivinePalaceAPI()
    {
        const bool netUIOn = false;

        // API呼び出し 
        APIAccessParameter param = new APIAccessParameter();
        param.m_parameterDictionary = new Dictionary<string, object>();
        param.m_parameterDictionary.Add("outOfDivinePalaceFlg", true);
        APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_DATA, this, "SuccessAPI", "DivinePalaceAPI", param, netUIOn);
    }

	/// <summary>
	/// Waits two frames so the just-activated wrapper is laid out before rows are added. The
	/// Schedule tab is not handled here because SetTabSuchedule builds its own list.
	/// </summary>
	private IEnumerator coBuildEventList()
	{
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (m_currentTab == (int)TAB_INFO.NOW)
		{
			BuildEventList();
		}

		else if (m_currentTab == (int)TAB_INFO.RECOMMEND)
		{
			BuildRecommendEventList();
        }
        else if (m_currentTab == (int)TAB_INFO.FORCEOPEN)
        {
            // Only starts the init coroutine; that coroutine clears m_tablock itself when it
            // finishes, but the line below clears it first.
            StartCoroutine(this.coForceOpenListInit(this.OnTapForceSetting));
        }

		m_tablock = false;
	}


    /// <summary>
    /// Progress flags for coForceOpenListInit. InitSetting is set on first entry so any later call
    /// returns at once; the two stage flags record the API fetch and the dictionary build. Nothing
    /// in this class resets them, so initialisation happens once per window instance.
    /// </summary>
    private bool m_completeForceOpenInit = false;
    private bool m_completeForceOpenInitSetting = false;
    private bool m_completeForceOpenAPIRecieve = false;
    private bool m_completeForceOpenSearchDataCreate = false;
    /// <summary>
    /// クリスタル開放一覧の初期化
    /// </summary>
    private IEnumerator coForceOpenListInit(Action cb = null)
    {
        if (m_completeForceOpenInit == true)
        {
            yield break;
        }
        if(this.m_completeForceOpenInitSetting == true)
        {
            yield break;
        }
        m_completeForceOpenInitSetting = true;

        // Stage one: skip the request when completion data is already available, otherwise wait
        // each frame until SuccessAPI sets the flag.
        if (this.m_completeForceOpenAPIRecieve == false)
        {
            this.ForceOpenAPIRecieve();
        }
        while (this.m_completeForceOpenAPIRecieve == false)
        {
            yield return new WaitForEndOfFrame();
        }

        // Stage two builds m_ForceOpenEventDictionary; the spinner covers it and is closed before
        // the callback opens the settings modal.
        UIManager.ShowOverlay("Spinner");

        if (this.m_completeForceOpenSearchDataCreate == false)
        {
            this.ForceOpenSearchDataCreate();
        }
        while (this.m_completeForceOpenSearchDataCreate == false)
        {
            yield return new WaitForEndOfFrame();
        }
        m_completeForceOpenInit = true;

        UIManager.CloseOverlay("Spinner");
        m_tablock = false;

        if (cb != null)
        {
            cb();
        }
    }

    /// <summary>
    /// 完了データの取得
    /// </summary>
    private void ForceOpenAPIRecieve()
    {
        if (masterDataManager.Instance.userCompletionData.IsDataAvailable())
        {
            this.m_completeForceOpenAPIRecieve = true;
            return;
        }
        this.DivinePalaceAPI();
    }

    /// <summary>
    /// 完了データの取得が終了した時に呼ばれるコールバック
    /// </summary>
    private void SuccessAPI()
    {
        this.m_completeForceOpenAPIRecieve = true;
    }

    /// <summary>
    /// クリスタル解放のイベント検索データを作る
    /// </summary>
    private void ForceOpenSearchDataCreate()
    {
        // 再読み込みの場合は生成しない
        if (m_ForceOpenEventDictionary == null || m_ForceOpenEventDictionary.Count <= 0)
        {
            Dictionary<int, WorldStageMasterData> stageDataList = masterDataManager.Instance.worldStageMasterDataList;
            if (stageDataList == null)
            {
                return;
            }
            m_ForceOpenEventDictionary = new Dictionary<int, ForceOpenEventData>();
            m_ForceOpenEventDictionary.Clear();
            Dictionary<int, ForceOpenEventData> forceOpenDictionary = new Dictionary<int, ForceOpenEventData>();
            forceOpenDictionary.Clear();
            foreach (var stageData in stageDataList)
            {
                if (stageData.Value == null || !stageData.Value.CanForceOpenFlg)
                {
                    continue;
                }
                ForceOpenEventData forceOpenEventData = new ForceOpenEventData();
                forceOpenEventData.SetData(stageData.Value);
                if (forceOpenEventData.isCanForceOpen)
                {
                    forceOpenDictionary[forceOpenEventData.monsterId] = forceOpenEventData;
                    // 副ボス対応
                    // サブボスのモンスターIDも登録する
                    if (stageData.Value.SubBossMonsterIds.Count > 0)
                    {
                        foreach (int subBossId in stageData.Value.SubBossMonsterIds)
                        {
                            forceOpenEventData = new ForceOpenEventData();
                            forceOpenEventData.SetData(stageData.Value, subBossId);
                            forceOpenDictionary[subBossId] = forceOpenEventData;
                        }
                    }
                }
            }

            Dictionary<int, monsterMasterData> monsterDataList = masterDataManager.Instance.monsterMasterDataList;
            List<monsterMasterData> tmpMonsterList = new List<monsterMasterData>();
            tmpMonsterList.Clear();
            List<int>  monsterCateIDList = new List<int>();   //モンスター図鑑順の並び
            monsterCateIDList.Clear();

            foreach (int monsterCateID in forceOpenDictionary.Keys)
            {
                // The dictionary indexer requires every collected id to exist in
                // monsterMasterDataList; a missing id throws KeyNotFoundException.
                tmpMonsterList.Add(monsterDataList[monsterCateID]);
            }

            tmpMonsterList.Sort((monsterMasterData a, monsterMasterData b) =>
            {                
                return a.MonsterCollectionId.CompareTo(b.MonsterCollectionId);
            });

            foreach (monsterMasterData value in tmpMonsterList)
            {                
                m_ForceOpenEventDictionary[value.MonsterCategoryId] = forceOpenDictionary[value.MonsterId];
            }

        }
        this.m_completeForceOpenSearchDataCreate = true;
    }


    /// <summary>
    /// スケジュールタブ
    /// </summary>
    private void SetTabSuchedule()
	{
		TableViewNowWrapper.SetActive( false );
		TableViewScheduleWrapper.SetActive( true );
		TableViewRecommendWrapper.SetActive( false );
        TableViewForceWrapper.SetActive(false);

        InlayNormal.SetActive(true);
        InlayForceOpen.SetActive(false);

        if (TabCovoerNow != null)
        {
            TabCovoerNow.SetActive(true);
        }
        if (TabCovoerSchedule != null)
        {
            TabCovoerSchedule.SetActive(false);
        }
        if (TabCovoerRecommend != null)
        {
            TabCovoerRecommend.SetActive(true);
        }
        if (TabCovoerForce != null)
        {
            TabCovoerForce.SetActive(true);
        }

        if (this.ScheduleHintButton != null)
        {
            this.ScheduleHintButton.SetActive(false);
        }

        if (m_ButtonSingle != null)
        {
            m_ButtonSingle.SetActive(true);
        }
        if (m_ButtonDoubleLeft != null)
        {
            m_ButtonDoubleLeft.SetActive(false);
        }
        if (m_ButtonDoubleRight != null)
        {
            m_ButtonDoubleRight.SetActive(false);
        }
        UIManager.ShowOverlay("Spinner");

        UIWrapContentMulti wrap = TableViewSchedule.GetComponent<UIWrapContentMulti> ();
        wrap.ClearGroups();

		// GameObject.Destroy only takes effect at the end of the frame, which is why ScheduleSet
		// waits a frame before rebuilding from cached data.
		foreach (Transform child in TableViewSchedule.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
        if (this.ScheduleHintButton != null && masterDataManager.Instance.eventSchedulePushFlg)
        {
            this.ScheduleHintButton.SetActive(true);
        }

        GetScheduleList();
	}

    /// <summary>
    /// Runs after m_tablock clears. A first visit, seen as a zero STAGE_FORCE_OPEN_FIRSTDISP pref,
    /// shows the three-board hint or its repayment variant. Otherwise, when the repayment campaign
    /// is valid and its pref is zero, the two-board repayment hint is shown. Setting m_currentTab
    /// here does not switch tabs; the final board tap calls ChangeTab because isChangeTab is true.
    /// </summary>
    private IEnumerator CheckForForceOpenTutorial()
    {
        while (m_tablock)
        {
            yield return new WaitForEndOfFrame();
        }

        if (QuestManager.Instance.IsChallengeRare4EventStage() == true &&
            ElestPrefs.GetInt("STAGE_FORCE_OPEN_FIRSTDISP") == 0)
        {
            if (masterDataManager.Instance.userEtcData.IsCampaignValid(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_REPAYMENT))
            {
                this.ShowStageForceOpenHintRepayment(true);
            }
            else
            {
                this.ShowStageForceOpenHint(true);
            }
            m_currentTab = (int)TAB_INFO.FORCEOPEN;
        }
        else if (QuestManager.Instance.IsChallengeRare4EventStage() == true &&
            ElestPrefs.GetInt("STAGE_FORCE_OPEN_REPAYMENT") == 0
            && masterDataManager.Instance.userEtcData.IsCampaignValid(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_REPAYMENT))
        {
            this.ShowRepaymentHint(true);
            m_currentTab = (int)TAB_INFO.FORCEOPEN;
        }
    }

    /// <summary>
    /// Each tab handler ignores taps while m_tablock is set, then records the tab and lets
    /// ChangeTab do the switching.
    /// </summary>
    public void OnTapNowTab()
    {
        if (m_tablock)
        {
            return;
        }

        m_currentTab = (int) TAB_INFO.NOW;
		ChangeTab();
	}
    public void OnTapScheduleTab()
    {
        if (m_tablock)
        {
            return;
        }

        m_currentTab = (int)TAB_INFO.SCHEDULE;
		ChangeTab();
	}
    public void OnTapRecommendTab()
    {
        if (m_tablock)
        {
            return;
        }

        m_currentTab = (int)TAB_INFO.RECOMMEND;
		ChangeTab();
	}

    /// <summary>
    /// Until IsChallengeRare4EventStage is true the tab cannot be entered; a one-button modal with
    /// the localized error is shown and m_currentTab is left unchanged.
    /// </summary>
    public void OnTapForceTab()
    {
        if (m_tablock)
        {
            return;
        }
        if (QuestManager.Instance.IsChallengeRare4EventStage() == false)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("Title", UIManager.LocalizeTitleKey("STAGE_FORCE_OPEN_ERROR", "星3試練をクリアしましょう"));
            d.Add("Message", UIManager.LocalizeKey("STAGE_FORCE_OPEN_ERROR", "星3試練をクリアすることで、好きな試練モンスターをクリスタル開放できるようになります"));
            d.Add("Layout", ModalMessage.Layout.ONE_BUTTON);

            UIManager.ShowModal("ModalMessage", d);
            return;
        }
        m_currentTab = (int)TAB_INFO.FORCEOPEN;
        ChangeTab();
    }

    /// <summary>
    /// The same hint button opens the push-notification tips on the Schedule tab and replays the
    /// force-open tutorial, without a tab change, on the force-open tab; other tabs do nothing.
    /// </summary>
    public void OpenScheduleHint()
    {
        if (m_currentTab == (int)TAB_INFO.SCHEDULE)
        {

            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("TipsTitle", UIManager.LocalizeTitleKey("SCHEDULE_PUSH_HINT"));
            d.Add("TipsMessage", UIManager.LocalizeKey("SCHEDULE_PUSH_HINT"));
            UIManager.ShowModal("PopupTips", d);
        }
        else if (m_currentTab == (int)TAB_INFO.FORCEOPEN)
        {
            this.ShowStageForceOpenHint(false);
        }
    }

	//スケジュールリストを更新
	private void GetScheduleList()
	{
        if (SCHEDULE_LIST_VALID_TIME < masterDataManager.Instance.worldQuestData.GetPastTimeFromSchedueGet())
        {
            APIAgent.Instance.Access(APIAccessId.ID.WORLD_GET_SUCHEDULE_EVENT_INFO, this, "ScheduleSuccess", "ScheduleFail");
        }
        else
        {
            StartCoroutine(ScheduleSet());
        }
	}

    /// <summary>
    /// One frame of delay lets the rows destroyed in SetTabSuchedule disappear before
    /// ScheduleSuccess rebuilds the list.
    /// </summary>
    private IEnumerator ScheduleSet()
    {
        yield return new WaitForEndOfFrame();

        this.ScheduleSuccess();
    }

	//イベントリストが更新された時に呼ばれるコールバック
	public void RebuildPresentList()
	{
        IsLock = false;

		StartCoroutine( RebuildEventListWait() );
		UIManager.ShowOverlay( "Spinner" );
	}

    /// <summary>
    /// Resets the scroll position and momentum before and after adding the two present groups so
    /// the view does not spring while rows change.
    /// </summary>
    private IEnumerator RebuildPresentListWait()
    {
        Debug.LogWarning(">>Rebuild only presents");

        yield return new WaitForEndOfFrame();

        UIWrapContentMulti wrap = TableViewNow.GetComponent<UIWrapContentMulti> ();
        UIScrollView view = ScrollViewPanel.GetComponent<UIScrollView>();

        view.DisableSpring();
        view.currentMomentum = Vector3.zero;
        view.MoveToPosition(Vector3.zero);
        view.DisableSpring();
        wrap.WrapContent(false, true);

        List<GameObject> preloadObjects = new List<GameObject>();
        BuildPresentsWithItems(wrap, preloadObjects);
        BuildPresentsSmall( wrap, preloadObjects );
        
        view.DisableSpring();
        view.currentMomentum = Vector3.zero;
        view.MoveToPosition(Vector3.zero);
        view.DisableSpring();
        wrap.WrapContent(false, true);

        UIManager.CloseOverlay( "Spinner" );
    }

    /// <summary>
    /// Removes every row except the sub scroll panel itself, empties that panel, waits a frame for
    /// the deferred destroys, then rebuilds; BuildEventList closes the spinner opened by
    /// RebuildPresentList.
    /// </summary>
    private IEnumerator RebuildEventListWait()
    {
        Debug.LogWarning(">>Rebuild all events");
        UIWrapContentMulti wrap = TableViewNow.GetComponent<UIWrapContentMulti> ();
        wrap.ClearGroups ();

        foreach (Transform child in TableViewNow.transform)
        {
            if (child.gameObject != ScrollViewSubPanel_Shirens.gameObject)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
        foreach (Transform execptChild in ScrollViewSubPanel_Shirens.transform)
        {
            GameObject.Destroy(execptChild.gameObject);
        }

        yield return new WaitForEndOfFrame();

        BuildEventList();
        wrap.WrapContent(false, true);
    }

    /// <summary>
    /// The three present builders split valid items by flag bits: this one takes items with bit 32
    /// clear and bits 1 and 2 both set. With flags 3 an item lands here, with 1 in
    /// BuildPresentsSmall, with 33 in BuildPresentsLarge. A null list argument is replaced by a new
    /// local list.
    /// </summary>
    private void BuildPresentsWithItems(UIWrapContentMulti wrap, List<GameObject> preloadObjects)
	{
		if(preloadObjects == null) preloadObjects = new List<GameObject>();
        preloadObjects.Clear ();

		if (masterDataManager.Instance.presentInfoList != null)
		{
			// データをウィジェット化
			foreach (PresentInfoItem Info in masterDataManager.Instance.presentInfoList.GetAllPresentItems())
			{
				if (Info != null)
				{
					if (Info.IsValid() && ((Info.Flags & 32) == 0) && (Info.Flags & 1) > 0 && (Info.Flags & 2) > 0)
					{
						GameObject obj = LoadPresentInfoItem(Info);
						if (obj != null)
						{
							preloadObjects.Add(obj);
						}
					}
				}
			}

			if(preloadObjects.Count > 0) {
                wrap.RegisterGroup("PresentItemsWithPresents", EVENT_BOX_SIZE_SS, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
            }
            preloadObjects.Clear ();
		}
	}

    /// <summary>
    /// Takes valid items with bit 32 set and builds them with the large widget at size L.
    /// </summary>
    private void BuildPresentsLarge(UIWrapContentMulti wrap, List<GameObject> preloadObjects)
	{
		if(preloadObjects == null) preloadObjects = new List<GameObject>();
		preloadObjects.Clear ();
		
		if (masterDataManager.Instance.presentInfoList != null)
		{
			// データをウィジェット化
			foreach (PresentInfoItem Info in masterDataManager.Instance.presentInfoList.GetAllPresentItems())
			{
				if (Info != null)
				{
					if (Info.IsValid() && ((Info.Flags & 32) > 0 ))
					{
                        GameObject obj = LoadPresentInfoItem(Info, true);
						if (obj != null)
						{
							preloadObjects.Add(obj);		
						}
					}
				}
			}
			
			if(preloadObjects.Count > 0) {
                wrap.RegisterGroup("PresentItemsLarge", EVENT_BOX_SIZE_L, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
			}
			preloadObjects.Clear ();
		}
	}

    /// <summary>
    /// Takes valid items with bit 32 clear that lack bit 1 or bit 2, the exact complement of
    /// BuildPresentsWithItems within bit-32-clear items, so every valid item falls into one of the
    /// three groups.
    /// </summary>
    private void BuildPresentsSmall(UIWrapContentMulti wrap, List<GameObject> preloadObjects)
    {
		if(preloadObjects == null) preloadObjects = new List<GameObject>();
		preloadObjects.Clear ();

		if (masterDataManager.Instance.presentInfoList != null )
        {
            // データをウィジェット化
            foreach (PresentInfoItem Info in masterDataManager.Instance.presentInfoList.GetAllPresentItems()) 
            {
                if (Info != null) 
                {
					if (Info.IsValid() && ((Info.Flags & 32) == 0 ))
					{
						if((Info.Flags & 1) == 0 || (Info.Flags & 2) == 0)
						{
							GameObject obj = LoadPresentInfoItem(Info);
							if (obj != null)
							{
								preloadObjects.Add(obj);		
							}
						}
					}
                }
            }

			if(preloadObjects.Count > 0) {
                wrap.RegisterGroup("PresentItems", EVENT_BOX_SIZE_SS, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
			}
			preloadObjects.Clear ();
        }
    }

    #region schedule

	//スケジュールのリストを更新
	private void RebuildScheduleList()
	{
        IsLock = false;

        StartCoroutine(RebuildScheduleListWait());
		UIManager.ShowOverlay( "Spinner" );
	}

    /// <summary>
    /// Destroys the old rows, waits a frame so the destroys complete, then rebuilds and refreshes
    /// the wrap.
    /// </summary>
    private IEnumerator RebuildScheduleListWait()
    {
        UIWrapContentMulti wrap = TableViewSchedule.GetComponent<UIWrapContentMulti> ();
        wrap.ClearGroups ();

        foreach (Transform child in TableViewSchedule.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        yield return new WaitForEndOfFrame();

        BuildScheduleList();
        wrap.WrapContent(false, true);
    }

    /// <summary>
    /// Called by name from the schedule API and directly from ScheduleSet. It returns early if
    /// TableViewSchedule is missing, which leaves m_tablock set.
    /// </summary>
    private void ScheduleSuccess()
    {
        if (TableViewSchedule == null)
        {
            return;
        }
		UIManager.CloseOverlay( "Spinner" );

        BuildScheduleList();

		m_tablock = false;

        UIWrapContentMulti wrap = TableViewSchedule.GetComponent<UIWrapContentMulti>();
        wrap.WrapContent(false, true);
	}

	/// <summary>
	/// Only unlocks; the rows destroyed in SetTabSuchedule are not rebuilt, so the Schedule tab
	/// stays empty until the next visit.
	/// </summary>
	private void ScheduleFail()
	{
		UIManager.CloseOverlay( "Spinner" );
		m_tablock = false;
	}

    /// <summary>
    /// Seed schedule events grouped by WorldStageId; rebuilt by CreateSeedScheduleEventItemList on
    /// every schedule build.
    /// </summary>
    private Dictionary<int, List<WorldSeedEventInfo>> m_SeedItemList = new Dictionary<int, List<WorldSeedEventInfo>>();

    /// <summary>
    /// Example: three seed entries with stage ids 5, 5 and 7 give {5: [a, b], 7: [c]}, which
    /// BuildScheduleList turns into at most two daily widgets.
    /// </summary>
    private void CreateSeedScheduleEventItemList()
    {
        m_SeedItemList.Clear();

        Dictionary<int,WorldSeedEventInfo> items = masterDataManager.Instance.worldQuestData.worldSeedScheduleEventInfo;
        if (items != null) {
            if (items.Count > 0) {
                foreach (var item in items) {
                    if (m_SeedItemList.ContainsKey(item.Value.WorldStageId)) {
                        m_SeedItemList [item.Value.WorldStageId].Add (item.Value);
                    } else {
                        m_SeedItemList [item.Value.WorldStageId] = new List<WorldSeedEventInfo> ();
                        m_SeedItemList [item.Value.WorldStageId].Add (item.Value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Registers groups in a fixed order: tower (L), treasures (L), soul gates (S), pooled event
    /// rows (M) and single events (M). Each group is added only when it has at least one item, and
    /// the shared preloadObjects list is cleared after each group.
    /// </summary>
    private void BuildScheduleList()
    {
		UIManager.CloseOverlay( "Spinner" );

        List<GameObject> preloadObjects = new List<GameObject>();
        UIWrapContentMulti wrap = TableViewSchedule.GetComponent<UIWrapContentMulti> ();
        wrap.ClearGroups ();

		// トワータワー
		WorldTowerEventInfo towerinfo = masterDataManager.Instance.worldQuestData.towerScheduleEventInfo;
		if (towerinfo != null)
		{
			GameObject obj = LoadToworScheduleEventItem(towerinfo);
			if (obj != null) {
				preloadObjects.Add(obj);
			}
		}

        if (preloadObjects.Count > 0) {
			wrap.RegisterGroup("towerScheduleEventInfo", EVENT_BOX_SIZE_L, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
		}
        preloadObjects.Clear ();

        // トレジャー
        List<TreasureEventInfo> info = masterDataManager.Instance.worldQuestData.treasureScheduleEventInfo;
        if (info.Count > 0)
        {
            for (int i = 0; i < info.Count; i++)
            {
                GameObject obj = LoadTreasureScheduleEventItem(info[i]);
                if (obj != null)
                {
                    preloadObjects.Add(obj);
                }
            }
        }

        if (preloadObjects.Count > 0) {
			wrap.RegisterGroup("TreasureEvent", EVENT_BOX_SIZE_L, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
		}
        preloadObjects.Clear ();

        // 召喚の魂門
        this.CreateSeedScheduleEventItemList();
        if (m_SeedItemList.Count > 0)
        {
            foreach (KeyValuePair<int, List<WorldSeedEventInfo>> p in m_SeedItemList)
            {
                GameObject obj = LoadDailyScheduleListItem(p.Value);
                if (obj != null)
                {
                    preloadObjects.Add(obj);
                }
            }
        }

        if (preloadObjects.Count > 0) {
			wrap.RegisterGroup("SoulGate", EVENT_BOX_SIZE_S, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
		}
        preloadObjects.Clear ();

		// EventInfo
		Dictionary<int, WorldEventInfo> infoes = masterDataManager.Instance.worldQuestData.worldEventScheduleInfo;
        // m_scheduleEventList mixes push-only entries, which carry a stageId, with entries that
        // carry a WorldEventInfo; UpdateScheduleEvent tells them apart by whether info is null.
        m_scheduleEventList.Clear();
        List<EventScheulePushInfo> pushinfoes = masterDataManager.Instance.worldQuestData.worldEventSchedulePushInfo;
        if (pushinfoes.Count > 0)
        {
           Debug.LogWarning("regist list Count : " + pushinfoes.Count);
            for(int i = 0;i<pushinfoes.Count;++i)
			{
                EventScheulePushInfo item = pushinfoes[i];
                Debug.LogWarning("pushinfo id : " + item.pushId + "   stageId: "+ item.stageId);
				// Only push entries whose pushId string equals "0" are taken, and only when their
				// stage exists in master data; int.Parse throws FormatException on a non-numeric
				// stageId.
				if (item.pushId == "0")
				{
					Debug.LogWarning("is stage null? : "+ (masterDataManager.Instance.getWorldStageMasterData(int.Parse(item.stageId)) == null));
                    WorldStageMasterData stageInfo = masterDataManager.Instance.getWorldStageMasterData(int.Parse(item.stageId));
                    if (stageInfo == null)
					{
						continue;
                    }
                    ScheduleEventWrapper data = new ScheduleEventWrapper();
					data.stageId = int.Parse(item.stageId);
					m_scheduleEventList.Add(data);
				}
			}
		}
        if (infoes.Count > 0)
        {
            foreach (KeyValuePair<int, WorldEventInfo> p in infoes)
            {
                // Zero push seconds is still included here, while the Load*Schedule helpers
                // require a value greater than zero.
                if (0 <= masterDataManager.Instance.worldQuestData.GetSchedulePushSecond(p.Value.PushBaseSecond))
                {
                    ScheduleEventWrapper data = new ScheduleEventWrapper();
                    data.info = p.Value;
                    m_scheduleEventList.Add(data);
                }
			}
        }
        if (m_scheduleEventList.Count > 0)
        {
            GameObject prefab = Resources.Load<GameObject>("UIWidgets/LIstPartEvent");
            // Pooled group: at most 5 row widgets are created from the prefab and reused across
            // all entries through UpdateScheduleEvent; with 12 entries, 5 widgets show indices 0
            // to 11 as the list scrolls.
            wrap.RegisterGroup("LIstPartEvent", EVENT_BOX_SIZE_M, m_scheduleEventList.Count > 5 ? 5 : m_scheduleEventList.Count, m_scheduleEventList.Count, prefab, null, UpdateScheduleEvent);

        }

        // SingleEventInfos
        Dictionary<int, WorldSingleEventInfo> singleinfos = masterDataManager.Instance.worldQuestData.worldSingleEventScheduleInfo;
		if (singleinfos.Count > 0)
		{
			foreach (KeyValuePair<int, WorldSingleEventInfo> p in singleinfos)
			{
				GameObject obj = LoadScheduleSingleEventItem(p.Value);
				if (obj != null)
				{
					preloadObjects.Add(obj);
				}
			}
		}

        if (preloadObjects.Count > 0) {
			wrap.RegisterGroup("SoloMirage", EVENT_BOX_SIZE_M, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
		}
        preloadObjects.Clear ();
    }

    /// <summary>
    /// スケジュールイベントのデータを更新する
    /// </summary>
    /// <param name="gobj"></param>
    /// <param name="index"></param>
    /// <param name="realIndex"></param>
    public void UpdateScheduleEvent(GameObject gobj, int index, int realIndex)
    {
        realIndex = realIndex < 0 ? -realIndex : realIndex;
        ScheduleEventWrapper data = m_scheduleEventList[realIndex];
        WorldEventInfo info = data.info;
        ListPartEvent part = gobj.GetComponent<ListPartEvent>();
        Dictionary<string, object> d = new Dictionary<string, object>();
		if (info != null)
		{
			d.Add("WorldEventScheduleInfo", info);
		}
		else 
		{
            d.Add("PushSchedule", data.stageId);      // タイマー確認時に自分でハンドリングするため
		}
        d.Add("tabType", m_currentTab);
        part.Initialize(d);
		part.SetTabSucheduleAction = RebuildScheduleList;
        part.Parent = this;
    }
    #endregion schedule

    private void ListTimer_Start()
    {
    }
    private void ListTimer_Stop()
    {
    }
    private void ListTimer_Reset()
    {
    }
    /// <summary>
    /// Labels for the checkpoints in BuildEventList that call ListTimer_DisplayTime.
    /// </summary>
    private enum TimerState
    {
        COUNT = 0,
        PRESENTS,
        TOWER_FORCE,
        CHAMPION_GRAND,
        TREASURE,
        DESCENT,
        PRESENTS_LARGE,
        PRESENTS_SMALL,
        SOUL_GATE,
        BORG_COIN,
        SHIREN,
        SHIREN_RECOMMEND,
        SHIREN_UPDATE,
        MIRAGE,
        TRADE
    };
    private void ListTimer_DisplayTime(TimerState tstate)
    {
    }
    /// <summary>
    /// EventList sums the Get*Count helpers plus optional events, but the unconditional increment
    /// below makes it at least 1, so the build block runs on every call. Groups are registered in
    /// this order: presents with items, force-open event and tower, championship and solo towers,
    /// treasures, descent, large presents, small presents, soul gates, borg, pooled trials,
    /// single-event summary, trades.
    /// </summary>
    private void BuildEventList()
	{
        ListTimer_Start();
		UIManager.CloseOverlay( "Spinner" );
       
        // データをウィジェット化
        int EventList = GetSingleEventCount() + GetSeedEventCount() + GetInfoCount() + GetEventCount() + GetToworEventCount() + GetTradeEventCount();
        if (masterDataManager.Instance.worldQuestData.IsDescentEventOpened)
		{
			EventList++;
		}
        if (masterDataManager.Instance.worldQuestData.worldSingleEventInfoHeader != null)
        {
            EventList++;
        }
        EventList++;

        // バランスイベント
        WorldEventInfo forceOpenEventInfo = masterDataManager.Instance.getWorldEventInfoByEventId(ForceStageInfo.FORCE_OPENED_EVENT_ID);
        // 試練は一個のみ
        if (forceOpenEventInfo != null && forceOpenEventInfo.IsOpenTime() && forceOpenEventInfo.GetAnotherEvent() == null)
        {
            EventList++;
        }
        if (WorldData.worldChampionshipEventInfo != null && WorldData.worldChampionshipEventInfo.IsValid)
        {
            EventList++;
        }
        this.ListTimer_DisplayTime(TimerState.COUNT);

        if (EventList > 0)
        {
            List<GameObject> preloadObjects = new List<GameObject>();
            UIWrapContentMulti wrap = TableViewNow.GetComponent<UIWrapContentMulti> ();
			wrap.ClearGroups ();

            BuildPresentsWithItems(wrap, preloadObjects);
            this.ListTimer_DisplayTime(TimerState.PRESENTS);

            // 試練
            if (forceOpenEventInfo != null && forceOpenEventInfo.IsOpenTime() && forceOpenEventInfo.GetAnotherEvent() == null)
            {
                GameObject obj = LoadForceOpenEventItem(forceOpenEventInfo);
                if (obj != null)
                {
                    preloadObjects.Add(obj);
                }
            }
            // トワータワー
            if (GetToworEventCount() > 0)
            {
                GameObject obj = LoadToworEventItem(WorldData.towerEventInfo);
                if (obj != null)
                {
                    preloadObjects.Add(obj);
                }
            }
            if (preloadObjects.Count > 0)
            {
                wrap.RegisterGroup("LIstPartSingleEvent", EVENT_BOX_SIZE_L, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
            }
            preloadObjects.Clear();
            this.ListTimer_DisplayTime(TimerState.TOWER_FORCE);

            // チャンピオンシップ
            if (WorldData.worldChampionshipEventInfo != null && WorldData.worldChampionshipEventInfo.IsValid)
            {
                GameObject obj = LoadChampionShipEventItem(WorldData.worldChampionshipEventInfo);
                if (obj != null)
                {
                    preloadObjects.Add(obj);
                }
            }
            // soloTowerInfoList and treasureEventInfo are read without null checks, unlike the
            // Get*Count helpers that guard treasureEventInfo.
            if (WorldData.soloTowerInfoList.Count > 0)
            {
                for (int i = 0; i < WorldData.soloTowerInfoList.Count; i++)
                {
                    if (WorldData.soloTowerInfoList[i].IsValid)
                    {
                        GameObject obj = LoadSoloTowerEventItem(WorldData.soloTowerInfoList[i]);
                        if (obj != null)
                        {
                            preloadObjects.Add(obj);
                        }
                    }
                }
            }
            if (preloadObjects.Count > 0)
            {
                wrap.RegisterGroup("soloTowerInfoList", EVENT_BOX_SIZE_L, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
            }
            preloadObjects.Clear();
            this.ListTimer_DisplayTime(TimerState.CHAMPION_GRAND);

            // トレジャー
            if (GetEventCount() > 0)
            {
                for (int i = 0; i < GetEventCount(); i++)
                {
                    if (WorldData.treasureEventInfo[i].IsValid)
                    {
                        GameObject obj = LoadTreasureEventItem(WorldData.treasureEventInfo[i]);
                        if (obj != null)
                        {
                            preloadObjects.Add(obj);
                        }
                    }
                }
            }
            if (preloadObjects.Count > 0)
            {
                wrap.RegisterGroup("TreasureEventListItem", EVENT_BOX_SIZE_LL, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
            }
            preloadObjects.Clear();

            this.ListTimer_DisplayTime(TimerState.TREASURE);

            // 修羅祭
            if (WorldData.IsDescentEventOpened)
            {
                WorldEventInfo eventInfo = null;
                foreach (var p in WorldData.worldEventInfo)
                {
                    if(p.Value == null || !p.Value.IsValid || p.Value.WorldEventId == ForceStageInfo.FORCE_OPENED_EVENT_ID)
                    {
                        continue;
                    }

                    if(p.Value.EventThemeType != 1)
                    {
                        continue;
                    }

                    m_syuraisaiPosList.Add(p.Value.WorldPositionId);
                    if (eventInfo == null)
                    {
                        eventInfo = p.Value;
                    }
                }
                
                // If no theme-1 event exists, eventInfo is null and no widget is created.
                GameObject obj = eventInfo != null ? LoadDesentEventItem(eventInfo) : null;
                if (obj != null)
                {
                    preloadObjects.Add(obj);
                }

                if (preloadObjects.Count > 0) {
                    wrap.RegisterGroup("EventListPart", EVENT_BOX_SIZE_L, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
                }
            }

            preloadObjects.Clear ();
            this.ListTimer_DisplayTime(TimerState.DESCENT);

            BuildPresentsLarge(wrap, preloadObjects);
            this.ListTimer_DisplayTime(TimerState.PRESENTS_LARGE);

			BuildPresentsSmall(wrap, preloadObjects);
            this.ListTimer_DisplayTime(TimerState.PRESENTS_SMALL);

            //デイリー
			List<int> idList = new List<int>();
			// Only the first valid seed event per WorldPositionId gets a widget; with valid events
			// at positions 4, 4 and 9 the group has two rows.
			foreach (var p in WorldData.worldSeedEventInfo) {
				// 座標別に取得したデータをidListに入れる
				if (p.Value.IsValid) {
					// idListにあるならnext
					if (idList.Contains (p.Value.WorldPositionId)) {
						continue;
					}
					// ないなら登録する
					idList.Add (p.Value.WorldPositionId);

					GameObject obj = LoadDailyListItem( p.Value );
					if( obj != null ) {
						preloadObjects.Add( obj );
					}
				}
			}

			if (preloadObjects.Count > 0) {
				wrap.RegisterGroup("SoulGate", EVENT_BOX_SIZE_S, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
			}
			
            preloadObjects.Clear ();
            this.ListTimer_DisplayTime(TimerState.SOUL_GATE);

            // ボーグ島コイン所有中
            if (masterDataManager.Instance.worldQuestData.m_borgIslandInfo != null)
            {
                int coinCount = masterDataManager.Instance.userDataInfo.GetItemCount(1);
                if (coinCount > 0)
                {
                    GameObject obj = LoadBorgEvent(masterDataManager.Instance.worldQuestData.m_borgIslandInfo);
                    this.ListTimer_DisplayTime(TimerState.BORG_COIN);
                    if (obj != null)
                    {
                        preloadObjects.Add( obj );
                    }

                    if (preloadObjects.Count > 0)
                    {
						wrap.RegisterGroup("WorldEventInfo", EVENT_BOX_SIZE_M, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
					}
					preloadObjects.Clear ();
                }
            }

            this.ListTimer_DisplayTime(TimerState.BORG_COIN);
            

            // 試練
			// おすすめと試練リストの表示と被らないようにしたいので、おすすめと試練一覧をまとめて表示する
			m_eventList.Clear();
            m_eventdropStatus.Clear();
			m_eventSoloList.Clear();

			Dictionary<int, WorldEventInfo> e1 = WorldData.worldRecommendEventInfo;
            Dictionary<int, bool> detailExistList = new Dictionary<int, bool>();
            if (e1 != null)
            {
				foreach (var p in e1)
                {
					if (p.Value != null && p.Value.IsValid)
                    {
                        bool isAdd = true;

                        // ランクチェック
						if (isAdd)
						{
                            if (masterDataManager.Instance.userDataInfo.Lv < p.Value.RequiredRank)
							{
								isAdd = false;
							}
						}
						// マップ進行度チェック
						if (isAdd)
						{
							// When the position has no advent map object, the progress check is
							// skipped and the event stays included.
							MapObject adventObject = m_map.GetAdventMapObject(p.Value.WorldPositionId);
							if (adventObject != null)
							{
								MapPath path = m_map.GetPathByNumber(adventObject.GetPath());
								if (adventObject.GetUnlockProgress() <= path.GetProgress())
								{
                                }
                                else
                                {
                                    isAdd = false;
                                }
                            }
                        }

                        if (isAdd)
                        {
                            m_eventList.Add(p.Value);
                            // m_eventdropStatus is kept index-aligned with m_eventList, so
                            // UpdateEvent can pass the precomputed drop status for the same
                            // realIndex.
                            m_eventdropStatus.Add(p.Value.getEventDropStatus(true, true, true));
                        }

                        if (!detailExistList.ContainsKey(p.Value.WorldStageId)) {
							detailExistList.Add (p.Value.WorldStageId, isAdd);
						}
					}
				}
            }

			Dictionary<int, WorldEventInfo> e2 = WorldData.worldEventInfo;
			foreach (var p in e2)
			{
                if (p.Value != null && p.Value.IsValid && p.Value.WorldEventId != ForceStageInfo.FORCE_OPENED_EVENT_ID)
				{

					bool isAdd = true;

					if (detailExistList.ContainsKey (p.Value.WorldStageId) && detailExistList [p.Value.WorldStageId]) {
						isAdd = false;
					}

					if (isAdd)
                    {
						m_eventList.Add(p.Value);
                        m_eventdropStatus.Add(p.Value.getEventDropStatus(true, true, true));
                    }
				}
			}

            this.ListTimer_DisplayTime(TimerState.SHIREN_RECOMMEND);

            // The trial rows are pooled under ScrollViewSubPanel_Shirens: at most 5 widgets for
            // all count entries, filled by UpdateEvent.
            int count = m_eventList.Count + m_eventSoloList.Count;
            if (count > 0)
            {
                GameObject listtrade = Resources.Load<GameObject>("UIWidgets/LIstPartEvent");
                wrap.RegisterGroup("LIstPartEvent", EVENT_BOX_SIZE_M, count > 5 ? 5 : count, count, listtrade, null, UpdateEvent, false, ScrollViewSubPanel_Shirens.transform);
			}
            preloadObjects.Clear ();
            this.ListTimer_DisplayTime(TimerState.SHIREN);

            // シングルイベント
            if (masterDataManager.Instance.worldQuestData.worldSingleEventInfoHeader != null)
            {
                GameObject obj = LoadSingleEventSum(masterDataManager.Instance.worldQuestData.worldSingleEventInfoHeader);
                if (obj != null)
                {
                    preloadObjects.Add(obj);
                }
            }

            if (preloadObjects.Count > 0) {
				wrap.RegisterGroup("WorldSingleEventInfo", EVENT_BOX_SIZE_L + 20, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
			}
            preloadObjects.Clear ();

            this.ListTimer_DisplayTime(TimerState.MIRAGE);

            // トレードイベント
            for (int i = 0; i < WorldData.tradeEventInfo.Count; i++)
			{
				GameObject obj = LoadTradeEventItem( WorldData.tradeEventInfo[ i ] );
				if( obj != null ) {
					preloadObjects.Add( obj );
				}
			}

            if (preloadObjects.Count > 0) {
				wrap.RegisterGroup("TradeInfoList", EVENT_BOX_SIZE_L, preloadObjects.Count, preloadObjects.Count, null, preloadObjects);
			}
            preloadObjects.Clear ();

            this.ListTimer_DisplayTime(TimerState.TRADE);
        }

		// Set even when nothing was registered, so SetTabNow will not build again;
		// RebuildEventListWait is the path that rebuilds.
		m_EventlistBuiltComplete = true;
    }
        
    /// <summary>
    /// Indices below m_eventList.Count map to events with their preloaded drop status; higher ones
    /// map into m_eventSoloList offset by that count. With 7 events, realIndex 9 reads solo entry
    /// 2.
    /// </summary>
    public void UpdateEvent(GameObject gobj, int index, int realIndex)
    {
        realIndex = realIndex < 0 ? -realIndex : realIndex;
        Dictionary<string, object> d = new Dictionary<string, object>();
        ListPartEvent part = gobj.GetComponent<ListPartEvent>();
        if (realIndex < m_eventList.Count)
        {
            WorldEventInfo info = m_eventList[realIndex];
            int dropStatus = m_eventdropStatus [realIndex];
            d.Add("WorldEventInfo", info);
			d.Add ("tabType", m_currentTab);
            d.Add("PreloadedDropStatus", dropStatus);
            part.Initialize(d);
        }
        else
        {
            int result = realIndex - m_eventList.Count;
            WorldSingleEventInfo sinfo = m_eventSoloList[result];
            d.Add("WorldSingleEventInfo", sinfo);
			d.Add ("tabType", m_currentTab);
            part.Initialize(d);
        }
    }

    // おすすめの試練のリストを作成
    private void BuildRecommendEventList()
    {
        m_RecommendEventList.Clear ();

        Dictionary<int, WorldEventInfo> infoes = WorldData.worldRecommendEventInfo;

        if (infoes == null) {
            return;
        }

        foreach (int i in infoes.Keys) {
            if (infoes [i] != null) {
                m_RecommendEventList.Add (infoes [i]);
            }
        }
        // データをウィジェット化
        if (m_RecommendEventList.Count > 0) {
            UIWrapContentMulti wrap = TableViewRecommend.GetComponent<UIWrapContentMulti> ();
            wrap.ClearGroups ();

            GameObject listtrade = Resources.Load<GameObject>("UIWidgets/LIstPartEvent");
            wrap.RegisterGroup("LIstPartEvent", EVENT_BOX_SIZE_M, m_RecommendEventList.Count > 5 ? 5 : m_RecommendEventList.Count, m_RecommendEventList.Count, listtrade, null, UpdateRecommendEvent);
        }
        m_RecommendListBuiltComplete = true;
    }

    /// <summary>
    /// Negative indices from the wrap are mirrored to positive before indexing
    /// m_RecommendEventList.
    /// </summary>
    private void UpdateRecommendEvent(GameObject gobj, int index, int realIndex)
    {
        realIndex = realIndex < 0 ? -realIndex : realIndex;
        Dictionary<string, object> d = new Dictionary<string, object>();
        ListPartEvent part = gobj.GetComponent<ListPartEvent>();
        d.Add("WorldEventInfo", m_RecommendEventList[realIndex]);
        d.Add("tabType", m_currentTab);
        part.Initialize(d);
    }

    /// <summary>
    /// クリスタル開放のイベントをフィルター条件で抽出する
    /// </summary>
    /// <param name="CorrectList">抽出結果の格納先</param>
    /// <param name="forceOpenEventMonsterId">開催中のバランスイベントのモンスターID</param>
    /// <param name="onlyForceOpening">開催中のバランスイベントのみを対象にする</param>
    private void EvemtFiltering(Dictionary<int, ForceOpenEventData> CorrectList, int forceOpenEventMonsterId = -1, bool onlyForceOpening = false)
    {
        if (onlyForceOpening && forceOpenEventMonsterId == -1)
        {
            return;
        }

        bool isAttrFilter = false;
        bool isRarityFilter = false;
        bool isSoulFilter = false;
        bool isEtcFilter = false;
        if (MonsterManager.m_ForceOpenRefineAttrList != null && MonsterManager.m_ForceOpenRefineAttrList.Count > 0 && !m_forceOpenFirstFilter)
        {
            isAttrFilter = true;
        }
        if (MonsterManager.m_ForceOpenRefineRarityList != null && MonsterManager.m_ForceOpenRefineRarityList.Count > 0 && !m_forceOpenFirstFilter)
        {
            isRarityFilter = true;
        }
        if (MonsterManager.m_ForceOpenRefineSoulList != null && MonsterManager.m_ForceOpenRefineSoulList.Count > 0 && !m_forceOpenFirstFilter)
        {
            isSoulFilter = true;
        }
        if (MonsterManager.m_ForceOpenRefineEtcList != null && MonsterManager.m_ForceOpenRefineEtcList.Count > 0 && !m_forceOpenFirstFilter)
        {
            isEtcFilter = true;
        }

        Dictionary<int, ForceOpenEventData> targetList = null;
        int forceOpenCategoryId = -1;
        if (forceOpenEventMonsterId > 0)
        {
            forceOpenCategoryId = masterDataManager.Instance.getMonsterMasterData(forceOpenEventMonsterId).MonsterCategoryId;
        }
        // With onlyForceOpening the target is just the running event's category, and nothing is
        // added when that category is not in m_ForceOpenEventDictionary.
        if (onlyForceOpening)
        {
            if (!m_ForceOpenEventDictionary.ContainsKey(forceOpenCategoryId))
            {
                return;
            }
            targetList = new Dictionary<int, ForceOpenEventData>();
            targetList[forceOpenCategoryId] = m_ForceOpenEventDictionary[forceOpenCategoryId];
        }
        else
        {
            targetList = m_ForceOpenEventDictionary;
        }

        foreach (KeyValuePair<int, ForceOpenEventData> p in targetList)
        {
            if (CorrectList.ContainsKey(p.Value.categoryId))
            {
                continue;
            }
            // 属性
            if (isAttrFilter && !MonsterManager.m_ForceOpenRefineAttrList.Contains(p.Value.attribute))
            {
                continue;
            }
            // レアリティ
            if (p.Value.rarity < FORCE_OPEN_EVENT_MIN_RARITY)
            {
                continue;
            }
            if (isRarityFilter && !MonsterManager.m_ForceOpenRefineRarityList.Contains(p.Value.rarity))
            {
                continue;
            }
            // 魂
            if (isSoulFilter)
            {
                // Soul buckets relative to eventFilterSoulThreshold: choice 1 matches 0 souls,
                // choice 2 matches 1 up to the threshold, choice 3 matches above the threshold up
                // to 99. With a threshold of 10, 5 souls match choice 2, 50 match choice 3 and 120
                // match none.
                int threshold = masterDataManager.Instance.eventFilterSoulThreshold;
                bool isMatchSoul =
                    (MonsterManager.m_ForceOpenRefineSoulList.Contains(1) && p.Value.soul == 0)
                    || (MonsterManager.m_ForceOpenRefineSoulList.Contains(2) && p.Value.soul > 0 && p.Value.soul <= threshold)
                    || (MonsterManager.m_ForceOpenRefineSoulList.Contains(3) && p.Value.soul > threshold && p.Value.soul <= 99);
                if (!isMatchSoul)
                {
                    continue;
                }
            }
            // その他
            if (isEtcFilter)
            {
                // Choice 1 keeps monsters with trophies left and choice 2 keeps stages that still
                // drop material.
                bool isMatchEtc =
                    (MonsterManager.m_ForceOpenRefineEtcList.Contains(1) && p.Value.isRemainTropfy)
                    || (MonsterManager.m_ForceOpenRefineEtcList.Contains(2) && p.Value.isRemainMaterial);
                if (!isMatchEtc)
                {
                    continue;
                }
            }
            CorrectList.Add(p.Value.categoryId, p.Value);
        }
    }

    /// <summary>
    /// 再生産に関連するクリスタル開放のイベントを抽出する
    /// </summary>
    /// <param name="CorrectList">抽出結果の格納先</param>
    /// <param name="forceOpenEventMonsterId">開催中のバランスイベントのモンスターID</param>
    /// <param name="onlyForceOpening">開催中のバランスイベントのみを対象にする</param>
    private void EvemtFilteringRebirth(Dictionary<int, ForceOpenEventData> CorrectList, int forceOpenEventMonsterId = -1, bool onlyForceOpening = false)
    {
        if (onlyForceOpening && forceOpenEventMonsterId == -1)
        {
            return;
        }

        Dictionary<int, ForceOpenEventData> targetList = null;
        int forceOpenCategoryId = -1;
        if (forceOpenEventMonsterId > 0)
        {
            forceOpenCategoryId = masterDataManager.Instance.getMonsterMasterData(forceOpenEventMonsterId).MonsterCategoryId;
        }

        List<MonsterRebirthRelationTable.MonsterRebirthRelationData> relationList = MasterDataAssets.GetMonsterRebirthDataList(m_forceOpenRebirthCategoryId);
        Dictionary<int, MonsterRebirthRelationTable.MonsterRebirthRelationData> relationDictionary = new Dictionary<int, MonsterRebirthRelationTable.MonsterRebirthRelationData>();
        for (int i = 0; i < relationList.Count; i++)
        {
            relationDictionary[relationList[i].NeedMonsterCategoryId] = relationList[i];
        }

        if (onlyForceOpening)
        {
            if (!m_ForceOpenEventDictionary.ContainsKey(forceOpenCategoryId))
            {
                return;
            }
            targetList = new Dictionary<int, ForceOpenEventData>();
            targetList[forceOpenCategoryId] = m_ForceOpenEventDictionary[forceOpenCategoryId];
        }
        else
        {
            targetList = m_ForceOpenEventDictionary;
        }

        foreach (KeyValuePair<int, ForceOpenEventData> p in targetList)
        {
            if (CorrectList.ContainsKey(p.Value.categoryId))
            {
                continue;
            }
            if (p.Value.monsterId == forceOpenEventMonsterId)
            {
                continue;
            }
            if (!relationDictionary.ContainsKey(p.Value.categoryId))
            {
                continue;
            }
            // Writes the need values into the shared ForceOpenEventData objects held by
            // m_ForceOpenEventDictionary, so they persist into later builds.
            p.Value.needValue = relationDictionary[p.Value.categoryId].NeedValue;
            p.Value.needType = relationDictionary[p.Value.categoryId].NeedType;
            CorrectList.Add(p.Value.categoryId, p.Value);
        }
    }

    private List<WorldEventInfo> m_eventList = new List<WorldEventInfo>();
    private List<WorldSingleEventInfo> m_eventSoloList = new List<WorldSingleEventInfo>();
    private List<int> m_eventdropStatus = new List<int>();

    private List<WorldEventInfo> m_RecommendEventList = new List<WorldEventInfo> ();
    private List<ScheduleEventWrapper> m_scheduleEventList = new List<ScheduleEventWrapper>();

    /// <summary>
    /// Holds either a WorldEventInfo or, for push-only entries, just the stage id.
    /// </summary>
    private class ScheduleEventWrapper
    {
        public WorldEventInfo info;
        public int stageId;
    }

    private TimeSpan m_previousTime = TimeSpan.Zero;

    /// <summary>
    /// マップから開いた場合のイベント一覧を構築
    /// </summary>
    private void BuildEventListFromWorldMap()
    {
        if (ScheduleHintButton != null)
        {
            ScheduleHintButton.SetActive(false);
        }
        UIManager.CloseOverlay("Spinner");

        if (m_worldEventInfo == null)
        {
            return;
        }

        for (int i = 0; i < m_worldEventInfo.Count; i++)
        {
            GameObject obj = LoadEventListItem(m_worldEventInfo[i]);
            if (obj != null)
            {
                NGUITools.AddChildWithoutInstantiate(TableViewNow, obj);
                Debug.LogWarning("[TODO]BuildEventListFromWorldMap - NOT DRUM ROLL");
            }
        }

        TableViewNow.GetComponent<UITable>().Reposition();
        UIScrollView view = ScrollViewPanel.gameObject.GetComponent<UIScrollView>();
        if (view != null)
        {
            view.ResetPosition();
        }
    }

    /// <summary>
    /// 開催中の試練の数を取得
    /// </summary>
    /// <returns></returns>
    private int GetInfoCount()
    {
        int result = 0;
        if (WorldData.worldEventInfo != null)
        {
            Dictionary<int,WorldEventInfo> infoes = WorldData.worldEventInfo;

            if (infoes.Count > 0)
            {
                result = infoes.Count;
            }
        }
        return result;
    }

    private int GetEventCount()
    {
        int count = 0;
        if (WorldData.treasureEventInfo != null)
        {
            count = WorldData.treasureEventInfo.Count;
        }
        return count;
    }
    private int GetSingleEventCount()
    {
        int count = 0;
        if (WorldData.worldSingleEventInfo != null)
        {
            count = WorldData.worldSingleEventInfo.Count;
        }
        return count;
    }
    /// <summary>
    /// Returns 1 only when a tower event exists with a positive id; the count never exceeds 1.
    /// </summary>
    private int GetToworEventCount()
    {
        int count = 0;
        if (WorldData.towerEventInfo != null && WorldData.towerEventInfo.WorldTowerEventId > 0)
        {
            count = 1;
        }
        return count;
    }
    private int GetTradeEventCount()
    {
        int count = 0;
        if (WorldData.tradeEventInfo != null)
        {
            count = WorldData.tradeEventInfo.Count;
        }
        return count;
    }

	/// <summary>
	/// Counts every seed entry, including several at the same position, although BuildEventList
	/// shows only one row per position.
	/// </summary>
	private int GetSeedEventCount()
	{
		int count = 0;

		if (WorldData.worldSeedEventInfo != null)
		{
            count = WorldData.worldSeedEventInfo.Count;                  // リストされている全ての魂門をカウントする
		}
	
		return count;
	}





	/// <summary>
	/// Events with ExType equal to 2 are built without any map lookup; all others need m_map and an
	/// advent map object at their WorldPositionId, otherwise null is returned and no row is added.
	/// </summary>
	private GameObject LoadEventListItem( WorldEventInfo Info )
    {
		if(Info.ExType == 2) {
			Dictionary<string, object> d = new Dictionary<string, object>();
			d.Add( "WorldEventInfo", Info );

			d.Add( "isWorld", m_isFromEventBanner );

			ListPartEvent normalListItem =(ListPartEvent) UIManager.LoadCommonWidget("ListPartEvent", d);
			normalListItem.Parent = this;
			normalListItem.SetTabSucheduleAction = RebuildScheduleList;

			GameObject item = normalListItem.gameObject;

			item.name = "EventListPart (" + Info.MonsterId1 + ")";
			
			return item;
		}

		if(m_map == null || m_map.GetAdventMapObject( Info.WorldPositionId ) == null) {
			return null;
		}

        Dictionary<string, object> d1 = new Dictionary<string, object>();
        d1.Add("WorldEventInfo", Info);

		d1.Add( "isWorld", m_isFromEventBanner );
        
        UIBase widget = UIManager.LoadCommonWidget("ListPartEvent", d1);
		ListPartEvent listItem = (ListPartEvent)widget;
		listItem.SetTabSucheduleAction = RebuildScheduleList;
        listItem.Parent = this;
        
        GameObject obj = widget.gameObject;
        obj.name = "EventListPart (" + Info.MonsterId1 + ")";
        return obj;
    }

	/// <summary>
	/// Returns null when the event's position has no advent map object on the current map.
	/// </summary>
	private GameObject LoadDailyListItem( WorldSeedEventInfo Info )
	{
		if(m_map == null || m_map.GetAdventMapObject( Info.WorldPositionId ) == null) {
			return null;
		}
		
		Dictionary<string, object> d1 = new Dictionary<string, object>();
		d1.Add( "WorldDailyInfo", Info );
		
		UIBase widget = UIManager.LoadCommonWidget( "ListPartEventDaily", d1 );
		ListPartDailyEvent listItem = (ListPartDailyEvent)widget;
		listItem.Parent = this;
		
		GameObject obj = widget.gameObject;
		obj.name = "DailyListPart (" + Info.WorldSeedEventId + ")";
		return obj;
	}

	/// <summary>
	/// isLarge picks the large widget used by BuildPresentsLarge; either widget receives this
	/// window through SetParent.
	/// </summary>
	private GameObject LoadPresentInfoItem( PresentInfoItem Info, bool isLarge = false )
	{
		Dictionary<string, object> d1 = new Dictionary<string, object>();
		d1.Add( "PresentInfoItem", Info );

		UIBase widget = null; 
		if( isLarge ) {
			widget = UIManager.LoadCommonWidget( "ListPartPresentInfoLarge", d1 );
		} else {
			widget = UIManager.LoadCommonWidget( "ListPartPresentInfo", d1 );
		}

		ListPartPresentInfo listItem = (ListPartPresentInfo)widget;
		listItem.SetParent( this );
		
		GameObject obj = widget.gameObject;
		obj.name = "ListPartPresentInfo (" + Info.InformationId + ")";
		return obj;
	}

    /// <summary>
    /// Passes this window under "PopupEventList" along with the event's banner download data.
    /// </summary>
    private GameObject LoadForceOpenEventItem(WorldEventInfo info)
    {
        if (m_map == null)
        {
            return null;
        }

        Dictionary<string, object> d = new Dictionary<string, object>();
        d.Add("EventInfo", info);
        d.Add("ImageDownloadUrl", info.ImageDownLoadUrl);
        d.Add("ImageFilePath", info.BannerFilePath);
        d.Add("ImageSaveId", info.ImageSaveId);
        d.Add("PopupEventList", this);
        UIBase widget = UIManager.LoadCommonWidget("ListPartForceOpen", d);

        GameObject obj = widget.gameObject;
        obj.name = "ForceOpenEventListPart (" + info.WorldStageId + ")";
        return obj;
    }

    /// <summary>
    /// Builds a temporary WorldEventInfo holding only open and close times and the stage id for the
    /// single-event widget, plus a localized remaining-time text from TimeTillClose.
    /// </summary>
    private GameObject LoadSoloTowerEventItem(SoloTowerInfo sInfo)
    {
        if (m_map == null)
        {
            return null;
        }

        Dictionary<string, object> d = new Dictionary<string, object>();
        WorldEventInfo info = new WorldEventInfo();
        info.OpenTime = sInfo.openTime;
        info.CloseTime = sInfo.closeTime.ToString();
        info.WorldStageId = sInfo.worldStageId;
        d.Add("Title", UIManager.LocalizeKey(sInfo.message, string.Empty));
        d.Add("EventInfo", info);
       
        d.Add("PositionId", sInfo.worldPositionId);
        d.Add("InformationId", sInfo.informationId);
        d.Add("ImageDownloadUrl", sInfo.eventlistImageData.url);
        d.Add("ImageFilePath", sInfo.eventlistImageData.filePath);
        d.Add("ImageSaveId", sInfo.eventlistImageData.filePath);
        d.Add("TimeLeft", UIUtil.Format(UIManager.LocalizeKey("PVP_TIME_LEFT_TO_CLOSE"), UIUtil.GetTimeStringShort(sInfo.TimeTillClose, false)));
        UIBase widget = UIManager.LoadCommonWidget("LIstPartSingleEvent", d);
        
        GameObject obj = widget.gameObject;
        obj.name = "SingleEventListPart (" + sInfo.worldStageId + ")";
        ListPartSingleEventItem listItem = obj.GetComponent<ListPartSingleEventItem>();
        listItem.Parent = this;
        return obj;
    }

    private GameObject LoadTradeEventItem(TradeEventInfo info)
    {
        if (m_map == null)
        {
            return null;
        }

        Dictionary<string, object> d = new Dictionary<string, object>();
        d.Add("TradeEventInfo", info);

        UIBase widget = UIManager.LoadCommonWidget("TradeEventListPart", d);

        GameObject obj = widget.gameObject;
        obj.name = "TradeEventListPart (" + info.eventType + ")";

        TradeEventListPart premListItem = obj.GetComponent<TradeEventListPart>();
        premListItem.Parent = this;
        return obj;
    }

    /// <summary>
    /// Summary banner for single events; ViewType 1 and the header's image data go to the shared
    /// LIstPartSingleEvent widget.
    /// </summary>
    private GameObject LoadSingleEventSum(WorldSingleEventInfoHeader header)
    {
        if (m_map == null)
        {
            return null;
        }

        Dictionary<string, object> d = new Dictionary<string, object>();
        d.Add("Title", UIManager.LocalizeKey("WORLD_SINGLE_DESCRIPTION", string.Empty));
        d.Add("InformationId", header.InformationId);
        d.Add("ImageDownloadUrl", header.ImageUrl);
        d.Add("ImageFilePath", header.ImagePath);
        d.Add("ImageSaveId", header.ImageSaveId);
        d.Add("ViewType", 1);

        UIBase widget = UIManager.LoadCommonWidget("LIstPartSingleEvent", d);

        GameObject obj = widget.gameObject;
        obj.name = "LIstPartSingleEvent(summary)";

        ListPartSingleEventItem premListItem = obj.GetComponent<ListPartSingleEventItem>();
        premListItem.Parent = this;
        return obj;
    }

    /// <summary>
    /// Falls back to empty text and image data and an InformationId of 0 when GetDesentEventInfo
    /// finds no entry for the theme. The banner position is taken with System.Random from the
    /// positions collected in m_syuraisaiPosList.
    /// </summary>
    private GameObject LoadDesentEventItem(WorldEventInfo info)
    {
        if (m_map == null)
        {
            return null;
        }

        string downloadUrl = string.Empty;
        int InfoId = 0;
        string title = string.Empty;
        string imagePath = string.Empty;
        string imageSaveId = string.Empty;
        WorldDesentEventInfo desentInfo = masterDataManager.Instance.worldQuestData.GetDesentEventInfo(info.WorldEventThemeId);
        if (desentInfo != null)
        {
            title = desentInfo.Description;
            downloadUrl = desentInfo.EventListImageUrl;
            imagePath = desentInfo.EventListImagePath;
            imageSaveId = desentInfo.EventListImageSaveId;
            InfoId = desentInfo.InformationId;
        }
        WorldEventInfo tmp = new WorldEventInfo();
        if (desentInfo != null)
        {
		    tmp.OpenTime = desentInfo.EventStartTime;
		    tmp.CloseTime = desentInfo.EventEndTime.ToString ();
        }

        int positionId = 0;         // バナーが押せなくても良い。PositionIdダメでも落ちないので0をいれています
        if (m_syuraisaiPosList.Count > 0)
        {
            System.Random rand = new System.Random();
            int num = rand.Next(m_syuraisaiPosList.Count - 1);
            positionId = m_syuraisaiPosList[num];
        }
		Dictionary<string, object> d = new Dictionary<string, object>();
		d.Add("EventInfo", tmp);
        d.Add("Title", title);
        d.Add("InformationId", InfoId);
        d.Add("PositionId", positionId);
        d.Add("ImageDownloadUrl", downloadUrl);
        d.Add("ImageFilePath", imagePath) ;
		d.Add("ImageSaveId", imageSaveId);
        UIBase widget = UIManager.LoadCommonWidget("LIstPartSingleEvent", d);
        
        GameObject obj = widget.gameObject;
        obj.name = "SingleEventListPart (" + info.WorldStageId + ")";
        ListPartSingleEventItem listItem = obj.GetComponent<ListPartSingleEventItem>();

		listItem.Parent = this;

        return obj;
    }

    /// <summary>
    /// The championship row is the only Load* widget here that keeps its default object name.
    /// </summary>
    private GameObject LoadChampionShipEventItem(WorldChampionshipEventInfo info)
    {
        if (m_map == null)
        {
            return null;
        }

        Dictionary<string, object> d = new Dictionary<string, object>();
        d.Add("WorldChampionshipEventInfo", info);

        UIBase widget = UIManager.LoadCommonWidget("LIstPartChampionshipEvent", d);

        GameObject obj = widget.gameObject;
        
        ListPartChampionshipEvent listItem = obj.GetComponent<ListPartChampionshipEvent>();
        listItem.Parent = this;
        return obj;
    }

    private GameObject LoadTreasureEventItem(TreasureEventInfo TInfo)
    {
        if (m_map == null)
        {
            return null;
        }

        Dictionary<string, object> d = new Dictionary<string, object>();
        d.Add("TreasureEventInfo", TInfo);

        UIBase widget = UIManager.LoadCommonWidget("LIstPartTreasureEvent", d);
		
        GameObject obj = widget.gameObject;
        obj.name = "TreasureEventListPart (" + TInfo.eventTitle + ")";
        
        return obj;
    }

    /// <summary>
    /// Copies the tower's times and push fields into a temporary WorldEventInfo whose WorldStageId
    /// holds the tower event id, so the shared single-event widget can display it.
    /// </summary>
    private GameObject LoadToworEventItem(WorldTowerEventInfo TInfo)
    {
        if (m_map == null)
        {
            return null;
        }

        Dictionary<string, object> d = new Dictionary<string, object>();
        d.Add("WorldToworEventInfo", TInfo);
        WorldEventInfo info = new WorldEventInfo();
        info.OpenTime = TInfo.OpenTime;
        info.CloseTime = TInfo.CloseTime;
        info.PushId = TInfo.PushId;
        info.PushMessage = TInfo.PushMessage;
        info.PushBaseSecond = TInfo.PushBaseSecond;
        info.PushRecivedFlg = TInfo.PushRecivedFlg;
        info.WorldStageId = TInfo.WorldTowerEventId;


        d.Add("Title", TInfo.WorldTowerEventTitle);
        d.Add("EventInfo", info);

        d.Add("PositionId", TInfo.WorldPositionId);
        d.Add("InformationId", TInfo.InformationId);
        d.Add("ImageFilePath", TInfo.BannerImagePath);
		d.Add("TimeLeft", UIUtil.Format(UIManager.LocalizeKey("PVP_TIME_LEFT_TO_CLOSE"), UIUtil.GetTimeStringShort(TInfo.TimeTillClose, false)));

        UIBase widget = UIManager.LoadCommonWidget("LIstPartSingleEvent", d);

        GameObject obj = widget.gameObject;
        obj.name = "SingleEventListPart (" + TInfo.WorldTowerEventId + ")";
        ListPartSingleEventItem listItem = obj.GetComponent<ListPartSingleEventItem>();

		listItem.Parent = this;

        return obj;
    }

    /// <summary>
    /// Returns null unless GetSchedulePushSecond is positive, so events whose push time has passed
    /// are left out of the schedule.
    /// </summary>
    private GameObject LoadScheduleSingleEventItem(WorldSingleEventInfo SInfo)
    {
        if (m_map == null)
        {
            return null;
        }

        if (0 >= masterDataManager.Instance.worldQuestData.GetSchedulePushSecond(SInfo.PushBaseSecond))
        {
            return null;
        }

        Dictionary<string, object> d = new Dictionary<string, object>();
        d.Add("WorldSingleEventInfo", SInfo);
        d.Add("tabType", m_currentTab);

        UIBase widget = UIManager.LoadCommonWidget("ListPartEvent", d);

        GameObject obj = widget.gameObject;
        obj.name = "SingleScheduleEventListPart (" + SInfo.WorldSingleEventId + ")";
        ListPartEvent listItem = obj.GetComponent<ListPartEvent>();

		listItem.Parent = this;
	
		listItem.SetTabSucheduleAction = RebuildScheduleList;
        return obj;
    }

    /// <summary>
    /// Same positive push-second check as the other schedule items; past treasures are logged and
    /// skipped.
    /// </summary>
    private GameObject LoadTreasureScheduleEventItem(TreasureEventInfo TInfo)
    {
        if (m_map == null)
        {
            return null;
        }

        if (0 >= masterDataManager.Instance.worldQuestData.GetSchedulePushSecond(TInfo.PushBaseSecond))
        {
            Debug.LogWarning("TreasureItemInfo is past");
            return null;
        }

        Dictionary<string, object> d = new Dictionary<string, object>();
        d.Add("TreasureScheduleEventInfo", TInfo);

        UIBase widget = UIManager.LoadCommonWidget("LIstPartTreasureEvent", d);
		
        GameObject obj = widget.gameObject;
        obj.name = "TreasureEventListPart (" + TInfo.eventTitle + ")";
        ListPartTreasureEventItem listItem = widget.GetComponent<ListPartTreasureEventItem>();
		listItem.Parent = this;
		listItem.SetTabSucheduleAction = RebuildScheduleList;
        return obj;
    }
    /// <summary>
    /// A widget is made when at least one entry in the group still has positive push seconds; if
    /// all have passed, null is returned. The object name uses the first entry's id.
    /// </summary>
    private GameObject LoadDailyScheduleListItem( List<WorldSeedEventInfo> InfoList )
    {
        if (InfoList == null || InfoList.Count == 0)
        {
            return null;
        }

        bool isContinue = true; // 基本的にはスキップを実装する
        for (int i = 0; i < InfoList.Count; i++)
        {
            if (0 < masterDataManager.Instance.worldQuestData.GetSchedulePushSecond(InfoList[i].PushBaseSecond))
            {
                isContinue = false;
            }
        }
        // 全て通過なら、処理しない
        if (isContinue == true)
        {
            return null;
        }

		Dictionary<string, object> d = new Dictionary<string, object>();
        d.Add("WorldDailyScheduleInfoList", InfoList);

		UIBase widget = UIManager.LoadCommonWidget( "ListPartEventDaily", d );
		ListPartDailyEvent listItem = (ListPartDailyEvent)widget;
		listItem.Parent = this;
		listItem.SetTabSucheduleAction = RebuildScheduleList;

		GameObject obj = widget.gameObject;
        obj.name = "DailyListPart (" + InfoList[0].WorldSeedEventId + ")";
		return obj;
	}

    /// <summary>
    /// Like LoadToworEventItem but for the schedule tab: it requires positive push seconds and
    /// marks the temporary info with ExType 50.
    /// </summary>
    private GameObject LoadToworScheduleEventItem(WorldTowerEventInfo TInfo)
    {
        if (m_map == null)
        {
            return null;
        }

        if (0 >= masterDataManager.Instance.worldQuestData.GetSchedulePushSecond(TInfo.PushBaseSecond))
        {
            return null;
        }

        Dictionary<string, object> d = new Dictionary<string, object>();
        WorldEventInfo info = new WorldEventInfo();
        info.OpenTime = TInfo.OpenTime;
        info.CloseTime = TInfo.CloseTime;
        info.PushId = TInfo.PushId;
        info.PushMessage = TInfo.PushMessage;
        info.PushBaseSecond = TInfo.PushBaseSecond;
        info.PushRecivedFlg = TInfo.PushRecivedFlg;
        info.WorldStageId = TInfo.WorldTowerEventId;
        info.ExType = 50;

        d.Add("Title", TInfo.WorldTowerEventTitle);
        d.Add("EventInfo", info);

        d.Add("PositionId", TInfo.WorldPositionId);
        d.Add("InformationId", TInfo.InformationId);
        d.Add("ImageFilePath", TInfo.BannerImagePath);

        UIBase widget = UIManager.LoadCommonWidget("LIstPartSingleEvent", d);

        GameObject obj = widget.gameObject;
        obj.name = "SingleEventListPart (" + TInfo.WorldTowerEventId + ")";
        ListPartSingleEventItem listItem = obj.GetComponent<ListPartSingleEventItem>();

		listItem.Parent = this;
        listItem.SetTabSucheduleAction = RebuildScheduleList;

        return obj;
    }


    /// <summary>
    /// When a METAL_PARADISE campaign exists, its start and end times overwrite the open and close
    /// times on the info object passed in, the shared m_borgIslandInfo, and LayoutType 9 is used
    /// instead of 8.
    /// </summary>
    private GameObject LoadBorgEvent(WorldEventInfo info)
    {
        if (m_map == null)
        {
            return null;
        }
        bool isCampaignBorg = false;
		CampaignListItem item = masterDataManager.Instance.userEtcData.GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.METAL_PARADISE);
		if (item != null) {
			isCampaignBorg = true;
            info.OpenTime = UIUtil.GetUnixTime(item.startDateTime);
            info.CloseTime = UIUtil.GetUnixTime(item.endDateTime).ToString();
        }

        this.ListTimer_DisplayTime(TimerState.BORG_COIN);

        Dictionary<string, object> d = new Dictionary<string, object>();
        d.Add("WorldEventInfo", info);

        if (isCampaignBorg)
        {
            d.Add("LayoutType", 9);
        }
        else
        {
            d.Add("LayoutType", 8);
        }

        UIBase widget = UIManager.LoadCommonWidget("ListPartEvent", d);
        this.ListTimer_DisplayTime(TimerState.BORG_COIN);

        GameObject obj = widget.gameObject;
        obj.name = "EventListPart(borg)";

        ListPartEvent listItem = obj.GetComponent<ListPartEvent>();
        listItem.Parent = this;
        return obj;
    }

    /// <summary>
    /// Holds IsLock while the settings modal is open. A result that has "HideForceWin", an already
    /// populated grid and a finished first build just unlocks and keeps the list. A result without
    /// "HideForceWin" turns off m_forceOpenFirstFilter so the refine filters apply. A negative or
    /// missing categoryId forces NORMAL; the build is started by name as "BuildForceOpenEventList".
    /// A result without "tabInfo" only clears IsLock.
    /// </summary>
    public void OnTapForceSetting()
    {
        if (IsLock)
        {
            return;
        }
        IsLock = true;

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("parent", this);
        UIManager.ShowModal("PopupForceOpenViewSettings", param, (Dictionary<string, object> dict) => {
            if (dict.ContainsKey("tabInfo"))
            {
                FORCE_TAB_INFO tab_info = UIUtil.GetData<FORCE_TAB_INFO>(dict, "tabInfo", FORCE_TAB_INFO.NORMAL);
                // PopupForceOpenViewSettingsから開いた時、かつリストが構築されていた場合
                if (dict.ContainsKey("HideForceWin"))
                {
                    if (m_scrollView != null)
                    {
                        if (m_scrollView.transform.childCount > 0 && m_forceOpenFirstFilter == false)
                        {
                            IsLock = false;
                            return;
                        }
                    }
                }
                else
                {
                    m_forceOpenFirstFilter = false;
                }
                m_forceOpenRebirthCategoryId = UIUtil.GetData<int>(dict, "categoryId", -1);
                if (m_forceOpenRebirthCategoryId < 0)
                {
                    tab_info = FORCE_TAB_INFO.NORMAL;
                }
                UIManager.ShowOverlay("Spinner");
                switch (tab_info)
                {
                    case FORCE_TAB_INFO.NORMAL:
                        m_currentForceTab = (int)FORCE_TAB_INFO.NORMAL;
                        this.StartCoroutine("BuildForceOpenEventList");
                        break;
                    case FORCE_TAB_INFO.REBIRTH:
                        m_currentForceTab = (int)FORCE_TAB_INFO.REBIRTH;
                        this.StartCoroutine("BuildForceOpenEventList");
                        break;
                }
                
            }
            IsLock = false;
        }, false);
    }

    // クリスタル開放リスト関連
    private bool m_isLock = false;
    /// <summary>
    /// Per-monster record built from one stage, used by the filters and by BuildForceOpenEventList.
    /// soul looks the user's monster up again on each read while none is cached and reports 0 when
    /// the user has none; isRemainTropfy is false when no completion data exists.
    /// </summary>
    private class ForceOpenEventData
    {
        public WorldStageMasterData m_worldStageData { get; private set; }
        private EventCompletionMonsterItem m_completionData = null;           // モンスターのイベント完了データ
        private List<DropItem> m_dropItemData = null;
        private monsterMasterData m_monsterData = null;
        private userMonsterData m_userMonsterData = null;

        public int monsterId = -1;          // モンスターマスタのid
        public int categoryId = -1;          // モンスターのカテゴリid
        public int attribute
        {
            get
            {
                return m_monsterData.Attribute;
            }
        }       // モンスターのエレメント
        public int rarity = -1;              // モンスターのレアリティ
        public int soul
        {
            get
            {
                if (m_userMonsterData == null)
                {
                    m_userMonsterData = masterDataManager.Instance.userMonster.getMonsterByCategory(categoryId);
                }

                // 所持していない場合は0
                if (m_userMonsterData == null)
                {
                    return 0;
                }
                return m_userMonsterData.Souls;
            }
        }      // 所持している魂の数
        public bool isRemainTropfy
        {
            get
            {
                if (m_completionData == null)
                {
                    return false;
                }
                return !(m_completionData.MaxTrophies == m_completionData.CurrentTrophies);
            }
        }      // トロフィーが残っているかのフラグ

        // 再生産フィルター
        public int needValue = -1;
        public int needType = -1;

        public bool isRemainMaterial = true;        // 素材ドロップが残っている
        public bool isCanForceOpen;                 // クリスタル開放が可能である
        public bool isRebitrhRelation = true;       // 再生産可能なモンスターである

        public int stageId;         // PopupForceOpenStageのstageIdと関連

        /// <summary>
        /// Returns early and leaves the defaults, including isCanForceOpen false, when the stage is
        /// null, its difficulty is not 2, or the monster, stage or drop data is missing. subBossId
        /// replaces the stage's boss monster id.
        /// </summary>
        public void SetData(WorldStageMasterData _worldStageData, int subBossId = -1)
        {
            if (_worldStageData == null)
            {
                return;
            }
            // 強制解放は上位グループのみ
            if (_worldStageData.difficulty != 2)
            {
                return;
            }

            m_worldStageData = _worldStageData;
            int worldStageId = m_worldStageData.WorldStageID;
            stageId = worldStageId;

            monsterId = m_worldStageData.bossMonsterID;
            if (subBossId != -1)
            {
                monsterId = subBossId;
            }
            m_completionData = masterDataManager.Instance.userCompletionData.GetMonsterData().GetMonsterItemData(monsterId);
            m_monsterData = masterDataManager.Instance.getMonsterMasterData(monsterId);
            m_dropItemData = QuestManager.Instance.GetMaterialDropList(stageId, 0, false, false);
            if (m_worldStageData == null || m_monsterData == null || m_dropItemData == null)
            {
                return;
            }
            categoryId = m_monsterData.MonsterCategoryId;
            rarity = m_worldStageData.Rare;
            m_userMonsterData = masterDataManager.Instance.userMonster.getMonsterByCategory(categoryId);

            // フィルター関連の生成
            isRemainMaterial = false;
            foreach (DropItem item in m_dropItemData)
            {
                // 素材ドロップが残っている
                if (item.AssetCategory == AssetData.CATEGORY.MATERIAL)
                {
                    isRemainMaterial = true;
                    break;
                }
            }
            // クリスタ解放
            if (m_worldStageData.CanForceOpenFlg && m_monsterData.ReleaseFlg )
            {
                // 開放可能時刻を過ぎているかを判定
                if ((System.DateTime.Now - System.DateTime.Parse(m_worldStageData.CanForceOpenTime)).TotalSeconds > 0)
                {
                    this.isCanForceOpen = true;
                }
            }
            // 再生産
            isRebitrhRelation = MasterDataAssets.GetMonsterRebirthDataListByNeedMonster(categoryId).Count > 0;
        }
    }

    /// <summary>
    /// True until the first BuildForceOpenEventList finishes, unless OnTapForceSetting turns it off
    /// earlier; while true, the refine filters are ignored and a rebirth category still uses the
    /// normal filtering.
    /// </summary>
    private bool m_forceOpenFirstFilter = true;         // 初回フィルターをかけっぱなしにするため
    /// <summary>
    /// Keyed by monster category id; built once by ForceOpenSearchDataCreate and reused across
    /// rebuilds.
    /// </summary>
    private Dictionary<int, ForceOpenEventData> m_ForceOpenEventDictionary = null;        // クリスタル解放に必要な情報
    /// <summary>
    /// Set from the settings modal's "categoryId"; -1 means no rebirth source and selects the plain
    /// grid.
    /// </summary>
    private int m_forceOpenRebirthCategoryId = -1;      // 再生産対象のモンスターのカテゴリID

    /// <summary>
    /// Exposes the force-open panel's local position to code outside this class.
    /// </summary>
    public Vector3 GetScrollViewPanelPos()
    {
        return this.ScrollViewPanelForce.transform.localPosition;
    }

    /// <summary>
    /// クリスタル開放のイベント一覧生成
    /// </summary>
    /// <returns></returns>
    private IEnumerator BuildForceOpenEventList()
    {
        // 準備が終わるまで待つよ
        StartCoroutine(this.coForceOpenListInit());
        while (m_completeForceOpenInit == false)
        {
            yield return new WaitForEndOfFrame();
        }

        //データが何らかの理由で入っていないなら処理しない
        if (m_ForceOpenEventDictionary == null)
        {
            Debug.LogError("ForceOpenEventDictionaryの生成に失敗しています");
            UIManager.CloseOverlay("Spinner");
            yield break;
        }


        // フィルター前データ配列
        Dictionary<int, ForceOpenEventData> tmpForceOpenEventList = new Dictionary<int, ForceOpenEventData>();

        // バランスイベントの表示を許可しないモンスターを検索
        int forceOpenEventMonsterId = -1;
        WorldEventInfo forceOpenEventInfo = masterDataManager.Instance.getWorldEventInfoByEventId(ForceStageInfo.FORCE_OPENED_EVENT_ID);
        if (forceOpenEventInfo != null && forceOpenEventInfo.IsValid)
        {
            int forceOpenCategoryId = masterDataManager.Instance.getMonsterMasterData(forceOpenEventInfo.MonsterId1).MonsterCategoryId;
            if (m_ForceOpenEventDictionary.ContainsKey(forceOpenCategoryId))
            {
                ForceOpenEventData forceOpenEventData = m_ForceOpenEventDictionary[forceOpenCategoryId];
                forceOpenEventMonsterId = forceOpenEventInfo.MonsterId1;
            }
        }

        // １回目のみフィルターをかけない
        if (m_forceOpenRebirthCategoryId != -1 && m_forceOpenFirstFilter == false)     // 再生産で、初回ではない場合
        {
            this.EvemtFilteringRebirth(tmpForceOpenEventList, -1);
        }
        else                                 // それ以外(再生産の初回も含む)
        {
            // イベントフィルター構築
            this.EvemtFiltering(tmpForceOpenEventList, forceOpenEventMonsterId, true);     // 現在開催確認
            this.EvemtFiltering(tmpForceOpenEventList, forceOpenEventMonsterId, false);    // 現在開催していないが登録されているもの確認
        }

        // 描画崩れ防止のためスクロールビューのデプスを変更
        if (m_scrollView != null)
        {
            SetPanelDepthByParent(m_scrollView.panel, PANEL_DEPTH_SCROLLVIEW);
        }
        if (m_scrollbarPanel != null)
        {
            SetPanelDepthByParent(m_scrollbarPanel, PANEL_DEPTH_SCROLLBAR);
        }
        // 画面遷移して再度戻ってきた際にスクロールがはねないように
        UnityEngine.Vector3 _pos = this.m_scrollView.transform.localPosition;
        // Moving to zero resets the scroll position on re-entry; the drag callbacks clear
        // m_isIconPressed when a drag starts or the content changes.
        this.m_scrollView.MoveToPosition(Vector3.zero);
        this.m_scrollView.onDragStarted = new UIScrollView.OnDragNotification(this.ScrollviewDragCallback);
        this.m_scrollView.OnObjectChanged = new UIScrollView.OnDragNotification(this.ScrollviewDragCallback);

        // ウィジェットパラメータ構築
        this.m_forceOpenWidgetParamList.Clear();

        int rebirthRelationEventCount = 0;        // 再生産関連のイベント存在確認用
        int rebirthRelationNotEventCount = 0;     // 再生産関連のイベント未実装確認用
        // 生産元のモンスターなら関連モンスターを登録
        if (m_forceOpenRebirthCategoryId != -1)
        {
            // クリスタ解放可能なモンスター
            foreach (int categoryId in tmpForceOpenEventList.Keys)
            {
                // 生産元のモンスターを検出したら、表示しない
                if (categoryId == m_forceOpenRebirthCategoryId)
                {
                    continue;
                }
                // パラメータ構築
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("iconType", WidgetMonsterIconForceOpen.IconType.EVENT_REBIRTH);
                data.Add("needValue", tmpForceOpenEventList[categoryId].needValue);
                data.Add("needType", tmpForceOpenEventList[categoryId].needType);
                int maxStep = masterDataManager.Instance.getMaxStepMonsterMasterData(categoryId);
                maxStep = (maxStep > 3) ? 3 : maxStep;
                var tmpMmd = masterDataManager.Instance.getEvolutionMonsterMasterData(categoryId, maxStep);
                int monsterId =  tmpMmd.MonsterId;
                data.Add("monsterId", monsterId);
                data.Add("categoryId", categoryId);
                data.Add("eventInfo", tmpForceOpenEventList[categoryId].m_worldStageData);
                data.Add("PopupEventList", this);
                this.m_forceOpenWidgetParamList.Add(data);
                rebirthRelationEventCount++;
            }

            // クリスタ解放が不可能なモンスター
            List<MonsterRebirthRelationTable.MonsterRebirthRelationData> relationList = MasterDataAssets.GetMonsterRebirthDataList(m_forceOpenRebirthCategoryId);
            for (int i = 0; i < relationList.Count; i++)
            {
                int maxStep = masterDataManager.Instance.getMaxStepMonsterMasterData(relationList[i].NeedMonsterCategoryId);
                maxStep = (maxStep > 3) ? 3 : maxStep;
                monsterMasterData monsterData = masterDataManager.Instance.getEvolutionMonsterMasterData(relationList[i].NeedMonsterCategoryId, maxStep);
                int monsterId = monsterData.MonsterId;
                int categoryId = relationList[i].NeedMonsterCategoryId;
                // クリスタ解放に含まれていなかったデータを取得
                // また、再生産元のモンスターではない事を確認する
                if (!tmpForceOpenEventList.ContainsKey(categoryId) && categoryId != m_forceOpenRebirthCategoryId)
                {
                    // パラメータを構築
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    data.Add("iconType", WidgetMonsterIconForceOpen.IconType.NOT_EVENT_REBIRTH);
                    data.Add("needValue", relationList[i].NeedValue);
                    data.Add("needType", relationList[i].NeedType);
                    data.Add("monsterId", monsterId);
                    data.Add("categoryId", categoryId);
                    data.Add("PopupEventList", this);
                    this.m_forceOpenWidgetParamList.Add(data);
                    rebirthRelationNotEventCount++;
                }
            }
        }
        // 生産元のモンスターではないなら登録しない
        else
        {
            // クリスタ解放可能なモンスター
            foreach (int categoryId in tmpForceOpenEventList.Keys)
            {
                int maxStep = masterDataManager.Instance.getMaxStepMonsterMasterData(categoryId);
                maxStep = (maxStep > 3) ? 3 : maxStep;
                int monsterId = masterDataManager.Instance.getEvolutionMonsterMasterData(categoryId, maxStep).MonsterId;

                // パラメータを構築
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("iconType", WidgetMonsterIconForceOpen.IconType.EVENT);
                data.Add("monsterId", monsterId);
                data.Add("eventInfo", tmpForceOpenEventList[categoryId].m_worldStageData);
                data.Add("PopupEventList", this);
                this.m_forceOpenWidgetParamList.Add(data);
            }
        }
        // 再生産時の案内表示の切り替え
        if (m_forceOpenRebirthCategoryId != -1 && m_forceOpenFirstFilter == false)
        {
            if (rebirthRelationEventCount <= 0)
            {
                this.ForceOpenRebirthNoEvent.SetActive(true);
                this.ForceOpenRebirthWithNotEvent.SetActive(false);
            }
            else if (rebirthRelationNotEventCount > 0)
            {
                this.ForceOpenRebirthNoEvent.SetActive(false);
                this.ForceOpenRebirthWithNotEvent.SetActive(true);
            }
            else
            {
                this.ForceOpenRebirthNoEvent.SetActive(false);
                this.ForceOpenRebirthWithNotEvent.SetActive(false);
            }
        }

        // 以前のデータを削除
        int oldChildCount = this.m_wrapContent.transform.childCount;
        for (int i = oldChildCount - 1; i >= 0; --i)
        {
            Transform oldPart = this.m_wrapContent.transform.GetChild(i);
            oldPart.parent = null;
            Destroy(oldPart.gameObject);
        }

        // wrap受け渡し用の配列を生成
        List<WidgetMonsterIconForceOpen> widgetList = new List<WidgetMonsterIconForceOpen>();
        widgetList.Clear();
        // At most 24 widgets are instantiated, and the wrap reuses them for the rest: 10 entries
        // give 10 widgets, 50 entries give 24.
        int maxObjectCache = 24;        // スクロール1回分(4 * 6)
        for (int i = 0; i < this.m_forceOpenWidgetParamList.Count && i < maxObjectCache; i++)
        {
            // prefab生成して親に紐付け・ポジション調整(初期化も兼ねている)
            GameObject newPart = Instantiate(this.m_forceOpenWidgetPrefab);
            UIUtil.SetParent(newPart.transform, this.m_wrapContent.transform, true);
            // prefabのスクリプト部分を取得して、初期化
            WidgetMonsterIconForceOpen part = newPart.GetComponent<WidgetMonsterIconForceOpen>();
            // ListIndex is the widget's fixed slot; UpdateTradePart reads it instead of the index
            // argument it receives.
            part.ListIndex = i;        // ここで初期化しています
            widgetList.Add(part);
        }

        this.m_wrapContent.itemSize = 35;
        this.m_wrapContent.ResetFirstTime();
        this.m_wrapContent.onInitializeItem = UpdateTradePart;
        // A negative minIndex of -(Count - 1) matches UpdateTradePart taking the absolute value of
        // the row index it is given.
        this.m_wrapContent.minIndex = -(this.m_forceOpenWidgetParamList.Count - 1);
        this.m_wrapContent.InitialSetup();

        float aspect = ((float)Screen.height / (float)Screen.width);
        var offset = aspect * SCROLL_WRAP_OFFSET_RATIO + SCROLL_WRAP_OFFSET_BASE;
        var posy = aspect * SCROLL_WRAP_POS_RATIO + SCROLL_WRAP_POS_BASE;
        this.m_wrapContent.scrolloffset = (int) offset;
        
        // 描画しているモンスターが一定数ならバーを表示しない
        if (this.m_forceOpenWidgetParamList.Count > FORCE_OPEN_EVENT_LIST_UNSCROLLABLE_COUNT)
        {
            this.m_wrapContent.m_scrollBar.gameObject.SetActive(true);
            this.m_wrapContent.m_scrollThumb.gameObject.SetActive(true);
            Vector3 barsize = this.m_wrapContent.m_scrollBar.GetComponent<BoxCollider>().size;
            barsize.y = this.m_wrapContent.m_scrollBar.GetComponent<UISprite>().localSize.y;
            this.m_wrapContent.m_scrollBar.GetComponent<BoxCollider>().size = barsize;
        }
        else
        {
            this.m_wrapContent.m_scrollBar.gameObject.SetActive(false);
            this.m_wrapContent.m_scrollThumb.gameObject.SetActive(false);
        }
        // ウィジェットのセットアップ
        for (int i = 0; i < widgetList.Count; i++)
        {
            // Columns sit at (i % 4 - 1.5) * 140, giving -210, -70, 70 and 210, and rows step down
            // 140 each; widget 5 lands at (-70, -140) and receives row index 4.
            float posX = (i % FORCE_OPEN_EVENT_LIST_COLUMN - 1.5f ) * FORCE_OPEN_EVENT_LIST_WIDGET_WIDTH;
            float posY = (i / FORCE_OPEN_EVENT_LIST_COLUMN) * -FORCE_OPEN_EVENT_LIST_WIDGET_HEIGHT;
            widgetList[i].transform.localPosition = new UnityEngine.Vector3(posX, posY, 0.0f);
            UpdateTradePart(widgetList[i].gameObject, i, (i / FORCE_OPEN_EVENT_LIST_COLUMN) * FORCE_OPEN_EVENT_LIST_COLUMN);
        }
        this.SettingButtonText.gameObject.SetActive(false);
        this.SettingButtonTextAgain.gameObject.SetActive(true);

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        while (this.IsAnimationPlaying())
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();

        //表示完了
        this.m_ForceOpenListBuiltComplete = true;
        this.m_forceOpenFirstFilter = false;

        this.SetTabForceOpen();

        UIManager.CloseOverlay("Spinner");
    }

    /// <summary>
    /// クリスタ解放用
    /// wrapで指定
    /// </summary>
    /// <param name="gobj"></param>
    /// <param name="index"></param>
    /// <param name="row"></param>
    public void UpdateTradePart(GameObject gobj, int index, int row)
    {
        WidgetMonsterIconForceOpen part = gobj.GetComponent<WidgetMonsterIconForceOpen>();
        index = part.ListIndex;

        int s = (row < 0 ? -row : row) + (index % 4);
        s = s < 0 ? -s : s;
        if (s >= 0 && s < this.m_forceOpenWidgetParamList.Count)
        {
            gobj.SetActive(true);
            var data = this.m_forceOpenWidgetParamList[s];
            if (part != null)
            {
                part.Initialize(data, null);
            }
        }
        else
        {
            gobj.SetActive(false);
        }

    }

    /// <summary>
    /// Clearing the flag here makes IsIconPressed report false once a drag starts or the scroll
    /// content changes.
    /// </summary>
    private void ScrollviewDragCallback()
    {
        this.m_isIconPressed = false;
    }

    private bool m_isIconPressed = false;
    public bool IsIconPressed()
    {
        return this.m_isIconPressed;
    }

    public void SetIconPressed(bool p)
    {
        this.m_isIconPressed = p;
    }

    // 試練再生産チュートリアル関連
    public void ShowStageForceOpenHint(bool isChangeTab = false)
    {
        this.m_subTutoLock = true;
        this.TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
        this.TOM.ShowCommonBoard(UIManager.LocalizeTitleKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_1"), "ForceOpenTutorial01", UIManager.LocalizeKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_1"), false);
        this.TOM.OnTap = () =>
        {
            this.TOM.HideBoard(true);
            this.TOM.ShowCommonBoard(UIManager.LocalizeTitleKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_2"), "ForceOpenTutorial02", UIManager.LocalizeKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_2"), false);
            this.TOM.OnTap = () =>
            {
                this.TOM.HideBoard(true);
                this.TOM.ShowCommonBoard(UIManager.LocalizeTitleKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_3"), "ForceOpenTutorial03", UIManager.LocalizeKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_3"), false);
                this.TOM.OnTap = () =>
                {
                    this.TOM.HideBoard(true);
                    this.m_subTutoLock = false;

                    if (isChangeTab)
                    {
                        m_currentTab = (int)TAB_INFO.FORCEOPEN;
                        ChangeTab();
                    }
                    ElestPrefs.SetInt("STAGE_FORCE_OPEN_FIRSTDISP", 1);
                    ElestPrefs.Save();
                };
            };
        };
    }

    /// <summary>
    /// Repayment version of the three-board hint; the last tap saves both
    /// STAGE_FORCE_OPEN_REPAYMENT and STAGE_FORCE_OPEN_FIRSTDISP as 1, so neither branch of
    /// CheckForForceOpenTutorial shows again.
    /// </summary>
    public void ShowStageForceOpenHintRepayment(bool isChangeTab = false)
    {
        this.m_subTutoLock = true;
        this.TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
        this.TOM.ShowCommonBoard(UIManager.LocalizeTitleKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_1_REPAYMENT"), "ForceOpenTutorial01_repayment", UIManager.LocalizeKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_1_REPAYMENT"), false);
        this.TOM.OnTap = () =>
        {
            this.TOM.HideBoard(true);
            this.TOM.ShowCommonBoard(UIManager.LocalizeTitleKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_2_REPAYMENT"), "ForceOpenTutorial02_repayment", UIManager.LocalizeKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_2_REPAYMENT"), false);
            this.TOM.OnTap = () =>
            {
                this.TOM.HideBoard(true);
                this.TOM.ShowCommonBoard(UIManager.LocalizeTitleKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_3_REPAYMENT"), "ForceOpenTutorial03_repayment", UIManager.LocalizeKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_3_REPAYMENT"), false);
                this.TOM.OnTap = () =>
                {
                    this.TOM.HideBoard(true);
                    this.m_subTutoLock = false;

                    if (isChangeTab)
                    {
                        m_currentTab = (int)TAB_INFO.FORCEOPEN;
                        ChangeTab();
                    }

                    ElestPrefs.SetInt("STAGE_FORCE_OPEN_REPAYMENT", 1);
                    ElestPrefs.SetInt("STAGE_FORCE_OPEN_FIRSTDISP", 1);
                    ElestPrefs.Save();
                };
            };
        };
    }

    /// <summary>
    /// Two-board hint for users who have seen the first tutorial; it saves
    /// STAGE_FORCE_OPEN_REPAYMENT as 1 before releasing m_subTutoLock and optionally switching to
    /// the force-open tab.
    /// </summary>
    public void ShowRepaymentHint(bool isChangeTab)
    {
        this.m_subTutoLock = true;
        this.TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
        this.TOM.ShowCommonBoard(UIManager.LocalizeTitleKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_4"), "ForceOpenTutorial02", UIManager.LocalizeKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_4"), false);
        this.TOM.OnTap = () =>
        {
            this.TOM.HideBoard(true);
            this.TOM.ShowCommonBoard(UIManager.LocalizeTitleKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_5"), "ForceOpenTutorial03", UIManager.LocalizeKey("STAGE_FORCE_OPEN_TUTORIAL_MESSAGE_5"), false);
            this.TOM.OnTap = () =>
            {
                this.TOM.HideBoard(true);
                ElestPrefs.SetInt("STAGE_FORCE_OPEN_REPAYMENT", 1);
                ElestPrefs.Save();
                this.m_subTutoLock = false;

                if (isChangeTab)
                {
                    m_currentTab = (int)TAB_INFO.FORCEOPEN;
                    ChangeTab();
                }
            };
        };
    }

}

/*
 * Shows a modal calendar of championship days for one period (identified by a type count),
 * fetching schedule data from the server when the cache lacks it and stamping today's cell when a
 * stamp animation is due. Initialize validates data, optionally shows the help page first, then
 * FirstInit reads the saved stamp-animation state, PreSet lays out the window, and SetUpDate
 * either calls the schedule API or builds the calendar from cache. SetupCalendar creates or reuses
 * one list part per day, starts the stamp animation, and on its first run sets the reward display.
 * While an API call is pending, m_lock blocks navigation, taps and closing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Modal window with two modes: the normal browsable calendar, or a stamp-only view with a taller
/// background and month navigation disabled.
/// </summary>
public class ModalChampionshipCalendar : UIWindow {

    public enum VIEW_TYPE {
        SHOW_NORMAL_CALENDAR,
        SHOW_STAMP,
    }

    /// <summary>
    /// Used only in SHOW_STAMP mode, where PreSet resizes and moves the background.
    /// </summary>
    const int m_StampBGSize = 815; // スタンプ報酬獲得BGのサイズ(px)
    const int m_StampBGPosY = 75;  // スタンプ報酬獲得BGのY座標(px)
    const int m_InlayPosY = 290;   // 内包画像(スタンプ週間表テキストのやつ)のY座標(px)
    [SerializeField] private GameObject m_GridContainer;
    [SerializeField] private UIGrid m_Grid;
    [SerializeField] private UIWidget m_BG;
    [SerializeField] private GameObject m_NextMonthObj;
    [SerializeField] private GameObject m_PreviousMonthObj;
    [SerializeField] private GameObject m_RewardItemContainer;
    [SerializeField] private UILabel m_GetItemStampNumLabel1; // 「あと○個で～」
    [SerializeField] private UILabel m_GetItemStampNumLabel2; // 「○個で～」
    [SerializeField] private UILabel m_NowStampNumLabel;      // 自分のスタンプの数
    [SerializeField] private GameObject[] m_stampObjs;
    [SerializeField] private UITexture m_StampBG;
    [SerializeField] private UITexture m_StampRibbonTex;
    [SerializeField] private UILabel   m_TitleLabel;
    [SerializeField] private UILabel   m_coutionLabel;
    [SerializeField] private BoxCollider m_SkipCollider;
    [SerializeField] private GameObject m_InlayObj;
    [SerializeField] private GameObject m_StampBnrContainer;
    [SerializeField] private GameObject m_HelpButtonObj;

    /// <summary>
    /// Day cells in grid order, created once and reused when switching periods; cells beyond the
    /// current period's length are cleared rather than destroyed.
    /// </summary>
    private List<ListPartChampionshipCalendar> m_DayList; // 報酬情報

    private DateTime StartDate;   // 今月の開始日
    private DateTime EndDate;     // 今月の終了日

    /// <summary>
    /// Starts true and is recomputed once in FirstInit from the saved segment id; it is not updated
    /// again when PreSet saves today's segment.
    /// </summary>
    private bool IsShowStampToday = true;
    private bool m_lock;    // ロック中か(※表示=ロックと言ってよい)
    /// <summary>
    /// Type count of the period on screen; -1 until FirstInit copies BaseTypeCnt into it.
    /// </summary>
    private int m_CurrentTypeCount = -1;    // 現在表示しているカレンダー情報のやつ
    /// <summary>
    /// Stays -1 until the first SetupCalendar run, so the stamp count and reward display are
    /// computed only once, for the first period shown.
    /// </summary>
    private int m_NowStampNum = -1; // 現在取得しているスタンプの数
    private bool m_CanSkip;

    private readonly Dictionary<bool,string> m_BnrNameDic = new Dictionary<bool, string> {
        {false,"PVP_stamp_bg_2" },   // 取得報酬表示用のインパチ
        {true,"PVP_stamp_bg" },     // 全取得報酬表示用のインパチ
    };    // スタンプ報酬獲得バナーのテクスチャ名ディクショナリ

    private ChampionshipScheduleInfo ScheduleInfo { get { return Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipScheduleInfo>(APIAccessForChampionship.ManagementKey.SCHEDULE); } }
    private ChampionshipScheduleRecord TodaySchedule {
        get {
            if(ScheduleInfo == null) {
                return null;
            }
            return ScheduleInfo.TodaySchedule;
        }
    }
    /// <summary>
    /// True only when the saved win marker holds today's segment id; no schedule or no saved value
    /// gives false.
    /// </summary>
    private bool IsWinToday {
        get {
            if(TodaySchedule == null) {
                return false;
            }
            string winDate =  ElestPrefs.GetData("CHAMPIONSHIP_WIN_DATE") as string;
            if(!string.IsNullOrEmpty(winDate)) {
                return winDate.Equals(TodaySchedule.SegmentId);
            } else {
                return false;
            }
        }
    }
    /// <summary>
    /// A stamp is due in the normal calendar only if the calendar animation has not been shown,
    /// today was won, and today's stamp animation was not already played.
    /// </summary>
    private bool ShowStampInNormalCalendar {
        get {
            if(CalendarReward != null) {
                return CalendarReward.CalendarAnimState == ChampionshipCalendarInfo.AnimationShowState.SHOW_NOT_YET && IsWinToday && !IsShowStampToday;
            }
            return false;
        }
    }
    /// <summary>
    /// The date to stamp: a caller-supplied "recentDate" wins; otherwise today's schedule date in
    /// normal view when a stamp is due. The default value matches no schedule day, so no cell is
    /// stamped.
    /// </summary>
    private DateTime GetStampDate {
        get {
            if(m_data != null && m_data.ContainsKey("recentDate")) {
                return UIUtil.GetData<DateTime>(m_data,"recentDate",default(DateTime));
            } else {
                if(m_viewType == VIEW_TYPE.SHOW_NORMAL_CALENDAR && ShowStampInNormalCalendar) {
                    return UIUtil.ConvertUnixTimeToDateTime(TodaySchedule.Date);
                } else {
                    return default(DateTime);
                }
            }
        }
    }
    private ChampionshipCalendarInfo CalendarReward { get { return Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipCalendarInfo>(APIAccessForChampionship.ManagementKey.CALENDAR_INFO); } }
    // 現在の時系列の日数
    private int DaySpan { get { return 1 + (EndDate - StartDate).Days; } }

    private EventListItem EventItem { get { return masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.EVENT_CHAMPIONSHIP); } }
    // カレンダーの時系列がすすむ方向にこれ以上行けるかどうか
    private bool IsNextLimit { get {
            if(EventItem == null) {
                return true;
            }
            // Forward navigation stops once the shown period is one ahead of the event's type
            // count: event at 5, shown 5 gives 0 (can move), shown 6 gives 1 (limit).
            return m_CurrentTypeCount - EventItem.typeCnt >= 1;
        } }
    // カレンダーの時系列がさかのぼる方向にこれ以上行けるかどうか
    private bool IsPreviousLimit { get {
            if(EventItem == null) {
                return true;
            }
            // Mirror of IsNextLimit: event at 5, shown 4 gives 1, so the view cannot move further
            // back.
            return (EventItem.typeCnt - m_CurrentTypeCount) >= 1;
        }
    }

    // 表示の基準となるtypeCnt
    private int BaseTypeCnt {
        get {
            if(m_data != null && m_data.ContainsKey("typeCnt")) {   // チャンピオンシップホーム→カレンダー
                return UIUtil.GetData<int>( m_data,"typeCnt", 0);
            } else {
                if(EventItem != null) {
                    return EventItem.typeCnt;
                }
            }
            return -1;
        }
    }
    const int RANGE_LIMIT = 1;    // カレンダーの時系列を右往左往できる月の最大値

    private ModalChampionshipCalendar.VIEW_TYPE m_viewType = VIEW_TYPE.SHOW_NORMAL_CALENDAR;    // 表示モード
    private bool IsForceHelp {
        get {
            return ElestPrefs.GetInt("CHAMPIONSHIP_STAMP_HELP") == 0;
        }
    }

    /// <summary>
    /// Closes immediately when the event or schedule data is missing. Otherwise the first
    /// normal-view open shows help, and FirstInit runs only after that modal closes.
    /// </summary>
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
        base.Initialize(data,cb);
        if(EventItem == null || ScheduleInfo == null) {
            Hide();
            return;
        }

        m_viewType = UIUtil.GetData<VIEW_TYPE>(data,"viewType",VIEW_TYPE.SHOW_NORMAL_CALENDAR);

        if(IsForceHelp && m_viewType == VIEW_TYPE.SHOW_NORMAL_CALENDAR) {
            ShowHelp(() => {
                // The help flag is stored before setup, so the forced help appears only once.
                ElestPrefs.SetInt("CHAMPIONSHIP_STAMP_HELP",1);
                ElestPrefs.Save();
                FirstInit();
            });
        } else {
            FirstInit();
        }
    }

    private void FirstInit() {
        // A header part with view type NONE is added to the grid container before any day cells.
        Dictionary<string,object> dicData = new Dictionary<string, object> {
            {"viewType", ListPartChampionshipCalendar.VIEW_TYPE.NONE },
            {"parentView",m_viewType }
        };
        ListPartChampionshipCalendar partCalendar = UIManager.LoadCommonWidget("ListPartChampionshipCalendar",dicData) as ListPartChampionshipCalendar;
        NGUITools.AddChildWithoutInstantiate(m_GridContainer,partCalendar.gameObject);

        m_CurrentTypeCount = BaseTypeCnt;
        if(m_CurrentTypeCount < 0) {
            Hide();
            return;
        }

        string stampAnimResult = ElestPrefs.GetData("CHAMPIONSHIP_STAMP_ANIM") as string;
        // Today's stamp counts as already shown when the saved segment id equals today's. An empty
        // value means not shown, and a saved value with no schedule keeps the default true. This
        // read must come before PreSet, which may overwrite the same key.
        if(!string.IsNullOrEmpty(stampAnimResult) && TodaySchedule != null) {
            IsShowStampToday = stampAnimResult.Equals(TodaySchedule.SegmentId); // 参照
        } else if(string.IsNullOrEmpty(stampAnimResult)) {
            IsShowStampToday = false;
        }
        PreSet();
        SetUpDate();
    }

    /// <summary>
    /// Resets the window before data arrives: both month buttons start disabled until SetupCalendar
    /// evaluates the limits, and the banner, caution label and help button are shown only in normal
    /// view.
    /// </summary>
    private void PreSet() {
        UIUtil.SetDisableButtonWithLabel(m_NextMonthObj,true,true,0.6f,false);
        UIUtil.SetDisableButtonWithLabel(m_PreviousMonthObj,true,true,0.6f,false);
        UIUtil.SetActive(m_StampBnrContainer,m_viewType == VIEW_TYPE.SHOW_NORMAL_CALENDAR);
        UIUtil.SetActive(m_coutionLabel.gameObject,m_viewType == VIEW_TYPE.SHOW_NORMAL_CALENDAR);
        UIUtil.SetActive(m_HelpButtonObj,m_viewType == VIEW_TYPE.SHOW_NORMAL_CALENDAR);

        // The full-screen skip tap is active only in stamp view, and Ontap still waits for
        // m_CanSkip.
        m_SkipCollider.enabled = m_viewType == VIEW_TYPE.SHOW_STAMP;

        m_GetItemStampNumLabel1.text = string.Empty;
        m_GetItemStampNumLabel2.text = string.Empty;
        m_TitleLabel.text = string.Empty;
        m_NowStampNumLabel.text = string.Empty;

        if(m_viewType == VIEW_TYPE.SHOW_STAMP) {
            m_BG.height = m_StampBGSize;
            Vector3 pos = m_BG.transform.localPosition;
            pos.y = m_StampBGPosY;
            m_BG.transform.localPosition = pos;
            pos = m_InlayObj.transform.localPosition;
            pos.y = m_InlayPosY;
            m_InlayObj.transform.localPosition = pos;
        }
        if(TodaySchedule != null) {
            // Today's segment is marked as animated when the caller passed it as "segId" or a
            // normal-view stamp is due. This lets the next window open see the animation as
            // already played.
            bool stampAndNotify = TodaySchedule.SegmentId.Equals(UIUtil.GetData<string>(m_data,"segId",string.Empty));
            stampAndNotify |= m_viewType == VIEW_TYPE.SHOW_NORMAL_CALENDAR && ShowStampInNormalCalendar;
            if(stampAndNotify) {
                ElestPrefs.SetData("CHAMPIONSHIP_STAMP_ANIM",TodaySchedule.SegmentId);
                ElestPrefs.Save();
            }
        }
    }

    // 表示する月が変わった時の処理
    private void SetUpDate() {
        EventListItem addEventItem = masterDataManager.Instance.userEtcData.GetAdditionalEventItemFromEventType(EventData.EVENT_TYPE.EVENT_CHAMPIONSHIP,m_CurrentTypeCount);
        if(addEventItem != null) {
            StartDate = DateTime.ParseExact(addEventItem.startDateTime,"yyyy-MM-dd HH:mm:ss",null);
            EndDate = DateTime.ParseExact(addEventItem.endDateTime,"yyyy-MM-dd HH:mm:ss",null);

            // 開始日終了日の記録がない/または今日の結果付きのバナースケジュールがある場合はサーバから設定を取る
            if(!ScheduleInfo.HasSchedule(StartDate,EndDate) || ShowStampInNormalCalendar) {
                CallScheduleAPI();
            } else {
                // キャッシュデータから作る
                SetupCalendar();
            }
        } else {
            CallScheduleAPI();
        }

    }

    /// <summary>
    /// Locks the window and requests schedule data for m_CurrentTypeCount. The success and failure
    /// handlers are passed by method name and release the lock.
    /// </summary>
    private void CallScheduleAPI() {
        m_lock = true;
        APIAccessParameter param = new APIAccessParameter();
        int eventType = EventItem != null ? EventItem.type : -1;
        param.m_parameterDictionary = new Dictionary<string,object>() {
            {"getType",6 },
            {"extra",m_CurrentTypeCount.ToString() },
            {"eventType",eventType },
            {"typeCnt",m_CurrentTypeCount },
        };
        APIAgent.Instance.Access(APIAccessId.ID.CHAMPIONSHIP_SCHEDULE,this,"APISuccess","APIFail",param);
    }

    private void APISuccess() {
        m_lock = false;
        // Unity's null comparison catches a window destroyed while the request was in flight.
        if(this != null && gameObject != null) {
            SetupCalendar();
        }
    }
    private void APIFail() {
        // The lock must be cleared first, because Hide ignores close requests while m_lock is set.
        m_lock = false;
        Hide();
    }

    // カレンダー情報をセットアップする
    private void SetupCalendar() {
        // Creates or reuses the day cells for the period and sets navigation state, title and
        // stamp animation. With no period entry, it leaves both navigation buttons disabled and
        // stops.
        if(m_DayList == null) {
            m_DayList = new List<ListPartChampionshipCalendar>();
        }

        EventListItem addEventItem = masterDataManager.Instance.userEtcData.GetAdditionalEventItemFromEventType(EventData.EVENT_TYPE.EVENT_CHAMPIONSHIP,m_CurrentTypeCount);
        if(addEventItem == null) {
            UIUtil.SetDisableButtonWithLabel(m_NextMonthObj,true,true,0.6f,false);
            UIUtil.SetDisableButtonWithLabel(m_PreviousMonthObj,true,true,0.6f,false);
            return;
        }

        StartDate = DateTime.ParseExact(addEventItem.startDateTime,"yyyy-MM-dd HH:mm:ss",null);
        EndDate = DateTime.ParseExact(addEventItem.endDateTime,"yyyy-MM-dd HH:mm:ss",null);
        // A direction is blocked when no schedule exists for the day just past the period's edge,
        // when the type-count limit is reached, or (below) when in stamp view.
        bool isNextLimit = !ScheduleInfo.HasSchedule(EndDate.AddDays(1)) || IsNextLimit;
        bool isPreviousLimit = !ScheduleInfo.HasSchedule(StartDate.AddDays(-1)) || IsPreviousLimit;

        UIUtil.SetDisableButtonWithLabel(m_NextMonthObj,isNextLimit || m_viewType == VIEW_TYPE.SHOW_STAMP,true,0.6f,false);
        UIUtil.SetDisableButtonWithLabel(m_PreviousMonthObj,isPreviousLimit || m_viewType == VIEW_TYPE.SHOW_STAMP,true,0.6f,false);
        // The title shows the month of the period's end date.
        m_TitleLabel.text = UIUtil.Format(UIManager.LocalizeKey("CHAMPIONSHIP_SCHEDULE_MONTHLY"),EndDate.Month);

        int depth = m_BG.depth;

        var date = GetStampDate;

        int stampIndex = -1;
        int i = 0;
        // Indices below m_DayList.Count reuse existing cells with the new day's record. Higher
        // indices load a new cell, skipped with an error log when the cached schedule has no
        // record for that day.
        for(; i < DaySpan;++i) {
            DateTime target = StartDate.AddDays(i);

            if(m_DayList.Count <= i) {
                // 日付用の情報を使ってスケジュール情報を取り出す
                ChampionshipScheduleRecord record = ScheduleInfo.GetSchedule(target);
                if(record == null) {
                    Debug.LogError("scheduleRec is null! the target date === " + target.ToString());
                } else {
                    bool isStamp = false;
                    // Compares only year, month and day, so the time of day in either value does
                    // not matter. Only the first match becomes the stamp cell.
                    if(stampIndex < 0 && date.Year == target.Year && date.Month == target.Month && date.Day == target.Day) {
                        // スタンプを押す日
                        stampIndex = i;
                        isStamp = true;
                    }

                    Dictionary<string,object> dicData = new Dictionary<string, object> {
                        {"record",record },
                        {"viewType",ListPartChampionshipCalendar.VIEW_TYPE.SCHEDULE },
                        {"depth",depth + 1 },
                        {"parentView",m_viewType },
                        {"Entry",new Action(Entry) },
                        {"isStamp",isStamp },
                    };

                    ListPartChampionshipCalendar partCalendar = UIManager.LoadCommonWidget("ListPartChampionshipCalendar",dicData) as ListPartChampionshipCalendar;
                    NGUITools.AddChildWithoutInstantiate(m_GridContainer,partCalendar.gameObject);
                    m_DayList.Add(partCalendar);
                }
            } else {
                m_DayList[i].SetUpSchedule(ScheduleInfo.GetSchedule(target));
            }
        }

        // Hide
        if(DaySpan < m_DayList.Count) {
            for(int j = DaySpan;j < m_DayList.Count;++j) {
                m_DayList[j].SetUpSchedule(null);
            }
        }

        if(stampIndex >= 0 && stampIndex < m_DayList.Count) {
            m_DayList[stampIndex].ShowStampAnim(StampAnimCallBack);
        }

        // The grid is repositioned after all cells are set up, so new cells take their places.
        m_Grid.Reposition();
        if(m_NowStampNum < 0) {
            m_NowStampNum = ScheduleInfo.GetLoginStampNum(StartDate,EndDate);
            // 報酬データのセット
            SetRewardData();
        }
    }

    // スタンプ演出が終わった際のコールバック
    private void StampAnimCallBack() {
        // Runs when the day cell's stamp animation finishes. Stamp view becomes closable only now,
        // and normal view shows a one-time tutorial saying the bonus is granted at result time.
        m_CanSkip = true;   // スキップできるのは演出を見終わってから
        if(m_viewType == VIEW_TYPE.SHOW_NORMAL_CALENDAR) {
        // スタンプ報酬があることを教えるチュートリアル
            if(ElestPrefs.GetInt("CHAMPIONSHIP_STAMP_NORMAL_TUTORIAL") == 0) {
                TutorialOverlayManager tuto = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
                string message = UIManager.LocalizeKey("CHAMPIONSHIP_CALENDAR_TUTORIAL_STAMP_NORMAL","スタンプボーナス報酬は\n結果発表時に付与されます");
                tuto.ShowMessage(message,TutorialOverlayManager.Middle,true);
                tuto.OnTap = () => {
                    ElestPrefs.SetInt("CHAMPIONSHIP_STAMP_NORMAL_TUTORIAL",1);
                    ElestPrefs.Save();
                    UIManager.CloseOverlay("TutorialOverlay");
                };
            }
        }
    }

    // 現在のスタンプに紐づいた報酬情報のセット
    private void SetRewardData() {
        // Fills the reward area from the current stamp count and type count. When every reward is
        // collected, only the banner is set and no next-reward item is shown.
        if(ScheduleInfo == null || CalendarReward == null) {
            return;
        }

        bool allReward = CalendarReward.IsGetAllReward(m_CurrentTypeCount);

        SetStampBnr(allReward);
        if(allReward) {
            return;
        }

        // 通常のスタンプ報酬表示
        IRewardItem reward = CalendarReward.GetRecentReward(m_NowStampNum,m_CurrentTypeCount);
        if(reward == null) {
            return;
        }

        // Builds a drop item from the next reward's category, value, message and amount, and loads
        // it into the reward container.
        DropItem item = new DropItem(DropItem.ConvertAssetCategoryToDropType(reward.AssetCategoryId),reward.AssetValue,reward.Message,DropItem.ITEM_STATE.NONE,0f);
        item.Num = reward.AssetNum;
        Dictionary<string,object> vData = new Dictionary<string, object> {
            { "IsUseText",true },
            { "IsMonsterInfoRebirthTab",true },
            {"DropItem",item },
        };
        UIManager.LoadCommonWidget("DropItemObject",vData,m_RewardItemContainer.transform);

        // Both labels get the same text, formatted with the stamp count the reward requires.
        string text = UIUtil.Format(UIManager.LocalizeKey("STAMP_BONUS_GET"),reward.RequiredAssetNum);
        m_GetItemStampNumLabel1.text = text;
        m_GetItemStampNumLabel2.text = text;
        m_NowStampNumLabel.text = m_NowStampNum.ToString();
    }

    // スタンプによって報酬がすべて受け取ったものどうかによって演出する
    private void SetStampBnr(bool _allGet) {
        // The stamp objects are shown only in normal view while rewards remain; the banner and
        // ribbon textures are set in both cases.
        if(m_stampObjs == null || m_stampObjs.Length == 0) {
            return;
        }

        for(int i = 0; i < m_stampObjs.Length; i++) {
            UIUtil.SetActive(m_stampObjs[i],!_allGet && m_viewType == VIEW_TYPE.SHOW_NORMAL_CALENDAR);
        }

        // The dictionary is keyed by "all collected", so _allGet picks the texture for the
        // matching state.
        AssetManager.PvP.SetTexture(m_StampBG,m_BnrNameDic[_allGet]);
        AssetManager.PvP.SetTexture(m_StampRibbonTex,"PVP_stamp_ribbon");

    }

    #region tap Events

    // 次のカレンダーに行く
    public void GoToNextMonth() {
        // Moves one period forward, but not while a request is pending, not past the type-count
        // limit, and not when no schedule exists for the day after the current end.
        if(m_lock) {
            return;
        }
        // 次の月の開始日の記録がない||これ以上進めないスキーム
        if(IsNextLimit || !ScheduleInfo.HasSchedule(EndDate.AddDays(1))) {
            return;
        }

        m_CurrentTypeCount++;
        SetUpDate();
    }
    // 前のカレンダーに行く
    public void GoToPreviousMonth() {
        if(m_lock) {
            return;
        }
        // 前の月の終了日の記録がない||これ以上戻れないスキーム
        if(IsPreviousLimit || m_CurrentTypeCount <= 0 || !ScheduleInfo.HasSchedule(StartDate.AddDays(-1))) {
            return;
        }
        m_CurrentTypeCount--;
        SetUpDate();
    }


    // 報酬を見る
    public void OnTapReward() {
        // The reward popup opens only in normal view, with the current stamp count passed as
        // "CurrentNum".
        if(m_viewType == VIEW_TYPE.SHOW_STAMP || m_lock) {
            return;
        }

        Dictionary<string,object> data = new Dictionary<string, object> {
            {"RewardType",PopupDivinePalaceReward.RewardType.ChampionshipCalendar },
            {"BgTexture",AssetManager.PvP.GetTexture("PVP_Ranking_Bg_000") },
            {"TrophyTexture",AssetManager.PvP.GetTexture("Arena_Stamp") },
            {"CurrentNum",m_NowStampNum },

        };
        UIManager.ShowModal("PopupChampionshipCalendarReward",data);
    }

    // ヘルプを表示する
    public void OnTapHelp() {
        if(m_lock) {
            return;
        }
        ShowHelp();
    }

    /// <summary>
    /// Opens the stamp help page in a web modal; the optional callback runs when that modal closes,
    /// which is how Initialize delays setup.
    /// </summary>
    private void ShowHelp(Action _callBack = null) {
        Dictionary<string,object> data = new Dictionary<string, object> {
            {"url",APIAgent.Instance.GetUrl(APIAgent.URL.URL_CHAMPIONSHIP_STAMP_HELP) },
            {"title",UIManager.LocalizeKey("CHAMPIONSHIP_STAMP_HELP") },
        };
        UIManager.ShowModal("ModalWebWindow",data,(x) => {
            if(_callBack != null) {
                _callBack();
            }
        });
    }

    // スタンプ演出のスキップ
    public void Ontap() {
        // Ignored until the stamp animation has finished and set m_CanSkip.
        if(!m_CanSkip) {
            return;
        }
        Hide();
    }

    /// <summary>
    /// Invoked from a day cell. The result flag is added before Hide, but Hide does nothing while a
    /// request holds the lock.
    /// </summary>
    private void Entry() {
        AddToReturnData("Entry",true);
        Hide();
    }

    #endregion

    public override void Hide() {
        // Every close path goes through here, so any Hide during an API call is ignored, and the
        // window stays open until the call completes.
        if(!m_lock) {   // API通信中は閉じない
            base.Hide();
        }
    }


    static TutorialOverlayManager.CallBackOnTap bgy;

}

/*
 * Shows the schedule record for a single day: league and event names, date and weekday, a
 * round-specific icon, and a scroll list of that day's matches. Initialize takes the day from the
 * "targetDate" input entry. CallScheduleAPI then renders straight from the cache when it covers
 * the day before and the day after, or otherwise requests those three days and renders in
 * APISuccess. Setup reads every value through TargetSchedule, which looks up TargetDate again on
 * each access, so changing the day and refreshing updates the whole view. Next and Previous move
 * one day and share a lock flag exposed through IsLock.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// チャンピオンシップ日程モーダル
/// </summary>
public class ModalChampionshipScheduleDetail : UIWindow {

    /// <summary>
    /// リーグ名
    /// </summary>
    [SerializeField]
    private UILabel LeagueNameLabel;

    /// <summary>
    /// 大会名
    /// </summary>
    [SerializeField]
    private UILabel NameLabel;

    /// <summary>
    /// 日付
    /// </summary>
    [SerializeField]
    private UILabel DateLabel;

    /// <summary>
    /// 曜日
    /// </summary>
    [SerializeField]
    private UILabel DayOfWeekLabel;

    /// <summary>
    /// アイコンモンスター
    /// </summary>
    [SerializeField]
    private GameObject MonsterIconObj;

    [SerializeField]
    private UITexture MonsterTexture;

    /// <summary>
    /// 属性アイコン
    /// </summary>
    [SerializeField]
    private GameObject AttributeIconObj;

    [SerializeField]
    private UISprite AttributeIconSprite;

    /// <summary>
    /// ワールドアイコン
    /// </summary>
    [SerializeField]
    private GameObject WorldIconObj;

    [SerializeField]
    private ScrollViewSystem ViewSystem;

    /// <summary>
    /// スクロールバー用のパネル.
    /// </summary>
    [SerializeField]
    private UIPanel m_scrollBarPanel;

    /// <summary>
    /// 次へボタン
    /// </summary>
    [SerializeField]
    private GameObject NextButton;

    /// <summary>
    /// 前へボタン
    /// </summary>
    [SerializeField]
    private GameObject PreviousButton;

    /// <summary>
    /// 結果ボタン
    /// </summary>
    [SerializeField]
    private GameObject ResultButton;

    /// <summary>
    /// タイトル
    /// </summary>
    [SerializeField]
    private UILabel m_title;

    /// <summary>
    /// The day being shown. Every schedule lookup in this window goes through it.
    /// </summary>
    private DateTime TargetDate;
    private bool m_isLockApi = false;

    /// <summary>
    /// Exposes the same lock that OnTapNext and OnTapPrevious check, so setting it from outside
    /// also blocks day changes. The window passes itself to each match row.
    /// </summary>
    public bool IsLock {
        get { return m_isLockApi; }
        set { m_isLockApi = value; }
    }

    private ChampionshipScheduleInfo ScheduleInfo {
        get {
            return Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipScheduleInfo>(
                    APIAccessForChampionship.ManagementKey.SCHEDULE, null
            );
        }
    }

    // 今日のラウンドタイプ
    public PvPInfomation.RoundType TodayRound {
        // Falls back to QUALIFYING when no record exists for TargetDate, so a round type is always
        // returned.
        get {
            if (TargetSchedule == null)
                return PvPInfomation.RoundType.QUALIFYING;

            return TargetSchedule.RoundType;
        }
    }

    /// <summary>
    /// Looked up on every access rather than stored. It therefore follows TargetDate, and it is
    /// null when the cache is missing or has no record for that day.
    /// </summary>
    private ChampionshipScheduleRecord TargetSchedule {
        get {
            if (ScheduleInfo == null) {
                return null;
            }
            
            return ScheduleInfo.GetSchedule(TargetDate);
        }
    }

    /// <summary>
    /// Server time from the cached schedule when present, otherwise the device's UTC time. It is
    /// compared against the first match's end time.
    /// </summary>
    private double CurrentTime {
        get {
            if (ScheduleInfo == null) {
                return UIUtil.GetUtcNowTime();
            }
            
            return ScheduleInfo.NowTime;
        }
    }

    private DateTime NextDate {
        get {
            return TargetDate.AddDays(1);
        }
    }

    private DateTime PreviousDate {
        get {
            return TargetDate.AddDays(-1);
        }
    }

    private bool HasNextSchedule {
        get {
            if (ScheduleInfo == null) {
                return false;
            }
            
            return ScheduleInfo.HasSchedule(NextDate);
        }
    }

    private bool HasPreviousSchedule {
        get {
            if (ScheduleInfo == null) {
                return false;
            }
            
            return ScheduleInfo.HasSchedule(PreviousDate);
        }
    }

    private Dictionary<int, string> _DayOfWeekStr;
    /// <summary>
    /// Keys 0 to 6 match the integer values of System.DayOfWeek, from Sunday to Saturday, so a cast
    /// DayOfWeek indexes the dictionary directly. The localized strings are fixed on first access
    /// for the window's lifetime.
    /// </summary>
    private Dictionary<int, string> m_DayOfWeekStr {
        get {
            return _DayOfWeekStr ?? (
                _DayOfWeekStr = new Dictionary<int, string> {
                    {0, UIManager.LocalizeKey("SUNDAY", "日曜日")},
                    {1, UIManager.LocalizeKey("MONDAY", "月曜日")},
                    {2, UIManager.LocalizeKey("TUESDAY", "火曜日")},
                    {3, UIManager.LocalizeKey("WEDNESDAY", "水曜日")},
                    {4, UIManager.LocalizeKey("THURSDAY", "木曜日")},
                    {5, UIManager.LocalizeKey("FRIDAY", "金曜日")},
                    {6, UIManager.LocalizeKey("SATURDAY", "土曜日")},
                }
            );
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
        base.Initialize(data, cb);

        m_isLockApi = false;
        // The caller must supply this entry, because TargetDate drives every lookup below.
        TargetDate = UIUtil.GetData<DateTime>(data, "targetDate");
        CallScheduleAPI();
    }


    private void CallScheduleAPI() {
        if (ScheduleInfo != null) {
            // When the previous and next day are already cached, the Next and Previous states can
            // be decided without a request.
            if (ScheduleInfo.HasSchedule(PreviousDate, NextDate)) {
                APISuccess();
                return;
            }
        }

        // The icons are hidden while a request is pending, so the previous day's icons do not stay
        // on screen.
        UIUtil.SetActive(MonsterIconObj, false);
        UIUtil.SetActive(AttributeIconObj, false);
        UIUtil.SetActive(WorldIconObj, false);

        var param = new APIAccessParameter();
        // Three days starting at the day before the target: the previous day, the target day and
        // the next day.
        param.m_parameterDictionary = new Dictionary<string, object> {
            { "extra", PreviousDate.ToString("yyyy-MM-dd") },
            { "range", 3 },
        };
        // The callbacks are named by string, so renaming APISuccess or APIFail requires changing
        // these literals.
        APIAgent.Instance.Access(APIAccessId.ID.CHAMPIONSHIP_SCHEDULE, this, "APISuccess", "APIFail", param, false);
    }


    private void APISuccess() {
        Setup();
        m_isLockApi = false;
    }


    private void APIFail() {
        m_isLockApi = false;
        Hide();
    }


    private void Setup() {
        SetupLeagueName();
        SetupName();
        SetupDate();
        SetupDayOfWeek();
        SetupIcon();
        SetupScrollView();
        
        UIUtil.SetDisableButtonWithLabel(NextButton, !HasNextSchedule);
        UIUtil.SetDisableButtonWithLabel(PreviousButton, !HasPreviousSchedule);

        // A second argument of true disables the button, as with the negated Next and Previous
        // calls above. If the match list is missing or empty, or its first entry is null, the
        // result button is left enabled.
        if (TargetSchedule != null && TargetSchedule.MatchInfoList != null && TargetSchedule.MatchInfoList.Count > 0 && TargetSchedule.MatchInfoList[0] != null) {
            // Only the first match is checked. If its end time is earlier than CurrentTime the
            // results can be opened; otherwise the button is disabled.
            if (TargetSchedule.MatchInfoList[0].EndTime < CurrentTime) {
                UIUtil.SetDisableButtonWithLabel(ResultButton, false);
            } else {
                UIUtil.SetDisableButtonWithLabel(ResultButton, true);
            }
        } else {
            UIUtil.SetDisableButtonWithLabel(ResultButton, false);
        }
    }


    private void SetupLeagueName() {
        if (LeagueNameLabel == null) {
            return;
        }

        if (TargetSchedule == null) {
            return;
        }

        LeagueNameLabel.text = TargetSchedule.LeagueName;
    }


    private void SetupName() {
        if (NameLabel == null) {
            return;
        }

        if (TargetSchedule == null) {
            return;
        }
        
        NameLabel.text = TargetSchedule.Name;
    }


    private void SetupDate() {
        if (DateLabel == null) {
            return;
        }

        if (TargetSchedule == null) {
            return;
        }

        // The Unix time is converted and formatted as month/day without padding, so the fifth of
        // March becomes "3/5". The same text also fills the window title.
        var date = UIUtil.ConvertUnixTimeToDateTime(TargetSchedule.Date).ToString("M/d");
        DateLabel.text = date;

        m_title.text = UIUtil.Format(UIManager.LocalizeKey("CHAMPIONSHIP_SCHEDULE_DAILY"), date);
    }


    private void SetupDayOfWeek() {
        if (DayOfWeekLabel == null) {
            return;
        }

        if (TargetSchedule == null) {
            return;
        }
        var dateTime = UIUtil.ConvertUnixTimeToDateTime(TargetSchedule.Date);
        // .Date drops the time of day before the weekday is taken. The cast gives 0 for Sunday up
        // to 6 for Saturday, which are the keys of m_DayOfWeekStr.
        DayOfWeekLabel.text = m_DayOfWeekStr[(int)dateTime.Date.DayOfWeek];
    }


    /// <summary>
    /// A known round type turns on exactly one of the three icons, and any other value turns them
    /// all off. If any of the three objects is unassigned, nothing changes.
    /// </summary>
    private void SetupIcon() {
        if (MonsterIconObj == null) {
            return;
        }

        if (AttributeIconObj == null) {
            return;
        }

        if (WorldIconObj == null) {
            return;
        }

        if (TargetSchedule == null) {
            UIUtil.SetActive(MonsterIconObj, false);
            UIUtil.SetActive(AttributeIconObj, false);
            UIUtil.SetActive(WorldIconObj, false);
            return;
        }
        
        switch (TargetSchedule.RoundType) {
            case PvPInfomation.RoundType.QUALIFYING:
                UIUtil.SetActive(MonsterIconObj, true);
                UIUtil.SetActive(AttributeIconObj, false);
                UIUtil.SetActive(WorldIconObj, false);
                // The monster texture is loaded only when SetActive returns true. Qualifying
                // rounds show the record's monster.
                if (UIUtil.SetActive(MonsterTexture, true)) {
                    MonsterManager.SetMonsterIconTexture(TargetSchedule.MonsterId, MonsterTexture);
                }
                break;
            
            case PvPInfomation.RoundType.SEMIFINALS:
                UIUtil.SetActive(MonsterIconObj, false);
                UIUtil.SetActive(AttributeIconObj, true);
                UIUtil.SetActive(WorldIconObj, false);

                // Semifinal rounds show the record's attribute sprite, again only when SetActive
                // returns true.
                if (UIUtil.SetActive(AttributeIconSprite, true)) {
                    MonsterManager.SetAttributeSprite(TargetSchedule.Attribute, AttributeIconSprite);
                }
                break;

            case PvPInfomation.RoundType.FINAL:
                UIUtil.SetActive(MonsterIconObj, false);
                UIUtil.SetActive(AttributeIconObj, false);
                // The final shows only the world icon and loads no record data.
                UIUtil.SetActive(WorldIconObj, true);
                break;
            
            default:
                UIUtil.SetActive(MonsterIconObj, false);
                UIUtil.SetActive(AttributeIconObj, false);
                UIUtil.SetActive(WorldIconObj, false);
                break;
        }
    }


    private void SetupScrollView() {
        if (ViewSystem == null) {
            return;
        }

        if (TargetSchedule == null) {
            return;
        }

        // The list is rebuilt on every day change, so the old rows are cleared before it is
        // initialised again.
        ViewSystem.Clear();
        ViewSystem.Init();

        if (ViewSystem.ScrollView != null) {
            SetPanelDepthByParent(ViewSystem.ScrollView.panel, 1);
            SetPanelDepthByParent(m_scrollBarPanel, 1);
        }
        
        var list = new List<Dictionary<string, object>>();
        // Rows are numbered from 1 in list order, so three matches get indexes 1, 2 and 3.
        var index = 1;

        if (TargetSchedule.MatchInfoList != null) {
            foreach (var info in TargetSchedule.MatchInfoList) {
                // Each row gets its match, its number, the Entry action, the shown date and this
                // window itself.
                var setData = new Dictionary<string, object>() {
                    {"MatchInfo", info},
                    {"Index", index},
                    {"Entry", new Action(Entry)},
                    {"targetDate", TargetDate},
                    {"ModalChampionshipScheduleDetail", this}
                };

                list.Add(setData);
                ++index;
            }
        }
        
        ViewSystem.SetData("ListPartChampionshipScheduleDetail", list);
    }
    

    /// <summary>
    /// 次へボタン
    /// </summary>
    public void OnTapNext() {
        if (m_isLockApi) {
            return;
        }

        m_isLockApi = true;
        // The date moves before the request so that the refresh reads the new day.
        TargetDate = TargetDate.AddDays(1);
        CallScheduleAPI();
    }


    /// <summary>
    /// 前へボタン
    /// </summary>
    public void OnTapPrevious() {
        if (m_isLockApi) {
            return;
        }
        m_isLockApi = true;
        TargetDate = TargetDate.AddDays(-1);
        CallScheduleAPI();
    }


    /// <summary>
    /// エントリ
    /// </summary>
    private void Entry() {
        // Passed to every match row. It records Entry as true in the window's return data and
        // closes the modal.
        AddToReturnData("Entry", true);
        Hide();
    }


    /// <summary>
    /// キャプチャーボタン
    /// </summary>
    public void OnTapCapture() {
        if (TargetSchedule == null) {
            return;
        }

        // The capture popup receives the record's Unix time as a string, not TargetDate.
        var item = new Dictionary<string, object>() {
            {"targetUxTime", TargetSchedule.Date.ToString()},
        };

        UIManager.ShowModal("PopupChampionshipCapture", item);
    }
    /// <summary>
    /// Opens the tournament history in its detail view for the shown day's record. Nothing happens
    /// when there is no record.
    /// </summary>
    public void OnTapResult() {
        if (TargetSchedule == null) {
            return;
        }

        var item = new Dictionary<string, object>() {
            { "viewType", ModalChampionshipTournamentHistory.HistoryViewType.DETAIL },
            { "scheduleInfo", TargetSchedule },
        };
        
        UIManager.ShowModal("ModalChampionshipTournamentHistory", item);
    }
}

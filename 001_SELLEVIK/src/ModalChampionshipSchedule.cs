/*
 * Shows one Monday-to-Sunday week of championship schedule records in a scroll list and pages
 * through it a week at a time. Initialize sets StartDate to the Monday on or before the server's
 * current time. It builds seven list parts once, then either reuses the cached schedule or
 * requests it. Each list part hands back an update callback, and Setup feeds callback i the record
 * for StartDate plus i days. A lock flag is set by the page buttons and cleared by either API
 * callback, so a second tap cannot shift the week while a request is pending.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// チャンピオンシップ日程モーダル
/// </summary>
public class ModalChampionshipSchedule : UIWindow {

    [SerializeField]
    private ScrollViewSystem ViewSystem;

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
    /// 表示する1週間の期間
    /// </summary>
    private const int Range = 7;

    /// <summary>
    /// The day the displayed week starts on. Initialize steps back from the current date until it
    /// reaches this day.
    /// </summary>
    private static readonly DayOfWeek StartDayOfWeek = DayOfWeek.Monday;

    private ChampionshipScheduleInfo ScheduleInfo {
        get {
            return Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipScheduleInfo>(
                    APIAccessForChampionship.ManagementKey.SCHEDULE, null
            );
        }
    }


    /// <summary>
    /// Update callbacks registered by the list parts, kept in registration order. Position i is
    /// treated as the day StartDate plus i, so the order in which parts register decides which day
    /// each part shows.
    /// </summary>
    private List<Action<ChampionshipScheduleRecord>> UpdateActionList = new List<Action<ChampionshipScheduleRecord>>();

    /// <summary>
    /// The first day of the displayed week. It stays on StartDayOfWeek and moves by exactly Range
    /// days per page turn.
    /// </summary>
    private DateTime StartDate;


    private List<DateTime> RangeDateList {
        get {
            var list = new List<DateTime>();

            for (int i = 0; i < Range; i++) {
                list.Add(StartDate.AddDays(i));
            }

            return list;
        }
    }

    private DateTime EndDate {
        get {
            return StartDate.AddDays(6);
        }
    }

    /// <summary>
    /// The first day of the following week. Next is enabled only if the cached schedule has a
    /// record for this day.
    /// </summary>
    private DateTime NextStartDate {
        get {
            return StartDate.AddDays(Range);
        }
    }

    /// <summary>
    /// The last day of the previous week, checked the same way for the Previous button.
    /// </summary>
    private DateTime PreviousEndDate {
        get {
            return StartDate.AddDays(-1);
        }
    }

    private bool HasNextSchedule {
        get {
            if (ScheduleInfo == null) {
                return false;
            }

            return ScheduleInfo.HasSchedule(NextStartDate);
        }
    }

    private bool HasPreviousSchedule {
        get {
            if (ScheduleInfo == null) {
                return false;
            }
            
            return ScheduleInfo.HasSchedule(PreviousEndDate);
        }
    }

    /// <summary>
    /// True while a page turn is waiting for its schedule. It is cleared in both APISuccess and
    /// APIFail.
    /// </summary>
    private bool m_isLockApi = false;

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
        base.Initialize(data, cb);

        // Without cached schedule data the modal keeps its prefab state, and no list is built and
        // no request is made.
        if (ScheduleInfo == null) {
            return;
        }
        
        m_isLockApi = false;

        // Example: if the server time falls on a Thursday, the loop below steps back three days to
        // that week's Monday. On a Monday it does not step at all. AddDays keeps the time of day.
        StartDate = UIUtil.ConvertUnixTimeToDateTime(ScheduleInfo.NowTime);

        while (StartDate.DayOfWeek != StartDayOfWeek) {
            StartDate = StartDate.AddDays(-1);
        }

        // The parts must exist and have registered their update callbacks before CallScheduleAPI
        // runs, because Setup can run synchronously from it.
        PreSetup();
        CallScheduleAPI();
    }


    private void CallScheduleAPI() {
        if (ScheduleInfo != null) {
            // When the cache already covers the day before the week through the day after it, the
            // view is refreshed at once with no request.
            if (ScheduleInfo.HasSchedule(PreviousEndDate, NextStartDate)) {
                APISuccess();
                return;
            }
        }

        // The request starts at the day before the week and asks for Range + 2 = 9 days. That is
        // the span from PreviousEndDate through NextStartDate, which both page buttons need.
        var param = new APIAccessParameter();
        param.m_parameterDictionary = new Dictionary<string, object> {
            { "extra", PreviousEndDate.ToString("yyyy-MM-dd") },
            { "range", Range + 2 },
        };
        // The result callbacks are passed by name as strings, so renaming APISuccess or APIFail
        // means changing these literals too.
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


    private void PreSetup() {
        if (ViewSystem == null) {
            return;
        }
        
        ViewSystem.Init();
        
        if (ViewSystem.ScrollView != null) {
            SetPanelDepthByParent(ViewSystem.ScrollView.panel, 1);
            SetPanelDepthByParent(ViewSystem.BarContainerPanel, 1);
        }
        

        // addUpdateAction
        Action<Action<ChampionshipScheduleRecord>> addUpdateAction = (update) => {
            UpdateActionList.Add(update);
        };


        var list = new List<Dictionary<string, object>>();
        
        for (int i = 0; i < Range; i++) {
            var setData = new Dictionary<string, object>() {
                {"viewType", ListPartChampionshipSchedule.VIEW_TYPE.SCHEDULE},
                {"RegisterUpdate", addUpdateAction},
                {"Entry", new Action(Entry)},
            };

            list.Add(setData);
        }

        ViewSystem.SetData("ListPartChampionshipSchedule", list);
    }


    private void Setup() {
        if (ScheduleInfo == null) {
            UIUtil.SetDisableButtonWithLabel(NextButton, true);
            UIUtil.SetDisableButtonWithLabel(PreviousButton, true);
        }
        
        for (int i = 0; i < UpdateActionList.Count; i++) {
            if (UpdateActionList[i] == null) {
                continue;
            }

            var targetDate = StartDate.AddDays(i);
            var schedule = ScheduleInfo.GetSchedule(targetDate);
            UpdateActionList[i](schedule);
        }
        
        // Button states are decided after the days are drawn, from the same cached data.
        UIUtil.SetDisableButtonWithLabel(NextButton, !HasNextSchedule);
        UIUtil.SetDisableButtonWithLabel(PreviousButton, !HasPreviousSchedule);
    }


    /// <summary>
    /// 次へボタン
    /// </summary>
    public void OnTapNext() {
        if (m_isLockApi) {
            return;
        }

        m_isLockApi = true;
        // The week moves before the request so that CallScheduleAPI and Setup both work on the new
        // week.
        StartDate = StartDate.AddDays(Range);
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
        StartDate = StartDate.AddDays(-Range);
        CallScheduleAPI();
    }


    /// <summary>
    /// エントリ
    /// </summary>
    private void Entry() {
        // Passed to every day part. It records Entry as true in the window's return data and
        // closes the modal.
        AddToReturnData("Entry", true);
        Hide();
    }
}

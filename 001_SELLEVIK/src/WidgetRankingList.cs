/*
 * Fills a scrollable table with ranking row widgets, choosing the row prefab and its parameters
 * from the event type. Initialize has three outcomes: a guild ranking with fewer than two entries
 * shows a separate banner widget, an empty or missing list shows a localized message, and
 * otherwise BuildRanking creates one row per entry. When paging is on, BuildRanking adds a
 * trailing row with null data. As rows are created, CalcMyPos sums their heights until it reaches
 * the current user's row. BuildRanking then starts a coroutine that scrolls to that row if it lies
 * below the visible area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class WidgetRankingList : UICommonWidget {
    [SerializeField]
    [Header("Objects")]
    private UITable m_listTable;

    [SerializeField]
    private UILabel m_noRankLabel;

    [SerializeField]
    private UIPanel m_panel;

    [SerializeField]
    private UIPanel m_scrollPanel;

    private List<RankingData> m_rankingData;

    private PopupRankingList m_parentWindow;

    /// <summary>
    /// Sum of row heights up to and including the current user's row, plus half of that row's
    /// height; it only means something once m_isSet is true.
    /// </summary>
    private float m_myPos;

    /// <summary>
    /// Set when the current user's row is reached; it stops further summing and gates the automatic
    /// scroll.
    /// </summary>
    private bool m_isSet;

    private bool m_useAuto;

    private bool m_showMissionListButton;

    [SerializeField]
    [Header("Other")]
    private RankingManager.RankingType m_rankingType = RankingManager.RankingType.DEFAULT;

    [SerializeField]
    private RankingManager.ViewType m_rankingView = RankingManager.ViewType.TOPRANK;

    [SerializeField]
    private EventData.EVENT_TYPE m_eventType = EventData.EVENT_TYPE.ORDEAL_EVENT;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        m_eventType = UIUtil.GetData<EventData.EVENT_TYPE>(data, "EventType", EventData.EVENT_TYPE.ORDEAL_EVENT);
        m_rankingView = UIUtil.GetData<RankingManager.ViewType>(data, "ViewType", RankingManager.ViewType.TOPRANK);
        m_rankingType = UIUtil.GetData<RankingManager.RankingType>(data, "RankingType", RankingManager.RankingType.DEFAULT);
        m_rankingData = UIUtil.GetData<List<RankingData>>(data, "RankingData", null);
        m_parentWindow = UIUtil.GetData<PopupRankingList>(data, "ParentWindow", null);
        m_useAuto = UIUtil.GetData(data, "useAuto", false);
        m_showMissionListButton = UIUtil.GetData(data, "ShowMissionListButton", false);
        // The branch order matters: a guild list with zero or one entry takes the banner branch,
        // so the message branch handles a null list of any type and empty non-guild lists.
        if (m_rankingData != null && m_rankingType == RankingManager.RankingType.GUILD && m_rankingData.Count < 2) {
            m_noRankLabel.gameObject.SetActive(false);
            LoadFriendFindWidget();
            m_listTable.Reposition();
        }
        else if (m_rankingData == null || m_rankingData.Count <= 0) {
            m_noRankLabel.gameObject.SetActive(true);
            // With no data, the self-rank view shows the out-of-range text and every other view
            // shows the in-calculation text.
            string labelKey = (m_rankingView != RankingManager.ViewType.SELFRANK) ? "RANKING_IN_CALCULATION" : "RANKING_OUT_OF_RANGE";
            m_noRankLabel.text = UIManager.LocalizeKey(labelKey);
        }
        else {
            m_noRankLabel.gameObject.SetActive(false);
            BuildRanking();
        }
    }

    public UIPanel GetPanel()
    {
        return m_panel;
    }

    public UIPanel GetScrollPanel()
    {
        return m_scrollPanel;
    }

    private void BuildRanking()
    {
        int index = 0;
        foreach (RankingData rankingData in m_rankingData) {
            LoadRankPartByEventType(rankingData, index++);
        }
        if (RankingManager.Instance.Pagable && m_rankingType != RankingManager.RankingType.GUILD) {
            // When paging is on, a non-guild list gets one extra row with null data after the
            // entries; that row is never counted by CalcMyPos.
            LoadRankPartByEventType(null, index++);
        }
        m_listTable.Reposition();
        Vector2 viewSize = m_panel.GetViewSize();
        // Scrolls only when the user's row was found and m_myPos is larger than the panel's
        // visible height.
        if (m_isSet && m_myPos > viewSize.y) {
            StartCoroutine(MoveToCurrentReward(viewSize.y));
        }
    }

    private void LoadFriendFindWidget()
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        if (m_showMissionListButton) {
            dictionary.Add("ShowMissionListButton", true);
        }
        UIBase widget = UIManager.LoadCommonWidget("WidgetRankingListNonBrother", dictionary, m_listTable.transform, true);
        // Takes the same zero-padded name format as the ranking rows, at index zero.
        widget.gameObject.name = "00000000";
    }

    private void LoadRankPartByEventType(RankingData data, int index)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("EventType", m_eventType);
        dictionary.Add("ViewType", m_rankingView);
        dictionary.Add("RankingType", m_rankingType);
        dictionary.Add("RankData", data);
        dictionary.Add("ParentWindow", m_parentWindow);
        // Default prefab for every event type not listed below, including TROPHY_RANKING, which
        // only adds a score icon and a tab type.
        string widgetName = "ListPartLeaderRanking";
        switch (m_eventType) {
        case EventData.EVENT_TYPE.ORDEAL_EVENT:
            dictionary.Add("TabType", PopupRankingList.TabType.ALL_RANK_FRIEND);
            widgetName = "ListPartPartyRanking";
            break;
        case EventData.EVENT_TYPE.PVP_BATTLE_ARENA_EVENT:
            dictionary.Add("TabType", PopupRankingList.TabType.ALL_GUILD);
            if (m_rankingType == RankingManager.RankingType.GUILD) {
                dictionary.Add("UsePvpIcon", true);
            }
            widgetName = "ListPartPartyRanking";
            break;
        case EventData.EVENT_TYPE.NORMAL_STAGE:
            dictionary.Add("TabType", PopupRankingList.TabType.RANK_FRIEND);
            widgetName = "ListPartPartyRanking";
            break;
        case EventData.EVENT_TYPE.TROPHY_RANKING:
            dictionary.Add("ScoreIcon", AssetManager.GetItemTexture(16));
            dictionary.Add("TabType", PopupRankingList.TabType.ALL_GUILD);
            break;
        }
        // A rank-one row loads the same prefab name with "Large" added, for example
        // "ListPartPartyRankingLarge"; the null trailing row never does.
        if (data != null && data.rank == 1) {
            widgetName += "Large";
        }
        UIBase widget = UIManager.LoadCommonWidget(widgetName, dictionary, m_listTable.transform, true);
        if (data != null) {
            CalcMyPos(widget, data.userId);
        }
        // Example: index 7 becomes "00000007", so the row names keep the list's order as text.
        widget.gameObject.name = index.ToString("D8");
    }

    private void CalcMyPos(UIBase widget, int userId)
    {
        // Takes a row's height from its "Margin" child, or else its "Wrap" child; a row with
        // neither is skipped, which lowers the offset.
        if (!m_useAuto) {
            return;
        }
        if (m_isSet) {
            return;
        }
        UIWidget sizeWidget = null;
        Transform sizeTransform = widget.transform.FindChild("Margin");
        if (sizeTransform == null) {
            sizeTransform = widget.transform.FindChild("Wrap");
        }
        if (sizeTransform != null) {
            sizeWidget = sizeTransform.GetComponent<UIWidget>();
        }
        if (sizeWidget == null) {
            return;
        }
        // Example: 80-high rows with the user third give 80 + 80 + 80 + 40 = 280.
        m_myPos += sizeWidget.localSize.y;
        if (userId == masterDataManager.Instance.userDataInfo.UserId) {
            m_myPos += sizeWidget.localSize.y * 0.5f;
            m_isSet = true;
        }
    }

    private IEnumerator MoveToCurrentReward(float viewSize)
    {
        GameObject obj = transform.FindChild("Scroll View").gameObject;
        // Example: with m_myPos 280 and a view height of 200, the scroll view moves to local Y 80.
        float distance = m_myPos - viewSize;
        float scrollTime = 0.8f;
        // BuildRanking already requires m_myPos to exceed the view height, so this guard repeats
        // that check.
        if (!(distance <= 0f)) {
            UIScrollView view = obj.transform.GetComponent<UIScrollView>();
            view.ClippingForceUpdate = true;
            // The blocker is shown before the 0.3 second wait and closed in the completion
            // callback, so it stays up for the whole move.
            UIManager.ShowOverlay("OverlayBlocker", null, null);
            yield return new WaitForSeconds(0.3f);
            iTween.MoveTo(obj, iTween.Hash("name", "AutoScroll", "y", distance, "time", scrollTime, "islocal", true, "oncomplete", (Action<float>)delegate {
                view.ClippingForceUpdate = false;
                UIManager.CloseOverlay("OverlayBlocker");
            }));
        }
    }
}

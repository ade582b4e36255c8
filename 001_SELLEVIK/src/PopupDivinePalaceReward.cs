/*
 * Shows a scrollable ladder of rewards and auto-scrolls it toward the next reward the player has
 * not yet reached. The reward type in m_data picks where the rewards and the current trophy count
 * come from, and other m_data entries supply optional textures, colors and a title. Initialize
 * sets up the background and trophy header. LoadList then turns each reward into a parameter
 * dictionary, marks the next reward, counts the rows to scroll past and builds at most eight
 * recycled row widgets. The MoveToCurrentReward coroutine uses that count, so LoadList must run
 * first; a touch blocker stays up during the scroll and also stops Hide.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public class PopupDivinePalaceReward : UIWindow
{
    /// <summary>
    /// Stored under the "RewardType" key of m_data; it chooses the reward source, how CurrentNum is
    /// read and whether the line background is shown.
    /// </summary>
    public enum RewardType
    {
        DivinePalace = 0,
        ArenaMission = 1,
        ChampionshipCalendar = 2,
    }

    [SerializeField]
    protected UIPanel m_scrollPanel;

    [SerializeField]
    protected UIPanel m_scrolBgPanel;

    [SerializeField]
    protected UIPanel m_scrollBarPanel;

    [SerializeField]
    protected UIPanel m_touchBlockPanel;

    [SerializeField]
    protected UIWrapContent m_wrapContent;

    [SerializeField]
    protected UILabel m_trophyTitle;

    [SerializeField]
    protected UILabel m_trophyCount;

    [SerializeField]
    protected UITexture m_trophyTexture;

    [SerializeField]
    protected UITexture m_bgTexture;

    [SerializeField]
    protected GameObject m_lineBg;

    [SerializeField]
    protected UISprite m_line;

    [SerializeField]
    protected UISprite m_lineShadow;

    [SerializeField]
    protected UIScrollView m_scrollView;

    /// <summary>
    /// Number of leading rows before the next reward: counted in LoadList, clamped in
    /// MoveToCurrentReward and turned into a distance by GetScrollDistance.
    /// </summary>
    protected int m_itemScrollCount = 0;

    /// <summary>
    /// Row widgets created in LoadList, which the wrap content reuses as the list scrolls.
    /// </summary>
    protected List<ListPartDivinePalaceReward> m_partList = new List<ListPartDivinePalaceReward>();
    /// <summary>
    /// One parameter dictionary per reward in RewardList order, looked up by the absolute row index
    /// in UpdateRewardListPart.
    /// </summary>
    protected List<Dictionary<string, object>> m_paramList = new List<Dictionary<string, object>>();

    private RewardType Type
    {
        get
        {
            return UIUtil.GetData<RewardType>(m_data, "RewardType", RewardType.DivinePalace);
        }
    }

    /// <summary>
    /// Every access re-reads the source. DivinePalace yields null when no reward data exists, which
    /// LoadList and MoveToCurrentReward log as an error; ChampionshipCalendar yields an empty list
    /// instead, so that case shows nothing without logging.
    /// </summary>
    protected List<IRewardItem> RewardList
    {
        get
        {
            switch (Type)
            {
                case RewardType.DivinePalace:
                    {
                        var reward = masterDataManager.Instance.userCompletionData.GetRewardData();
                        if (reward != null)
                        {
                            return reward.RewardList;
                        }
                    }
                    break;

                case RewardType.ArenaMission:
                    return PvPSystem.Instance.IRewardList;

                case RewardType.ChampionshipCalendar:
                    var data = Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipCalendarInfo>(APIAccessForChampionship.ManagementKey.CALENDAR_INFO);
                    if (data != null)
                    {
                        return data.GetRewardList();
                    }
                    else
                    {
                        return new List<IRewardItem>();
                    }
            }
            return null;
        }
    }

    private string TrophyTitle
    {
        get
        {
            return UIUtil.GetData<string>(m_data, "TrophyTitle");
        }
    }

    private int CurrentNum
    {
        get
        {
            switch (Type)
            {
                case RewardType.DivinePalace:
                    // For DivinePalace the count comes from the event profile and any "CurrentNum"
                    // in m_data is ignored; other types read it from m_data.
                    return masterDataManager.Instance.userCompletionData.GetEventProfile().CurrentTrophies;
            }
            return UIUtil.GetData<int>(m_data, "CurrentNum");
        }
    }

    private Texture BgTexture
    {
        get
        {
            return UIUtil.GetData<Texture>(m_data, "BgTexture");
        }
    }

    private Color BgColor
    {
        get
        {
            return UIUtil.GetData<Color>(m_data, "BgColor", Util.convertColor(101, 101, 101, 255));
        }
    }

    private Texture TrophyTexture
    {
        get
        {
            return UIUtil.GetData<Texture>(m_data, "TrophyTexture");
        }
    }

    private bool IsUseLineBg
    {
        get
        {
            return Type == RewardType.DivinePalace;
        }
    }

    private Color LineColor
    {
        get
        {
            return UIUtil.GetData<Color>(m_data, "LineColor", Util.convertColor(106, 88, 197, 255));
        }
    }

    private Color LineShadowColor
    {
        get
        {
            return UIUtil.GetData<Color>(m_data, "LineShadowColor", Util.convertColor(73, 47, 96, 255));
        }
    }

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        // Depths are layered relative to the window: background, list, scrollbar, then the touch
        // blocker on top so it can take input during the auto-scroll.
        SetPanelDepthByParent(m_scrolBgPanel, 1);
        SetPanelDepthByParent(m_scrollPanel, 2);
        SetPanelDepthByParent(m_scrollBarPanel, 3);
        SetPanelDepthByParent(m_touchBlockPanel, 4);

        SetupBg();
        SetupTrophy();
        // LoadList computes m_itemScrollCount, which the coroutine started next depends on.
        LoadList();

        StartCoroutine(MoveToCurrentReward());
    }

    private void SetupBg()
    {
        if (m_bgTexture == null)
        {
            return;
        }
        // Without a custom background the default texture is used and the method returns early,
        // leaving the color, line background and line colors as the prefab has them.
        if (BgTexture == null)
        {
            AssetManager.SetGeneralTexture("Single_DivineWorld_Bg", m_bgTexture);
            return;
        }
        m_bgTexture.mainTexture = BgTexture;
        m_bgTexture.color = BgColor;
        UIUtil.SetActive(m_lineBg, IsUseLineBg);

        if (m_line != null)
            m_line.color = LineColor;
        if (m_lineShadow != null)
            m_lineShadow.color = LineShadowColor;
    }
    private void SetupTrophy()
    {
        if (!string.IsNullOrEmpty(TrophyTitle))
        {
            UIUtil.SetText(m_trophyTitle, TrophyTitle);
        }
        // When the trophy texture widget is absent the count label is not filled either.
        if (m_trophyTexture == null)
        {
            return;
        }
        // The "n0" format adds group separators and drops decimals, e.g. 12345 shows as 12,345 in
        // an English culture.
        m_trophyCount.text = CurrentNum.ToString("n0");
        if(TrophyTexture == null)
        {
            UserItemData.SetItemTexture(16, m_trophyTexture);
            return;
        }
        m_trophyTexture.mainTexture = TrophyTexture;
    }

    protected virtual float GetScrollDistance()
    {
        // With two or fewer rows to pass the list stays put; -1 fails the distance > 0 test in
        // MoveToCurrentReward.
        if(m_itemScrollCount <= 2)
        {
            return -1;
        }
        else
        {
            // Moves the content up by all counted rows but two, from its current offset; with a
            // count of 5, itemSize 100 and y 0 this gives 300, which brings row 3 to the top.
            return ((float)m_itemScrollCount - 2f) * m_wrapContent.itemSize + m_wrapContent.transform.localPosition.y;
        }
    }

    IEnumerator MoveToCurrentReward()
    {
        if(RewardList == null)
        {
            Debug.LogError("No reward data!!");
            yield break;
        }
        // Caps the count at Count - 2; e.g. 10 rewards with none reached give 10, which becomes 8.
        m_itemScrollCount = Mathf.Clamp(m_itemScrollCount, 0, RewardList.Count - 2);
        float distance = GetScrollDistance();
        float originalHeight = m_wrapContent.transform.localPosition.y;
        // One second per ten rows, kept between 1 and 3 seconds; 25 rows take 2.5 s.
        float scrollTime = Mathf.Clamp((float)m_itemScrollCount / 10f, 1f, 3f);

        if (distance > 0)
        {
            // Input is blocked and the scrollbar hidden for the tween; oncomplete restores both.
            m_touchBlockPanel.gameObject.SetActive(true);
            m_scrollBarPanel.gameObject.SetActive(false);

            yield return new WaitForSeconds(0.5f);

            iTween.MoveTo(m_wrapContent.gameObject, iTween.Hash
            (
                "name", "RewardScroll",
                "y", distance,
                "time", scrollTime,
                "islocal", true,
                "onupdate", (Action<float>)((value) =>
                {
                    // Lets the wrap content recycle and refill rows every frame while iTween moves
                    // it.
                    m_wrapContent.WrapContent(false, true);
                }),
                "oncomplete", (Action<float>)((value) =>
                {
                    // The tween moved the wrap content itself; this hands that offset to the
                    // scroll view by putting the content back at its start height and moving the
                    // scroll view by the same amount, so the visible rows stay where they are.
                    float diff = m_wrapContent.transform.localPosition.y - originalHeight;
                    // ScrollViewが動いたdiff分ずらす
                    m_wrapContent.transform.localPosition = Vector3.up * originalHeight;
                    m_scrollView.MoveRelative(Vector3.up * diff);
                    m_wrapContent.SetProcessOnScroll(false);

                    m_scrollBarPanel.gameObject.SetActive(true);
                    m_touchBlockPanel.gameObject.SetActive(false);
                })
            ));
        }
        else
        {
            // No scroll needed, so input and the scrollbar are enabled at once.
            m_touchBlockPanel.gameObject.SetActive(false);
            m_scrollBarPanel.gameObject.SetActive(true);
        }
    }

    public override void Hide()
    {
        // スクロール中のいるタッチブロッカーがあるときは閉じさせない
        if (m_touchBlockPanel.gameObject.activeSelf)
        {
            return;
        }
        base.Hide();
    }

    private void LoadList()
    {
        if(RewardList == null)
        {
            Debug.LogError("No reward data!!");
            return;
        }
        m_paramList.Clear();

        Dictionary<string, object> prev = null;
        // bNext stays true until the first reward whose RequiredAssetNum is at most CurrentNum;
        // every reward before it adds one to m_itemScrollCount.
        bool bNext = true;
        foreach (var reward in RewardList)
        {
            var param = new Dictionary<string, object>();

            param.Add("RewardItem", reward);
            param.Add("RequiredTrophies", reward.DisplayRequiredNum);
            var drop = new DropItem(
            DropItem.ConvertAssetCategoryToDropType(reward.AssetCategoryId),
            reward.AssetValue,
            reward.Message,
            DropItem.ITEM_STATE.NONE);
            drop.Num = reward.AssetNum;
            param.Add("DropItem", drop);
            param.Add("TrophyTexture", TrophyTexture);
            param.Add("RewardType", Type);
            // With requirements 300, 200, 100 and CurrentNum 150, the first two rewards add to the
            // count and the third passes this test, so the 200 entry gets IsNext and the count is
            // 2. If the first reward already passes, prev is null and no entry is marked.
            if (CurrentNum >= reward.RequiredAssetNum
                && bNext)
            {
                // 次の報酬
                if (prev != null)
                {
                    prev.Add("IsNext", true);
                }
                bNext = false;
            }
            // 今回スクロールする枚数
            if (bNext)
            {
                m_itemScrollCount++;
            }
            m_paramList.Add(param);
            prev = param;
        }
        // When no reward passes, the last entry is marked and the count equals the number of
        // rewards.
        if (bNext && prev != null)
        {
            // 全部見る必要があるが、次が無いのでつけておく
            prev.Add("IsNext", true);
            bNext = false;
        }

        int indexMax = 8;   // 最大で8個

        // Creates at most eight row widgets, stacked downward one itemSize apart and filled with
        // the first rows; the wrap content recycles them for the rest.
        for (int i = 0; i < RewardList.Count && i < indexMax; i++)
        {
            var param = new Dictionary<string, object>();
            param.Add("TrophyTexture", TrophyTexture);
            var instantiatedObject = (ListPartDivinePalaceReward)UIManager.LoadCommonWidget("ListPartDivinePalaceReward", param, m_wrapContent.transform);

            m_partList.Add(instantiatedObject);
            var gObject = instantiatedObject.gameObject;
            var height = m_wrapContent.itemSize * -i;
            gObject.transform.localPosition = new Vector3(gObject.transform.localPosition.x, height, 0);
            UpdateRewardListPart(gObject, i, i);
        }

        m_wrapContent.ResetFirstTime();
        // Set after the initial fill so that later recycling goes through UpdateRewardListPart.
        m_wrapContent.onInitializeItem = UpdateRewardListPart;
        // Rows run downward with negative indices, so the lowest is -(Count - 1); e.g. 20 rewards
        // give -19.
        m_wrapContent.minIndex = -(RewardList.Count - 1);
        m_wrapContent.InitialSetup();
    }

    public void UpdateRewardListPart(GameObject gobj, int index, int realIndex)
    {
        // Indices from the wrap content are negative going down; dropping the sign gives the
        // m_paramList index, and an index outside the list leaves the row unchanged.
        realIndex = realIndex < 0 ? -realIndex : realIndex;
        if (realIndex < 0 || realIndex >= m_paramList.Count)
            return;
        var param = m_paramList[realIndex];
        var component = gobj.GetComponent<ListPartDivinePalaceReward>();
        if (component != null)
        {
            component.UpdateData(param);
        }
    }
}

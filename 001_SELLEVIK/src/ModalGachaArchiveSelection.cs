/*
 * Shows a scrolling list of archive gachas: a group of recommended entries above a recycled group
 * of archive entries, both built from master gacha data. On the first visit a two-slide tutorial
 * runs before the list loads. Picking an entry asks the server for that theme's gacha info, maps
 * the theme to a gacha table key, hides this modal and passes the key to the opening selection
 * modal. The shared archiveNewPopList drives a one-time popup naming newly added archives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ModalGachaArchiveSelection : UIWindow
{
    /// <summary>
    /// Row heights per entry kind, used both for group registration and for the summed list height.
    /// </summary>
    private enum LIST_HEIGHT_SIZE
    {
        RECOMMENDED = 430,
        ARCHIVE     = 260,
    }
    [SerializeField]
    private UIWrapContentMulti m_wrapContentMulti      = null;
    [SerializeField]
    private UIPanel            m_scrollPanel           = null;
    [SerializeField]
    private UIPanel            m_scrollBarPanel        = null;
    [SerializeField]
    private UIScrollView       m_scrollView            = null;
    [SerializeField]
    private GameObject         m_scrollBarObj          = null;

    /// <summary>
    /// Sum of row heights, compared with the panel's view height to decide whether the scroll bar
    /// shows; it is reset only in Initialize and grows in CreateDataList.
    /// </summary>
    private int totalListHeight = 0;
    private List<Dictionary<string, object>> archiveListData = new List<Dictionary<string, object> >();
    private List<Dictionary<string, object>> recommendedListData = new List<Dictionary<string, object> >();
    private ModalGachaSelection m_gachaSelection;
    private int m_themeId = 0;
    private bool m_showTips = false;
    private Texture m_monsterBg;

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        // The scroll bar panel gets the higher depth offset (3 against 1) so it sorts above the
        // list.
        SetPanelDepthByParent(m_scrollPanel, 1);
        SetPanelDepthByParent(m_scrollBarPanel, 3);

        totalListHeight = 0;
        m_themeId = 0;
        UIUtil.SetActive(m_scrollBarObj, false);

        // May be null; selection then still calls the API but never reaches OnSelect.
        m_gachaSelection = UIUtil.GetData<ModalGachaSelection>(data, "ModalGachaSelection", null);

        m_monsterBg = AssetManager.LoadGameObject("Images/GachaBg/GachaBg", "Archive_Gacha_bg", typeof(Texture), false, false, false, false, null) as Texture;

        // A stored value of 0 means the tutorial has not been completed; the list loads only after
        // its popup closes.
        if (ElestPrefs.GetInt("ARCHIVE_GACHA_TUTORIAL") == 0)
        {
            m_showTips = true;
            ArchiveSubTutorial();
        }
        else
        {
            ArchiveListApi();
        }
    }

    public override void Hide()
    {
        // While a purchase is being held, hiding is refused, so the modal stays open.
        if (DataAgent.Instance.HaltPurchase)
        {
            return;
        }

        base.Hide();
    }

    public override void OnFinal()
    {
        base.OnFinal();
    }

    public void UpdateArchive(GameObject gobj, int index, int realIndex)
    {
        // Negative indices are mirrored, e.g. -3 becomes 3; indices past the data count leave the
        // widget unchanged.
        realIndex = realIndex < 0 ? -realIndex : realIndex;

        WidgetGachaArchiveSelect pObj = gobj.GetComponent<WidgetGachaArchiveSelect>();
        if (realIndex >= 0 && realIndex < archiveListData.Count)
        {
            Dictionary<string, object> pData = archiveListData[realIndex];
            pObj.UpdateData(pData, SelectionCallBack);
        }
    }

    public void SelectionCallBack(Dictionary<string, object> x)
    {
        int themeId = 0;
        // A missing "GachaId" falls back to "0", which parses and still sends a request; only a
        // non-numeric string skips it.
        if (int.TryParse(UIUtil.GetData<string>(x, "GachaId", "0"), out themeId))
        {
            m_themeId = themeId;
            ArchiveGachaInfoApi();
        }
    }

    private void ArchiveGachaInfoApi()
    {
        var param = new APIAccessParameter();
        param.m_nGachaThemeId = m_themeId;
        APIAgent.Instance.Access(APIAccessId.ID.GACHA_GET_ARCHIVE_GACHA_INFO, this, "SuccessArchiveGachaInfoApi", "FaildArchiveGachaInfoApi", param);
    }

    private void SuccessArchiveGachaInfoApi()
    {
        GachaData _gachaData = masterDataManager.Instance.gachaData;
        if (_gachaData == null)
        {
            return;
        }
        int tableId = -1;
        // Takes the first table key whose theme matches; if none does, tableId stays -1 and
        // nothing happens.
        foreach (int key in _gachaData.gachaLists.Keys)
        {
            if (_gachaData.gachaLists[key].GachaThemeId == m_themeId)
            {
                tableId = key;
                break;
            }
        }
        if (m_gachaSelection != null && tableId >= 0)
        {
            // Hides before handing over, so the selection modal acts with this window already
            // closed.
            Hide();
            m_gachaSelection.OnSelect(tableId);
        }
    }

    private void FaildArchiveGachaInfoApi()
    {
    }

    private string GetArchiveTitle(int _tid)
    {
        // Recommended entries are searched first, so a theme present in both lists gets its
        // recommended title; an unknown id yields an empty string.
        List<GachaArchiveListData> pArcList = masterDataManager.Instance.gachaData.gachaArchiveList;
        List<GachaArchiveListData> pRecArcList = masterDataManager.Instance.gachaData.gachaRecommendArchiveList;
        for (int i = 0; i < pRecArcList.Count; ++i)
        {
            if (pRecArcList[i].GachaThemeId == _tid)
            {
                return pRecArcList[i].GachaArchiveTitle;
            }
        }
        for (int i = 0; i < pArcList.Count; ++i)
        {
            if (pArcList[i].GachaThemeId == _tid)
            {
                return pArcList[i].GachaArchiveTitle;
            }
        }
        return string.Empty;
    }

    private void ArchiveNewAddTutorial()
    {
        List<Dictionary<string,object> > slideTutoParamList = new List<Dictionary<string,object> >();
        Dictionary<string, object> tmpDict = new Dictionary<string, object>();
        string sTutorial01 = UIManager.LocalizeKey("ARCHIVE_GACHA_TUTORIAL_03");
        string sArcName = string.Empty;
        List<int> pRecArcList = masterDataManager.Instance.gachaData.archiveNewPopList;
        // Titles are joined with single spaces, e.g. ids [5, 9] give "Title5 Title9".
        for (int i = 0; i < pRecArcList.Count; ++i)
        {
            if (i > 0) sArcName += " ";
            sArcName += GetArchiveTitle(pRecArcList[i]);
        }

        tmpDict.Add("WidgetName", "WidgetTipsSlide");
        tmpDict.Add("Title", UIManager.LocalizeTitleKey("ARCHIVE_GACHA_TUTORIAL_03"));
        tmpDict.Add("Description", UIUtil.Format(sTutorial01, sArcName));
        tmpDict.Add("ImageFileName", "Tutorial_Archive_Gacha_003");
        slideTutoParamList.Add(tmpDict);
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("ParamList", slideTutoParamList);

        // Clearing the shared list before showing keeps WaitResetPosition from raising this popup
        // again until the list is filled anew.
        masterDataManager.Instance.gachaData.archiveNewPopList.Clear();
        UIManager.ShowModal("PopupSlideHelp", data, (x) =>
        {
        });
    }

    private void ArchiveSubTutorial()
    {
        List<Dictionary<string,object> > slideTutoParamList = new List<Dictionary<string,object> >();
        // Builds two slides: i = 1 gives keys ending "_01" and image "Tutorial_Archive_Gacha_001";
        // i = 2 gives "_02" and "_002".
        for (int i = 1; i <= 2; ++i)
        {
            Dictionary<string, object> tmpDict = new Dictionary<string, object>();
            tmpDict.Add("WidgetName", "WidgetTipsSlide");
            tmpDict.Add("Title", UIManager.LocalizeTitleKey("ARCHIVE_GACHA_TUTORIAL_" + i.ToString("D2")));
            tmpDict.Add("Description", UIManager.LocalizeKey("ARCHIVE_GACHA_TUTORIAL_" + i.ToString("D2")));
            tmpDict.Add("ImageFileName", "Tutorial_Archive_Gacha_" + i.ToString("D3"));
            slideTutoParamList.Add(tmpDict);
        }
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("ParamList", slideTutoParamList);

        UIManager.ShowModal("PopupSlideHelp", data, (x) =>
        {
            // The flag is saved only when the popup closes; m_showTips stays true, so this visit
            // skips the new-archive popup.
            ElestPrefs.SetInt("ARCHIVE_GACHA_TUTORIAL", 1);
            ElestPrefs.Save();
            ArchiveListApi();
        });
    }

    private void ArchiveListApi()
    {
        UIManager.ShowOverlay("Spinner", null, null);

        // The server is called only when the cached archive list is null or empty; otherwise the
        // cached data is shown at once.
        if (masterDataManager.Instance.gachaData.gachaArchiveList == null || masterDataManager.Instance.gachaData.gachaArchiveList.Count == 0)
        {
            APIAgent.Instance.Access(APIAccessId.ID.GACHA_GET_ARCHIVE_LIST, this, "SuccessArchiveList", "FaildArchiveList");
        }
        else
        {
            SuccessArchiveList();
        }
    }

    private void SuccessArchiveList()
    {
        // Groups are cleared first so a rebuild does not stack new groups on old ones; the
        // recommended group is registered before the archive group.
        m_wrapContentMulti.ClearGroups();
        CreateDataList();
        CreateRecommendedList();
        CreateArchiveList();
        StartCoroutine(WaitResetPosition());

        // The spinner opened in ArchiveListApi is closed on both success and failure.
        UIManager.CloseOverlay("Spinner");
    }

    private void FaildArchiveList()
    {
        UIManager.CloseOverlay("Spinner");
    }


    private IEnumerator WaitResetPosition()
    {
        // Waits until the end of the frame, after the groups have been registered, before
        // resetting the scroll position and sizing the scroll bar.
        yield return new WaitForEndOfFrame();
        m_scrollView.ResetPosition();
        m_scrollView.OnScrollBar();
        ScrollBarActiveSet();
        List<int> newpopList = masterDataManager.Instance.gachaData.archiveNewPopList;
        if(!m_showTips && newpopList != null && newpopList.Count > 0 )
        {
            ArchiveNewAddTutorial();
        }
    }

    private void CreateDataList()
    {
        List<GachaArchiveListData> pArcList = masterDataManager.Instance.gachaData.gachaArchiveList;
        List<GachaArchiveListData> pRecArcList = masterDataManager.Instance.gachaData.gachaRecommendArchiveList;
        recommendedListData.Clear();
        if (pRecArcList != null)
        {
            for (int i = 0; i < pRecArcList.Count; ++i)
            {
                Dictionary<string, object> tmpRecArchiveData = new Dictionary<string, object>();
                tmpRecArchiveData.Add("GachaData", pRecArcList[i]);
                recommendedListData.Add(tmpRecArchiveData);
                // Example: two recommended and three archive entries give 2 × 430 + 3 × 260 =
                // 1640.
                totalListHeight += (int)LIST_HEIGHT_SIZE.RECOMMENDED;
            }
        }
        archiveListData.Clear();
        if (pArcList != null)
        {
            for (int i = 0; i < pArcList.Count; ++i)
            {
                Dictionary<string, object> tmpArchiveData = new Dictionary<string, object>();
                tmpArchiveData.Add("GachaData", pArcList[i]);
                // Only archive rows carry the shared background texture loaded in Initialize;
                // recommended rows get none.
                tmpArchiveData.Add("bgTexture", m_monsterBg);
                archiveListData.Add(tmpArchiveData);
                totalListHeight += (int)LIST_HEIGHT_SIZE.ARCHIVE;
            }
        }
    }

    private void CreateRecommendedList()
    {
        List<GameObject> recommendedGoList = new List<GameObject>();
        for (int i = 0; i < recommendedListData.Count; ++i)
        {
            // Each recommended entry gets its own widget, filled here, and the group is registered
            // with no item callback, so these rows are not refilled on scroll.
            UIBase pObj = UIManager.LoadCommonWidget("UIPrefabs/WidgetGachaArchiveSelect_L", recommendedListData[i], null, true);
            pObj.UpdateData(recommendedListData[i], SelectionCallBack);
            recommendedGoList.Add(pObj.gameObject);

        }
        if (recommendedGoList.Count > 0)
        {
            m_wrapContentMulti.RegisterGroup("ListPartRecommendedGacha", (int)LIST_HEIGHT_SIZE.RECOMMENDED, recommendedGoList.Count, recommendedGoList.Count, null, recommendedGoList, null, true, m_wrapContentMulti.transform);
        }
    }

    private void CreateArchiveList()
    {
        if (archiveListData.Count > 0)
        {
            GameObject widgetRecommendedbackpackSlot = Resources.Load<GameObject>("UIPrefabs/WidgetGachaArchiveSelect_M");

            // The third argument is capped at 7 while the full count is passed as the fourth, e.g.
            // 20 archives pass 7 and 20; rows are filled through UpdateArchive.
            m_wrapContentMulti.RegisterGroup("ListPartArchiveGacha", (int)LIST_HEIGHT_SIZE.ARCHIVE, archiveListData.Count > 7 ? 7 : archiveListData.Count, archiveListData.Count, widgetRecommendedbackpackSlot, null, new ContentGroup.OnInitializeItem(UpdateArchive), true, m_wrapContentMulti.transform);
        }
    }

    private void ScrollBarActiveSet()
    {
        // The scroll bar shows only when the summed row heights exceed the panel's visible height.
        UIUtil.SetActive(m_scrollBarObj, (totalListHeight > m_scrollPanel.GetViewSize().y));
    }
}

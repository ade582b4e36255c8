/*
 * Lists the monsters whose rebirth is still needed, as ListPartEvolveNavi rows in a wrapping
 * scroll list under a title naming a monster. The static CreateNaviList builds row dictionaries,
 * each holding a rebirthData entry, in the shape Initialize reads under paramList. Initialize
 * takes that list and MonsterName from the window data, and LoadList builds up to four recycled
 * widgets and sets the title.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupEvolveNaviReverse : UIWindow
{
    [SerializeField] private UIPanel   m_scrollPanel;
    [SerializeField] private UIPanel   m_scrollBarPanel;
    [SerializeField] private UIWrapContent m_wrapContent;
    [SerializeField] private UILabel   m_titleText;
    private List<Dictionary<string, object>> m_paramList = null;
    string m_monsterName = string.Empty;
    //------------------------------------------------------------------------------------------------
    // Hierarchy
    //------------------------------------------------------------------------------------------------
    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        SetPanelDepthByParent(m_scrollPanel, 1);
        SetPanelDepthByParent(m_scrollBarPanel, 2);

        m_paramList = UIUtil.GetData<List<Dictionary<string, object>>>(m_data, "paramList", null);
        m_monsterName = UIUtil.GetData<string>(m_data, "MonsterName", string.Empty);

        LoadList();
    }

    public static List<Dictionary<string, object>> CreateNaviList(WorldEventInfo eventInfo)
    {
        List<Dictionary<string, object>> naviList = new List<Dictionary<string, object>>();
        List<MonsterRebirthRelationTable.MonsterRebirthRelationData> rebirthDataList = eventInfo.RebirthData;
        foreach (var rebirthData in rebirthDataList)
        {
            // Only entries with NeedType 1 are considered. One of these is kept when the user owns
            // no monster of its base category, or when that monster's rebirth state is not
            // COMPLETE.
            if (rebirthData.NeedType == 1)
            {
                userMonsterData userData = masterDataManager.Instance.userMonster.getMonsterByCategory(rebirthData.BaseMonsterCategoryId);
                if (userData == null || userData.RebirthState != UserMonster.REBIRTH_STATE.COMPLETE)
                {
                    var naviParam = new Dictionary<string, object>();
                    naviParam.Add("rebirthData", rebirthData);

                    naviList.Add(naviParam);
                }
            }
        }
        return naviList;
    }

    private void LoadList()
    {
        // A null or empty list returns before the title is set, so the title label keeps its scene
        // text.
        if (this.m_paramList == null || this.m_paramList.Count <= 0)
        {
            return;
        }
        int maxObjectCache = 4;
        for (int i = 0; i < this.m_paramList.Count && i < maxObjectCache; i++ )
        {
            GameObject newPart = UIManager.LoadCommonWidget("ListPartEvolveNavi", this.m_paramList[i], m_wrapContent.transform).gameObject;

            float posY = m_wrapContent.itemSize * (-i);
            newPart.transform.localPosition = new Vector3(newPart.transform.localPosition.x, posY, 0);

            UpdateSeriesListPart(newPart, i, i);
        }

        m_wrapContent.ResetFirstTime();

        m_wrapContent.onInitializeItem = UpdateSeriesListPart;
        // Rows run downward with negative indices. For example, 10 rows give minIndex -9.
        m_wrapContent.minIndex = -(this.m_paramList.Count - 1);
        // Four or more rows force the scroll bar to show; with fewer rows the wrap's own setting
        // is left alone.
        if(this.m_paramList.Count >= maxObjectCache)
        {
            m_wrapContent.forceShowScrollBar = true;
        }
        m_wrapContent.InitialSetup();
        m_titleText.text = string.Format(UIManager.LocalizeKey("EVOLVE_NAVI_REVERSE_TITLE"),m_monsterName);
    }

    public void UpdateSeriesListPart(GameObject gobj, int index, int realIndex)
    {
        // Negative real indices are flipped to positive to address m_paramList, and indices out of
        // range are ignored.
        realIndex = realIndex < 0 ? -realIndex : realIndex;
        if(realIndex >= 0 && realIndex < this.m_paramList.Count)
        {
            Dictionary<string, object> param = this.m_paramList[realIndex];
            UICommonWidget wrap = gobj.GetComponent<UICommonWidget>();
            if (wrap != null)
            {
                wrap.UpdateData(param);
            }
        }
    }
}

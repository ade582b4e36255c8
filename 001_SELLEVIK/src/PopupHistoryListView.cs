/*
 * Shows a scrollable popup of history categories, one row per title. Initialize may append a mana
 * title, sets panel depths and starts BuildList. BuildList turns each title into an index/title
 * dictionary, creates at most ROW_NUM_MAX row widgets and gives UIWrapContent the
 * UpdateSeriesListPart callback for reusing rows. Row data comes from m_paramList, looked up by
 * the absolute value of the wrap index. While IsLock is true, Hide does nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupHistoryListView : UIWindow 
{
    [SerializeField]
    UIPanel ScrollViewPanel = null;
    [SerializeField]
    UIPanel ScrollBarContainer = null;

	[SerializeField]
	private UIWrapContent m_wrapContent = null;

    /// <summary>
    /// Four fixed category titles; Initialize appends a fifth when paid mana is shown, and a
    /// title's list position becomes its row's "index" value.
    /// </summary>
    private List<string> m_historyTitleList = new List<string>(){"召喚","アビリティカード","プレゼント","クリスタル"};
    private List<Dictionary<string,object>> m_paramList = new List<Dictionary<string, object>>();
    /// <summary>
    /// Cap on created row widgets. With 5 titles only 5 rows are made, and the scrollbar is hidden
    /// because 5 &lt; 7.
    /// </summary>
    private const int ROW_NUM_MAX = 7;

    private bool m_BuiltEnd = false;

    bool m_isLock = false;
    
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

    /* 初期化処理 継承したクラスの最初 */
    public override void Initialize(Dictionary<string, object> data,System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        m_BuiltEnd = false;
        UIUtil.SetActive(ScrollBarContainer, true);
        if(masterDataManager.Instance.IsShowPayMana)
        {
            m_historyTitleList.Add("マナ");
        }
        SetPanelDepthByParent(ScrollViewPanel, 1);
		SetPanelDepthByParent(ScrollBarContainer, 1);
        // BuildList has no yield before its end, so the whole list is built inside this
        // StartCoroutine call.
        StartCoroutine("BuildList");
    }

    /* 何も演出なしで消える */
    public override void Hide()
    {
        if(IsLock)
        {
            return;
        }
        base.Hide();
    }

    IEnumerator BuildList()
    {
        bool isShowMana = masterDataManager.Instance.IsShowPayMana;

        int count = 0;
        for( int i=0; i < m_historyTitleList.Count; i++)
        {
            Dictionary<string,object> param = new Dictionary<string, object>();
            param.Add("index",i);
            param.Add("title",m_historyTitleList[i]);
            m_paramList.Add(param);
            count++;
        }

        if(count < ROW_NUM_MAX)
        {
            UIUtil.SetActive(ScrollBarContainer, false);
        }

		// Rows are stacked downward: with itemSize 100, row 2 sits at y = -200.
		for (int i = 0; i < m_historyTitleList.Count && i < ROW_NUM_MAX; ++i)
		{
            UIBase _uiBase = UIManager.LoadCommonWidget("UIWidgets/LIstPartHistory", m_paramList[i], m_wrapContent.transform, true);
            GameObject newPart = _uiBase.gameObject;
            float posY = m_wrapContent.itemSize * (-i);
            newPart.transform.localPosition = new Vector3(newPart.transform.localPosition.x, posY, 0f);
            UpdateSeriesListPart( newPart, i, i );
        }

		m_wrapContent.ResetFirstTime();
		m_wrapContent.onInitializeItem = UpdateSeriesListPart;
		// Indices run downward from 0, so minIndex is negative: 5 titles give -4, and
		// UpdateSeriesListPart negates realIndex back into 0..4.
		m_wrapContent.minIndex = -(m_historyTitleList.Count - 1);
		m_wrapContent.InitialSetup();

        m_BuiltEnd = true;
        yield break;
    }

    public void UpdateSeriesListPart(GameObject gobj, int index, int realIndex)
    {
		realIndex = (realIndex < 0) ? -realIndex : realIndex;

        // Indices outside m_paramList leave the row unchanged, and rows without a ListPartHistory
        // are skipped.
        if (0 <= realIndex && realIndex < m_paramList.Count)
        {
            Dictionary<string,object> param = m_paramList[realIndex];
            var part = gobj.GetComponent<ListPartHistory>();
            if (part != null)
            {
                part.UpdateData(param, null);
            }
        }
    }

    public void UpdateEvent(GameObject gobj, int index, int realIndex)
    {
        realIndex = (realIndex < 0) ? -realIndex : realIndex;
        ListPartHistory _listObject = gobj.GetComponent<ListPartHistory>();
        if(_listObject == null)
        {
            DebugEx.LogLime("listObject is null");
        }
        Dictionary<string,object> _param = new Dictionary<string, object>();
        // Unlike UpdateSeriesListPart, the title here is looked up by index rather than realIndex,
        // and only the title is passed to the row.
        _param["title"] = m_historyTitleList[index];
        _listObject.Initialize(_param,null);
    }
}

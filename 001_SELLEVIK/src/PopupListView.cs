/*
 * Shows a list of event rows in a popup. The caller passes a list of PopupListViewObj under
 * "ListObjects", each entry holding a row type and that row's parameters. Initialize shows a
 * spinner and starts WaitForAnimation, which calls ChangeTab once the opening animation ends. Two
 * frames later the list is built as one reused row group on a UIWrapContentMulti, and its callback
 * UpdateEvent fills each row from m_listObj. While IsLock is true, Hide and the build both stop
 * early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupListViewObj
{
    /// <summary>
    /// Only LIST_PART_EVENT rows are filled; LIST_NONE, the default, logs an error in UpdateEvent.
    /// </summary>
    public enum LIST_ROW_TYPE
    {
        LIST_NONE = 0,
        LIST_PART_EVENT,
    }

    Dictionary<string, object> m_param;
    LIST_ROW_TYPE m_listType;

    public PopupListViewObj()
    {
	    m_param = new Dictionary<string, object>();
    }

    public Dictionary<string, object> Param
    {
        get
        {
            return m_param;
        }

        set
        {
            m_param = value;
        }
    }

    public LIST_ROW_TYPE ListType
    {
        get
        {
            return m_listType;
        }

        set
        {
            m_listType = value;
        }
    }
}

public class PopupListView : UIWindow
{
    [SerializeField]
    GameObject TableViewNowWrapper = null;
    [SerializeField]
    GameObject TableViewNow = null;
    [SerializeField]
    UIPanel ScrollViewPanel = null;
    [SerializeField]
    GameObject ScrollBarBgNow = null;

    /// <summary>
    /// At most 5 row objects are created, and each row uses EVENT_BOX_SIZE_M as its size.
    /// </summary>
    const int ROW_NUM_MAX = 5;
    const int EVENT_BOX_SIZE_L = 370;
    const int EVENT_BOX_SIZE_M = 200;

    List<PopupListViewObj> m_listObj = new List<PopupListViewObj>();

    bool m_BuiltEnd = false;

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

        if (data.ContainsKey("ListObjects"))
        {
            // The caller's list is used directly, not copied; without the key the list stays empty
            // and no rows are registered.
            m_listObj = (List<PopupListViewObj>)data["ListObjects"];
        }
        
        m_BuiltEnd = false;
        SetPanelDepthByParent(ScrollViewPanel, 1);
        UIManager.ShowOverlay("Spinner");
        StartCoroutine(WaitForAnimation());
    }

    IEnumerator WaitForAnimation()
    {
        // Waits two frames, then every frame while the window animates, so the list is built only
        // after the animation stops.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        while (IsAnimationPlaying())
        {
            yield return new WaitForEndOfFrame();
        }
        ChangeTab();
    }

    /* 何も演出なしで消える */
    public override void Hide()
    {
        // A locked window stays open and keeps its spinner.
        if(IsLock)
        {
            return;
        }

        if (TableViewNowWrapper != null)
        {
            TableViewNowWrapper.SetActive(false);
        }

        UIManager.CloseOverlay("Spinner");
        base.Hide();
    }

    void ChangeTab()
    {
        if (IsLock)
        {
            return;
        }

        SetTabNow();
    }

    void SetTabNow()
    {
        TableViewNowWrapper.SetActive(true);

        // m_BuiltEnd stops a second build; only Initialize resets it.
        if (!m_BuiltEnd)
        {
            StartCoroutine(coBuildEventList());
        }
    }

    IEnumerator coBuildEventList()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        BuildList();
    }

    void BuildList()
    {
        // The spinner closes even when the list is empty.
        UIManager.CloseOverlay("Spinner");

        if (m_listObj.Count > 0)
        {
            int count = m_listObj.Count;
            UIWrapContentMulti instance = TableViewNow.GetComponent<UIWrapContentMulti>();
            instance.ClearGroups();
            GameObject orgGameObj = UnityEngine.Resources.Load<GameObject>("UIWidgets/LIstPartEvent");
            // Visible rows are min(count, 5): 8 entries create 5 row objects that cycle through
            // all 8 data rows.
            instance.RegisterGroup("LIstPartEvent", EVENT_BOX_SIZE_M, count > ROW_NUM_MAX ? ROW_NUM_MAX : count, count, orgGameObj, null, UpdateEvent);
        }

        m_BuiltEnd = true;
    }

    public void UpdateEvent(GameObject gobj,int index,int realIndex)
    {
        // Negative wrap indices are mirrored, so -3 reads m_listObj[3].
        realIndex = (realIndex < 0) ? -realIndex : realIndex;
        PopupListViewObj.LIST_ROW_TYPE _listType = m_listObj[realIndex].ListType;
        switch (_listType)
        {
            case PopupListViewObj.LIST_ROW_TYPE.LIST_PART_EVENT:
                InitializeRow<ListPartEvent>(gobj, realIndex);
                break;
            default:
                Debug.LogError("リストタイプが未設定");
                break;
        }
    }

    /// <summary>
    /// The row prefab must carry a T component, which receives the entry's Param dictionary.
    /// </summary>
    private void InitializeRow<T>(GameObject gobj,int index) where T: ListPartEventBase {
        var part = gobj.GetComponent<T>();
        PopupListViewObj _param = m_listObj[index];
        part.Initialize(_param.Param, null);
    }
}

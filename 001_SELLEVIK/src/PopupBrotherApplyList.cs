/*
 * Lists pending brother applications. Initialize asks the server for the list when BrotherManager
 * allows it. A coroutine waits until both the opening animation and that request have finished,
 * then builds the scroll list from BrotherManager's WAITING_APPROVE data. While the request is
 * out, Hide and the hint button do nothing. After an approval or rejection from a list part, the
 * popup opens a fresh copy of itself, which hides this one through a combined callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupBrotherApplyList : UIWindow
{
    // Control Active
    [Header("ControlActive")]
    [SerializeField] private GameObject m_TxtNoApply;// 未申請表示
    [SerializeField] private GameObject m_ScrollBarContainer;// スクロールバーContainer
    [SerializeField] private GameObject m_ScrollViewSystem;// スクロール系(Container)

    // Draw Depth
    [Header("SetDepth")]
    [SerializeField] private UIScrollView m_scrollView;// ScrollView
    [SerializeField] private UIPanel m_scrollBar;// ScrollBar

    // Create ListPart
    [Header("CreateChildren")]
    [SerializeField] private UIWrapContentMulti m_wrap; // WrapContent

    // Member
    BrotherManager BM { get { return Singleton<BrotherManager>.Instance; } }
    /// <summary>
    /// Read anew from BrotherManager on each use, so the list reflects the latest fetch.
    /// </summary>
    Dictionary<int, BrotherData> ApplyDic { get { return BM.GetList(BrotherManager.ListViewType.WAITING_APPROVE); } }
    private System.Action Callback;
    /// <summary>
    /// Row height used when registering the wrap group.
    /// </summary>
    private int PartHeight { get { return 150; } }
    private bool isWaitAPI;

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        if (data != null && data.ContainsKey("callback"))
        {
            Callback = (System.Action)data["callback"];
        }
        if (BM.CanGetApplyList)
        {
            BM.requestListViewType = BrotherManager.ListViewType.WAITING_APPROVE;
            // The success and failure handlers are named as strings, so renaming cbListSuccess or
            // cbListFail breaks the call.
            APIAgent.Instance.Access(APIAccessId.ID.BROTHER_LIST, this, "cbListSuccess", "cbListFail");
            isWaitAPI = true;
        }
        StartCoroutine(WaitForAnimation());
    }

    private IEnumerator WaitForAnimation()
    {
        // Two frames pass before the check. The loop then waits for the animation and the request,
        // and one more frame passes before the list is built.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        while (IsAnimationPlaying() || isWaitAPI)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        CreateApplyList();
    }
    public override void OnFinal()
    {
        base.OnFinal();
    }
    public override void Hide()
    {
        // Blocked until the list request returns, whether it succeeds or fails.
        if (isWaitAPI) { return; }
        base.Hide();
    }

    public void OpenPopupBrotherHint()
    {
        if (isWaitAPI) { return; }
        var arg = new Dictionary<string, object>
        {
            { "route", PopupBrotherHint.BeforeRoute.Brother }
        };
        UIManager.ShowModal("PopupBrotherHint", arg);
    }

    // 承認か解除を行ったらリストを更新
    private void UpdateList()
    {
        // The new popup's callback is this one's callback plus this Hide. This popup therefore
        // closes once the new one reaches cbUpdateSuccess, the only place its callback runs.
        var arg = new Dictionary<string, object>
        {
            { "callback", this.Callback + this.Hide }
        };
        UIManager.ShowModal("PopupBrotherApplyList", arg);
    }

    private void cbListSuccess()
    {
        isWaitAPI = false;
        BrotherManager.GetApplyListTimer = UIUtil.GetNowTime();
        // When the list has new entries, the server is told they were seen before the callback
        // runs; otherwise the callback runs at once.
        if (BM.IsIncludeNewAtList(BrotherManager.ListViewType.WAITING_APPROVE))
        {
            BM.requestListViewType = BrotherManager.ListViewType.WAITING_APPROVE;
            APIAgent.Instance.Access(APIAccessId.ID.BROTHER_UPDATE_MARK, this, "cbUpdateSuccess");
        }
        else
        {
            cbUpdateSuccess();
        }
    }
    private void cbListFail()
    {
        Debug.LogWarning("cbListFail");
        // Clearing the flag lets the coroutine build from whatever list BrotherManager already
        // holds.
        isWaitAPI = false;
    }
    private void cbUpdateSuccess()
    {
        BM.NewApplyCnt = 0;
        if (Callback != null)
        {
            Callback();
        }
    }


    // リスト作成
    private void CreateApplyList()
    {
        // 有無で表示コントロール
        if (ApplyDic == null || ApplyDic.Count == 0)
        {
            m_TxtNoApply.SetActive(true);
            m_ScrollBarContainer.SetActive(false);
            m_ScrollViewSystem.SetActive(false);
        }
        else
        {
            m_TxtNoApply.SetActive(false);
            m_ScrollBarContainer.SetActive(true);
            m_ScrollViewSystem.SetActive(true);
            SetPanelDepthByParent(m_scrollView.panel, 1);
            SetPanelDepthByParent(m_scrollBar, 1);
        }
        // With no data, only the empty notice is shown and nothing is built.
        if (ApplyDic == null)
        {
            return;
        }

        // データをセット
        var brotherList = new List<BrotherData>();
        foreach (var pair in ApplyDic)
        {
            brotherList.Add(pair.Value);
        }
        GameObject prefabPart = (GameObject)Resources.Load("UIWidgets/LIstPartBrother");
        // At most 6 row objects are made, and they are recycled over all entries. For example, 8
        // entries give 6 rows and show the scroll bar; 3 entries give 3 rows and hide it.
        m_wrap.RegisterGroup("ListPartBrother", PartHeight, (brotherList.Count < 6) ? brotherList.Count : 6, brotherList.Count, prefabPart, null,
            (go, index, rIndex) =>
            {
                // Negative recycled indexes are mirrored to positive before the bounds check.
                int Index = (rIndex < 0) ? -rIndex : rIndex;
                if (brotherList.Count > Index)
                {
                    InitListPartObject(go, brotherList[Index]);
                }
            });
        m_scrollBar.gameObject.SetActive(ApplyDic.Count > 5);
    }
    private void InitListPartObject(GameObject gameObject, BrotherData brotherData)
    {
        System.Action Callback = UpdateList;
        var arg = new Dictionary<string, object>
        {
            { "type", ListPartBrother.ListType.ApplyList },
            { "brotherData", brotherData },
            { "callback", Callback }
        };
        ListPartBrother script = gameObject.GetComponent<ListPartBrother>();
        script.UpdateData(arg);
    }
}

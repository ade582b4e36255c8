/*
 * Shows the artifacts obtainable from one artifact gacha theme in a wrapping scroll list.
 * Initialize reads gachaThemeId, hides the single button and requests the list with a spinner. On
 * success, CbSuccess takes the data from ArtifactManager and shows the button. If the theme has
 * entries, it waits until no animation plays before cb_ListOK builds the list in LoadList. A
 * failed request closes the spinner and hides the window, and Hide closes the spinner too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupArtifactGachaAppearList : UIWindow
{
    [SerializeField] private UIPanel   m_scrollPanel;
    [SerializeField] private UIWrapContent m_wrapContent;
    [SerializeField] private GameObject m_buttonSingle;
    private int m_gachaThemeId = 0;
    /// <summary>
    /// One parameter dictionary per obtainable entry, addressed by the wrap content's real index
    /// turned positive.
    /// </summary>
    private List<Dictionary<string, object>> m_paramList = new List<Dictionary<string,object>>();
    /// <summary>
    /// Maps a theme id to its obtainable entries. It is replaced as a whole on each successful
    /// response.
    /// </summary>
    Dictionary<int, List<ArtifactGachaGetableData>> afGachaList = new Dictionary<int, List<ArtifactGachaGetableData>>();

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        m_gachaThemeId = UIUtil.GetData<int>(data, "gachaThemeId", 0);

        // A missing or zero theme id leaves the window empty: no request is made, no spinner is
        // shown, and the single button keeps its scene state.
        if(m_gachaThemeId == 0)
        {
            return ;
        }

        if(m_buttonSingle != null)
        {
            m_buttonSingle.SetActive(false);
        }

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("ggThemeId",m_gachaThemeId);

        APIAccessParameter accessParam = new APIAccessParameter();
        accessParam.m_parameterDictionary = dic;

        //WebAPI request to get list of obtainable artifacts
        UIManager.ShowOverlay("Spinner");
        APIAgent.Instance.Access(APIAccessId.ID.AFGACHA_GET_ARTIFACT_LIST, this, "CbSuccess", "CbFaild", accessParam);
    }

    private IEnumerator LoadList()
    {
        UIManager.ShowOverlay("Spinner");
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        m_paramList.Clear();

        // This indexing relies on CbSuccess starting this path only after ContainsKey confirmed
        // the theme id.
        List<ArtifactGachaGetableData> artifactGachaGetableData = afGachaList[m_gachaThemeId];
        if(artifactGachaGetableData.Count > 0)
        {
            for(int i=0;i<artifactGachaGetableData.Count;i++)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("afgGetableData",artifactGachaGetableData[i]);
                m_paramList.Add(param);
            }

            // At most six widgets are created, and the wrap content recycles them while scrolling,
            // refilling each through UpdateSeriesListPart. For example, 20 entries create 6 parts
            // at y = 0, -itemSize, down to -5 times itemSize.
            int maxObjectCache = 6;
            for (int i = 0; i < artifactGachaGetableData.Count && i < maxObjectCache; i++)
            {
                GameObject newPart = UIManager.LoadCommonWidget("ListPartArtifactGachaAppear", m_paramList[i], m_wrapContent.transform).gameObject;

                float posY = m_wrapContent.itemSize * (-i);
                newPart.transform.localPosition = new Vector3(newPart.transform.localPosition.x, posY, 0);

                UpdateSeriesListPart(newPart, i, i);
            }

            m_wrapContent.ResetFirstTime();

            m_wrapContent.onInitializeItem = UpdateSeriesListPart;
            // Rows run downward, so the index range is negative. For example, 20 entries give
            // minIndex -19, and UpdateSeriesListPart maps -19 back to row 19.
            m_wrapContent.minIndex = -(artifactGachaGetableData.Count - 1);
            m_wrapContent.InitialSetup();
        }
        // With an empty list nothing is built, but the spinner opened at the top of this coroutine
        // is still closed.
        UIManager.CloseOverlay("Spinner");
    }

    public void UpdateSeriesListPart(GameObject gobj, int index, int realIndex)
    {
        // realIndex is negative for rows below the first, so its absolute value is taken to index
        // m_paramList. Indices out of range leave the part unchanged.
        realIndex = realIndex < 0 ? -realIndex : realIndex;
        if (realIndex >= 0 && realIndex < m_paramList.Count)
        {
            Dictionary<string, object> param = m_paramList[realIndex];
            ListPartArtifactGachaAppear wrap = gobj.GetComponent<ListPartArtifactGachaAppear>();
            if (wrap != null)
            {
                wrap.UpdateData(param);
            }
        }
    }

    public override void OnFinal()
    {
        base.OnFinal();
    }

    /// <summary>
    /// When WebAPI response is success
    /// Set afGachaList by GetArtifactGachaGetablieData from ArtifactManager instance. 
    /// If afGachaList is not null, UI of (単発ガチャ) is shown.
    /// If afGachaList has the GetableData in list, waits for anyother process to finish.
    /// </summary>
    private void CbSuccess()
    {
        //Temporary list should be set to null in case of user switch between artifact and weapon gacha,otherwise afGachaList will be duplicate and appended
        afGachaList = null;
        //Getting updated list of obtainable artifact id
        afGachaList = Singleton<ArtifactManager>.Instance.GetArtifactGachaGetableDatas();
        //If afGachaList is not null, show single button in UI
        if(afGachaList != null)
        {
            if(m_buttonSingle != null)
            {
                m_buttonSingle.SetActive(true);
            }

            // Without entries for this theme, the spinner is closed and no list is built; only the
            // button is shown.
            if(afGachaList.ContainsKey(m_gachaThemeId))
            {
                StartCoroutine(WaitForAnimation());
            }
            else
            {
                UIManager.CloseOverlay("Spinner");
            }
        }
    }

    private IEnumerator WaitForAnimation()
    {
        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();

        // 演出再生判定（アニメーション、演出再生中の多重起動チェック用）
        while (IsAnimationPlaying() == true)
        {
            yield return new WaitForEndOfFrame();
        }
        cb_ListOK();
    }

    private void cb_ListOK()
    {
        SetPanelDepthByParent(m_scrollPanel, 1);

        StartCoroutine(LoadList());
    }

    private void CbFaild()
    {
        UIManager.CloseOverlay("Spinner");
        Hide();
    }

    public override void Hide()
    {
        UIManager.CloseOverlay("Spinner");
        base.Hide();
    }
}

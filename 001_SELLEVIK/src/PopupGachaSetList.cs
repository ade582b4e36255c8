/*
 * Lists the set assets of one gacha monster in a scrolling popup. Initialize reads the monster
 * from the "gachaMonster" entry and starts the LoadList coroutine, which shows a spinner, rebuilds
 * the widgets and closes the spinner when done. One widget for the monster itself sits under
 * m_wrapBaseAsset. The set assets share a recycled pool of widgets under m_wrapContent, which
 * UpdateSeriesListPart refreshes as the list scrolls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class PopupGachaSetList : UIWindow
{
	[SerializeField]
	UIPanel	     m_scrollPanel;

	[SerializeField]
	UIWrapContent  m_wrapContent;
	[SerializeField]
	GameObject     m_wrapBaseAsset;

    //ガチャモンスターの情報
    private GachaMonster             m_gachaMonster;
    //データリスト
    private List<Dictionary<string, object>> m_paramList = new List<Dictionary<string, object>>();

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="_data"></param>
    public override void Initialize( Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb )
    {
        base.Initialize( data, cb );
		
		// Widgetについている UIPanel のDepth更新
		SetPanelDepthByParent( m_scrollPanel, 1 );

		m_gachaMonster = UIUtil.GetData< GachaMonster >( m_data, "gachaMonster" );

        // With no monster the spinner is closed and the popup hides without loading anything.
        if( m_gachaMonster != null ){
			StartCoroutine( LoadList() );
        }
        else{
			UIManager.CloseOverlay( "Spinner" );
			Hide();
        }
    }
    
    /// <summary>
    /// データをロードしウィジェットを生成
    /// </summary>
    /// <returns></returns>
    IEnumerator	LoadList()
	{
		UIManager.ShowOverlay( "Spinner" );
		// Three end-of-frame waits follow the spinner before any work starts.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
        m_paramList.Clear();

        //子を全消去
        foreach (Transform child in m_wrapContent.transform)
        {
            Destroy(child.gameObject);
        }
        // Destroy only takes effect at the end of the frame, so the wrap content's own list is
        // cleared as well, and a frame passes before new widgets are added.
        m_wrapContent.ClearChildren();
        yield return new WaitForEndOfFrame();

        //今回のガチャのエントリー
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("GachaMonster", m_gachaMonster);
        // isSetBase marks this entry as the monster itself; it is not added to m_paramList, so
        // scrolling never reuses its widget.
        param.Add("isSetBase", true );
        param.Add("gachaIndex", m_data["gachaIndex"]);
        WidgetGachaList part = UIManager.LoadCommonWidget("ListPartGachamonster", param, m_wrapBaseAsset.transform).GetComponent<WidgetGachaList>();
        if (part != null)
        {
            part.UpdateData(param, null);
        }

        //セットアセットのリスト生成
        foreach ( GachaMonster.GachaSetAsset set in m_gachaMonster.setAssetList)
        {
            param = new Dictionary<string, object>();
            // Each set asset becomes a GachaMonster that carries only its asset id and category.
            GachaMonster gm = new GachaMonster();

            gm = new GachaMonster();
            gm.monsterId = set.assetId;
            gm.assetCategory = set.assetCategory;
            param.Add("GachaMonster", gm);
            param.Add("gachaIndex", m_data["gachaIndex"]);
            m_paramList.Add(param);
        }

        // At most seven widgets are built; with more entries the wrap content reuses them.
        int maxObjectCache = 7;         //生成するオブジェクト

        for ( int i = 0; i < m_paramList.Count && i < maxObjectCache; i++)
        {
            GameObject newPart = UIManager.LoadCommonWidget("ListPartGachamonster", m_paramList[i], m_wrapContent.transform).gameObject;
            // Widgets stack downward by itemSize, so the third one (i = 2) sits at -2 × itemSize.
            float posY = m_wrapContent.itemSize * -i;
			newPart.transform.localPosition = new Vector3(newPart.transform.localPosition.x, posY, 0.0f);

            UpdateSeriesListPart( newPart, i, i );
        }

        m_wrapContent.ResetFirstTime();
        // The callback is set only after the first widgets have been filled directly, and before
        // InitialSetup.
        m_wrapContent.onInitializeItem = UpdateSeriesListPart;

        //スクロール条件
        if ( m_paramList.Count > 3 )
            m_wrapContent.forceShowScrollBar = true;
        else
            m_wrapContent.forceShowScrollBar = false;

        //スクロール制御変数に代入
        m_wrapContent.minIndex = -(m_paramList.Count - 1);
        m_wrapContent.InitialSetup();

		UIManager.CloseOverlay( "Spinner" );
    }

    /// <summary>
	/// リストパート更新
    /// </summary>
    /// <param name="gobj"></param>
    /// <param name="index"></param>
    /// <param name="realIndex"></param>
    public void	UpdateSeriesListPart( GameObject gobj, int index, int realIndex )
    {
        // With the negative minIndex above, indices from the wrap content are zero or negative, so
        // the sign is dropped: -3 becomes entry 3.
        realIndex = ( realIndex < 0 ? -realIndex : realIndex );
        
        // Widgets whose index falls outside the list keep their previous content.
        if( realIndex >= 0 && realIndex < m_paramList.Count )
        {
            Dictionary<string, object> param = m_paramList[realIndex];
            WidgetGachaList part = gobj.GetComponent<WidgetGachaList>();

            if( part != null ) {
                part.UpdateData(param, null);
            }
        }
    }

	public override void	OnFinal()
	{
		// The spinner is closed here too, so it does not stay up if the popup ends before LoadList
		// finishes.
		UIManager.CloseOverlay( "Spinner" );
		
		base.OnFinal();
	}
}

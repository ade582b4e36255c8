/*
 * Shows the prize exchange list. Initialize prepares the scroll view system and panel depths, then
 * locks input and requests EXCHANGE_TOP. On success, SetObjects groups open exchange entries by
 * type, sorts the groups by a fixed priority and feeds them to the view system, with each group's
 * first entry as a titled row. CalcAutoScrollPos and SetAutoScloll then scroll to the group of the
 * requested type. m_isLock makes Hide and OnBack do nothing while a request is pending;
 * ChildCallTopReload repeats the request to rebuild the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ModalPrizeExchangeList : UIWindow {

	/// <summary>
	/// Lower values sort first; types not listed get 0 from GetPriority, so they come before all of
	/// these.
	/// </summary>
	private enum SortPriority {
		ELEMENTAL_COIN = 1,
		LOGIN_COIN = 2,
		ARENA_COIN = 3,
		EXCHANGE_MONSTER = 4,
	}
    
    //スライド可能なリストの親
    [SerializeField]
    private UIWrapContent m_WrapContent;

    //View制御クラス
    [SerializeField]
    private ScrollViewSystem m_viewSystem;
	
	//操作ロック
	private bool m_isLock;
    private bool m_ListLock;
    public bool ListLock{
        get{ return m_ListLock; } 
        set{ m_ListLock = value; } 
    }

	//スクロールを自動で行うのに必要なデータ
	private float m_autoScrollPos;
	/// <summary>
	/// Exchange type whose group should be scrolled into view; 0 when "useAutoExchangeType" is not
	/// given.
	/// </summary>
	private int m_useAutoScrollExchangeType;

	//初期化処理
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb){
		base.Initialize(data, cb);

		m_isLock = false;

		// m_isLock is still false here, so this Hide is not blocked by the override.
		if(m_viewSystem == null || !m_viewSystem.Init())
		{
			//何故か初期化出来無かったらスルー
			Hide();
		}

		//リストのパネルの深度を上げる
		if(m_viewSystem.ScrollView != null)
		{
			SetPanelDepthByParent(m_viewSystem.ScrollView.panel, 1);
		}
		//タイトル(ただ1個のみ)のパネルは1個しかないので補正は必要無し
		//バーの深度を調整する
		if(m_viewSystem.BarContainerPanel != null)
		{
			SetPanelDepthByParent(m_viewSystem.BarContainerPanel, 1);
		}

		//使用する自動スクロールの情報取得
		m_useAutoScrollExchangeType	= UIUtil.GetData<int>(data, "useAutoExchangeType", 0);
		m_autoScrollPos	= 0f;

		// Locked before the request so Hide and OnBack are ignored until a success or fail
		// callback clears the lock.
		m_isLock = true;
		APIAgent.Instance.Access(APIAccessId.ID.EXCHANGE_TOP, this, "TopAPISuccess", "TopAPIFail");
	}

	private void TopAPISuccess()
	{
		//操作ロック解除
		m_isLock = false;

		//リストの表示オブジェクトを設定
		SetObjects();

		//リストの自動スクロール処理を行う
		SetAutoScloll();
	}

	/// <summary>
	/// The lock is cleared first; otherwise the Hide override would return without closing.
	/// </summary>
	private void TopAPIFail()
	{
		//操作ロック解除
		m_isLock = false;

		//閉じさす
		Hide();
	}

	//リストの表示オブジェクトを設定
	private void SetObjects()
	{
		//進捗情報取得
		ExchangeData exchangeData = masterDataManager.Instance.exchangeData;
		if(exchangeData == null) {
			Hide();
			return;
		}

		//ソートして表示することにしたので、listではなくする
		List<List<Dictionary<string, object>> > paramList = new List<List<Dictionary<string, object>> >();

        foreach(int keyType in exchangeData.exchangeList.Keys)
        {
            List<ExchangeListData> list = exchangeData.exchangeList[keyType];
            // Null lists and non-OPEN entries are skipped, and a type with no open entries adds no
            // group, so every group has at least one element for the [0] lookups in the sort and
            // CalcAutoScrollPos.
            if(list == null) {
                continue;
            }

            List<Dictionary<string, object>> typeItemList = new List<Dictionary<string, object>>();
            for(int i = 0; i < list.Count; i++)
            {
                ExchangeListData listData = list[i];
				//受け取り可能ではない状態は飛ばす
				if((int)ExchangeData.EXCHANGE_STATUS.OPEN != listData.status) {
					continue;
				}

				//パラメータを作る
                Dictionary<string, object> param = new Dictionary<string, object>();

                param.Add( "type"          , keyType                              );
                param.Add( "exchangeId"    , listData.assetExchangeId             );
				param.Add( "itemID"			, exchangeData.GetExchangeItemId((ExchangeData.EXCHANGE_TYPE)keyType, listData.assetExchangeId) );
				param.Add( "exChangeData"  , listData                             ); // 引換情報
				param.Add( "listModal"     , this                                 );

				typeItemList.Add(param);
            }
			if(typeItemList.Count > 0) {
				paramList.Add(typeItemList);
			}
		}

		//種類によってリストソート（類別ソート）
		paramList.Sort((System.Comparison<List<Dictionary<string, object>>>)	( (_a,_b) => {
			int priorityA = GetPriority((int)_a[0]["type"]);
			int priorityB = GetPriority((int)_b[0]["type"]);
			return priorityA - priorityB;
		} ));

		// The first group's head row uses SetData, replacing rows from an earlier load; later rows
		// use AddData.
		bool isFirst = true;
		//リストに表示オブジェクトを登録
		foreach (var list in paramList)
		{
			SetViewSystem(list, isFirst);
			isFirst = false;
		}
		// With no groups at all, an empty SetData still clears the previous rows.
		if(isFirst) {
			m_viewSystem.SetData("ListPartPrizeExchange", new List<Dictionary<string, object>>());
		}

		//自動スクロールの計算を行う
		CalcAutoScrollPos(paramList);
	}

	//リストの自動スクロール処理を行う
	private void SetAutoScloll()
	{
		// Only a positive target scrolls; zero or negative goes straight to EndAutoScloll.
		if(m_autoScrollPos > 0f) {
			Vector3 movePos = m_viewSystem.ScrollView.transform.localPosition;
			movePos.y = m_autoScrollPos;
											//ScrollViewSystemには強制移動(ワンフレーム)のFuncが無いので、時間短縮で対応
			m_viewSystem.MoveToPositionSmooth(movePos, 0.5f, EndAutoScloll, iTween.EaseType.easeOutSine);
		}else{
			EndAutoScloll();
		}
	}

	public void EndAutoScloll()
	{
	}



	private void CalcAutoScrollPos(List<List<Dictionary<string, object>> > _paramList)
	{
		//どれも無かったなら計算しない
		if(m_useAutoScrollExchangeType == (int)ExchangeData.EXCHANGE_TYPE.NONE) {
			return;
		}
		// i walks ObjectList in the same order rows were added, one view object per entry.
		int i = 0;
		float paramPosY = 0f;	//パラメータリスト位置
		float listItemPosY = 0f;
		float viewListPosY = 0f;//リスト表示位置
		float paramSizeY = 0f;	//パラメータリストサイズ
		float viewListSizeY = 0f;	//リスト表示サイズ
		//表示位置取得
		foreach(var paramList in _paramList)
		{
			// Example: groups of 2 and 3 rows, each 100 high, with the target being the second
			// group. After the first group listItemPosY is 200, so paramPosY becomes 200 and
			// paramSizeY 100, and the total ends at 500. With a 200-high panel, there is no clamp,
			// and 200 - 100 - 50 gives a scroll to 50.
			if((int)paramList[0]["type"] == m_useAutoScrollExchangeType && paramPosY == 0f) {
				paramPosY = listItemPosY;
				paramSizeY = m_viewSystem.ObjectList[i].MyGameObject.GetComponent<UIWidget>().height;
			}

			for(int j = 0; j < paramList.Count; ++j)
			{
				//ここだけリスト表示Listに問い合わせる
				listItemPosY += m_viewSystem.ObjectList[i].MyGameObject.GetComponent<UIWidget>().height;
				i++;
			}
		}
		viewListSizeY = m_viewSystem.ScrollView.panel.height;

		//リストの最終位置以降の座標になっていたらリストの最大サイズより少しずらす
		if((paramPosY + viewListSizeY) > listItemPosY) {
			paramPosY = listItemPosY - viewListSizeY;
		}

		//画面位置調整
		paramPosY = paramPosY - (viewListSizeY * 0.5f); //現在位置 - 半分
		paramPosY = paramPosY - (paramSizeY * 0.5f); //現在位置 - 半分
		m_autoScrollPos = paramPosY;
	}

	private int GetPriority(int _type) {
		int priority = 0;
		switch(_type) {
		case (int)ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_GENRAL:
			priority = (int)SortPriority.ELEMENTAL_COIN;
			break;
		case (int)ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_LOGIN_COIN:
			priority = (int)SortPriority.LOGIN_COIN;
			break;
		case (int)ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_ARENA:
			priority = (int)SortPriority.ARENA_COIN;
			break;
		case (int)ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_EXCHANGE_CHARACTER:
			priority = (int)SortPriority.EXCHANGE_MONSTER;
			break;
		}
		return priority;
	}

	/// <summary>
	/// In each group, only the first entry uses the titled ListPartPrizeExchange row; the rest use
	/// ListPartPrizeExchangeBtn.
	/// </summary>
	private void SetViewSystem(List<Dictionary<string, object>> paramList, bool isFirst) {
		for(int i = 0; i < paramList.Count; i++) {
			if(i == 0) {
				//先頭アイテムはタイトル付き
				if(isFirst) {
					//最初はセット
					m_viewSystem.SetData("ListPartPrizeExchange", new List<Dictionary<string, object>>{paramList[i]});
				}else{
					m_viewSystem.AddData("ListPartPrizeExchange", new List<Dictionary<string, object>>{paramList[i]});
				}
			}else{
				m_viewSystem.AddData("ListPartPrizeExchangeBtn", new List<Dictionary<string, object>>{paramList[i]});
			}
		}
	}

    //戻るボタンとして機能させる(AndroidをDefaultUIが面倒くさくて補っているだけ)
    public override void OnBack()
    {
		if(m_isLock) {
			return;
		}

        Hide();
    }

	public override void Hide() {
		if(m_isLock) {
			return;
		}
		base.Hide();
	}

	//進化画面遷移時コールバック
	public void ChildCallTopReload()
	{
		//操作ロック
		m_isLock = true;

		//TOPからコールバック
		APIAgent.Instance.Access(APIAccessId.ID.EXCHANGE_TOP, this, "TopAPISuccess", "TopAPIFail");
	}
}

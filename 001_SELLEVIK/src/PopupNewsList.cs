/*
 * Lists the user's news from the shared information array in masterDataManager. Gacha and shop
 * items become pickup widgets, and most other items become recycled ListPartNews rows, while the
 * trouble-report and DreamBoard items get their own buttons instead. Initialize shows a spinner,
 * and a coroutine waits for the open animation before NewsList fills the wrap content. The
 * receive-all button is enabled by CheckOpen whenever an item still has prize receive ids, and a
 * successful request opens PopupNewsPresent. m_PopupLock keeps a second detail modal from opening
 * until the first one's close callback clears it, and a NextModal action in data runs when the
 * window finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class PopupNewsList : UIWindow
{
	[SerializeField]
	private UIScrollView m_scrollView = null;
	[SerializeField]
	private UIWrapContentMulti m_wrap = null;
	[SerializeField]
	private GameObject m_noNewsText = null;
	[SerializeField]
	private UISprite m_receiveBtn = null;
	[SerializeField]
	private UILabel m_receiveBtnLabel = null;

	//トラブル報告ボタン
	[SerializeField]
	private GameObject m_TroubleBtnObj = null;
	[SerializeField]
	private UISprite m_TroubleBtnExclamation = null;
	[SerializeField]
	private UILabel m_TroubleBtnLabel = null;
	[SerializeField]
	private UILabel m_TroubleBtnExclamationLabel = null;

	//DreamBoardボタン
	[SerializeField]
	private GameObject m_DreamBtnObj = null;
	[SerializeField]
	private GameObject m_DreamBtnNewObj = null;

	/// <summary>
	/// True while some item still has prizes to receive; CheckOpen sets it and a successful
	/// receive-all clears it, and OnAllKaifeng does nothing while it is false.
	/// </summary>
	private bool m_isOpen;
	/// <summary>
	/// Stops a second receive-all request until OpnePresentResult or Error clears it; the
	/// DreamBoard tap also sets it and OpenDreamBoard releases it.
	/// </summary>
	private bool m_isLock;
	/// <summary>
	/// Set when a detail modal opens and cleared by that modal's close callback, so rapid taps open
	/// only one modal.
	/// </summary>
	private bool m_PopupLock;
	//プレゼント郡の中に進化素材を含んでいないか判定をする。
	private bool m_isContainMaterial;
	/// <summary>
	/// Reads the shared array on every access, so changes made elsewhere are seen the next time it
	/// is used.
	/// </summary>
	private informationListItem[] informationListItems
	{
		get { return masterDataManager.Instance.userEtcData.informationListItems; }
	}

	/// <summary>
	/// A value of -1 means there is no target; both tap handlers check the range before using these
	/// indices.
	/// </summary>
	private int m_TroubleReportIndex = -1;	//トラブル報告のお知らせID
	private int m_DreamReportIndex = -1;	//DreamBoardのお知らせID

	private Header m_header;

	/// <summary>
	/// One dictionary per ordinary row; BuildParameterList rebuilds it from scratch and UpdateNews
	/// indexes it by realIndex.
	/// </summary>
	private List<Dictionary<string, object>> m_parameterList = new List<Dictionary<string, object>>();

	//お知らせトラブル報告ボタンのモード
	private enum TroubleButtonMode
	{
		DISABLE,		//押せない
		ENABLE,			//押せる
		ENABLE_NEW,		//押せる（new！付き）
	};

	private enum DreamButtonMode
	{
		INVISIBLE,		//表示なし
		VISIBLE,		//表示あり
		VISIBLE_NEW,	//表示あり（new！付き）
	}

	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
	{
		base.Initialize( data, cb );

		m_noNewsText.SetActive( false );
		// The spinner stays until NewsList runs after the open animation, and Hide also closes it
		// in case the window closes first.
		UIManager.ShowOverlay( "Spinner", null, null );
		m_isOpen = false;
		m_PopupLock = false;
		var windowIndicator = UIManager.GetWindow( "WindowIndicator" ) as WindowIndicator;
		if (windowIndicator != null)
		{
			m_header = windowIndicator.header;
			// The header blur stays off while this window is open, and OnFinal turns it back on.
			m_header.ToggleBlur(false);
		}

		// ローカルデータから報告メニューは表示しておく
		if (masterDataManager.Instance.troubleInformationId > 0)
		{
			// Index 0 only gives the trouble button a target before the list is scanned;
			// BuildParameterList replaces it with the item's real position.
			m_TroubleReportIndex = 0;
		}

		//報告ボタン先行生成
		CheckOpen();
		// Both buttons start disabled or hidden, and BuildParameterList reveals each one when it
		// finds the matching item.
		SwitchTroubleButtonMode(TroubleButtonMode.DISABLE);
		SwitchDreamButtonMode(DreamButtonMode.INVISIBLE);
		
		StartCoroutine(WaitForAnimation());
	}

	public void setPopupLock(bool _isLock)
	{
		m_PopupLock = _isLock;
	}

	public void RefreshList()
	{
		BuildParameterList();
		// Rebuilds the parameters and redraws the wrap's items, but the groups registered in
		// NewsList are not registered again.
		m_wrap.UpdateAllItems();
	}

	public bool isPopupLock()
	{
		return m_PopupLock;
	}

	public override void OnFinal()
	{
		if (m_header != null)
		{
			m_header.ToggleBlur(true);
		}
		base.OnFinal();
		// NextModal runs only on a normal close, not during a screen transition or a forced
		// destroy; OpnePresentResult nulls it, which the null check below handles.
		if (!UIManager.IsInTransition() && !IsForceDestroy && m_data != null && m_data.ContainsKey("NextModal"))
		{			
			Action<Dictionary<string, object>> next = (Action<Dictionary<string, object>>)m_data["NextModal"];

			if (next != null)
			{
				next(null);
			}
		}
	}

	private IEnumerator WaitForAnimation()
	{
		// The two frames let the window start its open animation before IsAnimationPlaying is
		// polled.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		while (IsAnimationPlaying())
		{
			yield return new WaitForEndOfFrame(); 
		}

		yield return new WaitForEndOfFrame(); 
		NewsList();
	}

	private void BuildParameterList()
	{
		// Clearing first keeps repeated calls, as from RefreshList, from duplicating rows.
		m_parameterList.Clear();
		informationListItem[] newsItems = masterDataManager.Instance.userEtcData.informationListItems;

		for( int i = 0; i < newsItems.Length; i++ )
		{
			if (newsItems[i].IsHidden)
			{
				continue;
			}

			if (newsItems[i].PrizeDataArray != null && newsItems[i].PrizeDataArray.Length > 0)
			{
				for (int j = 0; j < newsItems[i].PrizeDataArray.Length; j++)
				{
					// This flag is only ever set to true, never reset, and it adds a prize
					// category to the receive-all request. The scan runs before the pickup check,
					// so gacha and shop prizes count too.
					if (!m_isContainMaterial && newsItems[i].PrizeDataArray[j].assetCategoryId == (int)AssetData.CATEGORY.MATERIAL)
					{
						m_isContainMaterial = true;
						Debug.Log("Yes!! these news infomations have contains material that can evolve!");
					}
				}
			}

			// Pickup categories are left out of the rows because NewsList builds them as separate
			// widgets.
			if (IsPickUpList((informationListItem.CATEGORY_TYPE)newsItems[i].CategoryType))
			{
				continue;
			}

			// The trouble and DreamBoard items get buttons instead of rows, and the item matching
			// UpdateInfoId gets neither.
			if (newsItems[i].InformationId == masterDataManager.Instance.troubleInformationId)
			{
				m_TroubleReportIndex = i;
				if (newsItems[i].IsNew == true) {
					SwitchTroubleButtonMode(TroubleButtonMode.ENABLE_NEW);
				} else {
					SwitchTroubleButtonMode(TroubleButtonMode.ENABLE);
				}
				m_TroubleBtnLabel.text		= UIManager.LocalizeKey("NEWS_REPORT_BUG");
				m_TroubleBtnExclamationLabel.text	= UIManager.LocalizeKey("NEWS_REPORT_BUG");
			}
			else if (newsItems[i].InformationId == masterDataManager.Instance.dreamInformationId)
			{
				m_DreamReportIndex = i;
				if (newsItems[i].IsNew == true) {
					SwitchDreamButtonMode(DreamButtonMode.VISIBLE_NEW);
				} else {
					SwitchDreamButtonMode(DreamButtonMode.VISIBLE);
				}
			}
			else if( newsItems[i].InformationId != masterDataManager.Instance.UpdateInfoId)
			{
				Dictionary<string, object> data = new Dictionary<string, object>();
				data.Add("index", i);
				// index is the position in the full array and indexNormal is the row position.
				// Example: if items 0 and 2 are shop items, item 1 gets index 1 and indexNormal 0,
				// and item 3 gets index 3 and indexNormal 1.
				data.Add("indexNormal", m_parameterList.Count);
				data.Add("CheckOpen", new Action( CheckOpen ) );
				data.Add( "PopupNewsList", this );
				m_parameterList.Add( data );
			}
		}
	}

	private void NewsList()
	{
		UIManager.CloseOverlay("Spinner");
		// Only an empty array shows the no-news text; if every item is hidden, the text stays off
		// and the list is simply empty.
		if( informationListItems.Length > 0 )
		{
			m_noNewsText.SetActive( false );

			// 位置が正確になるため、作成前に行う 
			if (m_scrollView != null)
			{
				SetPanelDepthByParent(m_scrollView.panel, 1);
			}

			List<GameObject> wrapList = new List<GameObject>();
			m_wrap.ClearGroups();

			// Filled here so that m_parameterList has its final count before the ListPartNews
			// group is registered with it.
			BuildParameterList();

			for( int i = 0; i < informationListItems.Length; i++ )
			{
				if (informationListItems[i].IsHidden)
				{
					continue;
				}

				if( IsPickUpList((informationListItem.CATEGORY_TYPE)informationListItems[i].CategoryType) )
				{
					Dictionary<string, object> data = new Dictionary<string, object>();
					data.Add( "index", i );
					data.Add( "CheckOpen", new Action( CheckOpen ) );
					data.Add( "PopupNewsList", this );
					// Pickup widgets are made up front, one per item, and handed to the group as
					// ready objects with no prefab.
					UIBase ui = UIManager.LoadCommonWidget( "LIstPartNewsPickup", data );
					wrapList.Add( ui.gameObject );
				}
			}
			if( wrapList.Count > 0 )
			{
				m_wrap.RegisterGroup( "Pickup", 380, wrapList.Count, wrapList.Count, null, wrapList );
			}
			wrapList.Clear();
			
			if( m_parameterList.Count > 0 )
			{
				GameObject prefab = Resources.Load( "UIWidgets/ListPartNews" ) as GameObject;
				// The third argument is capped at 7 while the fourth is the full row count, so 12
				// rows pass 7 and 12; UpdateNews fills each prefab instance.
				m_wrap.RegisterGroup( "ListPartNews", 150, (m_parameterList.Count > 7) ? 7 : m_parameterList.Count, m_parameterList.Count, prefab, null, new ContentGroup.OnInitializeItem( UpdateNews ) );
			}
		}
		else
		{
			m_noNewsText.SetActive( true );
		}
	}

	public void UpdateNews(GameObject gobj, int index, int realIndex)
	{
		// A negative realIndex is made positive before the range check, and an out-of-range index
		// leaves the widget unchanged.
		realIndex = (realIndex < 0) ? -realIndex : realIndex;
		WidgetNews widget = gobj.GetComponent<WidgetNews>();
		if( realIndex >= 0 && realIndex < m_parameterList.Count )
		{
			Dictionary<string, object> data = m_parameterList[ realIndex ];
			widget.UpdateData( data );
		}
	}

	public override void Hide()
	{
		// The cancel sound plays on every Hide, including the Hide that follows a successful
		// receive-all.
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_CANCEL, false, false, 3 );

		UIManager.CloseOverlay( "Spinner" );
		base.Hide();
	}

	public void OnAllKaifeng()
	{
		if( !m_isOpen )
		{
			return;
		}

		if( m_isLock )
		{
			return;
		}
		m_isLock = true;

		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3 );

		// 貰い方：一括
		APIAccessParameter param = new APIAccessParameter();
		// Receive type 1 with an empty id array is the bulk receive; the category is added only
		// when a material prize was seen while the rows were built.
		param.m_nPresentRecieveType = 1;
		param.m_naPresentRecieveIds = new int[0];
		if (m_isContainMaterial)
		{
			param.m_prizeCategory = 12;
		}

		// The result and error handlers are named by string, so OpnePresentResult and Error must
		// keep these exact names.
		APIAgent.Instance.Access( APIAccessId.ID.INFORMATION_GET_PRESENT, this, "OpnePresentResult", "Error", param );
	}

	private void OpnePresentResult()
	{
		m_isOpen = false;
		m_isLock = false;
		// Greys the button and turns off its collider, giving the same disabled state that
		// CheckOpen uses.
		m_receiveBtn.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
		m_receiveBtnLabel.color = new Color( 1.0f, 1.0f, 1.0f, 0.1f );
		m_receiveBtn.gameObject.GetComponent<BoxCollider>().enabled = false;

		if (m_data != null && m_data.ContainsKey("NextModal"))
		{
			Action<Dictionary<string, object>> next = (Action<Dictionary<string, object>>)m_data["NextModal"];
			// NextModal is handed to PopupNewsPresent and then nulled, so that this window's
			// OnFinal does not run it too.
			m_data["NextModal"] = null;
			UIManager.ShowModal("PopupNewsPresent", null, next);
		}
		else
		{
			UIManager.ShowModal("PopupNewsPresent");
		}
		
		Hide();
	}

	private void Error()
	{
        m_isLock = false;
	}

	/// <summary>
	/// トラブル報告ボタンタップ時の処理
	/// </summary>
	public void OnTapTroubleReport()
	{
		// OpenNewsInfo returns early while another detail modal holds the lock, but the button
		// drops its new mark either way.
		if (m_TroubleReportIndex >= 0 && m_TroubleReportIndex < informationListItems.Length) {
			OpenNewsInfo(m_TroubleReportIndex);
		}

		SwitchTroubleButtonMode(TroubleButtonMode.ENABLE);
	}

	/// <summary>
	/// ドリームボードボタンタップ時の処理
	/// </summary>
	public void OnTapDreamBoard()
	{
		// ガード
		if (m_DreamReportIndex < 0 || informationListItems.Length <= m_DreamReportIndex) {
			return;
		}
		
		// m_isLock, set here, is released in OpenDreamBoard.
		if( isPopupLock() )
		{
			return;
		}
		m_isLock = true;

		informationListItem item = informationListItems[m_DreamReportIndex];
		// For a new item the flags and unconfirmed count are reset locally before the request, and
		// OpenDreamBoard runs from both the success handler and the error handler.
		if (item.IsNew) {
			// New!テキストを消す
			masterDataManager.Instance.userEtcData.ResetUnConfirmCnt();
			item.IsNew = false;
			item.WasOpened = true;

			// 未確認だったら、確認済みをAPIで送る
			NoticeOpenDreamBoard();
			//送信後に開封する
		}
		else
		{
			// 確認済みだったら、ドリームボードを開くだけ
			OpenDreamBoard();
		}
	}

	/// <summary>
	/// ドリームボードを開いた時にAPIへ送信する処理
	/// </summary>
	private void NoticeOpenDreamBoard()
	{
		APIAccessParameter param = new APIAccessParameter();
		// Uses the same endpoint as receive-all, but with receive type 3.
		param.m_nPresentRecieveType = 3;
		
		// 送信に成功したら、ドリームボードを開く
		// 問題があったとかエラーの際も開く
		APIAgent.Instance.Access(APIAccessId.ID.INFORMATION_GET_PRESENT, this, "OpenDreamBoard", "OpenDreamBoard", param);
	}

	/// <summary>
	/// トラブル報告ボタン表示関連処理
	/// </summary>
	private void SwitchTroubleButtonMode(TroubleButtonMode mode)
	{
		// DISABLE, or any other mode, hides the whole button; the new state swaps the plain label
		// for the exclamation version.
		switch (mode)
		{
		case TroubleButtonMode.ENABLE:
			m_TroubleBtnObj.SetActive(true);
			m_TroubleBtnLabel.gameObject.SetActive(true);
			m_TroubleBtnExclamation.gameObject.SetActive(false);
			break;

		case TroubleButtonMode.ENABLE_NEW:
			m_TroubleBtnObj.SetActive(true);
			m_TroubleBtnLabel.gameObject.SetActive(false);
			m_TroubleBtnExclamation.gameObject.SetActive(true);
			break;

		default:
			m_TroubleBtnObj.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// ドリームボードボタン表示関連処理
	/// </summary>
	private void SwitchDreamButtonMode(DreamButtonMode mode)
	{
		switch (mode)
		{
		case DreamButtonMode.VISIBLE:
			UIUtil.SetActive(m_DreamBtnObj, true);
			UIUtil.SetActive(m_DreamBtnNewObj, false);
			break;

		case DreamButtonMode.VISIBLE_NEW:
			UIUtil.SetActive(m_DreamBtnObj, true);
			UIUtil.SetActive(m_DreamBtnNewObj, true);
			break;

		default:
			UIUtil.SetActive(m_DreamBtnObj, false);
			UIUtil.SetActive(m_DreamBtnNewObj, false);
			break;
		}
	}

	private void OpenNewsInfo( int index )
	{
		if( isPopupLock() )
		{
			return;
		}
		// The lock is released by the close callback of whichever detail modal opens below.
		setPopupLock( true );

		if( index < 0 || index >= informationListItems.Length )
		{
			return;
		}
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add( "index", index );
		data.Add( "CheckOpen", new Action( CheckOpen ) );

		bool isDream = false;
		if (informationListItems[index] == null) {
			return;
		}

		// Items in category 6 open PopupNewsTwitter, and every other item opens PopupNewsInfo.
		if (informationListItems[index].CategoryType == 6) {
			UIManager.ShowModal( "PopupNewsTwitter", data, ( cb ) => { setPopupLock( false ); } );
			isDream = true;
		} else {
			UIManager.ShowModal( "PopupNewsInfo", data, ( cb ) => { setPopupLock( false ); } );
		}

		// OpenAPIで送信する必要はない（informationIdが使えないため）
		if (informationListItems[index].IsNew) {
			// Done after the modal is requested, so the unconfirmed count drops once per item
			// because IsNew is cleared here.
			masterDataManager.Instance.userEtcData.ResetUnConfirmCnt();
			informationListItems[index].IsNew = false;
		}
	}

	/// <summary>
	/// ドリームボードを開く処理
	/// </summary>
	private void OpenDreamBoard()
	{
		// ガード
		if (m_DreamReportIndex < 0 || informationListItems.Length <= m_DreamReportIndex) {
			return;
		}

		informationListItem item = informationListItems[m_DreamReportIndex];
		// Removes the new mark and releases m_isLock before the browser opens with the user code
		// filled into the item's address.
		SwitchDreamButtonMode(DreamButtonMode.VISIBLE);
		m_isLock = false;
		// URLを開く
		Application.OpenURL(UIUtil.Format(item.BrowserUrl, masterDataManager.Instance.userDataInfo.UserCode));
	}

	private void CheckOpen()
	{
		m_isOpen = false;
		foreach( informationListItem item in informationListItems )
		{
			// m_isOpen ends true when any item, hidden ones included, has at least one prize
			// receive id.
			if( item.PrizeReceiveIds.Length > 0 )
			{
				m_isOpen = true;
				break;
			}
		}

		if( m_isOpen )
		{
			m_receiveBtn.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
			m_receiveBtnLabel.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
			m_receiveBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			m_receiveBtn.color = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
			m_receiveBtnLabel.color = new Color( 1.0f, 1.0f, 1.0f, 0.1f );
			m_receiveBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>ピックアップ対象のカテゴリタイプか調べる</summary>
	private bool IsPickUpList( informationListItem.CATEGORY_TYPE _type )
	{
		// ピックアップ対象はガチャかショップ
		if( _type == informationListItem.CATEGORY_TYPE.GACHA
			|| _type == informationListItem.CATEGORY_TYPE.SHOP )
		{
			// Gacha and shop go to the pickup group, and every other category goes to the rows or
			// the buttons.
			return true;
		}

		return false;
	}
}

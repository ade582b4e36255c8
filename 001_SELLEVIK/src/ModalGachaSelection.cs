/*
 * Builds a modal that lists the summon banners the user can pick and shows gold and silver bonus
 * card panels with their status. Initialize sets panel depths and background anchors, turns off
 * the header blur and calls SetUI. SetUI reads the shared gacha data and rebuilds the scroll list,
 * with an optional top banner and a sentinel entry for the archive link. It then refreshes the
 * card panels with UpdateCradView and starts Resetwait to lay the list out once animations end.
 * Banner taps go through OnEventBanner or OnArchiveBanner, and a chosen gacha goes back to the
 * caller as "GachaIndex" before Hide; m_isBtnLock lets only the first accepted tap act.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 召喚の種類選択モーダル
/// </summary>
public class ModalGachaSelection : UIWindow
{
	/// <summary>
	/// Key and DisplayType given to the sentinel entry SetUI adds for the archive link; the build
	/// loop spots this key and builds an archive widget instead of a normal banner.
	/// </summary>
	private const int ARCHIVE_GACHALIST_KEY = -1;

	[SerializeField]
	UISprite enhanceResultBG;	// 移動時のモーダル背景

	[SerializeField]
	UIButton m_backButton;				// 戻るボタン
	[SerializeField]
	UIPanel m_scrollViewPanel = null;	// スクロールビューパネル
	[SerializeField]
	UIPanel m_scrollBarPanel = null;	// スクロールバーパネル
	[SerializeField]
	UIScrollView m_scrollView;			// スクロールビュー
	[SerializeField]
	ScrollViewSystem m_scrollViewSystem;// スクロールビューパーツ

	[SerializeField]
	GameObject m_campainBnrObject;	// 十連決済バナーエリア
	[SerializeField]
	UITexture m_campainBnrTexture;	// 十連決済バナー
	[SerializeField]
	GameObject m_campainBatchObject;// 十連ボーナスオブジェクト
	[SerializeField]
	UILabel m_campainBatchNum;		// 十連ボーナス数

	[SerializeField]
	Transform m_panelPosition = null;
	[SerializeField]
	GameObject[] m_cardList;
	[SerializeField]
	UILabel[] m_goldtext;
	[SerializeField]
	UILabel m_goldDays;
	[SerializeField]
	UILabel m_silverDays;
	/// <summary>
	/// Set by the first accepted tap in OnSelect, OnEventBanner and OnTapArtifactButton, after
	/// which those taps and OnBack do nothing; cleared in Initialize and when the news popup
	/// closes.
	/// </summary>
	private bool m_isBtnLock = false;

	private Header m_header = null;
	/// <summary>
	/// Read from masterDataManager in SetUI; until then the banner properties below return false.
	/// </summary>
	private GachaData m_gachaData = null;

	private UserBonusItem m_goldCard;
	private UserBonusItem m_silverCard;
	/// <summary>
	/// Set by UpdateCradView when a held card has under 24 hours left; Update then counts down
	/// using m_goldCard or m_silverCard.
	/// </summary>
	private bool m_isTimerGold = false;
	private bool m_isTimerSilver = false;
	/// <summary>
	/// Recomputed by every UpdateCradView; while set, OnTapSmallBtn ignores the purchase tap for
	/// that card.
	/// </summary>
	private bool m_isGoldSoldOut = false;
	private bool m_isSilverSoldOut = false;
	/// <summary>
	/// Values are indexes into m_cardList, so that array needs at least five entries in this order.
	/// </summary>
	private enum CARD_VIEW
	{
		NOT_HAVE_GOLD = 0,
		HAVE_GOLD,
		NOT_HAVE_SILVER,
		HAVE_SILVER,
		TITLE_CRYSTAL,
	}

	/// <summary>
	/// Absolute anchor offsets applied to enhanceResultBG in Initialize.
	/// </summary>
	[SerializeField]
	int m_smallSizeBottom = -300;
	[SerializeField]
	int m_smallSizeTop = 300;

	/// <summary>
	/// 下部バナーの種類
	/// </summary>
	private enum BottomBannerType
	{
		NONE = 0,
		EXCHANGE_TICKET,	// 交換チケットバナー
		OPEN_SHOP,			// ショップ誘導バナー
	}
	private BottomBannerType m_bottomBannerType = BottomBannerType.NONE;	// 下部バナーの種類
	/// <summary>
	/// Reset to 0 in Initialize; SetUI stores here the item ID from the shop product when the shop
	/// banner is shown, so a later SetUI shows the ticket banner once the user holds that item.
	/// </summary>
	private int m_exchangeTicketId = 0;		// 交換チケットID

	/// <summary>
	/// 周年無料召喚が有効か
	/// </summary>
	private bool IsActiveAnniversaryFree
	{
		get
		{
			if( m_gachaData == null )
			{
				return false;
			}
			// True only when a default anniversary-free index exists, is a key of gachaLists, and
			// that entry's type really is AnniversaryFree.
			int gachaIndex = m_gachaData.GetDefaultIndex(GachaData.GachaCategory.AnniversaryFree, true);
			if( gachaIndex < 0 )
			{
				return false;
			}
			if( m_gachaData.gachaLists.ContainsKey(gachaIndex) == false )
			{
				return false;
			}
			return m_gachaData.gachaLists[gachaIndex].GachaType == GachaData.GachaCategory.AnniversaryFree;
		}
	}

	/// <summary>
	/// 交換チケットバナーを表示するか
	/// </summary>
	private bool IsShowExchangeTicket
	{
		get
		{
			// The ticket learned from the shop banner counts first if any is held; otherwise the
			// exchange data's item must be held and its asset bundle path must be set.
			if( m_exchangeTicketId > 0 && masterDataManager.Instance.userDataInfo.GetItemCount(m_exchangeTicketId) > 0 )
			{
				return true;
			}
			if( m_gachaData == null )
			{
				return false;
			}
			if( masterDataManager.Instance.userDataInfo.GetItemCount(m_gachaData.m_exchangeData.m_assetValue) == 0 )
			{
				return false;
			}
			return string.IsNullOrEmpty(m_gachaData.m_exchangeData.m_assetbundlePath) == false;
		}
	}

	/// <summary>
	/// ショップ誘導バナーを表示するか
	/// </summary>
	private bool IsShowShopTicket
	{
		get
		{
			if( m_gachaData == null )
			{
				return false;
			}
			// Needs the banner flag on, the product present in shop data, and IsSellable(false)
			// true.
			if( m_gachaData.ShowMonsterExchangeTicketBanner == false )
			{
				return false;
			}
			ShopStarPieceUserData product = masterDataManager.Instance.shopData.GetProduct(m_gachaData.MonsterExchangeTicketProductID);
			if( product == null )
			{
				return false;
			}
			return product.IsSellable(false);
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data">Data.</param>
	/// <param name="cb">Callback.</param>
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);
		m_isBtnLock = false;
		// Cleared on each open so a ticket ID from an earlier showing cannot switch on the ticket
		// banner.
		m_exchangeTicketId = 0;				// 交換チケットID

		// Depths are set relative to the parent: list at 1, scroll bar at 2, so the bar draws
		// above the list.
		SetPanelDepthByParent(m_scrollViewPanel, 1);
		SetPanelDepthByParent(m_scrollBarPanel, 2);

		enhanceResultBG.bottomAnchor.absolute = m_smallSizeBottom;
		enhanceResultBG.topAnchor.absolute = m_smallSizeTop;

		// The header blur is turned off while the modal is open; OnFinal turns it back on only if
		// the header was found here.
		WindowIndicator windowIndicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		if( windowIndicator != null )
		{
			m_header = windowIndicator.header;
			m_header.ToggleBlur( false );
		}

		SetUI();
	}
	/// <summary>
	/// Top anchor offset for the artifact wrap, used by SetupArtifactButton when chat status is
	/// NONE or GAME_OFF.
	/// </summary>
	private const int m_NoChatTopPos = 190;

	// 各パーツにUIデータをセットする
	public void SetUI()
	{	// GETGachaListで予め取得済みのはず
		// SetUI can run more than once, since top banner list parts get it as their callback, so
		// it rereads the data and rebuilds the whole list each time.
		m_gachaData = masterDataManager.Instance.gachaData;
		// 一つも表示可能な召喚が存在しない
		if( m_gachaData.gachaLists.Count == 0 )
		{
			//表示可能なガチャがなくなった時の対応
			OnBack();
			return;
		}
		SetPanelDepthByParent(m_scrollView.panel, 1);

		// In anniversary mode the artifact buttons are hidden and back, drag and the scroll bar
		// are turned off; the else branch turns them on again in case an earlier SetUI turned them
		// off.
		if (IsActiveAnniversaryFree)
		{
			m_artifactButton.SetActive(false);
			m_artifactDeactiveButton.SetActive(false);
			if (m_backButton != null)
			{
				m_backButton.isEnabled = false;
			}
			m_scrollView.CanDrag = false;
			m_scrollBarPanel.gameObject.SetActive(false);
		}
		else
		{
			if (m_backButton != null)
			{
				m_backButton.isEnabled = true;
			}
			m_scrollView.CanDrag = true;
			m_scrollBarPanel.gameObject.SetActive(true);
			SetupArtifactButton();
		}

		//優先度でソートする
		List<KeyValuePair<int, GachaList>> listGacha = new List<KeyValuePair<int, GachaList>>(m_gachaData.gachaLists);
		// ダンジョンアーカイブリンクボタン表示用に番兵データを挿入
		if( masterDataManager.Instance.gachaData.ArchiveTopInfo != null )
		{
			// The sentinel carries only priority and DisplayType, so the archive link sorts among
			// real banners by ArchiveTopInfo.Priority.
			GachaList gacha = new GachaList();
			gacha.priority = masterDataManager.Instance.gachaData.ArchiveTopInfo.Priority;
			gacha.DisplayType = ARCHIVE_GACHALIST_KEY;
			KeyValuePair<int, GachaList> sentinel = new KeyValuePair<int, GachaList>(ARCHIVE_GACHALIST_KEY, gacha);
			listGacha.Add(sentinel);
		}
		// Ascending by priority: priorities 5 and 2 put the 2 first. List.Sort is not stable, so
		// the order among equal priorities is not fixed.
		listGacha.Sort((x, y) =>
		{
			return ( x.Value.priority != y.Value.priority ) ? x.Value.priority - y.Value.priority : 0;
		});

		// The list is emptied before building; the first entry goes in with SetData and later ones
		// with AddData, tracked by count.
		m_scrollViewSystem.Clear();
		m_scrollViewSystem.Init();

		//各処理で共通にするデリゲート
		System.Action<int> callback = OnEventBanner;

		// データ作成する
		int count = 0;

		//交換チケット演出をセットする
		if( IsShowExchangeTicket == true || IsShowShopTicket == true )
		{
			List<Dictionary<string, object>> dataList = new List<Dictionary<string, object>>();
			if( IsShowExchangeTicket == true )
			{
				Dictionary<string, object> listData = new Dictionary<string, object>();
				listData[ListpartGachaSelectShopItem.KEY_VIEW_TYPE] = ListpartGachaSelectShopItem.TYPE.TICKET_BANNER;
				listData[ListpartGachaSelectShopItem.KEY_CALL_BACK] = new System.Action(SetUI);
				dataList.Add( listData );
			}
			// ショップ演出をセットする
			else if( IsShowShopTicket == true )
			{
				// Records the ticket item ID, or -1 if none is found, which the > 0 test in
				// IsShowExchangeTicket rejects.
				m_exchangeTicketId = GetMonsterTicketId(m_gachaData.MonsterExchangeTicketProductID);

				Dictionary<string, object> listData = new Dictionary<string, object>();
				listData[ListpartGachaSelectShopItem.KEY_VIEW_TYPE] = ListpartGachaSelectShopItem.TYPE.CRYSTAL_MONSTER;
				listData[ListpartGachaSelectShopItem.KEY_CALL_BACK] = new System.Action(SetUI);
				dataList.Add( listData );
			}
			m_scrollViewSystem.SetData("UIPrefabs/ListpartGachaSelectShopItem", dataList, null, true);
			// Counting the top banner makes the first gacha banner use AddData, so it does not
			// replace it.
			count++;
		}
		foreach( var item in listGacha )
		{
			int index = item.Key;
			// A ticket gacha flagged not visible is shown only while the user holds at least one
			// of its price item.
			if( item.Value.GachaType == GachaData.GachaCategory.Ticket )
			{
				// チケット召喚
				if( item.Value.visibility == false &&
				   masterDataManager.Instance.userDataInfo.GetItemCount(item.Value.PriceType) == 0 )
				{
					//所持0で条件未達成
					continue;
				}
			}


			// In anniversary mode every entry whose type is not AnniversaryFree is skipped.
			if( IsActiveAnniversaryFree &&
				item.Value.GachaType != GachaData.GachaCategory.AnniversaryFree )
			{
				continue;
			}

			if( item.Value.IsSetting(GachaList.GachaSettings.IS_ARCHIVE) )
			{
				continue;
			}

			Dictionary<string, object> prefabData = new Dictionary<string, object>();

			string listpartName = string.Empty;
			// The sentinel gets a Middle widget marked IsArchive with OnArchiveBanner for both
			// actions; real gachas get OnEventBanner, their index, a prefab chosen by widget size,
			// and Size_L when ExLarge or Large.
			if( index == ARCHIVE_GACHALIST_KEY )
			{
				callback = OnArchiveBanner;
				listpartName = "UIPrefabs/WidgetGachaSelect_M";
				prefabData.Add("PushAction", callback);
				prefabData.Add("PushBannerAction", callback);
				prefabData.Add("IsArchive", true);
			}
			else
			{
				callback = OnEventBanner;
				prefabData.Add("PushAction", callback);
				prefabData.Add("PushBannerAction", callback);
				prefabData.Add("GachaIndex", index);
				listpartName = GetListpartName(masterDataManager.Instance.gachaData.GetGachaWidgetSize(index));
				switch( masterDataManager.Instance.gachaData.GetGachaWidgetSize(index) )
				{
					case GachaData.GachaWidgetSize.ExLarge:
					case GachaData.GachaWidgetSize.Large:
						prefabData.Add ( "Size_L", true );
						break;
				}
			}
			// A widget size with no prefab gives an empty name, so the entry is skipped and count
			// is not raised.
			if( string.IsNullOrEmpty(listpartName) == true )
			{
				continue;
			}
			List<Dictionary<string, object>> data = new List<Dictionary<string, object>>();
			data.Add (prefabData);
			if( count > 0 )
			{
				m_scrollViewSystem.AddData( listpartName, data, null, true );
			}
			else
			{
				m_scrollViewSystem.SetData( listpartName, data, null, true );
			}
			count++;
		}

		//表示のためにスクロールバーパネルをアクティブにしている
		//余計な処理になるのでアクティブが必要か調べて該当しなければ
		//0にして表示位置をただす
		if( m_scrollBarPanel.gameObject.activeSelf == false )
		{
			Util.SetLocalX(m_scrollView.transform, 0f);
		}

		UpdateCradView();

		// Swiping stays off while the modal is open; OnFinal turns it back on.
		GestureManager.Instance.CanSwipe = false;
		StartCoroutine( Resetwait() );
	}

	/// <summary>交換用モンスターチケットのアイテムIDを取得する</summary>
	private int GetMonsterTicketId( string productId )
	{
		// 商品IDから商品を取得する
		ShopStarPieceUserData assetShard = masterDataManager.Instance.shopData.GetProduct(m_gachaData.MonsterExchangeTicketProductID);
		// Looks up the product, takes its item asset and returns that item's ID when its item
		// table type is 9; any miss on the way returns -1.
		if( assetShard != null )
		{
			// 商品からタマゴチケットIDを調べる
			AssetData asset = assetShard.GetAssetItemData( AssetData.CATEGORY.ITEM, -1 );
			if( asset != null )
			{	// 商品のチケットかどうか
				ItemTable.ItemData itemData = MasterDataAssets.GetItemData(asset.AssetValue);
				if(itemData.Type == 9 )
				{
					return itemData.ItemId;
				}
			}
		}

		// 見つからなかった
		return -1;
	}

	/// <summary>
	/// 終了.
	/// </summary>
	public override void OnFinal()
	{
		// Undoes the header blur and swipe changes made by Initialize and SetUI before the base
		// teardown.
		if( m_header != null )
		{
			m_header.ToggleBlur( true );
		}

		GestureManager.Instance.CanSwipe = true;
		
		base.OnFinal();
	}

	public void InvalidateCallback()
	{
		// Clears the inherited callback field; OnBack does the same before leaving for the world
		// map.
		m_callback = null;
	}

	/// <summary>
	/// 選択通知
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void OnSelect (int id)
	{
		// Reached directly and from the news popup callback, which clears the lock first so this
		// call can take it.
		if( m_isBtnLock == true )
		{
			return;
		}
		m_isBtnLock = true;

		AddToReturnData ("GachaIndex", id);
		Hide ();
	}

	/// <summary>
	/// 戻る
	/// </summary>
	public override void OnBack ()
	{
		// Ignored while a tap is being handled, while the back button is disabled (anniversary
		// mode) or during a screen transition.
		if( m_isBtnLock )
		{
			return;
		}
		
		if( m_backButton.isEnabled == false )
		{
			return;
		}
		
		if( UIManager.IsInTransition() == true )
		{	// ScreenTransition中は操作できない
			return;
		}

		GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);

		// Dropping the callback before the screen change means no selection is handed back to the
		// opener.
		m_callback = null;
		
		// The world map screen change uses the "FadeTrailer" transition only when a trailer is
		// available.
		if( TrailerManager.IsTrailerAvailable )
		{
			WorldMapStaticInterface.ChangeScreenToCurrentWorld(null, "FadeTrailer");
		}
		else
		{
			WorldMapStaticInterface.ChangeScreenToCurrentWorld(null, null);
		}				
	}

	/// <summary>
	/// The id is a gachaLists key. A gacha whose event has an informationId with a news item still
	/// marked new first shows that news in PopupNewsInfo; any other case returns the id and hides
	/// at once.
	/// </summary>
	public void OnEventBanner( int id )
	{
		if( m_isBtnLock == true )
		{
			return;
		}
		m_isBtnLock = true;

		int informationID = 0;
		if( masterDataManager.Instance.gachaData.gachaEventData.ContainsKey(id) == true )
		{
			informationID = masterDataManager.Instance.gachaData.gachaEventData[id].informationId;
		}

		if( informationID == 0 )
		{
			AddToReturnData("GachaIndex", id);
			Hide();
			return;
		}

		bool informationExists = false;

		// Searches the news list for the event's informationId; for example a match at i = 3 that
		// is still new opens the popup with index 3.
		for	( int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++ )
		{
			if( masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == informationID )
			{
				if( masterDataManager.Instance.userEtcData.informationListItems[i].IsNew == false )
				{
					// Already-read news leaves informationExists false, so the selection below
					// returns directly.
					break;
				}

				Dictionary<string, object> dialog_data = new Dictionary<string, object>();
				dialog_data.Add( "index", i );
				dialog_data.Add( "GachaIndex", id );
				// The popup callback clears the lock, so the user can tap again if the popup
				// returns no GachaIndex.
				UIManager.ShowModal( "PopupNewsInfo", dialog_data, (cb) => {
					m_isBtnLock = false;
					if( cb.ContainsKey ("GachaIndex") == true )
					{
						OnSelect((int)cb ["GachaIndex"]);
					}
				}
				                     , false );

				informationExists = true;
				break;
			}
		}

		if( informationExists == false )
		{
			AddToReturnData("GachaIndex", id);
			Hide();
			return;
		}
	}
	public void OnArchiveBanner( int id )
	{
		// ダンジョンアーカイブリンクボタン表示
		Dictionary<string, object> data = new Dictionary<string, object>();
		// Shows the archive selection modal with a reference to this modal and no callback; this
		// path does not take the button lock.
		data.Add( "ModalGachaSelection", this );
		UIManager.ShowModal( "ModalGachaArchiveSelection", data, null, false );
	}

	private IEnumerator Resetwait ()
	{
		SetPanelDepthByParent(m_scrollBarPanel, 2);

		// When opened with "FromArchive" in its data, the archive selection modal is shown again
		// right away.
		if( m_data.ContainsKey("FromArchive") == true )
		{
			OnArchiveBanner(0);
		}

		// Waiting two frames and then for the open animation to finish lets the widgets settle
		// before the layout is redone.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		while( IsAnimationPlaying() )
		{
			yield return new WaitForEndOfFrame();
		}

		// Deactivating then reactivating the panel object runs its children's disable and enable
		// handlers before the table is repositioned.
		m_panelPosition.gameObject.SetActive (false);
		m_panelPosition.gameObject.SetActive (true);

		//ScrollViewSystemにはScrollViewSystemのTableがあるので方法が変わった
		if( m_scrollViewSystem.Table != null )
		{
			m_scrollViewSystem.Table.repositionNow = true;
			m_scrollViewSystem.Table.Reposition();
		}
		m_scrollView.ResetPosition ();
	}
	
	/// <summary>
	/// Listpart名の取得
	/// </summary>
	/// <returns></returns>
	/// <param name="gachaViewType">Gacha view type.</param>
	string GetListpartName(GachaData.GachaWidgetSize gachaViewType)
	{
		// Sizes outside these four cases return an empty name, which SetUI treats as "skip this
		// entry".
		string t_listpartName = string.Empty;
		switch ( gachaViewType ) {
		case GachaData.GachaWidgetSize.ExLarge:
			t_listpartName = "UIPrefabs/WidgetGachaSelect_XL";
			break;
			
		case GachaData.GachaWidgetSize.Large:
			t_listpartName = "UIPrefabs/WidgetGachaSelect_L";
			break;
			
		case GachaData.GachaWidgetSize.Middle:
			t_listpartName = "UIPrefabs/WidgetGachaSelect_M";
			break;
			
		case GachaData.GachaWidgetSize.Small:
			t_listpartName = "UIPrefabs/WidgetGachaSelect_S";
			break;
			
		}
		return t_listpartName;
	}

	void UpdateCradView()
	{
		// Starts from every card object and both SoldOut markers hidden, then shows, for each of
		// gold and silver, a sold-out, held or not-held panel.
		m_isGoldSoldOut = false;
		m_isSilverSoldOut = false;
		bool NotGold = false;
		bool NotSilver = false;

		for (int i = 0; i < m_cardList.Length; i++)
		{
			UIUtil.SetActive(m_cardList[i], false);
		}
		GameObject goldSoldOut = m_cardList[(int)CARD_VIEW.NOT_HAVE_GOLD].transform.FindChild("SoldOut").gameObject;
		UIUtil.SetActive(goldSoldOut, false);
		GameObject silverSoldOut = m_cardList[(int)CARD_VIEW.NOT_HAVE_SILVER].transform.FindChild("SoldOut").gameObject;
		UIUtil.SetActive(silverSoldOut, false);

		UserBonusItem card = masterDataManager.Instance.userEtcData.GetBonusItem(UserBonusItem.BONUS_ITEM.GOLD_CARD);
		// A missing card, or one available but not in store, shows a sold-out panel if sold out;
		// otherwise nothing is shown yet and NotGold is set for the title check below.
		if (card == null || (card != null && card.IsAvailable && !card.IsInStore))
		{
			if (card != null && card.isSoldOut)
			{
				UIUtil.SetActive(m_cardList[(int)CARD_VIEW.NOT_HAVE_GOLD], true);
				UIUtil.SetActive(goldSoldOut, true);
				m_isGoldSoldOut = true;
			}
			else
			{
				NotGold = true;
			}
		}
		else if (card != null && card.IsAlive)
		{
			UIUtil.SetActive(m_cardList[(int)CARD_VIEW.HAVE_GOLD], true);

			// 24h以内ならリアルタイム更新開始
			int time = card.RemainingSec / 3600;
			if (time < 24)
			{// リアルタイム時間表示
				m_isTimerGold = true;
				m_goldCard = card;
				// The gold label layout switches with the timer mode; the silver panel has no such
				// switch.
				TextLeft(true);
			}
			else
			{// 24h以上なら表示だけ
				string strDays = UIManager.LocalizeKey("LIMITATION_DAYS", string.Empty);
				UIUtil.SetText(m_goldDays, string.Format(strDays, card.TimeSpan.Days.ToString()));
				TextLeft(false);
			}
		}
		else
		{
			UIUtil.SetActive(m_cardList[(int)CARD_VIEW.NOT_HAVE_GOLD], true);
		}

		card = masterDataManager.Instance.userEtcData.GetBonusItem(UserBonusItem.BONUS_ITEM.SILVER_CARD);
		if (card == null || (card != null && card.IsAvailable && !card.IsInStore))
		{
			if (card != null && card.isSoldOut)
			{
				UIUtil.SetActive(m_cardList[(int)CARD_VIEW.NOT_HAVE_SILVER], true);
				UIUtil.SetActive(silverSoldOut, true);
				m_isSilverSoldOut = true;
			}
			else
			{
				NotSilver = true;
			}
		}
		else if (card != null && card.IsAlive)
		{
			UIUtil.SetActive(m_cardList[(int)CARD_VIEW.HAVE_SILVER], true);
			// 24h以内ならリアルタイム更新開始
			int time = card.RemainingSec / 3600;
			if (time < 24)
			{// リアルタイム時間表示
				m_isTimerSilver = true;
				m_silverCard = card;
			}
			else
			{// 24h以上なら表示だけ
				string strDays = UIManager.LocalizeKey("LIMITATION_DAYS", string.Empty);
				UIUtil.SetText(m_silverDays, string.Format(strDays, card.TimeSpan.Days.ToString()));
			}
		}
		else
		{
			UIUtil.SetActive(m_cardList[(int)CARD_VIEW.NOT_HAVE_SILVER], true);
		}
		// When both cards are sold out, or both fell into the not-shown case, one title panel
		// replaces the two not-held panels.
		if ((m_isGoldSoldOut && m_isSilverSoldOut) || (NotGold && NotSilver))
		{
			UIUtil.SetActive(m_cardList[(int)CARD_VIEW.TITLE_CRYSTAL], true);
			UIUtil.SetActive(m_cardList[(int)CARD_VIEW.NOT_HAVE_GOLD], false);
			UIUtil.SetActive(m_cardList[(int)CARD_VIEW.NOT_HAVE_SILVER], false);
		}
	}

	/// <summary>
	/// Values 1 and 3 open the shop for the gold or silver card, and 2 and 4 show that card's hint
	/// popup.
	/// </summary>
	public void OnTapSmallBtn(int value)
	{
		UserEtcData _userData = masterDataManager.Instance.userEtcData;

		switch (value) {
		case 1:
			if (m_isGoldSoldOut)
			{
				return;
			}
			else
			{
				UserBonusItem item = _userData.GetBonusItem(UserBonusItem.BONUS_ITEM.GOLD_CARD);
				// Remembers the expiry before opening the shop; if the card's ExpireTime differs
				// after the second shop callback, the panels are refreshed and "reload" is set in
				// the return data.
				int expireTime = 0;
				if (item != null)
				{
					expireTime = item.ExpireTime;
				}
				GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3 );
				ShopManager.OpenShop(item.ProductId, delegate()
				{

				},delegate()
				{
					item = _userData.GetBonusItem(UserBonusItem.BONUS_ITEM.GOLD_CARD);
					if (item != null && expireTime != item.ExpireTime)
					{
						UpdateCradView();
						AddToReturnData("reload", true);
					}
				},delegate()
				{

				}, false, false, ShopManager.FromWhrere.NONE, -1);
			}
			break;
		case 2:
			//ヒント
			Dictionary<string, object> data = new Dictionary<string, object>();
			// The hint popup gets the card object as found, which can be null when the user has no
			// such card.
			data.Add("item", _userData.GetBonusItem(UserBonusItem.BONUS_ITEM.GOLD_CARD));
			UIManager.ShowModal("PopupSummonCardHint", data, null, false);
			break;
		case 3:
			if (m_isSilverSoldOut)
			{
				return;
			}
			else
			{
				UserBonusItem item = _userData.GetBonusItem(UserBonusItem.BONUS_ITEM.SILVER_CARD);
				int expireTime = 0;
				if (item != null)
				{
					expireTime = item.ExpireTime;
				}
				GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3 );
				ShopManager.OpenShop(item.ProductId, delegate()
				{

				},delegate()
				{
					item = _userData.GetBonusItem(UserBonusItem.BONUS_ITEM.SILVER_CARD);
					if (item != null && expireTime != item.ExpireTime)
					{
						UpdateCradView();
						AddToReturnData("reload", true);
					}
				},delegate()
				{

				}, false, false, ShopManager.FromWhrere.NONE, -1);
			}
			break;
		case 4:
			Dictionary<string, object> data1 = new Dictionary<string, object>();
			data1.Add("item", _userData.GetBonusItem(UserBonusItem.BONUS_ITEM.SILVER_CARD));
			UIManager.ShowModal("PopupSummonCardHint", data1, null, false);
			break;
		default:
			break;
		}
	}
	void Update()
	{
		// Each frame the label is rewritten only when the formatted time changes; at zero the
		// panels are rebuilt and the flag cleared afterwards, so the countdown stops even if that
		// rebuild set it again.
		if (m_isTimerGold && m_goldCard != null)
		{
			if (m_goldCard.RemainingSec > 0)
			{// 時間更新
				string time = UIUtil.GetTimeStringDigital(m_goldCard.RemainingSec);
				if (time != m_goldDays.text)
				{
					UIUtil.SetText(m_goldDays, time);
				}
			}
			else
			{// 時間がゼロになったらカード情報を更新
				UpdateCradView();
				m_isTimerGold = false;
			}
		}
		if (m_isTimerSilver && m_silverCard != null)
		{
			if (m_silverCard.RemainingSec > 0)
			{// 時間更新
				string time = UIUtil.GetTimeStringDigital(m_silverCard.RemainingSec);
				if (time != m_silverDays.text)
				{
					UIUtil.SetText(m_silverDays, time);
				}
			}
			else
			{// 時間がゼロになったらカード情報を更新
				UpdateCradView();
				m_isTimerSilver = false;
			}
		}
	}
	private void TextLeft(bool flg)
	{
		// 残り時間表記：左
		UIUtil.SetActive(m_goldtext[0], flg);
		// 残り時間表記：下
		UIUtil.SetActive(m_goldtext[1], !flg);
	}

	//====================================================

	//アーチファクトガチャボタンを設置
	[Header("### For Artifact")]
	[SerializeField]
	private GameObject						m_artifactWrap;
	[SerializeField]
	private GameObject						m_artifactButton;
	[SerializeField]
	private GameObject						m_artifactDeactiveButton;
	[SerializeField]
	private GameObject						m_artifactNewIcon;
	[SerializeField]
	private GameObject						m_artifactFreeRibon;


	private void SetupArtifactButton()
	{
		// Both buttons and the free ribbon start hidden; GACHABLE results other than the two
		// handled below leave both buttons hidden.
		if(m_artifactButton == null )
		{
			return;
		}
		if(m_artifactDeactiveButton == null )
		{
			return;
		}

		UIUtil.SetActive(m_artifactButton, false);
		UIUtil.SetActive(m_artifactDeactiveButton, false);
		UIUtil.SetActive(m_artifactFreeRibon, false);


		ArtifactManager.GACHABLE gachable = Singleton<ArtifactManager>.Instance.CheckGachable();


		if(gachable == ArtifactManager.GACHABLE.DENY_FORCE)
		{
			// In this case the inactive button's text is changed but both buttons stay hidden.
			UILabel labelText2 = m_artifactDeactiveButton.transform.FindChild("Text2").gameObject.GetComponent<UILabel>();
			if(labelText2 != null){
				labelText2.text = UIManager.LocalizeKey("ARTIFACT_GACHA_NOT_USE", null);
			}

		}else if(gachable == ArtifactManager.GACHABLE.DENY_SHORTAGE_RANK)
		{
			UIUtil.SetActive(m_artifactButton, true);
			UIUtil.SetActive(m_artifactDeactiveButton, true);
			// Not enough rank shows the main button greyed, with the inactive button over it.
			UIUtil.SetGray(m_artifactButton, true);
			UIUtil.UITexture_SetTexture(m_artifactButton, AssetManager.GetArtifactGachaTexture(Singleton<ArtifactManager>.Instance.RecBannerName) );
		}
		else if(gachable == ArtifactManager.GACHABLE.ALLOW )
		{
			UIUtil.SetActive(m_artifactButton, true);
			UIUtil.SetActive(m_artifactDeactiveButton, false);
			// The new icon shows while the preference "ARTIFACT_GACHA_DISP" reads 0.
			UIUtil.SetActive(m_artifactNewIcon, ElestPrefs.GetInt("ARTIFACT_GACHA_DISP") == 0 );
			UIUtil.SetActive(m_artifactFreeRibon, Singleton<ArtifactManager>.Instance.FreeAvailable);
			UIUtil.UITexture_SetTexture(m_artifactButton, AssetManager.GetArtifactGachaTexture(Singleton<ArtifactManager>.Instance.RecBannerName) );
		}

		// With chat off, the artifact wrap's top anchor moves to m_NoChatTopPos and the anchors
		// are recalculated.
		if (Singleton<ChatManager>.Instance.ChatStatus == ChatManager.CHAT_STATUS.NONE || Singleton<ChatManager>.Instance.ChatStatus == ChatManager.CHAT_STATUS.GAME_OFF)
		{
			m_artifactWrap.GetComponent<UIWidget>().topAnchor.absolute = m_NoChatTopPos;
			m_artifactWrap.GetComponent<UIWidget>().ResetAnchors();
		}
	}

	public void OnTapArtifactButton()
	{
		if( m_isBtnLock == true )
		{
			return;
		}
		if(UIManager.IsInTransition()){	// ScreenTransition中は操作できない
			return;
		}

		// Locks out further taps before leaving for the artifact gacha screen; the lock is not
		// released here.
		m_isBtnLock = true;
		UIManager.ChangeScreen( "ScreenArtifactGachaTop", null, null, false);
	}
}

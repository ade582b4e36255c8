/*
 * Shows an exchange shop popup that lists rewards which can be traded for an owned currency or
 * item. Initialize reads the options, shows a spinner and sets up the banner and tabs. Update then
 * waits for the opening animation to end before calling FetchExchangeData once. The EXCHANGE_TOP
 * response is handled by FetchSuccess, which reads masterDataManager's exchange data and picks the
 * matching exchange. It fills paramList for the current tab group and rebuilds up to six pooled
 * rows that UIWrapContent recycles through UpdateTradePart. Tab clicks rerun FetchSuccess on the
 * cached data without a new request. IsWaiting and the tutorial flag both block Hide.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupTrade : UIWindow
{
	public enum FromWhere 
	{
		FROM_ARENA = 0,			// アリーナから
		FROM_ITEM_GET = 1,		// アイテム取得から
		OTHER = 2,				// その他の場所から
	};

	/// <summary>
	/// IsOpen, IsAnimation and IsWaiting form the opening sequence: animation played, then opened,
	/// then a request in flight.
	/// </summary>
	private bool IsOpen = false;
	private bool IsAnimation = false;
	private bool IsWaiting = false;
	/// <summary>
	/// Set by the first InitTradeLayout call and never cleared, so the layout runs only once per
	/// instance, even when Initialize is called again.
	/// </summary>
	private bool layoutFinished = false;

	private int UseItemId;
	private string windowTitle;
	private int m_informationId;
	private int m_exchangeType = 0;
	private int m_exchangeId = 0;
	private int m_usingGroupId = 1;
	/// <summary>
	/// When true, the next FetchSuccess puts the list at the top instead of restoring the old
	/// scroll position; FetchSuccess clears it.
	/// </summary>
	private bool m_resetListToTop = false;
	private ExchangeListData m_exchangeData = null;

	[SerializeField] private UILabel itemName;
	[SerializeField] private UILabel priceNum;
	[SerializeField] private UILabel termLabel;
	[SerializeField] private UILabel m_UnitLabel;
	[SerializeField] private UIPanel m_scrollbarPanel;
	[SerializeField] private GameObject m_exchangeNoItem;
	[SerializeField] private GameObject m_listPartPrefab;
	[SerializeField] private UIWrapContent m_wrapContent;
	[SerializeField] private UIScrollView m_scrollView;
	[SerializeField] private BoxCollider m_SlidBarCollider;

	[Header("Window layout")]
	[SerializeField] private UILabel m_labelTitleText;
	[SerializeField] private UITexture m_titleImage;
	[SerializeField] private UITexture textureExchangeItem;
	[SerializeField] private UISprite spriteHintButton;
    [SerializeField] private GameObject m_tabObject;
    [SerializeField] private GameObject m_tabLeftBtn;
    [SerializeField] private GameObject m_tabRightBtn;
    [SerializeField] private UILabel m_tabLeftLbl;
    [SerializeField] private UILabel m_tabRightLbl;
    [SerializeField] private GameObject m_CloseButton;
	private FromWhere m_FromWhere;
	private List<Dictionary<string,object>> paramList = new List<Dictionary<string, object>>();

	private bool m_isAutoScrollFinish = false;
	/// <summary>
	/// Row index in paramList to auto-scroll to, found by matching m_AutoScrollAssetValue; -1 means
	/// none.
	/// </summary>
	private int m_AutoScrollIndex = -1;
	private int m_AutoScrollAssetValue = -1;

    private bool m_isTutorial = false;
    private int m_TutorialMonsterID = 642;

    /// <summary>
    /// Row index of the reward whose assetValue equals m_TutorialMonsterID, used as the tutorial
    /// scroll target.
    /// </summary>
    private int m_TutorialMonsterIndex = 0;

	public FromWhere GetFromWhere { get { return m_FromWhere; } }

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);

		UIManager.ShowOverlay("Spinner");

		IsOpen = false;
		IsAnimation = false;
		m_isTutorial = UIUtil.GetData<bool>(data, "isTuto", false);

		spriteHintButton.gameObject.SetActive(false);
		m_exchangeType = UIUtil.GetData<int>(data, "Type", 1);
		m_exchangeId = UIUtil.GetData<int>(data, "ExchangeId", 0);
		m_FromWhere = UIUtil.GetData<FromWhere>(data, "fromWhere", FromWhere.OTHER);
		m_AutoScrollAssetValue = UIUtil.GetData<int>(data, "autoAssetVal", -1);
		m_isAutoScrollFinish = false;
		// Tutorial mode stays on only when it was requested and the exchange is type 1, opened
		// from the arena.
		m_isTutorial &=  (m_exchangeType == 1) && (m_FromWhere == FromWhere.FROM_ARENA);

		// 交換画面のタイトル
		m_labelTitleText.gameObject.SetActive( false );

		// 交換画面のバナー画像を表示
		m_titleImage.gameObject.SetActive( false );
		m_titleImage.gameObject.SetActive( true );
		// "D3" pads the type to three digits; for example, type 1 requests "ExchangeBanner_001".
		AssetManager.SetGeneralTexture("ExchangeBanner_"+m_exchangeType.ToString("D3"), m_titleImage);

		SetupTabs();

		InitScrollViewSystem();

		m_exchangeNoItem.SetActive(false);

		termLabel.gameObject.SetActive(false);

        if (m_isTutorial)       // 初心者
        {
            // The master data constant overrides the default tutorial monster id; the default is
            // used again when the constant is absent.
            ConstantNumberTable.ConstantNumberData cond = MasterDataAssets.GetConstantNumber("ARENA_TUTORIAL_EXCHANGE_MONSTER");
            if (cond != null)
            {
                m_TutorialMonsterID = cond.Value;
            }
            else
            {
                m_TutorialMonsterID = 642;
            }

            SetUpForTutorial();
            m_SlidBarCollider.enabled = false;
            // During the tutorial, the slide bar collider and the close button are turned off, and
            // Hide also refuses to close.
            UIUtil.SetActive(m_CloseButton, false);
        }
	}

    void SetupTabs()
	{
        switch ((ExchangeData.EXCHANGE_TYPE)m_exchangeType)
		{
        case ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_ARENA:
            // The button for the tab already shown is hidden, so only the other tab can be
            // clicked. Group 1 shows just the right button, and any other group shows just the
            // left one.
            if (m_usingGroupId == 1)
            {
                m_tabObject.SetActive(true);
                m_tabLeftBtn.SetActive(false);
                m_tabRightBtn.SetActive(true);
                UIUtil.LocalizeLabel(m_tabLeftLbl, "ARENA_SHOP_MONSTERS", true);
                UIUtil.LocalizeLabel(m_tabRightLbl, "ARENA_SHOP_ITEMS", true);
            }
            else
            {
                m_tabObject.SetActive(true);
                m_tabLeftBtn.SetActive(true);
                m_tabRightBtn.SetActive(false);
                UIUtil.LocalizeLabel(m_tabLeftLbl, "ARENA_SHOP_MONSTERS", true);
                UIUtil.LocalizeLabel(m_tabRightLbl, "ARENA_SHOP_ITEMS", true);
            }
                break;

			default:
				m_tabObject.SetActive(false);
				break;
		}
	}

    private void SetUpForTutorial()
    {
        m_tabObject.SetActive(true);
        m_tabLeftBtn.SetActive(false);
        // The left tab is hidden and the right tab button goes through SetDisableButtonWithLabel,
        // so the tutorial cannot leave the first group.
        UIUtil.SetDisableButtonWithLabel(m_tabRightBtn, true, true, 0.6f);
    }

    public void FinishExchangeTutorial()
    {
        // The flag is cleared before Hide because Hide returns early while m_isTutorial is true.
        m_isTutorial = false;
        AdditionalTutorialManager.Instance.SaveAndRequestTutorialStep(AdditionalTutorialManager.TUTORIAL_STEP.ArenaExchange);

        Hide();
    }

    public void OnClick_SwitchTab(int i)
	{
		m_usingGroupId = i;
		m_resetListToTop = true;
		// FetchSuccess is called directly on the exchange data already cached in
		// masterDataManager, so switching tabs sends no new request. The list is rebuilt from the
		// new group and reset to the top.
		FetchSuccess();
		SetupTabs();
	}

	void InitTradeLayout()
	{
		layoutFinished = true;
		// UseItemId is filled in FetchSuccess before this runs. The exchange item texture is set
		// only when that id has item master data.
		ItemTable.ItemData itemData = MasterDataAssets.GetItemData (UseItemId);

		m_labelTitleText.text = windowTitle;
		if (itemData != null) {
			UserItemData.SetItemTexture(UseItemId,textureExchangeItem);
		}

		if (m_informationId > 0) {
			spriteHintButton.gameObject.SetActive(true);
		} else {
			spriteHintButton.gameObject.SetActive(false);
		}

		switch ((ExchangeData.EXCHANGE_TYPE)m_exchangeType)
		{
			case ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_ARENA:
				InitTradeLayoutArena();
				break;

			case ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_GENRAL:
				InitTradeLayoutGeneral();
				break;

			case ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_EXCHANGE_CHARACTER:
				InitTradeLayoutExchangeCharacter();
				break;

			case ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_LOGIN_COIN:
				InitTradeLayoutLoginCoin();
				break;
		}
	}

	void InitTradeLayoutArena()
	{
	}

	void InitTradeLayoutGeneral()
	{
	}

	void InitTradeLayoutExchangeCharacter()
	{
		// Only the character exchange type shows a term label; the arena, general and login coin
		// layouts leave it hidden.
		if (m_exchangeData.IsShowTermDate())
		{
			termLabel.gameObject.SetActive(true);
			termLabel.text = m_exchangeData.GetTermString();
		}
	}

	void InitTradeLayoutLoginCoin()
	{
	}

	public bool IsWaitingAPI()
	{
		return IsWaiting;
	}

	public void OnClick_HowTo()
	{
		if (m_informationId > 0)
		{
			// The hint opens the news entry whose InformationId matches, passing its array index
			// to PopupNewsInfo. If nothing matches, nothing opens.
			for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++)
			{
				if (masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == m_informationId)
				{
					Dictionary<string, object> args = new Dictionary<string, object>();
					args.Add("index", i);
					UIManager.ShowModal ("PopupNewsInfo", args);
					break;
				}
			}
		}
	}

	void InitScrollViewSystem()
	{
        if (m_scrollView != null)
        {
            SetPanelDepthByParent(m_scrollView.panel, 1);
        }

        if (m_scrollbarPanel != null)
        {
            // The scrollbar panel gets a larger offset than the list panel, so its depth is set
            // above the list's.
            SetPanelDepthByParent(m_scrollbarPanel, 2);
        }
	}

	public void UpdateData()
	{
		UIManager.CloseOverlay("Spinner");
		FetchExchangeData();
		// Marks the return data so whoever receives the callback knows an exchange happened.
		AddToReturnData("exchanged", true);

		// 交換キャラゲットダイアログから交換を行った場合はいったんスクリーンを再描画する
		if( UIManager.CurrentScreen( ) != null
		&&  UIManager.CurrentScreen( ).GetType( ) == typeof( ScreenArena ) )
		{
			// アリーナのコイン表示を更新
			var screen = UIManager.CurrentScreen() as ScreenArena;
			screen.UpdateCoinLabel();
		}
	}

	public void UpdateDataAndInitialize(Dictionary<string, object> _param)
	{
		// Arenaから呼ぶ場合、そのままInit呼んでいます
		Initialize(_param, this.m_callback);
		AddToReturnData("exchanged", true);
		IsAnimation = true;
		// 交換キャラゲットダイアログから交換を行った場合はいったんスクリーンを再描画する
		if( UIManager.CurrentScreen( ) != null
		&&  UIManager.CurrentScreen( ).GetType( ) == typeof( ScreenArena ) )
		{
			// アリーナのコイン表示を更新
			var screen = UIManager.CurrentScreen() as ScreenArena;
			screen.UpdateCoinLabel();
		}
	}

	IEnumerator HideAfterWait()
	{
		yield return new WaitForEndOfFrame();
		Hide();
	}

	public override void Hide()
	{
		// While a request is in flight the popup stays open, so FetchSuccess or FetchFail always
		// has a live window to update.
		if (IsWaiting)
		{
			return;
		}

        // チュートリアル中は閉じられない
        if (m_isTutorial)
        {
            return;
        }

		UIManager.CloseOverlay ("Spinner");
		base.Hide();
	}

	void Update()
	{
		// IsAnimation latches true while the opening animation plays.
		if (animation.isPlaying)
		{
			// アニメーション中
			IsAnimation = animation.isPlaying;
		}
		// Once the animation has stopped and the window has not been marked open, it is marked
		// open and the single fetch starts. If no animation ever plays and UpdateDataAndInitialize
		// is not called, the fetch never starts from here.
		if (animation.isPlaying == false && IsOpen == false && IsAnimation == true)
		{
			//開く時のアニメーション終了
			IsOpen = true;
			IsAnimation = false;
			FetchExchangeData();
		}
	}

	//交換所一覧取得通信
	private void FetchExchangeData()
	{
		// The guard drops repeated calls until FetchSuccess or FetchFail clears IsWaiting.
		if (IsWaiting)
		{
			return;
		}
		IsWaiting = true;

		APIAccessParameter param = new APIAccessParameter ();

		Dictionary<string, object> paramDic = new Dictionary<string,object>();
		paramDic.Add("exchangeType", m_exchangeType);
		// exchangeId is sent only when positive; zero asks for the whole exchange type.
		if (m_exchangeId > 0)
		{
			paramDic.Add("exchangeId", m_exchangeId);
		} 
		param.m_parameterDictionary = paramDic;
		
		// 交換所一覧の取得
		APIAgent.Instance.Access (APIAccessId.ID.EXCHANGE_TOP, this, "FetchSuccess", "FetchFail", param, false);
	}

	void FetchSuccess()
	{
		IsWaiting = false;

		// リストのスクロール位置を記憶、localPositionに戻す
		Vector3 mokuroku_scroll_position = m_scrollView.transform.localPosition;
		if (m_resetListToTop)
		{
			mokuroku_scroll_position = Vector3.zero;
		}

		m_scrollView.DisableSpring ();
		m_scrollView.currentMomentum = Vector3.zero;
		m_resetListToTop = false;
		m_scrollView.MoveToPosition( Vector3.zero );
		m_scrollView.DisableSpring ();

		ExchangeData exchange_data = masterDataManager.Instance.exchangeData;
		m_exchangeData = null;

		// データベースから対応するExchangeのリストを取りだす
		if (exchange_data.exchangeList.ContainsKey(m_exchangeType))
		{
			List<ExchangeListData> ExchangeList = exchange_data.exchangeList[m_exchangeType];
			// 対象となるExchangeを引っ張り出す
			foreach (ExchangeListData data in ExchangeList)
			{
				// IDが一致するか、なのだが、渡していないと、ExchangeIdが0になっていた
				if (m_exchangeId != 0 && m_exchangeId != data.assetExchangeId)
				{
					continue;
				}
				m_exchangeData = data;
				break;
			}
			if (m_exchangeData == null) {
				// リストが見つからなかった場合
				priceNum.text = "0";
				this.Hide();
				return;
			}

			m_informationId = m_exchangeData.informationId;
			windowTitle = m_exchangeData.name;
			// Rewards come only from the current tab group, 1 by default.
			List<ExchangeRewardData> ExchangeRewardList = m_exchangeData.GetGroupRewardList(m_usingGroupId);
			if (m_scrollView != null)
			{
				this.paramList.Clear();
				string item_num = UIManager.LocalizeKey("TRADE_LIST_ITEM_NUM");
				string trade_limit = UIManager.LocalizeKey("PVP_TRADE_LIST_LIMIT");
				foreach (ExchangeRewardData reward in ExchangeRewardList)
				{
					Dictionary<string,object> param = new Dictionary<string, object>();
					param.Add ("ExchangeRewardData", reward);
					param.Add ("Type", m_exchangeType);
					// Each reward's needAssetGroup is read at index 0, so it must hold at least
					// one entry.
					param.Add ("NeedAssetGroup", reward.needAssetGroup[0]);
					param.Add ("TextItemNum", item_num);
					param.Add ("TextTradeLimit", trade_limit);
                    
                    if (m_isTutorial)       // 初心者
                    {
                        param.Add("tutorialMonsterID", m_TutorialMonsterID);

                        if (reward.assetValue == m_TutorialMonsterID)
                        {
                            // paramList.Count before the Add equals the index the new entry will
                            // get.
                            m_TutorialMonsterIndex = paramList.Count;
                        }
                    }

					if (m_AutoScrollAssetValue > 0 && reward.assetValue == m_AutoScrollAssetValue) {
						m_AutoScrollIndex = paramList.Count;
					}
					this.paramList.Add(param);
				}
				// List削除
				for(int i = m_wrapContent.transform.childCount - 1; i >= 0;--i) 
				{
					Transform child = m_wrapContent.transform.GetChild(i);
					// Unparenting first matters because Destroy takes effect later in the frame;
					// without it, the old rows would still count as children when the new rows are
					// added.
					child.parent = null;
					Destroy(child.gameObject);
				}

                // At most six row objects are created, however long the list is; UIWrapContent
                // reuses them as the list scrolls.
                int MaxDisplayNum = 6;
				// List生成
				for(int i=0; (i < ExchangeRewardList.Count) && (i < MaxDisplayNum); ++i) 
				{
					GameObject obj = Instantiate(m_listPartPrefab);
					UIUtil.SetParent(obj.transform, m_wrapContent.transform);
					// Rows are stacked downward one itemSize apart; with an itemSize of 100, row 2
					// sits at y = -200.
					float offset = m_wrapContent.itemSize * -i;
					obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, offset, 0.0f);
					UpdateTradePart(obj, i, i);
					ListPartTrade listPartTrade = obj.GetComponent<ListPartTrade>();
					listPartTrade.SetParentTradeWindow(this);
				}

				m_wrapContent.ResetFirstTime();
				m_wrapContent.onInitializeItem = UpdateTradePart;
                // The wrap content counts real indexes downward from 0 to minIndex. With 10
                // rewards, minIndex is -9, and UpdateTradePart turns realIndex -9 into
                // paramList[9].
                m_wrapContent.minIndex = -(ExchangeRewardList.Count - 1);
                m_wrapContent.InitialSetup();

				if (ExchangeRewardList.Count > 0)
				{
					// 必要アイテムの種類を取得===ここでは1つ目のみ対象
					if (ExchangeRewardList[0].needAssetGroup != null
					&& ExchangeRewardList[0].needAssetGroup[0].AssetCategoryId == AssetData.CATEGORY.ITEM) {
						// The unit label and the item texture use only the first reward's first
						// needed asset, and only when it is an item.
						UseItemId = ExchangeRewardList[0].needAssetGroup[0].AssetValue;
						m_UnitLabel.text = UserItemData.GetUnitNameByItemID(UseItemId);
					}
				}

				// 所持している交換アイテム
				foreach (AssetData assetData in m_exchangeData.userItemCnt) {
					itemName.text = assetData.AssetName;
					priceNum.text = assetData.AssetNum.ToString("n0");

					// アリーナ画面ならアリーナコインの所持数を更新
					if( UIManager.CurrentScreen() != null
					&&  UIManager.CurrentScreen( ).GetType( ) == typeof( ScreenArena ) )
					{
						// When the arena screen is current, its cached coin count is updated from
						// the exchange response.
						PvPSystem.Instance.PvPPlayerData.ArenaCoin = assetData.AssetNum;
					}
				}
			}
			// リストが0個ならその旨を表示する
			if (ExchangeRewardList.Count == 0) {
				m_exchangeNoItem.SetActive(true);
			} else {
				m_exchangeNoItem.SetActive(false);
			}
		} else {
			// リストがない場合の処理
			priceNum.text = "0";
			this.Hide();
			return;
		}
		// The layout step waits until here because it needs windowTitle, m_informationId and
		// UseItemId from the exchange just read.
		if (layoutFinished == false) {
			InitTradeLayout ();
		}

		m_scrollView.MoveToPosition( mokuroku_scroll_position );
		m_scrollView.currentMomentum = Vector3.zero;
		m_scrollView.DisableSpring();

        m_wrapContent.WrapContent(true, true);

		UIManager.CloseOverlay ("Spinner");

        if (m_isTutorial)       // 初心者
        {
            StartTutorial();
        }
        else if (m_AutoScrollIndex >= 0 && m_AutoScrollAssetValue > 0 && !m_isAutoScrollFinish)
        {
            // ラストの方で表示されないときがあるので、位置を修正
            int num = paramList.Count - m_AutoScrollIndex;
            if (num < 3)
            {
                m_AutoScrollIndex -= 3 - num;
            }

            // Moving the view up by itemSize times the index brings that row to the top of the
            // list.
            Vector3 pos = new Vector3(m_scrollView.transform.localPosition.x, m_scrollView.transform.localPosition.y + (m_wrapContent.itemSize * m_AutoScrollIndex), m_scrollView.transform.localPosition.z);
            StartAutoScroll(pos, "FinishAutoScroll");
        }
    }

    private void StartTutorial()
    {
        // Disabling the UIScrollView component before the tween keeps it out of the tutorial's
        // automatic scroll.
        m_scrollView.enabled = false;
        Vector3 pos = new Vector3(m_scrollView.transform.localPosition.x, m_scrollView.transform.localPosition.y + (m_wrapContent.itemSize * m_TutorialMonsterIndex), m_scrollView.transform.localPosition.z);
        StartAutoScroll(pos, "_FinishMoving");
    }

    private void _FinishMoving()
    {
    }

	private void StartAutoScroll(Vector3 _toPosition, string _completeFuncName)
	{
		// 自動スクロール開始
		GameObject scrollView=transform.FindChild("Wrap/ScrollViewSystem/Drag/ScrollView").gameObject;
		UIScrollView view = scrollView.transform.GetComponent<UIScrollView>();
		// ClippingForceUpdate stays on only for the length of the tween and is turned back off in
		// the completion callback.
		view.ClippingForceUpdate = true;
        // iTween interpolates the scroll view's local position over one second with easeOutCubic,
        // calling MoveToPosition on the scroll view object each step.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", m_scrollView.transform.localPosition, "to", _toPosition, "time", 1.0f, "easetype", iTween.EaseType.easeOutCubic, "onupdate", "MoveToPosition", "onupdatetarget", m_scrollView.gameObject, "oncomplete", new Action<float>((value) => {

            view.ClippingForceUpdate = false;
            // Setting this flag keeps later FetchSuccess calls, such as tab switches, from
            // auto-scrolling again; Initialize clears it.
            m_isAutoScrollFinish = true;
            // Rewrapping after the move assigns the correct rewards to the rows now in view.
            m_wrapContent.WrapContent(true, true);

        }), "oncompletetarget", this.gameObject));
	}

	private void FinishAutoScroll()
	{
		m_isAutoScrollFinish = true;
	}

    public void UpdateTradePart(GameObject gobj, int index, int realIndex)
    {
        // Real indexes from the wrap content are zero or negative, so the sign is flipped. Indexes
        // past the end of paramList leave the row unchanged.
        realIndex = realIndex < 0 ? -realIndex : realIndex;
        if (realIndex >= 0 && realIndex < paramList.Count)
        {
            var param = paramList[realIndex];
            ListPartTrade partInfo = gobj.GetComponent<ListPartTrade>();
            if (partInfo != null)
            {
                partInfo.Initialize(param, null);
            }
        }
    }

	void FetchFail()
	{
		this.IsWaiting = false;
		// Both flags are cleared first because either one would make Hide return without closing.
		m_isTutorial = false;
		Hide();
	}

	string GetHeaderImageName(ExchangeData.EXCHANGE_TYPE type)
	{
		// Types without a mapping return an empty string.
		string img = string.Empty;

		if( type == ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_ARENA ) {
			img = "pvp_h1_logo2";
		}
		else if( type == ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_EXCHANGE_CHARACTER ) {
			img = "MonsterExchange_logo";
		}
		else if( type == ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_GENRAL ) {
			img = "ElementalCoin_logo";

		}
		else if( type == ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_LOGIN_COIN ) {
			img = "BonusCoin_logo";

		} else if (type == ExchangeData.EXCHANGE_TYPE.EXCHANGE_TYPE_ANNIVERSARY_COIN) {
			img = "AnniversaryCoin_logo";
		}

		return img;
	}
}

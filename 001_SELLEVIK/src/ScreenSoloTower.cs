/*
 * Runs the solo tower event screen: it loads the tower state from the server, then shows one of
 * three panels (first view, score reward or normal). Initialize plays the BGM, blocks input with
 * the LOADING state until _WaitForLoadedMap sees the world map ready, builds the header and leader
 * icon, and sends the info request. FetchSuccess takes the first entry of the master data list and
 * chooses a panel from its validity, a flag stored in PlayerPrefs and whether a score ranking
 * reward exists. OnNextView moves on from the first view. _InitUI fills the banner slot whose
 * index equals the view mode constant. In normal mode, Update keeps the speed clear countdown and
 * paging state current every frame.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ScreenSoloTower : UIScreen {
	private SoloTowerInfo m_soloTowerInfo;
	/// <summary>
	/// Counts failed fetches for this screen instance and is never reset; with MaxRetry at 3, the
	/// third failure leaves the screen.
	/// </summary>
	private int RetryCount = 0;
	private int MaxRetry = 3;

	///----------------------------------------------------------
	///  表示ブロック
	///----------------------------------------------------------
	[SerializeField] private GameObject GO_GET_BADGE;
	[SerializeField] private GameObject GO_FIRST_VIEW_WRAP;				// Firstviewエリア
	[SerializeField] private GameObject GO_CLEAR_REWARD_WRAP;			// スコアランキング報酬獲得エリア
	[SerializeField] private GameObject GO_NORMAL_WRAP;					// 通常表示
	[SerializeField] private GameObject[] GO_BATTLE_START;				// バトル開始エリア右上、右下
	[SerializeField] private GameObject GO_BATTLE_START_GRAY;			// バトル開始エリア右上、右下
	[SerializeField] private GameObject GO_SPEED_CLEAR_WRAP;			// スピードクリア報酬

	///----------------------------------------------------------
	///  バナーイメージエリア
	///----------------------------------------------------------
	[SerializeField] private GameObject[] GO_BANNER;					// バナー画像
	/// <summary>
	/// _InitUI indexes each of these arrays by the view mode constant: slot 0 is the first view, 1
	/// the clear reward and 2 the normal panel. A null label slot is skipped.
	/// </summary>
	[SerializeField] private GameObject[] GO_CLOSE_TXT;					// 終了したとき、クローズ表示
	[SerializeField] private UILabel[] T_EVENT_PERIOD;					// 終了時間
	[SerializeField] private UITexture[] TX_BANNER;						// バナー画像
	[SerializeField] private UILabel[] T_ITEM_NUM;						// リボン数
	[SerializeField] private UILabel[] T_BEST_SCORE_NUM;				// 最高スコア
	[SerializeField] private UILabel[] T_EVENT_COUNT;					// バナー開催数

	///----------------------------------------------------------
	///  スコアランキング報酬エリア
	///----------------------------------------------------------
	[SerializeField] private UILabel T_SCORE_BORDER_SCORE;				// このスコアを超えると報酬獲得
	[Header("score reward")]
	[SerializeField] private UILabel	m_scoreRewardName;				// 報酬獲得対象
	[SerializeField] private DropItemObject m_scoreRewardDrop;			// 報酬獲得アイテム
	[SerializeField] private UILabel T_RANKING_REWARD_NUM;				// 報酬
	[SerializeField] private UILabel T_RANKING_CLASS_NAME;				// クラス名
	[SerializeField] private UILabel T_RANKING_NICKNAME;				// ニックネーム

	///----------------------------------------------------------
	///  スピードクリアエリア
	///----------------------------------------------------------
	[SerializeField] private GameObject GO_SPEED_SCORE;					// スピードスコアはwidget
	[SerializeField] private GameObject GO_SPEED_NO_REWARD;				// 報酬がない場合のテキスト
	[SerializeField] private UILabel T_SPEED_CLEAR_REMAINING_TIME;		// 挑戦可能残時間
	[SerializeField] private GameObject GO_TRIANGLE_RIGHT;				// 報酬リストめくり矢印
	[SerializeField] private GameObject GO_TRIANGLE_LEFT;				// 報酬リストめくり矢印

	///----------------------------------------------------------
	///  背景関係
	///----------------------------------------------------------
	[SerializeField] private GameObject GO_BACKGROUND_OPEN;				// 開催中の背景
	[SerializeField] private GameObject GO_BACKGROUND_CLOSE;			// 終了時の背景

	[SerializeField] private GameObject GO_MONSTER_ICON;				// リーダーモンスター
	[SerializeField] private PageIndicator pageIndicator;				// スピードスコアはindicator
	[SerializeField] private UITexture[]	m_backgrounds;		// 背景画像

	/// <summary>
	/// Stays null until InitNormalWrap assigns it, which keeps Update idle for the other panels.
	/// </summary>
	private PageScroll m_pageScroll;									// スピードスコアはwidget
	/// <summary>
	/// Page of the speed clear reward list last applied to the badge and indicator; Update compares
	/// it with PageScroll.DataIndex to detect a page change.
	/// </summary>
	private int m_currentDataIndex;										// 選択中のスピードスコア報酬インデックス
	/// <summary>
	/// Starts at 0, which equals FIRST_VIEW, before any panel is chosen.
	/// </summary>
	private int m_viewMode;

	/// <summary>
	/// Only FIRST_VIEW is read here; its value 1 is stored under "SoloTowerForceHowTo" to mark that
	/// the first view has already been seen.
	/// </summary>
	private enum DEBUG_TYPE {	// フォースMode
		NONE = 0,
		FIRST_VIEW,
		SCORE_REWARD,
		SPEED_REWARD,
	}

	/// <summary>
	/// These values also serve as indices into the per-banner arrays and GO_BATTLE_START.
	/// </summary>
	public class SOLO_TOWER_VIEW_MODE {
		public const int FIRST_VIEW = 0;
		public const int CLEAR_REWARD = 1;
		public const int NORMAL = 2;
	}

	#region 生成
	override public void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		GameSoundManager.Instance.playBGM( GameSoundManager._SOUND_BGM._SOUND_BGM_SOLO_TOWER, -1 );

		//読み込みが終わるまで操作不可にする
		m_state = UIBase.UIState.LOADING;
		// The coroutine sets READY once the world map has finished loading, so buttons stay inert
		// until then.
		StartCoroutine(_WaitForLoadedMap());

		// One shared texture is assigned to every background.
		Texture backTex = AssetManager.GetGeneralTexture( "Ordeal_image_bg_01" ); 
		foreach(var back in m_backgrounds) { 
			back.mainTexture = backTex;
		}

        ToggleBackground();

		BuildHeader();
		// The request is asynchronous; the panel is chosen only in FetchSuccess, so every wrap is
		// hidden first below.
		FetchSoloTowerInfo();

		// 初期化
		GO_FIRST_VIEW_WRAP.SetActive( false );
		GO_CLEAR_REWARD_WRAP.SetActive( false );
		GO_NORMAL_WRAP.SetActive( false );
		// リーダーモンスター
		UIBase icon = UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, GO_MONSTER_ICON.transform, true);
		userMonsterData monster = MonsterManager.GetLeaderUserMonster();
		icon.transform.GetComponent<MonsterIconLight>().SetupMultiplayerMonster(monster, false);
	}

    /// <summary>
    /// 開催中か否かで背景を切り替える
    /// </summary>
    private void ToggleBackground()
    {
        GO_BACKGROUND_OPEN.SetActive(false);
        GO_BACKGROUND_CLOSE.SetActive(false);
        // The background is open if any entry in the master list is valid; a null or empty list
        // gives the closed background.
        var isOpen = false;
        if (masterDataManager.Instance.worldQuestData.soloTowerInfoList != null && masterDataManager.Instance.worldQuestData.soloTowerInfoList.Count > 0)
        {
            for (int i = 0; i < masterDataManager.Instance.worldQuestData.soloTowerInfoList.Count; i++)
            {
                if (masterDataManager.Instance.worldQuestData.soloTowerInfoList[i].IsValid)
                {
                    isOpen = true;
                    continue;
                }
            }
        }
        if (isOpen)
            GO_BACKGROUND_OPEN.SetActive(true);
        else
            GO_BACKGROUND_CLOSE.SetActive(true);
    }

    #endregion
    #region パネル表示

    public void Update()
	{
		// The guards leave the countdown untouched until the normal panel has built m_pageScroll
		// and m_viewMode is NORMAL.
		if( m_soloTowerInfo == null )	return;
		if( m_pageScroll == null )	return;
		if( m_viewMode != SOLO_TOWER_VIEW_MODE.NORMAL ) return;
		T_SPEED_CLEAR_REMAINING_TIME.text = GetCountDownTimeText( m_soloTowerInfo.GetSpeedClearRemainingSec() );
		// Runs only when the user has paged, so the badge, indicator and arrows are not rebuilt
		// every frame.
		if( m_currentDataIndex != m_pageScroll.DataIndex ) {
			_SetSpeedRewardStatus();
		}
	}

	private void _SetSpeedRewardStatus()
	{
		// The badge is hidden first and shown again only when the current page's reward is already
		// taken.
		GO_GET_BADGE.SetActive(false);
		List<RankingRewardData> speedClearRewards = m_soloTowerInfo.GetSpeedReward();
		// The count check guards against a page index past the end of the list, for example an
		// empty list with DataIndex 0.
		if( speedClearRewards.Count > m_pageScroll.DataIndex && speedClearRewards[m_pageScroll.DataIndex].IsGet ) {
			GO_GET_BADGE.SetActive(true);
		}
		if( m_pageScroll.DataIndex != m_currentDataIndex ) {
			m_currentDataIndex = m_pageScroll.DataIndex;
			// Bulbs exist only when InitNormalWrap built them for more than one reward, so a
			// single reward skips the indicator.
			if( pageIndicator.BulbCount > 0 ) {
				pageIndicator.UpdateIndicator( m_currentDataIndex, true );
			}
		}

		// Each arrow shows only if the scroll can still move in its direction, so the first page
		// hides the left arrow.
		GO_TRIANGLE_LEFT.SetActive( m_pageScroll.IsMovable( PageScroll.DIRECTION.LEFT ) );
		GO_TRIANGLE_RIGHT.SetActive( m_pageScroll.IsMovable( PageScroll.DIRECTION.RIGHT ) );
	}

	private void InitFirstViewWrap()
	{
		_InitUI(0);

		// 初期化
		PlayTween(GO_FIRST_VIEW_WRAP);
		m_viewMode = SOLO_TOWER_VIEW_MODE.FIRST_VIEW;
	}

	private void InitScoreRewardWrap()
	{
		// 共通
		_InitUI(1);

		// 報酬画面
		GO_CLEAR_REWARD_WRAP.SetActive(true);

		// 報酬
		List<RankingRewardData> rankingReward = m_soloTowerInfo.GetScoreRankingRewrd();
		DebugEx.Assert( rankingReward.Count > 0, "報酬が未設定" );
		// Only the first tier (index 0) of the list is shown in this panel.
		int idx = 0;
		if( rankingReward.Count > 0 ) {
			// "#,##0" adds thousands separators, so 1234567 becomes "1,234,567".
			T_SCORE_BORDER_SCORE.text = rankingReward[idx].border.ToString( "#,##0" );
			UIUtil.SetText( m_scoreRewardName, string.Format(UIManager.LocalizeKey("SOLO_TOWER_TOP_ARRIVAL_TEXT_01", "{0}"), rankingReward[idx].RewardName) );

			// アイテム獲得表示
			DropItem dropItem = new DropItem(	DropItem.ConvertAssetCategoryToDropType(rankingReward[idx].assetCategory, 0),
												rankingReward[idx].assetId, string.Empty, DropItem.ITEM_STATE.NONE, 0.0f );
			dropItem.Num = rankingReward[idx].num;
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add( "DropItem", dropItem );
			// These flags ask the drop widget to always show the count and to use the text form.
			data.Add( "IsForceDispNum", true );
			data.Add( "IsUseText", true );
			m_scoreRewardDrop.UpdateData(data);
		}

		// 初期化
		m_viewMode = SOLO_TOWER_VIEW_MODE.CLEAR_REWARD;
	}

	private void InitNormalWrap()
	{
		// 共通
		_InitUI(2);
		GO_NORMAL_WRAP.SetActive(true);

		//ボタンの状態(スコア獲得が次のランキング報酬になったとき、表示/非表示を切り替える為)
		UpdateItemNum();

	    if (m_soloTowerInfo == null)
	    {
	        return;
	    }

		// スコア報酬
		List<RankingScoreData.ClassPrize> prizeList = m_soloTowerInfo.rankingScore.rankingRewardList;
		// Each pass writes to the same label, so the text left is the num of the last prize in the
		// list.
		for( int i = 0; i < prizeList.Count; i++ ) {
			T_RANKING_REWARD_NUM.text = prizeList[i].num.ToString("#,##0");
		}
		T_RANKING_CLASS_NAME.text = m_soloTowerInfo.rankingScore.className;
		T_RANKING_NICKNAME.text = masterDataManager.Instance.userDataInfo.Name;

		{// スピードクリア報酬
			List<RankingRewardData> speedClearRewards = m_soloTowerInfo.GetSpeedReward();
			List<Dictionary<string, object>> dataList = new List<Dictionary<string, object>>();
			{
				// The first reward with remainingNum above 0 becomes the starting page and is
				// marked gettable. For remainingNum values [0, 0, 2, 1] the start is index 2. If
				// no reward qualifies, the previous index is kept.
				for( int i = 0; i < speedClearRewards.Count; i++ ) {
					if( speedClearRewards[i].remainingNum > 0 ) {
						m_currentDataIndex = i; // 最初の獲得可能インデックス
						speedClearRewards[i].isGettable = true; // 最初の獲得可能報酬
						break;
					}
				}
			}

			// スピードクリア報酬indicator
			pageIndicator.gameObject.SetActive( speedClearRewards.Count > 1 );	// indicator表示/非表示
			// A single reward needs no indicator, so bulbs are built only for two or more; 20 is
			// the spacing argument given to BuildIndicator.
			if( speedClearRewards.Count > 1 ) { // indicator作成・初期化
				pageIndicator.Initialize( null, null );
				pageIndicator.BuildIndicator( speedClearRewards.Count, 20 ); // 20PositionX
				pageIndicator.UpdateIndicator( m_currentDataIndex, true );
			}

			// スピードクリア報酬ステータス
			GO_SPEED_NO_REWARD.SetActive( speedClearRewards.Count == 0 ); // 「報酬ありません」表示/非表示
			for( int i = 0; i < speedClearRewards.Count; i++ ) {
				Dictionary<string, object> data = new Dictionary<string, object>();
				data.Add( "RankingRewardData", speedClearRewards[i] );
				dataList.Add( data );
			}
			// Slot 2 is the normal panel's battle button; an invalid (ended) tower swaps it for
			// the gray one and hides the speed clear area.
			if( m_soloTowerInfo.IsValid ) {
				GO_BATTLE_START[2].SetActive( true );
				GO_BATTLE_START_GRAY.SetActive( false );
				GO_SPEED_CLEAR_WRAP.SetActive( true );
			} else {
				GO_BATTLE_START[2].SetActive( false );
				GO_BATTLE_START_GRAY.SetActive( true );
				GO_SPEED_CLEAR_WRAP.SetActive( false );
			}
			// SetData builds one WidgetSpeedScore page per reward and opens on m_currentDataIndex.
			// The status call that follows then syncs the badge and arrows for that page.
			m_pageScroll = GO_SPEED_SCORE.transform.GetComponent<PageScroll>();
			m_pageScroll.SetData( "WidgetSpeedScore", dataList, m_currentDataIndex );
			_SetSpeedRewardStatus();
		}

	    // The background is re-evaluated here because this panel can also be reached after
	    // OnNextView or a trade.
	    ToggleBackground();

		// 初期化
		m_viewMode = SOLO_TOWER_VIEW_MODE.NORMAL;
	}


	private void _InitUI(int index)
	{
		// The "closed" text in this slot shows only when the tower is no longer valid.
		if( m_soloTowerInfo.IsValid ) {
			GO_CLOSE_TXT[index].SetActive(false);
		} else {
			GO_CLOSE_TXT[index].SetActive(true);
		}

		// バナーエリア
		Texture tex = null;
		// Runs after the download finishes and loads the texture from the local file path; the
		// banner keeps its old texture if loading fails.
		Action cb = delegate() {
			tex = AssetManager.LoadTexture(m_soloTowerInfo.prizeBannerImageData.filePath, 1, 1, TextureFormat.RGBA4444, false);
			if( tex != null && TX_BANNER[index] != null )TX_BANNER[index].mainTexture = tex;
		};
		// ローカルにパスの記述があれば
		if( m_soloTowerInfo.prizeBannerImageData.url			!= null &&
			m_soloTowerInfo.prizeBannerImageData.filePath 	!= System.String.Empty &&
			m_soloTowerInfo.prizeBannerImageData.url			!= null &&
			m_soloTowerInfo.prizeBannerImageData.filePath	!= System.String.Empty ) {
			// The download is started only when the banner data has a URL and a non-empty file
			// path.
			DownloadManager.Instance.StartDownloadRawImage( m_soloTowerInfo.prizeBannerImageData.filePath, m_soloTowerInfo.prizeBannerImageData.url, m_soloTowerInfo.prizeBannerImageData.filePath, cb );
		}

		// The localized format wraps the end time, for example "{0}まで" with the formatted close
		// time.
		string scheduleStr = UIManager.LocalizeKey("SCHEDULE_ITEM_OPEN", "{0}まで");
		// 終了時間
		if( T_EVENT_PERIOD[index] != null  ) T_EVENT_PERIOD[index].text = string.Format(scheduleStr, CalcTimeString.GetTimeStringForEventEnd(m_soloTowerInfo.closeTime));
		// リボン数
		int itemNum = masterDataManager.Instance.userDataInfo.GetItemCount(6);
		if( T_ITEM_NUM[index] != null  ) T_ITEM_NUM[index].text = itemNum.ToString("#,##0");
		// 最高スコア
		if( T_BEST_SCORE_NUM[index] != null ) T_BEST_SCORE_NUM[index].text = m_soloTowerInfo.rankingScore.score.ToString("#,##0");

		// バナーをグレーにするか
		if( index != 0 ) SetGray( GO_BATTLE_START[index], !m_soloTowerInfo.IsValid );
		// The event count text comes straight from the tower info.
		if( T_EVENT_COUNT[index] != null  ) T_EVENT_COUNT[index].text = m_soloTowerInfo.CountMessage;
	}

	private void SetGray(GameObject obj, bool flg)
	{
		// Greying disables the BoxCollider so taps are ignored, and tints the sprite and its child
		// "Normal" label to about 68% white. The else branch restores pure white and re-enables
		// taps.
		if( flg ) {
			obj.GetComponent<BoxCollider>().enabled = false;
			obj.GetComponent<UISprite>().color = new Color(0.678f, 0.678f, 0.678f, 255.0f/255.0f);
			obj.transform.FindChild("Normal").GetComponent<UILabel>().color = new Color(0.678f, 0.678f, 0.678f, 255.0f/255.0f);
		} else {
			obj.GetComponent<BoxCollider>().enabled = true;
			obj.GetComponent<UISprite>().color = new Color(255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
			obj.transform.FindChild("Normal").GetComponent<UILabel>().color = new Color(255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
		}
	}

	#endregion
	#region タイマー

	private string GetCountDownTimeText( int sec )
	{
		return CalcTimeString.GetTimeStringFromSecond( sec );
	}

	#endregion
	#region 通信サンプル
	/// <summary>
	/// リボン更新
	/// </summary>
	private void UpdateItemNum()
	{
		// This refreshes the banner slot of whichever panel m_viewMode names, including the item
		// count after a trade.
		_InitUI( m_viewMode );
	}
	/// <summary>
	/// ソロ討伐情報
	/// </summary>
	private void FetchSoloTowerInfo()
	{
		APIAccessParameter param = new APIAccessParameter();
		// The callbacks are given by name as strings that match FetchSuccess and FetchFail below,
		// so renaming those methods breaks this link.
		APIAgent.Instance.Access(APIAccessId.ID.WORLD_SOLO_TOWER_INFO, this, "FetchSuccess", "FetchFail", param);
	}
	/// <summary>
	/// 通信結果
	/// </summary>
	private void FetchSuccess()
	{
		if (masterDataManager.Instance.worldQuestData.soloTowerInfoList.Count > 0)
		{
			// Only the first entry of the list is used; with an empty list m_soloTowerInfo stays
			// as before, which is null on the first fetch.
			m_soloTowerInfo = masterDataManager.Instance.worldQuestData.soloTowerInfoList[0];
		}

	    if (m_soloTowerInfo == null)
	    {
	        UIManager.ChangeScreen( "ScreenWorldMap", null );
	        return;
	    }

		// Forceが1の場合はFirstviewを表示しない
		if( PlayerPrefs.GetInt("SoloTowerForceHowTo") != (int)DEBUG_TYPE.FIRST_VIEW ) {
			if( m_soloTowerInfo.IsValid ) {
				InitFirstViewWrap();
			} else if( m_soloTowerInfo.HasScoreRankingReward() ) {
				InitScoreRewardWrap();
			} else {
				InitNormalWrap();
			}
		} else if( m_soloTowerInfo.HasScoreRankingReward() ) {
			InitScoreRewardWrap();
		} else {
			InitNormalWrap();
		}
	}
	/// <summary>
	/// 失敗時に実行される関数
	/// </summary>
	private void FetchFail()
	{
		// Trace with MaxRetry 3: the first and second failures retry, and the third reaches 3 and
		// returns to the world map, so at most three requests are made.
		RetryCount++;

		if (RetryCount >= MaxRetry)
		{
			UIManager.ChangeScreen( "ScreenWorldMap", null );
			return;
		}

		FetchSoloTowerInfo();
	}
	#endregion
	#region 雑用?関数
	// ワールドマップが読み込み終わるのを待つ
	IEnumerator _WaitForLoadedMap()
	{
		// Each wait polls once per frame, in order: assets loaded, map object created, map loaded.
		// WorldMapObj is non-null by the time it is deactivated.
		while(WorldMapDataManager.Instance.IsFinishedLoadingAssets() == false){
			yield return new WaitForEndOfFrame();
		}
		while(WorldMapDataManager.Instance.WorldMapObj == null){
			yield return new WaitForEndOfFrame();
		}
		while(WorldMapDataManager.Instance.IsWorldMapLoaded() == false){
			yield return new WaitForEndOfFrame();
		}
		// 先にマップを消しておく
		// こうしないと、アニメーションを再生させた時に消えるように設定していても描画されてしまう
		WorldMapDataManager.Instance.WorldMapObj.SetActive(false);

		m_state = UIBase.UIState.READY;

		Singleton<ChatManager>.Instance.ShowOverlayChat(null, null);
	}

    public override void OnFinal()
    {
        // Cache handling runs before the base cleanup.
        UIManager.controlCacheBeforeChangeScreen();

        base.OnFinal();
    }

	#endregion

	//-----------------------------------------------------------------------
	// ボタン
	public override void OnBack()
	{
		base.OnBack();
	}

	public void OnQuestStart()
	{
		// 確認モーダル
		Dictionary<string, object> data = new Dictionary<string, object>();
		// The confirm popup receives the current tower info, which is null if no fetch has
		// succeeded yet.
		data.Add("SoloTowerInfo", m_soloTowerInfo);
		UIManager.ShowModal("PopupSoloTowerConfirm", data);
	}

	private void BuildHeader()
	{
		// The footer tabs are hidden and only the back button and header members are shown.
		WindowIndicator header =UIManager.ShowCommonWindow("WindowIndicator") as WindowIndicator;
		header.footer.SwitchFooterTab(false);
		header.footer.SwitchBackButton(true);
		header.header.SwitchMembers(true);
	}

	/// <summary>
	/// Firstview→Scoreランキング報酬獲得エリアへ
	/// </summary>
	public void OnNextView()
	{
		// 獲得演出が終わったらForce=1。演出を見られるのは１回きり
		PlayerPrefs.SetInt("SoloTowerForceHowTo", (int)DEBUG_TYPE.FIRST_VIEW);
		// Once the flag is saved as 1, later visits skip the first view in FetchSuccess.
		PlayerPrefs.Save();

		// ダニペディア
		OnHelp();

		GO_FIRST_VIEW_WRAP.SetActive( false );
		// The first view moves on the same way FetchSuccess would, by whether a score ranking
		// reward exists.
		if( m_soloTowerInfo.HasScoreRankingReward() ) { // 獲得可能スコアランキング報酬あり
			InitScoreRewardWrap();
		} else {
			InitNormalWrap();
		}
	}
	/// <summary>
	/// トレード
	/// </summary>
	public void OnTrade()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add( "Type", 2 );	// リボン交換所で起動
		// When the trade popup closes, the item count is refreshed through UpdateItemNum.
		UIManager.ShowModal( "PopupTrade", data, delegate( Dictionary<string, object> ret ) {
			UpdateItemNum();
		});
	}

	/// <summary>
	/// ランキング
	/// </summary>
	public void OnRanking()
	{
		UIManager.ShowModal("PopupSoloTowerAllRanking");
	}

	/// <summary>
	/// ダニペディア
	/// </summary>
	public void OnHelp()
	{
		Dictionary<string,object> modal = new Dictionary<string, object>();
		string url = APIAgent.Instance.GetUrl(APIAgent.URL.URL_SOLOTOWR_INFO);
		// The query type picks the help page; OnReward uses 3 for the reward page.
		url = url + "?type=" + 0;	// 0:ダニペディア
		modal.Add("url", url);
		modal.Add("title", UIManager.LocalizeKey("SCORE_EVENT_HELP"));
		UIManager.ShowModal("ModalWebWindow", modal);
	}

	/// <summary>
	/// 報酬詳細
	/// </summary>
	public void OnReward()
	{
		Dictionary<string,object> modal = new Dictionary<string, object>();
		string url = APIAgent.Instance.GetUrl(APIAgent.URL.URL_SOLOTOWR_INFO);
		url = url + "?type=" + 3;	// 3:報酬
		modal.Add("url", url);
		modal.Add("title", UIManager.LocalizeKey("SCORE_EVENT_HELP"));
		UIManager.ShowModal("ModalWebWindow", modal);
	}

	#region UnityAddon
	private void PlayTween(GameObject go, bool isToActive = true) {
		// The object is only activated here, never deactivated, so passing false just replays the
		// tweens on its current state.
		if( isToActive ) {
			go.SetActive(isToActive);
		}
		// UITweener取得
		UITweener[] tweeners = go.GetComponentsInChildren<UITweener>();
		for(int i = 0; i < tweeners.Length; ++i) {
			tweeners[i].ResetToBeginning();
			tweeners[i].Play();
		}
	}
	#endregion
}

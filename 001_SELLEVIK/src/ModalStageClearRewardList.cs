/*
 * Shows the rewards for a cleared stage. The incoming reward items are sorted into a fixed display
 * order, a treasure chest row is added to a scrolling grid for each one, and then each chest is
 * opened in turn with an animation or modal that fits its category. At the end, the mana earned is
 * counted into the total. Update runs a state machine: SetPanelDepths sets isInitialized, which
 * lets LineResultItem start, and each coroutine sets the next state when it finishes, until END
 * enables the back button once and parks the machine in NONE. OnSkip sets m_isSkip, and both
 * coroutines check it per item to place or open the remaining chests without animation.
 * itemRewardList is filled in the same order as m_itemsList, so index i always pairs an item with
 * its chest.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ModalStageClearRewardList : UIWindow
{
	/// <summary>
	/// Tween duration in seconds, passed to iTween as "time" by CountUpAnimation.
	/// </summary>
	private const float COUNT_ANIMATION_RATE = 0.5f;

	/// <summary>
	/// Scroll view local position that advances one cellHeight upward for each row beyond the
	/// visible page.
	/// </summary>
	private Vector3 m_ScrollPositionTarget;
	/// <summary>
	/// Starting scroll position, restored after the chest line-up and again after the chests are
	/// opened, unless skipping.
	/// </summary>
	private Vector3 m_ScrollFirestPosition;
	/// <summary>
	/// Scroll position after all chests are lined up; DrawResultItem returns here when skipping, so
	/// the list stays at its end.
	/// </summary>
	private Vector3 m_ScrollLastPosition;
	/// <summary>
	/// SpringPanel from the latest ScrollToTarget call; callers attach onFinished to it right away
	/// to wait for that scroll.
	/// </summary>
	private SpringPanel m_SpringPanel;
	/// <summary>
	/// Grayed out while rewards animate and restored in the END state.
	/// </summary>
	private MultiPlayerBtnOverlay m_mpbOverlay;

	[SerializeField] private UIScrollView m_UIScrollView;
	[SerializeField] private UIGrid m_UIGrid;
	[SerializeField] private UIPanel m_UIPanel;
	[SerializeField] private BoxCollider m_scrollCollider;
	[SerializeField] private GameObject m_backButton;
	[SerializeField] private GameObject m_skipButton;
	[SerializeField] private UILabel m_totalManaLabel;
	[SerializeField] private UILabel m_getManaLabel;

	/// <summary>
	/// Value shown on the total mana label; set from StageResultManager's pre-mana, and the final
	/// count-up starts from it.
	/// </summary>
	private int m_totalMana;
	/// <summary>
	/// Sum of GAME_MONEY rewards opened so far; counted down to zero into the total at the end of
	/// DrawResultItem.
	/// </summary>
	private int m_getMana;

	/// <summary>
	/// Next unused entry in exRewardArtifacts; each ARTIFACT item uses one entry, and the index
	/// advances only when its artifact modal closes.
	/// </summary>
	private int m_exDataIdx;

	[SerializeField] private ParticleSystem manaEffect;
	[SerializeField] private Transform getManaPosition;
	[SerializeField] private Transform totalManaPosition;

	/// <summary>
	/// 季節イベント情報ボタン
	/// </summary>
	[SerializeField]
	private GameObject SeasonalInfoButton;

	/// <summary>
	/// Filtered and ordered list built by _initOrder; every coroutine and index walks this list.
	/// </summary>
	private List<ResultItem> m_itemsList = new List<ResultItem>();
	/// <summary>
	/// Unsorted list exactly as passed in under "itemList".
	/// </summary>
	private List<ResultItem> m_preOrderdItemsList = new List<ResultItem>();

	[SerializeField] private ITEM_REWARD_STATE m_rewardState;

	private List<GameObject> itemObjList = new List<GameObject>();
	/// <summary>
	/// One chest component per m_itemsList entry, in the same order, filled by SkipDisplay or
	/// ShowTresureBox.
	/// </summary>
	private List<ListPartRewardMonsterPiece> itemRewardList = new List<ListPartRewardMonsterPiece>();

	/// <summary>
	/// Visible rows minus one, so a page holds m_itemListNum + 1 chests.
	/// </summary>
	private int m_itemListNum = -1;

	/// <summary>
	/// Category order used inside each reward type when sorting; categories not listed here are
	/// dropped.
	/// </summary>
	private List<AssetData.CATEGORY> itemOrder = new List<AssetData.CATEGORY>();
	private List<ResultItem.REWARD_TYPE> rewardOrder = new List<ResultItem.REWARD_TYPE>();
	private List<ExtraRewardArtifact> exRewardArtifacts = new List<ExtraRewardArtifact>();

	private DungeonDropChunkData animChunkData;

	/// <summary>
	/// Holds the ITEM_COMPLETE_ANIMATION_WAITING state until MonsterGetAnimationEnd clears it.
	/// </summary>
	private bool isPlayingPieceAnim = false;
	/// <summary>
	/// Set by SetPanelDepths once panel depths are fixed; Update does not start the line-up before
	/// then.
	/// </summary>
	private bool isInitialized = false;
	private int m_MaxItemRowNum;
	private bool m_isSkip = false;

	/// <summary>
	/// イベントで上に表示しているバナー画像のテクスチャ
	/// </summary>
	private Texture BannerTexture;

	public ModalStageClearRewardList() {
	}

	/// <summary>
	/// Reads optional "itemList" and "resultExRewardAfs" entries; a missing key leaves the matching
	/// list empty, and an empty item list skips straight to the END state.
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
		base.Initialize(data,cb);

		// Arms the state machine; Update holds in this state until isInitialized becomes true.
		m_rewardState = ITEM_REWARD_STATE.ITEM_LINE_ANIMATION;

		if(data.ContainsKey("itemList")) {
			m_preOrderdItemsList = (List<ResultItem>)data["itemList"];
		}

		if(data.ContainsKey("resultExRewardAfs")) {
			exRewardArtifacts = (List<ExtraRewardArtifact>)data["resultExRewardAfs"];
		}

		// まだ詳しいUIがわからないから表示するしない
		UIUtil.SetActive(this.SeasonalInfoButton, false);

		// Must run after m_preOrderdItemsList is read, because it sorts that list into
		// m_itemsList.
		_initOrder();

		CloseOnOutsideTouch = false;
		// Dragging stays off during the animations; DrawResultItem turns it back on only when the
		// rows overflow the panel.
		m_scrollCollider.enabled = false;
		if ( m_MaxItemRowNum < m_itemsList.Count ) {
			m_MaxItemRowNum = m_itemsList.Count;
		}
		// Number of rows the panel shows, from height / cellHeight, e.g. 600 / 150 = 4. Scrolling
		// starts once more than m_itemListNum + 1 chests exist.
		m_itemListNum = (int)(m_UIPanel.height / m_UIGrid.cellHeight);
		// All three scroll positions start at the scroll view's current local position.
		m_ScrollPositionTarget = m_UIScrollView.transform.localPosition;

		m_ScrollFirestPosition = m_ScrollPositionTarget;
		m_ScrollLastPosition = m_ScrollPositionTarget;

		m_backButton.SetActive(false);
		m_skipButton.SetActive(true);

		m_isSkip = false;
		m_totalMana = 0;
		m_getMana = 0;
		m_exDataIdx = 0;

		// Mana held before this stage's rewards; it is shown as the starting total.
		int mana = Singleton<StageResultManager>.Instance.getPreMana();

		DungeonResultData dungeonResultData = masterDataManager.Instance.worldQuestData.dungeonResultData;
		UILabel label = m_backButton.transform.FindChild("Label").GetComponent<UILabel>();
		// The back button reads NEXT_BUTTON when the dungeon result has an event result, and the
		// normal back text otherwise.
		if( dungeonResultData != null && dungeonResultData.HasEventResult() && label!=null )
		{
			label.text = UIManager.LocalizeKey("NEXT_BUTTON");
		} else {
			label.text = UIManager.LocalizeKey("RESULT_DROPS_BACK_BUTTON");
		}

		_setTotalMana(mana);

		// マルチプレイオーバーレイを取得
		var overlay = UIManager.Internal.GetOverlay("MultiPlayerBtnOverlay", false);
		if (overlay != null) {
			this.m_mpbOverlay = overlay.GetComponent<MultiPlayerBtnOverlay>();
			if (this.m_mpbOverlay != null) {
				this.m_mpbOverlay.SetGray(true);
			}
		}

		// The coroutine finishes over later frames and sets isInitialized, which gates Update.
		StartCoroutine(SetPanelDepths());
	}

	/// <summary>
	/// Groups items by reward type in rewardOrder order. Within each type they are ordered by
	/// itemOrder category, and items in the same category keep their input order. For example, a
	/// REWARD_FIRST_CLEAR item comes before any REWARD_CLEAR item, and inside REWARD_CLEAR a
	/// GAME_MONEY item comes before an ITEM. Items whose reward type or category is missing from
	/// these lists are never added.
	/// </summary>
	private void _initOrder() {
		itemOrder.Add(AssetData.CATEGORY.GAME_MONEY);
		itemOrder.Add(AssetData.CATEGORY.STAR_PIECE);
		itemOrder.Add(AssetData.CATEGORY.ITEM);
		itemOrder.Add(AssetData.CATEGORY.TREASURE_EVENT);
		itemOrder.Add(AssetData.CATEGORY.MONSTER_CHUNK);
		itemOrder.Add(AssetData.CATEGORY.MONSTER);
		itemOrder.Add(AssetData.CATEGORY.SOUL_CHUNK);
		itemOrder.Add(AssetData.CATEGORY.SOUL_BERRY);
		itemOrder.Add(AssetData.CATEGORY.MATERIAL_CHUNK);
		itemOrder.Add(AssetData.CATEGORY.MATERIAL);
		itemOrder.Add(AssetData.CATEGORY.ARTIFACT);
		itemOrder.Add(AssetData.CATEGORY.NONE);

		rewardOrder.Add(ResultItem.REWARD_TYPE.NONE);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_NO_CONTINUE);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_ARENA_PLAYER);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_BATTLE_ARENA);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_ALL_PARTY_BACK);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_FIRST_GROUP_UP);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_FIRST_CLEAR);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_SOLO_NO_CONTINUE);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_SPECIAL);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_REQUIREMENT);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_HOST);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_MULTI_PLAY);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_BEGINNER_SP);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_SINGLE);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_CLEAR);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_ENEMY_DROP);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_DROP);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_BROTHER_BONUS);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_ABILITY);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_SOUL);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_SEASONAL);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_TRY);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_SPEED_CLEAR);
		rewardOrder.Add(ResultItem.REWARD_TYPE.REWARD_SCORE_CLEAR);

		foreach (ResultItem.REWARD_TYPE r_key in rewardOrder)
		{
			// REWARD_SOUL items keep their input order and skip the category and Num checks. They
			// are filtered by a slot read from the PrizeId instead.
			if (r_key == ResultItem.REWARD_TYPE.REWARD_SOUL)
			{
				foreach (ResultItem item in m_preOrderdItemsList)
				{
					if (item.RewardType != r_key)
					{
						continue;
					}
					
					// The PrizeId must have exactly 8 digits; the two digits at index 5 and 6 are
					// the slot, e.g. 10000020 gives "02", slot 2.
					string tmp_str = item.PrizeId.ToString();
					
					if (tmp_str.Length != 8)
					{
						continue;
					}
					
					int slot = int.Parse(tmp_str.Substring(5, 2));
					
					// Drops slot 0 or 1 entries that have no asset category; every other soul
					// entry is kept.
					if ((slot <= 1) && (item.AssetCategory == AssetData.CATEGORY.NONE))
					{
						continue;
					}
					
					m_itemsList.Add(item);
				}
			} else
			{
				foreach (AssetData.CATEGORY key in itemOrder)
				{
					foreach (ResultItem item in m_preOrderdItemsList)
					{
						if (item.RewardType != r_key)
						{
							continue;
						}
						
						if (item.AssetCategory != key)
						{
							continue;
						}

						// Zero or negative quantities are not shown.
						if (item.Num <= 0 && item.RewardType != ResultItem.REWARD_TYPE.REWARD_SOUL)
						{
							continue;
						}
						
						m_itemsList.Add(item);
					}
				}
			}
		}
	}

	private void _setTotalMana(int mana) {
		m_totalMana = mana;
		// Thousands-separated, e.g. 12345 shows as "12,345".
		m_totalManaLabel.text = string.Format("{0:#,##0}", mana);
	}

	private void _setGetMana(int mana) {
		m_getMana = mana;
		m_getManaLabel.text = string.Format("{0:#,##0}", mana);
	}

	/// <summary>
	/// Moves the effect to the earned-mana label and restarts it by toggling the object off and on.
	/// The label counts from the old sum to the new one, e.g. 100 to 150 when 50 arrives. m_getMana
	/// is updated right after the tween starts, so the tween's start value is the previous sum.
	/// </summary>
	private void _addGetMana(int mana) {
		manaEffect.transform.position = getManaPosition.position;
		manaEffect.gameObject.SetActive(false);
		
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_RESULT_MANA_COUNT, false, true, 3);

		CountUpAnimation(m_getManaLabel, m_getMana, m_getMana + mana, COUNT_ANIMATION_RATE, () => {
		});
		m_getMana += mana;

		manaEffect.gameObject.SetActive(true);
		ParticleSystem[] ps = manaEffect.gameObject.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem p in ps) {
			p.Play();
		}
		manaEffect.Play();
	}

	/// <summary>
	/// Waits until NGUI has assigned this widget a panel, which can take several frames. It then
	/// raises that panel's depth by 3 before setting the scroll panel's depth and releasing Update.
	/// </summary>
	private IEnumerator SetPanelDepths() {
		UIWidget w = GetComponent<UIWidget>();
		while (w.panel == null) {
			yield return new WaitForEndOfFrame();
		}
		w.panel.depth += 3;

		SetPanelDepthByParent(m_UIPanel, 1);

		isInitialized = true;
	}

	private void ScrollToTarget( Vector3 _targetPosition ) {
		// Springs the scroll view toward the target with strength 10. Each call replaces
		// m_SpringPanel, so only the newest onFinished callback is tracked.
		m_SpringPanel = SpringPanel.Begin( m_UIScrollView.gameObject, _targetPosition, 10.0f );
	}

	/// <summary>
	/// Each *_WAITING state idles while a coroutine runs, and that coroutine sets the next state
	/// itself. With no items, ITEM_LINE_ANIMATION goes straight to ITEM_COMPLETE_ANIMATION and then
	/// END.
	/// </summary>
	private void Update()
	{
		switch( m_rewardState )
		{
		case ITEM_REWARD_STATE.NONE:
			break;

		case ITEM_REWARD_STATE.ITEM_LINE_ANIMATION:
			// 結果が格納されていないときは何もしない
			if ( isInitialized == false ) {
				break;
			}

			if ( m_itemsList.Count > 0 )
			{
				m_rewardState = ITEM_REWARD_STATE.ITEM_LINE_ANIMATION_WAITING;
				StartCoroutine( LineResultItem() );
			}
			else
			{
				m_rewardState = ITEM_REWARD_STATE.ITEM_COMPLETE_ANIMATION;
			}
			break;

		case ITEM_REWARD_STATE.ITEM_LINE_ANIMATION_WAITING:
			break;

		case ITEM_REWARD_STATE.ITEM_GET_ANIMATION:
			m_rewardState = ITEM_REWARD_STATE.ITEM_GET_ANIMATION_WAITING;
			StartCoroutine( DrawResultItem() );
			break;

		case ITEM_REWARD_STATE.ITEM_GET_ANIMATION_WAITING:
			break;

		case ITEM_REWARD_STATE.ITEM_COMPLETE_ANIMATION:
			m_rewardState = ITEM_REWARD_STATE.END;
			break;

		case ITEM_REWARD_STATE.ITEM_COMPLETE_ANIMATION_WAITING:
			if ( isPlayingPieceAnim == true ) break;
			m_rewardState = ITEM_REWARD_STATE.ITEM_COMPLETE_ANIMATION;
			break;

		// Runs once: it enables closing and the back button, hides skip, and then parks the
		// machine in NONE.
		case ITEM_REWARD_STATE.END:
			CloseOnOutsideTouch = true;
			m_backButton.SetActive(true);
			m_skipButton.SetActive(false);

			// マルチプレイオーバーレイを明るく
			if (this.m_mpbOverlay != null) {
				this.m_mpbOverlay.SetGray(false);
			}

			// 「→」から「ボーナス情報」表示に関連
			//--------------------------------
			DungeonResultData dungeonResultData = masterDataManager.Instance.worldQuestData.dungeonResultData;
			// The bonus info button appears only when the dungeon result sets BonusInfoFlg.
			UIUtil.SetActive(this.SeasonalInfoButton, dungeonResultData != null && dungeonResultData.BonusInfoFlg);

			m_rewardState = ITEM_REWARD_STATE.NONE;
			break;
		}
	}

	/// <summary>
	/// Adds one closed chest per item, 0.1 s apart. Once there are more chests than a page holds,
	/// each new chest scrolls the list up one cell. For example, with 4 rows per page and 6 items,
	/// chests 5 and 6 each scroll up one cell. After the last chest it waits for the final scroll,
	/// then springs back to the top if any scrolling happened.
	/// </summary>
	IEnumerator LineResultItem()
	{
		bool isShowTresureBoxAnimEnd = false;
		bool isItemNumOver = false;
		Debug.Log( " start tresurebox animation!!!!!!" );

		foreach ( ResultItem item in m_itemsList ) {
			// Skipped items are placed without sound, delay or spring. The target still advances,
			// so m_ScrollLastPosition matches the full list.
			if ( m_isSkip == true ) {
				SkipDisplay( item );
				if ( itemRewardList.Count > m_itemListNum + 1 ) {
					m_ScrollPositionTarget += ( Vector3.up * m_UIGrid.cellHeight );
				}
			} else {
				isShowTresureBoxAnimEnd = false;
				ShowTresureBox( item );
				if ( itemRewardList.Count > m_itemListNum + 1 ) {
					if ( isItemNumOver == false ) {
						isItemNumOver = true;
					}
					m_ScrollPositionTarget += ( Vector3.up * m_UIGrid.cellHeight );
					ScrollToTarget( m_ScrollPositionTarget );
					// This replaces the previous callback, so the flag tracks only the latest
					// scroll.
					m_SpringPanel.onFinished = () => {
						isShowTresureBoxAnimEnd = true;
					};
				} else {
					isShowTresureBoxAnimEnd = true;
				}
				SE_TreasureDrop();
				yield return new WaitForSeconds( 0.1f );
			}
		}

		m_ScrollLastPosition = m_ScrollPositionTarget;

		if ( m_isSkip == false ) {
			if ( itemRewardList.Count == 0 ) {
				isShowTresureBoxAnimEnd = true;
			}
			// Waits for the last scroll or the no-scroll case before returning to the top.
			while ( isShowTresureBoxAnimEnd == false ) {
				yield return new WaitForEndOfFrame();
			}

			if ( isItemNumOver == true ) {
				isShowTresureBoxAnimEnd = false;
				ScrollToTarget( m_ScrollFirestPosition );
				m_SpringPanel.onFinished = () => {
					isShowTresureBoxAnimEnd = true;
				};
				m_ScrollPositionTarget = m_ScrollFirestPosition;
				while ( isShowTresureBoxAnimEnd == false ) {
					yield return new WaitForEndOfFrame();
				}
			}
		}
		m_rewardState = ITEM_REWARD_STATE.ITEM_GET_ANIMATION;
	}

	/// <summary>
	/// Opens the chests in list order. Each category has its own chest animation and optional
	/// modal, and the coroutine waits for each step through a flag set by callbacks. Monster chunks
	/// are gathered into chunkList for one combined ModalMonsterPiece after the loop. Finally the
	/// earned mana moves into the total and the state advances.
	/// </summary>
	IEnumerator DrawResultItem()
	{
		int DisplayedItemNum = 0;
		UIBase modal = null;
		bool isAnimEnd = false;
		bool isTresureAnimEnd = false;
		bool isShowTresureBoxAnimEnd = false;
		bool isItemNumOver = false;

		// Decides whether dragging is re-enabled at the end.
		if ( itemRewardList.Count > m_itemListNum + 1 ) {
			if ( isItemNumOver == false ) {
				isItemNumOver = true;
			}
		}

		Debug.Log( "start item animation!!!!!!" );

		List<ResultItem> chunkList = new List<ResultItem>();

		for ( int i = 0; i < m_itemsList.Count; i++ )
		{
			// Skipping adds GAME_MONEY to m_getMana directly and shows each chest's final state
			// without waiting, except for soul luck chests.
			if ( m_isSkip == true ) {
				if ( m_itemsList[i].AssetCategory == AssetData.CATEGORY.GAME_MONEY ) {
					m_getMana += m_itemsList[i].Num;
					_setGetMana( m_getMana );
				}

				// スキップする場合はチャンクリストに詰めてアニメーションを再生しない
				if ( m_itemsList[i].AssetCategory == AssetData.CATEGORY.MONSTER_CHUNK ) {
					chunkList.Add( m_itemsList[i] );
				}

				// isTresureAnimEnd is awaited only for soul luck items below, which stay open and
				// have their box disabled.
				itemRewardList[i].SkipDisplay( m_itemsList[i], () =>
				{
					isTresureAnimEnd = true;
				} );

				// ソウルラックはスキップ中でも宝箱を閉じない
				if ( m_itemsList[i].AssetCategory == AssetData.CATEGORY.NONE && m_itemsList[i].PrizeCategory == ResultItem.PRIZE_CATEGORY.SOUL_LUCK )
				{
					while ( isTresureAnimEnd == false ) {
						yield return new WaitForEndOfFrame();
					}

					itemRewardList[i].SetTreasureBoxDisable();
				}
			} else {
				// Resets the flags for each item; isShowTresureBoxAnimEnd stays true unless a page
				// scroll starts below.
				isAnimEnd = false;
				isTresureAnimEnd = false;
				isShowTresureBoxAnimEnd = true;

				// The target moves one cell per item after the first, but it is applied only at
				// page boundaries.
				if ( i > 0 ) {
					m_ScrollPositionTarget += ( Vector3.up * m_UIGrid.cellHeight );
				}

				// Scrolls a full page when i is a multiple of the page size and more than a page
				// has been shown. Near the end, the target is clamped so the last page fills the
				// view. For example, with 4 per page and 10 items, at i = 8 only 2 remain, so the
				// target becomes 6 × cellHeight up.
				if ( DisplayedItemNum > m_itemListNum
					 && ( i % ( m_itemListNum + 1 ) ) == 0 ) {
					if ( m_itemsList.Count - i < m_itemListNum + 1 ) {
						m_ScrollPositionTarget = Vector3.up * m_UIGrid.cellHeight * ( m_itemsList.Count - ( m_itemListNum + 1 ) );
					}
					isShowTresureBoxAnimEnd = false;
					ScrollToTarget( m_ScrollPositionTarget );
					m_SpringPanel.onFinished = () => {
						isShowTresureBoxAnimEnd = true;
					};
				}

				while ( isShowTresureBoxAnimEnd == false ) {
					yield return new WaitForEndOfFrame();
				}

				UIWindow _MonsterShowModal = null;

				switch (m_itemsList [i].AssetCategory) {

				case AssetData.CATEGORY.STAR_PIECE:
				case AssetData.CATEGORY.TREASURE_EVENT:
				case AssetData.CATEGORY.ITEM:
				case AssetData.CATEGORY.MATERIAL:
				case AssetData.CATEGORY.SOUL_BERRY:

					itemRewardList [i].Display (ListPartRewardMonsterPiece.DisplayState.TREASUREMOVE, m_itemsList [i], () => {
						isTresureAnimEnd = true;
					}, false);

					while (isTresureAnimEnd == false) {
						yield return new WaitForEndOfFrame ();
					}

					// Skip is hidden while a modal is open, so it cannot change m_isSkip in the
					// middle of a modal.
					m_skipButton.SetActive (false);
					modal = UIManager.ShowModalNoBgmFade ("ModalStageClearItemGet", null, (x) => {
						itemRewardList [i].Display (ListPartRewardMonsterPiece.DisplayState.ITEM, m_itemsList [i], null, true);
						isAnimEnd = true;
					});
					modal.gameObject.GetComponent<ModalStageClearItemGet> ().InitGetItem (m_itemsList [i]);
					
					while (isAnimEnd == false) {
						yield return new WaitForEndOfFrame ();
					}
					m_skipButton.SetActive (true);

					break;

				case AssetData.CATEGORY.MONSTER:

					itemRewardList [i].Display (ListPartRewardMonsterPiece.DisplayState.TREASUREMOVE, m_itemsList [i], () => {
						isTresureAnimEnd = true;
					}, false);
					while (isTresureAnimEnd == false) {
						yield return new WaitForEndOfFrame ();
					}

					int baseMonsterId = m_itemsList [i].AssetId;
					
					Dictionary<string, object> soulAnimParam = new Dictionary<string, object> ();
					soulAnimParam.Add ("MonsterBaseId", baseMonsterId);
					soulAnimParam.Add ("ResultItem", m_itemsList [i]);
					soulAnimParam.Add ("SoulNum", m_itemsList [i].Num);
					soulAnimParam.Add ("IsTreasure", true); // 宝箱報酬
					soulAnimParam.Add ("DefaultSounds", false);
					
					m_skipButton.SetActive (false);
					_MonsterShowModal = (UIWindow)UIManager.ShowModalNoBgmFade ("ModalMonsterGetAnimation", soulAnimParam, (x) => {
						itemRewardList [i].Display (ListPartRewardMonsterPiece.DisplayState.ITEM, m_itemsList [i], null, true);
						isAnimEnd = true;
					});
					// The monster modal can also be closed by tapping outside it.
					_MonsterShowModal.CloseOnOutsideTouch = true;

					while (isAnimEnd == false) {
						yield return new WaitForEndOfFrame ();
					}
					m_skipButton.SetActive (true);

					break;

				case AssetData.CATEGORY.GAME_MONEY:

					itemRewardList[i].Display( ListPartRewardMonsterPiece.DisplayState.TREASUREOPEN, m_itemsList[i], () =>
					{
						isTresureAnimEnd = true;
					}, true );

					while ( isTresureAnimEnd == false ) {
						yield return new WaitForEndOfFrame();
					}

					// Only GAME_MONEY feeds the earned-mana counter during the normal path.
					_addGetMana( m_itemsList[i].Num );
					break;

				case AssetData.CATEGORY.MATERIAL_CHUNK:
				case AssetData.CATEGORY.SOUL_CHUNK:

					itemRewardList[i].Display( ListPartRewardMonsterPiece.DisplayState.TREASUREOPEN, m_itemsList[i], () =>
					{
						isTresureAnimEnd = true;
					}, true );

					while ( isTresureAnimEnd == false ) {
						yield return new WaitForEndOfFrame();
					}
					break;

				case AssetData.CATEGORY.MONSTER_CHUNK:

					itemRewardList[i].Display( ListPartRewardMonsterPiece.DisplayState.TREASUREOPEN, m_itemsList[i], () =>
					{
						isTresureAnimEnd = true;
					}, true );

					// Added before the wait; the chunk modal after the loop plays once for all
					// chunks.
					chunkList.Add( m_itemsList[i] );

					while ( isTresureAnimEnd == false ) {
						yield return new WaitForEndOfFrame();
					}
					break;

				case AssetData.CATEGORY.ARTIFACT:
					// With no artifact entry left, this logs and jumps to the next item. That
					// chest stays unopened, and neither the total label refresh nor
					// DisplayedItemNum++ runs for it.
					if (this.m_exDataIdx >= this.exRewardArtifacts.Count) {
						Debug.LogError("artifact err. extra rewardlist count faild. idx=" + this.m_exDataIdx + ", ex=" + this.exRewardArtifacts.Count + "");
						continue;
					}

					itemRewardList[i].Display( ListPartRewardMonsterPiece.DisplayState.TREASUREMOVE, m_itemsList[i], () =>
					{
						isTresureAnimEnd = true;
					}, false );

					while ( isTresureAnimEnd == false ) {
						yield return new WaitForEndOfFrame();
					}

					m_skipButton.SetActive(false);
					// Chains two modals: closing the item get modal opens the artifact animation.
					// isAnimEnd turns true and m_exDataIdx advances only when that second modal
					// closes.
					modal = UIManager.ShowModalNoBgmFade( "ModalStageClearItemGet", null, ( x ) =>
					{
								itemRewardList[i].Display(ListPartRewardMonsterPiece.DisplayState.ITEM, m_itemsList[i], null, true);

								isAnimEnd = false;
								Dictionary<string, object> param = new Dictionary<string, object>();
								param.Add("extraRewardArtifact", this.exRewardArtifacts[this.m_exDataIdx]);
								param.Add("getNum", this.m_itemsList[i].Num);
								param.Add("getType", ModalArtifactGetAnimation.GET_TYPE.PRESENT);
								modal = UIManager.ShowModalNoBgmFade("ModalArtifactGetAnimation", param, (y) =>
								{
										itemRewardList[i].Display(ListPartRewardMonsterPiece.DisplayState.ITEM, m_itemsList[i], null, true);
										this.m_exDataIdx ++;
										isAnimEnd = true;
								});
					});
					modal.gameObject.GetComponent<ModalStageClearItemGet>().InitGetItem(m_itemsList[i]);

					while ( isAnimEnd == false ) {
						yield return new WaitForEndOfFrame();
					}
					m_skipButton.SetActive(true);
					break;

				case AssetData.CATEGORY.NONE:
					// Only soul luck items animate here; other NONE items just advance.
					if ( m_itemsList[i].AssetCategory == AssetData.CATEGORY.NONE && m_itemsList[i].PrizeCategory == ResultItem.PRIZE_CATEGORY.SOUL_LUCK ) {
						itemRewardList[i].Display( ListPartRewardMonsterPiece.DisplayState.NONE, m_itemsList[i], () =>
						{
							isTresureAnimEnd = true;
						}, true );

						while ( isTresureAnimEnd == false ) {
							yield return new WaitForEndOfFrame();
						}
					}
					break;
				}
			}
			// Refreshes the total from StageResultManager after each item, without m_getMana,
			// which is added only at the end.
			_setTotalMana( Singleton<StageResultManager>.Instance.getPreMana() );
			DisplayedItemNum++;
		}
		isAnimEnd = false;

		if ( chunkList.Count > 0 )
		{
			Debug.LogWarning("chunk list > 0");
			// Without skipping, the chunk modal always plays. When skipping, it plays only if
			// StageResultManager reports that some monster's chunks are complete.
			bool doChunkAnimation = true;
			if ( m_isSkip == true )
			{
				Debug.LogWarning("chunk is skip");
				doChunkAnimation = false;
				int baseMonsterId = 0;
				foreach ( ResultItem chunk in chunkList )
				{
					if ( chunk.Num > 0 )
					{
						int monsterId = masterDataManager.Instance.monsterChunkIdToMonsterId( chunk.AssetId );
						Debug.LogWarning("chunk: " + chunk.AssetId + "  monster: " + monsterId);

						// Consecutive chunks of the same monster are checked once; the first
						// complete monster ends the search.
						if (monsterId != baseMonsterId) {
							baseMonsterId = monsterId;
							bool isComplete = Singleton<StageResultManager>.Instance.CompleteMonsterChunk( baseMonsterId, chunkList );
							Debug.LogWarning("monster " + monsterId + " is complete? " + isComplete);
							if ( isComplete == true ) {
								doChunkAnimation = true;
								break;
							}
						}
					}
				}
			}

			if ( doChunkAnimation == true ) {

				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("DefaultSounds", false);
				Debug.LogWarning("gogogogo!! start get monster by chunk animation!!!!");
				// Both the close callback and the animation callback set isAnimEnd, so whichever
				// fires first ends the wait.
				UIBase modalMonsterPiece = UIManager.ShowModal( "ModalMonsterPiece", param, ( x ) => isAnimEnd = true, false );
				modalMonsterPiece.GetComponent<ModalMonsterFragment>().Init( chunkList, null );
				modalMonsterPiece.GetComponent<ModalMonsterFragment>().SetAnimCallBack(() => {
					isAnimEnd = true;
				});

				while ( isAnimEnd == false ) {
					yield return new WaitForEndOfFrame();
				}

				_setTotalMana( Singleton<StageResultManager>.Instance.getPreMana() );
			}
		}

		// Skipping leaves the list at its end; otherwise it springs back to the top.
		if (m_isSkip) {
			ScrollToTarget(m_ScrollLastPosition);
		} else {
			ScrollToTarget(m_ScrollFirestPosition);
		}

		// A fixed pause; the scroll's completion is not awaited.
		yield return new WaitForSeconds( 0.6f );

		Debug.Log( "drop item animation END!!!!!!!" );


		isAnimEnd = false;

		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_RESULT_MANA_COUNT, false, true, 3);
		// Moves the earned mana into the total: with a total of 1,000 and 250 earned, the earned
		// label counts 250 to 0 while the total counts 1,000 to 1,250. Both tweens share one flag
		// and one duration. The m_totalMana and m_getMana fields are not changed here.
		CountUpAnimation( m_getManaLabel, m_getMana, 0, COUNT_ANIMATION_RATE,() =>
		{
			isAnimEnd = true;
		} );
		CountUpAnimation( m_totalManaLabel, m_totalMana, m_totalMana + m_getMana, COUNT_ANIMATION_RATE,() =>
		{
			isAnimEnd = true;
		} );

		manaEffect.transform.position = totalManaPosition.position;
		manaEffect.gameObject.SetActive( false );
		manaEffect.gameObject.SetActive( true );
		ParticleSystem[] psList = manaEffect.gameObject.GetComponentsInChildren<ParticleSystem>(true);
		foreach ( ParticleSystem ps in psList ) {
			ps.Play();
		}
		manaEffect.Play();

		while ( isAnimEnd == false ) {
			yield return new WaitForEndOfFrame();
		}

		// Dragging is allowed only when the rows overflow one page.
		if ( isItemNumOver == true ) {
			m_scrollCollider.enabled = true;
		}
		m_rewardState = ITEM_REWARD_STATE.ITEM_COMPLETE_ANIMATION;
	}

	/// <summary>
	/// Clears isPlayingPieceAnim so ITEM_COMPLETE_ANIMATION_WAITING can move on.
	/// </summary>
	void MonsterGetAnimationEnd()
	{
		isPlayingPieceAnim = false;
	}
	public override void Hide()
	{
		base.Hide();
	}

	public void OnClose()
	{
		Hide();
	}

	/// <summary>
	/// The coroutines read m_isSkip before each item, so an animation already running finishes
	/// first. The button is disabled, so skip takes effect once.
	/// </summary>
	public void OnSkip()
	{
		m_isSkip = true;

		UIUtil.SetDisableButtonWithLabel( m_skipButton, true );
	}

	/// <summary>
	/// States of the Update machine, in the order the coroutines move through them.
	/// </summary>
	enum ITEM_REWARD_STATE
	{
		NONE = 0,
		ITEM_LINE_ANIMATION,
		ITEM_LINE_ANIMATION_WAITING,
		ITEM_GET_ANIMATION,
		ITEM_GET_ANIMATION_WAITING,
		ITEM_COMPLETE_ANIMATION,
		ITEM_COMPLETE_ANIMATION_WAITING,
		END,
	}


	#region TREASURE_BOX

	/// <summary>
	/// Finds the grid by the name "GridMonsterPiece" on each call, adds a chest prefab showing its
	/// final state, and appends it to both lists so its index matches the item.
	/// </summary>
	void SkipDisplay( ResultItem data )
	{
		GameObject grid = GameObject.Find( "GridMonsterPiece" );
		GameObject targetObj = NGUITools.AddChild( grid, ( GameObject )Resources.Load( "UIPrefabs/ListPartRewardMonsterPiece" ) );
		ListPartRewardMonsterPiece obj = targetObj.GetComponent<ListPartRewardMonsterPiece>();

		obj.SkipDisplay( data, null );

		itemRewardList.Add( obj );
		itemObjList.Add( targetObj );

		grid.GetComponent<UIGrid>().repositionNow = true;
		grid.GetComponent<UIGrid>().Reposition();
	}

	/// <summary>
	/// Same as SkipDisplay, but the chest starts closed for DrawResultItem to open later.
	/// </summary>
	void ShowTresureBox( ResultItem data )
	{
		GameObject grid = GameObject.Find( "GridMonsterPiece" );
		GameObject targetObj = NGUITools.AddChild( grid, ( GameObject )Resources.Load( "UIPrefabs/ListPartRewardMonsterPiece" ) );
		ListPartRewardMonsterPiece obj = targetObj.GetComponent<ListPartRewardMonsterPiece>();

		obj.ShowTresureBox( data );

		itemRewardList.Add( obj );
		itemObjList.Add( targetObj );

		grid.GetComponent<UIGrid>().repositionNow = true;
		grid.GetComponent<UIGrid>().Reposition();
	}

	void SE_TreasureDrop()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_RESULT_TREASURE_DROP, false, true, 3 );

	}

	#endregion

	/// <summary>
	/// Tweens a number with iTween on this object and shows the rounded-up value while it runs,
	/// e.g. 100.2 shows as 101. On completion it writes the exact target and then calls cb if
	/// given.
	/// </summary>
	private void CountUpAnimation( UILabel label, int from, int to, float time, System.Action cb = null )
	{
		iTween.ValueTo( gameObject, iTween.Hash( "name", "StageClear", "from", from, "to", to, "time", time,
			"onupdate", ( System.Action<float> )(( value ) =>
			{
				label.text = string.Format( ( "{0:#,##0}" ), ( System.Math.Ceiling( value ) ) );
			}), "onupdatetarget", gameObject,
				"oncomplete", ( System.Action<float> )(( value ) =>
				{
					label.text = string.Format( ( "{0:#,##0 }" ), ( to ) );
					        if ( cb !=null ) {
			                cb();
		}
				}), "oncompletetarget", gameObject ) );
	}

	/// <summary>
	/// 季節イベント情報ボタンタップ時
	/// </summary>
	public void OnTapSeasonalInfoButton()
	{
		// The banner texture is loaded on the first tap and reused afterwards.
		if (null == this.BannerTexture)
		{
			this.BannerTexture = AssetManager.GetEventBannerTexture("bnr_seasonal_list_event");
		}

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("Banner", this.BannerTexture);
		param.Add("IsDisplayHelpButton", false);

		UIManager.ShowModal("PopupSeasonalList", param);
	}
}

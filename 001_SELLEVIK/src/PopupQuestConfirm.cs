/*
 * The partial class drives a quest confirmation popup, and Initialize either pre-builds it or
 * fills it for one stage. A call with null data counts as a preload: it sets the drop-rate labels,
 * creates the party container and item widgets once, caches button children and banner textures,
 * then returns. A call with data continues: it loads the stage master data, required items,
 * ribbons, tower item state, party indicator, hints, tutorial overlay, buttons and ranking, and
 * ends by starting LoadAfterAnimation. Fields such as WQPC, m_widgetItem, IsCached, Wavenum and
 * m_currentDungeonID keep their values between calls, so the widgets built by one call are reused
 * by the next.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public partial class PopupQuestConfirm : UIWindow 
{
	#region フィールド

	[SerializeField] private UnityEngine.GameObject[] 						BackgroundList;
	/// <summary>
	/// In the tutorial, index 1 supplies the replacement party container, item container, life bar
	/// and title label that Initialize looks up by child path.
	/// </summary>
	[SerializeField] private GameObject[] 									WrapperList;
	/// <summary>
	/// Element 0 is overwritten with the tutorial life bar when the tutorial layout is active.
	/// </summary>
	[SerializeField] private GameObject[] 									LifeBarList;
	[SerializeField] private GameObject 									InfoBoard;

	/// <summary>
	/// Reassigned to the tutorial container in tutorial mode before WQPC is created, so the party
	/// widget is parented to whichever container is current at that moment.
	/// </summary>
	[SerializeField] private GameObject 									PartyContainer;
	[SerializeField] private List<GameObject> 								AttributeHolders;
	[SerializeField] private GameObject[] 									SubButtonContainers;
	[SerializeField] private GameObject[] 									LobiButtonList;
	/// <summary>
	/// Initialize hides indices 0 and 3 of this array and of LobiButtonList, and calls SetLobiView
	/// only when indices 1 and 2 of both arrays exist.
	/// </summary>
	[SerializeField] private GameObject[] 									LobiButtonListCampaign;
	/// <summary>
	/// Index 1 is the multiplayer button; its children BetaIcon, IconBrother, Icon and multi are
	/// cached during the preload call.
	/// </summary>
	[SerializeField] private GameObject[] 									ButtonContainer;
	[SerializeField] private GameObject[] 									BottomButtonContainer;
	[SerializeField] private SwipeRotation 									m_swipeRotation;
	[SerializeField] private UIPanel 										m_swipeRotationPanel;
	[SerializeField] private GameObject 									ItemGetContainer;
	/// <summary>
	/// Index 1's local position is where the tutorial cursor is placed when the cursor type is 2.
	/// </summary>
	[SerializeField] private GameObject[] 									TutorialHelper;
	[SerializeField] private GameObject 									DailyDropArea;
	[SerializeField] private GameObject 									InEventBanner;
	[SerializeField]
	private GameObject 														m_challengeButton;
	[SerializeField]
	private GameObject[] 													m_challengeStars;
	[SerializeField]
	private UILabel 														m_soloPlayDrop;
	[SerializeField]
	private UILabel 														m_multiPlayDrop;

	[Header("For DropBooster")]
	[SerializeField]
	private GameObject[]													m_dropBoostRoot;			// ドロップブースターの見た目の親データ
	[SerializeField]
	private GameObject[]													m_dropBoostBtn;				// ドロップブースターボタンのGameobject
	[SerializeField]
	private GameObject[]													m_dropBoostUseIcon;				// ドロップブースター使用中ローディングのGameobject
	[SerializeField]
	private GameObject[]													m_dropBoostIcon;				// ドロップブースターの通常時表示のGameobject
	/// <summary>
	/// Each entry needs a UITexture and a child named "text" holding a UILabel; an entry lacking
	/// either is left unchanged on tower stages.
	/// </summary>
	[SerializeField]
	private GameObject[]													m_towerItemIcon;				// 塔イベントのアイテム使用ボタンのGameObject
	[SerializeField]
	private UILabel[]														m_dropBoostRibbon;			// ドロップブースタ
	[SerializeField]
	private GameObject														m_dropBoostOnObj;				// 積みソート中の表
	[SerializeField]
	private GameObject														m_dropBoostOffObj;				// 積みソート中の裏
	[SerializeField]
	private UILabel															m_dropBoostLabel;				// ドロップ率上昇ラベル
	[SerializeField]
	private TweenScale 														m_dropLabelTween;				// ドロップ率上昇ラベル
	[SerializeField]
	private UILabel															m_dropBoostLabel2;				// アカウント強化:ドロップブースター中

	[Header("For LifeLabel one")]
	[SerializeField] private UILabel 										m_Life_SingleLabel;				// ライフ説明
	[SerializeField] private GameObject 									m_Life_PluralLabel;				// ライフ説明
	[SerializeField] private UILabel[] 										m_Life_PluralLabelList;			// ライフ説明 多人数プレイ切り替え用ラベルリスト

	[Header("For LifeLabel two")]
	[SerializeField] private UILabel 										m_Life2_S_SingleLabel;			// ライフ説明(ソロプレイ)
	[SerializeField] private GameObject 									m_Life2_S_PluralLabel;			// ライフ説明(ソロプレイ)
	[SerializeField] private UILabel[] 										m_Life2_S_PluralLabelList;		// ライフ説明(ソロプレイ) 多人数プレイ切り替え用ラベルリスト
	[SerializeField] private UILabel 										m_Life2_M_SingleLabel;			// ライフ説明(多人数プレイ)
	[SerializeField] private GameObject 									m_Life2_M_PluralLabel;			// ライフ説明(多人数プレイ)
	[SerializeField] private UILabel[] 										m_Life2_M_PluralLabelList;		// ライフ説明(多人数プレイ) 多人数プレイ切り替え用ラベルリスト

	[Header("For Seasonal")]
	[SerializeField] private GameObject      								m_ExEpisodeObj;						// 時限EX固有の情報

	[SerializeField] private GameObject      								m_ExEpisodeEffectObj;				// 状態異常有効などのエフェクト

	#endregion


	#region メンバ

	private string 															TitleInfo = string.Empty;
	/// <summary>
	/// Starts at -1 so that the first full Initialize always counts as a dungeon change and builds
	/// the board, attribute and title.
	/// </summary>
	private int 															m_currentDungeonID = -1;
	private int																DungeonID;
	private int 															TreasureEventID;
	private int 															Attr;
	private int 															EmblemAttr; // 特性書を使った際の属性
	private bool															IsNoEvent;
	private bool															m_waitingForResponse;
	private Header															m_header;
	private TutorialOverlayManager 											TOM;
	private bool 															m_isTutorial;
	private UILabel 														Wavenum;
	private int 															MultiPartyIndex;
	private PageIndicator 													PartyIndicator;
	private WidgetQuestPartyContainer 										WQPC;
	/// <summary>
	/// Set after the first LoadPartyIndicator call, so the indicator is loaded only once for each
	/// instance of this window.
	/// </summary>
	private bool 															IsCached;
	private bool 															IsBorgIsland;
	private bool															m_myMonsterMissionCheckStop;
	private bool															m_usedBooster;						// 既にドロップブースターを使ったかどうか
	private bool 															m_Single_firstQuest;
	private bool 															m_Multi_firstQuest;
	private bool															m_isAdviceGalnovo;
	private int 															m_messageListIndex_single;
	private int 															m_messageListIndex_multi;
	private int																m_worldEventId;
	[SerializeField]
	private List<StageMessage>												m_messageList_single = new List<StageMessage>();
	[SerializeField]
	private List<StageMessage>												m_messageList_multi	= new List<StageMessage>();
	private CampaignListItem												m_lifeCampaign;						// ライフ倍加キャンペーン
	private CampaignListItem												m_confirmCampaign;					// クエストコンファーム用キャンペーン
	private TUTORIAL_STATUS 												m_tutorialStatus;
	private SELECT_PLAYMODE													m_selectMode;
	private WidgetDailyDropQuest 											WDD;
	private WorldStageMasterData											m_stageData;
	private bool															m_useBanner;						// バナーフラグ
	private bool															m_showMonsterCheckDialog;
	private bool															m_isPreloadInit;

	/// <summary>
	/// Holds the required items whose CanGoQuest is false; m_itemNumBelow is true whenever it has
	/// any entry.
	/// </summary>
	private List<WorldStageRequirementItem>									ItemNumBelowList = new List<WorldStageRequirementItem>();
	/// <summary>
	/// Reset to 0 on each full Initialize, then set to the number of required items for the stage,
	/// whether or not they are sufficient.
	/// </summary>
	private int 															UseItemCount;
	private bool															m_isPeriodOver;
	// Disp用ランキング取得
	private bool															m_rankingLoaded;
	private bool															m_isRetrievingRanking;
	[SerializeField]
	private Transform														m_rankingWidgetLocator;
	private ListPartQuestRankingUserInfo									m_rankingWidget;
	// 魔剣強化フェスタ用定義
	public const string 													FRIEND_BANNER_PATH			= "Images/Event/FriendBanner/1/FriendBanner"; 
	private GameObject														m_gameObject;
	private UITexture 														m_loadButtomMonsterTex;
	private int																m_loadButtomMonsterTexId;
	private int																m_uniqueDisplayCount;
	private UILabel															singleLife;
	private UILabel															multiLife;
	private int																m_boosterMultiRate;		// ドロップ率を格納（キャンペーン計算後）
	private int																m_multiDropRate;		// 多人数ボタンのドロップ率
	private bool															m_HasForcePopup;
	private bool															m_isVipCardPopFlg;

	private bool															m_showMultiRibon;
	private GameObject 														m_multiRibon;
	private GameObject 														m_multiBrotherIcon;
	private GameObject 														m_multiNormalIcon;
	private UILabel 														m_multiButtonLabel;
	private bool															m_isPartyEmpty;
	private bool															m_lineMulti;
	private bool															m_isBrotherOnly;
	private bool															m_isShowPartyHint;

	private MapObject														m_mapObject;
	private bool															m_transTutorial;

	private int																limitTryStartMultiPlay;

	private int 															m_currentPartyIndex;

	private bool															m_eventRibon;
	private bool															m_isSingle;
	private bool															m_isForceOpened;

	private UIBase															m_loadedSubPopWidget;

	private WorldEventInfo													m_eventInfo;
	[SerializeField]
	private UILabel 														m_ordealRestLabel;
	private int																m_lastDispTime;
	private UILabel															m_questTitle;

	private WidgetItemGet 													m_widgetItem;
	private WorldEventDifficultyInfo										m_difficultyInfo;
	private WorldTowerEventInfo											m_towerEventInfo;
	private BoostItemStatus													m_boostStatus;

	private static int														STAGE_ID_CHAOS_DRAGON = 122;

	// サイコロ回転オブジェクト
	private List<ROTATION_OBJECT>											m_rotationObjects = new List<ROTATION_OBJECT>();

	// テクスチャーリスト
	private Texture 														m_friendInviteTexture;				// 通常のバナー
	private Texture 														m_guildTexture;						// ギルド
	private Texture 														m_campaignTexture;					// クエストコンファーム用キャンペーン
	private Texture 														m_expCardTexture;					// EXPカードバナー
	private Texture 														m_bannerAbilityCard;				// アビリティカードバナー
	private Texture															m_inviteWeaponTexture;				// 魔剣強化フェスタ用バナー
	private Texture															m_comebackTexture;					// カムバックキャンペーン用バナー
	/// <summary>
	/// Set to 3 when the Vip remaining time is zero or less and banner 003 is loaded, and to 4 with
	/// banner 004 otherwise.
	/// </summary>
	private int																m_existExpCardBanner;

	//現在表示中のバナーの番号//
	private const string		SLIDE_BANNER_INVITE 	= "Bnr_QuestEvent_000";
	private const string 		SLIDE_BANNER_EXCP 		= "Bnr_QuestEvent_001";
	private const string 		SLIDE_BANNER_GUILD 		= "Bnr_QuestEvent_002";
	private const string 		SLIDE_BANNER_EXCARD1 	= "Bnr_QuestEvent_003";
	private const string 		SLIDE_BANNER_EXCARD2 	= "Bnr_QuestEvent_004";
	private const string 		SLIDE_BANNER_ARTIFACT 	= "Bnr_QuestEvent_005";
	private const string 		SLIDE_BANNER_INVITE_WEAPON 	= "Bnr_QuestEvent_008";
	private const string 		SLIDE_BANNER_COMEBACK 	= "Bnr_QuestEvent_009";

	[SerializeField] private UITexture 										HintBannerMonsterIcon;
	[SerializeField] private GameObject 									QuestStartBtn;
	[SerializeField] private List<GameObject> 								AttributeBack;
	[SerializeField] private UILabel 										ConsumeStamina;
	[SerializeField] private UILabel 										AreaName;

	[SerializeField] private Vector2[] 										PartyIndicatorPosition;

	//フィーバー時のフォント色//
	[SerializeField] private Color 											InFeverTextColor;

	//通常時のフォント色//
	[SerializeField] private Color 											NoFeverTextColor;

	[SerializeField] private GameObject 									CloseButton;


	//サブポップアップ用変数
	[Header("SubPop")]
	[SerializeField]
	private GameObject														m_subPopAdventBossCapture;			// 捕獲モンスター
	[SerializeField]
	private GameObject														m_rootWidgetAdventBossCapture;		// ※WidgetAdventBossCaptureSubPopをロード拡張するため
	[SerializeField]
	private UIPanel[] 														m_relatedSubPopAdventBossPanel;		// 捕獲モンスター・ペットモンスター
	[SerializeField]
	private UIScrollView 													m_sclViewSubPopAdventBoss;			// 捕獲モンスター
	#endregion


	#region プロパティ

	// アイテムがスタミナを超えているか 
	private bool 		m_itemNumBelow			{ get { return ItemNumBelowList != null && ItemNumBelowList.Count > 0; } }

	// アイテムを使用しているか 
	private bool 		m_isUseItem				{ get { return (UseItemCount > 0); } }

	// 開催期間が終了しているかどうか
	public bool 		IsPeriodOver			{ get { return m_isPeriodOver; } }

	// 現在のクエストがMASTER級かどうか
	private bool IsSiren
	{
		// Requires m_stageData, which is assigned only on the full (non-preload) path of
		// Initialize; the assert reports a read made before that point.
		get
		{
			DebugEx.Assert (m_stageData != null, "m_stageDataが未セット");
			// True for ORDEAL and NORMAL_TOWER_STAGE stage types only.
			return m_stageData.Type == (int)WorldStageMasterData.STAGE_TYPE.ORDEAL || m_stageData.Type == (int)WorldStageMasterData.STAGE_TYPE.NORMAL_TOWER_STAGE;
		}
	}

	// アーティファクトが有効が確認
	private bool IsArtifactActive
	{
		get
		{
			// Only the ALLOW result counts as active; every other gachable state returns false.
			ArtifactManager.GACHABLE gachable 	= Singleton<ArtifactManager>.Instance.CheckGachable();
			if (gachable == ArtifactManager.GACHABLE.ALLOW)
			{
				return true;
			}
			return false;
		}
	}

	// EXPカード強制レベルダウンポップアップ
	private bool HasForcePopup
	{
		// The Vip flag is reported on every read without being cleared, while m_HasForcePopup is
		// one-shot: after it is set to true the first read returns true and clears it, so a second
		// read returns false unless m_isVipCardPopFlg is set.
		get {
			if (m_isVipCardPopFlg)
			{
				return true;
			}
			if(m_HasForcePopup) {
				m_HasForcePopup = false;
				return true;
			}
			return false;
		}
		set { m_HasForcePopup = value; }
	}
	#endregion

	//初期化
	public override void Initialize (Dictionary<string, object> data, System.Action<Dictionary<string,object>> cb) 
	{
		base.Initialize (data, cb);

		// A null data dictionary marks a preload call, which leaves through the early return
		// below.
		m_isPreloadInit 		= data == null;

		//ドロップブースター上昇率の取得
		//キャンペーンを考慮してなく、データだけ表示すれば良い箇所
		m_multiDropRate 		= masterDataManager.Instance.CONFIRM_MULTI_BTN_RATE_TOP;
		// These labels show the raw master-data rates, before any campaign is applied.
		m_boosterMultiRate 		= masterDataManager.Instance.DROP_BOOSTER_MULTIPLIER;
		m_dropBoostLabel.text 	= string.Format(UIManager.LocalizeKey ("QUESTCONFIRM_TEXT1"),m_boosterMultiRate);
		m_dropBoostLabel2.text 	= string.Format(UIManager.LocalizeKey ("QUESTCONFIRM_TEXT1"),m_boosterMultiRate);
		m_soloPlayDrop.text 	= string.Format(UIManager.LocalizeKey ("QUESTCONFIRM_TEXT2"),m_boosterMultiRate);
		// A positive top rate is shown in the multiplayer label, which is also turned white; zero
		// or less shows the default localized text instead.
		if(m_multiDropRate > 0)
		{
			m_multiPlayDrop.text 		= string.Format(UIManager.LocalizeKey ("QUESTCONFIRM_TEXT2"),m_multiDropRate);
			m_multiPlayDrop.color 		= Color.white;
		}
		else
		{
			m_multiPlayDrop.text 		= UIManager.LocalizeKey ("QUESTCONFIRM_MULTI_BTN_RATE_DEFAULT");
		}

		// ボタン表示がまだできていないと手前のステージのトランセンを行ってしまうため
		// ボタン表示が出来次第フラグを立てる
		m_transTutorial = false;

		// Falls back to stage 1 and to "Normal" mode when the keys are absent.
		DungeonID 				= UIUtil.GetData<int> (data, "DungeonID", 1);
		string mode 			= UIUtil.GetData<string> (data, "Mode", "Normal");

		// Zero means no world event; m_eventInfo is looked up only for a positive id.
		m_worldEventId = UIUtil.GetData<int> (data, "WorldEventId", 0);

		m_isTutorial 			= UIUtil.GetData<bool>(data, "IsTutorial", false);

		m_difficultyInfo		= UIUtil.GetData<WorldEventDifficultyInfo>(data, "WorldEventDifficultyInfo", null);
		m_towerEventInfo		= UIUtil.GetData<WorldTowerEventInfo>(data, "WorldTowerEventInfo", null);
		m_isForceOpened			= UIUtil.GetData<bool>(data, "isForceOpened", false);
		m_mapObject				= UIUtil.GetData<MapObject>(data, "mapObject", null);
		m_gameObject			= gameObject;
		// Cleared on each call so event info from a previously shown stage does not carry over.
		m_eventInfo				= null;

		m_subPopAdventBossCapture.SetActive(false);

		// The tutorial layout swaps serialized references for children of WrapperList[1]; each
		// FindChild path must exist, because calling .gameObject on a null result throws.
		if (TutorialManager.Instance.IsTutorial && WrapperList[1] != null) 
		{
			SetWrapperActive(WRAP_TYPE.TUTORIAL);
			PartyContainer 		= WrapperList[1].transform.FindChild("PartyContainer_tutorial").gameObject;
			ItemGetContainer 	= WrapperList[1].transform.FindChild("wrap_tutorial/ItemGetContainer").gameObject;
			LifeBarList[0] 		= WrapperList[1].transform.FindChild("wrap_tutorial/LifeBarContainer/life_bar_normal").gameObject;
			m_questTitle = WrapperList[1].transform.FindChild("wrap_tutorial/InfoBoard/TitleText").gameObject.GetComponent<UILabel>();
		}

		ItemGetContainer.SetActive(true);

		// Created only once; because the tutorial swap above runs first, the widget is parented to
		// the tutorial container when the tutorial is active.
		if (WQPC == null)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("PopupQuestConfirm", this);
			WQPC = QuestManager.Instance.getQuestPartyContainer(null, dic);
			WQPC.ChangeParent(PartyContainer.gameObject, false);
			WQPC.EditButtonEnable(true);
		}

		// Loaded once under ItemGetContainer and told whether this call is a preload.
		if (m_widgetItem == null)
		{
			var dic = new Dictionary<string, object>();
			dic.Add("PopupQuestConfirm", this);
			dic.Add("isPreload", m_isPreloadInit);
			dic.Add("IsDispNum", true);
			m_widgetItem = (WidgetItemGet)UIManager.LoadCommonWidget("WidgetItemGet", dic, ItemGetContainer.transform);
		}

		// The preload path caches the title label and the multiplayer button children, then
		// returns before any stage-specific setup; BetaIcon is required, while the other three
		// children are optional.
		if (m_isPreloadInit)
		{
			m_questTitle = InfoBoard.transform.FindChild("TitleText").gameObject.GetComponent<UILabel>();

			m_multiRibon 		= ButtonContainer[1].transform.FindChild("BetaIcon").gameObject;

			Transform iconTransform 	= ButtonContainer[1].transform.FindChild("IconBrother");
			if (iconTransform != null)
			{
				m_multiBrotherIcon 		= iconTransform.gameObject;
			}

			iconTransform 				= ButtonContainer[1].transform.FindChild("Icon");
			if (iconTransform != null)
			{
				m_multiNormalIcon 		= iconTransform.gameObject;
			}

			iconTransform 				= ButtonContainer[1].transform.FindChild("multi");
			if (iconTransform != null)
			{
				m_multiButtonLabel 		= iconTransform.gameObject.GetComponent<UILabel>();
			}

			//ギルドバナー
			if (m_guildTexture == null)
			{														
				m_guildTexture 	= AssetManager.GetEventBannerTexture(SLIDE_BANNER_GUILD); 
			}

			//EXPカード関連
			if (m_expCardTexture == null)
			{
				// Chosen only while no texture is loaded yet, so the choice made by the first
				// preload sticks for this instance.
				var remainSecond 		= masterDataManager.Instance.userDataInfo.Vip.RemainingTimeNow;
				if (remainSecond <= 0)
				{
					m_existExpCardBanner 	= 3;
					m_expCardTexture 	= AssetManager.GetEventBannerTexture(SLIDE_BANNER_EXCARD1); 
				}
				else
				{
					m_existExpCardBanner 	= 4;
					m_expCardTexture 	= AssetManager.GetEventBannerTexture(SLIDE_BANNER_EXCARD2); 
				}
			}

			// アビリティカードバナー
			m_bannerAbilityCard 	= AssetManager.GetEventBannerTexture(SLIDE_BANNER_ARTIFACT); 

			return;
		}

		//ドロップブースター上昇率の取得
		//キャンペーンを考慮してなく、データだけ表示すれば良い箇所
		m_multiDropRate 		= masterDataManager.Instance.CONFIRM_MULTI_BTN_RATE_TOP;
		m_boosterMultiRate 		= masterDataManager.Instance.DROP_BOOSTER_MULTIPLIER;
		m_dropBoostLabel.text 	= string.Format(UIManager.LocalizeKey ("QUESTCONFIRM_TEXT1"),m_boosterMultiRate);
		m_soloPlayDrop.text 	= string.Format(UIManager.LocalizeKey ("QUESTCONFIRM_TEXT2"),m_boosterMultiRate);
		if(m_multiDropRate > 0)
		{
			m_multiPlayDrop.text 		= string.Format(UIManager.LocalizeKey ("QUESTCONFIRM_TEXT2"),m_multiDropRate);
		}
		else
		{
			m_multiPlayDrop.text 		= UIManager.LocalizeKey ("QUESTCONFIRM_MULTI_BTN_RATE_DEFAULT");
		}

		if (WQPC != null)
		{
			// When the party group changes, the callback stores the new total party index,
			// refreshes the indicator with that index converted to a position within its group,
			// and reapplies the episode effect.
			WQPC.SetPartyGrpChangedCallback((_totalPartyIdx) => 
			{
				m_currentPartyIndex = _totalPartyIdx;
				UpdatePartyIndicator();
				PartyIndicator.UpdateIndicator(userData.ConvertTotalPartyIdxToByGrp(_totalPartyIdx), true);
				SetUpEpisodeEffect();
			});
			WQPC.SetUpdatePartyEditCallBack(SetUpEpisodeEffect);
			// Runs after party editing finishes, with the edited party's total index, and keeps
			// the indicator and episode effect in step with it.
			WQPC.UpdateQuestParty((_partyIdxByTotal) => 
			{
				// パーティ編集の処理が完了後
				// -> _partyIdxByTotalは編集した後のパーティ 
				m_currentPartyIndex = _partyIdxByTotal;
				PartyIndicator.UpdateIndicator(userData.ConvertTotalPartyIdxToByGrp(_partyIdxByTotal), true);
				SetUpEpisodeEffect();
			});
			// Puts the party panel one depth step above its parent so it draws in front.
			SetPanelDepthByParent (WQPC.GetDisplayPanel(), 1);

			// Both EX episode objects start hidden; SetUpEpisodeEffect, run from the callbacks
			// above, is what can show them again.
			UIUtil.SetActive(m_ExEpisodeObj, false);
			UIUtil.SetActive(m_ExEpisodeEffectObj, false);
		}

		// 導きの地図ヒント表示条件の確認
		m_isShowPartyHint 			= IsShowPartyHint();
		// The hint decision is also published to DataAgent, where other code can read it.
		DataAgent.Instance.ShowPartyHint = m_isShowPartyHint;

		if (m_worldEventId > 0) {
			m_eventInfo = masterDataManager.Instance.getWorldEventInfoByEventId (m_worldEventId);
		}

		// Resets the period-end state and hides the ordeal remaining-time label's parent until
		// something fills it again.
		m_lastDispTime = 0;
		m_isPeriodOver = false;
		if (m_ordealRestLabel != null) {
			m_ordealRestLabel.text = string.Empty;
			m_ordealRestLabel.transform.parent.gameObject.SetActive (false);
		}

		// Every stage-type check below reads m_stageData.Type without a null check, so the stage
		// id must exist in master data.
		m_stageData 				= masterDataManager.Instance.getWorldStageMasterData (DungeonID);

		CheckForCampaigns();
		SetupChallengeButton();

		// Example: three required items with one short gives UseItemCount 3 and one new entry in
		// ItemNumBelowList, so m_itemNumBelow is true.
		UseItemCount 				= 0;
		List<WorldStageRequirementItem> itemList = QuestManager.Instance.GetNeedItemListForQuest(masterDataManager.Instance.worldQuestData.GetCurrentWorld(), DungeonID);
		if (itemList != null && itemList.Count > 0)
		{
			UseItemCount = itemList.Count;

			foreach( WorldStageRequirementItem itemData in itemList)
			{
				if ( itemData.CanGoQuest == false )
				{
					ItemNumBelowList.Add(itemData);
				}
			}
		}

		//現時点のクエストが、三獣士の六連戦の最後のクエストであるかを判定
		//マスターマッチフラグと、クエストの内容によって、リボンが表示されうる
		if (m_stageData.Type == (int)WorldStageMasterData.STAGE_TYPE.SIX_BATTLE)
		{
			CampaignListItem item 	= masterDataManager.Instance.userEtcData.GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.METAL_PARADISE);
			if(item != null)
			{
				m_eventRibon 		= true;
			}
		}
		else
		{
			bool isOpenTreasure = !TutorialManager.Instance.IsTutorial && DataAgent.Instance.GetTreasureEvent() != null;
			if (isOpenTreasure)
			{
				var treasureDrop = QuestManager.Instance.GetTreasureDropList(DungeonID, 0);
				if (treasureDrop.Count > 0)
				{
					m_eventRibon = true;
				}
			}
		}

		// On tower stages each item icon shows the special item and its use count; if the
		// tower-item flag is on but the user owns fewer than the required count, the flag is
		// turned off. Example: a use count of 2 with 1 owned, or with no entry for the item
		// (counted as 0), clears it.
		if( m_stageData.Type == (int)WorldStageMasterData.STAGE_TYPE.NORMAL_TOWER_STAGE )
		{
			for( int i=0;i<m_towerItemIcon.Length;++i )
			{
				UITexture tex = m_towerItemIcon[i].GetComponent<UITexture>();
				UILabel label = null;
				Transform labelTrs = m_towerItemIcon[i].transform.FindChild("text");
				if( labelTrs != null )
				{
					label = labelTrs.GetComponent<UILabel>();
				}
				if( tex != null && label != null && APIAgent.Instance != null 
					&& masterDataManager.Instance.worldQuestData.towerEventInfo != null )
				{
					UserItemData.SetItemTexture( masterDataManager.Instance.worldQuestData.towerEventInfo.SpecialItemId, tex );
					label.text = string.Format( UIManager.LocalizeKey("BUTTON_USE_TOWER_ITEM"), masterDataManager.Instance.worldQuestData.towerEventInfo.SpecialItemUseCount );
					if( QuestManager.Instance.IsUseTowerItem )
					{
						int num = 0;
						userData ud = masterDataManager.Instance.userDataInfo;
						Dictionary<int,int> userItems = ud.ItemList;
						if( userItems != null && userItems.ContainsKey(masterDataManager.Instance.worldQuestData.towerEventInfo.SpecialItemId))
						{
							num = userItems[masterDataManager.Instance.worldQuestData.towerEventInfo.SpecialItemId];
						}
						if( num < masterDataManager.Instance.worldQuestData.towerEventInfo.SpecialItemUseCount )
						{
							QuestManager.Instance.SetUseTowerItem( false );
						}
					}
				}
			}
		}

		// The multiplayer ribbon is shown for the beta or promotional state.
		if (MultiplayerSystem.Instance.IsBeta () || MultiplayerSystem.Instance.IsMultiPromotext ()) 
		{
			m_showMultiRibon 	= true;
		}
		// The per-dungeon event info can restrict play to multiplayer or force brother-only play;
		// this method only ever sets these flags to true.
		WorldEventInfo info = masterDataManager.Instance.getWorldEventInfo(DungeonID);
		if(info != null)
		{
			if (info.ExType == (int)WorldEventInfo.WORLD_EVENT_EXTYPE.MULTI_ONLY) 
			{
				m_lineMulti 	= true;
			}
			if (info.IsForceBrother)
			{
				m_isBrotherOnly = true;
			}
		}

		// 編集モードを初期化し、パーティ編集を可能に
		MonsterManager.PartyEditFrom 	= MonsterManager.FROM_PARTY_EDIT.FROM_QUEST;

		// Searched only once, among InfoBoard's direct children; if several children share the
		// name, the last one wins.
		if (Wavenum == null) 
		{
			foreach (Transform tr in InfoBoard.transform) 
			{
				if (tr.name.Equals ("WaveNum")) 
				{
					Wavenum = tr.gameObject.GetComponent<UILabel> ();
				}
			}
		}

		// First-challenge flags come from the difficulty info only when it belongs to this same
		// stage.
		if (m_difficultyInfo != null)
		{
			if(DungeonID == m_difficultyInfo.WorldStageId)
			{
				m_Single_firstQuest 	= ! m_difficultyInfo.HasSingleChallenged;
				m_Multi_firstQuest 		= ! m_difficultyInfo.HasMultiChallenged;
			}
		}

		WindowIndicator windowInd 	= UIManager.GetWindow ("WindowIndicator") as WindowIndicator;
		if (windowInd != null)
		{
			m_header 			= windowInd.header;
			m_header.ToggleBlur(false);
		}

		// Board, attribute and title are rebuilt only when the dungeon differs from the last one
		// shown; for the same dungeon only the event hint is replayed outside Normal mode.
		if (m_currentDungeonID != DungeonID)
		{
			// 前回と違うdungeonにかわった場合はpartyが切り替わる場合がある
			m_currentDungeonID 	= DungeonID;

			Attr 				= DataAgent.Instance.GetAttr (DungeonID);
			// Example: a stored attribute of 3 becomes index 2, while 0 stays 0.
			Attr 				= Attr > 0 ? Attr-1 : Attr; // (1~6)->(0~5)

			EmblemAttr			= DataAgent.Instance.GetEmblemAttr (DungeonID);

			if (!IsCached)
			{
				LoadPartyIndicator ();
				IsCached 		= true;
			}

			TitleInfo 			= QuestManager.Instance.GetNormalQuestTitle (DungeonID);

			if (mode == "Normal")
			{
				PartyContainer.SetActive(true);
				BuildInfoBoard (false);
			}
			else
			{
				BuildEventBoard ();
				// 古いクエストでID取得できないもの以外
				if (data != null)
				{
					StartCoroutine(ShowEventHint());
				}
			}
		}
		else
		{
			if(mode != "Normal")
				StartCoroutine (ShowEventHint ());
		}

		UpdatePartyIndicator();

		if(!Singleton<ArtifactManager>.Instance.IsEnableDeck())
		{
			// Index 0 is used when the artifact deck is disabled, and index 1 when it is enabled.
			PartyIndicator.AdjustPosition(PartyIndicatorPosition[0].x, PartyIndicatorPosition[0].y, 0.0f);
		}
		else
		{
			PartyIndicator.AdjustPosition(PartyIndicatorPosition[1].x, PartyIndicatorPosition[1].y, 0.0f);
		}

		// Starts from the last used party, replacing any index the callbacks stored earlier.
		m_currentPartyIndex			= DataAgent.Instance.LastUsedParty;

		PartyIndicator.UpdateIndicator(userData.ConvertTotalPartyIdxToByGrp(m_currentPartyIndex), false);
		// Moves the indicator to the no-blur layer and one depth step above its parent so it stays
		// sharp and in front.
		UIUtil.RecursiveLayerChange (PartyIndicator.gameObject.transform, UIManager.LayerNoBlur);
		SetPanelDepthByParent (PartyIndicator.gameObject.GetComponent<UIPanel>(), 1);

		if(WQPC != null)
		{
			WQPC.ScrollLock(true);
		}

		// トランセン(パーティチュートリアル)
		if (TutorialManager.Instance.NeedPopupTransTutorialPartyMessage() && DungeonID != masterDataManager.Instance.transSkillTutorialStageId)
		{
			TutorialManager.Instance.PopupTransTutorialPartyMessage();
		}

		if (data != null && IsShowPartyHint())
		{
			DataAgent.Instance.ShowPartyHint = true;

			// マップ移動がない時は直接表示
			StartCoroutine(ShowPartyHint());
		}

		// トランセンスキル(パーティチュートリアル)
		if (TutorialManager.Instance.NeedTransSkillTutorial() && DungeonID == masterDataManager.Instance.transSkillTutorialStageId)
		{
			StartCoroutine(StartTransSkillTutorial());
		}
		else if (WorldMapDataManager.Instance.IsWorldMapLoaded())
		{
			StartCoroutine(ShowIslandHint());
		}

		// チュートリアル中クエスト
		if (m_isTutorial)
		{
			// Cursor type 2 is chosen once the tutorial sequence has reached ACTIONICON_READY, and
			// only then is the overlay shown; type 1 shows no overlay here.
			int tutorialCursorType 	= (TutorialManager.Instance.Sequence >= TutorialManager.TUTORIAL_SEQ.ACTIONICON_READY) ? 2 : 1;
			if( tutorialCursorType == 2 ){
				Dictionary<string, object>dic = new Dictionary<string, object>();
				Vector3 PartyPos 			= TutorialHelper [1].transform.localPosition;
				dic.Add ("CursorPos", PartyPos);
				dic.Add ("CursorType", 2);
				TOM 						= UIManager.ShowOverlay("TutorialOverlay", dic).GetComponent<TutorialOverlayManager> ();
			}
			// The tutorial hides the party indicator and close button so only the guided action is
			// available; outside the tutorial the daily drop banner is set up.
			PartyIndicator.gameObject.SetActive (false);
			CloseButton.SetActive (false);
		}
		else
		{
			PartyIndicator.gameObject.SetActive (true);
			CloseButton.SetActive (true);
			DoDailyDropBanner ();
		}

		// ${0}を使用します
		SetConsumptionInfo ();

		// 原初ミッション用
		if (m_eventRibon)
		{
			// The banner is only switched on here, never switched off.
			InEventBanner.SetActive (true);
		}

		// Lobi用
		LobiButtonList[0].SetActive(false);
		LobiButtonList[3].SetActive(false);
		LobiButtonListCampaign[0].SetActive(false);
		LobiButtonListCampaign[3].SetActive(false);
		if (LobiButtonList [1] != null && LobiButtonList [2] != null && LobiButtonListCampaign [1] != null && LobiButtonListCampaign [2] != null && !masterDataManager.Instance.tutorialData.IsTutorial)
		{
			// The Lobi view is built only when recording is supported, outside the tutorial, and
			// all four middle buttons exist.
			if (RecWrapper.Instance.IsSupported)
			{
				SetLobiView();
			}
		}



		if(!m_isPreloadInit)
		{
			PopupVipCardMerchant(true);
		}

		// ドロップブースターのポップアップの表示
		SetBoostItemInfo ();
		//ボタン表示
		SetButtonView ();
		SetBottonButtonView ();

		// 推奨モンスター表示用データセット
		// 魔剣強化フェスタ用処理
		if (WQPC != null && (m_isAdviceGalnovo || m_stageData.Type == (int)WorldStageMasterData.STAGE_TYPE.ORDEAL))
		{
			WQPC.SetForAdventHint (DungeonID, m_loadButtomMonsterTexId);
		}
		else
		{
			WQPC.SetForAdventHint (0, 0);
		}

		// Re-lays out the indicator grid after the visibility and position changes above.
		PartyIndicator.GridReposition ();

		// 連鎖ミッションチェック
		if (QuestManager.Instance.CheckMyMonsterWebViewRead (DungeonID))
		{
			m_myMonsterMissionCheckStop	= true;
		}

		// サブ取得持ち物表示
		if (WQPC != null)
		{
			WQPC.UpdateLoadButtons (false, 0);
		}

		// Disp用ランキング取得
		CheckRankingData();

		// The final step passes the original data and callback on to the post-animation loader.
		StartCoroutine (LoadAfterAnimation (data, cb));
	}

}

/*
 * Funnels the game's server traffic through one persistent Unity component that owns fixed pools
 * of request objects and drives them every frame. Awake builds one OAuth access, one purchase
 * access, seven general APIAccess slots and three chat slots. Access and AccessChatServer claim
 * the first free slot, load it and show a spinner, and Update starts a coroutine for every slot
 * that reports IsReady. Reserved requests wait in a separate list that keeps one entry per ID and
 * pops oldest first. The class also builds help and policy URLs from the server root, schedules
 * local push notifications, and routes purchase retry results through the callback checker so that
 * completed product IDs are reported on the next Update.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class APIAgent : MonoBehaviour
{
	public const int		APP_VERSION								= 1008;
	public const string		APP_ID_FOR_IOS							= "IOS_APP_ID";
	public const string		APP_ID_FOR_ANDROID						= "ANDROID_APP_ID";
	/// <summary>
	/// Unlike the iOS and Android IDs, this value is a full store URL, which OpenAppStore hands
	/// straight to Application.OpenURL.
	/// </summary>
	public const string		APP_ID_FOR_AU							= "auonemkt://details?id=AU_APP_ID";

	//------------------------------------------------------------
	private const int MAX_REQUEST_BUFFER 	= 7;// リクエスト実行バッファの数

	/// <summary>
	/// Size of the m_accessChatServer pool; while all three chat slots are busy, a further
	/// AccessChatServer call fails and fires its error callback.
	/// </summary>
	private const int MAX_CHAT_REQUEST_BUFFER = 3;//リクエスト実行バッファの数
	// ワールドマップなどで使用するエンドレスのデッキ数
	public const int ENDLESS_DECK_MAX = 3;

	private const float DEBUG_TIME_SCALE_FAST = 10.0f;
	private const float DEBUG_TIME_SCALE_NORMAL = 1.0f;
	private const float DEBUG_TIME_SCALE_SLOW = 0.2f;

    /// <summary>
    /// Filled by the Instance getter from the same GameObject; purchase retry callbacks are queued
    /// through it and not run on the calling thread.
    /// </summary>
    public	APIAccessCallbackChecker	m_callbackChecker;


	//! _IOS_Define_Setting_ユーザーシステム設定
	//! ユーザーシステムの単一インスタンス
	private			static APIAgent		instance		= null;

	/// <summary>
	/// Lazy singleton: the first read scans the scene with FindObjectOfType and caches the result,
	/// along with the checker on that object; if no APIAgent exists yet, it returns null and the
	/// next read scans again.
	/// </summary>
	public static APIAgent Instance{
		get{
			if (instance == null){
				instance = (APIAgent)GameObject.FindObjectOfType(typeof(APIAgent));
				if (instance != null) {
					instance.m_callbackChecker = instance.gameObject.GetComponent<APIAccessCallbackChecker>();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// Read again on every call, so each URL helper below picks up whatever root NpAddrController
	/// returns at that moment.
	/// </summary>
	public string ServerPath {
		get {
			return NpAddrController.GetApiRootUrl();
		}
	}

	public string ActivityPath {
		get {
			return NpAddrController.GetActiveControllerUrl();
		}
	}

	/// <summary>
	/// Fixed at true, so every IsOnline check in Update and in the push methods below always
	/// passes.
	/// </summary>
	public bool IsOnline							{get{return true;}}

	/// <summary>
	/// The flag properties from here on return fixed values and do not read the serialized
	/// inspector fields declared further down.
	/// </summary>
	public bool IsSystemLog							{get{return false;}}
	public bool IsAccessLog							{get{return false;}}
	public bool IsDataLog							{get{return false;}}
	public bool IsLocalLog							{get{return false;}}
	public bool IsMasterLog							{get{return false;}}
	public bool IsJsonLog							{get{return false;}}
	public bool IsForceSafeMode						{get{return false;}}
	public bool UseEditorWebView					{get{return false;}}
	public bool IsDummyAccessError					{get{return false;}}
	public bool IsDummyAccessWarning				{get{return false;}}
	public bool IsDummyApplicationError				{get{return false;}}
	public bool IsDummyBlockedUser					{get{return false;}}
	public bool IsDummyMaintenance					{get{return false;}}
	public bool IsDummyApplicationUpdate			{get{return false;} set{isDummyApplicationUpdate = value;}}
	public bool IsDummyMasterDataUpdate				{get{return false;} set{isDummyMasterDataUpdate = value;}}
	public bool IsDummyAssetBundleUpdate			{get{return false;} set{isDummyAssetBundleUpdate = value;}}
	public bool IsDummyOAuthError					{get{return false;}}
	public bool IsDummyAgeError						{get{return false;}}
	public bool IsDummyEventMaintenance 			{get{return false;}}
	public bool IsSaveLocalData						{get{return false;}}
	public bool IsLocalNoticeOff					{get{return false;}}
	public bool IsBattleForceWin					{get{return false;} set{isBattleForceWin = false;}}
	public bool IsBattleForceBeat					{get{return false;} set{isBattleForceBeat = false;}}
	public bool IsBattleTimeOff						{get{return false;} set{isBattleTimeOff = false;}}
	public bool IsBattleColorChange					{get{return false;} set{isBattleColorChange = false;}}
	public bool IsBlueScreenOff						{get{return false;} set{isBlueScreenOff = false;}}
	public bool IsTestResult						{get{return false;}}
	public bool IsEnsureEnemy						{get{return false;}}
	public bool IsJsonGcOff							{get{return false;}}
	public bool IsAccessPrecheckOff					{get{return false;}}
	public bool IsVersionCheckOff					{get{return false;}}
	public bool IsUseAssetBundle					{get{return true;}}
	public bool IsUseStorePurchase					{get{return true;}}
	public bool IsTutorialForLocal					{get{return false;} set{isTutorialForLocal = value;}}
	public bool IsLockedEventDungeonRandom			{get{return false;}}
	public bool IsSpecialBossClearForNextClearDungeon	{get{return false;}}
	public bool IsSpecialBossForceClear				{get{return false;}}
	public int LocalSealDungeonType					{get{return 0;}}
	public int GachaMonsterForLocal					{get{return 0;}}
	public int DummyMaintenanceErrorType			{get{return 0;}}
	public int TutorialStepForLocal					{get{return 0;}	set{tutorialStepForLocal = value;}}
	public float AccessDummyDelay					{get{return 0;}}
	public int EventId								{get{return 0;}}
	public int BattleHistoryId						{get{return 0;}}
	public bool IsSkillCheck						{get{return false;}}
	public bool IsDummyModeForColosseum				{get{return false;}}
	public bool IsDisableLocation					{get{return false;}}
	public bool IsSeLog								{get{return false;}}

	// ユーザーID
    int _userId = 0;
    /// <summary>
    /// Stays 0 until SetUserId is called; nothing else in this class writes it.
    /// </summary>
    public int userId{ get{ return _userId; } }

	public void SetUserId( int id )
	{
		_userId = id;
	}

	/// <summary>
	/// IOS, ANDROID and AU_MARKET get the same numbers here as in PLATFORM (1, 2, 3), because NONE
	/// takes 0 and PLATFORM starts at IOS=1.
	/// </summary>
	public enum OS_TYPE
	{
		NONE=0,
		IOS, //! IOS版 and New android 版(Russia)-> Use IOS
		ANDROID,
		AU_MARKET,
	}
	public enum PLATFORM
	{
		IOS=1, //! IOS版 and New android 版(Russia)-> Use IOS
		ANDROID,
		AU_MARKET,
	}
	/// <summary>
	/// Fixed to ANDROID, so OpenAppStore always takes the Android branch and never the direct-URL
	/// branch.
	/// </summary>
	public  PLATFORM Platform {
		get {
			return PLATFORM.ANDROID;
		}
	}

	/// <summary>
	/// Fixed to ANDROID, so IsIOS is always false and IsANDROID always true.
	/// </summary>
	public OS_TYPE OsType {
		get {
			return OS_TYPE.ANDROID;
		}
	}

	public bool IsIOS{
		get{
			return (OsType == OS_TYPE.IOS);
		}
	}

	public bool  IsANDROID{
		get{
			return OsType == OS_TYPE.ANDROID;
		}
	}

	//------------------------------------------------------------
	//! 外部dbファイル利用設定
	[SerializeField]
	public bool isOnline = true;
	[SerializeField]
	public bool isUseAssetBundle = true; //!< embeded data & config param

	//! IOS Build
	[SerializeField]
	public bool isUseStorePurchae = true;
	[SerializeField]
	public bool isVersionCheckOff;

	/// <summary>
	/// Inspector log switches; the matching Is...Log properties above return false whatever these
	/// hold.
	/// </summary>
	[SerializeField]
	private bool isSystemLog; //!< アクセスシステムログを表示する
	[SerializeField]
	private bool isAccessLog; //!< アクセス処理ログを表示する
	[SerializeField]
	private bool isDataLog; //!< アクセスデータログを表示する
	[SerializeField]
	private bool isLocalLog; //!< LocalDBアクセスログを表示する
	[SerializeField]
	private bool isMasterLog; //!< マスタDBアクセスログを表示する
	[SerializeField]
	private bool isJsonLog; //!< Jsonデータログを表示する
	[SerializeField]
	private bool isForceSafeMode; //!< 強制的にセーフモードで動作させる
	[SerializeField]
	private bool useEditorWebView;//!< エディター内のWebViewでも作動させる
	//------------------------------------------
	[SerializeField]
	private bool isDummyAccessError; //!< アクセスエラーを強制的に発生

	[SerializeField]
	private bool isDummyAccessWarning; //!< アクセス警告を強制的に発生

	[SerializeField]
	private bool isDummyApplicationError; //!< アプリケーションエラーを強制的に発生

	[SerializeField]
	private bool isDummyBlockedUser; //!< ブロックされたユーザーを強制的に発生

	[SerializeField]
	private bool isDummyMaintenance; //!< メンテナンス中を強制的に発生
	[SerializeField]
	private bool isDummyApplicationUpdate; //!< アプリケーションアップデート中を強制的に発生
	[SerializeField]
	private bool isDummyMasterDataUpdate; //!< マスターデータアップデート中を強制的に発生
	[SerializeField]
	private bool isDummyAssetBundleUpdate; //!< アセットバンドル中を強制的に発生
	[SerializeField]
	private bool isDummyOAuthError;	 //!< OAuthエラーを強制的に発生
	[SerializeField]
	private bool isDummyAgeError; //!< アクセスエラーを強制的に発生
	[SerializeField]
	private bool isDummyEventMaintenance; //!< イベントメンテナンスを強制的に発生

	[SerializeField]
	private bool isSaveLocalData; //!< ローカルにJsonを保存する
	[SerializeField]
	private bool isLocalNoticeOff; //!< お知らせを表示しない
	//------------------------------------------
	[SerializeField]
	private bool isBattleForceWin; //!< バトル用: 必ずプレイプレイヤーの勝利
	[SerializeField]
	private bool isBattleForceBeat; //!< バトル用: 倒されるとゲームセット
	[SerializeField]
	private bool isBattleTimeOff; //!< バトル用: ２分経過してもゲームセットしない
	[SerializeField]
	private bool isBattleColorChange; //!< バトル用: 攻撃側と処理側を逆にする
	/// <summary>
	/// Declared without [SerializeField], so as a private field Unity neither shows nor saves it,
	/// unlike its neighbours.
	/// </summary>
	private bool isBlueScreenOff; //!< バトル用: たまに攻撃が青色になる演出のオン・オフ
	[SerializeField]
	private bool isTestResult; //!< バトル用: テイミング確認用リザルト報酬を取得し続ける
	[SerializeField]
	private bool isEnsureEnemy; //!< XCODE以外の初期遷移バトル（ヒカリのワルトワール）で敵が必ずスペシャルにする

	[SerializeField]
	private bool isJsonGcOff;
	[SerializeField]
	private bool isAccessPrecheckOff;

	[SerializeField]
	private bool isTutorialForLocal; //!< ローカル用: チュートリアル開始時にダウンロード画面に飛ばす
	[SerializeField]
	private bool isLockedEventDungeonRandom; //!< ローカル用: 予選時にランダムな母国のダンジョンが選ばれることを強制

	[SerializeField]
	private bool isSpecialBossClearForNextClearDungeon; //!< ローカル用: 次にクリアするダンジョンを必ずSPボスクリアにする
	[SerializeField]
	private bool isSpecialBossForceClear; //!< ローカル用: 契約限定スペシャル討伐のステージ全クリア＆メダル配布

	[SerializeField]
	private int localSealDungeonType;

	[SerializeField]
	private int gachaMonsterForLocal;

	//------------------------------------------
	[SerializeField]
	private int dummyMaintenanceErrorType; //!< メンテナンスエラーの種類 0～2 ほか 99で特殊な通信エラー画面
	[SerializeField]
	//for quest,special,tutorial
	private int tutorialStepForLocal; //!< チュートリアル ステップ		


	// オフライン版の振る舞いをエミュレートする
	[SerializeField]
	private float accessDummyDelay; //!< オフライン版ローカルデータをn秒後に表示（ローカルテスト用）

	//------------------------------------------
	[SerializeField]
	private int eventId; //! For Debug Event Quest

	[SerializeField]
	private int battleHistoryId; //! For Quest IsDebugShowResult

	[SerializeField]
	private bool isFastOnPlay;

	[SerializeField]
	private bool isSkillCheck;

	//!< コロシアム：プレイヤーとAIを反転させてローカル作動させる
	[SerializeField]
	private bool isDummyModeForColosseum;

	//!< GPS使わない
	[SerializeField]
	private bool isDisableLocation;

	[SerializeField]
	private bool isSeLog; //!< SEログを表示する

	//------------------------------------------------------------
	private APIAccessOAuth 	m_oAccessOAuth;
	/// <summary>
	/// The single purchase slot; AccessPurchase refuses a second purchase while this one still
	/// reports IsValid.
	/// </summary>
	private APIAccessPurchase 	m_oAccessPurchase;
	private APIAccessChat[]		m_accessChatServer;
	/// <summary>
	/// General request pool of seven, built in Awake. A slot counts as free while IsValid is false,
	/// and GetFreeAccess hands out the lowest free index.
	/// </summary>
	private APIAccess[]		m_oaAccess;

	/// <summary>
	/// Reservation queue filled by PushAccessReserve and drained from the front by
	/// PopAccessReserve; it holds at most one entry per API ID.
	/// </summary>
	private List<APIAccessReserve>	m_oListAccessReserve;


	/// <summary>
	/// Product IDs waiting to be reported; created in Awake, so adding to it before Awake has run
	/// throws. Update sends every entry and then clears the list.
	/// </summary>
	private List<string>	m_oListProductId;

	// この名前のリストの時刻はリクエスト時の時刻にリセットしない
	//
	private List<APIAccessId.ID> m_notResetWorldMapTimerAPIs = new List<APIAccessId.ID>( new APIAccessId.ID[]{
		APIAccessId.ID.SYSTEM_GET_GLOBAL_ANNOUNCEMENT,// システム お知らせ取得
		APIAccessId.ID.SYSTEM_ACCEPT_GLOBAL_ANNOUNCEMENT,// システム お知らせ 了承
		APIAccessId.ID.SYSTEM_REPORT_GENERAL_LOG,// システム システム統一ログ報告
		APIAccessId.ID.SYSTEM_REPORT_SYSTEM_INFO,// システム システム情報報告
		APIAccessId.ID.SYSTEM_GET_ASSET_BUNDLE_INFO,// システム アセットバンドル取得
		APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_DATA,// システム 完成度取得
		APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_REWARD_DATA,// システム 到達報酬データを取得
		APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_MONSTER,// システム 完成度 モンスター
		APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_REWARD,//システム 到達報酬獲得
		APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_SERIES_REWARD,// システム 全シリーズ獲得報酬取得
		APIAccessId.ID.SYSTEM_GET_USER_PROFILE_INFO,// システム ユーザーのお気に入りの ユーザープロフィール情報を取得
		APIAccessId.ID.API_RANKING_LIST,// コロシアムランキング取得処理
		APIAccessId.ID.API_ArenaTop,// アリーナトップ情報取得
		APIAccessId.ID.CHAMPIONSHIP_TOP,// 終リ：TOP参照
		APIAccessId.ID.CHAMPIONSHIP_MATCH_ENTRY,// 終リ：予選エントリー
		APIAccessId.ID.CHAMPIONSHIP_MATCH_STATUS,// 終リ：予選ステータス
		APIAccessId.ID.CHAMPIONSHIP_ROUND_CONFIRM,// 終リ：戦闘情報（ラウンド確定）
		APIAccessId.ID.CHAMPIONSHIP_BATTLE_RESULT,// 終リ：勝敗結果の報告
		APIAccessId.ID.CHAMPIONSHIP_BATTLE_HISTORY,// 終リ：対戦履歴一覧取得
		APIAccessId.ID.CHAMPIONSHIP_SCHEDULE,// 終リ：スケジュール取得
		APIAccessId.ID.CHAMPIONSHIP_ADVICE,// 終リ：アドバイス取得
		APIAccessId.ID.MONSTER_ASSETBUNDLE,// その他 モンスターアセットバンドルデータ取得処理
		APIAccessId.ID.WEAPON_ASSETBUNDLE,// その他 武器アセットバンドルデータ取得処理
		APIAccessId.ID.AFGACHA_GET_LIST, // 覚醒系：覚醒マナ消費ガチャストア
		APIAccessId.ID.AFGACHA_GET_ARTIFACT_LIST,// 覚醒系：幻石消費ガチャストア
		APIAccessId.ID.AFGACHA_GET_HISTORY_LIST,// 覚醒系：武戦士・蝕 ガチャ履歴
		APIAccessId.ID.SAVE_ONCE_STATUS,// お気に入りステージ保存取得
		APIAccessId.ID.WORLD_UNDERGROUND_STAGE_INFO, // 地上10F取得処理
		APIAccessId.ID.CHAT_GET_LIST,//チャットサーバのリスト取得
		APIAccessId.ID.CHAT_SEND_MESSAGE,//チャット送信
		} );
	/// <summary>
	/// Exposes the checker that the Instance getter looked up; it stays null if this object was
	/// never reached through Instance.
	/// </summary>
	public APIAccessCallbackChecker CallbackChecker {
		get {
			return m_callbackChecker;
		}
	}

	/// <summary>
	/// Skips IDs already queued, so calling this twice with the same ID before the next Update
	/// reports it only once.
	/// </summary>
	public void AddOListProductId(string productId)
	{
		if(!m_oListProductId.Contains(productId))
			m_oListProductId.Add (productId);
	}

	/// <summary>
	/// Indexed by the int value of the URL enum, so the order and count (15) must stay in step with
	/// it. Entries ending in '=' expect the caller to append a value, e.g. URL_ARTIFACT_HELP (7)
	/// yields ServerPath + "artifact/Help?type=".
	/// </summary>
	private string[] m_urlList = new string[]{
		"arena/Help",
		"scoreEvent/Help",
		"rebirth/Help",
		"rebirth/Howto",
		"divine/Howto",
		"championship/Help?type=",
		"championship/Notice",
		"artifact/Help?type=",
		"awaken/Help",
		"topaz/Help",
		"singleEvent/Help",
		"underground/Help",
		"undergroundSp/Help",
		"championshipStamp/Help",
		"gacha/SeasonalMonsterInfo?mcId=" };
	/// <summary>
	/// Each member's position selects its entry in m_urlList through GetUrl; adding a member needs
	/// a matching string at the same index.
	/// </summary>
	public enum URL
	{
		URL_PVP_INFO = 0,
		URL_SOLOTOWR_INFO,
		URL_REBIRTH_INFO,
		URL_REBIRTH_HOWTO,
		URL_DIVINE_HOWTO,
		URL_CHAMPIONSHIP_INFO,
		URL_CHAMPIONSHIP_NOTICE,
		URL_ARTIFACT_HELP,
		URL_AWAKEN_HELP,
		URL_TOPAZ_HELP,
		URL_MIRAGE_HELP,
		URL_UNDERGROUND_HELP,
		URL_UNDERGROUND_COLLABO_HELP,
		URL_CHAMPIONSHIP_STAMP_HELP,
		URL_SEASONAL_INFO,
	}

	//------------------------------------------------------------
	//!< アクセスマネージャーインスタンス生成処理
	void Awake()
	{

		
		// Counts every object carrying the "APIAgent" tag. When there is more than one, this newer
		// copy destroys itself and returns before building any pools, so the surviving agent keeps
		// its in-flight requests. An untagged agent is never matched by this check.
		GameObject[] lst = GameObject.FindGameObjectsWithTag("APIAgent");
		if( lst.Length > 1 ) {
			GameObject.Destroy(gameObject);
			return;
		}
	
		// Keeps the pools, reservations and singleton alive across scene loads.
		GameObject.DontDestroyOnLoad( this.gameObject );

		
		// uuidセット
		if( PlayerPrefs.HasKey( "uuid" ) ) {
			string oauthToken = PlayerPrefs.GetString( "uuid" );
		} else {
		}

		m_oAccessOAuth = new APIAccessOAuth();
		m_oAccessPurchase = new APIAccessPurchase();
		// Every slot is created up front, so GetFreeAccess, IsActive and the other scans can call
		// IsValid without null checks.
		m_oaAccess = new APIAccess[MAX_REQUEST_BUFFER];
		for(int i = 0; i < m_oaAccess.Length; ++i )
			m_oaAccess[i] = new APIAccess();

		m_accessChatServer = new APIAccessChat[MAX_CHAT_REQUEST_BUFFER];
		for(int i = 0; i < m_accessChatServer.Length; ++i )
			m_accessChatServer[i] = new APIAccessChat();

		// Starts empty; only PushAccessReserve adds entries.
		m_oListAccessReserve = new List<APIAccessReserve>();

		m_oListProductId = new List<string>();
	}

	void Start()
	{

	}

	//!< アクセス処理実行
	void Update()
	{

        // Drains queued product IDs first; the list is cleared only after the loop, since removing
        // items inside a foreach over it would throw.
        if (m_oListProductId.Count > 0)
        {
            foreach (string productId in m_oListProductId)
                SendProductIdForPartyTrack(productId);
            m_oListProductId.Clear();
        }

		// Starts the launch coroutine once OAuth is valid and waiting. LaunchProcessStarted is
		// called even when offline, so the condition does not fire again on the next frame.
		if ((m_oAccessOAuth.IsValid() == true) && (m_oAccessOAuth.IsWaitLaunchStart() == true)) {
			if (IsOnline == true) {
				NpLaunchProcess lp = NpComponentManager.GetComponent<NpLaunchProcess>();

				StartCoroutine(lp.launchProcess());
			}

			m_oAccessOAuth.LaunchProcessStarted();
		}

		// The OAuth and purchase slots are ticked directly every frame, not through coroutines.
		m_oAccessOAuth.Update();

		m_oAccessPurchase.Update();
 
		// Any general slot that reports IsReady on this frame gets a coroutine started for its
		// Update.
		for(int i = 0; i < m_oaAccess.Length; ++i ){
			if( m_oaAccess[i] != null && m_oaAccess[i].IsReady() ){
				StartCoroutine(m_oaAccess[i].Update());
			}
		}

		// The chat pool is driven the same way, independently of the general pool.
		for(int i = 0; i < m_accessChatServer.Length;++i){
			if(m_accessChatServer[i] != null && m_accessChatServer[i].IsReady()){
				StartCoroutine(m_accessChatServer[i].Update());//!< APIAccessChatで
			}
		}
	}

	/// <summary>
	/// Lets a caller drive an APIAccess that does not come from the pool, using the same IsReady
	/// gate that Update applies.
	/// </summary>
	public void StartAccess(APIAccess access)
	{
		if(access != null && access.IsReady()){
			StartCoroutine(access.Update());
		}
	}

	// OAuth連携アクセス
	public bool AccessOAuth( Component client, string strSuccessCB, string strErrorCB )
	{
		// Only one OAuth request can be pending. A second call while it is valid logs, fires the
		// named error callback through SendMessage if both the client and the name are given, and
		// returns false.
		if( m_oAccessOAuth.IsValid() == false ) {
			m_oAccessOAuth.SetAccess( client, strSuccessCB, strErrorCB );
			ReadyForAccess( client, true, true );
			return true;
		}
		else {
			Debug.LogError("% FATAL ERROR:m_oAccessOAuth still remaining...");

			if( client != null && !string.IsNullOrEmpty(strErrorCB) ) {
				client.SendMessage(strErrorCB);
			}
		}

		return false;
	}

	// 購買処理
	[Obsolete("use PurchaseManager.Purcahse ")]
	public bool AccessPurchase( string productId, Component client, string strSuccessCB, string strErrorCB, string strCancelCB )
	{
		// Same single-slot rule as AccessOAuth, applied to the purchase slot; both spinner flags
		// are forced on.
		if( m_oAccessPurchase.IsValid() == false ) {
			m_oAccessPurchase.SetAccess( productId, client, strSuccessCB, strErrorCB, strCancelCB );
			ReadyForAccess( client, true, true );
			return true;
		}
		else {
			Debug.LogError("% FATAL ERROR:m_oAccessPurchase still remaining. productId:" + productId);

			if( client != null && !string.IsNullOrEmpty(strErrorCB) ) {
				client.SendMessage(strErrorCB);
			}
		}
		
		return false;
	}

	// クライアントアクセス
	public bool Access( APIAccessId.ID id, Component client = null, string strSuccessCB = null, string strErrorCB = null, APIAccessParameter param = null, bool isRetry = false )
	{
		// Takes the lowest-indexed free slot, or null when all seven are busy.
		APIAccess oAccess = GetFreeAccess();
		
		if( oAccess != null ) {
			// ワールドマップ用のリクエスト以外はリクエストのたびに時機をリセットする
			if (m_notResetWorldMapTimerAPIs.Contains(id) == false) {
				DataAgent.Instance.ResetWorldInitTimer();
				DataAgent.Instance.ResetTowerInitTimer();
			}
			oAccess.SetAccess( id, client, strSuccessCB, strErrorCB, param, isRetry );
			// Option bits 2 and 4 of the loaded request become the block and indicator flags; only
			// the indicator flag changes what ReadyForAccess does.
			ReadyForAccess( client, oAccess.CheckOption( 2 ), oAccess.CheckOption( 4 ) );

			return true;
		}
		else {
			// When the pool is full, the log lists the IDs of busy slots, e.g. "current id: X
			// running ids: A, B, ", and the error callback fires so the caller is not left
			// waiting.
			string strLog = "current id: "+id+"   running ids: ";
			for(int i = 0; i < m_oaAccess.Length; ++i )
			{

				if (m_oaAccess[i].IsValid())
				{
					strLog+=m_oaAccess[i].GetID()+", ";
				}
			}
			UnityEngine.Debug.LogError("APIAgent.Access:AccessBufferShortage ->  "+strLog);

			if( client != null && !string.IsNullOrEmpty(strErrorCB) ) {
				client.SendMessage(strErrorCB);
			}
		}

		return false;
	}

	public bool AccessChatServer( APIAccessId.ID id, Component client, string strSuccessCB, string strErrorCB, APIAccessParameter param, bool isRetry = false )
	{
		// Mirrors Access but draws from the three-slot chat pool, so chat requests never use up
		// general slots.
		APIAccessChat oAccess = GetChatFreeAccess();
				
				if( oAccess != null ) {
					// ワールドマップ用のリクエスト以外はリクエストのたびに時機をリセットする
					if (m_notResetWorldMapTimerAPIs.Contains(id) == false) {
						DataAgent.Instance.ResetWorldInitTimer();
						DataAgent.Instance.ResetTowerInitTimer();
					}
					oAccess.SetAccess( id, client, strSuccessCB, strErrorCB, param, isRetry );
					ReadyForAccess( client, oAccess.CheckOption( 2 ), oAccess.CheckOption( 4 ) );
		
					return true;
				}
				else {
					string strLog = "current id: "+id+"   running ids: ";
					for(int i = 0; i < m_accessChatServer.Length; ++i )
					{
		
						if (m_accessChatServer[i].IsValid())
						{
							strLog+=m_accessChatServer[i].GetID()+", ";
						}
					}
					UnityEngine.Debug.LogError("APIAgent.AccessChat:AccessBufferShortage ->  "+strLog);
		
					if( client != null && !string.IsNullOrEmpty(strErrorCB) ) {
						client.SendMessage(strErrorCB);
					}
				}
		
				return false;
}
	/// <summary>
	/// Shows the spinner overlay when isShowIndicator is true; the client and isBlockUI arguments
	/// do not change anything here.
	/// </summary>
	private void ReadyForAccess( Component client, bool isBlockUI, bool isShowIndicator )
	{
		if( isShowIndicator == true ) {
			ShowConnectingIndicator();
		}
	}

	private APIAccessChat GetChatFreeAccess()
	{
		// Linear scan for the first chat slot whose IsValid is false; returns null when all three
		// are in use.
		for(int i = 0; i < m_accessChatServer.Length; ++i ){
			if( m_accessChatServer[i].IsValid() == false ) {
				return m_accessChatServer[i];
			}
		}

		return null;
	}
	//!< ソケット取得
	private APIAccess GetFreeAccess()
	{
		// Same first-free scan over the general pool; with slots 0 and 1 busy it returns slot 2.
		for(int i = 0; i < m_oaAccess.Length; ++i ){
			if( m_oaAccess[i].IsValid() == false ) {
				return m_oaAccess[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Counts only the general pool; chat, OAuth and purchase slots are not included. With slots 0
	/// and 3 busy it returns 2.
	/// </summary>
	public int GetActiveAccessNum()
	{
		int num = 0;
		
		for(int i = 0; i < m_oaAccess.Length; ++i ){
			if( m_oaAccess[i].IsValid() == true ) {
				++num;
			}
		}

		return num;
	}

	// リクエストID取得処理
	public string GetRequestId(string id){
		// The dictionary is created on first use. An ID seen for the first time gets a fresh
		// value, and later calls return that same value until UpdateRequestId replaces it or
		// ResetAllAccess drops the dictionary.
		if(m_requestIdDict == null){
			m_requestIdDict = new Dictionary<string,string>();
		}
		if(!m_requestIdDict.ContainsKey(id)){
			UpdateRequestId(id);
		}
		return m_requestIdDict[id];
		
	}
	
	
	// リクエストID更新処理
	public void UpdateRequestId(string id){
		if(m_requestIdDict == null){
			m_requestIdDict = new Dictionary<string,string>();
		}
		// The value is whole seconds since the Unix epoch followed by a four-digit random number
		// from 0 to 999 (the upper bound is exclusive). For example, 123456 seconds with a random
		// value of 7 gives "1234560007".
		TimeSpan span = DateTime.UtcNow - new DateTime(1970, 1, 1);
		int ms = (int)(span.TotalSeconds);
		m_requestIdDict[id] = ms+UnityEngine.Random.Range(0,1000).ToString("0000");
	}
	
	// Web解析用リクエストID
	private Dictionary<string,string> m_requestIdDict;

	//--------------------------------------------------------------------
	// リクエスト予約処理
	//--------------------------------------------------------------------
	// リクエスト予約処理
	public bool ReserveAccess( APIAccessId.ID id, APIAccessParameter param, Component client=null, string strSuccessCB=null, string strErrorCB=null )
	{
		// A throwaway APIAccess outside the pool runs the request at once; it is queued for later
		// only when that immediate call returns true.
		APIAccess oAccess = new APIAccess();
		bool ret = oAccess.AccessImmediately( id, param );

		if( ret == true ) {
			PushAccessReserve( id, param, client, strSuccessCB, strErrorCB );
		}
		else {
			Debug.LogError ("% @@@ ReserveAccess( " + id.ToString() + ":" + id + " ): FAILED !! @@@");

			if( client != null && !string.IsNullOrEmpty(strErrorCB) ) {
				client.SendMessage(strErrorCB);
			}
		}

		return ret;
	}

	// リクエスト予約追加
	private void PushAccessReserve( APIAccessId.ID id, APIAccessParameter param, Component client=null, string strSuccessCB=null, string strErrorCB=null )
	{
		// APIの重複を回避し時間のかかるものを優先する
		//
		foreach( APIAccessReserve reserve in m_oListAccessReserve )
		{
			// An ID already queued keeps its place, client and callbacks; only its parameters are
			// replaced with the newest ones.
			if( reserve.AccessId == id )
			{
				reserve.AccessParam = param;
				return;
			}
		}
		
		APIAccessReserve oAccessReserve = new APIAccessReserve( id, param, client, strSuccessCB, strErrorCB );
		m_oListAccessReserve.Add( oAccessReserve );
	}

	// リクエスト予約取得
	public APIAccessReserve PopAccessReserve()
	{
		// Returns the oldest reservation and removes it from the queue, or null when the queue is
		// empty.
		if( m_oListAccessReserve.Count > 0 ) {
			APIAccessReserve oAccessReserve = m_oListAccessReserve[0];
			m_oListAccessReserve.Remove( oAccessReserve );
			return oAccessReserve;
		}

		return null;
	}
		
	//--------------------------------------------------------------------

	// ActiveがあるとBusyが点灯しっぱなしになるので注意
	public bool IsActive()
	{
		// True while OAuth, purchase or any general slot is valid; chat slots are not checked.
		if( m_oAccessOAuth.IsValid() == true ) {
			return true;
		}

		if( m_oAccessPurchase.IsValid() == true ) {
			return true;
		}

		for(int i = 0; i < m_oaAccess.Length; ++i ){
			if( m_oaAccess[i].IsValid() == true ) {
				return true;
			}
		}

		return false;
	}

	public bool IsBlockUI()
	{
		// Asks the same three sources as IsActive, in the same order, whether they block the UI;
		// chat slots are left out here too.
		if( m_oAccessOAuth.IsBlockUI() == true ) {
			return true;
		}

		if( m_oAccessPurchase.IsBlockUI() == true ) {
			return true;
		}

		for(int i = 0; i < m_oaAccess.Length; ++i ){
			if( m_oaAccess[i].IsBlockUI() == true ) {
				return true;
			}
		}

		return false;
	}

	public void ResetAllAccess()
	{
		// Resets each general slot and then drops the request-ID dictionary so new IDs are
		// generated. If a Reset throws, the remaining slots are skipped and the dictionary is
		// kept, and the exception is only logged. Chat, OAuth and purchase slots are not touched.
		try
		{
			for(int i = 0; i < m_oaAccess.Length; ++i )
			{
				m_oaAccess[i].Reset();
			}
			m_requestIdDict = null;
		}
		catch( Exception ex )
		{
			Debug.LogError("ResetAllAccess "+ex.GetType().FullName+":"+ex.Message);
		}
	}

	public void ResetUIStatusForTransform( Transform trnP )
	{
		// Walks every descendant depth first, but changes no state at any node.
		foreach( Transform child in trnP ) {
			ResetUIStatusForTransform( child );
		}
	}

	private void ShowConnectingIndicator()
	{
		// Spinner overlay used for every request that asks for an indicator.
		UIManager.ShowOverlay("SpinnerBottomLeft", null, null);
	}

    public void CallScreenForLogin()
    {
        Debug.LogWarning("CallScreenForLogin()");

        // Clears OAuth state and in-flight requests first, then tears down the data, quest,
        // inactive UI and world map managers, and finally switches to the download title screen.
        NpOAuthController.clearInitialized();
        ResetAllAccess();
        DataAgent.DestoryDataAgent();
        QuestManager.Instance.Reset();
        UIManager.Internal.ForceDestroyAllInactive();
        WorldMapDataManager.Instance.DestroyDataManager();
        UIManager.ChangeScreen("ScreenDownloadTitle", null, "null", true);
    }

    public void CallScreenForUpdateLatestDevice()
    {
        // Sets the cloud flag before the teardown. The extra ResetAllAccess is repeated inside
        // CallScreenForLogin.
        CloudDataManager.Instance.SetCloudBitFlag(CloudDataManager.CLOUD_PREFS_BITFLAG.NEED_LATEST_DEVICE_UPDATE, true);
        ResetAllAccess();
        CallScreenForLogin();
    }

    public void CallScreenForPlayerChange()
    {
        UnityEngine.Debug.LogError("CallScreenForPlayerChange()");
        CallScreenForLogin();
    }

    public void CallScreenForDataUpdate()
    {
        Debug.LogWarning("CallScreenForDataUpdate()");

        // Same teardown as CallScreenForLogin, except that inactive UI is destroyed before the
        // quest and data managers are reset.
        NpOAuthController.clearInitialized();
        ResetAllAccess();

        UIManager.Internal.ForceDestroyAllInactive();
        QuestManager.Instance.Reset();
        DataAgent.DestoryDataAgent();
        WorldMapDataManager.Instance.DestroyDataManager();
        UIManager.ChangeScreen("ScreenDownloadTitle", null, "null", true);
    }
	public void CallScreenForEventExpired()
	{
    }

    public string FixPath(string afterPath)
    {
        // Null or empty input gives an empty string, not a URL.
        if (afterPath == null || 0 >= afterPath.Length)
            return string.Empty;

        // Strips every leading slash before prefixing the root. For example, "//user/info" becomes
        // ServerPath + "user/info", and "/" becomes ServerPath alone.
        for (; 0 == afterPath.IndexOf('/'); afterPath = afterPath.Substring(1)) { }

        string path = ServerPath + afterPath;
        return path;
    }

    public string GetUrlBasePath()
    {
        return ServerPath;
    }

    //情報> Tutorial Mission Information
    //モンスター画面にて、押すとモンスターについての情報が表示されます
    public string GetUrlForMyMonsterMission_Tutorial()
    {
        string path = ServerPath + "information/TutorialMissionInfo";
        return path;
    }

    public string GetUrlForArena_FirstTutorial()
    {
        string path = ServerPath + "arena/Info/?type=5";
        return path;
    }

    //支援＞規約等＞課金規約
    public string GetUrlForSupportAgreement()
    {
        string path = ServerPath + "agreement/AgreementView";
        return path;
    }

    //支援＞規約等＞支払い規約
    public string GetUrlForSupportPayment()
    {
        string path = ServerPath + "agreement/PaymentAgreementView";
        return path;
    }
    
    //支援＞規約等＞特定商取引規約
    public string GetUrlForSupportSpecificTrade()
    {
        string path = ServerPath + "agreement/SpecificTradeView";
        return path;
    }
    
    //支援＞規約等＞個人情報保護
    public string GetUrlForSupportPrivacyPolicy()
    {
        string path = ServerPath + "agreement/PrivacyPolicyView";
        return path;
    }
    
    //フレンド＞招待する
    public string GetUrlForFriendInviteNotice()
    {
        string path = ServerPath + "friend/InviteAgreement";
        return path;
    }

    //ソウルゲート詳細
    public string GetUrlForSoulgateInfo()
    {
        string path = ServerPath + "soulgate/SoulgateInfoView";
        return path;
    }
     
    public string GetUrl(URL url)
    {
        // The enum is cast straight to an array index, so a value outside 0–14 throws
        // IndexOutOfRangeException.
        return ServerPath + m_urlList[(int)url];
    }

    private enum LOCAL_NOTIFY_REQCODE
    {
        /// <summary>
        /// LIFEFULL has the same value as LOCAL_PUSH_REQID.DEFAULT (1), so the life push and the
        /// DEFAULT request ID share one ID.
        /// </summary>
        LIFEFULL = 1,
        MANAWELLFULL = 2,

        MAX = 3
    }

    // ローカルPUSHリクエストID固定化
    private enum LOCAL_PUSH_REQID
    { 
        DEFAULT = 1,
    }

    public void LocalPushForStaminaRecovery(int waitSec)
    {
        // 既にセットされているライフ回復PUSHキャンセル
        if (Instance.IsOnline)
        {
            // With event-schedule pushes turned off, every pending local notification is
            // cancelled, including mana and event ones; with them on, only ID 1 is cancelled, and
            // only if it is registered.
            if (!masterDataManager.Instance.eventSchedulePushFlg)
            {
                NpPushController.CancelAllLocalNotifications();
            }
            else if (IsSetByPushId((int)LOCAL_PUSH_REQID.DEFAULT))
            {
                NpPushController.CancelLocalNotifications((int)LOCAL_PUSH_REQID.DEFAULT);
            }
        }

        // ライフ回復PUSH送信
		if (ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.PUSH_LIFE) && waitSec > 0 && Instance.IsOnline)
        {
            // Scheduled only when the life-push flag is on and waitSec is positive, so passing 0
            // just cancels the earlier push.
            NpPushController.LocalPushSend("ライフが全回復しました！",
            (int)LOCAL_PUSH_REQID.DEFAULT,
            waitSec,
            (int)LOCAL_PUSH_REQID.DEFAULT,
            (int)LOCAL_PUSH_REQID.DEFAULT);
        }
    }

    public void LocalPushForFullOfManaWell(int waitSec)
    {
        // 既にセットされているマナ全回復PUSHキャンセル
        if (Instance.IsOnline)
        {
            // Cancels only the mana push (code 2), so other scheduled pushes survive.
            if (IsSetByPushId((int)LOCAL_NOTIFY_REQCODE.MANAWELLFULL))
            {
                NpPushController.CancelLocalNotifications((int)LOCAL_NOTIFY_REQCODE.MANAWELLFULL);
            }
        }

        // マナ全回復PUSH送信
        if (ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.PUSH_MANA_WELL) && waitSec > 0 && Instance.IsOnline)
        {
            // Uses the localized text when the key exists; the second argument is the fallback
            // text.
            string waitString = UIManager.LocalizeKey("MANAWELL_FULL_PUSH_MESSAGE", "マナの泉が満タンになりました！");
			NpPushController.LocalPushSend(waitString,
                                     (int)LOCAL_PUSH_REQID.DEFAULT,
                                     waitSec,
                                     (int)LOCAL_NOTIFY_REQCODE.MANAWELLFULL,
                                     (int)LOCAL_PUSH_REQID.DEFAULT);
        }
    }

    ///イベントスケジュールPUSH
    public void LocalPushForEventSchedule(int _pushId, int _waitSec, string _message)
    {
        if (!masterDataManager.Instance.eventSchedulePushFlg)
        {
            return;
        }
        // The delay must satisfy 0 < _waitSec < 259200 (three days in seconds). For example,
        // 259199 is scheduled and 259200 is dropped without notice.
        if (_waitSec > 0 && _waitSec < (60 * 60 * 24 * 3) && Instance.IsOnline)
        {
            NpPushController.LocalPushSend(_message,
                                     (int)LOCAL_PUSH_REQID.DEFAULT,
                                     _waitSec,
                                     _pushId,
                                     (int)LOCAL_PUSH_REQID.DEFAULT);
        }
    }

    public void CancelLocalPushForEventSchedule(int _pushId)
    {
        if (Instance.IsOnline)
        {
            NpPushController.CancelLocalNotifications(_pushId);
        }
    }


    // 現在セットされているローカルPUSHリストを取得
    public List<int> GetLocalPushSetList()
    {
        return NpPushController.GetRegisterNotification();
    }

    // セットされているローカルPUSHリストをチェック
    public bool IsSetByPushIdList(List<int> _checkList)
    {
        // Returns true on the first ID present in both lists, and false when offline or when
        // either list is null.
        if (Instance.IsOnline) 
        {
            List<int> notifyList = NpPushController.GetRegisterNotification();

            if (notifyList == null || _checkList == null)
            {
                return false;
            }

            for (int i = 0; i < _checkList.Count; i++)
            {
                foreach (int notifyId in notifyList)
                {
                    if (_checkList[i] == notifyId)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    // セットされているローカルPUSHをチェック
    public bool IsSetByPushId(int _checkId)
    {
        // Single-ID form of IsSetByPushIdList, with the same null and offline handling.
        if (Instance.IsOnline)
        {
            List<int> notifyList = NpPushController.GetRegisterNotification();

            if (notifyList == null)
            {
                return false;
            }

            foreach (int notifyId in notifyList)
            {               
                if (notifyId == _checkId)
                {
                    return true;
                }
            }
        }

        return false;
    }
    
	public void DownloadAssetBundleList(JSONObject json)
    {
        // Merges the parsed list into the user's asset bundle dictionary. New IDs are added, and
        // entries that already exist keep their old version info. The dictionary is created if
        // null, but only when the response has at least one entry.
        Dictionary<string,AssetBundleVersionInfo> retInfo = AssetBundleVersionInfo.
            response_ASSET_BUNDLE_LIST(json);
        UserTemporary userTemporary = masterDataManager.Instance.userTemporary;
        foreach (string id in retInfo.Keys)
        {
            if (userTemporary.m_oDictAssetBundleInfo == null)
            {
                Debug.LogWarning("******** Asset dictionary was NULL! fixed!");
                userTemporary.m_oDictAssetBundleInfo = new Dictionary<string, AssetBundleVersionInfo>();
            }
            if (userTemporary.m_oDictAssetBundleInfo.ContainsKey(id) == false)
                userTemporary.m_oDictAssetBundleInfo.Add(id, retInfo[id]);
        }
    }

    public void OpenAppStore()
    {
        string applicationId = ""; 
        // The default branch falls back to Android, so an unlisted platform still gets an ID.
        switch (Platform)
        {
            case PLATFORM.ANDROID:
                applicationId = APP_ID_FOR_ANDROID;
                break;
            case PLATFORM.AU_MARKET:
                applicationId = APP_ID_FOR_AU;
                break;
            case PLATFORM.IOS:
                applicationId = APP_ID_FOR_IOS;
                break;
            default:
                applicationId = APP_ID_FOR_ANDROID;
                break;
        }

        // AU_MARKET opens its URL directly; the other platforms go through the store helper with a
        // bare app ID.
        if (Platform == PLATFORM.AU_MARKET)
            Application.OpenURL(applicationId);
        else
            NpURLController.OpenAppPageInAppStore(applicationId);
    }


	// mode 1 繰り返しリトライ
	// mode 2 アカウント情報の更新ののみ
	[Obsolete("use Method PurchaseManager.RetryTransaction")]
	public void RetryTransaction()
	{
		// Wires the success and error handlers below; both hand their work to the callback
		// checker.
		NpPurchaseController.RetryTransaction(
			new NpPurchaseParentController.RetryTransactionSuccessCallback(purchaseRetrySuccess),
			new NpPurchaseParentController.RetryTransactionErrorCallback(purchaseRetryError));
	}

	public void purchaseRetryError(int retryState, string responseSt,string errorCode)
	{
		Debug.Log ("<color=red>リトライエラー:" + errorCode + "</color>");
		// The real handling is deferred through the callback checker, so it runs when the checker
		// runs its list and not inside the purchase controller's callback.
		CallbackChecker.AddToCallbackList(new Action<int, string, string>(_purchaseRetryError), retryState , responseSt, errorCode);
	}

	public void _purchaseRetryError( int state, string res,string errorCode )
	{
	}


	public void purchaseRetrySuccess(int retryState, string responseSt)
	{
		CallbackChecker.AddToCallbackList(new Action<int, string>(_purchaseRetrySuccess), retryState, responseSt);
	}

	public void _purchaseRetrySuccess( int retryState, string res )
	{
		//エポナの契約などを混ぜての受信処理に変更
		JSONObject json = new JSONObject (res);
		// The request and response halves are both read under the same product key; the product ID
		// comes from the request and the status from the response.
		JSONObject reqData = json.GetJSONObject ("reqData");
		JSONObject resData = json.GetJSONObject ("resData");

		JSONObject resJson = reqData.GetJSONObject ("060103");
		string productId = resJson.GetString ("productId", string.Empty);


		JSONObject metaResData = resData.GetJSONObject ("060103");
		string getResStatus = metaResData.GetString ("status", string.Empty);

		// The star balance is updated locally only when user data is valid, the product is found
		// in both the cache and the shop data, and its category is 2. For example, a balance of
		// 100 plus NumInGame 50 becomes 150.
		if (masterDataManager.Instance.IsUserDataValid) {
			CacheProductInfo CPInfo = CacheProductMgr.SearchInfo (productId);
			ShopStarPieceUserData shopUD = masterDataManager.Instance.shopData.GetProduct (productId);
			if (CPInfo != null && shopUD != null) {
				int nowTemp = masterDataManager.Instance.userDataInfo.StarPiece;
				nowTemp += CPInfo.NumInGame;

				if(shopUD.ProductCategoryId == 2)
					masterDataManager.Instance.userDataInfo.StarPiece = nowTemp;

			}
		}

		// Status "1" queues the ID for Update to report. Unlike AddOListProductId, this does not
		// check for duplicates.
		if(getResStatus == "1" && productId!=null)
			Instance.m_oListProductId.Add(productId);
	}
    
    /// <summary>
    /// Sends the product identifier for party track.
    /// </summary>
    private void SendProductIdForPartyTrack(string productId)
    {
        Debug.Log("Sending party track id: " + productId);

        CacheProductInfo targetInfo = CacheProductMgr.SearchInfo(productId);
        // Defaults used when the product is not in the cache: quantity 1, amount 0, JPY, and the
        // product ID as the name.
        int quantity = 1;
        double amount = 0;
        string currency = "JPY";
        string itemName = productId;
        if (targetInfo != null)
        {
            itemName = targetInfo.Title;
            currency = targetInfo.CurrencyCode;
            // double.TryParse writes 0 to amount on failure, and the Price parses below overwrite
            // this result either way, so the reported amount comes from the Price text alone.
            if (!double.TryParse(targetInfo.PriceNumber, out amount))
            {
            }
            string priceSt = targetInfo.Price;
            // Strips the yen sign and thousands separators first: "￥1,200" becomes 1200. If that
            // fails, it retries with only the yen sign removed; if both fail, amount ends at 0.
            if (!double.TryParse(priceSt.Replace("￥", string.Empty).Replace(",", string.Empty), out amount))
            {
                if (!double.TryParse(priceSt.Replace("￥", string.Empty), out amount))
                {
                }
            }

            // The currency read from the cache entry is replaced here, so the payment is always
            // reported in JPY.
            currency = "JPY";
        }
        Partytrack.sendPayment(productId, quantity, currency, amount);   
    }
}

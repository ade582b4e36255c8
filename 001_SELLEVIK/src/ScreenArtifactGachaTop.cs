/*
 * Runs an artifact gacha top screen as a state machine that Update advances one step per frame.
 * Init prepares the indicator, BGM and background, then asks the list API for data; APIAgent calls
 * ListApiSuccess or ListApiFail by name to move the state on. When data arrives, up to
 * MAX_LIST_COUNT list parts are built from ItemList, spread across the wrap background, optionally
 * animated in, and a one-time help popup is shown before READY. Tap handlers and the play path do
 * nothing unless the state is READY. A play request waits in GACHA_API; success moves to the
 * animation screen, and failure goes back through the list reload path.
 */
using UnityEngine;

using System.Collections.Generic;

public class ScreenArtifactGachaTop : UIScreen
{
	[Header("BG")]
	[SerializeField]
	private UITexture bgTexture;

	[SerializeField]
	private UITexture arenaHelpTexture;

	[SerializeField]
	[Header("スクロール系")]
	private UIGrid GridView;
	[SerializeField]
	private GameObject m_wrapBg;

	[Header("Animation")]
	[SerializeField]
	Animation m_animation = null;

	/// <summary>
	/// Cast to int and passed to AssetManager.GetArtifactGachaBgTexture in Init.
	/// </summary>
	public enum AFGachaBgID
	{
		DEFAULT = 1,
	}

	/// <summary>
	/// Cast to int and passed to AssetManager.GetArtifactGachaTopTexture when the arena help banner
	/// is set up.
	/// </summary>
	public enum AFGachaTopBnrID
	{
		ARENA_HINT = 1,
	}

	/// <summary>
	/// Update dispatches on these states. LIST_API, GACHA_API, SETUP_UI_ANIM, CLOSE_UI_ANIM and
	/// READY have no per-frame work. The state only changes when an API callback, CallAnimListOpen,
	/// CallAnimListClose or a tap handler sets it.
	/// </summary>
	public enum AFGachaState
	{
		INIT,				// 画面表示から初期化

		LIST_API_INIT,		// API通信初期化
		LIST_API,			// API通信
		LIST_API_RETRY,		// 通信リトライ

		SETUP_DATA,			// データ反映開始
		SETUP_UI,			// UIデータ設定
		SETUP_UI_ANIM,		// UI出現アニメーション

		CLOSE_UI_ANIM,		// UI閉じ始めのアニメーション

		GACHA_API,			// ガチャプレイAPI

		HELP_CHECK,			// ヘルプの確認

		READY,				// 準備完了・操作待機
	};

	private WindowIndicator m_indicator = null;

	/// <summary>
	/// Initialize resets this to INIT as well, so a reused screen runs Init again on its next
	/// Update.
	/// </summary>
	private AFGachaState m_afGachaTopState = AFGachaState.INIT;

	/// <summary>
	/// Counts failed list loads since the last success. ListApiRetry increments it, ListApiFail
	/// compares it against 3, and ListApiSuccess and Init reset it to 0.
	/// </summary>
	private int			m_apiRetryNum = 0;

	/// <summary>
	/// Saved when a play starts because the API callback gets no arguments; SuccessGachaPlay
	/// forwards it to the animation screen as "boxViewType".
	/// </summary>
	private int			m_playGachaBoxViewType;

	/// <summary>
	/// Becomes true once ListApiRetry has played the close animation. From then on, SetUpUI plays
	/// the open animation and waits in SETUP_UI_ANIM instead of going straight to HELP_CHECK. Only
	/// Init sets it back to false.
	/// </summary>
	private bool		m_isListCloseAnim;

	/// <summary>
	/// Zero only on the first load after Init. List parts receive isCheckUpdate = true only while
	/// it is zero.
	/// </summary>
	private int			m_listUpdateCnt = 0;

	/// <summary>
	/// Holds realtimeSinceStartup from when the app was paused; -1 means no pause is being timed.
	/// </summary>
	private float m_backgroundTimer = -1;

	private List<ArtifactGachaData> m_ItemList;

	/// <summary>
	/// Upper bound on how many ItemList entries become list parts; extra entries are ignored.
	/// </summary>
	private int MAX_LIST_COUNT = 3;

	/// <summary>
	/// Price of the gacha being played. A value of 0 makes SuccessGachaPlay use up one free play.
	/// </summary>
	private int		m_gachaPrice = -1;


	/// <summary>
	/// The list part objects now parented under GridView. SetAlignX positions them and
	/// ResetListParts destroys them.
	/// </summary>
	private List<GameObject> m_listParts = new List<GameObject>();

	// ---------------------------- //
	//      public functions        //
	// ---------------------------- //

	/// <summary>
	/// データを返す
	/// </summary>
	/// <remarks>
	/// 保持しているListがあればそれを返す
	/// なければArtifactManagerから持ってくる
	/// </remarks>
	/// <value>The item list.</value>
	private List<ArtifactGachaData> ItemList
	{
		get
		{
			// Lazily cached. ResetListParts clears and nulls the cache before each list request,
			// so the first read after a reload fetches fresh data from ArtifactManager.
			if(m_ItemList == null)
			{
				m_ItemList = Singleton<ArtifactManager>.Instance.GetArtifactGachaDatas();
			}
			return m_ItemList;
		}
	}

	/// <summary>
	/// 必要なマナを計算
	/// </summary>
	/// <returns>必要なマナ</returns>
	/// <param name="_afGachaData">A gacha data.</param>
	private int CalcNeedMoney(ArtifactGachaData _afGachaData)
	{
		// Only the first entry of Counts is used, the same count SetGachaPlayApi sends as
		// gpPlayCnt. For example, Counts[0] = 10 and Price = 300 give 3000.
		return (_afGachaData.Counts[0]) * _afGachaData.Price;
	}

	public override void OnBack()
	{
		// Back is ignored while loading, animating or waiting for a play response.
		if(m_afGachaTopState != AFGachaState.READY)
		{
			return;
		}
		// 「OK」SE再生 + START
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
		// 「OK」SE再生 + END
		m_callback = null;
		// Returns to the screen named by a "referrer" entry in the initialize data, otherwise to
		// ScreenGachaTop.
		if(m_data != null && m_data.ContainsKey("referrer")){
			UIManager.ChangeScreen((string)m_data["referrer"]);
		}else{
			UIManager.ChangeScreen("ScreenGachaTop");
		}
	}

	public override void OnFinal() {
		// ビューの切り替えなどを有効化
		UIManager.controlCacheBeforeChangeScreen();
		base.OnFinal();
	}

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb){
		base.Initialize(data, cb);
		// Forces Init to run again on the next frame even if this instance was shown before.
		m_afGachaTopState = AFGachaState.INIT;

		// マルチチャットが表示する画面ではないので、トグルが無効化されない問題の対処
		Singleton<ChatManager>.Instance.ShowOverlayChat(null, null);
	}
	/// <summary>
	/// 履歴ボタンタップ処理
	/// </summary>
	public void OnTapHistoryList()
	{
		if(m_afGachaTopState != AFGachaState.READY)
		{
			return;
		}

		// Opens the shared history popup on its artifact panel.
		Dictionary<string, object> setupData = new Dictionary<string, object>();
		setupData.Add("panel",HistoryDialogManager.Panel.ARTIFACT);
		UIManager.ShowModal("PopupHistory", setupData);
	}

	/// <summary>
	/// ガチャボタンタップ処理
	/// </summary>
	public void OnTapChangeGachaScreen()
	{
		if(m_afGachaTopState != AFGachaState.READY)
		{
			return;
		}
		// 「OK」SE再生 + START
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
		// 「OK」SE再生 + END
		UIManager.ChangeScreen("ScreenGachaTop");
	}

	/// <summary>
	/// ヘルプボタンタップ処理
	/// </summary>
	public void OnTapHint()
	{
		if(m_afGachaTopState != AFGachaState.READY)
		{
			return;
		}

		PopupHint();
	}

	/// <summary>
	/// アリーナ魔法ヘルプ確認
	/// </summary>
	public void OnTapArenaHint()
	{
		if(m_afGachaTopState != AFGachaState.READY)
		{
			return;
		}
		PopupArenaHint();
	}
	// ---------------------------- //
	//     state functions          //
	// ---------------------------- //

	private void Update()
	{
		// Each handler sets the next state itself, so a chain such as SETUP_DATA → SETUP_UI →
		// HELP_CHECK takes one frame per step.
		switch(m_afGachaTopState)
		{
		case AFGachaState.INIT:						Init();						break;
		case AFGachaState.LIST_API_INIT:			ListApiInit();				break;
		case AFGachaState.LIST_API:					/* none */					break;
		case AFGachaState.LIST_API_RETRY:			ListApiRetry();				break;
		case AFGachaState.GACHA_API:				/* none */					break;
		case AFGachaState.SETUP_DATA:				SetUpData();				break;
		case AFGachaState.SETUP_UI:					SetUpUI();					break;
		case AFGachaState.SETUP_UI_ANIM:			/* none */					break;
		case AFGachaState.HELP_CHECK:				ForceHelpCheck();			break;
		case AFGachaState.READY:					/* none */					break;
		default:																break;
		}
	}

	/// <summary>
	/// 初期処理
	/// </summary>
	private void Init()
	{
		// The indicator is stored because FailedGachaPlay later unlocks its header.
		m_indicator = UIManager.ShowCommonWindow("WindowIndicator") as WindowIndicator;
		m_indicator.footer.SwitchFooterTab(false);
		m_indicator.header.SwitchMembers(false);

		// BGM再生 + START
		if(GameSoundManager.Instance.GetPlayingBGM() 
			!= GameSoundManager._SOUND_BGM._SOUND_BGM_GACHA)
		{
			// Playback starts only when the gacha BGM isn't already playing, so moving between
			// gacha screens doesn't restart the track.
			GameSoundManager.Instance.playBGM(
				GameSoundManager._SOUND_BGM._SOUND_BGM_GACHA, 
				-1, 
				0.0f, 
				0.0f, 
				true, 
				true);
		}
		// BGM再生 + END

		// TextureをAssetから取得
		Texture bgTexture = AssetManager.GetArtifactGachaBgTexture((int)AFGachaBgID.DEFAULT);
		// If the asset lookup returns null, the texture already on the widget stays.
		if(bgTexture != null)
		{
			this.bgTexture.mainTexture = bgTexture;
		}

		if(arenaHelpTexture != null)
		{
			// Hidden until SetUpUIArenaHelpButton decides whether to show it.
			arenaHelpTexture.gameObject.SetActive(false);
		}

		// 初期化
		m_listUpdateCnt = 0;
		// Fresh counters mean this is treated as a first load: isCheckUpdate is true and the open
		// animation is skipped.
		m_apiRetryNum = 0;
		m_isListCloseAnim = false;
		m_afGachaTopState = AFGachaState.LIST_API_INIT;
	}

	/// <summary>
	/// 通信初期処理
	/// </summary>
	private void ListApiInit()
	{
		// もし以前にあるならここで削除
		ResetListParts();

		// Old parts and the cached list are destroyed first, so a reload never stacks parts. The
		// callbacks are method names on this component. Update does nothing in LIST_API until one
		// of them fires.
		APIAgent.Instance.Access(APIAccessId.ID.AFGACHA_GET_LIST,
			this, "ListApiSuccess", "ListApiFail");
		m_afGachaTopState = AFGachaState.LIST_API;
	}

	/// <summary>
	/// 情報取得成功時
	/// UIデータへ情報を反映・設定
	/// </summary>
	private void SetUpData()
	{
		// No processing happens here; the state just passes through to SETUP_UI on the next frame.
		m_afGachaTopState = AFGachaState.SETUP_UI;
	}

	/// <summary>
	/// UIアイテムリストへ反映
	/// </summary>
	private void SetUpUI()
	{
		// Parts must exist and be under GridView before SetAlignX measures and moves them.
		SetUpUIItemList();

		// 位置調整
		SetAlignX();

		// その他処理

		// アリーナヘルプボタン設置
		SetUpUIArenaHelpButton();

		// On a reload after a close animation, this waits in SETUP_UI_ANIM until CallAnimListOpen
		// moves on to HELP_CHECK.
		if(m_isListCloseAnim)
		{
			if(m_animation != null)
			{
				m_animation.Play("ArtifactGachaTopOpen");
			}
			m_afGachaTopState = AFGachaState.SETUP_UI_ANIM;
		}else{
			m_afGachaTopState = AFGachaState.HELP_CHECK;
		}
	}


	/// <summary>
	/// ヘルプの確認
	/// </summary>
	private void ForceHelpCheck()
	{
		// ヘルプフラグが切れていない場合は、
		// フラグを1に変更して、次回以降表示されないようにする
		bool forceHelp = (ElestPrefs.GetInt("ARTIFACT_GACHA_DISP") == 0);
		
		// A stored value of 0 means the help was never shown. The flag is set to 1 and saved
		// before the popup opens, so it shows only once. READY follows whether or not it was
		// shown.
		if(forceHelp)
		{
			ElestPrefs.SetData("ARTIFACT_GACHA_DISP", 1);
			ElestPrefs.Save();
			// ヘルプ表示
			PopupHint();
		}

		// 完全完了なので、READY状態に移行
		m_afGachaTopState = AFGachaState.READY;
	}

	/// <summary>
	/// 通信リトライ要求
	/// </summary>
	private void ListApiRetry()
	{
		// リトライを増やす
		m_apiRetryNum++;
		// Any nonzero value marks later list parts as not the first load.
		m_listUpdateCnt++;

		if(m_animation != null)
		{
			// With an Animation component, the state waits in CLOSE_UI_ANIM until
			// CallAnimListClose sets LIST_API_INIT, which destroys the parts and requests the list
			// again.
			m_animation.Play("ArtifactGachaTopClose");
			m_isListCloseAnim = true;
		}
		m_afGachaTopState = AFGachaState.CLOSE_UI_ANIM;
	}

	/// <summary>
	/// 情報取得成功時
	/// </summary>
	private void ListApiSuccess()
	{
		// リトライを0に戻す
		m_apiRetryNum = 0;
		// Resets the retry count so a later failure gets a full set of retries again.
		m_afGachaTopState = AFGachaState.SETUP_DATA;
	}

	private void ListApiFail()
	{
		// 3回以上なら諦める
		// そうでないならリトライ
		if(m_apiRetryNum < 3){
			// ListApiRetry increments the count, so failures at counts 0, 1 and 2 retry. At count
			// 3 the screen gives up and goes READY with no list parts, since ListApiInit had
			// already destroyed them. That makes four attempts in all.
			m_afGachaTopState = AFGachaState.LIST_API_RETRY;
		}else{
			m_afGachaTopState = AFGachaState.READY;
		}
	}

	/// <summary>
	/// UIアイテムリストセットアップ
	/// </summary>
	private void SetUpUIItemList()
	{
		// ガチャデータがなければ帰宅
		if(ItemList == null || ItemList.Count == 0)
		{
			// Leaves m_listParts empty, so SetAlignX places nothing.
			return;
		}

		// リストに要素を設定
		for(int i = 0; i < ItemList.Count && i < MAX_LIST_COUNT; i++)
		{
			// 必要なデータ
			ArtifactGachaData afGachaData = ItemList[i];
			// Passed on to choose the prefab and stored in the part's setup data.
			int topViewType = afGachaData.TopViewType;

			GameObject obj = LoadListPartObject(
				i, afGachaData, topViewType);

			if(obj != null)
			{
				// Tracked so SetAlignX can position it and ResetListParts can destroy it later.
				m_listParts.Add(obj);
				// The widget already exists from LoadCommonWidget, so it is only reparented under
				// the grid, not copied.
				NGUITools.AddChildWithoutInstantiate(GridView.gameObject, obj);
			}
		}

		// Reposition is called at once instead of waiting for the grid's deferred flag.
		GridView.repositionNow = false;
		// 配列を再構成
		GridView.Reposition();
	}

	/// <summary>
	/// 詰める処理
	/// </summary>
	private void SetAlignX()
	{
		// Gaps are made equal: space = (bgWidth − usedWidth) / (count + 1), and the first part
		// sits at x = 0. Example: a 900-wide background with three 200-wide parts gives space 75
		// and x positions 0, 275 and 550.
		float bgWidth = 0.0f;
		float usedWidth = 0.0f;
		List<float> sideSize = new List<float>();
		float startXPos = 0.0f;

		UIWidget bgUIWidget = m_wrapBg.GetComponent<UIWidget>();
		// Widths are multiplied by local scale so that scaled widgets are measured at the size
		// they are drawn.
		bgWidth = bgUIWidget.localSize.x * bgUIWidget.gameObject.transform.localScale.x;

		// 全てのBackgroundの横幅を足す
		foreach(GameObject listParts in m_listParts)
		{
			// If a part has no bg sprite at this path, the method returns before moving any part.
			UISprite uiSprite = listParts.transform.FindChild("wrap_m/top/bg").GetComponent<UISprite>();
			DebugEx.Assert(uiSprite != null, "bg is not found");
			if(uiSprite == null)
			{
				return;
			}
			float spriteWidth = uiSprite.localSize.x * uiSprite.gameObject.transform.localScale.x;
			usedWidth += spriteWidth;
			sideSize.Add(spriteWidth);
		}

		// 必要なスペース
		float space = (bgWidth - usedWidth) / (m_listParts.Count + 1);

		// 配置
		for(int i = 0; i < m_listParts.Count; i++)
		{
			Util.SetLocalX(m_listParts[i].transform, startXPos);
			startXPos += (space + sideSize[i]);
		}
	}

	/// <summary>
	/// UIアイテムリストをリセット
	/// </summary>
	private void ResetListParts()
	{
		// Entries already destroyed elsewhere compare equal to null under Unity's equality and are
		// skipped.
		foreach(GameObject obj in m_listParts)
		{
			if(obj != null)
			{
				Object.Destroy(obj);
			}
		}

		m_listParts.Clear();

		// Dropping the cache makes ItemList fetch again from ArtifactManager on the next read.
		if(m_ItemList != null)
		{
			m_ItemList.Clear();
			m_ItemList = null;
		}
	}

	/// <summary>
	/// UIアイテム生成
	/// </summary>
	/// <returns>The list part object.</returns>
	/// <param name="index">Index.</param>
	/// <param name="_afGachaData">A gacha data.</param>
	/// <param name="_topViewType">Top view type.</param>
	private GameObject LoadListPartObject(int index, 
		ArtifactGachaData _afGachaData, int _topViewType)
	{
		// The closures capture this entry's data. The list part calls them for play, appear-list
		// and reload, and they go through the same READY-guarded paths as the screen's own
		// buttons.
		System.Action gachaPlayCallBack = () =>
		{
			OpenArtifactGachaConfirm(_afGachaData);
		};
		System.Action appearListCallBack = () => 
		{
			PopupArtifactAppearList(_afGachaData.ThemeId);
		};
		System.Action requestListApiCB = () =>
		{
			ListApiRetry();
		};
		// isCheckUpdate is true only on the first load after Init, because m_listUpdateCnt
		// increases with each retry.
		Dictionary<string, object> setupData = new Dictionary<string, object>()
		{
			{ "afGachaData", _afGachaData },
			{ "gachaPlayCallBack", gachaPlayCallBack },
			{ "appearListCallBack", appearListCallBack },
			{ "requestListApiCallBack", requestListApiCB },
			{ "topViewType", _topViewType },
			{ "isCheckUpdate", m_listUpdateCnt <= 0 },
		};
		// リストパーツを生成する

		string ListPartsName = "ListPartArtifactGachaItem";
		// 大きさによってリストパーツを変更
		if(_topViewType == 3)
		{
			// A top view type of 3 selects the large prefab; every other value uses the normal
			// one.
			ListPartsName = "ListPartArtifactGachaItemLarge";
		}
		UIBase ui = UIManager.LoadCommonWidget(ListPartsName, setupData);
		GameObject obj = ui.gameObject;
		// Adding ThemeId to the name tells the parts apart in the hierarchy.
		obj.name = ListPartsName + " (" + _afGachaData.ThemeId + ")";

		return obj;
	}

	/// <summary>
	/// アリーナ魔法使いヘルプボタン設置
	/// </summary>
	private void SetUpUIArenaHelpButton()
	{
		// チュートリアル島の場合はいずれにしろ表示しない
		bool isTutorial = TutorialManager.Instance.IsTutorialIsland;
		// On the tutorial island the banner is hidden and no texture is loaded.
		if(isTutorial)
		{
			arenaHelpTexture.gameObject.SetActive(false);
			return;
		}

		if(arenaHelpTexture != null)
		{
			// The banner shows only when its texture asset is found; otherwise it is hidden.
			Texture texture = AssetManager.GetArtifactGachaTopTexture((int)AFGachaTopBnrID.ARENA_HINT);
			if(texture != null)
			{
				arenaHelpTexture.mainTexture = texture;
				arenaHelpTexture.gameObject.SetActive(true);
			}else{
				arenaHelpTexture.gameObject.SetActive(false);
			}

		}
	}

	/// <summary>
	/// 出現表示
	/// </summary>
	public void PopupArtifactAppearList(int _themeId)
	{
		// Reached through a list part's appear-list callback; ignored unless READY.
		if( m_afGachaTopState != AFGachaState.READY)
		{
			return;
		}
		Dictionary<string, object> setUpData = new Dictionary<string, object>()
		{
			{ "gachaThemeId", _themeId },
		};
		UIManager.ShowModal("PopupArtifactGachaAppearList", setUpData);
	}

	/// <summary>
	/// ガチャの確認ポップアップを開く
	/// </summary>
	/// <param name="_afGachaData">A gacha data.</param>
	private void OpenArtifactGachaConfirm(ArtifactGachaData _afGachaData)
	{
		// Both a list part and the mana shop's success callback can reach this, so it checks READY
		// again.
		if( m_afGachaTopState != AFGachaState.READY)
		{
			return;
		}

		ArtifactGachaData.TOP_VIEW_TYPE topViewType = (ArtifactGachaData.TOP_VIEW_TYPE)
			_afGachaData.TopViewType;
		// SIZE_L entries go straight to the large-banner confirm, with no enough-money check
		// first.
		if(topViewType == ArtifactGachaData.TOP_VIEW_TYPE.SIZE_L)
		{
			ConfirmSizeLAction(_afGachaData);
			return;
		}

		// お金が足りるか調査
		if(!CheckEnoughMoney(_afGachaData)) return;		

		// Getting here means CheckEnoughMoney passed; on a shortfall it has already opened a shop
		// popup.
		System.Action okCb =  () =>
		{
			SetGachaPlayApi(_afGachaData);
		};

		System.Action ngCb = () =>
		{
			CommonCallBack();
		};

		Dictionary<string, object> setUpData = new Dictionary<string, object>()
		{
			{ "description", _afGachaData.Description },
			{ "priceType", _afGachaData.PriceType },
			{ "needMoney", CalcNeedMoney(_afGachaData)},
			{ "okCb", okCb },
			{ "ngCb", ngCb },
		};
		// タイトル：「{0}ガチャ」
		string title = UIUtil.Format(
			UIManager.LocalizeKey("ARTIFACT_GACHA_CONFIRM_TITLE"),
			_afGachaData.Name);

		// ローカライズテキストに含まれる\\nを取り除く
		{
			// Removes a literal backslash-n pair, not a newline character.
			title = title.Replace("\\n", string.Empty);
		}

		setUpData.Add("title", title);

		UIManager.ShowModal("PopupArtifactGachaConfirm", setUpData);
	}

	/// <summary>
	/// Builds the same data as the normal confirm, adds the entry's ConfirmTexture, and opens a
	/// large-banner popup. The money check is skipped and the title keeps any \n sequence.
	/// </summary>
	private void ConfirmSizeLAction( ArtifactGachaData _afGachaData)
	{
		System.Action okCb =  () =>
		{
			SetGachaPlayApi(_afGachaData);
		};

		System.Action ngCb = () =>
		{
			CommonCallBack();
		};

		Dictionary<string, object> setUpData = new Dictionary<string, object>()
		{
			{ "description", _afGachaData.Description },
			{ "priceType", _afGachaData.PriceType },
			{ "needMoney", CalcNeedMoney(_afGachaData)},
			{ "okCb", okCb },
			{ "ngCb", ngCb },
		};
		string titleKey = "ARTIFACT_GACHA_CONFIRM_TITLE";
		string title = UIUtil.Format(
			UIManager.LocalizeKey(titleKey),
			_afGachaData.Name);

		setUpData.Add("title", title);

		setUpData.Add(PopupArtifactGachaConfirm.KEY_TEX_NEME, _afGachaData.ConfirmTexture);
		UIManager.ShowModal("PopupLargeBannerConfirm", setUpData);
	}

	/// <summary>
	/// ガチャプレイAPI処理準備
	/// </summary>
	/// <param name="_afGachaData">A gacha data.</param>
	private void SetGachaPlayApi(ArtifactGachaData _afGachaData)
	{
		// Once GACHA_API is set, a second OK from a confirm popup is ignored, so only one play
		// request is sent at a time.
		if(m_afGachaTopState != AFGachaState.READY)
		{
			return;
		}

		// Saved for SuccessGachaPlay, which cannot read the entry's data directly.
		m_gachaPrice = _afGachaData.Price;

		m_afGachaTopState = AFGachaState.GACHA_API;

		m_playGachaBoxViewType = _afGachaData.BoxViewType;

		APIAccessParameter parameter = new APIAccessParameter();
		parameter.m_parameterDictionary = new Dictionary<string, object>();
		parameter.m_parameterDictionary.Add("gpThemeId", _afGachaData.ThemeId);
		// Play count is Counts[0], matching the cost shown by CalcNeedMoney.
		parameter.m_parameterDictionary.Add("gpPlayCnt", _afGachaData.Counts[0]);

		APIAgent.Instance.Access(APIAccessId.ID.AFGACHA_PLAY,
			this, "SuccessGachaPlay", "FailedGachaPlay", parameter);
	}

	/// <summary>
	/// ガチャ成功時処理
	/// </summary>
	private void SuccessGachaPlay()
	{
		// A price of 0 means a free play, so one is taken off the local free count without another
		// fetch.
		if(m_gachaPrice == 0)
		{
			masterDataManager.Instance.gachaData.AirtifactFree--;
		}

		// The state returns to READY before the screen changes to the animation screen.
		m_afGachaTopState = AFGachaState.READY;

		// 演出に必要な値
		Dictionary<string, object> setUpData = new Dictionary<string, object>()
		{
			{ "boxViewType", m_playGachaBoxViewType },
		};
		UIManager.ChangeScreen("ScreenArtifactGachaAnimation", setUpData);
	}

	/// <summary>
	/// ガチャ失敗時処理
	/// </summary>
	private void FailedGachaPlay()
	{
		// A failed play goes back through the list reload path, so it also raises m_apiRetryNum
		// and m_listUpdateCnt. The indicator header is unlocked for updates again.
		m_afGachaTopState = AFGachaState.LIST_API_RETRY;
		m_indicator.header.LockUpdate = false;
	}

	/// <summary>
	/// 通貨が足りるかチェック
	/// </summary>
	/// <returns>true:足りる / false:足りない</returns>
	/// <param name="_afGachaData">A gacha data.</param>
	private bool CheckEnoughMoney(ArtifactGachaData _afGachaData)
	{
		// PriceType 1 is checked against StarPiece and 2 against Gamemoney. Any other type logs an
		// error and returns false without opening a popup.
		int needMoney = CalcNeedMoney(_afGachaData);
		int userCrystal = masterDataManager.Instance.userDataInfo.StarPiece;
		int userMana = masterDataManager.Instance.userDataInfo.Gamemoney;
		switch(_afGachaData.PriceType)
		{
		case 1:	// クリスタル
			if(userCrystal < needMoney)
			{
				PopupCrystalShop(_afGachaData);
				return false;
			}
			break;
		case 2:	// マナ
			if(userMana < needMoney)
			{
				PopupManaShop(_afGachaData,userMana, userCrystal, needMoney);
				return false;
			}
			break;
		default:
			Debug.LogError("CheckEnoughMoney not found priceType");
			return false;
		}
		return true;
	}

	/// <summary>
	/// クリスタル不足ポップアップ
	/// </summary>
	private void PopupCrystalShop(ArtifactGachaData _afGachaData)
	{
		Dictionary<string, object> setUpData = new Dictionary<string, object>()
		{
			{ "Title", UIManager.LocalizeKey("ERROR_CRYSTAL")},
			{ "Message", UIManager.LocalizeKey("QUEST_ITEM_EMPTY_GOTO_SHOP") },
			{ "Layout", ModalMessage.Layout.TWO_BUTTON }
		};
		// A "success" response opens the crystal shop with the required amount; both shop
		// callbacks do nothing.
		UIManager.ShowModal("ModalMessage", setUpData, param =>
		{
			string response = (string)param["Response"];
			if (response.Equals("success"))
			{
				int needMoney = CalcNeedMoney(_afGachaData);
				
				ShopManager.OpenShop(
					PopupShop.SHOP_LIST_TYPE.CRYSTALSHOP,
					false,
					() => CommonCallBack(),
					() => CommonCallBack(),
					null,
					false,
					true,
					ShopManager.FromWhrere.NONE,needMoney);
			}
			else
			{
				CommonCallBack();
			}
		}
		);
	}

	/// <summary>
	/// マナ不足ポップアップ
	/// </summary>
	private void PopupManaShop(ArtifactGachaData _afGachaData,int _userMana, int _userCrystal, int _needMoney)
	{
		// After a mana purchase succeeds, the confirm is opened again, which checks the balance
		// again.
		System.Action successCB = () =>
		{
			OpenArtifactGachaConfirm(_afGachaData);
		};

		System.Action cancelCB = () => 
		{
			CommonCallBack();
		};

		var setUpData = new Dictionary<string, object>()
		{
			{ "Title", UIManager.LocalizeKey("REQUIRE_MANA_TITLE", 	"マナが不足しています")},
			{ "Message",UIManager.LocalizeKey("QUEST_ITEM_EMPTY_GOTO_SHOP", 	"SHOPへ移動しますか？")},
			{ "Layout", ModalMessage.Layout.TWO_BUTTON},
		};	
		UIManager.ShowModal("ModalMessage", setUpData, param =>
		                    {
			// A missing Response key is treated like cancel.
			if(param.ContainsKey("Response") && (string)param["Response"] == "success")
			{
				int needMoney = _needMoney;
				ShopManager.OpenShop(
					PopupShop.SHOP_LIST_TYPE.MANASHOP,
					false,
					successCB, 
					cancelCB,
					null,
					false, 
					false,
					ShopManager.FromWhrere.NONE,
					needMoney);
			} 
			else 
			{
				cancelCB();
			}
		}
		);
	}

	/// <summary>
	/// An empty handler used for cancel and close callbacks.
	/// </summary>
	private void CommonCallBack()
	{
	}

	/// <summary>
	/// ヘルプﾎﾟｯﾌﾟｱｯﾌﾟ表示
	/// </summary>
	public void PopupHint()
	{
		// The help content is a web page whose URL comes from ArtifactManager.
		Dictionary<string, object> data = new Dictionary<string, object>()
		{
			{ "url", Singleton<ArtifactManager>.Instance.GetWebViewURL(ArtifactManager.WebViewId.HINT) },
			{ "title", UIManager.LocalizeKey("ARTIFACT_HELP_TITLE") }
		};
		UIManager.ShowModal("ModalWebWindow", data);
	}

	/// <summary>
	/// アリーナ魔法についてのヘルプ
	/// </summary>
	public void PopupArenaHint()
	{
		// The title comes from LocalizeTitleKey, and the result opens in its own popup instead of
		// ModalWebWindow.
		Dictionary<string, object> data = new Dictionary<string, object>()
		{
			{ "url", Singleton<ArtifactManager>.Instance.GetWebViewURL(ArtifactManager.WebViewId.HINT_ARENA) },
			{ "title", UIManager.LocalizeTitleKey("ARTIFACT_HELP_ARENA_TITLE") }
		};
		UIManager.ShowModal("PopupArtifactArenaHint", data);
	}

	private void CallAnimListOpen()
	{
		// Ends the SETUP_UI_ANIM wait that SetUpUI starts after a reload.
		m_afGachaTopState = AFGachaState.HELP_CHECK;
	}

	private void CallAnimListClose()
	{
		// Ends the CLOSE_UI_ANIM wait and starts a new list load.
		m_afGachaTopState = AFGachaState.LIST_API_INIT;
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log("<color=cyan>  OnApplicationPause　＝ " + masterDataManager.Instance.backgroundRefreshTimeout + "  </color>");
		if(pauseStatus)
		{
			// Pause time is recorded only when a positive refresh timeout is configured.
			if(masterDataManager.Instance.backgroundRefreshTimeout > 0)
			{
				//              バックグラウンドに行った時間を記録
				m_backgroundTimer = Time.realtimeSinceStartup;
			}
		} else {
			if(masterDataManager.Instance.backgroundRefreshTimeout > 0 && m_backgroundTimer > -1)
			{
				// Example: with a 300 s timeout, 400 s in the background leads to
				// ScreenPassthrough with this screen's name. The timer returns to -1 so a later
				// resume doesn't reuse the old timestamp.
				float secondstamp = Time.realtimeSinceStartup - m_backgroundTimer;
				m_backgroundTimer = -1;
				Debug.LogWarning("reload page?: " + secondstamp);

				//              一定時間振りに起動した場合は再起動
				if(secondstamp > masterDataManager.Instance.backgroundRefreshTimeout && !UIManager.IsInTransition())
				{
					var param = new Dictionary<string, object>()
					{
						{ "ChangeToScreen", UIManager.CurrentScreen().name }
					};
					UIManager.ChangeScreen("ScreenPassthrough", param);
				}
			}
		}
	}
}

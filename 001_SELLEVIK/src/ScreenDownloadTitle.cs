/*
 * Runs the title screen's startup as a per-frame state machine: Update calls whatever method
 * StateAction points to, and each state or server callback installs the next one. Control goes
 * from the opening animation through OAuth and a config fetch to the tap prompt, then login, a
 * scan for asset bundles that are missing or newer, the user agreement, DownloadManager downloads
 * and the user-data request. The checks in NextScreenAction end in the world map or the tutorial.
 * A second delegate, DownloadStateAction, is stepped only from DownloadAction and moves from
 * DownloadAssetBundle through the DownloadWite no-op to DownloadUserData. Server calls name their
 * success and failure callbacks as strings, and the download and image coroutines share the bar
 * value, image index and timer fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// タイトル用スクリーン.
/// </summary>
public class ScreenDownloadTitle : UIScreen {

	/// <summary>
	/// 背景読み込み成功(0)
	/// </summary>
	private const int BACKGROUND_LOAD_SUCCESS = 0;
	/// <summary>
	/// 背景読み込み失敗(1)
	/// </summary>
	private const int BACKGROUND_LOAD_FAIL = 1;
	/// <summary>Text for the Download version </summary>
	[SerializeField]
	private UILabel versionText = null;
	/// <summary>Text for the Download number </summary>
	[SerializeField]
	private UILabel downloadNumber = null;
	/// <summary>The bar object.</summary>
	[SerializeField]
	private GameObject barObject = null;
	/// <summary>ssg bar</summary>
	[SerializeField]
	private UIProgressBar ssgBar = null;
	/// <summary>The tap start object.</summary>
	[SerializeField]
	private GameObject tapStartObject = null;
	/// <summary>Button to transfer</summary>
	[SerializeField]
	private GameObject transferButtonObject = null;
	/// <summary>The first description.</summary>
	[SerializeField]
	private GameObject firstDescription = null;
	/// <summary>UITexture reference for first download images</summary>
	[SerializeField]
	private UITexture m_DownloadImage = null;
	/// <summary>reference for second download images</summary>
	[SerializeField]
	private UITexture m_DownloadImageNext = null;
	/// <summary>Text for first download</summary>
	[SerializeField]
	private UILabel m_DownloadText = null;
	/// <summary>Text For second description</summary>
	[SerializeField]
	private UILabel m_DownloadTextNext = null;
	/// <summary>Title for the first download image</summary>
	[SerializeField]
	private UILabel m_DownloadTitle = null;
	/// <summary>Tile for second</summary>
	[SerializeField]
	private UILabel m_DownloadTitleNext = null;
	/// <summary>The m_ download animation.</summary>
	[SerializeField]
	private Animation m_DownloadAnimation;
	/// <summary>The m_ opening animation.</summary>
	[SerializeField]
	private Animation m_OpeningAnimation;
	/// <summary>The m_ touch effect.</summary>
	[SerializeField]
	private GameObject m_TouchEffect = null;
	/// <summary>ボタン GooglePGS </summary>
	[SerializeField]
	private GameObject m_btnGoogle = null;
	/// <summary>Object for update banner</summary>
	[SerializeField]
	private GameObject m_BannerObj = null;
	/// <summary>Texture for update banner</summary>
	[SerializeField]
	private UITexture m_BannerTexture = null;

	/// <summary>
	/// 起動状態の番号
	/// </summary>
	[SerializeField]
	private TitleState m_titleState = TitleState.CONNECTING_WAIT;
	/// <summary>
	/// ダウロード状態の番号
	/// </summary>
	private DownloadImageState m_downloadImageState = DownloadImageState.DOWNLOADING;

	/// <summary>
	/// Cleared by AgreeAction, so downloads started while the agreement popup is open show neither
	/// the progress bar nor the rotating description images; it also gates the bar inside the
	/// DownloadManager start hooks.
	/// </summary>
	private bool m_isUsingDownloadBar = true;

	/// <summary>
	/// Resource paths for the rotating download images, read by index modulo the array length. This
	/// five-entry set is replaced by the six-entry set in SetDownloadResources before either the
	/// transition coroutine or the DownloadOnly path reads it.
	/// </summary>
	private string[] m_DownloadImages =
	{
		"Images/FirstDownload/first_description_1",
		"Images/FirstDownload/first_description_2",
		"Images/FirstDownload/first_description_3",
		"Images/FirstDownload/first_description_4",
	    "Images/FirstDownload/first_description_5"
	};
	/// <summary>
	/// Localization keys parallel to m_DownloadImages: the same index gives an image's body text
	/// through LocalizeKey and its heading through LocalizeTitleKey.
	/// </summary>
	private string[] m_DownloadImageText =
	{
		"GAME_DESCRIPTION_1",
		"GAME_DESCRIPTION_2",
		"GAME_DESCRIPTION_3",
		"GAME_DESCRIPTION_4",
		"GAME_DESCRIPTION_5"
	};

	/// <summary>
	/// Seconds each image stays in front before DownloadImageTransition swaps it, read at
	/// (m_DownloadImageIndex - 1) modulo the length, which is the image currently in front.
	/// </summary>
	private float[] m_DownloadTimers =
	{
		8.5f,
		10,
		9,
		8,
		10
	};

	/// <summary>
	/// ZIP展開完了フラグ
	/// </summary>
	private static bool m_StartZipComplete = false;

	/// <summary>
	/// タイトル起動状態.
	/// </summary>
	private enum TitleState
	{
		/// <summary>
		/// 接続中の待ち状態
		/// </summary>
		CONNECTING_WAIT = 0,
		/// <summary>
		/// 同意の待ち状態
		/// </summary>
		WAIT_FOR_AGREE,
		/// <summary>
		/// 次のスクリーンを開始する
		/// </summary>
		NEXT_SCREEN_ACTION,
		/// <summary>
		/// ユーザーデータのダウンロード
		/// </summary>
		DOWNLOAD_ACTION,
		/// <summary>
		/// クラウドのロードが終わるのを待つ
		/// </summary>
		WAITING_CLOUD_LOAD,
		/// <summary>
		/// ログインに接続中
		/// </summary>
		LOGIN_CONNECT_ACTION,
		/// <summary>
		/// Oauthに接続中
		/// </summary>
		OAUTH_CONNECT_ACTION,
		/// <summary>
		/// タップの待ち状態
		/// </summary>
		TAP_WAIT_ACTION,
		/// <summary>
		/// 許可後のダウンロード待ち
		/// </summary>
		AGREE_DOWNLOAD_WAIT,
		/// <summary>
		/// download maneger started
		/// </summary>
		DOWNLOAD_MANAGER_ACTION,
		/// <summary>
		/// ユーザーのデータ接続中
		/// </summary>
		USER_DATA_CONNECT,
		/// <summary>
		/// ユーザーデータのダウンロード
		/// </summary>
		DOWNLOAD_USER_DATA,
		/// <summary>
		/// 終了
		/// </summary>
		END_ACTION
	}

	/// <summary>
	/// 背景ダウンロード状態.
	/// </summary>
	private enum DownloadImageState
	{
		/// <summary>
		/// ダウンロード中
		/// </summary>
		DOWNLOADING = 0,
		/// <summary>
		/// トランジション中
		/// </summary>
		TRANSITION,
	}

	/// <summary>
	/// ユーザーチェックステート
	/// </summary>
	public enum _SEQ_CHECK_RESUME_DATA
	{
		/// <summary>
		/// Polled by checkResumeData from NextScreenAction: INIT picks CONNECT_INIT or END,
		/// CONNECT_INIT sends the resume-info request, CONNECT waits for its callback, and END lets
		/// the transition continue.
		/// </summary>
		INIT = 0,
		CONNECT_INIT,
		CONNECT,
		END
	};

	/// <summary>
	/// 状態を設定するアクション.
	/// </summary>
	private System.Action StateAction;
	
	/// <summary>
	/// ダウンロード状態のアクション.
	/// </summary>
	private System.Action DownloadStateAction;

	/// <summary>
	/// ダウンロード中のファイル数
	/// </summary>
	private int downloadCount;
	/// <summary>
	/// ダウンロードするファイルの最大数
	/// </summary>
	private int downloadMax;

	/// <summary>
	/// アセットバンドルのロードからのインデックス
	/// </summary>
	private int indexAssetBundleLoad;

	/// <summary>
	/// ダウンロードのリスト
	/// </summary>
	private List<AssetBundleVersionInfo> m_downloadList;
	
	/// <summary>
	/// ユーザーデータダウンロード状態
	/// </summary>
	private bool m_isUserDataDownloading;
	
	/// <summary>
	/// 画面のロック
	/// </summary>
	private bool isLock;
	
	/// <summary>
	/// ダウンロードのテキストから表示
	/// </summary>
	private string downloadText;
	
	/// <summary>
	/// メンテナンス中
	/// </summary>
	private bool isMaintenance;
	
	/// <summary>
	/// 最初のダウンロード画像を使用しているか
	/// </summary>
	private bool m_isUsingFirstDownloadImages = false;
	
	/// <summary>
	/// タイトルをすっ飛ばしてすぐにダウンロード
	/// </summary>
	private bool m_jumpToDownload = false;

	/// <summary>
	/// The m_start tapped.
	/// </summary>
	private bool m_startTapped = false;

	/// <summary>
	/// The m_ignore force restart.
	/// </summary>
	private bool m_ignoreForceRestart = false;
	
	/// <summary>
	/// The bar value.
	/// </summary>
	private float m_barValue;
	
	/// <summary>
	/// The TImer for the download image
	/// </summary>
	float m_DownloadImageTimer = 0f;
	/// <summary>
	/// ダウンロード画像のインデックス
	/// </summary>
	int m_DownloadImageIndex = 0;
	
	/// <summary>
	/// メモリ警告表示済み？
	/// </summary>
	private bool MemoryWarningDisplayed;
	
	/// <summary>
	/// PopupAgreement を閉じたフラグ
	/// </summary>
	private bool m_agreePressed = false;

	/// <summary>
	/// ユーザーチェックステート
	/// </summary>
	public _SEQ_CHECK_RESUME_DATA m_seqCheckResumeData;

	//================================================================================
	// GET/SET
	//================================================================================

	bool HasUpdateInfo
	{
		get
		{
			// Each of these three properties reads masterDataManager.Instance on every access and
			// caches nothing.
			return masterDataManager.Instance.HasUpdateInfo;
		}
	}

	int UpdateInfoId
	{
		get
		{
			return masterDataManager.Instance.UpdateInfoId;
		}
	}

	string UpdateInfoUrl
	{
		get
		{
			return masterDataManager.Instance.UpdateInfoUrl;
		}
	}

	//================================================================================
	// METHOD
	//================================================================================

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        // Runs base setup first, then records START_UP_STATE as 2 and saves it; NextScreenAction
        // writes 3 only when startup completes.
        base.Initialize(data, cb);
        ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.START_UP_STATE, 2);
        ClientDataMgr.SaveAll();
        // When the fast config asks for it, frees the monster, sound and weapon bundles and the
        // chat emotion textures held by those managers before the title loads anything.
        if (masterDataManager.Instance != null && masterDataManager.Instance.fastConfIsReleaseBundlesAtTitle)
        {
            Singleton < MonsterManager>.Instance.ReleaseBundles();
            GameSoundManager.Instance.ReleaseSoundBundle();
            AssetManager.Instance.ReleaseWeaponBundles();
            Singleton < ChatManager>.Instance.ClearEmotionTextures();
        }

        // DownloadOnly in the screen data skips the manual tap: TapWaitAction calls OnTapStart
        // itself while m_jumpToDownload is set, and ConnectDownload skips its restart check.
        // Without the flag the tutorial manager is destroyed.
        bool jumpData = UIUtil.GetData(data, "DownloadOnly", false);
		
		if (jumpData) {
			m_jumpToDownload = true;
		} else {
			TutorialManager.DestroyManager();
		}
		
		Singleton<PollingManager>.Instance.Init();

        Singleton< WeaponManager>.Instance.Init();

		// A failure here is only logged and startup goes on.
		try {
			LoadBackground();
		} catch (System.Exception e) {
			Debug.LogError("Load Background failed: " + e.Message);
		}
		
		ssgBar.value = 0f;
        m_barValue = 0.0f;

        // Shows the app version and tags crash reports with the platform; the progress bar and
        // Google button stay hidden until a later state turns them on.
        versionText.text = NpDeviceInfoController.GetAppVersion();
		SmartBeat.SmartBeat.addExtraData("PLATF", "GOOGLE");
		
		barObject.SetActive(false);
		m_btnGoogle.SetActive(false);
		GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_TITLE);

		// In download-only mode the six-image set is installed and the first pair is loaded at
		// once: index 0 into the front texture and index 1 into the next one, with titles and
		// texts from the matching keys.
		if(m_jumpToDownload) {
			SetDownloadResources();
			firstDescription.SetActive(true);			
			m_DownloadImage.mainTexture = Resources.Load(m_DownloadImages[m_DownloadImageIndex % m_DownloadImages.Length]) as Texture;
			m_DownloadImageNext.mainTexture = Resources.Load(m_DownloadImages[(m_DownloadImageIndex + 1) % m_DownloadImages.Length]) as Texture;
			m_DownloadText.text = UIManager.LocalizeKey(m_DownloadImageText[m_DownloadImageIndex % m_DownloadImages.Length]);
			m_DownloadTextNext.text = UIManager.LocalizeKey(m_DownloadImageText[(m_DownloadImageIndex + 1) % m_DownloadImages.Length]);
			m_DownloadTitle.text = UIManager.LocalizeTitleKey(m_DownloadImageText[m_DownloadImageIndex % m_DownloadImages.Length]);
			m_DownloadTitleNext.text = UIManager.LocalizeTitleKey(m_DownloadImageText[(m_DownloadImageIndex + 1) % m_DownloadImages.Length]);
		}
		
		// Update calls StateAction every frame, so it must be set before the first Update;
		// ConnectingWait idles until WaitForOpeningAnimation moves on.
		StateAction = ConnectingWait;
		StartCoroutine(WaitForOpeningAnimation());
        // The label's initial text is kept as a format template; UpdateBar and ConnectDownload
        // pass the count and the total to string.Format as its two arguments.
        this.downloadText = this.downloadNumber.text;

		m_seqCheckResumeData = _SEQ_CHECK_RESUME_DATA.INIT;
		// LockTillLogin stays true until NextScreenAction clears it.
		Singleton<FirstExecManager>.Instance.LockTillLogin = true;

		SetupUpdateBanner();
	}


	/// <summary>
	/// Hides the banner, then shows it only when update info exists and the title bundle supplies
	/// the banner texture; with either reference unset it returns before touching anything.
	/// </summary>
	private void SetupUpdateBanner()
	{
		if (m_BannerObj == null ) { return; }

		if (m_BannerTexture == null ) { return; }
		
		UIUtil.SetActive( m_BannerObj, false );

		// メンテナンス情報有効か？
		if (!HasUpdateInfo) {
			return;
		}

		// インフォテクスチャ
		Texture tex = AssetManager.Title.GetTexture( "Bnr_update_1" );
		if ( tex == null ) {
			return;
		}

		// インフォ設定
		m_BannerTexture.mainTexture = tex;

		// インフォ表示
		UIUtil.SetActive( m_BannerObj, true );
	}


	/// <summary>
	/// Ignores taps when the update id is negative or while another button holds isLock; the Google
	/// and option buttons share the same lock, so only one popup opens at a time.
	/// </summary>
	public void OnTapUpdateBanner()
	{
		// メンテナンス情報有効か？
		if (UpdateInfoId < 0) {
			return;
		}

		if (this.isLock) {
			return;
		}
		this.isLock = true;

		OpenUpdateInfo();
	}


	/// <summary>
	/// Releases the lock and opens UpdateInfoUrl after UIUtil.Format has inserted the user's code.
	/// </summary>
	void OpenUpdateInfo()
	{
		if ( string.IsNullOrEmpty(UpdateInfoUrl) ) {
			return;
		}

		this.isLock = false;

		Application.OpenURL( UIUtil.Format (UpdateInfoUrl, masterDataManager.Instance.userDataInfo.UserCode) );
	}


	/// <summary>
	/// 背景の読み込み
	/// </summary>
	private void LoadBackground()
	{
		// The stored state is read, then FAIL is written and saved before any attempt. Only
		// TurnOnStartTap writes SUCCESS back, so if the app ends before reaching the tap prompt,
		// the next launch skips the themed asset and uses the built-in default.
		int ThemeLoadState = PlayerPrefs.GetInt("TitleThemeLoad", BACKGROUND_LOAD_SUCCESS);
		PlayerPrefs.SetInt("TitleThemeLoad", BACKGROUND_LOAD_FAIL);
		PlayerPrefs.Save();
		
		GameObject go = null;
		// TM なしでの読み込み失敗の場合だけ読み込む
		if (ThemeLoadState == BACKGROUND_LOAD_SUCCESS) {
			try {
				go = AssetManager.Title.GetObject<GameObject>("ThemeBackground");
				if (go != null) {
					go = Instantiate(go);
				}
			} catch (System.Exception e) {
				go = null;
				Debug.LogError("Error Loading Title Background Asset! " + e.Message);
			}
		}
		// Falls back to the Resources prefab when the themed asset was skipped, missing or threw.
		if (go == null) {
			go = Resources.Load("UIPrefabs/ThemeBackgroundDefault") as GameObject;
			if (go != null) {
				go = Instantiate(go);
			}
		}
		
		if (go != null) {
			// The background's own Animation becomes the opening animation that
			// WaitForOpeningAnimation waits on; a prefab without one leaves it null and that wait
			// is skipped.
			m_OpeningAnimation = go.GetComponent<Animation>();
			Transform parent = transform;
			// Parents the background under the BgLocator child when present, otherwise directly
			// under this screen.
			Transform child = transform.FindChild("BgLocator");
			if (child != null) {
				parent = child;
			}
			UIUtil.SetParent(go.transform, parent, true);
		}
	}

	/// <summary>
	/// メインのオープニング画面終了を待ってからOauthを開始
	/// </summary>
	/// <returns>The for opening animation.</returns>
	IEnumerator WaitForOpeningAnimation()
	{
		// Lets two frames pass after Initialize before the animation is inspected.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		if(m_OpeningAnimation != null) {
			// Forcing every clip to play once makes isPlaying turn false at the clip's end, so a
			// looping clip cannot hold the wait below open.
			foreach(AnimationState state in m_OpeningAnimation) {
				state.wrapMode = WrapMode.Once;
			}
		}
		
		// Waits for the animation but gives up after 6 seconds of accumulated frame time.
		float timeout = 0;
		while (m_OpeningAnimation != null && m_OpeningAnimation.isPlaying) {
			timeout += Time.deltaTime;
			if(timeout > 6f) {
				Debug.LogWarning("Opening animation too long! breaking out");
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		
		// If OAuth is not yet initialized, the OAuth request is sent, and both its success and
		// error paths lead to the tap prompt; otherwise the prompt appears at once.
		if (!NpOAuthController.isInitialized()) {
			OAuthConnectAction();
			StateAction = ConnectingWait;
    	} else{
    		TurnOnStartTap();
    	}
	}
	/// <summary>
	/// Set Maintenance on
	/// </summary>
	public void MaintenanceMode()
	{
		// Hides the spinner and marks maintenance, which makes OnOptionOpen show the maintenance
		// variant of the options popup.
		UIManager.CloseOverlay("SpinnerBottomLeft");
		this.isMaintenance = true;
	}
	/// <summary>
    /// 終了
	/// </summary>
	public override void OnFinal()
    {
        base.OnFinal();
	}

	/// <summary>
	/// バック処理
	/// </summary>
	public override void OnBack() { }

	/// <summary>
	/// The on google PGS button.
	/// </summary>
	public void OnGooglePGSBtn()
	{
		// Opens the Android achievements popup with NeedOAuthChk set, holding isLock until the
		// popup closes.
		if (this.isLock) {
			return;
		}
		this.isLock = true;
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("NeedOAuthChk", true);
		UIManager.ShowModal("PopupAchievementAndroid", data, (resultData) => {
			this.isLock = false;
		});
	}
	
	/// <summary>
	/// タイトル画面へオプションを開く
	/// </summary>
	public void OnOptionOpen()
	{
		if (this.isLock) {
			return;
		}
		this.isLock = true;
		
		if(this.isMaintenance) {
			UIManager.ShowModal( "PopupMaintenanceTitleOption", null, (d) => {
				this.UnLock();
			});
		} else {
			UIManager.ShowModal( "PopupTitleOption", null, (d) => {
				this.UnLock();
				// A DataCleared key in the options result sets m_ignoreForceRestart, so
				// ConnectDownload later skips its restart-bundle check.
				if(d != null && d.ContainsKey("DataCleared")) {
					this.m_ignoreForceRestart = true;
				}
			});
		}
	}

	
	/// <summary>
	/// データのロードをスタートする
	/// </summary>
	public void OnTapStart()
	{
		// Delegate equality compares target and method, so a tap counts only while the state
		// machine is in TapWaitAction; further taps are ignored because StateAction changes below.
		if (StateAction != TapWaitAction) {
			return;
		}
		
		tapStartObject.SetActive(false);
		transferButtonObject.SetActive(false);
		m_btnGoogle.SetActive(false);

		UIUtil.SetActive( m_BannerObj, false );

		// ConnectingWait idles while PostTap works; m_startTapped tells the OAuth callbacks to
		// continue to login instead of showing the prompt again.
		StateAction = ConnectingWait;
		this.m_startTapped = true;
		StartCoroutine(PostTap());
		
		// Keeps the screen awake during login and downloads; NextScreenAction restores the system
		// setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	/// <summary>
	/// Loads the data tables if needed, queues tutorial step 80 as a reserved request, then goes to
	/// login, or through OAuth first when OAuth is not initialized.
	/// </summary>
	private IEnumerator PostTap()
	{
		UIManager.ShowOverlay("SpinnerBottomLeft");
		yield return new WaitForEndOfFrame();	
		yield return new WaitForEndOfFrame();
		
		// Loads the tables synchronously when they are not loaded, then polls each frame until
		// AreTablesLoaded reports true.
		if(!DataAssetManager.Instance.AreTablesLoaded()) {
			DataAssetManager.Instance.LoadAllTables_Sync();
			UIUtil.DeleteLobiFiles();
		}
					
		while(!DataAssetManager.Instance.AreTablesLoaded()) {
			yield return new WaitForEndOfFrame();
		}
	
		// Tutorial Status 送信
		TutorialStatusChange(80);// ReserveMode = true

		if (NpOAuthController.isInitialized()) {
			TapToLogin();
		} else {
			OAuthConnectAction();
			StateAction = ConnectingWait;
		}
	}
	
	/// <summary>
	/// タップ後の機種変更ステートへ移行
	/// </summary>
	private void TapToLogin()
	{
		// When the cloud flag asks for a device update, the user confirms first. Accept stores the
		// current OAuth user id and calls the save-device API, whose callbacks continue or fall
		// back; cancel returns to the tap prompt. A result without Response does nothing.
		if ( Singleton<CloudDataManager>.Instance.GetCloudBitFlag(CloudDataManager.CLOUD_PREFS_BITFLAG.NEED_LATEST_DEVICE_UPDATE) )
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("Title", UIManager.LocalizeTitleKey("UPDATE_LATEST_DEVICE_CONFIRM"));
			param.Add("Message", UIManager.LocalizeKey("UPDATE_LATEST_DEVICE_CONFIRM"));
			param.Add("Layout", ModalMessage.Layout.TWO_BUTTON);
			UIManager.ShowModal("ModalMessage", param, (result) => 
			{
				if (result.ContainsKey("Response")) {
					string str = (string)result["Response"];
					if (str.Equals("success")) {
						// 現在ログインしているユーザーIDを保持
						Singleton<CloudDataManager>.Instance.oldUserId = NpOAuthController.getUserId();

						APIAgent.Instance.Access( APIAccessId.ID.SAVE_LATEST_USER_DEVICE, this, "SaveLatestDeviceSuccess", "SaveLatestDeviceFail" );
					}
					else if (str.Equals("cancel") ) {
						UIManager.CloseOverlay("SpinnerBottomLeft");
						TurnOnStartTap();
					}
				}
			});
		}
		else
		{
			doLogin();	// ログイン処理へ
		}
	}
	
	/// <summary>
	/// The next Update runs LoginConnectAction. Local version and new-data tables load in a
	/// coroutine, and purchase setup starts only when APIAgent reports being online.
	/// </summary>
	private void doLogin()
	{
        StateAction = LoginConnectAction;
		LocalInitAction();
		if (APIAgent.Instance.IsOnline) {
			nativeInitializeStart();
		}
	}
	
	/// <summary>
	/// Logs an error for a result outside 1 to 3 but proceeds either way; the cloud flag is cleared
	/// so the confirmation does not return, then login continues.
	/// </summary>
	private void SaveLatestDeviceSuccess()
	{
		Debug.Log("<color=magenta>resultUpdateLatestDevice:"+Singleton<CloudDataManager>.Instance.resultUpdateLatestDevice+"</color>");
		if (Singleton<CloudDataManager>.Instance.resultUpdateLatestDevice < 1 || 
			Singleton<CloudDataManager>.Instance.resultUpdateLatestDevice > 3 ) {
			Debug.LogError("resultUpdateLatestDevice="+Singleton<CloudDataManager>.Instance.resultUpdateLatestDevice );
		}

		// リストア完了したのでフラグを下す
		Singleton<CloudDataManager>.Instance.SetCloudBitFlag( CloudDataManager.CLOUD_PREFS_BITFLAG.NEED_LATEST_DEVICE_UPDATE, false);

		doLogin();	// ログイン処理へ
	}

	/// <summary>
	/// On failure the cloud flag stays set, so the next tap asks again.
	/// </summary>
	private void SaveLatestDeviceFail()
	{
		Debug.Log("<color=magenta>SaveLatestDeviceFail</color>");
		UIManager.CloseOverlay("SpinnerBottomLeft");
		TurnOnStartTap();
	}
	
	/// <summary>
	/// 更新メソッド.
	/// </summary>
	void Update()
	{
		// Copies the shared m_barValue into the bar each frame, so coroutines and callbacks only
		// write the field; then steps the current state.
		if (this.ssgBar != null)
		{
			this.ssgBar.value = this.m_barValue;
		}
		StateAction();
	}
	
	/// <summary>
	/// スタートのアクション
	/// </summary>
	private void StartAction()
	{
		StateAction = OAuthConnectAction;
	}

	/// <summary>
	/// Waits in a connecting state
	/// </summary>
	private void ConnectingWait()
	{
		// Idle state: only records the state number, while a coroutine or a pending server
		// callback decides what comes next.
		m_titleState = TitleState.CONNECTING_WAIT;
	}
	
	/// <summary>
	/// クラウドのロードが終わるまで待つアクション.
	/// </summary>
	private void WaitingCloudLoad(){
		m_titleState = TitleState.WAITING_CLOUD_LOAD;
		this.CompleteCloudLoad();
	}

	/// <summary>
	/// Same routing as an OAuth success that already has its config: the prompt if not yet tapped,
	/// otherwise login.
	/// </summary>
	private void CompleteCloudLoad(){
		if (!this.m_startTapped) {
			TurnOnStartTap();
		} else {
			TapToLogin();
		}
	}

	/// <summary>
	/// Oauthの接続アクション
	/// </summary>
	private void OAuthConnectAction()
	{
		// Shows the spinner and sends the OAuth request; the state then becomes ConnectingWait, so
		// a call made from Update is not repeated on the next frame. Success goes to
		// cbSuccessForOAuth, failure to cbErrorForOAuth.
		m_titleState = TitleState.OAUTH_CONNECT_ACTION;
		
		UIManager.ShowOverlay("SpinnerBottomLeft");
		APIAgent.Instance.AccessOAuth(this, "cbSuccessForOAuth", "cbErrorForOAuth");

		StateAction = ConnectingWait;
	}
	
	/// <summary>
	/// タップを待つ状態へ移行
	/// </summary>
	private void TurnOnStartTap()
	{
		// Clearing m_startTapped makes a later OAuth success show the prompt rather than log in.
		StateAction = TapWaitAction;	// Tapを待つ
		this.m_startTapped = false;

		tapStartObject.SetActive(true);
		transferButtonObject.SetActive(true);
		if (masterDataManager.Instance.isEnableCloudBackupBf(masterDataManager.FC_CLOUD_BACKUP_BF.SHOW_PGSBTN_ANDROID_AT_TITLE)) {
			m_btnGoogle.SetActive(true);
		}


		// 背景読み込み成功
		PlayerPrefs.SetInt("TitleThemeLoad", BACKGROUND_LOAD_SUCCESS);
		// Reaching the tap prompt counts as a successful background load, which lets
		// LoadBackground try the themed asset on the next launch.
		PlayerPrefs.Save();
	}

	private void LocalInitAction()
	{
		StartCoroutine(_LocalInitAction());
	}

	private IEnumerator _LocalInitAction()
	{
		// Both loads run before the single yield, so they finish inside the StartCoroutine call
		// made by LocalInitAction.
		VersionDataMgr.LoadAll();

        NewDataMgr.LoadAll();
		yield return null;
	}

    /// <summary>
    /// タップを待つアクション.
    /// </summary>
    private void TapWaitAction()
    {
        m_titleState = TitleState.TAP_WAIT_ACTION;

		// In download-only mode the prompt is tapped automatically on the first frame it is
		// active.
		if(this.m_jumpToDownload) {
			OnTapStart();
		}
    }
    
    /// <summary>
    /// ユーザー契約のアクション
    /// </summary>
    private void AgreeAction()
    {
		// Downloads start before the agreement popup opens, with the bar and image rotation turned
		// off and the static zip flag reset; WaitForAgree keeps stepping the download each frame
		// while the popup is up.
		m_isUsingDownloadBar = false;
		m_StartZipComplete = false;
		this.DownloadAssetBundle();
		UIManager.CloseOverlay("SpinnerBottomLeft");
        GestureManager.Instance.TapSetting(null);
		UIManager.ShowModal("PopupAgreement", null, endAgreeAction);
		StateAction = WaitForAgree;
    }
	
	/// <summary>
	/// 許可を待つアクション.
	/// </summary>
    private void WaitForAgree()
    {
        m_titleState = TitleState.WAIT_FOR_AGREE;
		// Steps DownloadStateAction even before agreement, so ConnectDownload's result and the
		// user-data request can proceed; the state changes only once endAgreeAction has set
		// m_agreePressed.
		DownloadAction();
        
        if(m_agreePressed) {
			StateAction = AgreeDownloadWait;
		}
	}
	
	/// <summary>
	/// ユーザー契約を待つアクション
	/// </summary>
	private void AgreeDownloadWait()
	{
		m_titleState = TitleState.AGREE_DOWNLOAD_WAIT;
		Debug.Log("AgreeDownloadWait -> isUserDataDownloading? " + m_isUserDataDownloading);
		// Keeps stepping the download until cbSuccessForUserData clears m_isUserDataDownloading,
		// then hands over to NextScreenAction. DownloadUserData and cbSuccessForUserData may also
		// set StateAction directly.
		DownloadAction();

		if(!m_isUserDataDownloading) {
			StateAction = delegate {
				NextScreenAction();
			} ;
		}
	}
	
	/// <summary>
	/// ログインの接続アクション
	/// </summary>
	private void LoginConnectAction()
	{
		m_titleState = TitleState.LOGIN_CONNECT_ACTION;
		// Resets the bar and sends the login request once, with cbSuccessForAssetBundleUpdate on
		// success; a login error returns to the tap prompt.
		m_barValue = 0f;
		
		Singleton<GuildManager>.Instance.Init();
		APIAgent.Instance.Access( APIAccessId.ID.SYSTEM_LOGIN, this, "cbSuccessForAssetBundleUpdate", "cbErrorForLogin", null, true );
		StateAction = ConnectingWait;
	}
	
	/// <summary>
	/// ユーザーデータの接続アクション
	/// </summary>
    private void UserDataConnect()
    {
		// Returns each frame until master data is loaded, then sends the start request once;
		// cbErrorForStart puts this state back so it retries.
		m_titleState = TitleState.USER_DATA_CONNECT;
        // マスターデータの読み込みが終わるまでは何もしない
        if ( !VersionDataMgr.IsMasterDataLoaded() ) { return; }

		APIAgent.Instance.Access( APIAccessId.ID.SYSTEM_START, this, "cbSuccessForStart", "cbErrorForStart", null, true );
		StateAction = ConnectingWait;
		
		// Once DownloadManager reports a download start, the bar resets, appears when enabled, and
		// the state machine mirrors DownloadManager's counts each frame.
		DownloadManager.Instance.StartAction = delegate (Dictionary<string, object> d)
		{
			m_barValue = 0f;
			if (m_isUsingDownloadBar) {
				barObject.SetActive(true);
			}
			StateAction = DownloadManagerAction;
		};
    }
	
	/// <summary>
	/// ダウンロードのアクション
	/// </summary>
    private void DownloadAction()
    {
		// Steps whatever DownloadStateAction holds: DownloadAssetBundle, then the DownloadWite
		// no-op while ConnectDownload runs, then DownloadUserData.
		m_titleState = TitleState.DOWNLOAD_ACTION;
        DownloadStateAction();
        return;
    }
    
    /// <summary>
    /// 次の画面へのアクション
    /// </summary>
    private void NextScreenAction(bool canProceed = false)
    {
        // Runs every frame through a wrapper delegate until it installs EndAction; each early
        // return below waits and retries on the next frame, so every check here must be
        // repeatable.
        m_titleState = TitleState.NEXT_SCREEN_ACTION;

		// Clears LockTillLogin, set in Initialize, before any check can return early.
		Singleton<FirstExecManager>.Instance.LockTillLogin = false;

		// A pending reward-code transition keeps this screen waiting; a brother-apply code is
		// cancelled when that guild feature is off.
		if (Singleton<FirstExecManager>.Instance.isRewardCodeSendActive() == true)
		{
			// 招待コード設定強制遷移予約発行済み

			// 兄弟申請禁止
			if (Singleton<FirstExecManager>.Instance.rewardCodeSchemeData.RewardCodeType == RewardCodeSchemeData.REWARD_CODE_TYPE.BROTHER_APPLY
			    && !masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.LINE_APPLY) )
			{
				Singleton<FirstExecManager>.Instance.cancelRewardCodeSend();
			}

			return;
		}

		// Lua scripts load on every pass that gets this far, including passes that then return at
		// a later check.
		if (masterDataManager.Instance.useLuaFlg) {
			// 常にLua ScriptLoadは行う 遷移先によっては不要になるかも
			LuaScriptManager.Instance.LoadLuaScripts();
		}

		if (!VersionDataMgr.IsMasterDataLoaded()) {
			return;
		}

		// Waits while an API request is active, and for world map assets unless
		// DONTWAIT_PRELOADMAP_AT_TITLE is enabled.
		if ( APIAgent.Instance.IsActive() ) {
			return;
		}
		
		if (!masterDataManager.Instance.isEnableFlexibleBf(masterDataManager.FC_FLEXIBLE_BF.DONTWAIT_PRELOADMAP_AT_TITLE)
		    && !WorldMapDataManager.Instance.IsFinishedLoadingAssets()) {
			return;
		}
		
		// checkResumeData advances its own sequence and returns true only at END, so a plain
		// startup passes on the second frame: INIT moves to END and returns false, then END
		// returns true.
		if ( !checkResumeData() ) {
			return;
		}
        
        // モンスターオブジェクトのプール作成
        MonsterManager.SetupMonsterManager();


		// 編成情報はここで即座に更新
		MonsterManager.UpdateMonsterParty();
		// 編成外武器、防具、アクセサリ一括外し

		if ( Singleton<WeaponManager>.Instance.CheckForceUnEquipWeapon() ) {
			// A true result from the force-unequip check stops here, and the whole sequence,
			// monster setup included, runs again next frame.
			return;
		}

		// Chat Test用 全SE読み込み
		bool syncSe = !masterDataManager.Instance.isEnableFlexibleBf(masterDataManager.FC_FLEXIBLE_BF.SYNC_LOADALLSE_AT_TITLE);
		// Chat sound effects load synchronously unless SYNC_LOADALLSE_AT_TITLE is enabled, in
		// which case syncSe is false.
		GameSoundManager.Instance.loadAllSEofType( syncSe, GameSoundManager._SOUND_SE_TYPE.CHAT );

		// 初回ダウンロード完了したら
		if(m_isUsingFirstDownloadImages && !ClientDataMgr.CheckClientFlag( ClientDataMgr.DATA_ID.FIRST_DOWNLOAD_COMPLETE )) {
			// The first-download flag is set only when this run showed the first-download images.
			ClientDataMgr.SetClientFlag( ClientDataMgr.DATA_ID.FIRST_DOWNLOAD_COMPLETE , true );
			ClientDataMgr.SaveAll();
		}

		TutorialManager.Instance.StopIdle();
		// Tutorial path: clears forced transitions, queues tutorial step 100, marks several NEW
		// markers as shown and may enable first auto sign-in; the world map opens only if
		// StartTutorial returns false.
		if( TutorialManager.Instance.IsTutorial ) {
			
			// Tutorial録画機能からタイトルに帰ってきた場合の考慮を追加
			Singleton<FirstExecManager>.Instance.cancelForceTransit(true);
			
			// Tutorial Status 100送信
			TutorialStatusChange( 100 , true );// 送信する、, ReserveMode = true
			
			// パーティ編成情報が登録前のチュートリアル時にはログイン要求を1回のみ許可する
			masterDataManager.Instance.skipLoginRequestOnce = false;
			
			// チュートリアル完了フラグがたっていないならモンスターNEWは表示していない事アリ
			if (!masterDataManager.Instance.isEnableFlexibleBf(masterDataManager.FC_FLEXIBLE_BF.SHOW_GREP_NEW_ICON_FOR_ROOKIE)) {
				ElestPrefs.SetInt("MONSTER_GREP_NEW", 1);
			}
			// ロビーのパーティ表示 みんなのクエストNEW表示, 討伐レイドのNEW表示
			ElestPrefs.SetInt("PTGRP_NEW_SHOWED" , 1);
			ElestPrefs.SetInt("SUBPOP_ADVBOSS_NEW_SHOWED" , 1);

			// チュートリアル時は初回AutoSignIn設定を有効にする
			if (masterDataManager.Instance.isEnableCloudBackupBf(masterDataManager.FC_CLOUD_BACKUP_BF.ENABLE_FIRST_AUTO_SIGNIN_ANDROID_ATAP)
			    && !PlayerPrefs.HasKey("LastLoginTime") && ElestPrefs.GetInt("FIRST_AUTOSIGN_A") == 0) {
				ElestPrefs.SetInt("FIRST_AUTOSIGN_A", 1);
				ElestPrefs.Save();
				Singleton<CloudDataManager>.Instance.SetAutoSignIn(true);
			}
			if (!TutorialManager.Instance.StartTutorial()) {
				ChangeScreen();
			}
		} else {
			// Force transit状態確認
			this.checkForceTransitCancels();
			// アカウント連携中だったら、同期情報を送信してなかったら送る
			DataAgent.Instance.SyncSubTutorialToServer();

			// Outside the tutorial, disabled forced transitions are cancelled and the world map
			// opens unless LocalQuestMgr resumes a quest.
			if(!LocalQuestMgr.ResumeAction()) {
				ChangeScreen();// if resume we transition the boss encounter
			}
		}
		
		// チュートリアル無効でもAutoSignIn設定有効の時にはトライ
		if (masterDataManager.Instance.isEnableCloudBackupBf(masterDataManager.FC_CLOUD_BACKUP_BF.ENABLE_AUTO_SIGNIN_ANDROID)
		    && Singleton<CloudDataManager>.Instance.GetAutoSignIn() ) {
			Singleton<CloudDataManager>.Instance.TryAutoSignIn();
		}

		UIManager.CloseOverlay("SpinnerBottomLeft");

		// 全体メッセージのポーリング開始
		PollingManager polling = Singleton<PollingManager>.Instance;
		// Global announcements are polled at the server-given interval; EndAction then leaves the
		// state machine idle.
		polling.SetPolling(PollingManager.POLLING_ID.REQ_GLOBAL_ANNOUNCE, polling.GetConstNumber(PollingManager.CONST_ID.GANNOUNCE_REQ_INTERVAL_SEC), true);
        StateAction = EndAction;

		// スタートアップ状態終了
		ClientDataMgr.SetClientData( ClientDataMgr.DATA_ID.START_UP_STATE, 3);
		// START_UP_STATE 3 with a zero counter marks a finished startup, following the 2 written
		// in Initialize.
		ClientDataMgr.SetClientData( ClientDataMgr.DATA_ID.START_UP_STATE_COUNT, 0);
		ClientDataMgr.SaveAll();

		if( DataAgent.Instance.ReSyncLocalSubTutorial ) {
			DataAgent.Instance.ReSyncLocalSubTutorial = false;
			DataAgent.Instance.SyncSubTutorialFlag();
		}
		
		// Android 画面消灯防止解除
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		GestureManager.Instance.TapSetting(null);
	}

	/// <summary>
	/// Uses the trailer fade only when a special gacha or a mission balloon stage is active and a
	/// trailer is available; without a trailer the camera is told not to focus on the player.
	/// </summary>
	private void ChangeScreen()
	{
		string transition = "FadeImage";

		if(masterDataManager.Instance.specialGachaOpenFlg || masterDataManager.Instance.missionCmBalloonStageId > 0) {
			if(TrailerManager.IsTrailerAvailable) {
				transition = "FadeTrailer";
			}
		}

		if(!TrailerManager.IsTrailerAvailable) {
			WorldMapDataManager.Instance.SetCameraFocusOnPlayer(false);
		}

		Dictionary<string, object> d = new Dictionary<string, object>();
		d.Add("startingScreen", true);
		UIManager.ChangeScreen("ScreenWorldMap", d, transition);

		UIManager.controlCacheBeforeChangeScreen ();
	}

	/// <summary>
	/// Force transit状態確認
	/// </summary>
	private void checkForceTransitCancels()
	{
		// Cancels a pending forced transition whose feature is off: multi-join needs the multi
		// system flag, brother-apply and push multi-call need their guild settings; other types
		// are left alone.
		FirstExecManager instance = Singleton<FirstExecManager>.Instance;
		if(!instance.isForceTransitActive()) {
			return;
		}

		switch( instance.forceTransitSchemeData.GetTransitType ) 
		{
		case ForceTransitSchemeData.TransitType.MULTIJOIN:
			if(!masterDataManager.Instance.useLineMultiSystemFlg) {
				instance.cancelForceTransit(true);
			}
			break;

		case ForceTransitSchemeData.TransitType.BROTHERAPPLY:
			if(!masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.LINE_APPLY)) {
				instance.cancelForceTransit(true);
			}
			break;

		case ForceTransitSchemeData.TransitType.PUSHMULTICALL:
			if(!masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.PUSH_MULTI_CALL)) {
				instance.cancelForceTransit(true);
			}
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// ユーザー情報のステート状態を返します
	/// </summary>
	private bool checkResumeData()
	{
		bool ret = false;
		
		switch(m_seqCheckResumeData){
		// 初期化
		case _SEQ_CHECK_RESUME_DATA.INIT:
			// A resume round trip is needed only when GameManager is resuming, LocalQuestMgr finds
			// its other file and no world file exists; otherwise END is reached without a request.
			if( GameManager.instance.Resume && LocalQuestMgr.isExiteOtherFile() && !LocalQuestMgr.isExistWorldFile() ) {
				m_seqCheckResumeData = _SEQ_CHECK_RESUME_DATA.CONNECT_INIT;
			} else {
				m_seqCheckResumeData = _SEQ_CHECK_RESUME_DATA.END;
			}
			break;
			
		case _SEQ_CHECK_RESUME_DATA.CONNECT_INIT:
			// Sends the request once and moves to CONNECT, where polling waits until
			// resumeInfoConnectSuccess or the error dialog changes the sequence.
			APIAgent.Instance.Access( APIAccessId.ID.WORLD_GET_RESUME_INFO, this, "resumeInfoConnectSuccess", "resumeInfoConnectError" );
			m_seqCheckResumeData = _SEQ_CHECK_RESUME_DATA.CONNECT;
			break;
			
		case _SEQ_CHECK_RESUME_DATA.CONNECT:
			// 通信結果待ち
			break;
		case _SEQ_CHECK_RESUME_DATA.END:
			ret = true;
			break;
		}
		
		return ret;
	}
	
	private void resumeInfoConnectSuccess()
	{
		m_seqCheckResumeData = _SEQ_CHECK_RESUME_DATA.END;
	}
	
	private void resumeInfoConnectError()
	{
		// Retry puts the sequence back to CONNECT_INIT so the next poll sends the request again;
		// any other response gives up and lets the transition continue.
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("Title", UIManager.LocalizeTitleKey("RESUME_DATA_RETRY_MESSAGE", "復帰データの取得失敗"));
		param.Add("Message", UIManager.LocalizeKey("RESUME_DATA_RETRY_MESSAGE", "前回遊んでいたクエストデータの取得に失敗しました\n再取得を行いますか？"));
		param.Add("Layout", ModalMessage.Layout.TWO_BUTTON);
		UIManager.ShowModal("ModalMessage", param, (result) => 
		{
			string str = (string)result["Response"];
			if (str.Equals("success")) {
				m_seqCheckResumeData = _SEQ_CHECK_RESUME_DATA.CONNECT_INIT;
			}
			else {
				m_seqCheckResumeData = _SEQ_CHECK_RESUME_DATA.END;
			}
		});
	}

	/// <summary>
	/// Download manager アクション.
	/// </summary>
	private void DownloadManagerAction()
	{
		m_titleState = TitleState.DOWNLOAD_MANAGER_ACTION;
		// Mirrors DownloadManager's file counts into the bar and label each frame.
		UpdateBar(DownloadManager.Instance.downloadCount,DownloadManager.Instance.downloadMax);
	}

	/// <summary>
	/// 終了アクション.
	/// </summary>
	private void EndAction()
	{
		m_titleState = TitleState.END_ACTION;
	}

	//!< サーバーへチュートリアルステップ送信
	/// <summary>
	/// Tutorials the status change.
	/// </summary>
	/// <param name="Status">Status.</param>
	/// <param name="ReserveMode">If set to <c>true</c> reserve mode.</param>
	private void TutorialStatusChange( int Status, bool ReserveMode = true)
	{
		// Reserve mode queues the step for a later request without callbacks; otherwise it is sent
		// at once with the empty tutorial callbacks.
		APIAccessParameter param = new APIAccessParameter();
		param.m_nTutorialStep = Status;
		if( ReserveMode ) {
			APIAgent.Instance.ReserveAccess( APIAccessId.ID.TUTORIAL_SET_STEP, param);
		} else {
			APIAgent.Instance.Access( APIAccessId.ID.TUTORIAL_SET_STEP, this, "CBSuccessForTutorial", "CBErrorForTutorial" ,param);
		}
	}
	
	/// <summary>
	/// Ends the agree action.
	/// </summary>
	/// <param name="x">The x coordinate.</param>
	private void endAgreeAction(Dictionary<string,object> x)
	{	
		// Records the agreement locally and with the tracking service, then moves straight to
		// AgreeDownloadWait; m_agreePressed also ends WaitForAgree if that runs first.
		UIManager.ShowOverlay("SpinnerBottomLeft");
		TutorialStatusChange(90);//!< Tutorial Status 送信 ReserveMode = true
		ClientDataMgr.SetClientFlag( ClientDataMgr.DATA_ID.SYSTEM_AGREEMENT , true );// このクライアントに SYSTEM_AGREEMENT フラグを立てる
		ClientDataMgr.SaveAll();// セーブ
		Partytrack.sendEvent(Partytrack.STATUS_POINT_AGREEMENT);//!< Partytrack送信

		m_agreePressed = true;

		StateAction = AgreeDownloadWait;
	}

	/// <summary>
	/// アセットバンドルのダウンロード
	/// </summary>
	private void DownloadAssetBundle()
	{
		System.GC.Collect();
		// Marks user data as pending so DownloadUserData sends the start request once the bundles
		// finish.
		m_isUserDataDownloading = true;
		Debug.Log("<color=aqua>start download:" + downloadCount + "/" + downloadMax + "</color>" );

		indexAssetBundleLoad = 0;
		
		// Only a non-empty list clears skipLoginRequestOnce and shows the bar.
		if(m_downloadList.Count > 0) {
			masterDataManager.Instance.skipLoginRequestOnce = false;
			if (m_isUsingDownloadBar) {
				barObject.SetActive(true);
			}
		}

		// Rotating description images run only with the bar on and before the first full download;
		// starting the coroutine by name lets ConnectDownload stop it by name.
		if (m_isUsingDownloadBar && !ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.FIRST_DOWNLOAD_COMPLETE)) {
			SetDownloadResources();
			StartCoroutine("DownloadImageTransition");
		}

		UIManager.ShowOverlay("SpinnerBottomLeft");
		StartCoroutine(ConnectDownload());
		// Switches to the no-op wait so this setup runs once; ConnectDownload later installs
		// DownloadUserData.
		DownloadStateAction = DownloadWite;
	}

	private void DownloadUserData()
	{
		// Returns until master data is loaded; DownloadStateAction still points here, so the next
		// DownloadAction call checks again.
		m_titleState = TitleState.DOWNLOAD_USER_DATA;
		// マスターデータの読み込みが終わるまでは何もしない
		if ( !VersionDataMgr.IsMasterDataLoaded() ) { return; }

		// After a bundle download, or when user data is invalid, the start request is sent and the
		// DownloadManager hook is reinstalled; the no-op wait then holds until
		// cbSuccessForUserData or cbErrorForUserData.
		if(m_isUserDataDownloading || !masterDataManager.Instance.IsUserDataValid ) {
			APIAgent.Instance.Access( APIAccessId.ID.SYSTEM_START, this, "cbSuccessForUserData", "cbErrorForUserData" );
			DownloadStateAction = DownloadWite;

			DownloadManager.Instance.StartAction = delegate (Dictionary<string, object> d)
			{
				m_barValue = 0f;
				if (m_isUsingDownloadBar) {
					barObject.SetActive(true);
				}
				StateAction = DownloadManagerAction;
			};
			return;
		}

		// With no download pending and valid user data, routes straight to NextScreenAction or to
		// the agreement wait.
		if(ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.SYSTEM_AGREEMENT)) {
			StateAction = delegate {
				NextScreenAction();
			};
		} else {
			StateAction = WaitForAgree;
		}

		DownloadStateAction = DownloadWite;
	}
	
	/// <summary>
	/// ダウンロード待ちアクション
	/// </summary>
	private void DownloadWite()
	{
	}


    /// <summary>
    /// Updates the bar.
    /// </summary>
    /// <param name="count">Count.</param>
    /// <param name="max">Max.</param>
    private void UpdateBar(int count, int max)
    {
        // A zero total shows a full bar. Otherwise the ratio is used, e.g. count 3 of 12 gives
        // 0.25, and the label shows count + 1, here 4 of 12, as the file in progress.
        if (max == 0)
			m_barValue = 1;
		else
			m_barValue = (float)count / (float)max;
        this.downloadNumber.text = string.Format(this.downloadText, (count + 1), max);
    }

	/// <summary>
	/// ダウンロード(プログレスバー)画像遷移
	/// </summary>
	IEnumerator DownloadImageTransition() {
		// Loads the front pair for the current index (front = index, next = index + 1, both modulo
		// the length) and advances it, so index 0 shows images 0 and 1 and leaves the index at 1.
		m_DownloadImage.mainTexture = Resources.Load(m_DownloadImages[m_DownloadImageIndex % m_DownloadImages.Length]) as Texture;
		m_DownloadImageNext.mainTexture = Resources.Load(m_DownloadImages[(m_DownloadImageIndex + 1) % m_DownloadImages.Length]) as Texture;
		m_DownloadText.text = UIManager.LocalizeKey(m_DownloadImageText[m_DownloadImageIndex % m_DownloadImages.Length]);
		m_DownloadTextNext.text = UIManager.LocalizeKey(m_DownloadImageText[(m_DownloadImageIndex + 1) % m_DownloadImages.Length]);
		m_DownloadTitle.text = UIManager.LocalizeTitleKey(m_DownloadImageText[m_DownloadImageIndex % m_DownloadImages.Length]);
		m_DownloadTitleNext.text = UIManager.LocalizeTitleKey(m_DownloadImageText[(m_DownloadImageIndex + 1) % m_DownloadImages.Length]);
		m_DownloadImageIndex++;

		while(true) {
			float switch_Time = 10;
			// timeIndex points at the image in front: with index 1 it is 0, so the first image
			// stays 8.5 seconds.
			int timeIndex = (m_DownloadImageIndex-1) % m_DownloadTimers.Length;
			if(timeIndex >= 0 && timeIndex < m_DownloadTimers.Length) {
				switch_Time = m_DownloadTimers[timeIndex];
			}

			// m_DownloadImageTimer accumulates frame time across frames and is reset only after a
			// swap.
			while(m_DownloadImageTimer < switch_Time) {
				m_DownloadImageTimer += Time.deltaTime;
				yield return new WaitForEndOfFrame();
			}

			m_downloadImageState = DownloadImageState.TRANSITION;
			// Downloads pause while the swap animation plays and resume afterwards, even when the
			// animation object is inactive and nothing is swapped.
			DownloadManager.Instance.PauseDownload(true);
			Debug.Log ("starting animation");
			if(m_DownloadAnimation.gameObject.activeInHierarchy ) {
				m_DownloadAnimation.Play("FirstLoadingImage");
				yield return new WaitForEndOfFrame();
				while(m_DownloadAnimation.isPlaying) {
					yield return new WaitForEndOfFrame();
				}
				// Replays the clip at time 0, samples and stops it to return the layout to its
				// starting pose before the new textures go in; the front then shows the image that
				// was in the next slot, e.g. images 1 and 2 after the first swap.
				m_DownloadAnimation.Play("FirstLoadingImage");
				m_DownloadAnimation["FirstLoadingImage"].time = 0;
				m_DownloadAnimation.Sample();
				m_DownloadAnimation.Stop();
				m_DownloadImage.mainTexture = Resources.Load(m_DownloadImages[m_DownloadImageIndex % m_DownloadImages.Length]) as Texture;
				m_DownloadImageNext.mainTexture = Resources.Load(m_DownloadImages[(m_DownloadImageIndex + 1) % m_DownloadImages.Length]) as Texture;
				m_DownloadText.text = UIManager.LocalizeKey(m_DownloadImageText[m_DownloadImageIndex % m_DownloadImages.Length]);
				m_DownloadTextNext.text = UIManager.LocalizeKey(m_DownloadImageText[(m_DownloadImageIndex + 1) % m_DownloadImages.Length]);
				m_DownloadTitle.text = UIManager.LocalizeTitleKey(m_DownloadImageText[m_DownloadImageIndex % m_DownloadImages.Length]);
				m_DownloadTitleNext.text = UIManager.LocalizeTitleKey(m_DownloadImageText[(m_DownloadImageIndex + 1) % m_DownloadImages.Length]);
				m_DownloadImageIndex++;

				// Textures no longer referenced after the swap are released.
				Resources.UnloadUnusedAssets();
			}
			m_downloadImageState = DownloadImageState.DOWNLOADING;
			DownloadManager.Instance.PauseDownload(false);
			m_DownloadImageTimer = 0;
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// ダウンロードの後にメモリ解放して状態チェック
	/// </summary>
	/// <returns>The download.</returns>
	IEnumerator ConnectDownload()
	{
		float startTime = Time.realtimeSinceStartup;
		if(m_downloadList.Count > 0) {
			bool needsRestart = false;
			bool canPreloadMap = true;
			// The map is preloaded in parallel only when the world map zip is not among the
			// downloads and SKIP_PRELOADMAP_AT_TITLE is off.
			foreach(AssetBundleVersionInfo abvi in m_downloadList) {
				if(abvi.FileName == "WorldMap/WorldMap.zip") {
					canPreloadMap = false;
				}
			}
			
			if(canPreloadMap
			   && !masterDataManager.Instance.isEnableFlexibleBf(masterDataManager.FC_FLEXIBLE_BF.SKIP_PRELOADMAP_AT_TITLE)) {
				// if we can pre-load the map do so
				WorldMapDataManager.Instance.StartCoroutine (WorldMapDataManager.Instance.PreloadMapAssets ());
			}

			// Check if any need restart
			if(!m_ignoreForceRestart && !m_jumpToDownload) {
				// Unless data was just cleared or this is a download-only run, the first bundle
				// whose SaveType contains _Restart replaces the whole list, so only it downloads
				// before the screen restarts itself.
				foreach(AssetBundleVersionInfo abvi in m_downloadList) {
					if(abvi.SaveType.Contains("_Restart")) {
						// we require a restart! Clear all current downloads
						m_downloadList.Clear();
						m_downloadList.Add (abvi);
						needsRestart = true;
						abvi.NeedsRestart = true;
						break;
					}
				}
			}
			
			bool waitForDownload = true;
			// The completion callback ends the wait loop; meanwhile the label updates only when
			// the count changes and the bar follows the current file's progress.
			DownloadManager.Instance.StartDownloadFromList(m_downloadList, ()=>{waitForDownload=false;});

			int currentDownloadCount = -1;
			while(waitForDownload) {
				if(currentDownloadCount != DownloadManager.Instance.downloadCount ) {
					currentDownloadCount = DownloadManager.Instance.downloadCount;
					this.downloadNumber.text = string.Format(this.downloadText, (currentDownloadCount), DownloadManager.Instance.downloadMax);
				}
				m_barValue = DownloadManager.Instance.CurrentFileProgress;
				yield return new WaitForEndOfFrame();
			}
			
			// After a restart bundle, the image rotation stops and this screen is opened again
			// without screen data; the method exits before the version bookkeeping below.
			if(needsRestart) {
				Debug.Log("Requiring Restart");
				SetDownloadResources();
				base.StopCoroutine("DownloadImageTransition");
				UIManager.ChangeScreen ("ScreenDownloadTitle", null, "FadeBlack" , true);
				yield break;
			}
		} else {
			// if there's nothing to download 
			if(!masterDataManager.Instance.isEnableFlexibleBf(masterDataManager.FC_FLEXIBLE_BF.SKIP_PRELOADMAP_AT_TITLE)) {
				WorldMapDataManager.Instance.StartCoroutine (WorldMapDataManager.Instance.PreloadMapAssets ());
			}
		}
		
		// Both paths continue here: garbage is collected, one frame passes, and the tables must be
		// loaded before versions are finalised.
		System.GC.Collect();
		yield return null;
		
		while(!DataAssetManager.Instance.AreTablesLoaded()) {
			yield return new WaitForEndOfFrame();
		}
		
		Debug.LogWarning("all download -> total time(seconds) : " + (Time.realtimeSinceStartup - startTime));

		// The asset bundle version is saved before ClearAssetBundleVersionError and written back,
		// so the value committed next is the one from before the clear.
		int parentVersion = masterDataManager.Instance.userTemporary.m_nAssetBundleVersion;
		masterDataManager.Instance.userTemporary.ClearAssetBundleVersionError();
		// 復元
		masterDataManager.Instance.userTemporary.m_nAssetBundleVersion = parentVersion;

		// すべてのアセットバンドルのダウンロードが終わったので、最終HASH値を確定する
		// この HASH値が VersionDataMgr内の parentVersion 読み込みは 変更時に +1 し続ける
		VersionDataMgr.UpdateAssetBundleVersion(parentVersion);

		// Reinitializes masterDataManager and reloads master data after the version is committed,
		// then hands DownloadStateAction to DownloadUserData.
		masterDataManager.Instance.Init();

		// updateHashAndSizeList で VersionDataMgr が失敗している可能性を考え 確定後に再読込
		MasterDataAssets.LoadAllMasterDataFromAssets();

		DownloadStateAction = DownloadUserData;
	}


	/// <summary>
	/// Errors the dialog.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="filename">Filename.</param>
	private void ErrorDialog(AssetManager.ErrorType type, string filename )
	{
		// Every case reports the error type with the file name; NONE adds no title or message.
		// Closing the dialog starts ConnectDownload again with the same list.
		Dictionary<string, object> param = new Dictionary<string, object>();
		switch(type) {
		case AssetManager.ErrorType.NONE:
			UIUtil.reportError ( masterDataManager.REPORT_NET_ERROR.AB_DL_ERR, "TITLE_ErrorDialog", "NONE", string.Empty, filename );
			break;
		case AssetManager.ErrorType.FILE_SIZE:
			UIUtil.reportError ( masterDataManager.REPORT_NET_ERROR.AB_DL_ERR, "TITLE_ErrorDialog", "FILE_SIZE", string.Empty, filename );
			param.Add("Title", UIManager.LocalizeKey("ERROR_OTHER_TITLE1"));
			param.Add("Message", UIManager.LocalizeKey("ERROR_OTHER_MESSAGE1"));
			break;


		case AssetManager.ErrorType.OTHER:
			UIUtil.reportError ( masterDataManager.REPORT_NET_ERROR.AB_DL_ERR, "TITLE_ErrorDialog", "OTHER", string.Empty, filename );
			param.Add("Title", UIManager.LocalizeKey("ERROR_OTHER_TITLE2"));
			param.Add("Message", UIManager.LocalizeKey("ERROR_OTHER_MESSAGE2"));
			break;
			
		case AssetManager.ErrorType.HASH_FAIL:
			UIUtil.reportError ( masterDataManager.REPORT_NET_ERROR.AB_DL_ERR, "TITLE_ErrorDialog", "HASH_FAIL", string.Empty, filename );
			param.Add("Title", UIManager.LocalizeKey("ERROR_OTHER_TITLE2"));
			param.Add("Message", UIManager.LocalizeKey("ERROR_OTHER_MESSAGE2"));
			break;

		case AssetManager.ErrorType.UNZIP_FAIL:
			UIUtil.reportError ( masterDataManager.REPORT_NET_ERROR.AB_DL_ERR, "TITLE_ErrorDialog", "UNZIP_FAIL", string.Empty, filename );
			param.Add("Title", UIManager.LocalizeKey("ERROR_OTHER_TITLE3"));
			param.Add("Message", UIManager.LocalizeKey("ERROR_OTHER_MESSAGE3"));
			break;

		default:
			UIUtil.reportError ( masterDataManager.REPORT_NET_ERROR.AB_DL_ERR, "TITLE_ErrorDialog", "OTHER", string.Empty, filename );
			param.Add("Title", UIManager.LocalizeKey("ERROR_OTHER_TITLE2"));
			param.Add("Message", UIManager.LocalizeKey("ERROR_OTHER_MESSAGE2"));
			break;
		}

		UIManager.ShowModal("ModalMessage", param, (x) => {
			StartCoroutine(ConnectDownload());

		});
	}
	
	/// <summary>
	/// 設定の取得が終わったか
	/// </summary>
	private bool m_isGotFastestConfig = false;

	/// <summary>
	/// Retries left for the fastest-config request: starting at 2, up to three requests are made
	/// before the screen continues without the config.
	/// </summary>
	private int m_retryGetFastestConfigCount = 2;
	//設定の取得が終わったら通る
	private void GetFastConfSuccess()
	{
		m_isGotFastestConfig = true;
		
		// 旧アセットパスの処理結果を報告
		if (masterDataManager.Instance.isEnableFastConfReport(masterDataManager.FC_SB_REPORT_BF.OLD_ASSETPATH_RESULT)) {
			// ClrAssetsByChgPermi is reported when nonzero with bits 1 and 8 clear. E.g. 2 is
			// reported; cbReportOldPathResultSuccess then ORs in 8, giving 10, which fails this
			// test from then on.
			int permiRes = PlayerPrefs.GetInt("ClrAssetsByChgPermi",0);
			if (permiRes != 0 && (permiRes & 1) == 0 && (permiRes & 8) == 0) {
				string rstStr = "result:" + permiRes + " permiRes:" + (int)UIUtil.chgWritePermiResult + " newPath:" + AssetManager.SavPath() + " oldPath:" + NpDeviceInfoController.GetExternalFilesDir();
				UIUtil.reportGeneralLog ( rstStr, UIUtil.GENERAL_LOG_TYPE.TYPE_OLD_ASSETPATH_RESULT, this, "cbReportOldPathResultSuccess" );
			}
		}

		// 自動ログイン時初回起動
		if (!m_startTapped) {
			// チュートリアル無効でもAutoSignIn設定有効の時にはトライ
			if (masterDataManager.Instance.isEnableCloudBackupBf(masterDataManager.FC_CLOUD_BACKUP_BF.ENABLE_FIRST_AUTO_SIGNIN_ANDROID_BTAP)
			    && !PlayerPrefs.HasKey("LastLoginTime") && ElestPrefs.GetInt("FIRST_AUTOSIGN_A") == 0) {
				// Before any tap, a first launch without LastLoginTime turns on auto sign-in and
				// tries it once; FIRST_AUTOSIGN_A prevents a repeat, and the tutorial path in
				// NextScreenAction checks the same key.
				ElestPrefs.SetInt("FIRST_AUTOSIGN_A", 1);
				ElestPrefs.Save();
				Singleton<CloudDataManager>.Instance.SetAutoSignIn(true);
				Singleton<CloudDataManager>.Instance.TryAutoSignIn();
			}
		}

		// Re-enters cbSuccessForOAuth, which now finds the config flag set and continues to the
		// prompt or to login.
		cbSuccessForOAuth();
	}

	private void GetFastConfFail()
	{
		// While retries remain, the count drops and cbSuccessForOAuth sends the request again;
		// once they are used up the flag is set anyway so startup goes on.
		if (m_retryGetFastestConfigCount > 0) {
			--m_retryGetFastestConfigCount;

			cbSuccessForOAuth();
		}
		else {
			m_isGotFastestConfig = true;

			cbSuccessForOAuth();
		}
	}

	private void cbReportOldPathResultSuccess()
	{
		// Setting bit 8 stops GetFastConfSuccess from reporting this result again.
		int permiRes = PlayerPrefs.GetInt("ClrAssetsByChgPermi",0);
		permiRes |= 8;
		PlayerPrefs.SetInt("ClrAssetsByChgPermi", permiRes);
	}

	/// <summary>
	/// Raises the success for O auth event.
	/// </summary>
	private void cbSuccessForOAuth()
	{
		// Fetches the fastest config before anything else; both of its callbacks call back into
		// this method.
		if (!m_isGotFastestConfig) {
			APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_FASTEST_CONF, this, "GetFastConfSuccess", "GetFastConfFail");
			return;
		}

		// m_startTapped decides the route: before a tap the prompt appears, after a tap login
		// continues.
		if (!m_startTapped) {
			TurnOnStartTap();
		} else {
			TapToLogin();
		}
	}
	
	/// <summary>
	/// Raises the success for tutorial event.
	/// </summary>
	private void CBSuccessForTutorial()
	{	
	}
	
	/// <summary>
	/// Raises the error for tutorial event.
	/// </summary>
	private void CBErrorForTutorial()
	{	
	}

	/// <summary>
    /// OAuthでのエラー処理
	/// </summary>
	private void cbErrorForOAuth()
	{
		Debug.LogWarning("Oauth failed");
		// OAuth failure falls back to the tap prompt; the next tap retries OAuth from PostTap
		// because it is still not initialized.
		TurnOnStartTap();
	}

	/// <summary>
	/// The cb error for login.
	/// </summary>
	private void cbErrorForLogin()
	{
		// A login failure also returns to the prompt, and the next tap goes through TapToLogin
		// again.
		TurnOnStartTap();
	}
	
	/// <summary>
	/// 通信成功で通る初期化
	/// </summary>
	private void cbSuccessForStart()
	{
		// Hides the bar, then waits for agreement through AgreeAction or goes to NextScreenAction.
		barObject.SetActive(false);
        
        if(ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.SYSTEM_AGREEMENT)) {
			StateAction = delegate {
				NextScreenAction();
			};
        } else {
            StateAction = AgreeAction;
		}
	}

	/// <summary>
	/// The cb error for start.
	/// </summary>
	private void cbErrorForStart()
	{
		// Puts UserDataConnect back as the state, so the start request is sent again on the next
		// frame once master data is loaded.
		StateAction = UserDataConnect;
	}

	/// <summary>
	/// Raises the success for asset bundle update event.
	/// </summary>
	private void cbSuccessForAssetBundleUpdate()
	{
		masterDataManager.Instance.skipLoginRequestOnce = masterDataManager.Instance.isEnableFlexibleBf(masterDataManager.FC_FLEXIBLE_BF.SKIP_LOGIN_REQUEST_ONCE);
		// Memory checks repeat on each login success until a warning has been shown;
		// MemoryWarningDisplayed is set only when the alert appears.
		if(!MemoryWarningDisplayed) {
			
			// SmartBeatでのInvalidObjectException（リプレイなど）を抑える
			if ((masterDataManager.Instance.ctrlSmartBeatBf & 2) != 0) {
				// Bits of ctrlSmartBeatBf select crash-reporter tweaks: bit 2 ignores
				// invalid-object errors and bit 1 deletes stored report files.
				SmartBeat.SmartBeat.IgnoreInvalidObj(true);
			}
			// Intentが1MBを超えた為、SmartBeat.start()が落ちてしまう現象を抑える
			if ((masterDataManager.Instance.ctrlSmartBeatBf & 1) != 0) {
				UIUtil.DeleteSmartBeatFiles();
			}
			
			long availableMemoryKB = NpDeviceInfoController.GetSystemAvailMem();
			Debug.Log("Memory Check ->  current : " +  availableMemoryKB + "   required : " + masterDataManager.Instance.alertMemory);

			bool ShowMemoryAlert = false;
			// A zero or negative reading never triggers the alert; below alertMemory, network
			// error reporting is switched off and the low-memory count 1 goes with the system
			// report.
			if(availableMemoryKB > 0 && availableMemoryKB < masterDataManager.Instance.alertMemory) {
				ShowMemoryAlert = true;

				masterDataManager.Instance.reportNetErrorBf = 0;
				SmartBeat.SmartBeat.addExtraData("MEMORY", "low");
				this.reportSystemInfo( availableMemoryKB, 1 );
			} else {
				this.reportSystemInfo( availableMemoryKB, 0 );
			}

			if(ShowMemoryAlert) {
				UIUtil.isLowmemory = true;
				
				MemoryWarningDisplayed = true;
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("Title",   UIManager.LocalizeTitleKey("MEMORY_LOW", "快適にお楽しみ頂く為に"));
				param.Add("Message", UIManager.LocalizeKey("MEMORY_LOW", "メモリが不足しているため、アプリの動作が不安定になる可能性があります\n別の起動しているアプリを終了することで安全かつ快適に遊んでいただくことができます"));
				param.Add("ConfirmText", UIManager.LocalizeKey("BATTLEMENU_BUTTON1", "閉じる"));
				// The asset check runs only after the warning is closed.
				UIManager.ShowModal("ModalMessage", param, (x) => {
					this.AssetBundleUpdate();
				});
			} else {
				this.AssetBundleUpdate();
			}
		}else {
			this.AssetBundleUpdate();
		}
	}

	/// <summary>
	/// Reports the system info.
	/// </summary>
	/// <param name="_availableMemoryKB">_available memory K.</param>
	/// <param name="_warnedLowMemoryCnt">_warned low memory cnt.</param>
	private void reportSystemInfo( long _availableMemoryKB, int _warnedLowMemoryCnt )
	{
		// Stores memory in megabytes, e.g. 524288 KB becomes 512, along with the warning count;
		// the server report is sent only when reportSystemInfo is positive.
		UIUtil.AvailableMemoryMB = (int)( _availableMemoryKB / 1024 );
		UIUtil.WarnedLowMemoryCnt = _warnedLowMemoryCnt;

		if( masterDataManager.Instance.reportSystemInfo <= 0 )
		{
			return ;
		}

		APIAgent.Instance.Access (APIAccessId.ID.SYSTEM_REPORT_SYSTEM_INFO);
	}
	/// <summary>
	/// Asset the bundle update.
	/// </summary>
	private void AssetBundleUpdate()
	{
		// The friend referral URL opens at most once, tracked in PlayerPrefs; the preference is
		// set even when no URL is present.
		if(PlayerPrefs.GetInt("FriendReferal",0) != 1) {
			UserEtcData etcData = masterDataManager.Instance.userEtcData;
			if(etcData != null && !string.IsNullOrEmpty(etcData.friendReferalUrl)) {
				Application.OpenURL( etcData.friendReferalUrl );
			}
			PlayerPrefs.SetInt("FriendReferal", 1);
			PlayerPrefs.Save();
		}


		bool isNullError = false;
        m_downloadList = new List<AssetBundleVersionInfo>();
        // A missing bundle dictionary is logged and leaves the list empty, which ConnectDownload
        // treats as nothing to download.
        if (masterDataManager.Instance.userTemporary.m_oDictAssetBundleInfo == null)
        {
            UnityEngine.Debug.LogError("AssetBundleUpdate m_oDictAssetBundleInfo is null");
            isNullError = true;
        }

        if (!isNullError)
        {
            foreach (string key in masterDataManager.Instance.userTemporary.m_oDictAssetBundleInfo.Keys)
            {
                AssetBundleVersionInfo abvi = masterDataManager.Instance.userTemporary.m_oDictAssetBundleInfo[key];
                if (string.IsNullOrEmpty(abvi.FileName)) { continue; }
                // The local path drops the extension, e.g. WorldMap/WorldMap.zip maps to
                // SavPath()/WorldMap/WorldMap; a missing file is always queued, an existing one
                // only when VersionDataMgr reports its info as updated.
                string DLFullpath = AssetManager.SavPath() + "/" + Path.GetDirectoryName(abvi.FileName) + "/" + Path.GetFileNameWithoutExtension(abvi.FileName);
                if (File.Exists(DLFullpath))
                {
                    if (VersionDataMgr.CheckAssetBundleVersionInfoUpdated(masterDataManager.Instance.userTemporary.m_oDictAssetBundleInfo[key]))
                    {
                        // バージョンを確認し 新しい物だった場合リストに登録
                        m_downloadList.Add(abvi);
                    }
                }
                else
                {
                    // ファイルがない場合バージョンに関わらず連れてくる
                    m_downloadList.Add(abvi);
                }
            }
        }

		// downloadMax is added to rather than assigned, and the bar is refreshed with it before
		// DownloadAssetBundle becomes the next download step.
		downloadMax += m_downloadList.Count;
		UpdateBar(downloadCount,downloadMax);
		DownloadStateAction = DownloadAssetBundle;
		
		// 契約を終えているかどうか
		if(!ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.SYSTEM_AGREEMENT)) {
			// Without agreement the downloads start under the agreement popup; with it, players
			// without a completed first download see the description panel, and downloads start at
			// once.
			StateAction = AgreeAction;
		} else {
			if(!ClientDataMgr.CheckClientFlag( ClientDataMgr.DATA_ID.FIRST_DOWNLOAD_COMPLETE )) {
				m_isUsingFirstDownloadImages = true;
				firstDescription.SetActive(true);
			}

			// 契約を終えていればダウンロードを進める
			StateAction = DownloadAction;
		}

	}

	/// <summary>
	/// Swaps in six-entry image, text and timer arrays; the index keeps its value, so the modulo
	/// then runs over six entries.
	/// </summary>
	private void SetDownloadResources() {
		m_DownloadImages = 
			new string[6] {
				"Images/FirstDownload/first_description_1",
				"Images/FirstDownload/first_description_2",
				"Images/FirstDownload/first_description_3",
				"Images/FirstDownload/first_description_4",
				"Images/FirstDownload/first_description_5",
				"Images/FirstDownload/first_description_6"
			};
		m_DownloadImageText = 
			new string[6] {
				"GAME_DESCRIPTION_1",
				"GAME_DESCRIPTION_2",
				"GAME_DESCRIPTION_3",
				"GAME_DESCRIPTION_4",
				"GAME_DESCRIPTION_5",
				"GAME_DESCRIPTION_6"
			};
		
		m_DownloadTimers =
			new float[6] {
			8.5f,
			10,
			10,
			9,
			8,
			10			
		};
	}

	/// <summary>
	/// Raises the success for user data event.
	/// </summary>
	private void cbSuccessForUserData()
	{
		// Account checks are best effort: an exception is logged and the flow continues.
		try {
			string temp = PlayerPrefs.GetString("uuid");
			UIUtil.checkPlayerPrefsReport(masterDataManager.Instance.userDataInfo.UserCode, temp);
			CoreWrapper.SetAccountName ( masterDataManager.Instance.userDataInfo.Name );
		} catch (System.Exception e) {
			Debug.LogError( "checkPlayerPrefsReport:" + e.Message );
		}
		
		// Clearing the pending flag lets AgreeDownloadWait proceed, and the state moves to
		// NextScreenAction or to the agreement wait.
		m_isUserDataDownloading = false;
		if(ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.SYSTEM_AGREEMENT)) {
			StateAction = delegate {
				NextScreenAction();
			};
		} else {
			StateAction = WaitForAgree;
		}

		barObject.SetActive(false);
	}

	/// <summary>
	/// The cb error for user data.
	/// </summary>
	private void cbErrorForUserData()
	{
		// Reinstalls DownloadUserData so the next DownloadAction step sends the start request
		// again.
		DownloadStateAction = DownloadUserData;
	}

	/// <summary>
	/// 画面ロック用
	/// </summary>
	private void UnLock()
	{
		isLock = false;
	}

	/// <summary>
	/// アプリ内決済の初期化
	/// </summary>
	private void nativeInitializeStart()
	{
		// Starts in-app purchase setup with APIAgent's retry success handler; the retry callback
		// passed from here only logs.
		Singleton<PurchaseManager>.Instance.Init( APIAgent.Instance.purchaseRetrySuccess, this.purchaseInitRetryTransactionCallback );
	}
	
	/// <summary>
	/// Purchases the init retry transaction callback.
	/// </summary>
	/// <param name="retryState">Retry state.</param>
	/// <param name="responseData">Response data.</param>
	/// <param name="errorCode">アプリ内決済失敗リトライ通番 APIリトライ後のエラーコードが表示されます</param>
	private void purchaseInitRetryTransactionCallback(int retryState, string responseData, string errorCode)
	{
		Debug.Log("Purchase init retry transaction callback ->  state: " + retryState + "   data: " + responseData + ",errorCode:" + errorCode);
	}
}

/*
 * Runs the guild top screen. It darkens the header, disables the parent container's collider, and
 * shows the guild name, member count, comment and member seats. Its buttons open the guild popups.
 * Initialize either fetches fresh guild info through the API when the top-screen interval allows,
 * or builds from cached GuildManager data; both paths end in Setup. While the window is ready,
 * Update watches GuildManager dirty flags and refetches on a role change. m_isLock is shared by
 * the API request and every popup button, so only one of them runs at a time. OnFinal undoes the
 * header and world-map changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ModalGuildTop : UIWindow
{
	[SerializeField]
	private UILabel[]		m_guildNameLabels;

	[SerializeField]
	private UILabel			m_guildMemberCntLabel;

	[SerializeField]
	private UILabel 		m_guildCommentLabel;

	[SerializeField]
	private GameObject[]	m_memberPositions;

	[SerializeField]
	private UITexture		m_backgroundBottom;

	[SerializeField]
	private UITexture		m_backgroundTop;

	[SerializeField]
	private UIPanel			m_backgroundPanel;

	[SerializeField]
	private GameObject		m_searchMemberTutorialObj;

	[SerializeField]
	private GameObject		m_guildNamePlate;

	[SerializeField]
	private GameObject		m_menuBalloon;

	[SerializeField]
	private GameObject		m_memberSearchBtn;

	GuildData m_myGuild	= null;

	bool m_isLock		= false;

	/// <summary>
	/// Created once per seat on the first SetupMemberIcons call and reused on later refreshes.
	/// </summary>
	WidgetGuildMember[] m_memberWidgets = null;

	/// <summary>
	/// Cached by HeaderInstance. It stays null, and is looked up again on each access, until a
	/// WindowIndicator window with a header is found.
	/// </summary>
	Header _HeaderInstance = null;

	// Header Instance
	protected Header HeaderInstance
	{
		get{
			if (_HeaderInstance == null)
			{
				WindowIndicator wi = UIManager.GetWindow ("WindowIndicator") as WindowIndicator;

				if (wi != null) {
					_HeaderInstance = wi.header;
				}
			}

			return _HeaderInstance;
		}
	}

	/**
    */
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
		SetupHeader();
		SetupContainerCollider();

        //元になるデータを保存
        base.Initialize(data, cb);

		AssetManager.GuildImages.SetTexture(m_backgroundTop, "Guild_Bg_Top");
		AssetManager.GuildImages.SetTexture(m_backgroundBottom, "Guild_Bg_Base");

		m_isLock = false;

		m_guildNamePlate.SetActive(false);
		// The search button starts disabled and the name plate hidden; Setup re-enables them once
		// the guild data and the player's role are known.
		UIUtil.SetDisableButtonWithLabel(m_memberSearchBtn, true);

		UIUtil.changeFrameRate(UIUtil.eFrameRateType.LOW, UIUtil.eFrameRateType.SUPER_LOW);

		//データ更新必要チェック
		GuildManager gm = GuildManager.Instance;
		// Dirty flags are cleared before the request, since the fresh data replaces whatever they
		// marked. When the interval has not elapsed, no request is sent and Setup reads cached
		// data.
		if(gm.CanDoInterval(GuildManager.INTERVAL_TYPE.TOP)) {
			gm.ClearDirtyData(); // ダーティデータをクリア
			RequestGuildInfo();
		} else {
			Setup();
		}
	}

	public override void OnBack() {
		OnTapWorldMap();
	}
	public override void OnFinal() {
		// Undoes SetupHeader's darkening, then reactivates the world map object and the world map
		// screen when it is the current screen.
		if(HeaderInstance != null)
		{
			HeaderInstance.ResetLeaderDarkenLevel();
		}

		//swwapオブジェクトをtrueに戻す
		if(WorldMapDataManager.IsCreated && WorldMapDataManager.Instance.IsWorldMapLoaded()) {
			WorldMapDataManager.Instance.WorldMapObj.SetActive(true);
		}
		if(UIManager.CurrentScreen() != null && UIManager.CurrentScreen().Name == "ScreenWorldMap") {
			UIManager.CurrentScreen().gameObject.SetActive(true);
		}
		base.OnFinal();
	}

	void RequestGuildInfo(bool skipMems = false, bool skipActlog = false)
	{
		// Both parameters default to false, so a plain call asks for both the member list and the
		// activity log. m_isLock stays set until a callback clears it, which blocks Update's
		// refetch and every button.
		m_isLock = true;

		APIAccessParameter param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>();
		param.m_parameterDictionary.Add("gdId", Singleton<GuildManager>.Instance.GetMyGuild().GuildId);
		param.m_parameterDictionary.Add("isSelf", true);
		param.m_parameterDictionary.Add("addMLReq", !skipMems); // メンバーリストを取る→true 更新不要→false
		param.m_parameterDictionary.Add("addALReq", !skipActlog); // 活動ログを取る→true 更新不要→false

		APIAgent.Instance.Access(APIAccessId.ID.GUILD_INFO, this, "cbInfoSuccess", "cbInfoFail", param, false);
	}

	void cbInfoSuccess() {
		m_isLock = false;
		GuildManager.Instance.RestartInterval(GuildManager.INTERVAL_TYPE.TOP);

		Setup();
	}

	void cbInfoFail(object _cbarg = null)
	{
		// A failed fetch leaves this screen by hiding all modals before the error is handed to
		// GuildManager.
		m_isLock = false;

		// そもそも所属ギルドがなくなったらトップへ戻る（ギルド情報のないトップはトップじゃない）
		OnTapWorldMap();

		GuildManager.Instance.HandleAPIError(_cbarg, this, true);
	}

	void Update()
	{
		// Only a ROLE change triggers a refetch. The member list is requested only when
		// MEMBER_LIST is also dirty, and the activity log is always skipped. Flags are cleared
		// right after sending.
		if(m_state == UIBase.UIState.READY) {
			GuildManager gm = GuildManager.Instance;
			if(gm.isAnyDirty() && !m_isLock && gm.IsDirtyData(GuildManager.DIRTY.ROLE)) {
				RequestGuildInfo(!gm.IsDirtyData(GuildManager.DIRTY.MEMBER_LIST), true);
				gm.ClearDirtyData();
			}
		}
	}

	void Setup()
	{
		GuildManager gm = GuildManager.Instance;

		// マイギルド取得
		m_myGuild = gm.GetMyGuild();

		// ギルドネームセット
		for(int i=0; i<m_guildNameLabels.Length; i++) {
			m_guildNameLabels[i].text = m_myGuild.GuildName;
		}

		// 人數表示
		m_guildMemberCntLabel.text = string.Format(
										UIManager.LocalizeKey("DEVIDE_2_VALUES"),
										m_myGuild.MemberCnt,
										m_myGuild.MemberMax);

		// ギルド発言表示
		m_guildCommentLabel.text = m_myGuild.GuildComment;
		m_guildNamePlate.SetActive(true);

		// 各メニューにバッジをつける
		UpdateBadge();

		// メンバーアイコンの表示
		SetupMemberIcons();

		// ギルド作成者チュートリアル
		bool isCreateTutorial = (ElestPrefs.GetInt("GUILD_NEED_SEARCH_MEMBER_TUTO") != 0);
		// The create tutorial is for the leader only. A non-leader has the stored flag reset so it
		// will not come back.
		if(isCreateTutorial) {
			GuildMemberData.ROLE myRole = gm.GetSelfRole();
			if(myRole != GuildMemberData.ROLE.LEADER) {
				ElestPrefs.SetInt("GUILD_NEED_SEARCH_MEMBER_TUTO", 0);
				ElestPrefs.Save();
				isCreateTutorial = false;
			}
		}
		m_searchMemberTutorialObj.SetActive(isCreateTutorial);
		if(isCreateTutorial) {
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("ParamList", WidgetTipsSlide.GetSlideHelpParam(WidgetTipsSlide.SLIDE_TYPE.GUILD_FIRST_CREATE));
			UIManager.ShowModal("PopupSlideHelp", param);
		}
		// ギルドに参加したのでギルド参加チュートリアル
		bool isJoinTutorial = (ElestPrefs.GetInt("GUILD_NEED_JOINER_TUTO") != 0);
		// When both flags are set, only the create tutorial shows and the join flag is reset, so
		// two slide helps never open together.
		if(isJoinTutorial && isCreateTutorial) {
			// 作成チュートリアル出す直前にセットしているので
			isJoinTutorial = false;
			ElestPrefs.SetInt("GUILD_NEED_JOINER_TUTO", 0);
			ElestPrefs.Save();
		}
		if(isJoinTutorial) {
			ElestPrefs.SetInt("GUILD_NEED_JOINER_TUTO", 0);
			ElestPrefs.Save();
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("ParamList", WidgetTipsSlide.GetSlideHelpParam(WidgetTipsSlide.SLIDE_TYPE.GUILD_FIRST_JOIN));
			UIManager.ShowModal("PopupSlideHelp", param);
		}

		// メンバー検索ボタンは権限がないと活性にならない
		UIUtil.SetDisableButtonWithLabel(
			m_memberSearchBtn,
			!GuildMemberData.IsPermission(gm.GetSelfRole(), GuildMemberData.PERMISSION.RECRUIT_ACT)
		);
	}

	void UpdateBadge() {
		// The balloon shows when at least one join request for this guild is pending.
		m_menuBalloon.SetActive(Singleton<GuildManager>.Instance.OtherJoinReqCntForMyGuild > 0);
	}

	void SetupMemberIcons()
	{
		List<GuildMemberData> memberList = Singleton<GuildManager>.Instance.GetMyGuildMembers(true);

		Debug.LogWarning("Setup guild mebers -> count: " + memberList.Count);

		memberList.Sort(GuildManager.CompareTopOrder);

		// The first call loads one widget per seat position; later calls update those same
		// widgets. Seats past the member count get null memberData, and members past the seat
		// count are not shown. For example, 3 seats and 5 sorted members show only the first 3.
		if(m_memberWidgets == null || m_memberWidgets.Length == 0) {
			m_memberWidgets = new WidgetGuildMember[m_memberPositions.Length];

			for(int i=0; i<m_memberPositions.Length; i++) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("topPosition", i);
				param.Add("memberData", i < memberList.Count ? memberList[i] : null);

				m_memberWidgets[i] = (WidgetGuildMember)UIManager.LoadCommonWidget("WidgetGuildMember", param, m_memberPositions[i].transform);
			}
		}
		// 更新
		else {
			for(int i=0; i<m_memberWidgets.Length; i++) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("topPosition", i);
				param.Add("memberData", i < memberList.Count ? memberList[i] : null);

				m_memberWidgets[i].UpdateData(param);
			}
		}

		// ギルドメンバーがオンラインかチェック
		ChatManager.Instance.GetOnlineGuildMember((userList) => {
			// Runs when the online list arrives. Seats whose UserId is 0 hold no member and are
			// skipped.
			for(int i=0; i<m_memberWidgets.Length; i++) {
				// 未設定席のアイコンはスルー
				if(m_memberWidgets[i].UserId == 0) continue;

				// ログイン状態表示
				m_memberWidgets[i].SetOnline(userList.IndexOf(m_memberWidgets[i].UserId) >= 0);
			}
		});
	}

	void SetupHeader()
	{
		//ヘッダーアイコン暗転
		if(HeaderInstance == null)
		{
			return;
		}
		HeaderInstance.SetLeaderDarkenLevel(1);

		//背景パネルの深度変更
		if(m_backgroundPanel != null)
		{
			m_backgroundPanel.depth = 6;
		}

		//ヘッダーチュートリアルハルト解除
		HeaderInstance.TutorialHalt(false);
	}

	void SetupContainerCollider()
	{
		//Containerコライダーを無効化し、観聞時に反応しないようにする
		Transform parentObj = this.gameObject.transform.parent;
		// Returns quietly when the parent, its "Collider" child or the BoxCollider is missing.
		if(parentObj == null)
		{
			return;
		}
		// FindChild returns null when there is no "Collider" child.
		Transform colliderTrans = parentObj.FindChild("Collider");
		GameObject ColliderObj = colliderTrans != null ? colliderTrans.gameObject : null;
		if(ColliderObj == null)
		{
			return;
		}
		BoxCollider iph = ColliderObj.GetComponent<BoxCollider>();
		if(iph == null)
		{
			return;
		}
		iph.enabled = false;
	}

	public void OnTapWorldMap(Action<Dictionary<string, object>> callback = null) {
		// Hides every modal, this one included, then calls the callback with null if one was
		// passed.
		UIManager.HideAllModals();
		if(callback != null) {
			callback(null);
		}
	}

	public void OnTapMenu() {
		if(m_isLock) return;
		m_isLock = true;

		Dictionary<string, object> param = new Dictionary<string, object>();

		// The badge count is recomputed when the menu popup returns, before the lock is released.
		UIManager.ShowModal("PopupGuildMenu", param, (result) => {
			UpdateBadge();
			m_isLock = false;
		});
	}

	public void OnTapMembers() {
		if(m_isLock) return;
		m_isLock = true;

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("dispType", PopupGuildMemberList.DISP_TYPE.MEMBERS);

		UIManager.ShowModal("PopupGuildMemberList", param, (result) => {
			m_isLock = false;
		});
	}

	public void OnTapSearchMember() {
		if(m_isLock) return;
		m_isLock = true;

		// The first search tap removes the tutorial marker and resets its stored flag so the
		// marker stays gone.
		if(m_searchMemberTutorialObj.activeSelf)
		{
			m_searchMemberTutorialObj.SetActive(false);
			ElestPrefs.SetInt("GUILD_NEED_SEARCH_MEMBER_TUTO", 0);
			ElestPrefs.Save();
		}

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("isRecommend", true);

		UIManager.ShowModal("PopupGuildMemberSearchResult", param, (result) => {
			m_isLock = false;
		});
	}

	public void OnTapMultiQuests() {
		if(m_isLock) return;
		m_isLock = true;

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("DftBroOnly", true);

		UIManager.ShowModal("PopupMultiplayerJoin", param, (result) => {
			m_isLock = false;
		});
	}

	public void OnTapHelp()
	{
		if(m_isLock) return;
		m_isLock = true;

		Dictionary<string, object> param;

		param = new Dictionary<string, object>{
			{"route", PopupBrotherHint.BeforeRoute.Guild}
		};

		UIManager.ShowModal("PopupGuildHint", param, (x) => {
			m_isLock = false;
		});
	}
}

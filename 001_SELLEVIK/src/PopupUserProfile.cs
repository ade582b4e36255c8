/*
 * Shows a profile popup for the signed-in player or for another user whose id arrives in the open
 * data. It fills a decorative frame, a header, an accordion of profile widgets and a set of guild
 * buttons. Initialize reads the options and calls LoadUserData. LoadUserData draws from cached
 * user data while its ExtraInfoTimeSinceUpdate is below EXTRA_INFO_CACHE_TIME, and otherwise asks
 * the server; CbSuccess then runs LoadUserData again. SetupUserData builds the accordion and the
 * frame once, while SetupMainProfile can be re-run to refresh the header. The modal-opening
 * buttons share m_popupLock, and m_apiLock keeps Hide from closing the window during a request.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupUserProfile : UIWindow
{
	//------------------------------------------------------
	// constant
	//------------------------------------------------------
	protected const int	EXTRA_INFO_CACHE_TIME		= 60;					// エクストラ情報のキャッシュ時間.



	//------------------------------------------------------
	// Serialize.
	//------------------------------------------------------
	[SerializeField]
	[Header("Frame Parts Objects")]
	protected UITexture											m_frameBackground			= null;
	/// <summary>
	/// Left, right and corner arrays each receive one sprite name per frame id from SetupFrame;
	/// corners and side objects are also shown or hidden one by one.
	/// </summary>
	[SerializeField] protected UISprite[]						m_frameLeftSprites			= null;
	[SerializeField] protected UISprite[]						m_frameRightSprites			= null;
	[SerializeField] protected UISprite[]						m_frameCornerSprites		= null;
	[SerializeField] protected GameObject[]						m_frameSideObjects			= null;
	[SerializeField] protected UISprite							m_frameName					= null;
	[SerializeField] protected UISprite							m_frameNumber				= null;
	[SerializeField] protected UISprite[]						m_frameColoring				= null;
	[SerializeField] protected UISprite[]						m_frameColoringShine		= null;
	[SerializeField][Header("Main Profile Objects")]
	UILabel			m_nameLabel			= null;
	[SerializeField] UILabel		m_userCodeLabel		= null;
	[SerializeField] UILabel		m_userRankLabel		= null;
	[SerializeField] UISprite		m_userNameFrame		= null;
	[SerializeField] UISprite				m_userMainTitleTexture	= null;
	[SerializeField] UITexture				m_userSubTitleTexture	= null;
	[SerializeField] UILabel				m_userTitleLabel		= null;
	[SerializeField] UILabel				m_userRankNumber		= null;
	[SerializeField] UIProgressBar			m_userRankProgress		= null;
	/// <summary>
	/// Parent for the leader monster icon widget, which the first SetupMainProfile call creates.
	/// </summary>
	[SerializeField] Transform				m_monsterIconLocator	= null;
	[SerializeField] GameObject				m_editButton			= null;
	[SerializeField] GameObject		m_expGroup			= null;
	[SerializeField] UILabel		m_expLabel			= null;
	[SerializeField]
	[Header("Others")]
	AccordionHolder	m_accordionHolder;
	[SerializeField] Transform		m_accordionLocator;
	[SerializeField] UIPanel			m_scrollPanel;
	[SerializeField] UIPanel			m_scrollBarPanel;

	[SerializeField]
	[Header("Guild")]
	protected GameObject		m_topBelongGuild;		// 所属ギルド.
	[SerializeField]
	protected UILabel			m_guildNameLabel;		// 所属ギルド名.
	[SerializeField]
	protected UILabel			m_noneGuildNameLabel;	// 所属ギルドなし.
	[SerializeField]
	protected GameObject		m_btnGuildInvite;		// 勧誘ボタン.
	[SerializeField]
	protected GameObject		m_btnGuildProfile;		// ギルド参加ボタン.
	[SerializeField]
	protected UIButton			m_btnBelongGuild;		// ギルドボタン.
	[SerializeField]
	protected GameObject		m_btnCloseCenter;		// 閉じるボタン.
	[SerializeField]
	protected GameObject		m_btnCloseLeft;			// 閉じるボタン.
	


	//------------------------------------------------------
	// member data.
	//------------------------------------------------------
	protected	int				m_userId;				// ユーザーID
	/// <summary>
	/// Holds either the player's own userDataInfo or the cached otherUserDataInfo, as LoadUserData
	/// picks; most of the setup code reads this field.
	/// </summary>
	protected	userData		m_userData;				// ユーザー情報.
	/// <summary>
	/// True while a profile request is pending; Hide refuses to close in that time.
	/// </summary>
	bool			m_apiLock		= false;

	private		WidgetUserProfile	m_profileWidget;	// プロフィールウィジット.
	private		bool			m_isLocal;				// ローカルのユーザー
	/// <summary>
	/// Not reset in Initialize, so GetUserData sends at most three requests over this instance's
	/// life, retries included.
	/// </summary>
	private		int				m_apiCount			= 0;	// APIカウントチェック.
	private		MonsterIconLight	m_monsterIcon;

	/// <summary>
	/// Each guild or edit button sets this lock before opening a modal, and that modal's close
	/// callback clears it.
	/// </summary>
	protected	bool	m_popupLock				= false;	// ポップアップは同時に１つのみ.

	// 強制上書きフラグ.
	protected bool	m_isForceIgnoreGuildInvite	= false;		// ギルド勧誘強制無効.
	protected bool	m_isForceIgnoreGuildJoin	= false;		// ギルド参加申請強制無効.
	protected bool	m_isForceIgnoreGuildProfJump	= false;		// ギルドプロフ遷移強制無効.



	//-------------------------------------------------------------
	/** 初期化.
	 */
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize( data, cb );

		// ポップアップの連打防止.
		m_popupLock = false;
		
		// Frame parts stay hidden until SetupFrame has a frame id to draw them with.
		TurnFrameOff();
		
		// Offsets rise from the scroll panel (1) through the accordion entries (2, set later) to
		// the scroll bar (3).
		SetPanelDepthByParent(m_scrollPanel,1);
		SetPanelDepthByParent(m_scrollBarPanel,3);
		
		// ユーザーIDを取得.
		m_userId = 0;
		if( data != null && data.ContainsKey( "userId" ) ) {
			// The value is unboxed straight to int, so the caller must store a boxed int; a
			// missing key leaves 0, which counts as the local player.
			m_userId = (int)data[ "userId" ];
		}
		
		// 強制上書きフラグ.
		m_isForceIgnoreGuildInvite	= UIUtil.GetData<bool>( m_data, "ignoreInvite", false );
		m_isForceIgnoreGuildJoin	= UIUtil.GetData<bool>( m_data, "ignoreJoin", false );
		m_isForceIgnoreGuildProfJump	= UIUtil.GetData<bool>( m_data, "ignoreGProf", false );
		
		// ローカルのプレイヤー.
		// ユーザーIDが０であるか、現時点でのプレイヤーIDが一致した場合ローカル.
		m_isLocal = (m_userId == 0 || m_userId == masterDataManager.Instance.userDataInfo.UserId);

		// ユーザー情報ロード.
		m_editButton.SetActive(false);
		// SetupMainProfile only ever turns the exp group on, for the local player, so another
		// user's view depends on it being hidden here.
		m_expGroup.SetActive(false);
		LoadUserData();
	}

	//-------------------------------------------------------------
	public void LoadUserData()
	{
		// Cleared first because CbSuccess also lands here after GetUserData has set the lock.
		m_apiLock	= false;
		// プレイヤー情報細取得.
		m_userData = masterDataManager.Instance.userDataInfo;
		
		// 他プレイ時の処理.
		if(!m_isLocal)
		{
			// 同一IDならデータは破棄しない.
			if(m_userId == masterDataManager.Instance.otherUserDataInfo.UserId
			   && masterDataManager.Instance.otherUserDataInfo.ExtraInfoTimeSinceUpdate < EXTRA_INFO_CACHE_TIME)
			{
				// The cache is reused only when it already holds this very user and is fresh.
				m_userData		= masterDataManager.Instance.otherUserDataInfo;
				SetupUserData();
				SetupMainProfile();
			}
			else
			{
				// Nothing is drawn yet for another user; CbSuccess re-runs this method to draw the
				// fetched data.
				GetUserData();
			}
		}
		else
		{
			// キャッシュよしなら使う.
			if(m_userData.ExtraInfoTimeSinceUpdate < EXTRA_INFO_CACHE_TIME)
			{
				SetupUserData();
				SetupMainProfile();
			}
			else
			{
				// キャッシュ不良なら、エクストラ情報をリセットして情報を更新する.
				m_userData.ResetExtraInfo();
				// With a stale cache, for example a time of 75 against 60, the view is drawn at
				// once with the extra info cleared and then refreshed from the server.
				SetupUserData();
				SetupMainProfile();
				GetUserData();
			}
		}
	}
	
	
	//-------------------------------------------------------------
	/** ユーザー情報取得.
	 */
	private void GetUserData()
	{
		// Once m_apiCount reaches 3, this returns before it shows the spinner or sets m_apiLock,
		// which ends the retry loop and leaves Hide usable.
		if(m_apiCount > 2) { return; }
		UIManager.ShowOverlay( "Spinner", null, null );
		
		if(!m_isLocal)
		{
			// Only another user's view hides its main content; the local view keeps its cached
			// data visible under the spinner.
			transform.FindChild( "wrap" ).gameObject.SetActive( false );
			transform.FindChild( "WrapOverlay" ).gameObject.SetActive( true );
		}
		
		var param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>();
		param.m_parameterDictionary.Add("targetUserId", m_userId );
		
		// Set before the call so that Hide stays blocked until CbSuccess or LoadUserDataFail runs.
		m_apiLock	= true;
		// The callbacks are named by string, so renaming CbSuccess or LoadUserDataFail means
		// changing these names as well.
		APIAgent.Instance.Access( APIAccessId.ID.SYSTEM_GET_USER_PROFILE_INFO, this, "CbSuccess", "LoadUserDataFail", param, false ); 
		m_apiCount++;
	}
	private void CbSuccess()
	{
		this.transform.FindChild( "wrap" ).gameObject.SetActive( true );
		this.transform.FindChild( "WrapOverlay" ).gameObject.SetActive( false );
		
		// ロード成功.
		LoadUserData();
		UIManager.CloseOverlay( "Spinner" );
	}
	//-------------------------------------------------------------
	/** ユーザーデータロードが失敗したか.
	 */
	public void LoadUserDataFail() 
	{
		this.transform.FindChild( "wrap" ).gameObject.SetActive( true );
		this.transform.FindChild( "WrapOverlay" ).gameObject.SetActive( false );
		UIManager.CloseOverlay( "Spinner" );
		
		// ロード失敗は、もう一回.
		m_apiLock	= false;
		// Each failure retries at once; the m_apiCount check ends this after three requests in
		// total.
		GetUserData();
	}

	//-------------------------------------------------------------
	public override void Hide()
	{
		if( m_apiLock ) { return; }
		base.Hide();
	}
	//-------------------------------------------------------------
	public override void OnFinal()
	{
		base.OnFinal();
			
		// 画像のアンロード.
		m_frameBackground.mainTexture	= null;

		// Clearing the texture reference first lets Unity release the frame background when it
		// unloads unused assets.
		Resources.UnloadUnusedAssets();
	}



	///////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////
	
	
	//-------------------------------------------------------------
	/**ユーザー情報のセッティング.
	 */
	public void SetupUserData()
	{
		// The same dictionary goes to every widget created below and is changed between loads, so
		// keys such as ItemType and Parent set for one widget remain for the next.
		var param = new Dictionary<string, object>();
		param.Add("userData", m_userData );
		
		// ユーザープロフィール.
		if(m_profileWidget == null)
		{
			// Only the first call builds the widgets, the frame and the bonus entries; later calls
			// only push new data into the existing profile widget.
			m_profileWidget	= (WidgetUserProfile)UIManager.LoadCommonWidget("WidgetUserProfile", param, m_accordionLocator, true );

			var accordionObjects	= m_profileWidget.GetAccordionObjects();
			// i is incremented at the top of the loop, so i-1 is the entry's zero-based index.
			int i = 0;
			foreach(var obj in accordionObjects )
			{
				++i;
				
				// 他人のプロフ画面だが、インデックスが０のものは非表示.
				if( !m_isLocal && i-1 == 0 )
				{
					obj.gameObject.SetActive(false);
					continue;
				}
				// チャンピオンシップが対象外の場合は、インデックスが１のものは非表示.
				// index:0 通常プロフ.
				// index:1 CS用プロフ.
				else if(!Singleton<ChampionshipDataManager>.Instance.CommonInfo.IsEnableChampionship && i-1 == 1 )
				{
					obj.gameObject.SetActive(false);
					continue;
				}
				
				
				// Entries hidden above are skipped before this point, so they never join the
				// accordion holder.
				if(obj != null) {
					SetPanelDepthByParent( obj.GetPanel(), 2 );
					m_accordionHolder.AddAccordionObject(	obj );
				}
			}
			
			
			SetupFrame();
			
			// 保有ボーナス.
			if(m_isLocal )
			{
				// 精霊カード取得.
				param["ItemType"]	= UserBonusItem.BONUS_TYPE.ELEMENTAL_CARD;
				param["Parent"]		= this;
				
				//ボーナスみたいに出したいけど、所持しているかの判断は別の方法で見る必要がある。
				WidgetUserProfileItem profileEdit = (WidgetUserProfileItem)UIManager.LoadCommonWidget("WidgetUserProfileItem", param, m_accordionLocator, true );
				SetPanelDepthByParent( profileEdit.GetPanel(), 2 );
				m_accordionHolder.AddAccordionObject(	profileEdit );
				
				
				//===============================
				// 対戦前プロフ表示.
				
				// リーグフリーパス.
				// 二重登録を抑止するフラグ.
				Dictionary<UserBonusItem.BONUS_TYPE , bool> bonusTypeFlags = new Dictionary<UserBonusItem.BONUS_TYPE, bool>() {
					{ UserBonusItem.BONUS_TYPE.REAGUE_FREE_PASS , false},
				};
				// An item that is available but not in the store is skipped; a league free pass
				// must also pass the checks below, and only the first one that does is shown.
				var bonus = masterDataManager.Instance.userEtcData.GetBonusItemList();
				foreach( var b in bonus ) {
					// 対象でないものは省く.
					if( b.IsAvailable && !b.IsInStore ) { continue;}

					// 二重登録を抑止する.
					if(b.BonusType == UserBonusItem.BONUS_TYPE.REAGUE_FREE_PASS)
					{
						// フリーパス.
						if(b.PurchaseId > 0)
						{
							// 無期限の効果
							// 商品情報を取得.
							ShopStarPieceUserData product = masterDataManager.Instance.shopData.GetProductByCategory((AssetData.CATEGORY)b.AssetCategoryId);
							// A purchased pass is skipped when no product matches its category,
							// when its amount differs from the product's, or when a sale class id
							// is set and the player's class is above it.
							if(product == null)		{ continue; }
							// ボーナスのアセット数と商品のアセット数と比べる.数が違うならキャンペーン品など。なので、非表示.
							if(b.AssetValue != product.ProductValue) { continue; }
							// 割引があれば、非表示.
							if(masterDataManager.Instance.arenaFreePassSaleClassId != 0 &&
							   masterDataManager.Instance.userDataInfo.ClassId > masterDataManager.Instance.arenaFreePassSaleClassId ) { continue; }
						}
						else
						{
							// ミッション報酬.
							// 期限付きの効果.
							// 有期限.
							if(b.ExpireTime == 0 ) { continue; }
						}
					}
					
					// 二重登録を抑止する.
					if(bonusTypeFlags.ContainsKey(b.BonusType) )
					{
						// bonusTypeFlags holds only REAGUE_FREE_PASS, so only that type is limited
						// to one entry; other bonus types may appear more than once.
						if(bonusTypeFlags[b.BonusType] == true ) { continue; }
						bonusTypeFlags[b.BonusType] = true;
					}
					
					param["bonusItem"]	= b;
					param["Parent"]		= this;
					var item	= (WidgetUserProfileItem)UIManager.LoadCommonWidget("WidgetUserProfileItem", param, m_accordionLocator, true );
					SetPanelDepthByParent( item.GetPanel(), 2 );
					m_accordionHolder.AddAccordionObject(	item );
				}
			}	// ボーナスアイテム表示ここまで.
			
		}
		else
		{
			// Later calls, such as the one after a successful fetch, only refresh the profile
			// widget's contents.
			m_profileWidget.UpdateData( param, null );
		}
	}

	// ボーナスアイテムが表示可能か判定.
	private bool IsShowBonusItem(ShopData.SHOP_ITEM item)
	{
		// Only ELEMENTAL_CARD and ARENA_FREE_PASS can return true; the pass needs a matching
		// product and either no sale class id or a player class at or below it, the reverse of the
		// sale check in SetupUserData.
		bool	result = false;
		switch(item)
		{
		case ShopData.SHOP_ITEM.ELEMENTAL_CARD:		// 属性カード確率UPが表示されているのは、ボーナス欄があるためなのでOK.
			result = true;
			break;
		case ShopData.SHOP_ITEM.ARENA_FREE_PASS:
			ShopStarPieceUserData product = masterDataManager.Instance.shopData.GetProductByCategory(AssetData.CATEGORY.ARENA_FREE_PASS);
			if(product != null) {
				if(masterDataManager.Instance.arenaFreePassSaleClassId == 0 || 
				    masterDataManager.Instance.userDataInfo.ClassId <= masterDataManager.Instance.arenaFreePassSaleClassId) {
					result = true;
				}
			}
			break;
		default:
			break;
		}
		return result;
	}

	//-------------------------------------------------------------
	private void TurnFrameOff()
	{
		// Left, right and coloring sprites are left as they are; only the background, corners,
		// side objects, name and number are hidden.
		m_frameBackground.gameObject.SetActive(false);
		foreach( var obj in m_frameCornerSprites)
		{
			obj.gameObject.SetActive(false);
		}
		foreach( var obj in m_frameSideObjects)
		{
			obj.SetActive(false);
		}
		m_frameName.gameObject.SetActive(false);
		m_frameNumber.gameObject.SetActive(false);
	}
	
	
	//-------------------------------------------------------------
	private void SetupFrame()
	{
		AssetManager.SetGeneralTexture( UserFrame.GetFrameBackgroundImage( m_userData.FrameId ), m_frameBackground );
		m_frameBackground.gameObject.SetActive(true);
		foreach(var obj in m_frameLeftSprites ) {
			obj.spriteName	= UserFrame.GetFrameLeftImage(m_userData.FrameId);
		}
		foreach(var obj in m_frameRightSprites ) {
			obj.spriteName	= UserFrame.GetFrameRightImage(m_userData.FrameId);
		}
		foreach(var obj in m_frameCornerSprites ) {
			obj.spriteName	= UserFrame.GetFrameCornerImage(m_userData.FrameId);
		}
		m_frameName.spriteName		= UserFrame.GetFrameBackgroundNameImage( m_userData.FrameId );
		m_frameName.gameObject.SetActive(true);
		m_frameNumber.spriteName	= UserFrame.GetFrameBackgroundNumberImage( m_userData.FrameId );
		m_frameNumber.gameObject.SetActive(true);
		
		
		// Ids run in groups of three: category is the position in the group (0 to 2) and frame is
		// the group number from 1. FrameId 5 gives category 1 and frame 2, which shows corners 0
		// and 1 and side object 1. FrameId 3 gives category 2 and frame 1, which shows only corner
		// 2.
		int	category	= (m_userData.FrameId-1) % 3;
		int	frame		= (m_userData.FrameId-1) / 3 + 1;
		for(int i=0; i<category+1; i++)
		{
			// In the first group only corner 2 can show, so FrameId 1 and 2 show no corners; later
			// groups show corners 0 through category.
			if( frame==1 && i == 2 || frame != 1 ) {
				m_frameCornerSprites[i].gameObject.SetActive(true);
			}
		}
		// m_frameSideObjects needs at least three entries, and m_frameCornerSprites too; a FrameId
		// of 0 gives category -1, which shows no side object.
		if( category >= 0 ) {
			m_frameSideObjects[category].SetActive(true);
		}
		foreach(var obj in m_frameColoring ) {
			obj.color	= UserFrame.GetFrameEffectColor(m_userData.FrameId);
		}
		foreach(var obj in m_frameColoringShine ) {
			obj.color	= UserFrame.GetFrameShineEffectColor(m_userData.FrameId);
		}
	}
	
	
	
	///////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////
	
	//-------------------------------------------------------------
	/**プロフィ－ル登録ボタン.
	 */
	public void OnClick_ChangeProfile()
	{
		// ポップアップを二重表示しないためのロック.
		if( m_popupLock == true ) { return; }
		m_popupLock	= true;
		
		System.Action<Dictionary<string,object>> action = (dict) => {
			m_popupLock	= false;
			// PopupUserProfileEdit adds userDataChanged after a successful save; the header is
			// redrawn only then, and only when this window shows the player's own data.
			if(dict != null &&
			   dict.ContainsKey("userDataChanged") && 
			   m_userData.UserId == masterDataManager.Instance.userDataInfo.UserId ) {
				// 変更時のみ、プロフィール更新.
				m_userData	= masterDataManager.Instance.userDataInfo;
				SetupMainProfile();
			}
		};
		UIManager.ShowModal("PopupUserProfileEdit", null, action);
	}

	//-------------------------------------------------------------
	/** プロフィールの上書き画面.
	 */
	private void SetupMainProfile()
	{
		UserTitle.SetupTitle(m_userTitleLabel, m_userMainTitleTexture, m_userSubTitleTexture, m_userData.TitleId);
		m_userRankLabel.text = UIUtil.Format(UIManager.LocalizeKey("PROFILE_RANK_BANNER", null), m_userData.Lv);
		m_nameLabel.text	= m_userData.Name;
		
		// 本人、ユーザーコードのみ.
		if(m_isLocal ) {
			// The parent of the code label is toggled so that the whole user code row hides for
			// other users.
			m_userCodeLabel.transform.parent.gameObject.SetActive(true);
			m_userCodeLabel.text	= m_userData.UserCode;
			m_expGroup.SetActive(true);
			// Uses userDataInfo rather than m_userData and clamps at 0; for example, 1200 needed
			// and 200 held shows 1000 with digit grouping.
			m_expLabel.text			= Mathf.Max(masterDataManager.Instance.userDataInfo.ExpForNextLevel - masterDataManager.Instance.userDataInfo.NowExp, 0).ToString("n0");
		} else {
			m_userCodeLabel.transform.parent.gameObject.SetActive(false);
		}

		m_userNameFrame.spriteName = UserFrame.GetNameFrameSprite(m_userData.FrameId);
		
		if( m_monsterIcon == null ) {
			m_monsterIcon	= (MonsterIconLight)UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, m_monsterIconLocator, true );
		}
		m_monsterIcon.SetMonster( m_userData.LeaderMonsterId, false, m_userData.LeaderMonsterAwakend, m_userData.LeaderMonsterExUnlock );
		m_userRankNumber.text = m_userData.Lv.ToString();
		if(m_isLocal)
		{
			// The bar shows NowExp divided by ExpForNextLevel, so 250 of 1000 gives 0.25; with
			// maxSize 1 the ratio stays unchanged, and another user's bar is shown full.
			float	forceMax	= (float)masterDataManager.Instance.userDataInfo.NowExp / (float)masterDataManager.Instance.userDataInfo.ExpForNextLevel;
			int		maxSize		= 1;
			float	progress	= forceMax * maxSize;
			
			m_userRankProgress.value = progress;
		}
		else
		{
			m_userRankProgress.value = 1;
		}
		
		// プロフィール編集
		bool	isMyUserData	= m_userData.UserId == masterDataManager.Instance.userDataInfo.UserId;
		UIBase	currentScreen	= UIManager.CurrentScreen();
		// Editing is offered only for the player's own data, and not while ScreenBattle is current
		// or when there is no current screen.
		if(isMyUserData && currentScreen != null && currentScreen.GetType() != typeof(ScreenBattle)) {
			m_editButton.SetActive(true);
		} else {
			m_editButton.SetActive(false);
		}
		
		//---------------------
		GuildManager	guildMgr	= Singleton<GuildManager>.Instance;
		if( guildMgr.IsEnableGuild() )
		{
			m_topBelongGuild.SetActive( true );
			
			// 勧誘ボタン.
			bool	btnInvite	= true;
			// Invite needs no force flag, someone else's profile, the player in a guild with
			// RECRUIT_ACT permission and a target outside the player's guild.
			if( !m_isForceIgnoreGuildInvite
				&& !isMyUserData
				&& guildMgr.IsInGuild()					// 自分側がギルド加入済み.
				){
				// 勧誘権限があるとき、勧誘可能.
				if(!GuildMemberData.IsPermission(guildMgr.GetSelfRole(), GuildMemberData.PERMISSION.RECRUIT_ACT)
				   || m_userData.GuildId == guildMgr.GetMyGuild().GuildId ) {
					btnInvite	= false;
				}
			}
			else
			{
				btnInvite	= false;
			}
			m_btnGuildInvite.SetActive( btnInvite );
			
			
			// 所属ギルド調査.
			bool	inGuild	= (m_userData.GuildId > 0);
			if( inGuild ) {
				m_guildNameLabel.text	= m_userData.GuildName;
			}
			m_guildNameLabel.gameObject.SetActive( inGuild );
			m_noneGuildNameLabel.gameObject.SetActive( !inGuild );
			// ギルド詳細遷移ボタン.
			bool	btnGProfJump	= inGuild && !m_isForceIgnoreGuildProfJump;
			// The BoxCollider on the same object follows the same flag, so a user with no guild,
			// or the ignoreGProf option, gives no guild profile jump.
			m_btnBelongGuild.enabled	= btnGProfJump;
			// 前身のカバーにアタッチされているコライダーにも影響を与える.
			BoxCollider	gProfCollider	= m_btnBelongGuild.gameObject.GetComponent<BoxCollider>();
			if(gProfCollider != null ) {
				gProfCollider.enabled	= btnGProfJump;
			}
			
			
			// 参加加盟ボタン.
			bool	btnJoin	= false;
			// Join needs invite to be off, someone else's profile, the player without a guild and
			// the target in one; since invite needs the player in a guild, the two never show
			// together.
			if(!m_isForceIgnoreGuildJoin
			   && !btnInvite
			   && !isMyUserData
			   && !guildMgr.IsInGuild()
			   && inGuild ) {
				btnJoin	= true;
			}
			m_btnGuildProfile.SetActive( btnJoin );
		}
		else
		{
			m_topBelongGuild.SetActive( false );
			m_btnGuildInvite.SetActive( false );
			m_btnGuildProfile.SetActive( false );
		}
		
		
		// 閉じるボタンの設定.
		bool	isCloseLeft		= m_btnGuildInvite.activeSelf || m_btnGuildProfile.activeSelf;
		// Reads activeSelf right after the guild buttons were set, so the close button moves left
		// whenever a guild action is on offer.
		m_btnCloseLeft.SetActive( isCloseLeft );
		m_btnCloseCenter.SetActive( !isCloseLeft );
	}
	
	
	
	//-------------------------------------------------------------
	/** モンスターアイコンボタン.
	 */
	public void OnClick_MonsterIcon()
	{
		// An unknown leader id opens nothing; this button does not use m_popupLock.
		var	monsterMasterData	= masterDataManager.Instance.getMonsterMasterData( m_userData.LeaderMonsterId );
		if( monsterMasterData == null ) { return; }
		
		// A temporary monster record is built from the leader fields of m_userData, with
		// UserMonsterId fixed at 1.
		var	monsterData			= new userMonsterData();
		monsterData.UserMonsterId		= 1;
		monsterData.Level				= m_userData.LeaderMonsterLevel;
		monsterData.MonsterId			= m_userData.LeaderMonsterId;
		monsterData.Souls				= m_userData.LeaderMonsterSouls;
		monsterData.ForceSetAbilities( m_userData.LeaderMonsterAwakend );
		// The ex ability id is copied from master data only when LeaderMonsterExUnlock is set, and
		// is 0 otherwise.
		monsterData.ExAbilityId			= m_userData.LeaderMonsterExUnlock ? monsterMasterData.ExAbilityId : 0;
		
		Dictionary<string,object> _d = new Dictionary<string, object>();
		_d.Add("monster:userMonsterData", monsterData);
		_d.Add("IsGacha", true );
		UIManager.ShowModal("ModalMonsterInformation", _d, null, false);
	}

	//-------------------------------------------------------------
	/** ギルド勧誘ボタン.
	 */
	public void OnClick_GuildInvite()
	{
		if(m_popupLock) { return; }
		
		m_popupLock	= true;
		var	member			= new GuildMemberData( m_userData );
		var param = new Dictionary<string, object>();
		param.Add("GuildMember",	member);
		
		System.Action<Dictionary<string,object> >	cb	= (result) => {
			m_popupLock	= false;
		};
		UIManager.ShowModal("PopupGuildMemberInvite", param, cb);
	}
	
	//-------------------------------------------------------------
	/** ギルド参加ボタン.
	 */
	public void OnClick_GuildJoin()
	{
		// IDがない場合は遷移しない.
		bool	inGuild	= (m_userData.GuildId > 0);
		// A user without a guild opens nothing and leaves m_popupLock free.
		if(!inGuild) { return; }
		
		if(m_popupLock) { return; }
		m_popupLock	= true;
		
		var	param	= new Dictionary<string, object>();
		param.Add("GuildId",	m_userData.GuildId );
		param.Add("ReqType",	PopupGuildRequest.REQUEST_TYPE.JOIN_REQ );
		param.Add("UserData",	m_userData );
		
		System.Action<Dictionary<string,object> >	cb	= (result) => {
			m_popupLock	= false;
		};
		UIManager.ShowModal("PopupGuildRequest", param, cb);
	}
	
	//-------------------------------------------------------------
	/** ギルドプロフィールボタン.
	 */
	public void OnClick_GuildProfile()
	{
		// IDがない場合は遷移しない.
		bool	inGuild	= (m_userData.GuildId > 0);
		// A user without a guild opens nothing and leaves m_popupLock free.
		if(!inGuild) { return; }
		
		if(m_popupLock) { return; }
		m_popupLock	= true;
		
		var	param	= new Dictionary<string, object>();
		param.Add("GuildId", m_userData.GuildId );
		
		System.Action<Dictionary<string,object> >	cb	= (result) => {
			m_popupLock	= false;
		};
		UIManager.ShowModal("PopupGuildProfile", param, cb);
	}
}

/*
 * Fills one player's panel on the championship battle screen from a ChampionshipResultBattleUser
 * and a view type, which Initialize reads from the data dictionary. It then shows rank, name,
 * title, name frame, one icon per monster, a win or lose marker, and only the button that matches
 * the view type. Initialize must run before any tap handler, because every handler reads
 * m_userData. The four handlers share m_isLock: each one sets it before opening a modal popup, and
 * only that popup's close callback clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*===========================================================================*/
/* 対戦画面用プレイヤー情報パーツ */
/*===========================================================================*/
public class ListPartChampionshipBattlePlayer : UIWindow
{
	/** @enum  VIEW_TYPE */
	public enum VIEW_TYPE
	{
		/// <summary>
		/// The values 0, 1 and 2 are used directly as indexes into m_button, so the buttons must be
		/// ordered to match the enum.
		/// </summary>
		DEFAULT = 0,
		INVITE,
		JOIN,
	};

	/*-------------------------------------------------------------------------*/
	[Header("Title Parts Objects")]
	[SerializeField]
	private UISprite		m_userMainTitleTexture;	/**< メイン称号のテクスチャー情報 */
	[SerializeField]
	private UITexture		m_userSubTitleTexture;	/**< サブ称号のテクスチャー情報 */
	[SerializeField]
	private UILabel			m_userTitleLabel;		/**< 称号無し時テキスト */

	/*-------------------------------------------------------------------------*/
	[Header("Name Frame Objects")]
	[SerializeField]
	private UISprite		m_userNameFrame;		/**< プレイヤー名の外だし装飾 */

	/*-------------------------------------------------------------------------*/
	[Header("User Status Disp Objects")]
	[SerializeField]
	private UILabel			m_userRankLabel;		/**< ユーザランク(レベル) */
	[SerializeField]
	private UILabel			m_nickNameLabel;		/**< プレイヤー名 */
	/// <summary>
	/// SetupUserStatus indexes this array by position in MonsterList, so it needs at least as many
	/// roots as the user has monsters.
	/// </summary>
	[SerializeField]
	private GameObject[]	m_rootMonsterIcon;		/**< モンスターアイコンのルート階層 */
	[SerializeField]
	private GameObject		m_winObject;			/**< パーティを倒した時の表示対象 */
	/// <summary>
	/// This object is shown for any m_result other than 1, so 0 or any unexpected value displays as
	/// a loss.
	/// </summary>
	[SerializeField]
	private GameObject		m_loseObject;			/**< パーティが倒された時の表示対象 */

	/*-------------------------------------------------------------------------*/
	[Header("Buttons Objects")]
	[SerializeField]
	private GameObject[]	m_button;				/**< パーティ情報表示ボタンのゲームオブジェクト */

	/*-------------------------------------------------------------------------*/
	private ChampionshipResultBattleUser		m_userData;						/**< ユーザ情報 */
	private VIEW_TYPE							m_viewType;						/**< 表示のタイプ */
	/// <summary>
	/// Initialize resets this to false; after that, only a popup close callback sets it back to
	/// false.
	/// </summary>
	private bool								m_isLock;						/**< 多重ボタン対策といいますか・・ */
	private MonsterIconLight[]					m_monsterIconLight = new MonsterIconLight[4];
																				/**< モンスターキャラクター生成参照用 */

	/*=========================================================================*/
	/* OVERRIDE                                                                */
	/*=========================================================================*/
	/** @fn     void Initialize( Dictionary<string,object> data, Action<Dictionary<string,object>> cb )
	 *  @brief  初期化
	 *  @param  Dictionary<string,object>	キー設定用のデータ辞書
	 *  @param  Action<Dictionary<string,object>>	ダイアログ破棄時のコールバック
	 *  @return None.
	 */
	public override void Initialize( Dictionary<string,object> data, Action<Dictionary<string,object>> cb ) {
		// 親へ
		base.Initialize( data, cb );

		// 多重対策初期化
		m_isLock = false;

		// データ
		m_userData = UIUtil.GetData<ChampionshipResultBattleUser>( m_data, "BattleUser", null );
		// If the key is missing, DEFAULT (0) is used, which leaves only m_button[0] visible.
		m_viewType = UIUtil.GetData<VIEW_TYPE>( m_data, "ViewType", VIEW_TYPE.DEFAULT );

		// 自身のステータスリストを表示
		SetupUserStatus();
		// ボタンの表示設定
		SetupButton();
	}

	/*=========================================================================*/
	/* PRIVATE                                                                 */
	/*=========================================================================*/
	/** @fn     void SetupUserStatus()
	 *  @brief  ユーザーステータスの表示設定を行う
	 *  @param  None
	 *  @return None.
	 */
	private void SetupUserStatus()
	{
		// ユーザーステータスのランクを更新
		m_userRankLabel.text = m_userData.m_level.ToString();

		// ユーザー名を更新
		m_nickNameLabel.text = m_userData.m_targetName;

		// プレイヤー称号を表示
		UserTitle.SetupTitle( m_userTitleLabel, m_userMainTitleTexture, m_userSubTitleTexture, m_userData.m_titleId, false );

		// ユーザーネームフレームを更新
		m_userNameFrame.spriteName = UserFrame.GetNameFrameSprite( m_userData.m_frameId );

		// モンスター生成
		for (int i = 0; i < m_userData.MonsterList.Count; i++)
		{
			// Each monster entry is its own dictionary read with defaults, so a missing MonsterId
			// becomes 0 and is passed to the master data lookup as is.
			int		mis_id			= UIUtil.GetData<int>( m_userData.MonsterList[i], "MonsterId", 0 );
			bool	bIsArousal		= UIUtil.GetData<bool>( m_userData.MonsterList[i], "IsArousal", false );
			bool	bIsExArousal	= UIUtil.GetData<bool>( m_userData.MonsterList[i], "exUnlock", false );

			// モンスターアイコン生成
			MonsterIconLight monsterIconLight = UIManager.LoadCommonWidget( "WidgetMonsterIconLight", null, m_rootMonsterIcon[i].transform, true) as MonsterIconLight;
			// The widget is already parented under the slot root at this point, so it stays in the
			// hierarchy even if the master data lookup below fails.
			if (monsterIconLight != null)
			{
				monsterMasterData mstData = masterDataManager.Instance.getMonsterMasterData(mis_id);
				if (mstData != null)
				{
					// In the border call below, awakened monsters get their own attribute's border
					// and all others get the purple attribute; the exUnlock flag is passed
					// separately.
					monsterIconLight.SetMonster(mstData.MonsterId, false, false, false);

					// モンスターの枠と転生チェック
					MonsterManager.SetMonsterBorderTexture( bIsArousal ? mstData.Attribute : (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE, monsterIconLight.MonsterBorder, monsterIconLight.MonsterKakusei, bIsExArousal );
				}
			}
		}

		// 勝敗チェック(WIN)
		m_winObject.SetActive( (m_userData.m_result == 1) );

		// 勝敗チェック(LOSE)
		m_loseObject.SetActive( (m_userData.m_result != 1) );
	}

	/** @fn     void SetupButton()
	 *  @brief  ボタンの表示設定を行う
	 *  @param  None
	 *  @return None.
	 */
	private void SetupButton()
	{
		// 表示タイプに対応するボタンのみ表示
		for( int i = 0; i < m_button.Length; i++ )
		{
			// For example, INVITE (1) with three buttons activates index 1 and hides 0 and 2; a
			// view type at or beyond m_button.Length hides every button.
			m_button[i].SetActive( (i == (int)m_viewType) );
		}
	}

	/*===========================================================================*/
	/*  CALLBACK                                                                 */
	/*===========================================================================*/
	/** @fn     void OnTapPartyBtn()
	 *  @brief  パーティ情報選択
	 *  @param  None.
	 *  @return None.
	 */
	public void OnTapPartyBtn() {
		// A tap during an open popup is ignored, so repeated taps cannot stack duplicate popups.
		if( m_isLock == true ) {
			return ;
		}
		m_isLock = true;
		// The party popup gets the user's raw monster, artifact and weapon lists plus the NPC flag
		// under these keys.
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "userId",			m_userData.m_userId );
		dic.Add( "MonsterDataList", m_userData.MonsterList);
		dic.Add( "ArtifactDataList", m_userData.ArtifactList );
		dic.Add( "WeaponDataList", m_userData.WeaponList );
		dic.Add( "IsCpu",			m_userData.m_IsNPC );

		// The lock is released only here, so every handler on this part stays blocked until the
		// popup reports that it has closed.
		UIManager.ShowModal( "PopupPartyDetail", dic, (Dictionary< string, object > dummy) => {
				m_isLock = false;
			}, false );
	}

	/** @fn     void OnTapUserProfileBtn()
	 *  @brief  ユーザープロフィール選択
	 *  @param  None.
	 *  @return None.
	 */
	public void OnTapUserProfileBtn() {
		if (m_isLock == true)
		{
			return;
		}
		// An id of 0 or less opens nothing, and because this return comes before locking, the
		// other buttons stay usable.
		if( m_userData.m_userId <= 0 ) {
			return ;
		}
		m_isLock = true;

		// ユーザープロフィール
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "userId", m_userData.m_userId );
		UIManager.ShowModal( "PopupUserProfile", dic, (Dictionary< string, object > dummy) => {
			m_isLock = false;
		}, false );
	}

	/** @fn     void OnTapInviteBtn()
	 *  @brief  ギルドのメンバー招待
	 *  @param  None.
	 *  @return None.
	 */
	public void OnTapInviteBtn()
	{
		if( m_isLock == true ) {
			return ;
		}
		// The battle user's fields are passed in GuildMemberData's positional order, so this
		// argument list must follow that constructor's parameter order.
		m_isLock = true;

		// ギルドのメンバー招待を表示
		GuildMemberData member = new GuildMemberData(
			m_userData.m_userId,
			m_userData.m_targetName,
			m_userData.m_level,
			m_userData.m_targetMonsterId,
			m_userData.m_mStatBf,
			m_userData.m_targetArenaClassId,
			m_userData.m_frameId,
			m_userData.m_titleId,
			m_userData.m_trophy
		);

		// The invite popup receives a single GuildMember entry built from the fields above.
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "GuildMember",	member );
		UIManager.ShowModal( "PopupGuildMemberInvite", dic, ( Dictionary<string,object> result ) => {
				m_isLock = false;
			}, false );
	}

	/** @fn     void OnTapJoinBtn()
	 *  @brief  ギルド加入
	 *  @param  None.
	 *  @return None.
	 */
	public void OnTapJoinBtn()
	{
		if( m_isLock == true ) {
			return ;
		}
		m_isLock = true;

		// ギルドへの加入表示
		userData data = new userData(
			m_userData.m_userId,
			m_userData.m_level,
			m_userData.m_targetName,
			m_userData.m_frameId,
			m_userData.m_titleId,
			m_userData.m_targetMonsterId,
			m_userData.m_mStatBf
		);

		// Note that userData takes level before name, unlike GuildMemberData above.
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add( "GuildId",		m_userData.m_guildId );
		// This popup is shared, so JOIN_REQ marks the call as a join request for the battle user's
		// guild id.
		dic.Add( "ReqType",		PopupGuildRequest.REQUEST_TYPE.JOIN_REQ );
		dic.Add( "UserData",	data );
		// As in the other handlers, only this close callback releases the lock.
		UIManager.ShowModal( "PopupGuildRequest", dic, ( Dictionary<string,object> result ) => {
				m_isLock = false;
			}, false );
	}
}

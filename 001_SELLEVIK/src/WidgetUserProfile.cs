/*
 * Fills a user profile panel from one userData record: a frame section, then a set of accordion
 * groups that each get header labels and, once per group, a column of stat rows. Initialize and
 * OnUpdateData both read the record from the "userData" key, clear the popup lock and run
 * SetupObjects. SetupObjects walks the accordion array and picks a setup method by casting each
 * array index to ProfileWidget. Each group setup rewrites its header labels on every pass, but
 * adds child rows through AddItemToWidget only while the group does not yet report them as
 * created. EditFrame guards the frame popup with m_popupLock.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// ユーザープロフィールWidget
/// </summary>
public class WidgetUserProfile : UICommonWidget
{
	/// <summary>
	/// The order of these values matters: SetupObjects casts an array index into this enum, so
	/// m_widgetObjects must be laid out in the same order, with FRAME at 0 through SOULS at 5.
	/// </summary>
	public enum ProfileWidget
	{
		FRAME,
		CHAMPIONSHIP,
		ARENA,
		TROPHIES,
		CHALLENGE_STAR,
		SOULS,
	}

	[Header( "Frame Objects" )]
	[SerializeField] private UILabel m_frameName;
	[SerializeField] private UITexture m_frameTexture;
	[SerializeField] private UILabel m_frameUpgradeText;
	[SerializeField] private GameObject m_gradeDetailButton;
	/// <summary>
	/// Indexed by ProfileWidget values. Each entry other than the FRAME slot is cast to
	/// ProfileAccordionObject by its setup method, so any other type in those slots throws
	/// InvalidCastException.
	/// </summary>
	[SerializeField, Header( "Accordion Objects" )] private WidgetAccordionObject[] m_widgetObjects;

	/// <summary>
	/// Set from the "userData" entry on each Initialize or OnUpdateData. When that lookup yields
	/// null, the method logs an error and returns before any redraw.
	/// </summary>
	private userData        m_userData;
	/// <summary>
	/// Cleared in Initialize but not in OnUpdateData, and set whenever a group setup finishes
	/// adding its rows.
	/// </summary>
	private bool            m_subItemsSetupComplete;
	/// <summary>
	/// True while a frame popup opened by EditFrame is pending. It blocks further EditFrame calls
	/// until the popup callback runs or the data is loaded again.
	/// </summary>
	private bool            m_popupLock;

	/// Initialize
	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
	{
		base.Initialize( data, cb );

		m_subItemsSetupComplete = false;

		m_userData = UIUtil.GetData<userData>( data, "userData" );
		// A null record stops here, before the popup lock is cleared and before any widget is set
		// up, so the panel keeps showing its earlier content.
		if ( m_userData == null )
		{
			Debug.LogError( "No user data!" );
			return;
		}

		m_popupLock = false;
		SetupObjects();
	}

	/// <summary>
	/// Follows the same flow as Initialize for a data refresh, except that m_subItemsSetupComplete
	/// keeps its current value.
	/// </summary>
	protected override void OnUpdateData( Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null )
	{
		base.OnUpdateData( data, callback );

		m_userData = UIUtil.GetData<userData>( data, "userData" );
		if ( m_userData == null )
		{
			Debug.LogError( "No user data!" );
			return;
		}
		
		m_popupLock = false;
		SetupObjects();
	}

	/// <summary>
	/// Returns the field's own array instance rather than a copy, so callers see and can change the
	/// live groups.
	/// </summary>
	public WidgetAccordionObject[] GetAccordionObjects()
	{
		return m_widgetObjects;
	}

	/// <summary>
	/// Widgetのセットアップ
	/// </summary>
	private void SetupObjects()
	{
		// Each entry is initialized with null data before its content is written. Indices past
		// SOULS match no case and get only the Initialize call.
		for ( int i = 0; i < m_widgetObjects.Length; ++i )
		{
			m_widgetObjects[i].Initialize( null, null );

			ProfileWidget whichWidget = (ProfileWidget)i;

			switch ( whichWidget )
			{
				// フレーム情報
			case ProfileWidget.FRAME:
				// The FRAME slot's accordion object is not passed on; frame content goes to the
				// dedicated m_frame* fields instead.
				SetupFrameInfo();
				break;
				// チャンピオンシップ情報
			case ProfileWidget.CHAMPIONSHIP:
				SetupChampionship( m_widgetObjects[i] );
				break;
				// アリーナ情報
			case ProfileWidget.ARENA:
				SetupArena( m_widgetObjects[i] );
				break;
				// トロフィー情報
			case ProfileWidget.TROPHIES:
				SetupTrophies( m_widgetObjects[i] );
				break;
				// チャレンジスター情報
			case ProfileWidget.CHALLENGE_STAR:
				SetupChallengeStars( m_widgetObjects[i] );
				break;
				// ソウルオーブ情報
			case ProfileWidget.SOULS:
				SetupSouls( m_widgetObjects[i] );
				break;
			}
		}
	}

	//--------------------------シーン遷移メソッド--------------------------

	public void EditFrame()
	{
		// Ignores taps while an earlier request is still open, so repeated taps open only one
		// popup.
		if ( m_popupLock )
		{
			return;
		}

		m_popupLock = true;
		// The callback ignores its result and only releases the lock. If it never fires, EditFrame
		// stays blocked until the next Initialize or OnUpdateData.
		UserFrame.OpenNextFrameDetails(( result ) =>
		{
			m_popupLock = false;
		} );
	}

	//--------------------------Widget情報設定処理--------------------------

	/// <summary>
	/// フレーム情報を設定
	/// </summary>
	private void SetupFrameInfo()
	{
		// A frame id with no master entry leaves the name label and icon showing whatever they
		// held before.
		FrameTable.FrameData currentFrame = MasterDataAssets.GetFrameById( m_userData.FrameId );
		if ( currentFrame != null )
		{
			m_frameName.text = currentFrame.FrameName;
			AssetManager.SetGeneralIcon( UserFrame.GetFrameIconImage( m_userData.FrameId ), m_frameTexture );
		}

		// The next grade is looked up as FrameId + 1. The counts array is fetched even when that
		// frame is missing, but it is read only when the frame exists.
		FrameTable.FrameData nextFrame = MasterDataAssets.GetFrameById( m_userData.FrameId + 1 );
		int[] clearAndMaxCount         = UserFrame.GetClearAndMaxCount( m_userData.FrameId + 1 );
		if ( nextFrame != null )
		{
			m_frameUpgradeText.gameObject.SetActive( true );
			// The number shown is element 2 minus element 0 of the counts array; for example, {3,
			// x, 10} gives 7.
			m_frameUpgradeText.text = UIUtil.Format( UIManager.LocalizeKey( "NEXT_UP_GRADE" ), clearAndMaxCount[2] - clearAndMaxCount[0] );
		}
		else
		{
			m_frameUpgradeText.gameObject.SetActive( false );
		}

		UIBase screen = UIManager.CurrentScreen();
		// Compares exact runtime types, so a subclass of ScreenBattle still shows the grade detail
		// button.
		if ( screen != null && screen.GetType() == typeof( ScreenBattle ) )
		{
			m_gradeDetailButton.SetActive( false );
		}
		else
		{
			m_gradeDetailButton.SetActive( true );
		}
	}

	/// <summary>
	/// チャンピオンシップ情報を設定
	/// </summary>
	/// <param name="obj"></param>
	private void SetupChampionship( WidgetAccordionObject obj )
	{
		// Label 0 is set before the null checks, so the title appears even when the record carries
		// no championship data.
		ProfileAccordionObject groupObject = (ProfileAccordionObject)obj;
		groupObject.SetLabel( 0, UIManager.LocalizeTitleKey( "PROFILE_CHAMPIONSHIP_TITLE" ) );

		if ( m_userData.ChampionshipInfo == null )
		{
			return;
		}

		// "n0" adds group separators and drops decimals using the current culture; for example,
		// 12345 becomes 12,345 under an English culture.
		groupObject.SetLabel( 1, UIUtil.Format( UIManager.LocalizeKey( "PROFILE_CHAMPIONSHIP_TITLE" ), m_userData.ChampionshipInfo.TotalWinPoint.ToString( "n0" ) ) );

		// The rows require TrophyCountDetail to be present, even though they show only
		// championship values.
		if ( m_userData.TrophyCountDetail == null )
		{
			return;
		}

		// 子アイテムは一回のみ設定する
		if ( groupObject.AreSubItemsCreated() )
		{
			return;
		}

		// 予選進出人数
		AddItemToWidget( obj, 0, UIManager.LocalizeKey( "CHAMPIONSHIP_HISTORY_TEXT_04" ), UIUtil.Format( UIManager.LocalizeKey( "USE_COUNT" ), m_userData.ChampionshipInfo.Qualifying.EntryCount.ToString( "n0" ) ), false );
		// 予選トップ8人数
		AddItemToWidget( obj, 1, UIManager.LocalizeKey( "CHAMPIONSHIP_HISTORY_TEXT_07" ), UIUtil.Format( UIManager.LocalizeKey( "USE_COUNT" ), m_userData.ChampionshipInfo.Qualifying.TopCount.ToString( "n0" ) ), false );
		// 準決勝進出人数
		AddItemToWidget( obj, 2, UIManager.LocalizeKey( "CHAMPIONSHIP_HISTORY_TEXT_03" ), UIUtil.Format( UIManager.LocalizeKey( "USE_COUNT" ), m_userData.ChampionshipInfo.Semifinal.EntryCount.ToString( "n0" ) ), false );
		// 準決勝トップ8人数
		AddItemToWidget( obj, 3, UIManager.LocalizeKey( "CHAMPIONSHIP_HISTORY_TEXT_06" ), UIUtil.Format( UIManager.LocalizeKey( "USE_COUNT" ), m_userData.ChampionshipInfo.Semifinal.TopCount.ToString( "n0" ) ), false );
		// 決勝進出人数
		AddItemToWidget( obj, 4, UIManager.LocalizeKey( "CHAMPIONSHIP_HISTORY_TEXT_02" ), UIUtil.Format( UIManager.LocalizeKey( "USE_COUNT" ), m_userData.ChampionshipInfo.Final.EntryCount.ToString( "n0" ) ), false );
		// 決勝トップ8人数
		AddItemToWidget( obj, 5, UIManager.LocalizeKey( "CHAMPIONSHIP_HISTORY_TEXT_05" ), UIUtil.Format( UIManager.LocalizeKey( "USE_COUNT" ), m_userData.ChampionshipInfo.Final.TopCount.ToString( "n0" ) ), false );
		// 週平均ベットコイン数
		AddItemToWidget( obj, 6, UIManager.LocalizeKey( "CHAMPIONSHIP_HISTORY_TEXT_14" ), UIUtil.Format( UIManager.LocalizeKey( "CHAMPIONSHIP_WEEKLY_COIN_NUM" ), m_userData.ChampionshipInfo.AverageBetCoinNum ), false );
		// 週平均獲得コイン数
		AddItemToWidget( obj, 7, UIManager.LocalizeKey( "CHAMPIONSHIP_HISTORY_TEXT_15" ), UIUtil.Format( UIManager.LocalizeKey( "CHAMPIONSHIP_WEEKLY_COIN_NUM" ), m_userData.ChampionshipInfo.AverageGetCoinNum ), false );

		// Marks the group so the rows above are not stacked a second time on the next update.
		groupObject.SetSubItemsCreated();
		m_subItemsSetupComplete = true;
	}

	/// <summary>
	/// アリーナ戦績を設定
	/// </summary>
	/// <param name="obj"></param>
	private void SetupArena( WidgetAccordionObject obj )
	{
		ProfileAccordionObject groupObject = (ProfileAccordionObject)obj;
		groupObject.SetLabel( 0, UIManager.LocalizeKey( "PROFILE_ARENA_TITLE" ) );

		// The class name and icon come straight from the record and are rewritten on every call.
		groupObject.SetLabel( 1, m_userData.ClassName );
		groupObject.SetSpriteName( 0, PvPUserClassInfo.GetClassIconSpriteName( m_userData.ClassId ) );

		if ( m_userData.TrophyCountDetail == null )
		{
			return;
		}

		// 子アイテムは一回のみ設定する
		if ( groupObject.AreSubItemsCreated() )
		{
			return;
		}

		// 戦闘回数
		AddItemToWidget( obj, 0, UIManager.LocalizeKey( "PROFILE_ARENA_ITEM_1" ), UIUtil.Format( UIManager.LocalizeKey( "USE_COUNT" ), m_userData.TotalBattleCount.ToString( "n0" ) ), false );
		// 勝利回数
		AddItemToWidget( obj, 1, UIManager.LocalizeKey( "PROFILE_ARENA_ITEM_2" ), UIUtil.Format( UIManager.LocalizeKey( "PVP_WIN_COUNT" ), m_userData.TotalWinCount.ToString( "n0" ) ), false );
		// 最大連勝回数
		string chainString = ( m_userData.MaxStraightWinCount > 1 ) ? UIUtil.Format( UIManager.LocalizeKey( "PVP_USER_WIN_CHAIN_COUNT" ), m_userData.MaxStraightWinCount.ToString( "n0" ) ) : "-";
		// A best streak of 0 or 1 shows "-"; a streak of 5 shows the formatted
		// PVP_USER_WIN_CHAIN_COUNT text.
		AddItemToWidget( obj, 2, UIManager.LocalizeKey( "PROFILE_ARENA_ITEM_3" ), chainString, false );

		groupObject.SetSubItemsCreated();
		m_subItemsSetupComplete = true;
	}

	/// <summary>
	/// トロフィー情報を設定
	/// </summary>
	private void SetupTrophies( WidgetAccordionObject obj )
	{
		ProfileAccordionObject groupObject = (ProfileAccordionObject)obj;
		groupObject.SetLabel( 0, UIManager.LocalizeKey( "PROFILE_TROPHY_TITLE" ) );
		groupObject.SetLabel( 1, m_userData.TrophyCount.ToString( "n0" ) );
		// Label 2 is the denominator: "/ " is prefixed to the ITEM_NUM pattern before it is
		// formatted with MaxTrophyCount.
		groupObject.SetLabel( 2, UIUtil.Format( "/ " + UIManager.LocalizeKey( "ITEM_NUM" ), m_userData.MaxTrophyCount ) );
		groupObject.SetTexture( 0, AssetManager.GetItemTexture( 16 ) );

		// Rows need both detail arrays; if either is null, only the header labels are shown.
		if ( m_userData.TrophyCountDetail == null )
		{
			return;
		}
		if ( m_userData.ClearEventCountDetail == null )
		{
			return;
		}

		// 子アイテムは一回のみ設定する
		if ( groupObject.AreSubItemsCreated() )
		{
			return;
		}

		int maxDescentRare = masterDataManager.Instance.maxDescentRare;
		// i is the running row slot. It advances only when a row is actually added, so skipped
		// entries leave no gaps in the layout.
		int i              = 0;

		// 獲得トロフィー数
		AddItemToWidget( obj, i++, UIManager.LocalizeKey( "PROFILE_TROPHY_SUBTITLE_2" ), string.Empty, false );
		// The first detail entry is shown only when maxDescentRare is 6 or more. For example, with
		// maxDescentRare 5 and three trophy entries, the rows are the subtitle at 0, ITEM_4 at 1
		// and ITEM_6 at 2, followed by the next subtitle at 3.
		if ( maxDescentRare >= 6 && m_userData.TrophyCountDetail.Length > 0 )
		{
			AddItemToWidget( obj, i++, UIManager.LocalizeKey( "PROFILE_TROPHY_ITEM_2" ), UIUtil.Format( UIManager.LocalizeKey( "ITEM_NUM" ), m_userData.TrophyCountDetail[0].ToString( "n0" ) ), true );
		}
		if ( m_userData.TrophyCountDetail.Length > 1 )
		{
			AddItemToWidget( obj, i++, UIManager.LocalizeKey( "PROFILE_TROPHY_ITEM_4" ), UIUtil.Format( UIManager.LocalizeKey( "ITEM_NUM" ), m_userData.TrophyCountDetail[1].ToString( "n0" ) ), true );
		}
		if ( m_userData.TrophyCountDetail.Length > 2 )
		{
			AddItemToWidget( obj, i++, UIManager.LocalizeKey( "PROFILE_TROPHY_ITEM_6" ), UIUtil.Format( UIManager.LocalizeKey( "ITEM_NUM" ), m_userData.TrophyCountDetail[2].ToString( "n0" ) ), true );
		}
		if ( m_userData.TrophyCountDetail.Length > 3 )
		{
			AddItemToWidget( obj, i++, UIManager.LocalizeKey( "PROFILE_TROPHY_ITEM_8" ), UIUtil.Format( UIManager.LocalizeKey( "ITEM_NUM" ), m_userData.TrophyCountDetail[3].ToString( "n0" ) ), true );
		}

		// 踏破イベント数
		AddItemToWidget( obj, i++, UIManager.LocalizeKey( "PROFILE_TROPHY_SUBTITLE_1" ), string.Empty, false );
		// Uses the same gating as the trophy block: entry 0 needs maxDescentRare of at least 6,
		// while later entries only need the array to be long enough.
		if ( maxDescentRare >= 6 && m_userData.ClearEventCountDetail.Length > 0 )
		{
			// These rows show the bare number, without the ITEM_NUM pattern used for the trophy
			// rows.
			AddItemToWidget( obj, i++, UIManager.LocalizeKey( "PROFILE_TROPHY_ITEM_1" ), m_userData.ClearEventCountDetail[0].ToString( "n0" ), true );
		}
		if ( m_userData.ClearEventCountDetail.Length > 1 )
		{
			AddItemToWidget( obj, i++, UIManager.LocalizeKey( "PROFILE_TROPHY_ITEM_3" ), m_userData.ClearEventCountDetail[1].ToString( "n0" ), true );
		}
		if ( m_userData.ClearEventCountDetail.Length > 2 )
		{
			AddItemToWidget( obj, i++, UIManager.LocalizeKey( "PROFILE_TROPHY_ITEM_5" ), m_userData.ClearEventCountDetail[2].ToString( "n0" ), true );
		}
		if ( m_userData.ClearEventCountDetail.Length > 3 )
		{
			AddItemToWidget( obj, i++, UIManager.LocalizeKey( "PROFILE_TROPHY_ITEM_7" ), m_userData.ClearEventCountDetail[3].ToString( "n0" ), true );
		}

		groupObject.SetSubItemsCreated();
		m_subItemsSetupComplete = true;
	}

	/// <summary>
	/// 挑戦スター情報を設定
	/// </summary>
	/// <param name="obj"></param>
	private void SetupChallengeStars( WidgetAccordionObject obj )
	{
		ProfileAccordionObject groupObject = (ProfileAccordionObject)obj;
		groupObject.SetLabel( 0, UIManager.LocalizeKey( "PROFILE_CHALLENGE_TITLE" ) );
		groupObject.SetLabel( 1, m_userData.ChallengeStarCount.ToString( "n0" ) );
		groupObject.SetLabel( 2, UIUtil.Format( "/ " + UIManager.LocalizeKey( "ITEM_NUM" ), m_userData.MaxChallengeStarCount ) );

		if ( m_userData.ChallengeStarCountDetail == null )
		{
			return;
		}

		// 子アイテムは一回のみ設定する
		if ( groupObject.AreSubItemsCreated() )
		{
			return;
		}

		// ステージ1踏破スター数
		if ( m_userData.ChallengeStarCountDetail.Length > 0 )
		{
			// Row slots are fixed at 0 to 4. Because each check needs a longer array than the one
			// before, any rows that are added fill contiguous slots from 0. Entries past index 4
			// are not shown.
			AddItemToWidget( obj, 0, UIManager.LocalizeKey( "PROFILE_CHALLENGE_ITEM_1" ), UIUtil.Format( UIManager.LocalizeKey( "ITEM_NUM" ), m_userData.ChallengeStarCountDetail[0].ToString( "n0" ) ), false );
		}
		// ステージ2踏破スター数
		if ( m_userData.ChallengeStarCountDetail.Length > 1 )
		{
			AddItemToWidget( obj, 1, UIManager.LocalizeKey( "PROFILE_CHALLENGE_ITEM_2" ), UIUtil.Format( UIManager.LocalizeKey( "ITEM_NUM" ), m_userData.ChallengeStarCountDetail[1].ToString( "n0" ) ), false );
		}
		// ステージ3踏破スター数
		if ( m_userData.ChallengeStarCountDetail.Length > 2 )
		{
			AddItemToWidget( obj, 2, UIManager.LocalizeKey( "PROFILE_CHALLENGE_ITEM_3" ), UIUtil.Format( UIManager.LocalizeKey( "ITEM_NUM" ), m_userData.ChallengeStarCountDetail[2].ToString( "n0" ) ), false );
		}
		// ステージ4踏破スター数
		if ( m_userData.ChallengeStarCountDetail.Length > 3 )
		{
			AddItemToWidget( obj, 3, UIManager.LocalizeKey( "PROFILE_CHALLENGE_ITEM_4" ), UIUtil.Format( UIManager.LocalizeKey( "ITEM_NUM" ), m_userData.ChallengeStarCountDetail[3].ToString( "n0" ) ), false );
		}
		// ステージ5踏破スター数
		if ( m_userData.ChallengeStarCountDetail.Length > 4 )
		{
			AddItemToWidget( obj, 4, UIManager.LocalizeKey( "PROFILE_CHALLENGE_ITEM_5" ), UIUtil.Format( UIManager.LocalizeKey( "ITEM_NUM" ), m_userData.ChallengeStarCountDetail[4].ToString( "n0" ) ), false );
		}

		groupObject.SetSubItemsCreated();
		m_subItemsSetupComplete = true;
	}

	/// <summary>
	/// ソウルオーブ情報を設定
	/// </summary>
	/// <param name="obj"></param>
	private void SetupSouls( WidgetAccordionObject obj )
	{
		ProfileAccordionObject groupObject = (ProfileAccordionObject)obj;
		groupObject.SetLabel( 0, UIManager.LocalizeKey( "PROFILE_SOUL_TITLE" ) );
		// The header shows SoulMaxCount through the MONSTER_NUM pattern; the rows below read
		// SoulMaxCountDetail in index order 0 to 4.
		groupObject.SetLabel( 1, UIUtil.Format( UIManager.LocalizeKey( "MONSTER_NUM" ), m_userData.SoulMaxCount ) );

		if ( m_userData.SoulMaxCountDetail == null )
		{
			return;
		}

		// 子アイテムは一回のみ設定する
		if ( groupObject.AreSubItemsCreated() )
		{
			return;
		}

		// ★5オーブ獲得数
		if ( m_userData.SoulMaxCountDetail.Length > 0 )
		{
			AddItemToWidget( obj, 0, UIManager.LocalizeKey( "PROFILE_SOUL_ITEM_1" ), UIUtil.Format( UIManager.LocalizeKey( "MONSTER_NUM" ), m_userData.SoulMaxCountDetail[0].ToString( "n0" ) ), false );
		}
		// ★4オーブ獲得数
		if ( m_userData.SoulMaxCountDetail.Length > 1 )
		{
			AddItemToWidget( obj, 1, UIManager.LocalizeKey( "PROFILE_SOUL_ITEM_2" ), UIUtil.Format( UIManager.LocalizeKey( "MONSTER_NUM" ), m_userData.SoulMaxCountDetail[1].ToString( "n0" ) ), false );
		}
		// ★3オーブ獲得数
		if ( m_userData.SoulMaxCountDetail.Length > 2 )
		{
			AddItemToWidget( obj, 2, UIManager.LocalizeKey( "PROFILE_SOUL_ITEM_3" ), UIUtil.Format( UIManager.LocalizeKey( "MONSTER_NUM" ), m_userData.SoulMaxCountDetail[2].ToString( "n0" ) ), false );
		}
		// ★2オーブ獲得数
		if ( m_userData.SoulMaxCountDetail.Length > 3 )
		{
			AddItemToWidget( obj, 3, UIManager.LocalizeKey( "PROFILE_SOUL_ITEM_4" ), UIUtil.Format( UIManager.LocalizeKey( "MONSTER_NUM" ), m_userData.SoulMaxCountDetail[3].ToString( "n0" ) ), false );
		}
		// ★1オーブ獲得数
		if ( m_userData.SoulMaxCountDetail.Length > 4 )
		{
			AddItemToWidget( obj, 4, UIManager.LocalizeKey( "PROFILE_SOUL_ITEM_5" ), UIUtil.Format( UIManager.LocalizeKey( "MONSTER_NUM" ), m_userData.SoulMaxCountDetail[4].ToString( "n0" ) ), false );
		}

		groupObject.SetSubItemsCreated();
		m_subItemsSetupComplete = true;
	}

	/// <summary>
	/// Creates one row under the parent's sub-item container and grows the parent by that row's
	/// height. useSmall picks the "ListPartUserProfileShort" prefab key instead of
	/// "ListPartUserProfile".
	/// </summary>
	private void AddItemToWidget( WidgetAccordionObject parent, int index, string title, string count, bool useSmall = false )
	{
		GameObject container = parent.GetSubItemContainer();

		string objKey = "ListPartUserProfile";
		if ( useSmall )
		{
			objKey = "ListPartUserProfileShort";
		}

		// The loaded widget is cast to ListPartUserProfile, so the prefab under either key must
		// carry that component.
		ListPartUserProfile makeObj = (ListPartUserProfile)UIManager.LoadCommonWidget( objKey, null, container.transform );
		UIWidget widget             = makeObj.GetComponent<UIWidget>();
		// Rows stack downward below the header by slot index: a header height of 60 and a row
		// height of 40 put slot 2 at y = -(60 + 80) = -140. The slot number, not the count of rows
		// added so far, sets the position.
		float posY                  = parent.GetHeaderHeight() + widget.height * index;
		makeObj.transform.localPosition = new Vector3( 0.0f, -posY, 0.0f );
		makeObj.SetLabels( title, count );

		// Grows the group by one row's height per call, so its size follows the number of rows
		// created.
		parent.IncreaseSize( widget.height );
	}
}//public class WidgetUserProfile : UICommonWidget

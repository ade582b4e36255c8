/*
 * Shows a monster's five ability boxes, filled either from a user-owned monster or from master
 * data looked up by monster id. Initialize wraps the five serialized objects in BoxAbility
 * instances, then picks the data source by which key the data dictionary carries; the user monster
 * key is checked first and wins when both are present. Both fill paths set all five boxes, then
 * show or hide the rebirth and ex boxes, place the ex box, and finally size and move the
 * background according to how many of those two boxes are visible.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//----------------------------------------------------------------------
// アビリティ一覧表示画面
//----------------------------------------------------------------------
public class WindowAbilityList : UIWindow
{
	//=========================================
	// Attribute
	//=========================================
	//--------------------------------------------------
	// UI
	//--------------------------------------------------
	
	[SerializeField] private GameObject[] m_AbilityObjs;
	/// <summary>
	/// Background whose height and local Y are set by SetLayOut.
	/// </summary>
	[SerializeField] private UIWidget m_BgWidget;

	private enum LAYOUT_TYPE
	{
		S, // なし
		M, // 転生 or 限界突破
		L, // 転生 && 限界突破
	}

	/// <summary>
	/// Background heights per layout; each step up adds 138 or 140 units to make room for one more
	/// box.
	/// </summary>
	private const float SIZE_S = 520f;
	private const float SIZE_M = 658f;
	private const float SIZE_L = 798f;
	/// <summary>
	/// Background local Y per layout; each shown optional box moves it down by 70 units.
	/// </summary>
	private const float S_POS = 100f; // 2つレイアウト下がる
	private const float M_POS = 30f; // 1つレイアウト下がる
	private const float L_POS = -40.0f; // 普通のレイアウト
	/// <summary>
	/// Local Y of the ex box whenever it is not taking over the rebirth box's slot.
	/// </summary>
	private const float ExAbilityPosition = -360.0f;

	//--------------------------------------------------
	// Logic
	//--------------------------------------------------
	
	private BoxAbility[] m_abilitys = new BoxAbility[5];

	//----------------------------------------------------------
	// 初期化
	//----------------------------------------------------------
	
	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		
		// アビリティ情報初期化
		for ( int i = 0; i < 5; i++ )
		{	
			// Slots are fixed by index: 0 evolution, 1 soul, 2 arousal, 3 rebirth, 4 ex, so
			// m_AbilityObjs must hold at least five objects in that order.
			m_abilitys[i] = new BoxAbility( m_AbilityObjs[i], "L_AblityName", "L_AblityDescription", "Icon_Ablity", "cover" );
		}

		// アビリティ情報をセット
		if( data.ContainsKey( "monster:userMonsterData" ) )
		{
			// The as cast gives null for a value of another type, and SetForUserMonster then
			// returns at once, leaving every box unfilled.
			userMonsterData tempUserMonsterData = data[ "monster:userMonsterData" ] as userMonsterData;
			SetForUserMonster( tempUserMonsterData );
		}
		else if( data.ContainsKey( "monster:monsterID" ) )
		{
			// The unboxing cast needs a boxed int; any other boxed type throws here.
			int tempMonsterID = (int)data["monster:monsterID"];
			SetForMasterData( tempMonsterID );
		}
	}
	
	//----------------------------------------------------------
	// ユーザーのモンスターからアビリティをセット
	//----------------------------------------------------------

	private void SetForUserMonster( userMonsterData _monsterData )
	{
		if ( _monsterData == null )
			return;
		
		// The master row is found through the owned monster's MonsterId; if it is missing, nothing
		// is filled or laid out.
		monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData( _monsterData.MonsterId );
		if ( mmd == null )
			return;

		// 進化アビ
		m_abilitys[0].SetEvolAbility( mmd.AbilityId , mmd.EvolutionAfterID );

		// 魂
		m_abilitys[1].SetSoulAbility( mmd , _monsterData.Souls );

		// 覚醒
		m_abilitys[2].SetArousalAbility( mmd.SecretAbilityId1 , _monsterData );

		// 転生
		m_abilitys[3].SetRebirthAbility( mmd );

		// 超転生
		m_abilitys[4].SetExAbility( mmd , _monsterData.ExAbilityId );

		// Visibility is judged from master data alone, so both fill paths choose the same layout
		// for the same monster.
		bool tempShowRebirth = IsShowRebirthAbility( mmd );
		bool tempShowEx = IsShowExAbility( mmd );
		UIUtil.SetActive( m_abilitys[3].box , tempShowRebirth );
		UIUtil.SetActive( m_abilitys[4].box , tempShowEx );
		// The ex box may copy the rebirth box's current Y, so this runs after that box has been
		// positioned.
		SetAbilityPos( tempShowRebirth , tempShowEx );

		// Example: rebirth shown and ex hidden gives M, so the background is 658 high at local Y
		// 30.
		if( tempShowRebirth && tempShowEx )
			SetLayOut( LAYOUT_TYPE.L );
		else if( tempShowRebirth || tempShowEx )
			SetLayOut( LAYOUT_TYPE.M );
		else
			SetLayOut( LAYOUT_TYPE.S );
	}
	
	//----------------------------------------------------------
	// マスターデータからアビリティをセット
	//----------------------------------------------------------
	
	private void SetForMasterData( int _monsterId )
	{
		// Ids of zero or below return before any lookup.
		if ( _monsterId <= 0 )
			return;
		
		monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData( _monsterId );
		if ( mmd == null )
			return;
		
		m_abilitys[0].SetEvolAbility( mmd.AbilityId ,mmd.EvolutionAfterID );
		// With no owned monster, the soul box shows the monster's soul limit, and arousal uses the
		// overload that takes the id and false instead of user data.
		m_abilitys[1].SetSoulAbility( mmd , masterDataManager.Instance.getSoulLimit( _monsterId ) );
		m_abilitys[2].SetArousalAbility( _monsterId , mmd.SecretAbilityId1 , false );
		m_abilitys[3].SetRebirthAbility( mmd );
		m_abilitys[4].SetExAbility( mmd , mmd.ExAbilityId );

		bool tempShowRebirth = IsShowRebirthAbility( mmd );
		bool tempShowEx = IsShowExAbility( mmd );
		UIUtil.SetActive( m_abilitys[3].box , tempShowRebirth );
		UIUtil.SetActive( m_abilitys[4].box , tempShowEx );
		SetAbilityPos( tempShowRebirth , tempShowEx );
		
		if( tempShowRebirth && tempShowEx )
			SetLayOut( LAYOUT_TYPE.L );
		else if( tempShowRebirth || tempShowEx )
			SetLayOut( LAYOUT_TYPE.M );
		else
			SetLayOut( LAYOUT_TYPE.S );
	}
	
	//----------------------------------------------------------
	// 超転生アビの表示座標設定
	//----------------------------------------------------------
	
	void SetAbilityPos( bool _isRebirth , bool _isEx )
	{
		// When only the ex box is visible, it takes the rebirth box's Y and fills the hidden slot;
		// otherwise it sits at ExAbilityPosition.
		if( _isEx && _isRebirth == false )
			Util.SetLocalY( m_abilitys[4].box.transform , m_abilitys[3].box.transform.localPosition.y );
		else
			Util.SetLocalY( m_abilitys[4].box.transform , ExAbilityPosition );
	}
	
	
	//----------------------------------------------------------
	// レイアウト設定
	//----------------------------------------------------------
	
	void SetLayOut( LAYOUT_TYPE _layout )
	{
		// Starts from the L values, so any enum value without a case keeps the largest layout.
		float tempHeight = SIZE_L;
		float tempPosY = L_POS;

		switch( _layout )
		{
		case LAYOUT_TYPE.S:
			tempHeight = SIZE_S;
			tempPosY = S_POS;
			break;
		case LAYOUT_TYPE.M:
			tempHeight = SIZE_M;
			tempPosY = M_POS;
			break;
		case LAYOUT_TYPE.L:
			tempHeight = SIZE_L;
			tempPosY = L_POS;
			break;
		}
		
		// The height is truncated to int; all three sizes are whole numbers, so nothing is lost.
		m_BgWidget.height = (int)tempHeight;
		Util.SetLocalY( m_BgWidget.gameObject.transform , tempPosY );
	}

	//----------------------------------------------------------
	// 転生アビ表示判定
	//----------------------------------------------------------
	public bool IsShowRebirthAbility( monsterMasterData mmd )
	{
		// Returns true if this monster has its own rebirth ability or any monster in its category
		// has one; the state value only records which of the two cases was found.
		UserMonster.REBIRTH_STATE state = UserMonster.REBIRTH_STATE.NONE;

		// 転生していた場合
		if( mmd.RebirthAbilityId > 0 )
		{
			state = UserMonster.REBIRTH_STATE.COMPLETE;
		}
		// 転生可能かチェック
		else
		{
			// The scan stops at the first category record with a rebirth ability; an empty list
			// leaves NONE and the method returns false.
			List<MonsterTable.MonsterData> monsterList = MasterDataAssets.GetMonsterRecordsByCategory( mmd.MonsterCategoryId );
			foreach( MonsterTable.MonsterData monsterData in monsterList )
			{
				// 転生先が存在する場合は転生可能
				if( monsterData.RebirthAbilityId > 0 )
				{
					state = UserMonster.REBIRTH_STATE.NEED_REQUIREMENTS;
					break;
				}
			}
		}

		if( state != UserMonster.REBIRTH_STATE.NONE )
			return true;

		return false;
	}

	
	//----------------------------------------------------------
	// 超転生アビ表示判定
	//----------------------------------------------------------
	private bool IsShowExAbility( monsterMasterData mmd )
	{
		// In the user path the box content comes from the user's ExAbilityId, but visibility still
		// comes from the master ExAbilityId.
		return mmd.ExAbilityId > 0;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// battleMain's arena (PvP) steps: the two players' parties face each other and take turns, the
/// room's owner first; each turn is evaluated (a party all fallen decides the battle), given to
/// its side (the reversal the side earned works and is shown), played on the board by its player
/// (the other side replays the moves it receives), and its side's units attack the other's
/// (pvpBattleMain). The result is sent (ARENA_BATTLE_RESULT) and shown (ModalPvPResult), then the
/// arena again.
/// </summary>
public partial class battleMain : MonoBehaviour {
	private _SEQ_PVP_BATTLE mSeqPvpBattle;
	/// <summary>
	/// The side whose turn comes next (0: the player's, 1: the opponent's).
	/// </summary>
	private int m_pvpNextTurnSide;
	private float m_pvpWait;

	/// <summary>
	/// The two parties: the player's (its units in their places) and the opponent's (as enemies),
	/// each with its artifacts and the abilities that work from the start.
	/// </summary>
	private void initPlayerDataPvP() {
		initPlayerDataQuest();
		battlePlayer.playerUserId = masterDataManager.Instance.userDataInfo.UserId;
		battlePlayer.playerName = masterDataManager.Instance.userDataInfo.Name;
		PvPInfomation.UserState enemy = PvPSystem.LobbyInfo.EnemyState;
		battleEnemyPlayer = new battlePlayerData();
		battleEnemyPlayer.playerFlag = false;
		battleEnemyPlayer.playerUserId = ( enemy != null ) ? enemy.PlayerID : 0;
		battleEnemyPlayer.playerName = ( enemy != null ) ? enemy.NickName : string.Empty;
		battleEnemyPlayer.m_isNpc = ( enemy != null ) && enemy.IsNPC;
		battleEnemyPlayer.artifactData.setArtifact( masterDataManager.Instance.battleData.battleEnemyArtifactDatas );
		turnBattleEnemyPlayer = battleEnemyPlayer;
		setEnemyPlayer( masterDataManager.Instance.battleData.battleEnemyPlayerMonsterLists );
		setStartAbilityUpdateParam( ref battleEnemyPlayer );
		battleMultiData.multiUserId = battlePlayer.playerUserId;
		m_pvpNextTurnSide = PvPSystem.Instance.IsRoomOwner ? 0 : 1;
	}

	/// <summary>
	/// The arena battle's own steps, from its opening to its result.
	/// </summary>
	private void pvpSequence() {
		switch( mSeq ) {
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_CUTIN:
			// 対戦開始: the stage's board form and the championship's marks
			setPvpFloorGimmick();
			setChampionshipObject();
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_PLAYER_SET;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_EVALUATION:
			// 決着: a side all fallen
			if( checkPlayerUnitDead( ref battlePlayer ) || checkPlayerUnitDead( ref battleEnemyPlayer ) ) {
				resultState = checkPlayerUnitDead( ref battlePlayer ) ? _RESULT_STATE._RESULT_STATE_LOSE : _RESULT_STATE._RESULT_STATE_WIN;
				mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_INIT;
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_PVP_RESULT;
			} else {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_PLAYER_SET;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_PLAYER_SET:
			pvpTurnAssignmentTurn( m_pvpNextTurnSide );
			m_pvpNextTurnSide = 1 - m_pvpNextTurnSide;
			battleMultiData.multiTurnUserId = turnBattlePlayer.playerUserId;
			PvPSystem.Instance.NextTurn();
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_START_CHECK;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_START_CHECK:
			// 逆転: the turn's side's reversal works
			if( checkReversal() ) {
				setInvocationReversal( ref turnBattlePlayer );
			}
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_START_INIT;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_START_INIT:
			m_pvpWait = setDrawPvpReversalTurnStart() ? TIME_EFFECT_VALUE_LIFE : 0.0f;
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_START;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_TURN_START:
			m_pvpWait -= Time.deltaTime;
			if( m_pvpWait <= 0.0f ) {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_UNIT_AROUSAL;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_BATTLE_MAIN:
			if( pvpBattleMain() ) {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_TURN_END;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_PVP_RESULT:
			pvpResultMain();
			break;
		}
	}

	/// <summary>
	/// The turn's side attacks after its move: the skills the move triggered, then each unit's
	/// attack with the pieces it gathered on the other side's units, its weapon's slash, and the
	/// abilities of the units that fell; true once over.
	/// </summary>
	private bool pvpBattleMain() {
		bool endFlag = false;
		switch( mSeqPvpBattle ) {
		case _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_INIT:
			clearUnitAttackAttribute();
			mSeqPvpBattle = _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_SKILL_INIT;
			break;
		case _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_SKILL_INIT:
			bool skillFlag = false;
			for( ACTION_SKILL_CATEGORY category = ACTION_SKILL_CATEGORY.ACTION_SKILL_CATEGORY_FIRST_SKILL_GROWTH; category <= ACTION_SKILL_CATEGORY.ACTION_SKILL_CATEGORY_OTHER; category++ ) {
				if( setUnitIndexSkillTrigger( category ) ) {
					skillFlag = true;
				}
			}
			mSeqPvpBattle = skillFlag ? _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_SKILL : _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_ATTACK_INIT;
			break;
		case _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_SKILL:
			for( int i = 0; i < battleSkillDataList.Count; i++ ) {
				unitSkillMain( i, false, true, false );
			}
			if( checkUnitSKillEnd() && checkContinueDamageHitEnd() ) {
				for( int i = 0; i < battleSkillDataList.Count; i++ ) {
					clearUnitSkillMatchEffect( battleSkillDataList[ i ].m_unit, true );
				}
				clearUnitSkillDataList();
				skillEffectBgObject.SetActive( false );
				mSeqPvpBattle = _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_ATTACK_INIT;
			}
			break;
		case _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_ATTACK_INIT:
			for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
				unitAttack( i );
			}
			m_playerAttackUnit = 0;
			mSeqPvpBattle = _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_TURN_CHECK;
			break;
		case _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_TURN_CHECK:
			// 次に攻撃するユニット (none, or no one left to hit: the attack is over)
			while( m_playerAttackUnit < BattlePlayer.unitData.Length && !( BattlePlayer.unitData[ m_playerAttackUnit ].attackFlag && !BattlePlayer.unitData[ m_playerAttackUnit ].checkDead() ) ) {
				m_playerAttackUnit++;
			}
			if( m_playerAttackUnit >= BattlePlayer.unitData.Length || getPvpPlayerUnitLiveNum() <= 0 ) {
				mSeqPvpBattle = _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_ENEMY_PLAYER_LOSE_CHECK;
			} else {
				mSeqPvpBattle = _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_ATTACK;
			}
			break;
		case _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_ATTACK:
			setUnitNormalAttack( m_playerAttackUnit );
			mSeqPvpBattle = _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_ATTACK_END_CHECK;
			break;
		case _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_ATTACK_END_CHECK:
			// 攻撃が当たりきってから武器の斬撃
			if( BattlePlayer.unitData[ m_playerAttackUnit ].attackCheckCount <= 0 ) {
				m_seqWeaponSlash = _SEQ_WEAPON_SLASH.INIT;
				mSeqPvpBattle = _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_WEAPON_SLASH;
			}
			break;
		case _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_WEAPON_SLASH:
			if( weaponSlashMain( ref turnBattlePlayer, m_playerAttackUnit ) ) {
				mSeqPvpBattle = _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_DEAD_ABILITY_CHECK;
			}
			break;
		case _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_DEAD_ABILITY_CHECK:
			checkPvpDeadAbility( ref turnBattlePlayer, ref turnBattleEnemyPlayer, m_playerAttackUnit );
			m_pvpWait = attackInterval;
			mSeqPvpBattle = _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_WAIT;
			break;
		case _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_ACTION_WAIT:
			m_pvpWait -= Time.deltaTime;
			if( m_pvpWait <= 0.0f ) {
				m_playerAttackUnit++;
				mSeqPvpBattle = _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_UNIT_TURN_CHECK;
			}
			break;
		case _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_ENEMY_PLAYER_LOSE_CHECK:
			for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
				BattlePlayer.unitData[ i ].attackFlag = false;
			}
			mSeqPvpBattle = _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_END;
			break;
		case _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_END:
			mSeqPvpBattle = _SEQ_PVP_BATTLE._SEQ_PVP_BATTLE_INIT;
			endFlag = true;
			break;
		}
		return endFlag;
	}

	/// <summary>
	/// The battle's result is sent (won, lost or retired), then shown with the opponent's party;
	/// closing it goes back to the arena.
	/// </summary>
	private void pvpResultMain() {
		switch( mSubSeq ) {
		case _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_INIT:
			closeUintSkillInfo();
			m_canViewMonsterInfoFlg = false;
			m_bSelectTimeStart = false;
			setMultiTimeGauge( false );
			APIAccessParameter param = new APIAccessParameter();
			param.m_nPvpBattleId = masterDataManager.Instance.battleData.battleInfo.arenaBattleId;
			param.m_nPvpRoomId = PvPSystem.PvPLobby.RoomNumber;
			param.m_nPvpBattleResult = ( resultState == _RESULT_STATE._RESULT_STATE_WIN ) ? 1 : 0;
			param.m_nPvpBattleClearTurn = turnCount;
			param.m_nPvpBattleMaxDamage = maxDamage;
			param.m_nPvpBattleTotalDamage = getUnitTotalDamage();
			param.m_nPvpBattleLastHpList = new int[ battlePlayer.unitData.Length ];
			param.m_nPvpBattleLastAtkList = new int[ battlePlayer.unitData.Length ];
			for( int i = 0; i < battlePlayer.unitData.Length; i++ ) {
				param.m_nPvpBattleLastHpList[ i ] = battlePlayer.unitData[ i ].unitHp;
				param.m_nPvpBattleLastAtkList[ i ] = battlePlayer.unitData[ i ].getAttackPower();
			}
			APIAgent.Instance.Access( APIAccessId.ID.ARENA_BATTLE_RESULT, this, "pvpResultConnectSuccess", "pvpResultConnectError", param, false );
			mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT;
			break;
		case _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT:
			// 送信結果待ち
			break;
		case _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_RETRY:
			mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_INIT;
			break;
		case _SUB_SEQ_GAME_END._GAME_RESULT_SCORE_INIT:
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add( "IsWin", resultState == _RESULT_STATE._RESULT_STATE_WIN );
			data.Add( "IsRetire", resultState == _RESULT_STATE._RESULT_STATE_RETIRE );
			data.Add( "EnemyData", battleEnemyPlayer );
			UIManager.ShowModal( "ModalPvPResult", data, ( Dictionary<string, object> result ) => {
				mSubSeq = _SUB_SEQ_GAME_END._GAME_END;
			}, false );
			mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_SCORE_TOTAL_SCORE;
			break;
		case _SUB_SEQ_GAME_END._GAME_RESULT_SCORE_TOTAL_SCORE:
			// 結果の確認待ち
			break;
		case _SUB_SEQ_GAME_END._GAME_END:
			PvPSystem.PvPLobby.QuitLobby( false );
			gameEnd();
			break;
		}
	}

	private void pvpResultConnectSuccess() {
		clearSaveData();
		mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_SCORE_INIT;
	}

	private void pvpResultConnectError() {
		mSubSeq = _SUB_SEQ_GAME_END._GAME_RESULT_CONNECT_RETRY;
	}
}

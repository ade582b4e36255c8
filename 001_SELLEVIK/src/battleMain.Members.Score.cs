using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// battleMain's scoring and stage checks that its other parts call: the units' best hits, the
/// damage the party took, the cores and piece states broken, guarded and refreshed, and what
/// kind of stage the battle is (solo tower, ordeal, rebirth).
/// </summary>
public partial class battleMain : MonoBehaviour {
	/// <summary>
	/// Per party unit: pieces its skills refreshed and cores its skills broke.
	/// </summary>
	private int[] m_scoreActionSkillPieceRefreshCount = new int[ 4 ];
	private int[] m_scoreActionSkillCoreDamageCount = new int[ 4 ];

	#region ユニットの攻撃
	/// <summary>
	/// Starts scoring the unit's attack with this skill (0: a normal attack).
	/// </summary>
	private void setScoreUnitAttackInfo( int _unit, int _skillId ) {
		m_scoreAttackUnit = _unit;
		m_scoreAttackSkillId = _skillId;
		m_scoreAttackDamage = 0;
	}

	/// <summary>
	/// Ends scoring the attack: the unit keeps it when it is its best.
	/// </summary>
	private void updateScoreUnitAttack() {
		if( m_scoreAttackUnit >= 0 && m_scoreAttackUnit < BattlePlayer.unitData.Length ) {
			gb2PlayerUnit unit = BattlePlayer.unitData[ m_scoreAttackUnit ];
			if( m_scoreAttackDamage > unit.scoreMaxDamageValue ) {
				unit.scoreMaxDamageValue = m_scoreAttackDamage;
				unit.scoreMaxDamageSkillId = m_scoreAttackSkillId;
			}
		}
		m_scoreAttackUnit = -1;
		m_scoreAttackSkillId = 0;
		m_scoreAttackDamage = 0;
	}

	/// <summary>
	/// Damage the party took.
	/// </summary>
	private void addScoreUnitTotalDamage( int _damage ) {
		if( _damage > 0 ) {
			m_ScoreUnitTotalDamage += _damage;
		}
	}

	private void addScoreActionSkillPieceRefreshCount( int _unit ) {
		if( _unit >= 0 && _unit < m_scoreActionSkillPieceRefreshCount.Length ) {
			m_scoreActionSkillPieceRefreshCount[ _unit ]++;
		}
	}

	private void addScoreActionSkillCoreDamageCount( int _unit ) {
		if( _unit >= 0 && _unit < m_scoreActionSkillCoreDamageCount.Length ) {
			m_scoreActionSkillCoreDamageCount[ _unit ]++;
		}
	}
	#endregion

	#region コア・ピース状態
	/// <summary>
	/// A core of this type was broken.
	/// </summary>
	private void addScoreBreakCoreCountPieceType( gb2Puzzle._PZL_TYPE _type ) {
		SCORE_CORE_TYPE core;
		switch( _type ) {
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX:
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_ATTACK:
			core = SCORE_CORE_TYPE.ATTACK;
			break;
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER:
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_BARRIER:
			core = SCORE_CORE_TYPE.BARRIER;
			break;
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL:
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_HEAL:
			core = SCORE_CORE_TYPE.HEAL;
			break;
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE:
			core = SCORE_CORE_TYPE.SILENT;
			break;
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED:
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_COLOR_SEALED:
			core = SCORE_CORE_TYPE.ANTI_PIECE;
			break;
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE:
			core = SCORE_CORE_TYPE.CHANGE;
			break;
		case gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_ROCK:
			core = SCORE_CORE_TYPE.CRACK_ROCK;
			break;
		default:
			return;
		}
		m_ScoreBreakCoreCount[ (int)core ]++;
	}

	/// <summary>
	/// A piece of this state (poison, confusion, paralysis) was refreshed.
	/// </summary>
	private void addScoreBreakCoreCountPieceCondition( gb2Puzzle._PIECE_CONDITION _condition ) {
		int status = getScorePieceStatusIndex( _condition );
		if( status != -1 ) {
			m_ScorePieceStatusRefresh[ status ]++;
		}
	}

	/// <summary>
	/// A piece state of this type was guarded off.
	/// </summary>
	private void addScorePieceStatusGuardCount( SCORE_PIECE_STATUS_TYPE _type ) {
		m_ScorePieceStatusGuard[ (int)_type ]++;
	}

	private int getScorePieceStatusIndex( gb2Puzzle._PIECE_CONDITION _condition ) {
		if( _condition == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_POISON ) {
			return (int)SCORE_PIECE_STATUS_TYPE.POISON;
		}
		if( _condition == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_BRAINWASHING ) {
			return (int)SCORE_PIECE_STATUS_TYPE.CONFU;
		}
		if( _condition == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_PARALYSIS ) {
			return (int)SCORE_PIECE_STATUS_TYPE.PARALYSIS;
		}
		return -1;
	}
	#endregion

	#region スコア結果
	/// <summary>
	/// After the score data is read back from a save: a battle on a score stage always has the
	/// entry of the floor in progress.
	/// </summary>
	private void checkScoreInfoSet() {
		if( scoreEventDataList.Count <= 0 && checkScoreEventStage( GameManager.instance.SelectDungeonId ) ) {
			initFloorScoreEventData();
		}
	}

	/// <summary>
	/// The battle's score for the ranking: the per-floor records and the battle's totals.
	/// </summary>
	private Dictionary<string, object> getScoreResultData() {
		Dictionary<string, object> data = new Dictionary<string, object>();
		List<object> floors = new List<object>();
		for( int i = 0; i < scoreEventDataList.Count; i++ ) {
			Dictionary<string, object> floor = new Dictionary<string, object>();
			floor.Add( "overKillPoint", scoreEventDataList[ i ].overKillPoint );
			floor.Add( "overKillEnemyHp", scoreEventDataList[ i ].overKillEnemyHp );
			floor.Add( "turnNum", scoreEventDataList[ i ].turnNum );
			floor.Add( "damagePoint", scoreEventDataList[ i ].damagePoint );
			floor.Add( "comboNum", scoreEventDataList[ i ].comboNum );
			floor.Add( "pieceMoveCount", scoreEventDataList[ i ].pieceMoveCount );
			floor.Add( "pieceOperationTime", scoreEventDataList[ i ].pieceOperationTime );
			floors.Add( floor );
		}
		data.Add( "floor", floors );
		data.Add( "unitTotalDamage", m_ScoreUnitTotalDamage );
		data.Add( "breakCoreCount", new List<int>( m_ScoreBreakCoreCount ) );
		data.Add( "pieceStatusGuard", new List<int>( m_ScorePieceStatusGuard ) );
		data.Add( "pieceStatusRefresh", new List<int>( m_ScorePieceStatusRefresh ) );
		data.Add( "skillPieceRefreshCount", new List<int>( m_scoreActionSkillPieceRefreshCount ) );
		data.Add( "skillCoreDamageCount", new List<int>( m_scoreActionSkillCoreDamageCount ) );
		data.Add( "maxCombo", maxCombo );
		data.Add( "maxDamage", maxDamage );
		data.Add( "totalDamage", battleTotalDamage );
		data.Add( "turnCount", turnCount );
		List<object> units = new List<object>();
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			Dictionary<string, object> unit = new Dictionary<string, object>();
			unit.Add( "userMonsterId", BattlePlayer.unitData[ i ].userMonsterID );
			unit.Add( "maxDamage", BattlePlayer.unitData[ i ].scoreMaxDamageValue );
			unit.Add( "maxDamageSkillId", BattlePlayer.unitData[ i ].scoreMaxDamageSkillId );
			units.Add( unit );
		}
		data.Add( "unit", units );
		return data;
	}
	#endregion

	#region ステージ種別
	private int getStageType( int _stageId ) {
		WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData( _stageId );
		if( stage == null ) {
			return (int)WorldStageMasterData.STAGE_TYPE.NONE;
		}
		return stage.Type;
	}

	/// <summary>
	/// A score stage: the tower of trials, whose floors are scored.
	/// </summary>
	private bool checkScoreEventStage( int _stageId ) {
		return getStageType( _stageId ) == (int)WorldStageMasterData.STAGE_TYPE.SOUL_TOWER_STAGE;
	}

	/// <summary>
	/// An ordeal (boss) stage.
	/// </summary>
	private bool checkAdventStage( int _stageId ) {
		return getStageType( _stageId ) == (int)WorldStageMasterData.STAGE_TYPE.ORDEAL;
	}

	/// <summary>
	/// An ordeal stage played alone.
	/// </summary>
	private bool checkSingleAdventStage( int _stageId ) {
		return checkAdventStage( _stageId ) && GameManager.instance.GameMode != GameManager.GAME_MODE.GAME_MODE_MULTI;
	}

	private bool checkRebirthStage( int _stageId ) {
		return getStageType( _stageId ) == (int)WorldStageMasterData.STAGE_TYPE.REBIRTH_STAGE;
	}

	/// <summary>
	/// Whether the battle ended in a game over (the party fell), not a clear or a plain retire.
	/// </summary>
	private bool checkGameOverResult( int _stageId ) {
		return gameOverFlag || resultState == _RESULT_STATE._RESULT_STATE_LOSE;
	}

	/// <summary>
	/// Whether a game over on a score stage goes to the score result: the tower's floors
	/// cleared so far are scored.
	/// </summary>
	private bool checkScoreGameOverResult() {
		return checkScoreEventStage( GameManager.instance.SelectDungeonId ) && scoreEventDataList.Count > 0;
	}
	#endregion
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// battleMain's turn after the player's move: the move resolved on the board (matches deleted,
/// the board dropped and refilled, chains and combos counted), the party's attack (skills, each
/// unit's attack, the hits landing, the fallen enemies leaving), the enemies' turn and the turn's
/// end, and the game over with its continue.
/// </summary>
public partial class battleMain : MonoBehaviour {
	private _SEQ_PLAYER_ATTACK mSeqPlayerAttack;
	private _SEQ_GAME_OVER mSeqGameOver;
	/// <summary>
	/// The unit whose attack (or weapon slash) the player's attack is at.
	/// </summary>
	private int m_playerAttackUnit;
	private float m_playerAttackWait;
	private float m_playPuzzleWait;
	private float m_gameOverWait;
	/// <summary>
	/// True while the skills of the party's counter play out.
	/// </summary>
	private bool m_playerCounterSkill;

	#region パズル確定後
	/// <summary>
	/// The move is resolved: from the silence check after the selection to the end of the
	/// puzzle turn; true once the turn's pieces are all counted.
	/// </summary>
	private bool playPuzzleResolveMain() {
		bool endFlag = false;
		switch( mSeqPlay ) {
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_SILENCE_CHECK:
			if( unitSilenceMain() ) {
				mSeqActionSkillChangeColor = _SEQ_ACTION_SKILL_CHANGE_COLOR._SEQ_ACTION_SKILL_CHANGE_COLOR_INIT;
				mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_SKILL_CHANGE_COLOR;
			}
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_SKILL_CHANGE_COLOR:
			if( actionSkillChangeColorMain() ) {
				if( tutorialController.tutorialTransFlag ) {
					m_seqTutorialTransSkill = _SUB_SEQ_TUTORIAL_TRANS_SKILL.INIT;
					mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_TUTORIAL_TRANS;
				} else {
					mSeqActionSkillCheck = _SEQ_ACTION_SKILL_CHECK._SEQ_ACTION_SKILL_CHECK_INIT;
					mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_SKILL_CHECK;
				}
			}
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_TUTORIAL_TRANS:
			if( tutorialTransSkillMain() ) {
				mSeqActionSkillCheck = _SEQ_ACTION_SKILL_CHECK._SEQ_ACTION_SKILL_CHECK_INIT;
				mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_SKILL_CHECK;
			}
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_SKILL_CHECK:
			if( actionSkillCheckMain() ) {
				mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DELETE_CHECK;
			}
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DELETE_CHECK:
			// 盤面が止まってから消す
			if( allCheckPzlState( gb2Puzzle._PZL_STATE._PZL_STATE_LIVE ) ) {
				mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DELETE;
			}
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DELETE:
			deleteCheckPuzzleDelete();
			m_playPuzzleWait = TIME_EFFECT_PARTICLE_REACH;
			mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DELETE_ANIME_END_CHECK;
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DELETE_ANIME_END_CHECK:
			m_playPuzzleWait -= Time.deltaTime;
			if( m_playPuzzleWait <= 0.0f ) {
				mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DROP_INIT;
			}
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DROP_INIT:
			mSeqPuzzleDrop = _SUB_SEQ_PUZZLE_DROP._SUB_SEQ_PUZZLE_DROP_INIT;
			mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DROP;
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DROP:
			if( puzzleDropMain() ) {
				mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DROP_CHECK;
			}
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DROP_CHECK:
			if( allCheckPzlState( gb2Puzzle._PZL_STATE._PZL_STATE_LIVE ) ) {
				mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DECISION;
			}
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DECISION:
			// 落ちてきたピースで揃ったら連鎖
			if( checkPuzzleDeleteBoard() ) {
				addChainCount( 1 );
				mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_RETRY;
			} else {
				m_seqPlayerHealBoardRecover = _SEQ_PLAYER_HEAL_BOARD_RECOVER.INIT;
				mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_HEAL_BOARD_RECOVER;
			}
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_RETRY:
			mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_DELETE_CHECK;
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_HEAL_BOARD_RECOVER:
			if( playerHealBoardRecoverMain( ref turnBattlePlayer ) ) {
				mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_ABILITY_COMBO_PLUS_INIT;
			}
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_ABILITY_COMBO_PLUS_INIT:
			// コンボ数増加アビリティ (揃えたときだけ)
			int comboPlus = getAbilityComboPlusNum( ref turnBattlePlayer );
			if( comboPlus > 0 && BattlePlayer.pzlMatch > 0 ) {
				addMatchCout( comboPlus );
				StartCoroutine( setComboAnimation( 0.0f, pieceGatherWorldX, pieceGatherWorldY + 0.05f, BattlePlayer.pzlMatch, skillMatchNum ) );
				m_playPuzzleWait = TIME_EFFECT_VALUE_LIFE;
			} else {
				m_playPuzzleWait = 0.0f;
			}
			mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_ABILITY_COMBO_PLUS;
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_ABILITY_COMBO_PLUS:
			m_playPuzzleWait -= Time.deltaTime;
			if( m_playPuzzleWait <= 0.0f ) {
				setAbilityComboWin( ref turnBattlePlayer );
				mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_COMBO_EVALUTION_INIT;
			}
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_COMBO_EVALUTION_INIT:
			// The combo label of the last match stays up its life before the attack.
			m_playPuzzleWait = ( BattlePlayer.pzlMatch > 0 ) ? TIME_EFFECT_PARTICLE_REACH : 0.0f;
			mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_COMBO_EVALUTION;
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_COMBO_EVALUTION:
			m_playPuzzleWait -= Time.deltaTime;
			if( m_playPuzzleWait <= 0.0f ) {
				mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_END_CHECK;
			}
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_END_CHECK:
			// 同一ジェムのターン終了アビリティ (揃えた数で攻撃アップ)
			setAbilityPieceTurnEnd( ref turnBattlePlayer );
			mSeqPlay = _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_END;
			break;
		case _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_END:
			endFlag = true;
			break;
		}
		return endFlag;
	}

	/// <summary>
	/// Whether the board as it stands holds a line of three or more to delete.
	/// </summary>
	private bool checkPuzzleDeleteBoard() {
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				if( checkPieceDeleteSingle( x, y ) ) {
					return true;
				}
			}
		}
		return false;
	}
	#endregion

	#region プレイヤー攻撃
	/// <summary>
	/// The party's attack after the move: the skills the move triggered, then each unit's attack
	/// with the pieces it gathered, the hits landing, the enemies' final actions and the fallen
	/// enemies leaving the field; true once over.
	/// </summary>
	private bool playerAttackMain() {
		bool endFlag = false;
		switch( mSeqPlayerAttack ) {
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_INIT:
			clearUnitAttackAttribute();
			mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_SKILL_CHECK;
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_SKILL_CHECK:
			// 発動するスキルを種類の順に並べる
			bool skillFlag = false;
			for( ACTION_SKILL_CATEGORY category = ACTION_SKILL_CATEGORY.ACTION_SKILL_CATEGORY_FIRST_SKILL_GROWTH; category <= ACTION_SKILL_CATEGORY.ACTION_SKILL_CATEGORY_OTHER; category++ ) {
				if( setUnitIndexSkillTrigger( category ) ) {
					skillFlag = true;
				}
			}
			mSeqPlayerAttack = skillFlag ? _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_SKILL : _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_ATTACK_UPDATE;
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_SKILL:
			for( int i = 0; i < battleSkillDataList.Count; i++ ) {
				unitSkillMain( i, false, true, false );
			}
			if( checkUnitSKillEnd() ) {
				for( int i = 0; i < battleSkillDataList.Count; i++ ) {
					clearUnitSkillMatchEffect( battleSkillDataList[ i ].m_unit, true );
				}
				clearUnitSkillDataList();
				skillEffectBgObject.SetActive( false );
				m_playerAttackUnit = 0;
				m_seqWeaponSlash = _SEQ_WEAPON_SLASH.INIT;
				mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_SKILL_WEAPON_SLASH;
			}
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_SKILL_WEAPON_SLASH:
			if( weaponSlashPartyMain() ) {
				mSeqEnemyCounter = _SUB_SEQ_ENEMY_COUNTER._SUB_SEQ_ENEMY_COUNTER_INIT;
				mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_SKILL_ENEMY_COUNTER;
			}
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_SKILL_ENEMY_COUNTER:
			if( enemyCounterAfterHitMain() ) {
				mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_SKILL_END_CHECK;
			}
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_SKILL_END_CHECK:
			// 反撃で全滅したら攻撃しない
			if( checkPlayerUnitDead( ref battlePlayer ) ) {
				mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_END;
			} else {
				mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_SKILL_WAIT;
			}
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_SKILL_WAIT:
			if( checkContinueDamageHitEnd() ) {
				mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_ATTACK_UPDATE;
			}
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_ATTACK_UPDATE:
			// 集めたピースから各ユニットの攻撃力
			for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
				unitAttack( i );
			}
			// 能力で攻撃が上がっているユニットの演出
			m_playerAttackWait = 0.0f;
			for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
				GameObject effect = BattlePlayer.unitData[ i ].unitAttackUpEffect;
				if( effect != null && BattlePlayer.unitData[ i ].attackFlag && checkAbilityPowerUpEffect( ref turnBattlePlayer, i ) ) {
					effect.SetActive( true );
					effect.particleSystem.Stop();
					effect.particleSystem.Clear();
					effect.particleSystem.Play();
					StartCoroutine( setActiveDelay( 0.5f, effect, false ) );
					m_playerAttackWait = 0.5f;
				}
			}
			mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_ATTACK_ABILITY_ATTACK_UP_EFFECT;
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_ATTACK_ABILITY_ATTACK_UP_EFFECT:
			m_playerAttackWait -= Time.deltaTime;
			if( m_playerAttackWait <= 0.0f ) {
				mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_UNIT_ATTACK_INIT;
			}
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_UNIT_ATTACK_INIT:
			m_playerAttackUnit = 0;
			mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_UNIT_ATTACK_SET;
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_UNIT_ATTACK_SET:
			// 次に攻撃するユニット
			while( m_playerAttackUnit < BattlePlayer.unitData.Length && !( BattlePlayer.unitData[ m_playerAttackUnit ].attackFlag && !BattlePlayer.unitData[ m_playerAttackUnit ].checkDead() ) ) {
				m_playerAttackUnit++;
			}
			if( m_playerAttackUnit >= BattlePlayer.unitData.Length || getUnitAttackTargetEnemyList( false ).Count == 0 ) {
				mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_EFFECT;
			} else {
				mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_UNIT_ATTACK;
			}
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_UNIT_ATTACK:
			setUnitNormalAttack( m_playerAttackUnit );
			mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_UNIT_ATTACK_WEAPON_SLASH;
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_UNIT_ATTACK_WEAPON_SLASH:
			// ユニットの攻撃が当たりきってから武器の斬撃
			if( BattlePlayer.unitData[ m_playerAttackUnit ].attackCheckCount > 0 ) {
				break;
			}
			if( weaponSlashMain( ref turnBattlePlayer, m_playerAttackUnit ) ) {
				m_seqWeaponSlash = _SEQ_WEAPON_SLASH.INIT;
				mSeqEnemyCounter = _SUB_SEQ_ENEMY_COUNTER._SUB_SEQ_ENEMY_COUNTER_INIT;
				mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_UNIT_ATTACK_ENEMY_COUNTER;
			}
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_UNIT_ATTACK_ENEMY_COUNTER:
			if( enemyCounterAfterHitMain() ) {
				m_playerAttackUnit++;
				mSeqPlayerAttack = checkPlayerUnitDead( ref battlePlayer ) ? _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_EFFECT : _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_UNIT_ATTACK_SET;
			}
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_EFFECT:
			// 全ての攻撃が当たるまで
			if( checkContinueDamageHitEnd() ) {
				mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_ENEMY_DAMAGE;
			}
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_ENEMY_DAMAGE:
			mSeqEnemyFinalAction = _SUB_SEQ_ENEMY_FINAL_ACTION._SUB_SEQ_ENEMY_FINAL_ACTION_INIT;
			mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_ENEMY_FINAL_ACTION_CHECK;
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_ENEMY_FINAL_ACTION_CHECK:
			if( enemyFinalAttackMain() ) {
				// 溜まったダメージが敵に入る (倒れた敵のドロップ)
				enemyDamageHit();
				m_playerAttackWait = 0.15f;
				mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_ENEMY_DEAD_CHECK;
			}
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_ENEMY_DEAD_CHECK:
			// 敵死亡演出終了待ち
			if( checkEnemyState( gb2Enemy._ENEMY_STATE._ENEMY_STATE_DEAD ) == 0 && bossLastBgmChangeFadeFlag == false && checkEnemyDangerModeWait() == false ) {
				m_playerAttackWait -= Time.deltaTime;
				if( m_playerAttackWait <= 0.0f ) {
					mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_ENEMY_DEAD_END;
				}
			}
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_ENEMY_DEAD_END:
			removeDeadEnemy();
			mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_END_CHECK;
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_END_CHECK:
			for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
				BattlePlayer.unitData[ i ].attackFlag = false;
			}
			mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_POISON_INIT;
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_POISON_INIT:
			// 毒: the poisoned enemies take their poison after the party's attack
			mSeqPlayerAttack = checkPoisonState() ? _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_POISON : _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_END;
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_POISON:
			setPoisonStateDamageHit();
			enemyDamageHit();
			mSeqPlayerAttack = _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_END;
			break;
		case _SEQ_PLAYER_ATTACK._SEQ_PLAYER_ATTACK_END:
			endFlag = true;
			break;
		}
		return endFlag;
	}

	/// <summary>
	/// A unit's own attack with the pieces it gathered: its hits (one, or its continuous attack's
	/// number) fly to its target (every enemy for an all-attack) and land their damage.
	/// </summary>
	private void setUnitNormalAttack( int _unit ) {
		gb2PlayerUnit unit = BattlePlayer.unitData[ _unit ];
		unit.attackNum = 1;
		setAbilityAttack( ref turnBattlePlayer, _unit );
		unit.attackTargetEnemy = getUnitAttackTargetEnemyList( unit.attackAll );
		monsterMasterData.MONSTER_ATTRIBUTE subAttribute = ( unit.totalSubAttack > 0 ) ? unit.getAttackSubAttribute() : monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
		for( int i = 0; i < unit.attackNum; i++ ) {
			List<int> targets = new List<int>( unit.attackTargetEnemy );
			float wait = attackInterval * i;
			StartCoroutine( setUnitAttackParticle( wait, _unit, unit.getAttackAttribute(), subAttribute, targets, gb2PlayerUnit._ATTACK_ANIME_TYPE._ATTACK_ANIME_TYPE_CARD, true, GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ATTACK ) );
			StartCoroutine( unitAttackEnemyDamage( wait + TIME_EFFECT_PARTICLE_REACH, _unit, unit.totalAttack, unit.totalSubAttack, false, targets, true ) );
			unit.attackCheckCount++;
		}
	}

	/// <summary>
	/// Each unit's weapon slash (the units whose slash the attack set off), one after another;
	/// true once every unit's is over.
	/// </summary>
	private bool weaponSlashPartyMain() {
		while( m_playerAttackUnit < BattlePlayer.unitData.Length ) {
			if( !weaponSlashMain( ref turnBattlePlayer, m_playerAttackUnit ) ) {
				return false;
			}
			m_seqWeaponSlash = _SEQ_WEAPON_SLASH.INIT;
			m_playerAttackUnit++;
		}
		return true;
	}

	/// <summary>
	/// The enemies hit and set to counter answer, one after another; true once none is left.
	/// </summary>
	private bool enemyCounterAfterHitMain() {
		if( mSeqEnemyCounter == _SUB_SEQ_ENEMY_COUNTER._SUB_SEQ_ENEMY_COUNTER_INIT && !checkEnemyCounter() ) {
			clearEnemyCounterFlag();
			return true;
		}
		return enemyCounterkMain();
	}

	/// <summary>
	/// The fallen enemies leave the field (and the list), and the party's abilities for enemies
	/// falling work by the rarity of those that fell.
	/// </summary>
	private void removeDeadEnemy() {
		int rarity = 0;
		bool deadFlag = false;
		for( int i = enemyList.Count - 1; i >= 0; i-- ) {
			if( enemyList[ i ].hp > 0 ) {
				continue;
			}
			monsterMasterData master = masterDataManager.Instance.getMonsterMasterData( enemyList[ i ].monsterId );
			if( master != null ) {
				rarity += master.Rare;
			}
			deadFlag = true;
			enemyDelete( i );
			enemyList.RemoveAt( i );
		}
		if( deadFlag ) {
			setAbilityEnemyDead( ref turnBattlePlayer, rarity );
		}
	}
	#endregion

	#region 敵のターン・ターン終了
	/// <summary>
	/// From the enemies' turn to the turn's end: each enemy whose turn has come acts, the cores
	/// work, the party's turn-end abilities, the enemies that run away, the floor's gimmick and the
	/// turn's end. The game is over when the party falls, or the stage's turns run out.
	/// </summary>
	private void enemyTurnSequence() {
		switch( mSeq ) {
		case _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_TERN:
			if( setEnemyAttack() ) {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_TERN_ATTACK;
			} else {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_PLAYER_COUNTER;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_TERN_ATTACK:
			mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_INIT;
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_TERN_ATTACK_MAIN;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_TERN_ATTACK_MAIN:
			if( enemyAttackMain() ) {
				mSeq = checkPlayerUnitDead( ref battlePlayer ) ? _SEQ_PUZZLE._SEQ_PUZZLE_GAMEOVER_CHECK : _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_TERN;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_PLAYER_COUNTER:
			// 反撃: the party answers the enemy that hit it; the skills it counters with play out
			if( !m_playerCounterSkill ) {
				m_playerCounterSkill = playerCounter();
			} else {
				for( int i = 0; i < battleSkillDataList.Count; i++ ) {
					unitSkillMain( i, false, true, false );
				}
				if( checkUnitSKillEnd() ) {
					for( int i = 0; i < battleSkillDataList.Count; i++ ) {
						gb2PlayerUnitSkillData skill = BattlePlayer.unitData[ battleSkillDataList[ i ].m_unit ].skillData;
						skill.actionSkillSelect = skill.abilitySkillCounterBackUpSkillSelect;
						skill.abilitySkillCounter = false;
					}
					clearUnitSkillDataList();
					enemyDamageHit();
					m_playerCounterSkill = false;
				}
			}
			if( !m_playerCounterSkill ) {
				mSeqEnemyCoreEffect = _SEQ_ENEMY_CORE_EFFECT._SEQ_ENEMY_CORE_EFFECT_INIT;
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_CORE_EFFECT;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_CORE_EFFECT:
			if( enemyCoreEffectMain() ) {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_PLAYER_CORE_EFFECT;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_PLAYER_CORE_EFFECT:
			playerCoreBreak();
			mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_INIT;
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_PLAYER_ABILITY_TURN_END;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_PLAYER_ABILITY_TURN_END:
			if( playerAbilityTurnEndMain() ) {
				if( checkPlayerUnitDead( ref battlePlayer ) ) {
					mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_GAMEOVER_CHECK;
				} else {
					mSeqEnemyEscape = _SEQ_ENEMY_ESCAPE._SEQ_ENEMY_ESCAPE_INIT;
					mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_ESCAPE;
				}
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_ENEMY_ESCAPE:
			if( enemyEscapeMain() ) {
				m_seqGimmickTurnEnd = _SEQ_GIMMICK_TURN_END._SEQ_GIMMICK_TURN_END_INIT;
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_GIMMICK_TURN_END;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_GIMMICK_TURN_END:
			if( gimmickTurnEndMain() ) {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_TURN_END;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_TURN_END:
			// 持続ダメージで倒れた敵も退場してからターン終了 (turnEnd が次の段階を決める)
			removeDeadEnemy();
			subtractionGimmickTurnLimit();
			turnEnd();
			if( enemyList.Count > 0 && checkGimmikLimitTurnGameOver() ) {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_GAMEOVER_CHECK;
			}
			break;
		}
	}

	/// <summary>
	/// The party's counter abilities against the enemy that hit it this turn (unless the other side
	/// seals them): the damage counter, the counter skills (queued; true when there are any), the
	/// guardian's counter and the abnormal-state counter; the counter's damage lands.
	/// </summary>
	private bool playerCounter() {
		int enemy = counterTargetEnemy;
		counterTargetEnemy = -1;
		if( enemy < 0 || enemy >= enemyList.Count || getAbilityCounterSealedUnitIndex( ref battleEnemyPlayer ) != -1 || !checkCounter( ref battlePlayer ) ) {
			return false;
		}
		bool skill = false;
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			gb2PlayerUnit unit = BattlePlayer.unitData[ i ];
			if( checkUnitDamageCounter( ref battlePlayer, i ) ) {
				enemyDamageCounter( enemy, unit.reverseDamageVal > 0 ? unit.reverseDamageVal : unit.hitDamageVal );
			}
			if( checkUnitSkillCounter( ref battlePlayer, i ) && unit.skillData.actionSkillList.Count > 0 ) {
				setUnitSkillCounterData( i, enemy );
				unit.skillData.abilityUseSkillCounter = true;
				skill = true;
			}
			if( checkUnitPartyCounter( ref battlePlayer, i ) ) {
				setUnitPartyCounterData( i, enemy );
			}
		}
		enemyAbnormalStateCounter( ref battlePlayer, enemy );
		enemyDamageHit();
		return skill;
	}

	/// <summary>
	/// The party's core breakers wear the enemies' cores on the board down by their kind; a core
	/// with no life left breaks.
	/// </summary>
	private void playerCoreBreak() {
		bool hit = false;
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				int piece = pzlMas[ x ][ y ].pzl;
				if( piece == -1 || !checkEnemyCore( pzl[ piece ].type, false ) ) {
					continue;
				}
				int point = getAbilityCoreBreakerPoint( pzl[ piece ].type );
				if( point <= 0 ) {
					continue;
				}
				hit = true;
				pzl[ piece ].coreLife -= point;
				if( pzl[ piece ].coreLife <= 0 ) {
					coreBreakPieceCount++;
					allCoreBreakPieceCount++;
					addScoreBreakCoreCountPieceType( pzl[ piece ].type );
					targetIndexPieceErase( piece, coreBreakStrongEffectParticlePrefab, 0 );
				} else if( pzl[ piece ].coreLifeMax > 0 ) {
					pzl[ piece ].hpGaugeBarObj.transform.localScale = new Vector3( (float)pzl[ piece ].coreLife / pzl[ piece ].coreLifeMax, 1f, 1f );
				}
			}
		}
		if( hit ) {
			actionSkillCoreUpdate = true;
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_OJAMA_BREAK, false, false, 3 );
		}
	}
	#endregion

	#region ゲームオーバー
	/// <summary>
	/// The party has fallen (or the stage's turns ran out): the game over is shown and the player
	/// is asked to continue or retire; a retire ends the battle as lost, a continue revives the
	/// party and gives the turn back.
	/// </summary>
	private void gameOverSequence() {
		switch( mSeq ) {
		case _SEQ_PUZZLE._SEQ_PUZZLE_GAMEOVER_CHECK:
			m_bSelectTimeStart = false;
			setMultiTimeGauge( false );
			if( checkGameOverNoEnemyStageClear() ) {
				// 暗転中に最後の敵が倒れていたらクリア
				mSubSeq = _SUB_SEQ_GAME_END._GAME_CLEAR_INIT;
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_GAME_END;
			} else {
				mSeqGameOver = _SEQ_GAME_OVER._SEQ_GAME_OVER_INIT;
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_GAMEOVER_EFFECT;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_GAMEOVER_EFFECT:
			if( gameOverEffectMain() ) {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_INIT;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_INIT:
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add( "mana", dropMana );
			data.Add( "exp", dropMonsterExp );
			data.Add( "stageid", GameManager.instance.SelectDungeonId );
			data.Add( "awaken", checkPlayerMonsterAwaken() );
			UIManager.ShowModal( "ModalGameOver", data, ( Dictionary<string, object> result ) => {
				if( UIUtil.GetData<int>( result, "ButtonIndex", 1 ) == 0 ) {
					// 蘇生して続ける
					mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_CONECT;
				} else {
					// リタイア: 敗北で終了
					gameOverFlag = true;
					mSubSeq = _SUB_SEQ_GAME_END._RETIRE;
					mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_GAME_END;
				}
			}, false );
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE:
			// 選択待ち (after the shop's list failed and its message is closed, the choice is asked again)
			if( UIManager.GetTopModal() == null && !APIAgent.Instance.IsBlockUI() ) {
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_INIT;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_CONECT:
			if( masterDataManager.Instance.userDataInfo.StarPiece < DataAgent.Instance.ConsumeCrystals ) {
				// 足りなければショップへ
				APIAgent.Instance.Access( APIAccessId.ID.SHOP_GET_LIST, this, "shopGetListSuccess", "shopGetListError", new APIAccessParameter(), false );
			} else {
				APIAgent.Instance.Access( APIAccessId.ID.WORLD_DUNGEON_CONTINUE, this, "worldDungeonContinueSuccess", "worldDungeonContinuetError", new APIAccessParameter(), false );
			}
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_CONECT_WAIT;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_CONECT_WAIT:
			// 通信の結果待ち
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_END:
			if( gameOverObject != null ) {
				gameOverObject.SetActive( false );
			}
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_PIECE_REFRESH_INIT;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_PIECE_REFRESH_INIT:
			// 盤面を入れ替えて再開: every piece, its state cured, takes a colour that makes no match
			actionSkillBoardRefresh( true );
			m_gameOverWait = TIME_EFFECT_VALUE_LIFE;
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_PIECE_REFRESH;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_PIECE_REFRESH:
			m_gameOverWait -= Time.deltaTime;
			if( m_gameOverWait <= 0.0f ) {
				// the continue bought is kept with the revived party and the new board
				setSaveData( battleAutoSaveController.AUTO_SAVE_POINT.CONTINUE_END );
				mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_SELECT_INIT;
			}
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_SHOP_INIT:
			// クリスタル不足: the crystals for the continue are bought, then the continue is sent; a
			// cancel asks again
			ShopManager.OpenCrystalShop( DataAgent.Instance.ConsumeCrystals, () => { mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_CONECT; }, () => { mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_INIT; } );
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_SHOP;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_SHOP:
			// 購入待ち
			break;
		}
	}

	/// <summary>
	/// The battle's menu (the device's back key, or the menu button): its options, where the
	/// player goes back to the turn or retires, which ends the battle lost.
	/// </summary>
	private void menuSequence() {
		switch( mSeq ) {
		case _SEQ_PUZZLE._SEQ_PUZZLE_MENU_INIT:
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add( "mode", checkGameModePvp() ? 3 : 0 );
			data.Add( "stageid", GameManager.instance.SelectDungeonId );
			data.Add( "areaName", string.Empty );
			data.Add( "stageName", string.Empty );
			data.Add( "wave", stageNo + 1 );
			UIManager.ShowModal( "ModalGameOption", data, ( Dictionary<string, object> result ) => {
				if( UIUtil.GetData<int>( result, "ButtonIndex", 1 ) == 0 ) {
					m_menuRetireFlg = true;
					mSubSeq = _SUB_SEQ_GAME_END._RETIRE;
					mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_GAME_END;
				} else {
					mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_MAIN;
				}
			} );
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_MENU;
			break;
		case _SEQ_PUZZLE._SEQ_PUZZLE_MENU:
			// 選択待ち (a multiplayer game's other player goes on meanwhile)
			closeMultiMenu();
			break;
		}
	}

	/// <summary>
	/// The game over is shown a moment before the player is asked; true once shown.
	/// </summary>
	private bool gameOverEffectMain() {
		bool endFlag = false;
		switch( mSeqGameOver ) {
		case _SEQ_GAME_OVER._SEQ_GAME_OVER_INIT:
			closeUintSkillInfo();
			if( gameOverObject != null ) {
				gameOverObject.SetActive( true );
			}
			GameSoundManager.Instance.stopBGM();
			m_gameOverWait = TIME_EFFECT_VALUE_LIFE;
			mSeqGameOver = _SEQ_GAME_OVER._SEQ_GAME_OVER;
			break;
		case _SEQ_GAME_OVER._SEQ_GAME_OVER:
			m_gameOverWait -= Time.deltaTime;
			if( m_gameOverWait <= 0.0f ) {
				mSeqGameOver = _SEQ_GAME_OVER._SEQ_GAME_OVER_END;
			}
			break;
		case _SEQ_GAME_OVER._SEQ_GAME_OVER_END:
			endFlag = true;
			break;
		}
		return endFlag;
	}
	#endregion
}

/*
 * Runs the battle's turn steps as small state machines, each stepped by repeated calls until it
 * reports it is done: a queued unit skill, the player cut-in, an enemy's action, the final actions
 * of fallen enemies, and the lasting damage at turn end. Each machine keeps its place in its own
 * sequence field (the entry's m_seq, m_seqPlayerCutin, mSeqEnemyAct, mSeqEnemyFinalAction,
 * mSeqSkillContinueDamage) and counts its waits down with Time.deltaTime. Hits are delayed through
 * coroutines, so the steps wait on a counter or a timer rather than on the hit itself.
 * enemyFinalAttackMain drives enemyAttackMain by rewriting actEnemy, and skillContinueDamageMain
 * runs enemyFinalAttackMain before each damage lands outside PvP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// battleMain's turn steps that its other parts run: a unit's skill from cut-in to end, an
/// enemy's action (skill or attack), the enemies' final actions, the lasting damage at turn end,
/// the player cut-in, and the board lists the skills pick their targets from.
/// </summary>
public partial class battleMain : MonoBehaviour {
	/// <summary>
	/// The cut-in shown when a unit fires its skill (a UITexture child "Monster" and a UILabel
	/// child "SkillName", with an Animation).
	/// </summary>
	[SerializeField]
	private GameObject playerCutinPrefab;
	/// <summary>
	/// The live cut-in instance; setPlayerCutinInfo destroys any previous one first, so there is at
	/// most one, and playerCutinMain destroys it at its end.
	/// </summary>
	private GameObject m_playerCutinObject;
	/// <summary>
	/// Minimum time the cut-in stays up; playerCutinMain also waits for its Animation to stop.
	/// </summary>
	private float m_playerCutinWait;
	/// <summary>
	/// Countdown shared by the steps of enemyAttackMain; enemySkillAction also sets it, so END_WAIT
	/// uses whatever the step before it left here.
	/// </summary>
	private float m_enemyActWait;
	/// <summary>
	/// Units hit by the acting enemy's normal attack, rebuilt by enemyAttackUnits and cleared at
	/// each action's INIT.
	/// </summary>
	private List<int> m_enemyActTargetList = new List<int>();
	/// <summary>
	/// Enemies that have already taken their final action this turn.
	/// </summary>
	private List<int> m_enemyFinalActionDoneList = new List<int>();
	/// <summary>
	/// Pause between the meteor hit and the poison check in skillContinueDamageMain.
	/// </summary>
	private float m_skillContinueDamageWait;

	#region ユニットのスキル
	/// <summary>
	/// Steps one queued skill on: waiting its turn (_order: after the skills before it), the
	/// cut-in and effect, the skill itself, then what it asked for (a wait, the hits landing, the
	/// board dropping, the weather or a transformation) until the entry is done.
	/// </summary>
	private void unitSkillMain( int _index, bool _changeColor, bool _order, bool _ability ) {
		// The entry is a reference shared with the list, so setting data.m_seq moves the queued
		// skill on for the next call.
		battleSkillData data = battleSkillDataList[ _index ];
		switch( data.m_seq ) {
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_ORDER_WAIT:
			// With _order, a skill waits until every entry before it is at SEQ_SKILL_DELEETE; e.g.
			// the entry at index 2 stays here until entries 0 and 1 are both finished.
			if( _order ) {
				for( int i = 0; i < _index; i++ ) {
					if( battleSkillDataList[ i ].m_seq != battleSkillData.SEQ_SKILL.SEQ_SKILL_DELEETE ) {
						return;
					}
				}
			}
			data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_INIT;
			break;
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_INIT:
			data.m_seq_load = battleSkillData.SEQ_SKILL_LOAD.SEQ_SKILL_LOAD_INIT;
			data.m_seq_anime = battleSkillData.SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_INIT;
			data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_LOAD;
			break;
		// Loading finishes at once: the entry only passes through this step for one call.
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_LOAD:
			data.m_seq_load = battleSkillData.SEQ_SKILL_LOAD.SEQ_SKILL_LOAD_END;
			data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_EFFECT;
			break;
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_EFFECT:
			// The effect step repeats until unitSkillEffectAnim reports its animation is done.
			if( unitSkillEffectAnim( _index, _changeColor ) ) {
				data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_EXEC;
			}
			break;
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_EXEC:
			// Repeated on every call while the entry is at EXEC; this method has no transition out
			// of EXEC, so leaving this step is left to setUnitActionSkill.
			setUnitActionSkill( _index, _changeColor );
			break;
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_STATE_CHECK:
			if( allCheckPzlState( gb2Puzzle._PZL_STATE._PZL_STATE_LIVE ) ) {
				data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
			}
			break;
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_WAIT:
			data.m_fTime -= Time.deltaTime;
			if( data.m_fTime <= 0.0f ) {
				data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
			}
			break;
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_END:
			// attackCheckCount is counted down once per hit by the hit coroutines
			// (skillCorpseAttack does so after each hit), so every hit has landed before the
			// damage is applied.
			if( BattlePlayer.unitData[ data.m_unit ].attackCheckCount <= 0 ) {
				enemyDamageHit();
				// Gives the damage numbers TIME_EFFECT_VALUE_LIFE seconds on screen; the next step
				// also waits for any lasting damage hits to end.
				data.m_fTime = TIME_EFFECT_VALUE_LIFE;
				data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_ALL_END;
			}
			break;
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_ATTACK_ALL_END:
			data.m_fTime -= Time.deltaTime;
			if( data.m_fTime <= 0.0f && checkContinueDamageHitEnd() ) {
				data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
			}
			break;
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DELETE_END_CHECK:
			// The drop may start only once every piece is live again; resetting mSeqPuzzleDrop
			// here makes puzzleDropMain start from its first step.
			if( allCheckPzlState( gb2Puzzle._PZL_STATE._PZL_STATE_LIVE ) ) {
				mSeqPuzzleDrop = _SUB_SEQ_PUZZLE_DROP._SUB_SEQ_PUZZLE_DROP_INIT;
				data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DROP;
			}
			break;
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DROP:
			// Passes straight on, leaving one call between the reset of the drop sequence and the
			// first call of puzzleDropMain.
			data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DROP_END_CHECK;
			break;
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_PIECE_DROP_END_CHECK:
			if( puzzleDropMain() ) {
				data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
			}
			break;
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_WEATHER_CHANGE:
			if( fieldEffectMain() ) {
				data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
			}
			break;
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_METAMORPHOSE:
			if( actionSkillTranformMain( _index ) ) {
				data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_END;
			}
			break;
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_END:
			// Closes the best-hit score begun by setScoreUnitAttackInfo, then removes the unit's
			// attack effect before the entry is retired.
			updateScoreUnitAttack();
			clearUnitAtkSkillEffect( data.m_unit );
			// An ability-fired skill takes one more step to check for deaths on the opposing side;
			// any other skill ends here.
			data.m_seq = _ability ? battleSkillData.SEQ_SKILL.SEQ_SKILL_END_ABILITY : battleSkillData.SEQ_SKILL.SEQ_SKILL_DELEETE;
			break;
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_END_ABILITY:
			setAbilityUnitDead( ref turnBattleEnemyPlayer, -1, -1 );
			data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_DELEETE;
			break;
		// Terminal: a finished entry stays here and does nothing, which is what
		// SEQ_SKILL_ORDER_WAIT checks the earlier entries for.
		case battleSkillData.SEQ_SKILL.SEQ_SKILL_DELEETE:
			break;
		}
	}

	/// <summary>
	/// Sets up the cut-in of a unit's skill: the unit's picture, its attribute's colour and the
	/// skill's (or the sealing ability's) name.
	/// </summary>
	private void setPlayerCutinInfo( bool _playerFlag, int _cutinType, int _monsterId, int _skillId, int _attribute, string _skillName, bool _sealed ) {
		// Only one cut-in lives at a time; a new setup replaces the old one.
		if( m_playerCutinObject != null ) {
			Destroy( m_playerCutinObject );
			m_playerCutinObject = null;
		}
		// Without a prefab m_playerCutinObject stays null, and playerCutinMain then runs on its
		// timer alone.
		if( playerCutinPrefab == null ) {
			return;
		}
		m_playerCutinObject = (GameObject)Instantiate( playerCutinPrefab );
		if( centerPanel != null ) {
			m_playerCutinObject.transform.parent = centerPanel.transform;
		}
		Util.SetLocalX( m_playerCutinObject.transform, 0 );
		Util.SetLocalY( m_playerCutinObject.transform, 0 );
		// A negative x scale mirrors the whole cut-in when _playerFlag is false.
		m_playerCutinObject.transform.localScale = new Vector3( _playerFlag ? 1f : -1f, 1f, 1f );
		Transform monster = m_playerCutinObject.transform.FindChild( "Monster" );
		if( monster != null && monster.GetComponent<UITexture>() != null ) {
			MonsterManager.SetMonsterTexture( _monsterId, monster.GetComponent<UITexture>(), null, true );
		}
		Transform name = m_playerCutinObject.transform.FindChild( "SkillName" );
		if( name != null && name.GetComponent<UILabel>() != null ) {
			name.GetComponent<UILabel>().text = _skillName;
			// The skill name is tinted with the colour of the unit's attribute, mapped to its egg
			// type first.
			name.GetComponent<UILabel>().color = GameBattle2Constant.instance.getAttributeColor( getMonsterAttributeEggType( (monsterMasterData.MONSTER_ATTRIBUTE)_attribute ), 255f );
		}
		// Built hidden; playerCutinMain's INIT step shows it and restarts the animation.
		m_playerCutinObject.SetActive( false );
	}

	/// <summary>
	/// Plays the cut-in set up by setPlayerCutinInfo; true once it is over.
	/// </summary>
	private bool playerCutinMain() {
		bool endFlag = false;
		switch( m_seqPlayerCutin ) {
		case _SEQ_PLAYER_CUTIN.INIT:
			// The cut-in stays up at least 1.2 seconds, even when its animation is shorter.
			m_playerCutinWait = 1.2f;
			if( m_playerCutinObject != null ) {
				m_playerCutinObject.SetActive( true );
				Animation anime = m_playerCutinObject.GetComponent<Animation>();
				if( anime != null ) {
					// Stop before Play so that the animation restarts from the beginning.
					anime.Stop();
					anime.Play();
				}
			}
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_SKILL, false, false, 3 );
			m_seqPlayerCutin = _SEQ_PLAYER_CUTIN.MAIN;
			break;
		case _SEQ_PLAYER_CUTIN.MAIN:
			m_playerCutinWait -= Time.deltaTime;
			bool playing = false;
			if( m_playerCutinObject != null && m_playerCutinObject.GetComponent<Animation>() != null ) {
				playing = m_playerCutinObject.GetComponent<Animation>().isPlaying;
			}
			// Both the minimum time and the animation must be over; with no Animation component
			// only the timer counts.
			if( m_playerCutinWait <= 0.0f && !playing ) {
				m_seqPlayerCutin = _SEQ_PLAYER_CUTIN.END;
			}
			break;
		// Destroys the cut-in and reports done; the sequence stays at END, so later calls keep
		// returning true until something sets it back to INIT.
		case _SEQ_PLAYER_CUTIN.END:
			if( m_playerCutinObject != null ) {
				Destroy( m_playerCutinObject );
				m_playerCutinObject = null;
			}
			endFlag = true;
			break;
		}
		return endFlag;
	}

	/// <summary>
	/// After _time seconds one unit of the corpse dance attacks _num + 1 times: each hit deals
	/// the skill's percent of its attack to one target (all enemies for target type 5).
	/// </summary>
	private IEnumerator skillCorpseAttack( float _time, int _unit, int _point, int _targetType, int _num, bool _slash ) {
		// Coroutine: the hits start only after the given delay.
		yield return new WaitForSeconds( _time );
		// _num counts extra hits: _num 0 gives one hit, _num 2 gives three.
		int hits = 1 + _num;
		for( int i = 0; i < hits; i++ ) {
			// Power is worked out again on each hit, from the unit's attack power at that moment.
			int power = getSkillParam( BattlePlayer.unitData[ _unit ].getAttackPower(), _point );
			List<int> targets = new List<int>();
			// Target type 5 hits every index: the opposing player's units in PvP, else every entry
			// of enemyList.
			if( _targetType == 5 ) {
				int count = checkTargetEnemyPlayer() ? BattleEnemyPlayer.unitData.Length : enemyList.Count;
				for( int e = 0; e < count; e++ ) {
					targets.Add( e );
				}
			} else {
				int target = getRandomTargetEnemy();
				// With no random target found the hit has no targets but is still counted down
				// below.
				if( target != -1 ) {
					targets.Add( target );
				}
			}
			// Starts the visual trail at once; the damage is applied only after
			// TIME_EFFECT_PARTICLE_REACH, when the trail arrives.
			StartCoroutine( setUnitAttackParticle( 0.0f, _unit, BattlePlayer.unitData[ _unit ].attribute, monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE, targets, _slash ? gb2PlayerUnit._ATTACK_ANIME_TYPE._ATTACK_ANIME_TYPE_SLASH : gb2PlayerUnit._ATTACK_ANIME_TYPE._ATTACK_ANIME_TYPE_CARD, true, GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ATTACK ) );
			yield return new WaitForSeconds( TIME_EFFECT_PARTICLE_REACH );
			for( int t = 0; t < targets.Count; t++ ) {
				int damage = getUnitSkillDamage( _unit, targets[ t ], power, 0, 0, false );
				// An invalid hit still goes through setEnemyDamage with 0, so it is handled the
				// same way as a real hit, only without damage.
				if( checkDamageInvalid( _unit, targets[ t ], 0 ) ) {
					damage = 0;
				}
				setEnemyDamage( _unit, targets[ t ], damage, 0, false, i, false, false, false, _DMG_VIEW_TYPE._CONTINUOUS );
			}
			// One count per hit, so unitSkillMain's SEQ_SKILL_ATTACK_END waits for the last hit of
			// this dance.
			BattlePlayer.unitData[ _unit ].attackCheckCount--;
			yield return new WaitForSeconds( attackInterval );
		}
		// Cleared only after the final hit and its interval.
		BattlePlayer.unitData[ _unit ].skillData.actionSkillCorpseDance = false;
	}
	#endregion

	#region スキルの対象
	/// <summary>
	/// The pieces a refresh skill may clear: those with a condition (target type 0 or 5: any;
	/// otherwise that condition).
	/// </summary>
	private void setSkillPieceTargetList( int _targetType ) {
		// Shares skillPieceTargetList with setSkillCoreTargetList, so each call replaces the
		// other's results.
		skillPieceTargetList.Clear();
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				int index = pzlMas[ x ][ y ].pzl;
				// Skips empty squares (-1) and broken spaces.
				if( index == -1 || checkBrokenSpace( index ) ) {
					continue;
				}
				gb2Puzzle._PIECE_CONDITION condition = pzl[ index ].conditionType;
				if( condition == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_NORMAL ) {
					continue;
				}
				// Types 0 and 5 take any condition; any other type must equal the condition's enum
				// value, e.g. a type equal to the poison value keeps only poisoned pieces.
				if( _targetType != 0 && _targetType != 5 && (int)condition != _targetType ) {
					continue;
				}
				skillPieceTargetList.Add( index );
			}
		}
	}

	/// <summary>
	/// The cores a core skill may break: 5 every core, 11 attack, 12 barrier, 13 heal, 14
	/// silence, 15 colour seal, 16 colour change, 17 rock cores; any other type the enemy cores.
	/// </summary>
	private void setSkillCoreTargetList( int _targetType ) {
		skillPieceTargetList.Clear();
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				int index = pzlMas[ x ][ y ].pzl;
				// Unlike the piece list, broken spaces are not skipped here; only empty squares
				// are.
				if( index == -1 ) {
					continue;
				}
				if( checkCoreTargetType( pzl[ index ].type, _targetType ) ) {
					skillPieceTargetList.Add( index );
				}
			}
		}
	}

	/// <summary>
	/// The groups for 11 to 17 match the tally in addScoreBreakCoreCountPieceType, e.g. 11 takes
	/// _PZL_TYPE_DROP_MAX as well as the player's attack core.
	/// </summary>
	private bool checkCoreTargetType( gb2Puzzle._PZL_TYPE _type, int _targetType ) {
		switch( _targetType ) {
		case 5:
			return checkEnemyCore( _type, true );
		case 11:
			return _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX || _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_ATTACK;
		case 12:
			return _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER || _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_BARRIER;
		case 13:
			return _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL || _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_HEAL;
		case 14:
			return _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE;
		case 15:
			return _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED || _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_COLOR_SEALED;
		case 16:
			return _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE;
		case 17:
			return _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_ROCK;
		}
		// Type 5 and every unlisted type both go to checkEnemyCore and differ only in the flag
		// passed to it.
		return checkEnemyCore( _type, false );
	}

	/// <summary>
	/// The rock cores a stone break may clear.
	/// </summary>
	private void setSkillStoneTargetList() {
		// Equivalent to the core list for rock cores, type 17.
		setSkillCoreTargetList( 17 );
	}
	#endregion

	#region 敵の行動
	/// <summary>
	/// The acting enemy's (actEnemy's) action: its skill when it has one to use, else its attack
	/// on the units it targets; true once the action is over.
	/// </summary>
	private bool enemyAttackMain() {
		bool endFlag = false;
		// An index outside enemyList forces END, so this call returns true at once and none of the
		// cases below reads enemyList.
		if( actEnemy < 0 || actEnemy >= enemyList.Count ) {
			mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_END;
		}
		switch( mSeqEnemyAct ) {
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_INIT:
			m_enemyActWait = 0.0f;
			m_enemyActTargetList.Clear();
			// Runs before the skill check, so a cancel it applies is already in place when
			// enemySkillEffect decides.
			checkEnemySkillCancel();
			mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_CHECK;
			break;
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_CHECK:
			// True from enemySkillEffect means a skill this time; otherwise the normal attack on
			// the units.
			if( enemySkillEffect() ) {
				mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_SKILL_START_INIT;
			} else {
				mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_ATTACK_INIT;
			}
			break;
		// The skill-name steps share the start step, so whichever of them is entered, the angry
		// effect and sound play and a 0.5 second pause follows.
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_SKILL_NAME_INIT:
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_SKILL_NAME:
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_SKILL_START_INIT:
			loadEffectDataParticle( enemyAngryEffectPrefab, enemyList[ actEnemy ].getWorldPos().x, enemyList[ actEnemy ].getWorldPos().y, 1.0f, false );
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_SKILL, false, false, 3 );
			m_enemyActWait = 0.5f;
			mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_SKILL_START;
			break;
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_SKILL_START:
			m_enemyActWait -= Time.deltaTime;
			if( m_enemyActWait <= 0.0f ) {
				mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_ACTION;
			}
			break;
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_ACTION:
			// enemySkillAction both runs the skill and chooses the step to go on with.
			mSeqEnemyAct = enemySkillAction();
			break;
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_PIECE_CHANGE_INIT:
			// Launches the trails to the pieces; the next step waits at least one second and until
			// every piece is live again.
			setEnemyPieceSkillTargets();
			m_enemyActWait = 1.0f;
			mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_PIECE_CHANGE;
			break;
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_PIECE_CHANGE:
			m_enemyActWait -= Time.deltaTime;
			if( m_enemyActWait <= 0.0f && allCheckPzlState( gb2Puzzle._PZL_STATE._PZL_STATE_LIVE ) ) {
				mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_PIECE_CHANGE_END;
			}
			break;
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_PIECE_CHANGE_END:
			// The board has changed, so the enemy cores are updated before the short 0.3 second
			// close.
			updateEnemyCore();
			m_enemyActWait = 0.3f;
			mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_END_WAIT;
			break;
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_ATTACK_INIT:
			enemyAttackUnits();
			// The hits land after TIME_EFFECT_PARTICLE_REACH (see enemyAttackUnits); the extra 0.5
			// seconds leaves them time to show before the action ends.
			m_enemyActWait = TIME_EFFECT_PARTICLE_REACH + 0.5f;
			mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_ATTACK;
			break;
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_ATTACK:
			m_enemyActWait -= Time.deltaTime;
			if( m_enemyActWait <= 0.0f ) {
				mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_END_WAIT;
			}
			break;
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_END_WAIT:
			// After the attack step the wait is already at or below zero, so this passes at once;
			// after a skill it waits the 0.5 seconds set by enemySkillAction.
			m_enemyActWait -= Time.deltaTime;
			if( m_enemyActWait <= 0.0f ) {
				mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_END_CHECK;
			}
			break;
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_END_CHECK:
			// Checks for deaths on the party's side after the enemy has acted.
			setAbilityUnitDead( ref turnBattlePlayer, actEnemy, -1 );
			mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_END;
			break;
		case _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_END:
			endFlag = true;
			break;
		// Any step not listed goes to END_WAIT with no wait, so the action still ends cleanly.
		default:
			m_enemyActWait = 0.0f;
			mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_END_WAIT;
			break;
		}
		return endFlag;
	}

	/// <summary>
	/// Runs the acting enemy's skill and gives the step to go on with.
	/// </summary>
	private _SUB_SEQ_ENEMY_ACT enemySkillAction() {
		gb2Enemy enemy = enemyList[ actEnemy ];
		int type = enemy.getActionType();
		// Set before the branch, so every skill that returns END_WAIT waits 0.5 seconds there.
		m_enemyActWait = 0.5f;
		if( type == (int)ENEMY_SELECT_SKILL_TYPE.REVIVAL ) {
			// Revival happens only when an enemy to revive is found; if none is found the skill
			// does nothing but still waits.
			int index = getEnemyReviveIndex( enemy.getActionOptionValue1() );
			if( index != -1 ) {
				enemyRevive( index, enemy.getActionHp() );
			}
		} else if( type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_ADD || type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_CALL_2 ) {
			int index = getEnemyListsIndex( enemy.getActionOptionValue1() );
			int position = getEnemyCallPositionId();
			// A call needs both a known enemy entry and a free position; if either is -1 nothing
			// is called.
			if( index != -1 && position != -1 ) {
				enemyCall( index, position );
			}
		} else if( type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_TRANSFORM ) {
			int index = getEnemyListsIndex( enemy.getActionOptionValue1() );
			if( index != -1 ) {
				enemyTransform( index, enemy.positionId, enemy.getActionHp() );
			}
		} else if( type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_ATTACK_UP ) {
			enemy.setAttackUpNum( enemy.getActionPoint(), enemy.getActionTurn() );
			loadEffectDataParticle( skillAttackUpPrefab, enemy.getWorldPos().x, enemy.getWorldPos().y, 2.0f, false );
		} else if( type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_DEFENSE_UP ) {
			enemy.setCountDefenseUp( enemy.getActionPoint(), enemy.getActionTurn() );
			loadEffectDataParticle( enemyCoreDefenseEffectPrefab, enemy.getWorldPos().x, enemy.getWorldPos().y, 2.0f, false );
		} else if( type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_HP_RECOVER ) {
			int point = getSkillParam( enemy.maxHp, enemy.getActionPoint() );
			enemy.hpRecover( point );
			setEffectDataParticle( cureEffectData, enemy.getWorldPos().x, enemy.getWorldPos().y, 2.0f );
			setSingleRecoverLabel( enemy.getLocalPos().x, enemy.getLocalPos().y, point );
		} else if( type == (int)ENEMY_SELECT_SKILL_TYPE.FLOOR_GIMMICK_CHANGE ) {
			enemySkillChangeFloorBoard( actEnemy );
		} else if( type == (int)ENEMY_SELECT_SKILL_TYPE.PIECE_BG_CHANGE ) {
			enemySkillChangeFloorBoardPieceBg( actEnemy );
		} else if( type == (int)ENEMY_SELECT_SKILL_TYPE.BEHAVIOR_FIX_TRANSITION ) {
			return _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_ATTACK_INIT;
		} else if( type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_IMMUNITY || type == (int)ENEMY_SELECT_SKILL_TYPE.ORGE_POWER_RESET ||
		           type == (int)ENEMY_SELECT_SKILL_TYPE.ENEMY_POSITION_CHANGE || type == (int)ENEMY_SELECT_SKILL_TYPE.RECOVER_SKILL_UNAVAIL ||
		           type == (int)ENEMY_SELECT_SKILL_TYPE.CHANGE_FORCE_TARGET_FLAG_UNIT ) {
			// 敵自身の状態変化(演出なし)
		} else {
			// ピースへの攻撃(色変化・状態異常・コア生成 ...)
			return _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_PIECE_CHANGE_INIT;
		}
		return _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_END_WAIT;
	}

	/// <summary>
	/// The acting enemy's piece skill: up to its action count of target pieces, each hit by a
	/// trail from the enemy that applies the skill when it lands.
	/// </summary>
	private void setEnemyPieceSkillTargets() {
		gb2Enemy enemy = enemyList[ actEnemy ];
		int attribute = enemy.getActionAttribute();
		List<int> candidates = new List<int>();
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				// Collects every square the enemy may target for its skill attribute.
				if( checkEnemyTargetPiece( x, y, false, attribute, false ) ) {
					candidates.Add( pzlMas[ x ][ y ].pzl );
				}
			}
		}
		int num = enemy.getActionNum();
		// A count of 0 or less still hits one piece.
		if( num <= 0 ) {
			num = 1;
		}
		// Picks without repeats: each pick is removed, so 3 hits on 5 candidates strike 3
		// different pieces, and 10 hits on 4 candidates strike only those 4.
		for( int i = 0; i < num && candidates.Count > 0; i++ ) {
			int pick = random( 0, candidates.Count );
			int piece = candidates[ pick ];
			candidates.RemoveAt( pick );
			enemyPieceAttack( enemy.getLocalPos().x, enemy.getLocalPos().y, pzl[ piece ].getLocalPos().x, pzl[ piece ].getLocalPos().y, piece );
		}
	}

	/// <summary>
	/// The acting enemy attacks the units it targets with its turn attack, by the attribute
	/// match-up, through their defences.
	/// </summary>
	private void enemyAttackUnits() {
		gb2Enemy enemy = enemyList[ actEnemy ];
		// The party's counter answers the enemy that hit it.
		counterTargetEnemy = actEnemy;
		m_enemyActTargetList = setEnemyTargetUnitList( actEnemy );
		int attack = enemy.getTurnAttack();
		for( int i = 0; i < m_enemyActTargetList.Count; i++ ) {
			int unit = m_enemyActTargetList[ i ];
			// Truncated to an int after the attribute factor; e.g. an attack of 1000 with a factor
			// of 1.5 gives 1500 for that unit.
			int damage = (int)( attack * getAttributeCoefficient( enemy.attribute, BattlePlayer.unitData[ unit ].attribute ) );
			// The trail starts now; only the first target's trail gets true for this flag.
			StartCoroutine( setEnemyAttackParticle( 0.0f, actEnemy, unit, damage, false, i == 0, false, false ) );
			// The hit is delayed by TIME_EFFECT_PARTICLE_REACH so it lands when the trail arrives;
			// enemyAttackMain waits that long plus 0.5 seconds.
			StartCoroutine( setUnitDamageFromEnemy( TIME_EFFECT_PARTICLE_REACH, unit, damage ) );
		}
		// Moves the enemy's attack-turn state on once per attack, however many units it hit.
		enemy.updateAttackTurn();
	}

	/// <summary>
	/// After _time seconds an enemy's hit lands on a unit: its defence skills and the field's
	/// protection cut it, then HP, the hit effect and the label.
	/// </summary>
	private IEnumerator setUnitDamageFromEnemy( float _time, int _unit, int _damage ) {
		yield return new WaitForSeconds( _time );
		gb2PlayerUnit unit = BattlePlayer.unitData[ _unit ];
		// A unit that died before the hit lands takes nothing, and no effect or label is shown.
		if( unit.checkDead() ) {
			yield break;
		}
		int damage = _damage;
		// The one-shot defence is cleared once it has cut a hit; the turn defence below is kept.
		int value = unit.skillData.getActionSkillDefenseUp( false );
		if( value > 0 ) {
			// Each cut is taken from what the previous cuts left, so the cuts compound rather than
			// add.
			damage -= getSkillParam( damage, value );
			unit.skillData.clearActionSkillDefenseUp( false );
		}
		value = unit.skillData.getActionSkillTurnDefenseUp();
		if( value > 0 ) {
			damage -= getSkillParam( damage, value );
		}
		value = getActionSkillDancePointPartyAll( ref turnBattlePlayer, gb2PlayerUnitSkillData._DANCE_TYPE.DAMAGE_CUT, false );
		if( value > 0 ) {
			damage -= getSkillParam( damage, value );
		}
		// The world protection applies only to a hit at least as large as the unit's max HP, after
		// the other cuts.
		if( abilityWorldOfProtect > 0 && unit.unitMaxHp <= damage ) {
			damage -= getSkillParam( damage, abilityWorldOfProtect );
		}
		if( damage < 0 ) {
			damage = 0;
		}
		// The barrier is reduced by the final damage before HP is lost.
		unit.skillData.subTractionActionSkillFixingBarrier( damage );
		unit.turnDamageHit = true;
		// The score counts the damage after every cut, both for the floor and for the battle
		// total.
		addScoreEventDataDamagePoint( damage );
		addScoreUnitTotalDamage( damage );
		// The patience ability decides whether the unit can endure a hit that would kill it.
		gb2PlayerUnit._UNIT_DAMAGE_STATE state = unit.hpDamage( damage, getAbilityPatience( ref turnBattlePlayer, _unit ) );
		if( state == gb2PlayerUnit._UNIT_DAMAGE_STATE._UNIT_DAMAGE_STATE_DEAD ) {
			updateUnitDead();
		} else if( state == gb2PlayerUnit._UNIT_DAMAGE_STATE._UNIT_DAMAGE_STATE_ENDURE ) {
			loadEffectDataParticle( reviveEffectPrefab, unit.getWorldPos().x, unit.getWorldPos().y, 2f, false );
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_REVIVE, false, false, 3 );
		}
		setEffectDataParticle( damageEffectData, unit.getWorldPos().x + notSeedRandom( -0.075f, 0.075f ), unit.getWorldPos().y + notSeedRandom( -0.075f, 0.075f ), 1f );
		unit.attackLabel.setDamageLabel( damage, unit.getWorldPos().x, unit.getWorldPos().y );
		checkAbilityDamageRecover( ref turnBattlePlayer, _unit );
	}

	/// <summary>
	/// The final actions of the enemies that fall this turn and have one, one after another;
	/// true once none is left.
	/// </summary>
	private bool enemyFinalAttackMain() {
		bool endFlag = false;
		switch( mSeqEnemyFinalAction ) {
		case _SUB_SEQ_ENEMY_FINAL_ACTION._SUB_SEQ_ENEMY_FINAL_ACTION_INIT:
			m_enemyFinalActionDoneList.Clear();
			mSeqEnemyFinalAction = _SUB_SEQ_ENEMY_FINAL_ACTION._SUB_SEQ_ENEMY_FINAL_ACTION_CHECK;
			break;
		case _SUB_SEQ_ENEMY_FINAL_ACTION._SUB_SEQ_ENEMY_FINAL_ACTION_CHECK:
			int next = -1;
			for( int i = 0; i < enemyList.Count; i++ ) {
				if( m_enemyFinalActionDoneList.Contains( i ) ) {
					continue;
				}
				// Takes the first enemy in list order that has a final action and whose total
				// damage has reached its HP.
				if( enemyList[ i ].aiFinalAction && enemyList[ i ].totalDamage >= enemyList[ i ].hp ) {
					next = i;
					break;
				}
			}
			// Stops when no such enemy is left, or as soon as the party is dead.
			if( next == -1 || checkPlayerUnitDead( ref turnBattlePlayer ) ) {
				mSeqEnemyFinalAction = _SUB_SEQ_ENEMY_FINAL_ACTION._SUB_SEQ_ENEMY_FINAL_ACTION_END;
			} else {
				// Marked done before it acts, so each enemy takes its final action at most once
				// per run of this machine.
				m_enemyFinalActionDoneList.Add( next );
				// Reuses the normal enemy action: actEnemy is overwritten and the action sequence
				// reset so enemyAttackMain starts from INIT.
				actEnemy = next;
				mSeqEnemyAct = _SUB_SEQ_ENEMY_ACT._SUB_SEQ_ENEMY_ACT_INIT;
				mSeqEnemyFinalAction = _SUB_SEQ_ENEMY_FINAL_ACTION._SUB_SEQ_ENEMY_FINAL_ACTION_MAIN;
			}
			break;
		case _SUB_SEQ_ENEMY_FINAL_ACTION._SUB_SEQ_ENEMY_FINAL_ACTION_MAIN:
			if( enemyAttackMain() ) {
				// After each final action it looks again, so several fallen enemies act one after
				// another.
				mSeqEnemyFinalAction = _SUB_SEQ_ENEMY_FINAL_ACTION._SUB_SEQ_ENEMY_FINAL_ACTION_CHECK;
			}
			break;
		case _SUB_SEQ_ENEMY_FINAL_ACTION._SUB_SEQ_ENEMY_FINAL_ACTION_END:
			endFlag = true;
			break;
		}
		return endFlag;
	}
	#endregion

	#region 持続ダメージ
	/// <summary>
	/// The lasting damage at the end of the turn: the units' turn-end magic, the meteors the units
	/// set fall, then the poison on the enemies (each with the enemies' final actions before it lands); true once
	/// done.
	/// </summary>
	private bool skillContinueDamageMain() {
		bool endFlag = false;
		switch( mSeqSkillContinueDamage ) {
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_INIT:
			// Resets the turn-end magic sequence so skillTurnEndMagicMain starts from its
			// beginning.
			m_seqSkillTurnEndMagic = _SEQ_SKILL_TURN_END_MAGIC.INIT;
			mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_TURNEND_MAGIC;
			break;
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_TURNEND_MAGIC:
			// ターンエンドスキル(魔法石)
			if( skillTurnEndMagicMain() ) {
				mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_INIT;
			}
			break;
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_INIT:
			mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_EFFECT_LOAD_INIT;
			break;
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_EFFECT_LOAD_INIT:
			// Meteor effects are loaded here only in PvP, for both sides' units.
			if( checkTargetEnemyPlayer() ) {
				for( int i = 0; i < turnBattlePlayer.unitData.Length; i++ ) {
					loadActionSkillMeteorEffectPvpPlayer( i );
				}
				for( int i = 0; i < turnBattleEnemyPlayer.unitData.Length; i++ ) {
					loadActionSkillMeteorEffectPvpEnemy( i );
				}
			}
			mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_EFFECT_LOAD;
			break;
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_EFFECT_LOAD:
			// Waits until no meteor effect is still loading.
			if( actionSkillMeteorLoadNum <= 0 ) {
				mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_EFFECT_INIT;
			}
			break;
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_EFFECT_INIT:
			if( checkTargetEnemyPlayer() ) {
				setActionSkillMeteorEffectPvpPlayer( ref turnBattlePlayer );
				setActionSkillMeteorEffectPvpPlayer( ref turnBattleEnemyPlayer );
			} else {
				setActionSkillMeteorEffect();
				setActionSkillMeteorEffectEnemy();
			}
			mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_EFFECT;
			break;
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_EFFECT:
			// In PvP both sides' meteors must have finished; otherwise the single check decides.
			bool finished = checkTargetEnemyPlayer()
				? ( checkActionSkillMeteorEffectFinishPvpPlayer( ref turnBattlePlayer ) && checkActionSkillMeteorEffectFinishPvpPlayer( ref turnBattleEnemyPlayer ) )
				: checkActionSkillMeteorEffectFinish();
			if( finished ) {
				mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_HIT_INIT;
			}
			break;
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_HIT_INIT:
			if( checkTargetEnemyPlayer() ) {
				releaseActionSkillMeteorEffectPvpPlayer( ref turnBattlePlayer );
				releaseActionSkillMeteorEffectPvpPlayer( ref turnBattleEnemyPlayer );
				mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_HIT;
			} else {
				// Outside PvP the enemies' final actions run before the meteor damage lands; in
				// PvP that step is skipped.
				releaseActionSkillMeteorEffect();
				mSeqEnemyFinalAction = _SUB_SEQ_ENEMY_FINAL_ACTION._SUB_SEQ_ENEMY_FINAL_ACTION_INIT;
				mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_ENEMY_FINAL_ACTION;
			}
			break;
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_ENEMY_FINAL_ACTION:
			if( enemyFinalAttackMain() ) {
				mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_HIT;
			}
			break;
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_METEOR_HIT:
			enemyDamageHit();
			// Gives the meteor damage numbers TIME_EFFECT_VALUE_LIFE seconds before poison is
			// checked.
			m_skillContinueDamageWait = TIME_EFFECT_VALUE_LIFE;
			mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_POISON_INIT;
			break;
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_POISON_INIT:
			m_skillContinueDamageWait -= Time.deltaTime;
			if( m_skillContinueDamageWait > 0.0f ) {
				break;
			}
			bool poison = checkTargetEnemyPlayer()
				? ( checkPoisonStatePvpPlayer( ref turnBattlePlayer ) || checkPoisonStatePvpPlayer( ref turnBattleEnemyPlayer ) )
				: checkPoisonState();
			// With no poison anywhere the sequence ends without a poison hit.
			mSeqSkillContinueDamage = poison ? _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_POISON : _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_END;
			break;
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_POISON:
			// The poison damage is set first and applied by enemyDamageHit only after the final
			// actions (outside PvP).
			setPoisonStateDamageHit();
			if( checkTargetEnemyPlayer() ) {
				mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_POISON_HIT;
			} else {
				mSeqEnemyFinalAction = _SUB_SEQ_ENEMY_FINAL_ACTION._SUB_SEQ_ENEMY_FINAL_ACTION_INIT;
				mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_POISON_ENEMY_FINAL_ACTION;
			}
			break;
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_POISON_ENEMY_FINAL_ACTION:
			if( enemyFinalAttackMain() ) {
				mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_POISON_HIT;
			}
			break;
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_POISON_HIT:
			enemyDamageHit();
			mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_END;
			break;
		case _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_END:
			endFlag = true;
			break;
		}
		return endFlag;
	}
	#endregion
}

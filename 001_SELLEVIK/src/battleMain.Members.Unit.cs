using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// battleMain's work on units and enemies that its other parts call: dealing the damage a hit
/// computed, healing, delaying enemies, choosing targets, the attribute match-up and the party
/// counts the abilities read.
/// </summary>
public partial class battleMain : MonoBehaviour {
	/// <summary>
	/// The unit whose attack is being scored, its skill and the damage it has dealt so far
	/// (updateScoreUnitAttack keeps each unit's best).
	/// </summary>
	private int m_scoreAttackUnit = -1;
	private int m_scoreAttackSkillId;
	private int m_scoreAttackDamage;

	#region ダメージ
	/// <summary>
	/// Deals a hit that getUnitAttackDamage / getUnitSkillDamage computed to an enemy (the enemy
	/// player's unit in versus play): HP, the hit effect, the damage label and the score. Returns
	/// the damage dealt.
	/// </summary>
	private int setEnemyDamage( int _unit, int _enemy, int _damage, int _seCount, bool _pointReplace, int _hitIndex, bool _counter, bool _fixedDamage, bool _penetrate, _DMG_VIEW_TYPE _viewType, bool _weapon = false ) {
		if( _damage < 0 ) {
			_damage = 0;
		}
		GameBattle2Constant._ATK_EVALUATION evaluation = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NONE;
		if( !_fixedDamage && !_weapon && _unit >= 0 && _unit < BattlePlayer.unitData.Length ) {
			evaluation = BattlePlayer.unitData[ _unit ].attackAttributeEvalution;
		}

		if( checkTargetEnemyPlayer() ) {
			if( _enemy < 0 || _enemy >= BattleEnemyPlayer.unitData.Length || BattleEnemyPlayer.unitData[ _enemy ].checkDead() ) {
				return 0;
			}
			gb2PlayerUnit target = BattleEnemyPlayer.unitData[ _enemy ];
			target.skillData.subTractionActionSkillFixingBarrier( _damage );
			gb2PlayerUnit._UNIT_DAMAGE_STATE state = target.hpDamage( _damage, getAbilityPatience( ref turnBattleEnemyPlayer, _enemy ) );
			if( state == gb2PlayerUnit._UNIT_DAMAGE_STATE._UNIT_DAMAGE_STATE_DEAD ) {
				updateUnitDead();
			}
			setEffectDataParticle( damageEffectData, target.getWorldPos().x + notSeedRandom( -0.075f, 0.075f ), target.getWorldPos().y + notSeedRandom( -0.075f, 0.075f ), 1f );
			checkAbilityDamageRecover( ref turnBattleEnemyPlayer, _enemy );
			if( target.playerFlag ) {
				target.attackLabel.setDamageLabel( _damage, target.getWorldPos().x, target.getWorldPos().y );
			} else {
				setSingleDamageLabel( target.getLocalPos().x, target.getLocalPos().y - 110.0f, _damage, evaluation, _viewType );
			}
		} else {
			if( _enemy < 0 || _enemy >= enemyList.Count ) {
				return 0;
			}
			gb2Enemy target = enemyList[ _enemy ];
			target.totalDamage += _damage;
			target.setCounterDamage( _damage, _unit );
			target.setHpGaugeDamage( _damage, false, false, 0 );
			setEffectDataParticle( damageEffectData, target.getWorldPos().x + notSeedRandom( -0.075f, 0.075f ), target.getWorldPos().y + notSeedRandom( -0.075f, 0.075f ), 1f );
			changeBossLastBgm( _enemy );
			setSingleDamageLabel( target.getLocalPos().x, target.getLocalPos().y - 110.0f, _damage, evaluation, _viewType );
			if( target.totalDamage > target.hp ) {
				setScoreEventDataOverKillPoint( target.totalDamage - target.hp, target.hp );
			}
		}

		addScoreEventDataDamagePoint( _damage );
		if( _unit == m_scoreAttackUnit ) {
			m_scoreAttackDamage += _damage;
		}
		return _damage;
	}

	/// <summary>
	/// The multiplier an attack of the first attribute deals to a target of the second: good,
	/// normal or bad by the attribute match-up.
	/// </summary>
	private float getAttributeCoefficient( monsterMasterData.MONSTER_ATTRIBUTE _attack, monsterMasterData.MONSTER_ATTRIBUTE _target ) {
		GameBattle2Constant._ATK_EVALUATION evaluation = GameBattle2Constant.instance.getAttackEvalution( _attack, _target );
		if( evaluation == GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_GOOD ) {
			return attackCoefficientGood;
		}
		if( evaluation == GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL || evaluation == GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NONE ) {
			return attackCoefficientNormal;
		}
		return attackCoefficientBad;
	}

	/// <summary>
	/// Whether the enemy's attribute is strong against the unit's (the unit takes the good hit).
	/// </summary>
	private bool checkAttributeWeak( monsterMasterData.MONSTER_ATTRIBUTE _enemy, monsterMasterData.MONSTER_ATTRIBUTE _unit ) {
		return GameBattle2Constant.instance.getAttackEvalution( _enemy, _unit ) == GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_GOOD;
	}

	/// <summary>
	/// Whether the unit's attribute is strong against the enemy's.
	/// </summary>
	private bool checkAttributeStrong( monsterMasterData.MONSTER_ATTRIBUTE _enemy, monsterMasterData.MONSTER_ATTRIBUTE _unit ) {
		return GameBattle2Constant.instance.getAttackEvalution( _unit, _enemy ) == GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_GOOD;
	}

	/// <summary>
	/// Sets the attributes the unit's skill attack deals its damage with.
	/// </summary>
	private void setSkillUnitAttackAttribute( int _unit, int _attribute, int _subAttribute ) {
		BattlePlayer.unitData[ _unit ].attackDamageAttribute = (monsterMasterData.MONSTER_ATTRIBUTE)_attribute;
		BattlePlayer.unitData[ _unit ].attackDamageSubAttribute = (monsterMasterData.MONSTER_ATTRIBUTE)_subAttribute;
	}

	/// <summary>
	/// Sets every unit back to no attack attribute and a neutral evaluation.
	/// </summary>
	private void clearUnitAttackAttribute() {
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			BattlePlayer.unitData[ i ].attackDamageAttribute = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
			BattlePlayer.unitData[ i ].attackDamageSubAttribute = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
			BattlePlayer.unitData[ i ].attackAttributeEvalution = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL;
			BattlePlayer.unitData[ i ].attackSubAttributeEvalution = GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NORMAL;
		}
	}

	/// <summary>
	/// Whether every hit a unit scheduled has landed.
	/// </summary>
	private bool checkContinueDamageHitEnd() {
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			if( BattlePlayer.unitData[ i ].attackCheckCount > 0 ) {
				return false;
			}
		}
		return true;
	}
	#endregion

	#region 回復
	/// <summary>
	/// Heals a unit by a skill: at most to its max HP unless _limitOver, with the small or large
	/// heal effect.
	/// </summary>
	private void unitActionSkillRecover( ref battlePlayerData _battlePlayer, int _unit, int _point, bool _effectLarge, bool _limitOver ) {
		if( _unit < 0 || _unit >= _battlePlayer.unitData.Length ) {
			return;
		}
		gb2PlayerUnit unit = _battlePlayer.unitData[ _unit ];
		if( unit.checkDead() || _point <= 0 ) {
			return;
		}
		int point = _point - getSkillParam( _point, getAbilityArenaEnemyRecoverReduce( ref _battlePlayer ) );
		if( point <= 0 ) {
			return;
		}
		unit.unitHp += point;
		if( !_limitOver && unit.unitHp > unit.unitMaxHp ) {
			unit.unitHp = unit.unitMaxHp;
		}
		unit.updateHpGaugeScale();
		setEffectDataParticle( _effectLarge ? cureLargeEffectData : cureEffectData, unit.getWorldPos().x, unit.getWorldPos().y, 1.0f );
	}

	/// <summary>
	/// Heals a unit by an ability's percent of its max HP.
	/// </summary>
	private void unitActionSkillRatioRecover( ref battlePlayerData _battlePlayer, int _unit, int _ratio, bool _effectLarge ) {
		if( _unit < 0 || _unit >= _battlePlayer.unitData.Length ) {
			return;
		}
		int point = getSkillParam( _battlePlayer.unitData[ _unit ].unitMaxHp, _ratio );
		unitActionSkillRecover( ref _battlePlayer, _unit, point, _effectLarge, false );
	}

	/// <summary>
	/// Heals a unit by a fixed amount (drain, divided heals).
	/// </summary>
	private void unitRecover( ref battlePlayerData _battlePlayer, int _unit, int _point, bool _effectLarge, bool _limitOver ) {
		unitActionSkillRecover( ref _battlePlayer, _unit, _point, _effectLarge, _limitOver );
	}

	/// <summary>
	/// The percent the opposing party's abilities cut this party's heals by (versus play only).
	/// </summary>
	private int getAbilityArenaEnemyRecoverReduce( ref battlePlayerData _battlePlayer ) {
		if( !checkTargetEnemyPlayer() ) {
			return 0;
		}
		battlePlayerData other = ( _battlePlayer == battlePlayer ) ? battleEnemyPlayer : battlePlayer;
		if( other == null ) {
			return 0;
		}
		int reduce = 0;
		for( int i = 0; i < other.unitData.Length; i++ ) {
			if( other.unitData[ i ].checkDead() ) {
				continue;
			}
			if( other.unitData[ i ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_RECOVER_STRENGTH ) ) {
				int value = other.unitData[ i ].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_RECOVER_STRENGTH );
				if( value > reduce ) {
					reduce = value;
				}
			}
		}
		return reduce;
	}
	#endregion

	#region 敵の遅延
	/// <summary>
	/// Pushes an enemy's attack back by _turn turns, unless a delay guard holds; each delay makes
	/// the next less likely (getActionSkillEnemyDelayRate).
	/// </summary>
	private void unitActionSKillEnemyDelay( int _enemy, int _turn, bool _skill, bool _effect ) {
		if( _enemy < 0 || _enemy >= enemyList.Count || _turn <= 0 ) {
			return;
		}
		if( enemyList[ _enemy ].delayGuardTurn > 0 ) {
			return;
		}
		enemyList[ _enemy ].attackTurn += _turn;
		if( _skill ) {
			enemyList[ _enemy ].attackTurnDelayCount++;
		}
		enemyList[ _enemy ].updateAttackTurn();
		if( _effect ) {
			setEffectDataParticle( skillTargetEffectData, enemyList[ _enemy ].getWorldPos().x, enemyList[ _enemy ].getWorldPos().y, 1.0f );
		}
	}

	/// <summary>
	/// The chance in percent that a delay skill works on an enemy already delayed _count times:
	/// halved with each earlier delay.
	/// </summary>
	private int getActionSkillEnemyDelayRate( int _rate, int _count ) {
		int rate = _rate;
		for( int i = 0; i < _count; i++ ) {
			rate /= 2;
		}
		return rate;
	}
	#endregion

	#region ターゲット
	/// <summary>
	/// The enemy the player chose as target, or -1 when none is chosen or it is gone.
	/// </summary>
	private int getTargetEnemy() {
		if( checkTargetEnemyPlayer() ) {
			if( lastTargetEnemy >= 0 && lastTargetEnemy < BattleEnemyPlayer.unitData.Length && !BattleEnemyPlayer.unitData[ lastTargetEnemy ].checkDead() ) {
				return lastTargetEnemy;
			}
			return -1;
		}
		if( lastTargetEnemy >= 0 && lastTargetEnemy < enemyList.Count && enemyList[ lastTargetEnemy ].hp > enemyList[ lastTargetEnemy ].totalDamage ) {
			return lastTargetEnemy;
		}
		return -1;
	}

	/// <summary>
	/// A random enemy still alive, or -1.
	/// </summary>
	private int getRandomTargetEnemy() {
		if( checkTargetEnemyPlayer() ) {
			return getRandomEnemyPlayerUnit();
		}
		List<int> live = new List<int>();
		for( int i = 0; i < enemyList.Count; i++ ) {
			if( enemyList[ i ].hp > enemyList[ i ].totalDamage ) {
				live.Add( i );
			}
		}
		if( live.Count <= 0 ) {
			return -1;
		}
		return live[ random( 0, live.Count ) ];
	}

	/// <summary>
	/// A random living unit of the enemy player, or -1.
	/// </summary>
	private int getRandomEnemyPlayerUnit() {
		List<int> live = new List<int>();
		for( int i = 0; i < BattleEnemyPlayer.unitData.Length; i++ ) {
			if( !BattleEnemyPlayer.unitData[ i ].checkDead() ) {
				live.Add( i );
			}
		}
		if( live.Count <= 0 ) {
			return -1;
		}
		return live[ random( 0, live.Count ) ];
	}

	/// <summary>
	/// Living units of the enemy player.
	/// </summary>
	private int getPvpPlayerUnitLiveNum() {
		int num = 0;
		for( int i = 0; i < BattleEnemyPlayer.unitData.Length; i++ ) {
			if( !BattleEnemyPlayer.unitData[ i ].checkDead() ) {
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Whether a unit of this attribute and tribe is a target of an ability or skill limited to
	/// _skillAttribute and _skillTribe (0 is no limit).
	/// </summary>
	private bool checkSkillTarget( int _attribute, int _tribe, int _skillAttribute, int _skillTribe ) {
		if( _skillAttribute != 0 && _skillAttribute != _attribute ) {
			return false;
		}
		if( _skillTribe != 0 && _skillTribe != _tribe ) {
			return false;
		}
		return true;
	}
	#endregion

	#region パーティの状態
	/// <summary>
	/// Dead units of the party.
	/// </summary>
	private int getDeadUnitNum( ref battlePlayerData _battlePlayer ) {
		int num = 0;
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ ) {
			if( _battlePlayer.unitData[ i ].checkDead() ) {
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Living units of the player's party.
	/// </summary>
	private int getLiveUnitNum() {
		return BattlePlayer.unitData.Length - getDeadUnitNum( ref turnBattlePlayer );
	}

	/// <summary>
	/// Whether the whole party is dead.
	/// </summary>
	private bool checkPlayerUnitDead( ref battlePlayerData _battlePlayer ) {
		if( _battlePlayer == null || _battlePlayer.unitData == null ) {
			return true;
		}
		return getDeadUnitNum( ref _battlePlayer ) >= _battlePlayer.unitData.Length;
	}

	/// <summary>
	/// Living units of the party of this tribe (0: every living unit).
	/// </summary>
	private int getPlayerTribeNum( ref battlePlayerData _battlePlayer, int _tribe ) {
		int num = 0;
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ ) {
			if( _battlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			if( _tribe == 0 || (int)_battlePlayer.unitData[ i ].getMonsterTribe() == _tribe ) {
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Whether the party is at full strength: every unit alive at full HP.
	/// </summary>
	private bool checkPartyStrength( ref battlePlayerData _battlePlayer ) {
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ ) {
			if( _battlePlayer.unitData[ i ].checkDead() ) {
				return false;
			}
			if( _battlePlayer.unitData[ i ].unitHp < _battlePlayer.unitData[ i ].unitMaxHp ) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Takes the units that died this turn out of play: their turn flags and effects.
	/// </summary>
	private void updateUnitDead() {
		updateUnitDeadParty( turnBattlePlayer );
		if( checkTargetEnemyPlayer() ) {
			updateUnitDeadParty( turnBattleEnemyPlayer );
		}
	}

	private void updateUnitDeadParty( battlePlayerData _battlePlayer ) {
		if( _battlePlayer == null || _battlePlayer.unitData == null ) {
			return;
		}
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ ) {
			gb2PlayerUnit unit = _battlePlayer.unitData[ i ];
			if( !unit.checkDead() || unit.justDead ) {
				continue;
			}
			unit.justDead = true;
			deadCount++;
			destroyPlayerUnitEffect( ref _battlePlayer, i );
		}
	}

	/// <summary>
	/// A unit with "common destiny" died: the rest of its party falls with it.
	/// </summary>
	private void abilityCommonDestiny( ref battlePlayerData _battlePlayer ) {
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ ) {
			gb2PlayerUnit unit = _battlePlayer.unitData[ i ];
			if( unit.checkDead() ) {
				continue;
			}
			unit.hpDamage( unit.unitHp, false );
			loadEffectDataParticle( deathDamageEffectPrefab, unit.getWorldPos().x, unit.getWorldPos().y, 1f, false );
		}
		updateUnitDead();
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_MIKATA_DEAD, false, false, 3 );
	}

	/// <summary>
	/// Whether tribe changes are blocked: a living unit of the opposing party guards against
	/// state changes and its guard roll holds.
	/// </summary>
	private bool checkAbilityNoChangeTribe() {
		if( !checkTargetEnemyPlayer() ) {
			return false;
		}
		for( int i = 0; i < BattleEnemyPlayer.unitData.Length; i++ ) {
			gb2PlayerUnit unit = BattleEnemyPlayer.unitData[ i ];
			if( unit.checkDead() ) {
				continue;
			}
			if( unit.skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATE_GUARD_ALL ) ) {
				if( random( 0, 100 ) < unit.skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_STATE_GUARD_ALL ) ) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Sacrifices a random other living unit of the party to the unit's skill; false when no
	/// other unit is alive.
	/// </summary>
	private bool partyRandomSacrifice( int _unit ) {
		List<int> live = new List<int>();
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			if( i != _unit && !BattlePlayer.unitData[ i ].checkDead() ) {
				live.Add( i );
			}
		}
		if( live.Count <= 0 ) {
			return false;
		}
		return checkAbilityTargetUnitHpRatioSacrifice( ref turnBattlePlayer, live[ random( 0, live.Count ) ] );
	}

	/// <summary>
	/// Whether a living unit can awaken (it has an awakening event running and has not learned
	/// its awakened ability yet).
	/// </summary>
	private bool checkUnitArousal() {
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			if( isUnitArousalWaiting( i ) ) {
				return true;
			}
		}
		return false;
	}

	private bool isUnitArousalWaiting( int _unit ) {
		gb2PlayerUnit unit = BattlePlayer.unitData[ _unit ];
		if( unit.checkDead() ) {
			return false;
		}
		return !unit.skillData.arousalAbilityLearn && unit.skillData.arousalAbilityEventTurn > 0;
	}

	/// <summary>
	/// Shows the awakening notice on the units that can awaken, for a moment.
	/// </summary>
	private void unitArousalNotice() {
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			if( isUnitArousalWaiting( i ) ) {
				BattlePlayer.unitData[ i ].state = gb2PlayerUnit._UNIT_STATE._UNIT_STATE_AROUSAL_NOTICE;
				StartCoroutine( endUnitArousalNotice( 1.5f, i ) );
			}
		}
	}

	private IEnumerator endUnitArousalNotice( float _time, int _unit ) {
		yield return new WaitForSeconds( _time );
		if( BattlePlayer.unitData[ _unit ].state == gb2PlayerUnit._UNIT_STATE._UNIT_STATE_AROUSAL_NOTICE ) {
			BattlePlayer.unitData[ _unit ].state = gb2PlayerUnit._UNIT_STATE._UNIT_STATE_NORMAL;
		}
	}

	/// <summary>
	/// The index in the party of the unit of this user monster, or -1.
	/// </summary>
	private int getPlayerMonsterIndexFromUserMonsterId( ref battlePlayerData _battlePlayer, int _userMonsterId ) {
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ ) {
			if( _battlePlayer.unitData[ i ].userMonsterID == _userMonsterId ) {
				return i;
			}
		}
		return -1;
	}
	#endregion

	#region 状態異常・コア
	/// <summary>
	/// Poisoned units of the party take their poison damage.
	/// </summary>
	private void setUnitPoisonStateDamage( ref battlePlayerData _battlePlayer ) {
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ ) {
			gb2PlayerUnit unit = _battlePlayer.unitData[ i ];
			if( unit.checkDead() || unit.poisonEffectObject == null ) {
				continue;
			}
			int damage = getSkillParam( unit.unitMaxHp, m_weatherPoisonDamageRatio );
			setUnitPoisonDamageUnit( ref _battlePlayer, i, damage );
			loadEffectDataParticle( piecePoisonUnitEffectPrefab, unit.getWorldPos().x, unit.getWorldPos().y, 1f, false );
		}
		setAbilityUnitDead( ref _battlePlayer, -1, -1 );
	}

	/// <summary>
	/// Poison damage to one unit: it can bring the unit down to 1 HP but not kill it. A unit with
	/// the poison protect ability (or, where an ally's reaches the party, every unit at the party's
	/// best chance) takes none at that chance.
	/// </summary>
	private void setUnitPoisonDamageUnit( ref battlePlayerData _battlePlayer, int _unit, int _damage ) {
		gb2PlayerUnit unit = _battlePlayer.unitData[ _unit ];
		if( unit.checkDead() ) {
			return;
		}
		int protect = 0;
		if( checkAbilityPoisonProtectAdaptToAlly( ref _battlePlayer ) ) {
			protect = getAbilityPoisonProtectPartyMostValue( ref _battlePlayer );
		} else if( getAbilityPoisonProtect( ref _battlePlayer, _unit ) ) {
			protect = unit.skillData.getAbilityPoisonProtectValue();
		}
		if( protect > 0 && random( 0, 100 ) < protect ) {
			return;
		}
		int damage = _damage;
		if( damage >= unit.unitHp ) {
			damage = unit.unitHp - 1;
		}
		if( damage <= 0 ) {
			return;
		}
		addScoreEventDataDamagePoint( damage );
		addScoreUnitTotalDamage( damage );
		unit.hpDamage( damage, true );
		unit.attackLabel.setDamageLabel( damage, unit.getWorldPos().x, unit.getWorldPos().y );
	}

	/// <summary>
	/// The party's cores (the pieces standing for its units) follow the party: cores of dead units
	/// break.
	/// </summary>
	private void updatePlayerCore( ref battlePlayerData _battlePlayer ) {
		if( _battlePlayer == null || _battlePlayer.unitData == null ) {
			return;
		}
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				int index = pzlMas[ x ][ y ].pzl;
				if( index == -1 || !pzl[ index ].corePlayerFlag ) {
					continue;
				}
				if( !checkEnemyCore( pzl[ index ].type, true ) || checkEnemyCore( pzl[ index ].type, false ) ) {
					continue;
				}
				int owner = pzl[ index ].coreEnemyId;
				if( owner >= 0 && owner < _battlePlayer.unitData.Length && _battlePlayer.unitData[ owner ].checkDead() ) {
					targetIndexPieceErase( index, coreBreakNormalEffectParticlePrefab, 0 );
				}
			}
		}
	}

	/// <summary>
	/// Whether a unit of the party has a destruct skill to set off this turn end.
	/// </summary>
	private bool checkActionSkillDestruct( ref battlePlayerData _battlePlayer ) {
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ ) {
			if( _battlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			if( _battlePlayer.unitData[ i ].skillData.destructPowerUp.turn > 0 ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Clears what the party's units recorded for counter attacks this turn.
	/// </summary>
	private void clearPlayerCounterData( ref battlePlayerData _battlePlayer ) {
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ ) {
			_battlePlayer.unitData[ i ].turnDamageHit = false;
		}
	}

	/// <summary>
	/// Whether the stage shows a lone boss with the large HP gauge (not in versus play).
	/// </summary>
	private bool checkEnemySoloGauge( int _stageId ) {
		WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData( _stageId );
		if( stage == null ) {
			return false;
		}
		return stage.Type != (int)WorldStageMasterData.STAGE_TYPE.PVP && stage.Type != (int)WorldStageMasterData.STAGE_TYPE.CHAMPIONSHIP;
	}
	#endregion
}

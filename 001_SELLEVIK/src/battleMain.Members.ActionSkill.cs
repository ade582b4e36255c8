using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The action skills setUnitActionSkill (battleMain.21) runs by their Type that no other part
/// holds: buffs on the party, debuffs on the enemies, attacks built on actionSkillMagic and
/// actionSKillContinuous, revivals, and the skills that change, erase or arrange board pieces.
/// Target types as the other skills read them: 1 the caster, 5 all, 7 the lowest HP unit, 25
/// the units at full HP, other values by checkSkillTargetUnit.
/// </summary>
public partial class battleMain : MonoBehaviour {
	#region 対象
	/// <summary>
	/// The living party units a buff of this target type reaches.
	/// </summary>
	private List<int> getSkillTargetUnitList( int _unit, int _attribute, int _tribe, int _targetType ) {
		List<int> list = new List<int>();
		if( _targetType == 1 ) {
			if( !BattlePlayer.unitData[ _unit ].checkDead() ) {
				list.Add( _unit );
			}
			return list;
		}
		if( _targetType == 7 ) {
			list.Add( getLowHpUnitIndex() );
			return list;
		}
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			if( BattlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			if( _targetType == 25 ) {
				if( BattlePlayer.unitData[ i ].checkHpMax() ) {
					list.Add( i );
				}
			} else if( checkSkillTargetUnit( i, _targetType, _attribute, _tribe ) ) {
				list.Add( i );
			}
		}
		return list;
	}

	/// <summary>
	/// The enemies (the enemy player's units in versus play) a skill of this target type hits:
	/// all living ones for 5, else the chosen one.
	/// </summary>
	private List<int> getSkillTargetEnemyIndexList( int _enemy, int _targetType ) {
		List<int> list = new List<int>();
		if( checkTargetEnemyPlayer() ) {
			for( int i = 0; i < BattleEnemyPlayer.unitData.Length; i++ ) {
				if( BattleEnemyPlayer.unitData[ i ].checkDead() ) {
					continue;
				}
				if( _targetType == 5 || i == _enemy ) {
					list.Add( i );
				}
			}
		} else {
			for( int i = 0; i < enemyList.Count; i++ ) {
				if( enemyList[ i ].hp <= enemyList[ i ].totalDamage ) {
					continue;
				}
				if( _targetType == 5 || i == _enemy ) {
					list.Add( i );
				}
			}
		}
		return list;
	}

	private Vector3 getTargetEnemyWorldPos( int _enemy ) {
		if( checkTargetEnemyPlayer() ) {
			return BattleEnemyPlayer.unitData[ _enemy ].getWorldPos();
		}
		return enemyList[ _enemy ].getWorldPos();
	}

	private monsterMasterData.MONSTER_ATTRIBUTE getTargetEnemyAttribute( int _enemy ) {
		if( checkTargetEnemyPlayer() ) {
			return BattleEnemyPlayer.unitData[ _enemy ].attribute;
		}
		return enemyList[ _enemy ].attribute;
	}

	/// <summary>
	/// The target's HP left and its max HP.
	/// </summary>
	private int getTargetEnemyHp( int _enemy ) {
		if( checkTargetEnemyPlayer() ) {
			return BattleEnemyPlayer.unitData[ _enemy ].unitHp;
		}
		return enemyList[ _enemy ].hp - enemyList[ _enemy ].totalDamage;
	}

	private int getTargetEnemyMaxHp( int _enemy ) {
		if( checkTargetEnemyPlayer() ) {
			return BattleEnemyPlayer.unitData[ _enemy ].unitMaxHp;
		}
		return enemyList[ _enemy ].maxHp;
	}

	/// <summary>
	/// Board pieces a piece skill may work on: not broken floor, not a core, not protected.
	/// </summary>
	private List<int> getSkillNormalPieceList() {
		List<int> list = new List<int>();
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				int index = pzlMas[ x ][ y ].pzl;
				if( index == -1 || checkBrokenSpace( index ) || checkEnemyCore( pzl[ index ].type, true ) || checkNotTargetPieceCondition( index ) ) {
					continue;
				}
				list.Add( index );
			}
		}
		return list;
	}

	private void playBuffEffect( List<int> _units, GameObject _prefab ) {
		for( int i = 0; i < _units.Count; i++ ) {
			loadEffectDataParticle( _prefab, BattlePlayer.unitData[ _units[ i ] ].getWorldPos().x, BattlePlayer.unitData[ _units[ i ] ].getWorldPos().y, 2.0f, false );
		}
		if( _units.Count > 0 ) {
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3 );
		}
	}
	#endregion

	#region 味方への効果
	/// <summary>
	/// Gives the target units the attribute the result names to their attack for _turn turns.
	/// </summary>
	private void actionSkillAttributeEnchant( int _unit, int _attribute, int _tribe, int _targetType, int _resultAttribute, int _turn ) {
		List<int> units = getSkillTargetUnitList( _unit, _attribute, _tribe, _targetType );
		for( int i = 0; i < units.Count; i++ ) {
			BattlePlayer.unitData[ units[ i ] ].skillData.setAttributeEnchant( _resultAttribute, _turn );
		}
		playBuffEffect( units, statusUpRefreshEffectPrefab );
	}

	/// <summary>
	/// Frees the target units from bind.
	/// </summary>
	private void actionSkillBindRefresh( int _unit, int _attribute, int _tribe, int _targetType ) {
		List<int> units = getSkillTargetUnitList( _unit, _attribute, _tribe, _targetType );
		bool refresh = false;
		for( int i = 0; i < units.Count; i++ ) {
			gb2PlayerUnit unit = BattlePlayer.unitData[ units[ i ] ];
			if( unit.bindTurn <= 0 ) {
				continue;
			}
			unit.bindTurn = 0;
			if( unit.bindEffectObject != null ) {
				Destroy( unit.bindEffectObject );
				unit.bindEffectObject = null;
			}
			loadEffectDataParticle( statusUpRefreshEffectPrefab, unit.getWorldPos().x, unit.getWorldPos().y, 2.0f, false );
			refresh = true;
		}
		if( refresh ) {
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_EFFECTRESET, false, false, 3 );
		}
	}

	/// <summary>
	/// The target units take less damage from attacks on the whole party.
	/// </summary>
	private void actionSkillDefenseUpAllAttack( int _unit, int _attribute, int _tribe, int _targetType, int _point, int _animationId ) {
		List<int> units = getSkillTargetUnitList( _unit, _attribute, _tribe, _targetType );
		for( int i = 0; i < units.Count; i++ ) {
			BattlePlayer.unitData[ units[ i ] ].skillData.actionParamUpDefAttackAll = _point;
		}
		playBuffEffect( units, skillDefenseUpLoopPrefab );
	}

	/// <summary>
	/// The target units parry part of the next hit.
	/// </summary>
	private void actionSkillParry( int _unit, int _attribute, int _tribe, int _targetType, int _point, int _animationId ) {
		List<int> units = getSkillTargetUnitList( _unit, _attribute, _tribe, _targetType );
		for( int i = 0; i < units.Count; i++ ) {
			BattlePlayer.unitData[ units[ i ] ].skillData.actionParamParry = _point;
		}
		playBuffEffect( units, skillDefenseUpLoopPrefab );
	}

	/// <summary>
	/// The target units get a defence up that lasts _turn turns.
	/// </summary>
	private void actionSkillDefenseUpTurn( int _unit, int _attribute, int _tribe, int _targetType, int _point, int _turn, int _animationId ) {
		List<int> units = getSkillTargetUnitList( _unit, _attribute, _tribe, _targetType );
		for( int i = 0; i < units.Count; i++ ) {
			BattlePlayer.unitData[ units[ i ] ].skillData.actionSkillParamDefUpTurn.turn = _turn;
			BattlePlayer.unitData[ units[ i ] ].skillData.actionSkillParamDefUpTurn.point = _point;
			BattlePlayer.unitData[ units[ i ] ].skillData.updateActionSKillParamUpIcon();
		}
		playBuffEffect( units, skillDefenseUpLoopPrefab );
	}

	/// <summary>
	/// The target units reflect part of the damage they take.
	/// </summary>
	private void actionSkillDamageReverseBarrier( int _unit, int _attribute, int _tribe, int _targetType, int _point ) {
		List<int> units = getSkillTargetUnitList( _unit, _attribute, _tribe, _targetType );
		for( int i = 0; i < units.Count; i++ ) {
			BattlePlayer.unitData[ units[ i ] ].skillData.actionParamUpDamageReverse = _point;
		}
		playBuffEffect( units, skillDefenseUpLoopPrefab );
	}

	/// <summary>
	/// The target units attack more strongly but may not use their skills next turn.
	/// </summary>
	private void actionSkillAttackUpSkillSealed( int _unit, int _attribute, int _tribe, int _targetType, int _point ) {
		List<int> units = getSkillTargetUnitList( _unit, _attribute, _tribe, _targetType );
		for( int i = 0; i < units.Count; i++ ) {
			BattlePlayer.unitData[ units[ i ] ].skillData.setActionSkillAttackUp( _point, false );
			BattlePlayer.unitData[ units[ i ] ].skillData.actionParamUpAtkSkillSealed = _point;
			BattlePlayer.unitData[ units[ i ] ].skillData.setSkillSealedTurn( 1 );
		}
		playBuffEffect( units, skillAttackUpPrefab );
	}

	/// <summary>
	/// The target units hit more times in their continuous attacks.
	/// </summary>
	private void actionSkillContinueAttackNumUp( int _unit, int _targetType, int _point ) {
		List<int> units = getSkillTargetUnitList( _unit, 0, 0, _targetType );
		for( int i = 0; i < units.Count; i++ ) {
			BattlePlayer.unitData[ units[ i ] ].skillData.actionParamContinueAttackNumUp = _point;
		}
		playBuffEffect( units, skillAttackUpPrefab );
	}

	/// <summary>
	/// The caster dances: while it dances, the dance's effect (power up, damage cut, piece call
	/// ...) works for the party at _point, with a _rate chance on the dance's attribute.
	/// </summary>
	private void actionSkillDance( int _unit, gb2PlayerUnitSkillData._DANCE_TYPE _type, int _point, int _rate, int _attribute ) {
		gb2PlayerUnitSkillData skillData = BattlePlayer.unitData[ _unit ].skillData;
		skillData.actionSkillDanceData.danceFlag = true;
		skillData.actionSkillDanceData.danceType = (int)_type;
		skillData.actionSkillDanceData.dancePoint = _point;
		skillData.actionSkillDanceData.danceTargetRand = _rate;
		skillData.actionSkillDanceData.danceAttribute = _attribute;
		skillData.updateSkillDanceEffect();
		skillData.updateActionSKillParamUpIcon();
		loadEffectDataParticle( skillDancePrefab, BattlePlayer.unitData[ _unit ].getWorldPos().x, BattlePlayer.unitData[ _unit ].getWorldPos().y, 2.0f, false );
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3 );
	}

	/// <summary>
	/// The caster becomes the target of the enemies' attacks for _turn turns.
	/// </summary>
	private void actionSkillDamageTarget( int _unit, int _turn ) {
		BattlePlayer.unitData[ _unit ].skillData.actionSkillDamageTargetTurn = _turn;
		loadEffectDataParticle( unitTargetEffectPrefab, BattlePlayer.unitData[ _unit ].getWorldPos().x, BattlePlayer.unitData[ _unit ].getWorldPos().y, 2.0f, false );
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3 );
	}

	/// <summary>
	/// Pieces of the party are guarded from the enemies' piece skills for _turn turns.
	/// </summary>
	private void actionSkillPieceGuard( int _unit, int _turn, int _point ) {
		BattlePlayer.unitData[ _unit ].skillData.pieceGuard.turn = _turn;
		BattlePlayer.unitData[ _unit ].skillData.pieceGuard.point = _point;
		loadEffectDataParticle( guardEffectParticlePrefab, BattlePlayer.unitData[ _unit ].getWorldPos().x, BattlePlayer.unitData[ _unit ].getWorldPos().y, 2.0f, false );
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_GUARD, false, false, 3 );
	}

	/// <summary>
	/// Sets the caster's desperate attack up: _point more attack once it falls within _turn turns.
	/// </summary>
	private void actionSkillDestructAttackUp( int _unit, int _turn, int _point ) {
		BattlePlayer.unitData[ _unit ].skillData.destructPowerUp.turn = _turn;
		BattlePlayer.unitData[ _unit ].skillData.destructPowerUp.point = _point;
		loadEffectDataParticle( skillAttackUpPrefab, BattlePlayer.unitData[ _unit ].getWorldPos().x, BattlePlayer.unitData[ _unit ].getWorldPos().y, 2.0f, false );
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3 );
	}

	/// <summary>
	/// The party's skills of one skill group hit harder.
	/// </summary>
	private void actionSkillAttackSkillGroupUp( int _unit, int _groupId, int _point ) {
		BattlePlayer.unitData[ _unit ].skillData.actionSkillAttackSkillGroupUp.flag = true;
		BattlePlayer.unitData[ _unit ].skillData.actionSkillAttackSkillGroupUp.groupId = _groupId;
		BattlePlayer.unitData[ _unit ].skillData.actionSkillAttackSkillGroupUp.point = _point;
		loadEffectDataParticle( skillAttackUpPrefab, BattlePlayer.unitData[ _unit ].getWorldPos().x, BattlePlayer.unitData[ _unit ].getWorldPos().y, 2.0f, false );
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3 );
	}

	/// <summary>
	/// Registers the caster's attack at the end of the turn.
	/// </summary>
	private void actionSkillTurnEndMagic( int _unit, int _skillIndex, int _point ) {
		BattlePlayer.unitData[ _unit ].skillData.actionSkillTurnEndMagic.skillIndex = _skillIndex;
		BattlePlayer.unitData[ _unit ].skillData.actionSkillTurnEndMagic.point = _point;
	}

	/// <summary>
	/// The charging skills of the party come _point turns closer.
	/// </summary>
	private void actionSkillChargeTurnDecrease( int _point ) {
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			gb2PlayerUnit unit = BattlePlayer.unitData[ i ];
			if( unit.checkDead() || !unit.skillData.actionSkillChargeData.chargeFlag ) {
				continue;
			}
			unit.skillData.actionSkillChargeData.chargeTurn -= _point;
			if( unit.skillData.actionSkillChargeData.chargeTurn < 0 ) {
				unit.skillData.actionSkillChargeData.chargeTurn = 0;
			}
			unit.setChargeSkillCount();
			loadEffectDataParticle( skillChargeEffectPrefab, unit.getWorldPosThumTex().x, unit.getWorldPosThumTex().y, 2.0f, false );
		}
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3 );
	}

	/// <summary>
	/// The caster turns into another monster.
	/// </summary>
	private void actionSkillChangeMonster( int _unit, int _monsterId ) {
		BattlePlayer.unitData[ _unit ].changeMonster( _monsterId );
		loadEffectDataParticle( tribeChangeEffectPrefab, BattlePlayer.unitData[ _unit ].getWorldPos().x, BattlePlayer.unitData[ _unit ].getWorldPos().y, 2.0f, false );
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3 );
	}

	/// <summary>
	/// Heals the whole party; units of the tribe get the option's percent more.
	/// </summary>
	private void actionSkillAllRecoverTargetUp( int _unit, int _baseRecover, int _point, int _animationId, int _tribe, int _optionPoint ) {
		int point = _baseRecover + getSkillParam( BattlePlayer.unitData[ _unit ].getAttackPower(), _point );
		point = (int)( point * getAbilityRecoverBoost( ref turnBattlePlayer, _unit ) );
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			if( BattlePlayer.unitData[ i ].checkDead() ) {
				continue;
			}
			int recover = point;
			if( _tribe != 0 && (int)BattlePlayer.unitData[ i ].getMonsterTribe() == _tribe ) {
				recover += getSkillParam( point, _optionPoint );
			}
			unitActionSkillRecover( ref turnBattlePlayer, i, recover, _animationId > 1, false );
		}
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3 );
	}

	/// <summary>
	/// The caster heals by the skill's percent of the damage its attack dealt.
	/// </summary>
	private void actionSkillDamageDrain( int _unit, int _damage, int _point, int _animationId ) {
		int recover = getSkillParam( _damage, _point );
		if( recover <= 0 ) {
			return;
		}
		unitActionSkillRecover( ref turnBattlePlayer, _unit, recover, _animationId > 1, false );
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3 );
	}

	/// <summary>
	/// The caster gives up _point percent of its HP (not its last point when _endure); returns
	/// the HP given up.
	/// </summary>
	private int actionSkillHpSacrifice( int _unit, int _point, bool _endure ) {
		gb2PlayerUnit unit = BattlePlayer.unitData[ _unit ];
		if( unit.checkDead() ) {
			return 0;
		}
		int damage = getSkillParam( unit.unitHp, _point );
		if( _endure && damage >= unit.unitHp ) {
			damage = unit.unitHp - 1;
		}
		if( damage <= 0 ) {
			return 0;
		}
		addScoreEventDataDamagePoint( damage );
		addScoreUnitTotalDamage( damage );
		gb2PlayerUnit._UNIT_DAMAGE_STATE state = unit.hpDamage( damage, _endure );
		if( state == gb2PlayerUnit._UNIT_DAMAGE_STATE._UNIT_DAMAGE_STATE_DEAD ) {
			updateUnitDead();
		}
		unit.attackLabel.setDamageLabel( damage, unit.getWorldPos().x, unit.getWorldPos().y );
		loadEffectDataParticle( deathDamageEffectPrefab, unit.getWorldPos().x, unit.getWorldPos().y, 1f, false );
		return damage;
	}

	/// <summary>
	/// The caster gives up half its HP so the target units attack more strongly; false when it
	/// has no HP to give.
	/// </summary>
	private bool actionSkillSacrifice( int _unit, int _attribute, int _tribe, int _targetType, int _point, int _animationId, bool _endure ) {
		if( actionSkillHpSacrifice( _unit, 50, _endure ) <= 0 ) {
			return false;
		}
		actionSkillAttackUp( _unit, _attribute, _tribe, _targetType, _point, _animationId );
		return true;
	}

	/// <summary>
	/// Revives dead units (one for target type 1, all otherwise) with _point percent of their HP;
	/// false when none was dead.
	/// </summary>
	private bool actionSkillRevival( int _unit, int _targetType, int _point ) {
		List<int> dead = new List<int>();
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			if( BattlePlayer.unitData[ i ].checkDead() ) {
				dead.Add( i );
			}
		}
		if( dead.Count <= 0 ) {
			return false;
		}
		if( _targetType == 1 ) {
			int pick = dead[ random( 0, dead.Count ) ];
			dead.Clear();
			dead.Add( pick );
		}
		for( int i = 0; i < dead.Count; i++ ) {
			gb2PlayerUnit unit = BattlePlayer.unitData[ dead[ i ] ];
			unit.refreshHpLimitLower();
			unit.revive( getSkillParam( unit.unitMaxHp, _point ) );
			loadEffectDataParticle( reviveEffectPrefab, unit.getWorldPos().x, unit.getWorldPos().y, 2.0f, false );
		}
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_REVIVE, false, false, 3 );
		return true;
	}

	/// <summary>
	/// Revives as actionSkillRevival, and the caster is bound for _turn turns for it.
	/// </summary>
	private bool actionSkillRevivalBind( int _unit, int _targetType, int _point, int _turn ) {
		if( !actionSkillRevival( _unit, _targetType, _point ) ) {
			return false;
		}
		BattlePlayer.unitData[ _unit ].setBind( _turn );
		return true;
	}
	#endregion

	#region 敵への効果
	/// <summary>
	/// The target enemies take _point percent more damage of the attribute for _turn turns.
	/// </summary>
	private void actionSkillEnemyDamageUp( int _unit, int _enemy, int _targetType, int _attribute, int _turn, int _point ) {
		List<int> enemies = getSkillTargetEnemyIndexList( _enemy, _targetType );
		for( int i = 0; i < enemies.Count; i++ ) {
			int e = enemies[ i ];
			if( checkTargetEnemyPlayer() ) {
				BattleEnemyPlayer.unitData[ e ].skillData.setDamageUp( _attribute, _turn, _point );
			} else {
				enemyList[ e ].setDamageUp( _attribute, _turn, _point );
			}
			Vector3 pos = getTargetEnemyWorldPos( e );
			loadEffectDataParticle( damageUpEffectPrefab, pos.x, pos.y, 2.0f, false );
		}
		if( enemies.Count > 0 ) {
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3 );
		}
	}

	/// <summary>
	/// The target enemies of the attribute and tribe (0: any) attack _point percent weaker.
	/// </summary>
	private void actionSkillEnemyAttackDown( int _unit, int _enemy, int _targetType, int _attribute, int _tribe, int _point ) {
		List<int> enemies = getSkillTargetEnemyIndexList( _enemy, _targetType );
		for( int i = 0; i < enemies.Count; i++ ) {
			int e = enemies[ i ];
			if( _attribute != 0 && (int)getTargetEnemyAttribute( e ) != _attribute ) {
				continue;
			}
			if( checkTargetEnemyPlayer() ) {
				if( _tribe != 0 && (int)BattleEnemyPlayer.unitData[ e ].getMonsterTribe() != _tribe ) {
					continue;
				}
				BattleEnemyPlayer.unitData[ e ].skillData.actionParamDownAtk = _point;
			} else {
				if( _tribe != 0 && (int)enemyList[ e ].getMonsterTribe() != _tribe ) {
					continue;
				}
				enemyList[ e ].setAttackDownNum( _point, 1 );
			}
			Vector3 pos = getTargetEnemyWorldPos( e );
			loadEffectDataParticle( statusUpRefreshEffectPrefab, pos.x, pos.y, 2.0f, false );
		}
	}

	/// <summary>
	/// The enemy player's target units lose their attack for _turn turns (versus play).
	/// </summary>
	private void actionSkillEnemyAttackWeakening( int _unit, int _enemy, int _targetType, int _turn ) {
		if( !checkTargetEnemyPlayer() ) {
			return;
		}
		List<int> enemies = getSkillTargetEnemyIndexList( _enemy, _targetType );
		for( int i = 0; i < enemies.Count; i++ ) {
			BattleEnemyPlayer.unitData[ enemies[ i ] ].skillData.actionParamAtkWeakening = _turn;
			Vector3 pos = getTargetEnemyWorldPos( enemies[ i ] );
			loadEffectDataParticle( statusUpRefreshEffectPrefab, pos.x, pos.y, 2.0f, false );
		}
	}

	/// <summary>
	/// Clears the target enemies' attack ups, each with a _rate percent chance.
	/// </summary>
	private void actionSkillEnemyStatusRefresh( int _unit, int _enemy, int _targetType, int _rate ) {
		List<int> enemies = getSkillTargetEnemyIndexList( _enemy, _targetType );
		bool refresh = false;
		for( int i = 0; i < enemies.Count; i++ ) {
			int e = enemies[ i ];
			if( random( 0, 100 ) > _rate ) {
				continue;
			}
			if( checkTargetEnemyPlayer() ) {
				BattleEnemyPlayer.unitData[ e ].skillData.refreshAtkParamUpAll();
			} else {
				enemyList[ e ].refreshAtkParamUpAll();
			}
			Vector3 pos = getTargetEnemyWorldPos( e );
			loadEffectDataParticle( statusUpRefreshEffectPrefab, pos.x, pos.y, 2.0f, false );
			refresh = true;
		}
		if( refresh ) {
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_EFFECTRESET, false, false, 3 );
		}
	}

	/// <summary>
	/// Poisons the target enemies: _point of the caster's attack a turn for _turn turns.
	/// </summary>
	private void actionSkillPoisonState( int _unit, int _enemy, int _targetType, int _point, int _turn ) {
		if( checkTargetEnemyPlayer() ) {
			return;
		}
		int damage = getSkillParam( BattlePlayer.unitData[ _unit ].getAttackPower(), _point );
		List<int> enemies = getSkillTargetEnemyIndexList( _enemy, _targetType );
		for( int i = 0; i < enemies.Count; i++ ) {
			enemyList[ enemies[ i ] ].setPoisonState( damage, _turn );
			loadEffectDataParticle( piecePoisonEnemyEffectPrefab, enemyList[ enemies[ i ] ].getWorldPos().x, enemyList[ enemies[ i ] ].getWorldPos().y, 2.0f, false );
		}
	}

	/// <summary>
	/// The target enemies' skills are cancelled (each with a _rate percent chance): the enemy
	/// player's queued skill and attack, or an enemy's next action pushed back a turn.
	/// </summary>
	private void actionSkillSkillCancel( int _unit, int _enemy, int _targetType, int _rate ) {
		List<int> enemies = getSkillTargetEnemyIndexList( _enemy, _targetType );
		for( int i = 0; i < enemies.Count; i++ ) {
			int e = enemies[ i ];
			if( random( 0, 100 ) > _rate ) {
				continue;
			}
			if( checkTargetEnemyPlayer() ) {
				unitSkillCancel( e );
			} else {
				unitActionSKillEnemyDelay( e, 1, true, true );
			}
		}
	}

	/// <summary>
	/// Lasting damage: the target enemies take _point of the caster's attack of the attribute at
	/// each turn's end for _turn turns.
	/// </summary>
	private void actionSkillContinueDamage( int _unit, int _enemy, int _targetType, int _attribute, int _point, int _turn, int _animationId ) {
		if( checkTargetEnemyPlayer() ) {
			return;
		}
		int damage = getSkillParam( BattlePlayer.unitData[ _unit ].getAttackPower(), _point );
		List<int> enemies = getSkillTargetEnemyIndexList( _enemy, _targetType );
		for( int i = 0; i < enemies.Count; i++ ) {
			enemyList[ enemies[ i ] ].setContinueDamage( damage, _attribute, (int)BattlePlayer.unitData[ _unit ].getMonsterTribe(), _turn, _animationId );
		}
	}

	/// <summary>
	/// Up to _num random units of the enemy player fall, each with a _rate percent chance
	/// (versus play).
	/// </summary>
	private void actionSkillEnemyRandomDeath( int _unit, int _num, int _rate ) {
		if( !checkTargetEnemyPlayer() ) {
			return;
		}
		List<int> enemies = getSkillTargetEnemyIndexList( -1, 5 );
		for( int i = 0; i < _num && enemies.Count > 0; i++ ) {
			int pick = random( 0, enemies.Count );
			int e = enemies[ pick ];
			enemies.RemoveAt( pick );
			if( random( 0, 100 ) < _rate ) {
				killEnemyPlayerUnit( e );
			}
		}
		setAbilityUnitDead( ref turnBattleEnemyPlayer, -1, -1 );
	}

	private void killEnemyPlayerUnit( int _enemy ) {
		gb2PlayerUnit unit = BattleEnemyPlayer.unitData[ _enemy ];
		if( unit.checkDead() ) {
			return;
		}
		unit.hpDamage( unit.unitHp, false );
		updateUnitDead();
		loadEffectDataParticle( deathDamageEffectPrefab, unit.getWorldPos().x, unit.getWorldPos().y, 1f, false );
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_MIKATA_DEAD, false, false, 3 );
	}
	#endregion

	#region 攻撃
	/// <summary>
	/// A continuous attack with one more hit for each match of the turn.
	/// </summary>
	private void actionSKillComboContinuous( int _unit, int _point, int _targetType, int _num, bool _random, gb2PlayerUnit._ATTACK_ANIME_TYPE _animeType, bool _subAttack, int _double ) {
		actionSKillContinuous( _unit, _point, _targetType, _num + BattlePlayer.pzlMatch, _random, _animeType, _subAttack, _double );
	}

	/// <summary>
	/// An attack whose power grows with the turn's matches (none without a match).
	/// </summary>
	private void actionSkillComboNumDeath( int _unit, int _enemy, int _targetType, int _point ) {
		actionSkillMagic( _unit, _enemy, _targetType, _point * BattlePlayer.pzlMatch, 0, 0 );
	}

	/// <summary>
	/// An attack with _rate percent more power for each percent of HP the target has lost.
	/// </summary>
	private void actionSkillFinishingBlow( int _unit, int _enemy, int _targetType, int _point, int _rate ) {
		int power = _point;
		if( _enemy >= 0 && getTargetEnemyMaxHp( _enemy ) > 0 ) {
			int lost = 100 - getTargetEnemyHp( _enemy ) * 100 / getTargetEnemyMaxHp( _enemy );
			power += getSkillParam( _point, lost * _rate / 100 );
		}
		actionSkillMagic( _unit, _enemy, _targetType, power, 0, 0 );
	}

	/// <summary>
	/// An attack of _point, with the option's power more against targets of the attribute and
	/// tribe (0: any).
	/// </summary>
	private void actionSkillSuperMagic( int _unit, int _enemy, int _targetType, int _point, int _attribute, int _tribe, int _optionPoint, int _groupId ) {
		bool match = true;
		if( _enemy >= 0 ) {
			if( _attribute != 0 && (int)getTargetEnemyAttribute( _enemy ) != _attribute ) {
				match = false;
			}
			if( _tribe != 0 ) {
				int tribe = checkTargetEnemyPlayer() ? (int)BattleEnemyPlayer.unitData[ _enemy ].getMonsterTribe() : (int)enemyList[ _enemy ].getMonsterTribe();
				if( tribe != _tribe ) {
					match = false;
				}
			}
		}
		actionSkillMagic( _unit, _enemy, _targetType, _point + ( match ? _optionPoint : 0 ), 0, _groupId );
	}

	/// <summary>
	/// An attack that grows by _rate for each time the skill was used, up to _num times.
	/// </summary>
	private void actionSkillMagicGrow( int _unit, int _enemy, int _targetType, int _point, int _num, int _rate ) {
		int uses = BattlePlayer.unitData[ _unit ].actionSkillUseNum;
		if( uses > _num ) {
			uses = _num;
		}
		actionSkillMagic( _unit, _enemy, _targetType, _point + _rate * uses, 0, 0 );
	}

	/// <summary>
	/// An attack of the target's percent of HP left, at least the option's percent of the
	/// caster's attack.
	/// </summary>
	private void actionSkillMagicPercentageGuarantee( int _unit, int _enemy, int _targetType, int _point, int _optionPoint ) {
		List<int> enemies = getSkillTargetEnemyIndexList( _enemy, _targetType );
		int guarantee = getSkillParam( BattlePlayer.unitData[ _unit ].getAttackPower(), _optionPoint );
		for( int i = 0; i < enemies.Count; i++ ) {
			int e = enemies[ i ];
			int damage = getSkillParam( getTargetEnemyHp( e ), _point );
			if( damage < guarantee ) {
				damage = guarantee;
			}
			if( checkDamageInvalid( _unit, e, 0 ) ) {
				damage = 0;
			}
			setEnemyDamage( _unit, e, damage, 0, false, 0, false, true, false, _DMG_VIEW_TYPE._NORMAL );
			setAttackHitSe( _unit );
		}
	}

	/// <summary>
	/// An attack of _point plus a fixed damage added to each target.
	/// </summary>
	private void actionSkillMagicAddFixationDamage( int _unit, int _enemy, int _targetType, int _point, int _fixedDamage, int _groupId ) {
		actionSkillMagic( _unit, _enemy, _targetType, _point, 0, _groupId );
		if( _fixedDamage <= 0 ) {
			return;
		}
		List<int> enemies = getSkillTargetEnemyIndexList( _enemy, _targetType );
		for( int i = 0; i < enemies.Count; i++ ) {
			int damage = checkDamageInvalid( _unit, enemies[ i ], 0 ) ? 0 : _fixedDamage;
			setEnemyDamage( _unit, enemies[ i ], damage, 0, false, 1, false, true, false, _DMG_VIEW_TYPE._NORMAL );
		}
	}

	/// <summary>
	/// An attack with the HP the caster gave up added as fixed damage.
	/// </summary>
	private void actionSkillMagicDamageAttackUp( int _unit, int _enemy, int _targetType, int _point, int _sacrificeHp, int _groupId ) {
		actionSkillMagicAddFixationDamage( _unit, _enemy, _targetType, _point, _sacrificeHp, _groupId );
	}

	/// <summary>
	/// An attack with the option's percent of each target's HP left added as fixed damage.
	/// </summary>
	private void actionSkillMagicAddEnemyRemainingHpDamage( int _unit, int _enemy, int _targetType, int _point, int _optionPoint, int _groupId ) {
		List<int> enemies = getSkillTargetEnemyIndexList( _enemy, _targetType );
		List<int> extra = new List<int>();
		for( int i = 0; i < enemies.Count; i++ ) {
			extra.Add( getSkillParam( getTargetEnemyHp( enemies[ i ] ), _optionPoint ) );
		}
		actionSkillMagic( _unit, _enemy, _targetType, _point, 0, _groupId );
		for( int i = 0; i < enemies.Count; i++ ) {
			int damage = checkDamageInvalid( _unit, enemies[ i ], 0 ) ? 0 : extra[ i ];
			setEnemyDamage( _unit, enemies[ i ], damage, 0, false, 1, false, true, false, _DMG_VIEW_TYPE._NORMAL );
		}
	}

	/// <summary>
	/// An attack with the option's power more against a target at half HP or less.
	/// </summary>
	private void actionSkillEnemyHpHalfDamageUp( int _unit, int _enemy, int _targetType, int _point, int _optionPoint, int _rate, int _groupId ) {
		int power = _point;
		if( _enemy >= 0 && getTargetEnemyHp( _enemy ) * 2 <= getTargetEnemyMaxHp( _enemy ) ) {
			power += _optionPoint;
		}
		actionSkillMagic( _unit, _enemy, _targetType, power, 0, _groupId );
	}

	/// <summary>
	/// An attack of _point, with the party's units of the tribe each adding a quarter more.
	/// </summary>
	private void actionSkillMagicPartyStrong( int _unit, int _enemy, int _targetType, int _tribe, int _point ) {
		int num = getPlayerTribeNum( ref turnBattlePlayer, _tribe );
		actionSkillMagic( _unit, _enemy, _targetType, _point + _point * num / 4, 0, 0 );
	}

	/// <summary>
	/// An attack on a random enemy.
	/// </summary>
	private void actionSkillRandomTargetMagic( int _unit, int _targetPlayer, int _enemy, int _targetType, int _point ) {
		int target = getRandomTargetEnemy();
		if( target == -1 ) {
			return;
		}
		actionSkillMagic( _unit, target, 1, _point, 0, 0 );
	}

	/// <summary>
	/// A boomerang: it hits a random enemy, and on its way back a random one with the option's
	/// power.
	/// </summary>
	private void actionSkillMagicBoomerang( int _unit, int _point, int _optionPoint ) {
		int target = getRandomTargetEnemy();
		if( target == -1 ) {
			return;
		}
		actionSkillMagic( _unit, target, 1, _point, 0, 0 );
		target = getRandomTargetEnemy();
		if( target != -1 ) {
			actionSkillMagic( _unit, target, 1, _optionPoint, 0, 0 );
		}
	}

	/// <summary>
	/// An attack with whichever of the two attributes deals more to the target, the option's
	/// power more when it is the target's weakness.
	/// </summary>
	private void actionSkillSpecialMagicEitherTargetAttribute( int _unit, int _enemy, int _targetType, int _attribute1, int _attribute2, int _point, int _optionPoint, int _groupId ) {
		int attribute = _attribute1;
		int power = _point;
		if( _enemy >= 0 ) {
			monsterMasterData.MONSTER_ATTRIBUTE target = getTargetEnemyAttribute( _enemy );
			float c1 = getAttributeCoefficient( (monsterMasterData.MONSTER_ATTRIBUTE)_attribute1, target );
			float c2 = getAttributeCoefficient( (monsterMasterData.MONSTER_ATTRIBUTE)_attribute2, target );
			if( c2 > c1 ) {
				attribute = _attribute2;
			}
			if( Mathf.Max( c1, c2 ) > attackCoefficientNormal ) {
				power += _optionPoint;
			}
		}
		setSkillUnitAttackAttribute( _unit, attribute, 0 );
		actionSkillMagic( _unit, _enemy, _targetType, power, 0, _groupId );
	}

	/// <summary>
	/// An attack on every enemy of the attribute and tribe (0: any) as if the caster's attribute
	/// were good against each; false when none is there.
	/// </summary>
	private bool actionSkillMagicAllTarget( int _unit, int _enemy, int _point, int _attribute, int _tribe, int _groupId ) {
		List<int> enemies = getSkillTargetEnemyIndexList( _enemy, 5 );
		bool hit = false;
		for( int i = 0; i < enemies.Count; i++ ) {
			int e = enemies[ i ];
			if( _attribute != 0 && (int)getTargetEnemyAttribute( e ) != _attribute ) {
				continue;
			}
			int damage = getUnitSkillDamage( _unit, e, getSkillParam( BattlePlayer.unitData[ _unit ].getAttackPower(), _point ), 0, 0, false );
			damage = (int)( damage * attackCoefficientGood );
			if( checkDamageInvalid( _unit, e, 0 ) ) {
				damage = 0;
			}
			setEnemyDamage( _unit, e, damage, 0, false, 0, false, false, false, _DMG_VIEW_TYPE._NORMAL );
			setAttackHitSe( _unit );
			hit = true;
		}
		return hit;
	}

	/// <summary>
	/// An attack on every enemy that also undoes their disguises (their attack ups); false when
	/// none is there.
	/// </summary>
	private bool actionSkillMagicAllTargetOther( int _unit, int _enemy, int _point, int _attribute, int _tribe, int _groupId ) {
		List<int> enemies = getSkillTargetEnemyIndexList( _enemy, 5 );
		if( enemies.Count <= 0 ) {
			return false;
		}
		actionSkillEnemyAttackUpEraser( _unit, _enemy, 5 );
		actionSkillMagic( _unit, _enemy, 5, _point, 0, _groupId );
		return true;
	}

	/// <summary>
	/// An attack that spreads to the targets of the attribute and tribe.
	/// </summary>
	private void actionSkillMagicDiffusionDamageTargetTribe( int _unit, int _enemy, int _point, int _optionPoint, int _attribute, int _tribe, int _groupId ) {
		actionSkillMagicDiffusion( _unit, _enemy, _point, _optionPoint, _groupId );
	}

	/// <summary>
	/// An attack that hits harder on targets of the gender.
	/// </summary>
	private void actionSkillMagicTargetGenderDamageChange( int _unit, int _enemy, int _targetType, int _point, int _gender, int _optionPoint, int _groupId ) {
		actionSkillMagicGenderKiller( _unit, _enemy, _targetType, _point, _gender, _optionPoint, _groupId );
	}

	/// <summary>
	/// An arena attack; then each target falls outright with a _rate percent chance.
	/// </summary>
	private void actionSkillMagicArenaRandomPercentDeath( int _unit, int _enemy, int _targetType, int _point, int _rate, int _groupId ) {
		actionSkillMagic( _unit, _enemy, _targetType, _point, 0, _groupId );
		if( !checkTargetEnemyPlayer() ) {
			return;
		}
		List<int> enemies = getSkillTargetEnemyIndexList( _enemy, _targetType );
		for( int i = 0; i < enemies.Count; i++ ) {
			if( random( 0, 100 ) < _rate ) {
				killEnemyPlayerUnit( enemies[ i ] );
			}
		}
	}

	/// <summary>
	/// An arena attack; then the targets of the caster's attribute fall outright.
	/// </summary>
	private void actionSkillMagicArenaElimination( int _unit, int _enemy, int _targetType, int _point, int _groupId ) {
		actionSkillMagic( _unit, _enemy, _targetType, _point, 0, _groupId );
		if( !checkTargetEnemyPlayer() ) {
			return;
		}
		List<int> enemies = getSkillTargetEnemyIndexList( _enemy, _targetType );
		for( int i = 0; i < enemies.Count; i++ ) {
			if( BattleEnemyPlayer.unitData[ enemies[ i ] ].attribute == BattlePlayer.unitData[ _unit ].attribute ) {
				killEnemyPlayerUnit( enemies[ i ] );
			}
		}
	}

	/// <summary>
	/// Every living unit of the tribe (0: any) joins in: each attacks _num times with _point of
	/// its attack.
	/// </summary>
	private void actionSkillAllOutAttack( int _unit, int _point, int _targetType, int _tribe, int _optionTribe, int _num ) {
		int order = 0;
		for( int k = 0; k < BattlePlayer.unitData.Length; k++ ) {
			gb2PlayerUnit unit = BattlePlayer.unitData[ k ];
			if( unit.checkDead() ) {
				continue;
			}
			int tribe = (int)unit.getMonsterTribe();
			if( _tribe != 0 && tribe != _tribe && tribe != _optionTribe ) {
				continue;
			}
			int hits = ( _num > 0 ) ? _num : 1;
			unit.attackNum = hits;
			unit.attackCheckCount = hits;
			StartCoroutine( skillCorpseAttack( 0.5f * order, k, _point, _targetType, hits - 1, false ) );
			order++;
		}
	}

	/// <summary>
	/// The caster's allies (not the caster) each attack a random enemy _num times.
	/// </summary>
	private void actionSkillOtherUnitAttack( int _unit, int _point, int _targetType, int _num ) {
		int order = 0;
		for( int k = 0; k < BattlePlayer.unitData.Length; k++ ) {
			if( k == _unit || BattlePlayer.unitData[ k ].checkDead() ) {
				continue;
			}
			int hits = ( _num > 0 ) ? _num : 1;
			BattlePlayer.unitData[ k ].attackNum = hits;
			BattlePlayer.unitData[ k ].attackCheckCount = hits;
			StartCoroutine( skillCorpseAttack( 0.5f * order, k, _point, _targetType, hits - 1, false ) );
			order++;
		}
	}
	#endregion

	#region 盤面
	/// <summary>
	/// Changes up to _num pieces (of the target attribute when one is given) to the result
	/// attribute's colour.
	/// </summary>
	private void actionSkillPieceChange( int _unit, int _targetType, int _targetAttribute, int _resultAttribute, int _num ) {
		gb2Puzzle._PZL_TYPE result = getSkillTargetType( (masterDataManager.SKILL_TARGET_ATTRIBUTE)_resultAttribute );
		if( result == gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE ) {
			return;
		}
		gb2Puzzle._PZL_TYPE target = getSkillTargetType( (masterDataManager.SKILL_TARGET_ATTRIBUTE)_targetAttribute );
		List<int> pieces = new List<int>();
		foreach( int piece in getSkillNormalPieceList() ) {
			if( pzl[ piece ].type == result ) {
				continue;
			}
			if( target != gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE && pzl[ piece ].type != target ) {
				continue;
			}
			pieces.Add( piece );
		}
		changeRandomPieces( pieces, result, _num );
		BattlePlayer.unitData[ _unit ].skillData.actionSkillPieceChangeFlag = true;
	}

	/// <summary>
	/// Changes up to _num of the pieces to the colour, picked at random.
	/// </summary>
	private void changeRandomPieces( List<int> _pieces, gb2Puzzle._PZL_TYPE _type, int _num ) {
		bool change = false;
		for( int i = 0; i < _num && _pieces.Count > 0; i++ ) {
			int pick = random( 0, _pieces.Count );
			skillChangePuzzle( _pieces[ pick ], _type, true );
			_pieces.RemoveAt( pick );
			change = true;
		}
		if( change ) {
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3 );
		}
	}

	/// <summary>
	/// Changes pieces of the target enemy's attribute to the result attribute's colour.
	/// </summary>
	private void actionSkillTargetEnemyAttributePieceChange( int _unit, int _enemy, int _targetType, int _resultAttribute, int _num ) {
		if( _enemy < 0 ) {
			return;
		}
		actionSkillPieceChange( _unit, _targetType, (int)getTargetEnemyAttribute( _enemy ), _resultAttribute, _num );
	}

	/// <summary>
	/// Changes the pieces of one row (a random one for -1) to the result attribute's colour.
	/// </summary>
	private void actionSkillHorizontalPieceChange( int _unit, int _resultAttribute, int _row ) {
		gb2Puzzle._PZL_TYPE result = getSkillTargetType( (masterDataManager.SKILL_TARGET_ATTRIBUTE)_resultAttribute );
		if( result == gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE ) {
			return;
		}
		int row = ( _row < 0 || _row >= FIELD_HEIGHT ) ? random( 0, FIELD_HEIGHT ) : _row;
		List<int> pieces = new List<int>();
		foreach( int piece in getSkillNormalPieceList() ) {
			SELECT_MAS_INDEX mas = searchPuzzleMas( piece );
			if( mas.indexY == row && pzl[ piece ].type != result ) {
				pieces.Add( piece );
			}
		}
		changeRandomPieces( pieces, result, pieces.Count );
		BattlePlayer.unitData[ _unit ].skillData.actionSkillPieceChangeFlag = true;
	}

	/// <summary>
	/// Turns the board's most numerous colour into the attribute's colour.
	/// </summary>
	private void actionSkillTargetAttributeChangeManyAttributePiece( int _attribute ) {
		gb2Puzzle._PZL_TYPE result = getSkillTargetType( (masterDataManager.SKILL_TARGET_ATTRIBUTE)_attribute );
		if( result == gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE ) {
			return;
		}
		gb2Puzzle._PZL_TYPE many = gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE;
		int manyNum = 0;
		for( int i = 0; i < 5; i++ ) {
			gb2Puzzle._PZL_TYPE type = (gb2Puzzle._PZL_TYPE)i;
			if( type == result ) {
				continue;
			}
			int num = getPieceTypeNum( type );
			if( num > manyNum ) {
				many = type;
				manyNum = num;
			}
		}
		List<int> pieces = new List<int>();
		foreach( int piece in getSkillNormalPieceList() ) {
			if( pzl[ piece ].type == many ) {
				pieces.Add( piece );
			}
		}
		changeRandomPieces( pieces, result, pieces.Count );
	}

	/// <summary>
	/// The board change of a combo skill: 18 turns the two top rows, 19 the two bottom rows,
	/// into the caster's colour, lining up matches.
	/// </summary>
	private void actionSkillPieceChangeBoardCombo( int _unit, int _type ) {
		gb2Puzzle._PZL_TYPE color = getMonsterAttributeEggType( BattlePlayer.unitData[ _unit ].attribute );
		if( color == gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE ) {
			return;
		}
		List<int> pieces = new List<int>();
		foreach( int piece in getSkillNormalPieceList() ) {
			SELECT_MAS_INDEX mas = searchPuzzleMas( piece );
			bool row = ( _type == 18 ) ? ( mas.indexY >= FIELD_HEIGHT - 2 ) : ( _type == 19 && mas.indexY <= 1 );
			if( row && pzl[ piece ].type != color ) {
				pieces.Add( piece );
			}
		}
		changeRandomPieces( pieces, color, pieces.Count );
	}

	/// <summary>
	/// Puts a state (1 poison, 2 confusion, 3 paralysis) on up to _num pieces for _turn turns:
	/// any piece, or with OTHER_ATTRIBUTE_PIECE only pieces not of the attribute.
	/// </summary>
	private void actionSkillPieceDemerit( int _targetType, int _num, int _point, int _turn, GIMMICK_TARGE_PIECE _targetPiece, int _attribute ) {
		gb2Puzzle._PIECE_CONDITION condition;
		if( _targetType == 2 ) {
			condition = gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_BRAINWASHING;
		} else if( _targetType == 3 ) {
			condition = gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_PARALYSIS;
		} else {
			condition = gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_POISON;
		}
		gb2Puzzle._PZL_TYPE other = getMonsterAttributeEggType( (monsterMasterData.MONSTER_ATTRIBUTE)_attribute );
		List<int> pieces = new List<int>();
		foreach( int piece in getSkillNormalPieceList() ) {
			if( pzl[ piece ].conditionType != gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_NORMAL ) {
				continue;
			}
			if( _targetPiece == GIMMICK_TARGE_PIECE.OTHER_ATTRIBUTE_PIECE && pzl[ piece ].type == other ) {
				continue;
			}
			pieces.Add( piece );
		}
		for( int i = 0; i < _num && pieces.Count > 0; i++ ) {
			int pick = random( 0, pieces.Count );
			setPieceCondition( pieces[ pick ], condition, _point, _turn );
			pieces.RemoveAt( pick );
		}
	}

	/// <summary>
	/// Erases up to _num pieces of the target attribute (any piece for 0).
	/// </summary>
	private void actionSkillPieceErase( int _targetAttribute, int _tribe, int _resultAttribute, int _num ) {
		gb2Puzzle._PZL_TYPE target = getSkillTargetType( (masterDataManager.SKILL_TARGET_ATTRIBUTE)_targetAttribute );
		List<int> pieces = new List<int>();
		foreach( int piece in getSkillNormalPieceList() ) {
			if( target == gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE || pzl[ piece ].type == target ) {
				pieces.Add( piece );
			}
		}
		erasePieces( pieces, _num );
	}

	/// <summary>
	/// Erases up to _num pieces of the target enemy's attribute.
	/// </summary>
	private void actionSkillTargetEnemyAttributePieceErase( int _unit, int _enemy, int _targetType, int _num ) {
		if( _enemy < 0 ) {
			return;
		}
		gb2Puzzle._PZL_TYPE target = getMonsterAttributeEggType( getTargetEnemyAttribute( _enemy ) );
		List<int> pieces = new List<int>();
		foreach( int piece in getSkillNormalPieceList() ) {
			if( pzl[ piece ].type == target ) {
				pieces.Add( piece );
			}
		}
		erasePieces( pieces, _num );
	}

	private void erasePieces( List<int> _pieces, int _num ) {
		bool erase = false;
		for( int i = 0; i < _num && _pieces.Count > 0; i++ ) {
			int pick = random( 0, _pieces.Count );
			setPlayerUnitPieceCharge( ref turnBattlePlayer, _pieces[ pick ], pzl[ _pieces[ pick ] ].getWorldPos().x, pzl[ _pieces[ pick ] ].getWorldPos().y );
			deleteCountPieceAttribute( pzl[ _pieces[ pick ] ].type );
			targetIndexPieceErase( _pieces[ pick ], coreBreakRegularEffectParticlePrefab, 0 );
			_pieces.RemoveAt( pick );
			erase = true;
		}
		if( erase ) {
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_DELETE1, false, false, 3 );
		}
	}

	/// <summary>
	/// Refreshes up to _num pieces with a state (the target type's) and gives them the result
	/// attribute's colour.
	/// </summary>
	private void actionSkillPieceRefreshChangeColor( int _targetType, int _resultAttribute, int _num, bool _changeAnimeState ) {
		gb2Puzzle._PZL_TYPE result = getSkillTargetType( (masterDataManager.SKILL_TARGET_ATTRIBUTE)_resultAttribute );
		setSkillPieceTargetList( _targetType );
		bool refresh = false;
		for( int i = 0; i < _num && skillPieceTargetList.Count > 0; i++ ) {
			int pick = random( 0, skillPieceTargetList.Count );
			int piece = skillPieceTargetList[ pick ];
			skillPieceTargetList.RemoveAt( pick );
			deletePieceObject( piece );
			addScoreBreakCoreCountPieceCondition( pzl[ piece ].conditionType );
			pzl[ piece ].statusRefresh();
			if( result != gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE ) {
				skillChangePuzzle( piece, result, _changeAnimeState );
			}
			loadEffectDataParticle( pieceRefreshEffectParticlePrefab, pzl[ piece ].getWorldPos().x, pzl[ piece ].getWorldPos().y, 1.0f, false );
			refreshPieceCount++;
			allRefreshPieceCount++;
			refresh = true;
		}
		if( refresh ) {
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3 );
		}
	}

	/// <summary>
	/// Every piece of the board (with _condition also those with a state, their state cleared)
	/// gets a new colour that makes no match.
	/// </summary>
	private void actionSkillBoardRefresh( bool _condition ) {
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				int piece = pzlMas[ x ][ y ].pzl;
				if( piece == -1 || checkBrokenSpace( piece ) || checkEnemyCore( pzl[ piece ].type, true ) ) {
					continue;
				}
				if( pzl[ piece ].conditionType != gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_NORMAL ) {
					if( !_condition ) {
						continue;
					}
					deletePieceObject( piece );
					pzl[ piece ].statusRefresh();
				}
				pzl[ piece ].setRefresh( getNotAdjacentColor( x, y ) );
			}
		}
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3 );
	}

	/// <summary>
	/// Sorts the board's normal pieces by colour, column by column.
	/// </summary>
	private void actionSkillBoardPieceSorting() {
		List<int> cells = new List<int>();
		List<gb2Puzzle._PZL_TYPE> types = new List<gb2Puzzle._PZL_TYPE>();
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				int piece = pzlMas[ x ][ y ].pzl;
				if( piece == -1 || checkBrokenSpace( piece ) || checkEnemyCore( pzl[ piece ].type, true ) || checkNotTargetPieceCondition( piece ) ) {
					continue;
				}
				cells.Add( piece );
				types.Add( pzl[ piece ].type );
			}
		}
		types.Sort();
		for( int i = 0; i < cells.Count; i++ ) {
			if( pzl[ cells[ i ] ].type != types[ i ] ) {
				skillChangePuzzle( cells[ i ], types[ i ], true );
			}
		}
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3 );
	}

	/// <summary>
	/// Gives the board's normal pieces the five colours in equal numbers, in random places.
	/// </summary>
	private void actionSkillBoardEqualityRefresh() {
		List<int> cells = getSkillNormalPieceList();
		for( int i = 0; cells.Count > 0; i++ ) {
			int pick = random( 0, cells.Count );
			gb2Puzzle._PZL_TYPE type = (gb2Puzzle._PZL_TYPE)( i % 5 );
			if( pzl[ cells[ pick ] ].type != type ) {
				pzl[ cells[ pick ] ].setRefresh( type );
			}
			cells.RemoveAt( pick );
		}
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3 );
	}

	/// <summary>
	/// Makes up to _num normal pieces into the party's cores (11 attack, 12 barrier, 13 heal, 15
	/// colour seal) of _point that last _turn turns.
	/// </summary>
	private void actionSkillCoreCreate( int _unit, int _targetType, int _turn, int _point, int _num, int _attribute ) {
		List<int> pieces = getSkillNormalPieceList();
		bool create = false;
		for( int i = 0; i < _num && pieces.Count > 0; i++ ) {
			int pick = random( 0, pieces.Count );
			int piece = pieces[ pick ];
			pieces.RemoveAt( pick );
			deletePieceObject( piece );
			if( _targetType == 12 ) {
				pzl[ piece ].setPlayerCoreBarrier( _turn, _point, BattlePlayer.playerFlag );
			} else if( _targetType == 13 ) {
				pzl[ piece ].setPlayerCoreHeal( _turn, _point, BattlePlayer.playerFlag );
			} else if( _targetType == 15 ) {
				pzl[ piece ].setPlayerCoreColorSealed( _turn, getMonsterAttributeEggType( (monsterMasterData.MONSTER_ATTRIBUTE)_attribute ), _point, BattlePlayer.playerFlag );
			} else {
				pzl[ piece ].setPlayerCoreAttack( _turn, _point, BattlePlayer.playerFlag );
			}
			setEffectDataParticle( pieceChangeColorEffectData, pzl[ piece ].getWorldPos().x, pzl[ piece ].getWorldPos().y, 2.0f );
			create = true;
		}
		if( create ) {
			actionSkillCoreUpdate = true;
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE, false, false, 3 );
		}
	}

	/// <summary>
	/// Deals _point to up to _num random enemy cores; a core with no life left breaks.
	/// </summary>
	private void actionSkillCoreDamage( int _unit, int _num, int _point ) {
		setSkillCoreTargetList( 0 );
		bool hit = false;
		for( int i = 0; i < _num && skillPieceTargetList.Count > 0; i++ ) {
			int pick = random( 0, skillPieceTargetList.Count );
			int piece = skillPieceTargetList[ pick ];
			skillPieceTargetList.RemoveAt( pick );
			pzl[ piece ].coreLife -= _point;
			if( pzl[ piece ].coreLife <= 0 ) {
				coreBreakPieceCount++;
				allCoreBreakPieceCount++;
				addScoreBreakCoreCountPieceType( pzl[ piece ].type );
				addScoreActionSkillCoreDamageCount( _unit );
				targetIndexPieceErase( piece, coreBreakStrongEffectParticlePrefab, 0 );
			} else {
				if( pzl[ piece ].coreLifeMax > 0 ) {
					pzl[ piece ].hpGaugeBarObj.transform.localScale = new Vector3( (float)pzl[ piece ].coreLife / pzl[ piece ].coreLifeMax, 1f, 1f );
				}
				loadEffectDataParticle( coreBreakNormalEffectParticlePrefab, pzl[ piece ].getWorldPos().x, pzl[ piece ].getWorldPos().y, 2.0f, false );
			}
			hit = true;
		}
		if( hit ) {
			actionSkillCoreUpdate = true;
			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_OJAMA_BREAK, false, false, 3 );
		}
	}
	#endregion
}

/*
 * Applies a party's automatic abilities during battle. It hands stat-boost entries from one unit's
 * ability to the party members that qualify, folds those entries into attack and HP totals,
 * resolves turn-start and on-death ability effects, and computes attack and recovery multipliers.
 * The setAbilityStatusUp* selectors read the source unit's autoSkillData and all pass through
 * setAbilityStatusUpSingle or setAbilityStatusUpSingleOverLap into each target's skillData.
 * updateAbilityStatusUpAll then turns the stored entries into totals, so it has to run after the
 * entries are set. setAbilityUnitDead acts on justDead flags that it receives already set, and it
 * clears them. The boost getters start at 1.0 and add each percentage divided by 100.
 */
using System;
using UnityEngine;

public partial class battleMain : MonoBehaviour
{
	/// <summary>
	/// For each party member, including the source unit itself, the source's
	/// checkAbilityStatusUpAll judges the member from the ability index, the effect type, the
	/// member's attribute and its ability tribe. Each member that passes gets the ability's
	/// condition type, attribute, tribe and effect value, with an ability id of 0 and a gender of
	/// 0. _type is used only for the check.
	/// </summary>
	private	void	setAbilityStatusUpAll(ref battlePlayerData _battlePlayer, masterDataManager.AUTO_SKILL_EFFECT _type, int _unit, int _ability)
	{
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			// Atk、Hpアップ
			if( _battlePlayer.unitData[_unit].skillData.checkAbilityStatusUpAll( _ability, _type, _battlePlayer.unitData[i].attribute, _battlePlayer.unitData[i].getAbilityMonsterTribe() ) )
			{
				setAbilityStatusUpSingle( ref _battlePlayer, i, 0, 
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.ConditionType,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Attribute,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Tribe,
										  0, _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( _ability ) );
			}
		}
	}

	/// <summary>
	/// OptionValue is cast to MONSTER_GENDER and compared with each member's gender through
	/// checkGender. For a match, attribute and tribe go in as 0, and OptionValue itself fills the
	/// gender slot (the seventh argument) of setAbilityStatusUpSingle.
	/// </summary>
	private	void	setAbilityStatusUpAllTargetGender(ref battlePlayerData _battlePlayer, int _unit, int _ability)
	{
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			// Atk、Hpアップ
			if( _battlePlayer.unitData[_unit].skillData.checkGender( 
					(monsterMasterData.MONSTER_GENDER)_battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.OptionValue, _battlePlayer.unitData[i].gender ) )
			{
				setAbilityStatusUpSingle( ref _battlePlayer, i, 0, 
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.ConditionType,
										  0,0, _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.OptionValue,
										  _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( _ability ) );
			}
		}
	}

	/// <summary>
	/// Here OptionValue is treated as an ability id. Each member whose own skillData.checkAbilityId
	/// accepts it gets the boost, and the entry also carries the source ability's AbilityId.
	/// </summary>
	private	void	setAbilityStatusUpLearnAbility(ref battlePlayerData _battlePlayer, int _unit, int _ability)
	{
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			// Atk、Hpアップ
			if( _battlePlayer.unitData[i].skillData.checkAbilityId( _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.OptionValue ) )
			{
				setAbilityStatusUpSingle( ref _battlePlayer, i,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.AbilityId,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.ConditionType,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Attribute,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Tribe,
										  0, _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( _ability ) );
			}
		}
	}

	/// <summary>
	/// Uses the same selection as setAbilityStatusUpLearnAbility but stores through the OverLap
	/// path, which takes no ability id.
	/// </summary>
	private	void	setAbilityStatusUpLearnAbilityOverLap(ref battlePlayerData _battlePlayer, int _unit, int _ability)
	{
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			// Atk、Hpアップ
			if( _battlePlayer.unitData[i].skillData.checkAbilityId( _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.OptionValue ) )
			{
				setAbilityStatusUpSingleOverLap( ref _battlePlayer, i,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.ConditionType,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Attribute,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Tribe,
										  0, _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( _ability ) );
			}
		}
	}

	/// <summary>
	/// Selects members whose monsterCategoryID equals the ability's OptionValue, and passes the
	/// ability's AbilityId along with the boost.
	/// </summary>
	private	void	setAbilityStatusUpTargetMonsterCategoryId(ref battlePlayerData _battlePlayer, int _unit, int _ability)
	{
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			// Atk、Hpアップ
			if( _battlePlayer.unitData[i].monsterCategoryID == _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.OptionValue )
			{
				setAbilityStatusUpSingle( ref _battlePlayer, i,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.AbilityId,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.ConditionType,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Attribute,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Tribe,
										  0, _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( _ability ) );
			}
		}
	}

	/// <summary>
	/// Uses the same category match as the method above but stores through the OverLap path, which
	/// takes no ability id.
	/// </summary>
	private	void	setAbilityStatusUpTargetMonsterCategoryIdOverLap(ref battlePlayerData _battlePlayer, int _unit, int _ability)
	{
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			// Atk、Hpアップ
			if( _battlePlayer.unitData[i].monsterCategoryID == _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.OptionValue )
			{
				setAbilityStatusUpSingleOverLap( ref _battlePlayer, i,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.ConditionType,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Attribute,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Tribe,
										  0, _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( _ability ) );
			}
		}
	}

	/// <summary>
	/// OptionValue acts as a minimum for _attributeNum. Only the source unit itself receives the
	/// boost. Example: with OptionValue 3, an _attributeNum of 4 applies the boost, while 2 applies
	/// nothing.
	/// </summary>
	private	void	setAbilityStatusUpAttributeNumAbilitySingle(ref battlePlayerData _battlePlayer, int _unit, int _ability, int _attributeNum)
	{
		if( _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.OptionValue <= _attributeNum )
		{
			setAbilityStatusUpSingle( ref _battlePlayer, _unit,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.AbilityId,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.ConditionType,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Attribute,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Tribe,
										  0, _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( _ability ) );
		}
	}

	/// <summary>
	/// Uses the same threshold test as the Single variant. When it passes, every party member gets
	/// the boost, with no filter per member.
	/// </summary>
	private	void	setAbilityStatusUpAttributeNumAbility(ref battlePlayerData _battlePlayer, int _unit, int _ability, int _attributeNum)
	{
		if( _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.OptionValue <= _attributeNum )
		{
			for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
			{
				setAbilityStatusUpSingle( ref _battlePlayer, i,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.AbilityId,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.ConditionType,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Attribute,
										  _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.Tribe,
										  0, _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( _ability ) );
			}
		}
	}

	/// <summary>
	/// A thin forwarder. The ability id goes through unchanged, and 0 is passed when the entry is
	/// not tied to an ability.
	/// </summary>
	private	void	setAbilityStatusUpSingle(ref battlePlayerData _battlePlayer, int _unit, int _abilityId, int _conditionType, int _attribute, int _tribe, int _gender, int _effectValue)
	{
		_battlePlayer.unitData[_unit].skillData.setAbilityStatusUpAllList( _abilityId, _conditionType, _attribute, _tribe, _gender, _effectValue );
	}

	/// <summary>
	/// The OverLap store has no ability-id parameter, so entries made through it carry only
	/// condition, attribute, tribe, gender and value.
	/// </summary>
	private	void	setAbilityStatusUpSingleOverLap(ref battlePlayerData _battlePlayer, int _unit, int _conditionType, int _attribute, int _tribe, int _gender, int _effectValue)
	{
		_battlePlayer.unitData[_unit].skillData.setAbilityStatusUpAllListOverLap( _conditionType, _attribute, _tribe, _gender, _effectValue );
	}

	/// <summary>
	/// Sorts each unit's stored entries by conditionType: 2 adds to attack, 1 adds to HP, and 12
	/// adds to both. Other types are ignored. Example: entries (2,10), (1,5) and (12,3) add 13 to
	/// abilityAtkUpAll and 8 to abilityHpUpAll. The method adds onto whatever the totals already
	/// hold, and nothing here zeroes them first.
	/// </summary>
	private void	updateAbilityStatusUpAll(ref battlePlayerData _battlePlayer)
	{
		int i, j;

		for( i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			for( j = 0; j < _battlePlayer.unitData[i].skillData.abilityStatusUpAllList.Count; j++ )
			{
				if( _battlePlayer.unitData[i].skillData.abilityStatusUpAllList[j].conditionType == 2 )
				{
					_battlePlayer.unitData[i].skillData.abilityAtkUpAll += _battlePlayer.unitData[i].skillData.abilityStatusUpAllList[j].point;
                }
                else if(_battlePlayer.unitData[i].skillData.abilityStatusUpAllList[j].conditionType == 1)
                {
					_battlePlayer.unitData[i].skillData.abilityHpUpAll += _battlePlayer.unitData[i].skillData.abilityStatusUpAllList[j].point;
                }
                else if(_battlePlayer.unitData[i].skillData.abilityStatusUpAllList[j].conditionType == 12)
				{
					_battlePlayer.unitData[i].skillData.abilityAtkUpAll += _battlePlayer.unitData[i].skillData.abilityStatusUpAllList[j].point;
					_battlePlayer.unitData[i].skillData.abilityHpUpAll += _battlePlayer.unitData[i].skillData.abilityStatusUpAllList[j].point;
                }
                // This runs inside the entry loop, so unitMaxHp ends up holding the getHp result
                // taken after the last entry. A unit with an empty list keeps its previous
                // unitMaxHp.
                _battlePlayer.unitData[i].unitMaxHp = _battlePlayer.unitData[i].getHp();
            }
		}
	}

	/// <summary>
	/// Every member receives the source ability's OptionValue and effect value. There is no filter
	/// here; any selection happens inside skillData.setAbilitySkillEffectValueUp.
	/// </summary>
	private	void	setAbilitySkillEffectValueUp(ref battlePlayerData _battlePlayer, int _unit, int _ability)
	{
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			_battlePlayer.unitData[i].skillData.setAbilitySkillEffectValueUp( _battlePlayer.unitData[_unit].skillData.abilityList[_ability].autoSkillData.OptionValue, _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( _ability ) );
		}
	}


	/// <summary>
	/// Threat only fires while m_floorMoveFirstTurn is set. Each unit holding the threat ability
	/// rolls once. A success delays every entry in enemyList by 1 and makes the method return true.
	/// The slow sound plays once no matter how many units succeed.
	/// </summary>
	private	bool	setAbilityTurnStart(ref battlePlayerData _battlePlayer)
	{
		bool				retValue = false;
		int					work;
		bool				skillFlag = false;

		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			// 脅威
			if( m_floorMoveFirstTurn && _battlePlayer.unitData[i].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_THREAT) )
			{
				work = random( 0, 100 );
				// The comparison is inclusive, so a roll equal to the threat value still triggers.
				// Example: with a threat value of 30, a roll of 30 succeeds and a roll of 31 does
				// not.
				if( work <= _battlePlayer.unitData[i].skillData.getAbilityThreatValue() )
				{
					for( int k = 0; k < enemyList.Count; k++ )
					{
                        unitActionSKillEnemyDelay( k, 1, false, true );
						// The sound flag is set only inside the enemy loop. With an empty
						// enemyList, a successful roll still returns true but plays no sound.
						skillFlag = true;
					}
					retValue = true;
				}
			}
		}
		if(skillFlag)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_SLOW, false, false, 3);
		}
		return retValue;
	}

	/// <summary>
	/// The continuous-attack value is derived from the party's pzlMatch. Only a positive result
	/// overwrites attackNum; 0 or less leaves the existing attack count alone.
	/// </summary>
	private	void	setAbilityAttack(ref battlePlayerData _battlePlayer, int _unit)
	{
		// 連撃
		if( _battlePlayer.unitData[_unit].skillData.checkAbility(masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_CONTINUOUS_ATTACK) )
		{
			int work = _battlePlayer.unitData[_unit].skillData.getAbilityContinuousAttackValue( _battlePlayer.pzlMatch );
			if( work > 0 )
			{
				_battlePlayer.unitData[_unit].attackNum = work;
			}
		}
	}

	/// <summary>
	/// Handles units flagged justDead in this order: reset the recovery accumulators, check the
	/// seal, handle common destiny, handle revival, run the per-death effects, apply the gathered
	/// inheritance and recovery to survivors, then play one sound per effect kind. Each death is
	/// meant to be handled once, because justDead is cleared along the way.
	/// </summary>
	private	void	setAbilityUnitDead(ref battlePlayerData _battlePlayer, int _enemy, int _changeEnemy = -1)
	{
		int						inheritancePlus = 0;
		int						inheritance;
		int						power;
		int						damage;
		int						setEnemy;
		int						skillAttribute, skillTribe;
		bool					inheritanceFlag = false, enemyDelayFlag = false, enemyAtkWeakeningFlag = false, groupRecoverLargrEffectFlag = false, recoverFlag = false, reviveFlag = false;

		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			// Recovery values are gathered afresh in each call from the deaths it handles. Without
			// this reset, an earlier call's amounts would be healed again.
			_battlePlayer.unitData[i].skillData.abilityRecoverValue = 0;
			_battlePlayer.unitData[i].skillData.abilityRecoverEffectLarge = false;
		}

		// When death abilities are sealed, no on-death effect runs. justDead is still cleared, so
		// these deaths cannot trigger on a later call.
		if(checkAbilityUnitDeadSealed(ref _battlePlayer))
		{
			for(int i = 0; i < _battlePlayer.unitData.Length; i++)
			{
				_battlePlayer.unitData[i].justDead = false;
			}
			return;
		}

		// 命運共同体の死亡時の処理
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			if( _battlePlayer.unitData[i].checkDead() == false )			// 生きていれば
			{
				continue;
			}
			// The first just-dead unit with common destiny passes control to abilityCommonDestiny
			// and returns. Revival, inheritance, recovery and the sounds below are all skipped,
			// and the justDead flags are not cleared here.
			if( _battlePlayer.unitData[i].justDead )						// 直前に死んでいれば
			{
				if( _battlePlayer.unitData[i].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_COMMON_DESTINY ) )
				{
					abilityCommonDestiny(ref _battlePlayer);
					return;
				}
			}
		}

		// 復活
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			if( _battlePlayer.unitData[i].checkDead() == false )			// 生きていれば
			{
				continue;
			}
			if( _battlePlayer.unitData[i].justDead )						// 直前に死んでいれば
			{
				// Each revive ability on a just-dead unit is gated by checkAbilityUse(j, 1). The
				// targets are all currently dead members that pass the attribute and tribe filter,
				// and that can include the reviving unit itself.
				for( int j = 0; j < _battlePlayer.unitData[i].skillData.abilityList.Count; j++ )
				{
					if( _battlePlayer.unitData[i].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DEAD_ALL_REVIVE ) )
					{
						if( ! _battlePlayer.unitData[i].skillData.checkAbilityUse( j, 1 ) )	{ continue; }
						
						damage = _battlePlayer.unitData[i].skillData.getAbilityEffectValue(j);
						if( damage > 0 )
						{
							skillAttribute = _battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.Attribute;
							skillTribe = _battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.Tribe;
							for( int k = 0; k < _battlePlayer.unitData.Length; k++ )
							{
								if( _battlePlayer.unitData[k].checkDead() == false )		// 生きていれば
								{
									continue;
								}

								if( !checkSkillTarget( (int)_battlePlayer.unitData[k].attribute, (int)_battlePlayer.unitData[k].getMonsterTribe(), skillAttribute, skillTribe ) )	{ continue; }
								
								// 最大体力を最新の状態にしておく
								_battlePlayer.unitData[k].refreshHpLimitLower();
								// The effect value is turned into revive HP by getSkillParam
								// against the target's freshly refreshed maximum HP.
								power = getSkillParam( _battlePlayer.unitData[k].unitMaxHp, damage );
								_battlePlayer.unitData[k].revive(power);
								loadEffectDataParticle( reviveEffectPrefab, _battlePlayer.unitData[k].getWorldPos().x, _battlePlayer.unitData[k].getWorldPos().y, 2.0f, false );
								reviveFlag = true;
								// A revived unit is alive and no longer just dead, so the next
								// loop skips it. It then triggers no inheritance, recovery or
								// enemy effects.
								_battlePlayer.unitData[k].justDead = false;
							}
							// The use is counted once per activation, after the target loop. It
							// counts even if no dead unit passed the filter.
							_battlePlayer.unitData[i].skillData.addAbilityUseCount( j );
						}
					}
				}
			}
		}

		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			if( _battlePlayer.unitData[i].checkDead() == false )			// 生きていれば
			{
				continue;
			}
			if( _battlePlayer.unitData[i].justDead )						// 直前に死んでいれば
			{
				// 遺産
				if( _battlePlayer.unitData[i].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_INHERITANCE ) )
				{
					inheritance = _battlePlayer.unitData[i].skillData.getAbilityInheritanceValue();
					// Inheritance scales with level and soul, capped by max level. Example: level
					// 50, soul 10 and max level 99 give power 162 and cap 300. A base of 30 then
					// becomes 30×162/300 = 16.2, truncated to 16. Only the largest result among
					// the dead units is kept; results are not summed.
					power = 100 + ( 1 + _battlePlayer.unitData[i].monsterLv ) + ( 1 + _battlePlayer.unitData[i].soul );
					damage = 200 + ( 1 + _battlePlayer.unitData[i].monsterMaxLv );
					if( power > damage )						{ power = damage; }			// 補正最大値を超えた場合は最大値にする

					inheritance = (int)((float)inheritance * (float)power / damage);
					if( inheritancePlus < inheritance )
					{
						inheritancePlus = inheritance;
					}
				}

				// HP回復
				if( _battlePlayer.unitData[i].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DEAD_PARTY_RECOVER ) )
				{
					damage = _battlePlayer.unitData[i].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DEAD_PARTY_RECOVER );
					if( damage > 0 )
					{
						// skillAttribute is reused here to hold the animation level. A level above
						// 1 marks every living recipient, and the overall sound, as the large
						// heal.
						skillAttribute = _battlePlayer.unitData[i].skillData.getAbilityAnimationLevel( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DEAD_PARTY_RECOVER );
						for( int k = 0; k < _battlePlayer.unitData.Length; k++ )
						{
							if( _battlePlayer.unitData[k].checkDead() )				{ continue; }

							if( skillAttribute > 1 )
							{
								groupRecoverLargrEffectFlag = true;
								_battlePlayer.unitData[k].skillData.abilityRecoverEffectLarge = true;
							}
							// Amounts add up across several dying units. Example: two deaths of 20
							// each give every survivor 40, which is applied later in one heal.
							_battlePlayer.unitData[k].skillData.abilityRecoverValue += damage;
						}
					}
				}

				// 以下、対戦相手のスキルが必要
				setEnemy = _enemy;
				// The effects below need an opposing target. An _enemy of -1 skips them.
				if( setEnemy != -1 )
				{
					// 敵ディレイ
					if( _battlePlayer.unitData[i].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DEAD_ENEMY_DELAY ) )
					{
						damage = _battlePlayer.unitData[i].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DEAD_ENEMY_DELAY );
						if( damage > 0 )
						{
							// The delay applies only when the opponent is not a player party.
							if( ! checkTargetEnemyPlayer() )
							{
								unitActionSKillEnemyDelay( setEnemy, damage, false, true );
								enemyDelayFlag = true;
							}
						}
					}

					// 敵攻撃弱化
					if( _battlePlayer.unitData[i].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DEAD_ENEMY_ATK_WEAKENING ) )
					{
						damage = _battlePlayer.unitData[i].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DEAD_ENEMY_ATK_WEAKENING );
						if( damage > 0 )
						{
							// Against a player party, the weakening goes to BattlePlayer's unit at
							// index setEnemy. Only the enemyList branch sets the flag that plays
							// the debuff sound.
							if( checkTargetEnemyPlayer() )
							{
								BattlePlayer.unitData[setEnemy].skillData.setActionSkillAttackWeakening( damage );
								loadEffectDataParticle( damageUpEffectPrefab, BattlePlayer.unitData[setEnemy].getWorldPos().x, BattlePlayer.unitData[setEnemy].getWorldPos().y, 2.0f, false );
							}
							else
							{
								enemyList[setEnemy].setAttackWeakening( damage );
								loadEffectDataParticle( damageUpEffectPrefab, enemyList[setEnemy].getWorldPos().x, enemyList[setEnemy].getWorldPos().y, 2.0f, false );
								enemyAtkWeakeningFlag = true;
							}
						}
					}
				}
			}
			// Cleared for every unit this loop reaches, dead or alive, so each death runs its
			// effects only once.
			_battlePlayer.unitData[i].justDead = false;
		}

		// 遺産
		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			// Only survivors receive the gathered inheritance attack-up and party recovery.
			if( _battlePlayer.unitData[i].checkDead() )				{ continue; }

			if( inheritancePlus > 0 )
			{
				_battlePlayer.unitData[i].skillData.setActionSkillAttackUp( inheritancePlus, false );
				inheritanceFlag = true;
			}
			if( _battlePlayer.unitData[i].skillData.abilityRecoverValue > 0 )
			{
				// The accumulated amount and the large-effect flag are applied in a single
				// unitActionSkillRatioRecover call per unit.
				unitActionSkillRatioRecover( ref _battlePlayer, i, _battlePlayer.unitData[i].skillData.abilityRecoverValue, _battlePlayer.unitData[i].skillData.abilityRecoverEffectLarge );
				recoverFlag = true;
			}
		}

		// Each sound plays at most once per call, however many units contributed to its effect.
		if(inheritanceFlag)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3);
		}
		if(enemyDelayFlag)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_SLOW, false, false, 3);
		}
		if(enemyAtkWeakeningFlag)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_OJAMA_DAMAGE, false, false, 3);
		}
		if( recoverFlag )
		{
			if( groupRecoverLargrEffectFlag )
			{
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_LARGE, false, false, 3);
			}
			else
			{
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL, false, false, 3);
			}
		}
		if( reviveFlag )
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_REVIVE, false, false, 3);
		}
	}

	/// <summary>
	/// Starts at 1.0 and adds each applicable bonus as a percentage divided by 100. Example: latent
	/// energy 20 plus concentration 30 gives 1.5. The gender killer-down value is subtracted last,
	/// and the result is clamped at 0. _skill adds the weather skill bonus but excludes strife and
	/// berserk. _isPlayerDamage decides where killer ids are recorded.
	/// </summary>
	private float getAbilityAttackBoost(ref battlePlayerData _battlePlayer, int _unit, int _enemy, monsterMasterData.MONSTER_ATTRIBUTE _targetAttribute, monsterMasterData.MONSTER_TRIBE _targetTribe, monsterMasterData.MONSTER_GENDER _targetGender, bool _skill, bool _isPlayerDamage)
	{
		float			retValue = 1.0f;
		int				work = 0;
		int				work2 = 0;
		int				work3 = 0;

		// 潜在エナジー
		if( _battlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_LATENT_ENERGY ) )
		{
			// HP percentage truncated to an int. Example: 350 of 1000 HP gives 35.
			int hpNow = (int)(_battlePlayer.unitData[_unit].unitHp * 100.0f / _battlePlayer.unitData[_unit].unitMaxHp);
			work = _battlePlayer.unitData[_unit].skillData.getAbilityLatentEnergy( hpNow );
			retValue += work / 100.0f;
		}

		// 復讐者
		if( _battlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_REVENGER ) )
		{
			// Scales per dead party member. Example: a value of 10 with 2 dead gives 20, which
			// adds 0.2.
			int deadNum = getDeadUnitNum(ref _battlePlayer);
			if( deadNum > 0 )
			{
				work = _battlePlayer.unitData[_unit].skillData.getAbilityRevenger();
				work = work * deadNum;
				retValue += work / 100.0f;
			}
		}

		// ワールド意趣
		if( abilityWorldOfRevenge > 0 )
		{
			// The world revenge field applies to every attacker, whatever abilities the attacker
			// has, once anyone in the party is dead.
			int deadNum = getDeadUnitNum(ref _battlePlayer);
			if(deadNum > 0)
			{
				work = abilityWorldOfRevenge * deadNum;
				retValue += work / 100.0f;
			}
		}

		//	不屈
		if( _battlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_FERVOR ) )
		{
			int hpNow = (int)(_battlePlayer.unitData[_unit].unitHp * 100.0f / _battlePlayer.unitData[_unit].unitMaxHp);
			work = _battlePlayer.unitData[_unit].skillData.getAbilityFervor( hpNow );
			retValue += work / 100.0f;
		}

		// 集中
		if( _battlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_CONCENTRATION ) )
		{
			if( _battlePlayer.unitData[_unit].unitHp >= _battlePlayer.unitData[_unit].unitMaxHp )		// HPが最大値の場合
			{
				work = _battlePlayer.unitData[_unit].skillData.getAbilityConcentrationValue();
				retValue += work / 100.0f;
			}
		}
		// 協力攻撃
		if( _battlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_COOPERATION_ATTACK ) )
		{
			work2 = 0;
			for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
			{
				if( _battlePlayer.unitData[i].skillData.cooperationFlag )
				{
					work2++;
				}
			}
			// Needs at least four units with cooperationFlag set, and the attacker itself counts
			// if it is flagged.
			if( work2 >= 4 )
			{
				work = _battlePlayer.unitData[_unit].skillData.getAbilityCooperationAttackValue();
				retValue += work / 100.0f;
			}
		}

		// 武勇発揚
		if( checkTargetEnemyPlayer() )
		{
			if( _battlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_ENEMY_PARTY_SUPPORT_ATK_UP_ARENA ) )
			{
				// This bonus is checked only against a player opponent, and it tests the opposing
				// party (turnBattleEnemyPlayer), not the attacker's own party.
				if( checkPartyStrength(ref turnBattleEnemyPlayer) )
				{
					work = _battlePlayer.unitData[_unit].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_ENEMY_PARTY_SUPPORT_ATK_UP_ARENA );
					retValue += work / 100.0f;
				}
			}
		}

		// 特性アビリティアタック
		for( int i = 0; i < _battlePlayer.unitData[_unit].skillData.abilityList.Count; i++ )
		{
			// キラー
			if( _battlePlayer.unitData[_unit].skillData.checkAbilitySingle( i, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_KILLER ) )
			{
				work = _battlePlayer.unitData[_unit].skillData.getAbilityKillerValue( i,  _targetAttribute, _targetTribe );
				monsterMasterData.MONSTER_ATTRIBUTE	targetAttribute = (monsterMasterData.MONSTER_ATTRIBUTE)_battlePlayer.unitData[_unit].skillData.abilityList[i].autoSkillData.Attribute;
				monsterMasterData.MONSTER_TRIBE		targetTribe = (monsterMasterData.MONSTER_TRIBE)_battlePlayer.unitData[_unit].skillData.abilityList[i].autoSkillData.Tribe;
				// A positive party killer-up value scales the killer bonus as a percentage.
				// Example: a killer value of 40 with 150 gives 60.
				work3 = getAbilityKillerUpValueParty( ref _battlePlayer, _targetAttribute, _targetTribe, targetAttribute, targetTribe );
				if( work3 > 0 )
				{
					work = (int)((float)work * (float)work3 / 100.0f);
				}
				// The killer id is recorded on the target only when the bonus is positive. The
				// value itself is still added below even when it is 0.
				if( work > 0 )
				{
					if( _isPlayerDamage == false )
					{
						enemyList[_enemy].killerAbilityIdList.Add(_battlePlayer.unitData[_unit].skillData.abilityList[i].autoSkillId);
					}
					else
					{
						BattleEnemyPlayer.unitData[_enemy].killerAbilityIdList.Add( _battlePlayer.unitData[_unit].skillData.abilityList[i].autoSkillId );
					}
				}
				retValue += work / 100.0f;
			}

			// モンスター指定討滅力アップ
			if( _battlePlayer.unitData[_unit].skillData.checkAbilitySingle( i, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_POWUP_PARTY_MONSTER ) )
			{
				if( checkPartyTargetMonsterId(ref _battlePlayer, _battlePlayer.unitData[_unit].skillData.abilityList[i].autoSkillData.OptionValue) )
				{
					work = _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( i );
					retValue += work / 100.0f;
				}
			}

			// 指定性別キラー
			if( _battlePlayer.unitData[_unit].skillData.checkAbilitySingle( i, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_GENDER_KILLER ) )
			{
				if( _battlePlayer.unitData[_unit].skillData.checkGender( (monsterMasterData.MONSTER_GENDER)_battlePlayer.unitData[_unit].skillData.abilityList[i].autoSkillData.OptionValue, _targetGender ) )
				{
					work = _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( i );
					if( work > 0 )
					{
						if( _isPlayerDamage == false )
						{
							enemyList[_enemy].killerAbilityIdList.Add(_battlePlayer.unitData[_unit].skillData.abilityList[i].autoSkillId);
						}
						else
						{
							BattleEnemyPlayer.unitData[_enemy].killerAbilityIdList.Add( _battlePlayer.unitData[_unit].skillData.abilityList[i].autoSkillId );
						}
					}
					retValue += work / 100.0f;
				}
			}

			
			// 指定種族のモンスターを含むパーティーのとき、攻撃力アップ
			if( _battlePlayer.unitData[_unit].skillData.checkAbilitySingle( i, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_POWUP_PARTY_TARGET_TRIBE ) )
			{
				// checkPartyTargetTribe receives the ability index along with the ability's tribe.
				if( checkPartyTargetTribe( ref _battlePlayer, i, _battlePlayer.unitData[_unit].skillData.abilityList[i].autoSkillData.Tribe) )
				{
					work = _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( i );
					retValue += work / 100.0f;
				}
			}

			if( _skill )
			{
				// 天候属性のスキル使用時、攻撃力アップ
				if( _battlePlayer.unitData[_unit].skillData.checkAbilitySingle(i, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_WEATHER_GOOD_SKILL_UP_BAD_SKILL_SEALED))
				{
					// The stage weather, cast to int, must equal the ability's Attribute value for
					// the skill bonus to apply.
					if((int)m_stageWeather == _battlePlayer.unitData[_unit].skillData.abilityList[i].autoSkillData.Attribute )
					{
						work = _battlePlayer.unitData[_unit].skillData.getAbilityEffectValue( i );
						retValue += work / 100.0f;
					}
				}
			}
		}

		// 挑戦
		if( _battlePlayer.abilityHardModeAttackUp > 0 )
		{
			// A party-wide bonus that is added to every unit's attack.
			retValue += _battlePlayer.abilityHardModeAttackUp / 100.0f;
		}

		// 天候
		if( _skill == false )
		{
			// ワールド戦乱
			if( abilityWorldOfStrife > 0 )
			{
				// Strife and berserk apply only to normal attacks, when _skill is false.
				retValue += abilityWorldOfStrife / 100.0f;
			}

			// 暴走状態
			if( _battlePlayer.unitData[_unit].skillData.abilityBerserkAttackUp > 0 )
			{
				retValue += _battlePlayer.unitData[_unit].skillData.abilityBerserkAttackUp / 100.0f;
			}
		}

		// 性別キラーダウンアビリティ
		work = getAbilityAttackDownTargetGenderAll( _battlePlayer.unitData[_unit].gender );
		// The reduction is looked up by the attacker's own gender. The clamp keeps the multiplier
		// from going negative. Example: 1.2 minus 150 would give -0.3, so 0 is used instead.
		if( work > 0 )
		{
			retValue -= work / 100.0f;
			if( retValue <= 0.0f )
			{
				retValue = 0.0f;
			}
		}

		return retValue;
	}

	/// <summary>
	/// Ignores the attacker's party argument. It checks turnBattlePlayer and, in player-opponent
	/// battles, also turnBattleEnemyPlayer, and it keeps the larger reduction instead of summing
	/// them.
	/// </summary>
	private int getAbilityAttackDownTargetGenderAll(monsterMasterData.MONSTER_GENDER _targetGender)
	{
		int				retValue = 0;

		retValue = getAbilityAttackDownTargetGender( ref turnBattlePlayer, _targetGender );
		if( checkTargetEnemyPlayer() )
		{
			int work = getAbilityAttackDownTargetGender( ref turnBattleEnemyPlayer, _targetGender );
			if( retValue < work )
			{
				retValue = work;
			}
		}

		return retValue;
	}

	/// <summary>
	/// Only living units count, and only while the opponent is a player party; otherwise the result
	/// stays 0. The strongest matching ability wins, not the total.
	/// </summary>
	private int getAbilityAttackDownTargetGender(ref battlePlayerData _battlePlayer, monsterMasterData.MONSTER_GENDER _targetGender)
	{
		int				retValue = 0;
		int				work;

		for( int i = 0; i < _battlePlayer.unitData.Length; i++ )
		{
			if( _battlePlayer.unitData[i].checkDead() )				{ continue; }

			for( int j = 0; j < _battlePlayer.unitData[i].skillData.abilityList.Count; j++ )
			{
				if( checkTargetEnemyPlayer() && _battlePlayer.unitData[i].skillData.checkAbilitySingle( j, masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_KILLER_DOWN_TARGET_GENDER_ALL ) )
				{
					if( GameBattle2Constant.instance.checkGender( (monsterMasterData.MONSTER_GENDER)_battlePlayer.unitData[i].skillData.abilityList[j].autoSkillData.OptionValue, _targetGender ) )
					{
						work = _battlePlayer.unitData[i].skillData.getAbilityEffectValue( j );
						if( retValue < work )
						{
							retValue = work;
						}
					}
				}
			}
		}

		return retValue;
	}

	/// <summary>
	/// Example: a recover-strength value of 25 gives 1.25. A unit without the ability gets 1.0.
	/// </summary>
	private float getAbilityRecoverBoost(ref battlePlayerData _battlePlayer, int _unit)
	{
		float			retValue = 1.0f;
		int				work = 0;

		// 回復力強化
		if( _battlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_RECOVER_STRENGTH ) )
		{
			work = _battlePlayer.unitData[_unit].skillData.getAbilityRecoverStrengthValue();
			retValue += work / 100.0f;
		}

		return retValue;
	}

	/// <summary>
	/// Adds the world fog and the unit's self recover strength, then subtracts the arena enemy
	/// reduction and clamps at 0. Example: 1.0 + 0.2 + 0.1 - 0.5 gives 0.8.
	/// </summary>
	private float getAbilityRecoverBoostAll(ref battlePlayerData _battlePlayer, int _unit)
	{
		float			retValue = 1.0f;

		// ワールド霧
		if( abilityWorldOfFog > 0 )
		{
			retValue += abilityWorldOfFog / 100.0f;
		}

		// 自身の回復力強化
		if( _battlePlayer.unitData[_unit].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_RECOVER_STRENGTH_SELF ) )
		{
			int work = _battlePlayer.unitData[_unit].skillData.getAbilityTypeEffectValue( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_RECOVER_STRENGTH_SELF );
			retValue += work / 100.0f;
		}

		// 対戦相手の回復減少
		int reduce = getAbilityArenaEnemyRecoverReduce( ref _battlePlayer );
		if( reduce > 0 )
		{
			retValue -= reduce / 100.0f;
			if( retValue <= 0.0f )
			{
				retValue = 0.0f;
			}
		}

		return retValue;
	}
}

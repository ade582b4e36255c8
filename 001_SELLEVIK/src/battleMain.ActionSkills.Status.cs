/*
 * Resolves the effects of a set of action skills in battle, as partial methods of battleMain that
 * work on shared battle state: the player's units in BattlePlayer.unitData, the opposing side in
 * either BattleEnemyPlayer.unitData or enemyList as chosen by checkTargetEnemyPlayer, and the
 * puzzle grid in pzlMas and pzl. The damage skills share one pipeline. A point is derived from the
 * caster's attack power with getSkillParam, and getUnitSkillDamage turns it into damage for each
 * target. checkDamageInvalid can zero that damage, setEnemyDamage applies it, the summed result
 * goes to abilityAttackDrain, and the caster's action-skill attack-up is then cleared. Status
 * skills set or consume per-unit states such as bind, patience, sin engraving and attack or
 * defense up. Closing sounds mostly play once per cast, while setAttackHitSe runs per hit.
 */
using UnityEngine;

public partial class battleMain : MonoBehaviour
{
    /// <summary>
    /// Tries to bind the targeted enemy units for _turn turns, and acts only when
    /// checkTargetEnemyPlayer is true. Each living target rolls separately: random(0, 100) must be
    /// at or below _rate, so with _rate 30 a roll of 30 binds and 31 does not. A passing roll can
    /// still be blocked by lotAbilityStateGuard, which shows a guard effect and sound instead.
    /// </summary>
    private void actionSkillBind( int _unit, int _enemy, int _targetType, int _rate, int _turn )
    {
        int enemyCount = 0;
        // The all-enemy branch loops over every unit slot; any other target type affects only the
        // unit at _enemy.
        if ( _targetType == (int)battleEnumeratorData._SKILL_TAGET_TYPE._ENEMY_ALL )
        {
            if ( checkTargetEnemyPlayer() )
            {
                enemyCount = BattleEnemyPlayer.unitData.Length;
                for ( int i = 0; i < enemyCount; i++ )
                {
                    // Dead units are skipped before rolling, so they never use a roll or show a
                    // guard effect.
                    if ( BattleEnemyPlayer.unitData[i].checkDead() )
                    {
                        continue;
                    }

                    int rate = random( 0, 100 );
                    if ( rate <= _rate )
                    {
                        // The guard lottery runs only after the rate roll passes; when it returns
                        // true the bind is resisted and only the guard particle and sound play for
                        // that unit.
                        if ( lotAbilityStateGuard( ref turnBattleEnemyPlayer, i, ABILITY_STATE_GUARD.ABILITY_STATE_GUARD_BIND ) )
                        {
                            loadEffectDataParticle( guardEffectParticlePrefab, BattleEnemyPlayer.unitData[i].getWorldPos().x, BattleEnemyPlayer.unitData[i].getWorldPos().y, 1f, false );
                            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_GUARD, false, false, 3 );
                        }
                        else
                        {
                            // The unit's pending skill and attack are cancelled through
                            // unitSkillCancel and unitAttackCancel before setBind records the bind
                            // length.
                            unitSkillCancel( i );
                            unitAttackCancel( i );
                            BattleEnemyPlayer.unitData[i].setBind( _turn );
                        }
                    }
                }
            }
        }
        else
        {
            if ( checkTargetEnemyPlayer() )
            {
                int rate = random( 0, 100 );
                if ( rate <= _rate )
                {
                    if ( lotAbilityStateGuard( ref turnBattleEnemyPlayer, _enemy, ABILITY_STATE_GUARD.ABILITY_STATE_GUARD_BIND ) )
                    {
                        loadEffectDataParticle( guardEffectParticlePrefab, BattleEnemyPlayer.unitData[_enemy].getWorldPos().x, BattleEnemyPlayer.unitData[_enemy].getWorldPos().y, 1f, false );
                        GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_GUARD, false, false, 3 );
                    }
                    else
                    {
                        unitSkillCancel( _enemy );
                        unitAttackCancel( _enemy );
                        BattleEnemyPlayer.unitData[_enemy].setBind( _turn );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deals skill damage that grows against targets in an abnormal state: such targets get
    /// _optionPoint added to the base point. For example, with _point 100, _optionPoint 50 and a
    /// group bonus of 20, an afflicted target uses 170 and an unaffected one 120, each passed with
    /// the caster's attack power to getSkillParam.
    /// </summary>
    private void actionSkillMagicStateAbnormalUp( int _unit, int _enemy, int _targetType, int _point, int _optionPoint, int _group )
    {
        int setPoint = 0;
        int totalDamage = 0;
        int _sePieceCount = 1;
        int enemyCount = 0;
        int attackcSkillUp = 0;
        bool skillHitDrain = false;
        // The group bonus is read once from the caster's skill data and added to the point for
        // every target.
        attackcSkillUp = BattlePlayer.unitData[_unit].skillData.getAttackSkillGroupUp( _group );
        // _sePieceCount sets the hit sound tier from actionSkillAddPieceNum: 6 or more gives 3, 1
        // to 5 gives 2, and 0 or less keeps 1; for example 4 pieces gives 2.
        if ( BattlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum >= 6 )
        {
            _sePieceCount = 3;
        }
        else if ( BattlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum >= 1 )
        {
            _sePieceCount = 2;
        }

        // When checkEnemyLive(0) is false the skill ends before any damage is dealt, so no sound
        // plays and clearActionSkillAttackUp is not reached.
        if ( !checkEnemyLive( 0 ) )
        {
            return;
        }

        if ( _targetType == (int)battleEnumeratorData._SKILL_TAGET_TYPE._ENEMY_ALL )
        {
            // Called once before the loop, for all-target casts only; the single-target branch
            // never calls it.
            BattlePlayer.unitData[_unit].setActionSkillAllAttackInfo();
            // checkTargetEnemyPlayer selects BattleEnemyPlayer units when true and enemyList
            // otherwise; the count is taken once, and the same check is repeated inside the loop
            // to decide which list to index.
            if ( checkTargetEnemyPlayer() )
            {
                enemyCount = BattleEnemyPlayer.unitData.Length;
            }
            else
            {
                enemyCount = enemyList.Count;
            }

            for ( int i = 0; i < enemyCount; i++ )
            {
                // The dead check exists only for BattleEnemyPlayer units.
                if ( checkTargetEnemyPlayer() )
                {
                    if ( BattleEnemyPlayer.unitData[i].checkDead() )
                    {
                        continue;
                    }

                    if ( BattleEnemyPlayer.unitData[i].checkStateAbnormal() )
                    {
                        setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point + _optionPoint + attackcSkillUp );
                    }
                    else
                    {
                        setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point + attackcSkillUp );
                    }
                }
                else
                {
                    if ( enemyList[i].checkStateAbnormal() )
                    {
                        setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point + _optionPoint + attackcSkillUp );
                    }
                    else
                    {
                        setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point + attackcSkillUp );
                    }
                }

                int damage = 0;
                damage = getUnitSkillDamage( _unit, i, setPoint, 0, 0, false );

                // A true result from checkDamageInvalid sets the damage to 0, but setEnemyDamage
                // is still called for the target.
                if ( checkDamageInvalid( _unit, i, 0 ) )
                {
                    damage = 0;
                }

                // The return value of setEnemyDamage replaces damage, and that value is what gets
                // summed into totalDamage for the drain check.
                damage = setEnemyDamage( _unit, i, damage, _sePieceCount, false, 0, false, false, false, battleMain._DMG_VIEW_TYPE._NORMAL, false );
                setAttackHitSe( _unit );
                totalDamage += damage;
            }

            // Drain is checked once with the total across all targets; for example hits of 200, 0
            // and 150 send 350 to abilityAttackDrain.
            if ( abilityAttackDrain( ref turnBattlePlayer, _unit, totalDamage ) )
            {
                skillHitDrain = true;
            }
        }
        else
        {
            // The single-target path applies the same abnormal-state bonus rule to _enemy, without
            // a dead check.
            if ( checkTargetEnemyPlayer() )
            {
                if ( BattleEnemyPlayer.unitData[_enemy].checkStateAbnormal() )
                {
                    setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point + _optionPoint + attackcSkillUp );
                }
                else
                {
                    setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point + attackcSkillUp );
                }
            }
            else
            {
                if ( enemyList[_enemy].checkStateAbnormal() )
                {
                    setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point + _optionPoint + attackcSkillUp );
                }
                else
                {
                    setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point + attackcSkillUp );
                }
            }

            int damage = 0;
            damage = getUnitSkillDamage( _unit, _enemy, setPoint, 0, 0, false );

            if ( checkDamageInvalid( _unit, _enemy, 0 ) )
            {
                damage = 0;
            }

            damage = setEnemyDamage( _unit, _enemy, damage, _sePieceCount, false, 0, false, false, false, battleMain._DMG_VIEW_TYPE._NORMAL, false );
            setAttackHitSe( _unit );

            // Here drain receives the damage of this one hit.
            if ( abilityAttackDrain( ref turnBattlePlayer, _unit, damage ) )
            {
                skillHitDrain = true;
            }
        }

        // The caster's action-skill attack-up is cleared after every hit has been applied, on both
        // target paths.
        BattlePlayer.unitData[_unit].skillData.clearActionSkillAttackUp();

        GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_SKILL, false, false, 3 );

        // The drain sounds play once, even when several hits were summed.
        if ( skillHitDrain )
        {
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL, false, false, 3 );
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3 );
        }
    }

    /// <summary>
    /// Marks units with the patience state through setActionSkillPatience. A _targetType of 1
    /// applies it to the caster alone, with no dead check. Any other value tests each living party
    /// unit with checkSkillTargetUnit against _attribute and _tribe. The revive sound plays once if
    /// at least one unit was marked.
    /// </summary>
    private void actionSkillGrantPatience( int _unit, int _attribute, int _tribe, int _targetType )
    {
        bool buffFlag = false;
        if ( _targetType == 1 )
        {
            BattlePlayer.unitData[_unit].skillData.setActionSkillPatience();
            loadEffectDataParticle( reviveEffectPrefab, BattlePlayer.unitData[_unit].getWorldPos().x, BattlePlayer.unitData[_unit].getWorldPos().y, 2f, false );
            buffFlag = true;
        }
        else
        {
            for ( int i = 0; i < BattlePlayer.unitData.Length; i++ )
            {
                if ( BattlePlayer.unitData[i].checkDead() )
                {
                    continue;
                }

                if ( checkSkillTargetUnit( i, _targetType, _attribute, _tribe ) )
                {
                    BattlePlayer.unitData[i].skillData.setActionSkillPatience();
                    loadEffectDataParticle( reviveEffectPrefab, BattlePlayer.unitData[i].getWorldPos().x, BattlePlayer.unitData[i].getWorldPos().y, 2f, false );
                    buffFlag = true;
                }
            }
        }

        if ( buffFlag )
        {
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_REVIVE, false, false, 3 );
        }
    }

    /// <summary>
    /// Places the sin-engraving mark on targets without dealing damage;
    /// actionSkillSinEngravedDamage reads and clears it. BattleEnemyPlayer units keep the mark in
    /// skillData and dead ones are skipped, while enemyList entries keep it on the entry itself. No
    /// sound or effect plays here.
    /// </summary>
    private void actionSkillSinEngraved( int _unit, int _enemy, int _targetType )
    {
        int enemyCount = 0;
        if ( !checkEnemyLive( 0 ) )
        {
            return;
        }

        if ( _targetType == (int)battleEnumeratorData._SKILL_TAGET_TYPE._ENEMY_ALL )
        {
            if ( checkTargetEnemyPlayer() )
            {
                enemyCount = BattleEnemyPlayer.unitData.Length;
            }
            else
            {
                enemyCount = enemyList.Count;
            }

            for ( int i = 0; i < enemyCount; i++ )
            {
                if ( checkTargetEnemyPlayer() )
                {
                    if ( BattleEnemyPlayer.unitData[i].checkDead() )
                    {
                        continue;
                    }

                    BattleEnemyPlayer.unitData[i].skillData.setActionSkillSinEngraved();
                }
                else
                {
                    enemyList[i].setActionSkillSinEngraved();
                }
            }
        }
        else
        {
            if ( checkTargetEnemyPlayer() )
            {
                BattleEnemyPlayer.unitData[_enemy].skillData.setActionSkillSinEngraved();
            }
            else
            {
                enemyList[_enemy].setActionSkillSinEngraved();
            }
        }
    }

    /// <summary>
    /// Damages targets and turns the sin-engraving mark into a fixed hit. A marked target takes
    /// _optionPoint as its damage instead of the attack-based value, and its mark is cleared so it
    /// pays out once. For example, with _optionPoint 500 a marked target gets 500 before
    /// setEnemyDamage, while an unmarked one gets getUnitSkillDamage from setPoint.
    /// </summary>
    private void actionSkillSinEngravedDamage( int _unit, int _enemy, int _targetType, int _point, int _optionPoint )
    {
        int setPoint = 0, enemyCount = 0;
        int totalDamage = 0;
        int _sePieceCount = 1;
        int damage = 0;
        bool skillHitDrain = false;
        bool sinEngraveBonus = false;

        if ( !checkEnemyLive( 0 ) )
        {
            return;
        }

        // setPoint is computed once from attack power and _point alone, with no group bonus, and
        // is reused for every unmarked target.
        setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point );
        if ( _targetType == (int)battleEnumeratorData._SKILL_TAGET_TYPE._ENEMY_ALL )
        {
            BattlePlayer.unitData[_unit].setActionSkillAllAttackInfo();
            if ( checkTargetEnemyPlayer() )
            {
                enemyCount = BattleEnemyPlayer.unitData.Length;
            }
            else
            {
                enemyCount = enemyList.Count;
            }

            for ( int i = 0; i < enemyCount; i++ )
            {
                // The bonus flag is reset at the top of each iteration, so one marked target does
                // not pass it on to the next.
                sinEngraveBonus = false;
                if ( checkTargetEnemyPlayer() )
                {
                    if ( BattleEnemyPlayer.unitData[i].checkDead() )
                    {
                        continue;
                    }

                    if ( BattleEnemyPlayer.unitData[i].skillData.checkActionSkillSinEngraved() )
                    {
                        damage = _optionPoint;
                        sinEngraveBonus = true;
                        // The mark is cleared as soon as it is read, before the invalidity check
                        // below, so a marked target whose damage is invalidated still loses its
                        // mark.
                        BattleEnemyPlayer.unitData[i].skillData.clearActionSkillSinEngraved();
                    }
                    else
                    {
                        damage = getUnitSkillDamage( _unit, i, setPoint, 0, 0, false );
                        sinEngraveBonus = false;
                    }
                }
                else
                {
                    if ( enemyList[i].checkActionSkillSinEngraved() )
                    {
                        damage = _optionPoint;
                        sinEngraveBonus = true;
                        enemyList[i].clearActionSkillSinEngraved();
                    }
                    else
                    {
                        damage = getUnitSkillDamage( _unit, i, setPoint, 0, 0, false );
                        sinEngraveBonus = false;
                    }
                }

                // Invalid damage also drops the bonus flag, so setEnemyDamage receives 0 with
                // sinEngraveBonus false.
                if ( checkDamageInvalid( _unit, i, 0 ) )
                {
                    damage = 0;
                    sinEngraveBonus = false;
                }

                // sinEngraveBonus goes in the eighth argument of setEnemyDamage, the same position
                // that the diffusion skill sets to true for its spread hits.
                damage = setEnemyDamage( _unit, i, damage, _sePieceCount, false, 0, false, sinEngraveBonus, false, battleMain._DMG_VIEW_TYPE._NORMAL, false );
                setAttackHitSe( _unit );
                totalDamage += damage;
            }

            if ( abilityAttackDrain( ref turnBattlePlayer, _unit, totalDamage ) )
            {
                skillHitDrain = true;
            }
        }
        else
        {
            sinEngraveBonus = false;
            if ( checkTargetEnemyPlayer() )
            {
                // The single-target path follows the same mark rule for _enemy.
                if ( BattleEnemyPlayer.unitData[_enemy].skillData.checkActionSkillSinEngraved() )
                {
                    damage = _optionPoint;
                    sinEngraveBonus = true;
                    BattleEnemyPlayer.unitData[_enemy].skillData.clearActionSkillSinEngraved();
                }
                else
                {
                    damage = getUnitSkillDamage( _unit, _enemy, setPoint, 0, 0, false );
                    sinEngraveBonus = false;
                }
            }
            else
            {
                if ( enemyList[_enemy].checkActionSkillSinEngraved() )
                {
                    damage = _optionPoint;
                    sinEngraveBonus = true;
                    enemyList[_enemy].clearActionSkillSinEngraved();
                }
                else
                {
                    damage = getUnitSkillDamage( _unit, _enemy, setPoint, 0, 0, false );
                    sinEngraveBonus = false;
                }
            }

            if ( checkDamageInvalid( _unit, _enemy, 0 ) )
            {
                damage = 0;
                sinEngraveBonus = false;
            }

            damage = setEnemyDamage( _unit, _enemy, damage, _sePieceCount, false, 0, false, sinEngraveBonus, false, battleMain._DMG_VIEW_TYPE._NORMAL, false );
            setAttackHitSe( _unit );

            if ( abilityAttackDrain( ref turnBattlePlayer, _unit, damage ) )
            {
                skillHitDrain = true;
            }
        }

        BattlePlayer.unitData[_unit].skillData.clearActionSkillAttackUp();

        GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_SKILL, false, false, 3 );

        if ( skillHitDrain )
        {
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL, false, false, 3 );
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3 );
        }
    }

    /// <summary>
    /// Revives dead party units and gives each revived one an action-skill attack-up of
    /// _optionPoint. It returns true if anyone was revived and false otherwise. The all branch is
    /// taken when _targetType equals the _ENEMY_ALL value and revives every dead unit. Otherwise
    /// only the unit returned by getDeadUnitIndex is revived, and -1 means no unit is dead.
    /// </summary>
    private bool actionSkillRevivalAtkUp( int _unit, int _targetType, int _point, int _optionPoint )
    {
        int setPoint = 0;
        bool reviveFlag = false;
        if ( _targetType == (int)battleEnumeratorData._SKILL_TAGET_TYPE._ENEMY_ALL )
        {
            for ( int i = 0; i < BattlePlayer.unitData.Length; i++ )
            {
                // Only dead units pass this check; living ones are skipped.
                if ( !BattlePlayer.unitData[i].checkDead() )
                {
                    continue;
                }

                // refreshHpLimitLower runs before unitMaxHp is read, so the revive HP is computed
                // from the refreshed maximum.
                BattlePlayer.unitData[i].refreshHpLimitLower();
                setPoint = getSkillParam( BattlePlayer.unitData[i].unitMaxHp, _point );
                BattlePlayer.unitData[i].revive( setPoint );
                loadEffectDataParticle( reviveEffectPrefab, BattlePlayer.unitData[i].getWorldPos().x, BattlePlayer.unitData[i].getWorldPos().y, 2f, false );
                reviveFlag = true;
                BattlePlayer.unitData[i].skillData.setActionSkillAttackUp( _optionPoint, false );
            }
        }
        else
        {
            int index = getDeadUnitIndex();
            if ( index != -1 )
            {
                BattlePlayer.unitData[index].refreshHpLimitLower();
                setPoint = getSkillParam( BattlePlayer.unitData[index].unitMaxHp, _point );
                BattlePlayer.unitData[index].revive( setPoint );
                loadEffectDataParticle( reviveEffectPrefab, BattlePlayer.unitData[index].getWorldPos().x, BattlePlayer.unitData[index].getWorldPos().y, 2f, false );
                reviveFlag = true;
                BattlePlayer.unitData[index].skillData.setActionSkillAttackUp( _optionPoint, false );
            }
        }

        // Both sounds play once per call, however many units came back.
        if ( reviveFlag )
        {
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_REVIVE, false, false, 3 );
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3 );
            return true;
        }

        return false;
    }

    /// <summary>
    /// Re-selects the action skill of each other eligible party unit and refreshes that unit's
    /// queued cut-in data. A unit is skipped if it is the caster or dead, or if it has already used
    /// its action skill or cannot trigger one. It is also skipped if actionSkillSelect is 0 or
    /// less, or if checkSkillCharge reports its skill as charged.
    /// </summary>
    private void actionSkillPartySkillGrowth( int _unit )
    {
        int base_skill = 0;
        for ( int unitIndex = 0; unitIndex < BattlePlayer.unitData.Length; unitIndex++ )
        {
            if ( unitIndex == _unit )
            {
                continue;
            }

            if ( BattlePlayer.unitData[unitIndex].checkDead() )
            {
                continue;
            }

            if ( BattlePlayer.unitData[unitIndex].skillData.actionSkillUse )
            {
                continue;
            }

            if ( !BattlePlayer.unitData[unitIndex].actionSkillTriggeringPossible )
            {
                continue;
            }

            if ( BattlePlayer.unitData[unitIndex].skillData.actionSkillSelect <= 0 )
            {
                continue;
            }

            if ( BattlePlayer.unitData[unitIndex].skillData.checkSkillCharge() ) 
            {
                continue;
            }

            int nextSkill = -1;
            // The scan takes the lowest index that is not above the current selection, is not
            // limited, and passes checkAvailableSkill. For example, with actionSkillSelect 2 and
            // index 0 limited, index 1 is chosen if available, else 2; if neither is available
            // nextSkill stays -1 and nothing changes.
            for ( int skillIndex = 0; skillIndex < BattlePlayer.unitData[unitIndex].skillData.actionSkillList.Count; skillIndex++ )
            {
                if ( BattlePlayer.unitData[unitIndex].skillData.actionSkillSelect < skillIndex )
                {
                    continue;
                }

                if ( BattlePlayer.unitData[unitIndex].skillData.actionSkillList[skillIndex].actionSkillLimit )
                {
                    continue;
                }

                if ( !checkAvailableSkill( ref turnBattlePlayer, unitIndex, skillIndex ) )
                {
                    continue;
                }

                nextSkill = skillIndex;
                break;
            }

            if ( nextSkill != -1 )
            {
                BattlePlayer.unitData[unitIndex].skillData.actionSkillSelect = nextSkill;
                // updateSkillAddPieceNum is called for the unit right after the new selection is
                // stored.
                updateSkillAddPieceNum( ref turnBattlePlayer, unitIndex );

                // Every battleSkillDataList entry for this unit gets its cut-in type, skill id and
                // skill name copied from the newly selected skill, so queued entries match the new
                // choice.
                for ( int i = 0; i < battleSkillDataList.Count; i++ )
                {
                    if ( battleSkillDataList[i].m_unit == unitIndex )
                    {
                        base_skill = BattlePlayer.unitData[unitIndex].skillData.actionSkillSelect;
                        battleSkillDataList[i].m_cutinType = BattlePlayer.unitData[unitIndex].skillData.actionSkillList[base_skill].actionSkillData.CutinType;
                        battleSkillDataList[i].m_cutinSkillId = BattlePlayer.unitData[unitIndex].skillData.actionSkillList[base_skill].actionSkillData.SkillID;
                        battleSkillDataList[i].m_cutinSkillNameText = BattlePlayer.unitData[unitIndex].skillData.actionSkillList[base_skill].actionSkillData.SkillName;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deals skill damage with a bonus against targets of a matching gender. checkGender compares
    /// _targetGender with each target's gender, and a match adds _optionPoint to the point and sets
    /// skillPointReplace, which goes to setEnemyDamage. For example, _point 100, _optionPoint 80
    /// and no group bonus give 180 on a match and 100 otherwise.
    /// </summary>
    private void actionSkillMagicGenderKiller( int _unit, int _enemy, int _targetType, int _point, int _targetGender, int _optionPoint, int _group )
    {
        int setPoint = 0, enemyCount = 0;
        int totalDamage = 0;
        int _sePieceCount = 1;
        int myGender = 0, attackcSkillUp = 0;
        bool skillPointReplace = false;
        bool skillHitDrain = false;
        attackcSkillUp = BattlePlayer.unitData[_unit].skillData.getAttackSkillGroupUp( _group );
        if ( BattlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum >= 6 )
        {
            _sePieceCount = 3;
        }
        else if ( BattlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum >= 1 )
        {
            _sePieceCount = 2;
        }

        if ( !checkEnemyLive( 0 ) )
        {
            return;
        }

        if ( _targetType == (int)battleEnumeratorData._SKILL_TAGET_TYPE._ENEMY_ALL )
        {
            BattlePlayer.unitData[_unit].setActionSkillAllAttackInfo();
            if ( checkTargetEnemyPlayer() )
            {
                enemyCount = BattleEnemyPlayer.unitData.Length;
            }
            else
            {
                enemyCount = enemyList.Count;
            }

            for ( int i = 0; i < enemyCount; i++ )
            {
                if ( checkTargetEnemyPlayer() )
                {
                    if ( BattleEnemyPlayer.unitData[i].checkDead() )
                    {
                        continue;
                    }

                    // The gender is read from whichever list checkTargetEnemyPlayer selects,
                    // stored as int, and cast back to MONSTER_GENDER for the comparison.
                    myGender = (int)BattleEnemyPlayer.unitData[i].gender;
                }
                else
                {
                    myGender = (int)enemyList[i].gender;
                }

                if ( BattlePlayer.unitData[_unit].skillData.checkGender(
                    (monsterMasterData.MONSTER_GENDER)_targetGender,
                    (monsterMasterData.MONSTER_GENDER)myGender ) )
                {
                    setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point + _optionPoint + attackcSkillUp );
                    // skillPointReplace is reassigned for every target, so each hit carries its
                    // own match result.
                    skillPointReplace = true;
                }
                else
                {
                    setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point + attackcSkillUp );
                    skillPointReplace = false;
                }

                int damage = 0;
                damage = getUnitSkillDamage( _unit, i, setPoint, 0, 0, false );

                if ( checkDamageInvalid( _unit, i, 0 ) )
                {
                    damage = 0;
                }

                damage = setEnemyDamage( _unit, i, damage, _sePieceCount, skillPointReplace, 0, false, false, false, battleMain._DMG_VIEW_TYPE._NORMAL, false );
                setAttackHitSe( _unit );
                totalDamage += damage;
            }

            if ( abilityAttackDrain( ref turnBattlePlayer, _unit, totalDamage ) )
            {
                skillHitDrain = true;
            }
        }
        else
        {
            // The single-target path runs the same gender test on _enemy.
            if ( checkTargetEnemyPlayer() )
            {
                myGender = (int)BattleEnemyPlayer.unitData[_enemy].gender;
            }
            else
            {
                myGender = (int)enemyList[_enemy].gender;
            }

            if ( BattlePlayer.unitData[_unit].skillData.checkGender(
                (monsterMasterData.MONSTER_GENDER)_targetGender,
                (monsterMasterData.MONSTER_GENDER)myGender ) )
            {
                setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point + _optionPoint + attackcSkillUp );
                skillPointReplace = true;
            }
            else
            {
                setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point + attackcSkillUp );
                skillPointReplace = false;
            }

            int damage = 0;
            damage = getUnitSkillDamage( _unit, _enemy, setPoint, 0, 0, false );

            if ( checkDamageInvalid( _unit, _enemy, 0 ) )
            {
                damage = 0;
            }

            damage = setEnemyDamage( _unit, _enemy, damage, _sePieceCount, skillPointReplace, 0, false, false, false, battleMain._DMG_VIEW_TYPE._NORMAL, false );
            setAttackHitSe( _unit );

            if ( abilityAttackDrain( ref turnBattlePlayer, _unit, damage ) )
            {
                skillHitDrain = true;
            }
        }

        BattlePlayer.unitData[_unit].skillData.clearActionSkillAttackUp();

        GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_SKILL, false, false, 3 );

        if ( skillHitDrain )
        {
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL, false, false, 3 );
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3 );
        }
    }

    /// <summary>
    /// Deals skill damage with the penetrate flag passed to both getUnitSkillDamage and
    /// setEnemyDamage; _penetrateFlag is never anything but true. The point is computed once,
    /// before the liveness check, from attack power plus _point and the group bonus, and reused for
    /// every target.
    /// </summary>
    private void actionSkillMagicPenetrate( int _unit, int _enemy, int _targetType, int _point, int _groupId )
    {
        int setPoint = 0, enemyCount = 0;
        int totalDamage = 0;
        int _sePieceCount = 1;
        int attackcSkillUp = 0;
        int damage = 0;
        bool skillHitDrain = false;
        bool _penetrateFlag = true;
        attackcSkillUp = BattlePlayer.unitData[_unit].skillData.getAttackSkillGroupUp( _groupId );
        setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point + attackcSkillUp );

        if ( BattlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum >= 6 )
        {
            _sePieceCount = 3;
        }
        else if ( BattlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum >= 1 )
        {
            _sePieceCount = 2;
        }

        if ( !checkEnemyLive( 0 ) )
        {
            return;
        }

        if ( _targetType == (int)battleEnumeratorData._SKILL_TAGET_TYPE._ENEMY_ALL )
        {
            BattlePlayer.unitData[_unit].setActionSkillAllAttackInfo();
            if ( checkTargetEnemyPlayer() )
            {
                enemyCount = BattleEnemyPlayer.unitData.Length;
            }
            else
            {
                enemyCount = enemyList.Count;
            }

            for ( int i = 0; i < enemyCount; i++ )
            {
                // The dead check applies only to BattleEnemyPlayer units, and the short-circuit
                // means unitData is not indexed when enemyList is the target.
                if ( checkTargetEnemyPlayer() && BattleEnemyPlayer.unitData[i].checkDead() )
                {
                    continue;
                }

                damage = getUnitSkillDamage( _unit, i, setPoint, 0, 0, _penetrateFlag );

                if ( checkDamageInvalid( _unit, i, 0 ) )
                {
                    damage = 0;
                }

                damage = setEnemyDamage( _unit, i, damage, _sePieceCount, false, 0, false, false, _penetrateFlag, battleMain._DMG_VIEW_TYPE._NORMAL, false );
                setAttackHitSe( _unit );
                totalDamage += damage;
            }

            if ( abilityAttackDrain( ref turnBattlePlayer, _unit, totalDamage ) )
            {
                skillHitDrain = true;
            }
        }
        else
        {
            damage = getUnitSkillDamage( _unit, _enemy, setPoint, 0, 0, _penetrateFlag );

            if ( checkDamageInvalid( _unit, _enemy, 0 ) )
            {
                damage = 0;
            }

            damage = setEnemyDamage( _unit, _enemy, damage, _sePieceCount, false, 0, false, false, _penetrateFlag, battleMain._DMG_VIEW_TYPE._NORMAL, false );
            setAttackHitSe( _unit );

            if ( abilityAttackDrain( ref turnBattlePlayer, _unit, damage ) )
            {
                skillHitDrain = true;
            }
        }

        BattlePlayer.unitData[_unit].skillData.clearActionSkillAttackUp();

        GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_SKILL, false, false, 3 );

        if ( skillHitDrain )
        {
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL, false, false, 3 );
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3 );
        }
    }

    /// <summary>
    /// Hits _enemy with attack-based skill damage, then spreads a share of it to every other
    /// target. The spread value is getSkillParam of the main hit's damage, as returned by
    /// setEnemyDamage, and _optionPoint, so if the main hit was invalidated to 0 the spread starts
    /// from 0 too. It has no target-type parameter and always calls setActionSkillAllAttackInfo.
    /// </summary>
    private void actionSkillMagicDiffusionDamageRatio( int _unit, int _enemy, int _point, int _optionPoint, int _groupId )
    {
        int setPoint = 0, enemyCount = 0;
        int totalDamage = 0;
        int _sePieceCount = 1;
        int attackcSkillUp = 0, otherDamage;
        int damage = 0;
        bool skillHitDrain = false;

        attackcSkillUp = BattlePlayer.unitData[_unit].skillData.getAttackSkillGroupUp( _groupId );
        if ( BattlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum >= 6 )
        {
            _sePieceCount = 3;
        }
        else if ( BattlePlayer.unitData[_unit].skillData.actionSkillAddPieceNum >= 1 )
        {
            _sePieceCount = 2;
        }

        if ( !checkEnemyLive( 0 ) )
        {
            return;
        }

        BattlePlayer.unitData[_unit].setActionSkillAllAttackInfo();
        setPoint = getSkillParam( BattlePlayer.unitData[_unit].getAttackPower(), _point + attackcSkillUp );
        
        damage = getUnitSkillDamage( _unit, _enemy, setPoint, 0, 0, false );
       
        if ( checkDamageInvalid( _unit, _enemy, 0 ) )
        {
            damage = 0;
        }

        damage = setEnemyDamage( _unit, _enemy, damage, _sePieceCount, false, 0, false, false, false, battleMain._DMG_VIEW_TYPE._NORMAL, false );
        setAttackHitSe( _unit );
        // totalDamage starts with the main hit and then collects each spread hit for the single
        // drain check.
        totalDamage += damage;

        // otherDamage is computed once and reused for every other target; checkDamageInvalid can
        // still zero it per target.
        otherDamage = getSkillParam( damage, _optionPoint );

        if ( checkTargetEnemyPlayer() )
        {
            enemyCount = BattleEnemyPlayer.unitData.Length;
        }
        else
        {
            enemyCount = enemyList.Count;
        }

        for ( int i = 0; i < enemyCount; i++ )
        {
            // The main target is skipped here because it was already hit above.
            if ( i == _enemy )
            {
                continue;
            }

            if ( checkTargetEnemyPlayer() && BattleEnemyPlayer.unitData[i].checkDead() )
            {
                continue;
            }

            damage = otherDamage;

            if ( checkDamageInvalid( _unit, i, 0 ) )
            {
                damage = 0;
            }

            // Spread hits pass true in the eighth argument of setEnemyDamage, where the main hit
            // passes false.
            damage = setEnemyDamage( _unit, i, damage, _sePieceCount, false, 0, false, true, false, battleMain._DMG_VIEW_TYPE._NORMAL, false );
            setAttackHitSe( _unit );
            totalDamage += damage;
        }

        if ( abilityAttackDrain( ref turnBattlePlayer, _unit, totalDamage ) )
        {
            skillHitDrain = true;
        }

        BattlePlayer.unitData[_unit].skillData.clearActionSkillAttackUp();

        GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_SKILL, false, false, 3 );

        if ( skillHitDrain )
        {
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL, false, false, 3 );
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3 );
        }
    }

    /// <summary>
    /// Takes HP from every living party unit as a cost, using getSkillParam on each unit's current
    /// HP and _point. With _endure true the cost is capped at current HP minus 1, leaving 1 HP;
    /// with false it is capped at current HP. For example, a unit at 100 HP whose computed cost is
    /// 120 loses 99 with _endure and 100 without.
    /// </summary>
    private void actionSkillPartyHpSacrifice( int _point, bool _endure )
    {

        int damage = 0;
        bool findAlive = false;

        for ( int i = 0; i < BattlePlayer.unitData.Length; i++ )
        {
            if ( BattlePlayer.unitData[i].checkDead() )
            {
                continue;
            }

            damage = getSkillParam( BattlePlayer.unitData[i].unitHp, _point );

            if ( damage >= BattlePlayer.unitData[i].unitHp )
            {
                if ( _endure )
                {
                    damage = BattlePlayer.unitData[i].unitHp - 1;
                }
                else
                {
                    damage = BattlePlayer.unitData[i].unitHp;
                }
            }

            // Negative results are raised to 0. This covers a unit at 0 HP with _endure, where
            // unitHp minus 1 would be -1.
            if ( damage < 0 )
            {
                damage = 0;
            }

            // The cost is added to both score totals before it is applied to the unit.
            addScoreEventDataDamagePoint( damage );
            addScoreUnitTotalDamage( damage );

            // This local endure is separate from _endure: it is true only in the arena tutorial
            // when BattlePlayer.playerFlag is set, and it is the value hpDamage receives.
            bool endure = false;
            if ( tutorialController.tutoriarArena && BattlePlayer.playerFlag )
            {
                endure = true;
            }

            gb2PlayerUnit._UNIT_DAMAGE_STATE unitState = BattlePlayer.unitData[i].hpDamage( damage, endure );
            // updateUnitDead runs once for each unit that hpDamage reports as dead.
            if ( unitState == gb2PlayerUnit._UNIT_DAMAGE_STATE._UNIT_DAMAGE_STATE_DEAD )
            {
                updateUnitDead();
            }

            BattlePlayer.unitData[i].attackLabel.setDamageLabel( damage,
                BattlePlayer.unitData[i].getWorldPos().x, BattlePlayer.unitData[i].getWorldPos().y );

            // When the damage label object exists and is active, its SpriteAnimCont gets a Delay
            // of 1 and then starts fading out.
            if ( BattlePlayer.unitData[i].attackLabel.UnitAttackLabel != null &&
                BattlePlayer.unitData[i].attackLabel.UnitAttackLabel.activeSelf )
            {
                BattlePlayer.unitData[i].attackLabel.UnitAttackLabel.GetComponent<SpriteAnimCont>().Delay = 1f;
                BattlePlayer.unitData[i].attackLabel.UnitAttackLabel.GetComponent<SpriteAnimCont>().fadeOutStart( false );
            }

            checkAbilityDamageRecover( ref turnBattlePlayer, i );

            // The damage particle is placed at the unit with an offset from notSeedRandom of up to
            // 0.075 on each axis.
            setEffectDataParticle(
                damageEffectData,
                BattlePlayer.unitData[i].getWorldPos().x + notSeedRandom( -0.075f, 0.075f ),
                BattlePlayer.unitData[i].getWorldPos().y + notSeedRandom( -0.075f, 0.075f ),
                1f );

            findAlive = true;
        }

        // The hit sound plays once if at least one living unit paid the cost.
        if ( findAlive )
        {
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HIT_ENEMY_NOMAL, false, false, 3 );
        }
    }

    /// <summary>
    /// Heals the party unit at index _targetNo and then gives it an action-skill defense-up of
    /// _defUpPoint. It returns false without doing anything when that unit is dead or the index is
    /// outside the party, and true in every other case.
    /// </summary>
    private bool actionSkillTargetNoRecoverDefUpPermanet( int _unit, int _targetNo, int _recoverPoint,
        int _recoverAnimationId, int _defUpPoint )
    {
        bool recoverAnimationLarge = false;
        bool skillLearning = false;
        int targetUnit = -1;
        // The loop sets targetUnit only when _targetNo names a living unit; any other index leaves
        // it at -1.
        for ( int i = 0; i < BattlePlayer.unitData.Length; i++ )
        {
            if ( BattlePlayer.unitData[i].checkDead() )
            {
                continue;
            }

            if ( _targetNo != i )
            {
                continue;
            }

            targetUnit = i;
        }

        if ( targetUnit == -1 )
        {
            return false;
        }

        // An animation id above 1 selects the large recovery animation, and the same flag picks
        // which heal sound plays below.
        if ( _recoverAnimationId > 1 )
        {
            recoverAnimationLarge = true;
        }

        // The heal amount is getSkillParam of the target's max HP and _recoverPoint, scaled by the
        // ability recovery boost and truncated by the int cast; for example 300 times 1.25 gives
        // 375, and 301 times 1.1 gives 331.
        int setPoint = getSkillParam( BattlePlayer.unitData[targetUnit].unitMaxHp, _recoverPoint );
        float recoverBoost = getAbilityRecoverBoost( ref turnBattlePlayer, targetUnit );
        setPoint = (int)( setPoint * recoverBoost );
        unitActionSkillRecover( ref turnBattlePlayer, targetUnit, setPoint, recoverAnimationLarge, false );

        if ( recoverAnimationLarge )
        {
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_SMALL, false, false, 3 );
        }
        else
        {
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_HEAL_ALL_LARGE, false, false, 3 );
        }

        GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3 );

        // recoverSkillCount goes up once per call that reaches this point.
        recoverSkillCount++;

        // The defense-up is applied with true as its second argument, while the attack-up calls in
        // this file pass false.
        BattlePlayer.unitData[targetUnit].skillData.setActionSkillDefenseUp( _defUpPoint, true );

        GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP, false, false, 3 );

        skillLearning = true;

        return skillLearning;
    }

    /// <summary>
    /// Moves each broken-space or enemy-core piece on the grid one row toward higher y, and the
    /// displaced piece goes to the old cell as a freshly coloured egg. Each column is scanned from
    /// row 4 down to 0, so a piece moved into a row already visited is not moved again. As a
    /// result, each such piece advances at most one row per call.
    /// </summary>
    private void actionSkillShiftTopCoreRock()
    {
        bool findCoreRock = false;
        for ( int x = 0; x < FIELD_WIDTH; x++ )
        {
            for ( int y = 4; y >= 0; y-- )
            {
                // ピースが生成されていなければ飛ばす    
                int pieceIndex = pzlMas[x][y].pzl;
                if ( pieceIndex == -1 )
                {
                    continue;
                }

                // checkEnemyCore is called with the piece's type and true; passing either test
                // marks the piece for shifting.
                if ( checkBrokenSpace( pieceIndex ) || checkEnemyCore( pzl[pieceIndex].type, true ) )
                {
                    // In row 4 there is no row y+1 to move into, so the piece itself is deleted,
                    // refreshed in place as an egg coloured by getCreateEggColor, and its cell
                    // background is set fully visible.
                    if ( y + 1 >= 5 )
                    {
                        deletePieceObject( pieceIndex );
                        gb2Puzzle._PZL_TYPE eggColor = getCreateEggColor();
                        pzl[pieceIndex].setRefreshNoEffect( eggColor );
                        pzlMas[x][y].bgObjSprite.alpha = 1f;
                        loadEffectDataParticle( coreBreakNormalEffectParticlePrefab,
                            pzl[pieceIndex].getWorldPos().x,
                            pzl[pieceIndex].getWorldPos().y,
                            2f,
                            false );
                        findCoreRock = true;
                        continue;
                    }

                    // Otherwise the piece takes over cell y+1: its index is written there, it is
                    // repositioned to that cell, and that cell's background alpha is set to 0.
                    int defPieceIndex = pzlMas[x][y + 1].pzl;
                    pzlMas[x][y + 1].pzl = pieceIndex;
                    pzl[pieceIndex].clearPieceScale( pzlMas[x][y + 1].x, pzlMas[x][y + 1].y );
                    pzlMas[x][y + 1].bgObjSprite.alpha = 0;

                    // A piece already at y+1 is recycled as an egg and placed in cell y, so the
                    // two swap places; if y+1 was empty, cell y is left empty with -1.
                    if ( defPieceIndex != -1 )
                    {
                        deletePieceObject( defPieceIndex );
                        gb2Puzzle._PZL_TYPE eggColor = getCreateEggColor();
                        pzl[defPieceIndex].setRefreshNoEffect( eggColor );
                        pzlMas[x][y].pzl = defPieceIndex;
                        pzl[defPieceIndex].clearPieceScale( pzlMas[x][y].x, pzlMas[x][y].y );
                        pzlMas[x][y].bgObjSprite.alpha = 1f;
                        loadEffectDataParticle( coreBreakNormalEffectParticlePrefab,
                                                pzl[defPieceIndex].getWorldPos().x,
                                                pzl[defPieceIndex].getWorldPos().y,
                                                2f,
                                                false );
                    }
                    else
                    {
                        pzlMas[x][y].pzl = -1;
                        pzlMas[x][y].bgObjSprite.alpha = 1f;
                    }

                    findCoreRock = true;
                }
            }
        }

        // The break sound plays once if any piece was shifted or replaced.
        if ( findCoreRock )
        {
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_OJAMA_BREAK, false, false, 3 );
        }
    }
}

using UnityEngine;
using System.Collections.Generic;

#if UNITY_EDITOR
using UnityEditor;
#endif

public partial class battleMain
{
    bool playerAbilityTurnEndMain()
    {
        bool l_result = false;
        switch( mSeqPlayerAbilityTurnEnd )
        {
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_INIT:
            bool l_sound_flag = false;
            bool l_sound_flag2 = false;
            if( abilityTurnEndRecover( ref turnBattlePlayer ) == true )
            {
                l_sound_flag = true;
            }
            if( abilityTurnEndRevive( ref turnBattlePlayer ) == true )
            {
                l_sound_flag2 = true;
            }
            if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
            {
                if( abilityTurnEndRecover( ref turnBattleEnemyPlayer ) == true )
                {
                    l_sound_flag = true;
                }
                if( abilityTurnEndRevive( ref turnBattleEnemyPlayer ) == true )
                {
                    l_sound_flag2 = true;
                }
            }
            if( l_sound_flag == true || l_sound_flag2 == true )
            {
                if( l_sound_flag == true )
                {
                    GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER, false, false, 3 );
                }
                if( l_sound_flag2 == true )
                {
                    GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_REVIVE, false, false, 3 );
                }
                m_fPlayerAbilityTurnEndWait = 1.0f;
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_EFFECT;
            }
            else
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_CHANGE_INIT;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_EFFECT:
            if( m_fPlayerAbilityTurnEndWait <= 0.0f )
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_CHANGE_INIT;
            }
            m_fPlayerAbilityTurnEndWait -= Time.deltaTime;
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_CHANGE_INIT:
            if( turnEndChangePiece() )
            {
                m_fPlayerAbilityTurnEndWait = 1.0f;
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_CHANGE;
            }
            else
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_FEW_PIECE_CHANGE_MANY_PIECE_INIT;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_CHANGE:
            if( allCheckPzlState( gb2Puzzle._PZL_STATE._PZL_STATE_LIVE ) == true )
            {
                m_fPlayerAbilityTurnEndWait = 0.5f;
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_CHANGE_WAIT;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_CHANGE_WAIT:
            if( m_fPlayerAbilityTurnEndWait <= 0.0f )
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_FEW_PIECE_CHANGE_MANY_PIECE_INIT;
            }
            m_fPlayerAbilityTurnEndWait -= Time.deltaTime;
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_FEW_PIECE_CHANGE_MANY_PIECE_INIT:
            if( turnEndChangeFewPieceChangeManyPiece() )
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_FEW_PIECE_CHANGE_MANY_PIECE;
            }
            else
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_BOARD_REFRESH_INIT;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_FEW_PIECE_CHANGE_MANY_PIECE:
            if( allCheckPzlState( gb2Puzzle._PZL_STATE._PZL_STATE_LIVE ) == true )
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_BOARD_REFRESH_INIT;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_BOARD_REFRESH_INIT:
            if( allCheckAbilityBoardRefresh() )
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_BOARD_REFRESH;
            }
            else
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_STATE_CHANGE_INIT;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_BOARD_REFRESH:
            if( allCheckPzlState( gb2Puzzle._PZL_STATE._PZL_STATE_LIVE ) == true )
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_STATE_CHANGE_INIT;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_STATE_CHANGE_INIT:
            if( turnEndStateChangePiece() )
            {
                m_fPlayerAbilityTurnEndWait = 1.0f;
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_STATE_CHANGE;
            }
            else
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_STATE_REFRESH_INIT;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_STATE_CHANGE:
            if( m_fPlayerAbilityTurnEndWait <= 0.0f )
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_STATE_REFRESH_INIT;
            }
            m_fPlayerAbilityTurnEndWait -= Time.deltaTime;
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_STATE_REFRESH_INIT:
            if( turnEndPieceRefresh() )
            {
                m_fPlayerAbilityTurnEndWait = 1.0f;
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_STATE_REFRESH;
            }
            else
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_MOVE_INIT;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_STATE_REFRESH:
            if( m_fPlayerAbilityTurnEndWait <= 0.0f )
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_MOVE_INIT;
            }
            m_fPlayerAbilityTurnEndWait -= Time.deltaTime;
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_MOVE_INIT:
            if( turnEndMovePiece() )
            {
                m_fPlayerAbilityTurnEndWait = 1.0f;
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_MOVE;
            }
            else
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_DESTRUCT_INIT;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_PIECE_MOVE:
            if( allCheckPzlState( gb2Puzzle._PZL_STATE._PZL_STATE_LIVE ) == true )
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_DESTRUCT_INIT;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_DESTRUCT_INIT:
            bool l_flag = false;
            if( checkActionSkillDestruct( ref battlePlayer ) == true )
            {
                l_flag = true;
            }
            if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
            {
                if( checkActionSkillDestruct( ref battleEnemyPlayer ) == true )
                {
                    l_flag = true;
                }
            }
            if( l_flag == true )
            {
                m_fPlayerAbilityTurnEndWait = 1.0f;
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_DESTRUCT;
            }
            else
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_SACRIFICE_INIT;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_DESTRUCT:
            if( m_fPlayerAbilityTurnEndWait <= 0.0f )
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_SACRIFICE_INIT;
            }
            m_fPlayerAbilityTurnEndWait -= Time.deltaTime;
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_SACRIFICE_INIT:
            if( checkTurnEndSacrifice() )
            {
                m_fPlayerAbilityTurnEndWait = 1.0f;
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_SACRIFICE;
            }
            else
            {
                mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_INIT;
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_CONTINUE_DAMAGE;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_SACRIFICE:
            if( m_fPlayerAbilityTurnEndWait <= 0.0f )
            {
                mSeqSkillContinueDamage = _SEQ_SKILL_CONTINUE_DAMAGE._SEQ_SKILL_CONTINUE_DAMAGE_INIT;
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_CONTINUE_DAMAGE;
            }
            m_fPlayerAbilityTurnEndWait -= Time.deltaTime;
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_CONTINUE_DAMAGE:
            if( skillContinueDamageMain() )
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_WEATHER_POISON_EFFECT_INIT;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_WEATHER_POISON_EFFECT_INIT:
            if( m_stageWeather == masterDataManager.WEATHER.POISON)
            {
                m_seqFieldEffect = _SEQ_FIELD_EFFECT.INIT;
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_WEATHER_POISON_EFFECT;
            }
            else
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_END;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_WEATHER_POISON_EFFECT:
            if( fieldEffectMain() )
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_WEATHER_POISON_INIT;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_WEATHER_POISON_INIT:
            if( setWeatherPoisonDamage() )
            {
                m_fPlayerAbilityTurnEndWait = 1.0f;
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_WEATHER_POISON;
            }
            else
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_END;
            }
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_WEATHER_POISON:
            if( m_fPlayerAbilityTurnEndWait <= 0.0f )
            {
                mSeqPlayerAbilityTurnEnd = _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_END;
            }
            m_fPlayerAbilityTurnEndWait -= Time.deltaTime;
            break;
        case _SEQ_PLAYER_ABILITY_TURN_END._SEQ_PLAYER_ABILITY_TURN_END_END:
            l_result = true;
            break;
        }
        return l_result;
    }

    bool checkPieceAbilityConditionType( masterDataManager.ABILITY_CONDITION_TYPE _conditionType , gb2Puzzle._PZL_TYPE _type )
    {
        if( _conditionType == masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_CORE_ATTACK )
        {
            if( _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX )
            {
                return true;
            }
            if( _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_ATTACK )
            {
                return true;
            }        
        }
        else if( _conditionType == masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_CORE_BARRIER )
        {
            if( _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER )
            {
                return true;
            }
            if( _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_BARRIER )
            {
                return true;
            }
        }
        else if( _conditionType == masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_CORE_HEAL )
        {
            if( _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL )
            {
                return true;
            }
            if( _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_HEAL )
            {
                return true;
            }
        }
        else if( _conditionType == masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_CORE_SILENT )
        {
            if( _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE )
            {
                return true;
            }        
        }
        else if( _conditionType == masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_CORE_COLOR_SEALED )
        {
            if( _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED )
            {
                return true;
            }
            if( _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_COLOR_SEALED )
            {
                return true;
            }
        }
        else if( _conditionType == masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_CORE_COLOR_CHANGE )
        {
            if( _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE )
            {
                return true;
            }
        }
        else if( _conditionType == masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_CORE_ROCK )
        {
            if( _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_ROCK )
            {
                return true;
            }
        }
        else if( _conditionType == masterDataManager.ABILITY_CONDITION_TYPE.ABILITY_CONDITION_TYPE_CORE_ALL )
        {
            if( _type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_ROCK )
            {
                return false;
            }
            return true;
        }
        return false;
    }

    int getPartyAttributeNum( ref battlePlayerData _battlePlayer )
    {
        List<int> list = new List<int>();
        for( int i = 0 ; i < _battlePlayer.unitData.Length ; i++ )
        {
            bool l_add = true;
            for( int j = 0 ; j < list.Count ; j++ )
            {
                if( list[j] == (int)_battlePlayer.unitData[i].attribute )
                {
                    // 登録済み
                    l_add = false;
                }
            }
            if( l_add == true )
            {
                list.Add( (int)_battlePlayer.unitData[i].attribute );
            }
        }
        return list.Count;
    }

    bool checkCounter( ref battlePlayerData _battlePlayer )
    {
        if( checkSkillCounter( ref _battlePlayer ) == false &&
            checkDamageCounter( ref _battlePlayer ) == false &&
            checkPartyCounter( ref _battlePlayer ) == false &&
            checkAttackCounter( ref _battlePlayer ) == false &&
            checkAbnormalStateCounter( ref _battlePlayer ) == false )
        {
            return false;
        }
        return true;
    }
    bool checkDamageCounter( ref battlePlayerData _battlePlayer )
    {
        for( int i = 0 ; i < _battlePlayer.unitData.Length ; i++ )
        {
            if( checkUnitDamageCounter( ref _battlePlayer , i ) == true )
            {
                return true;
            }
        }
        return false;
    }
    bool checkUnitDamageCounter( ref battlePlayerData _battlePlayer , int _unit )
    {
        if( _battlePlayer.unitData[ _unit ].checkDead() == true )
        {
            return false;
        }
        if( _battlePlayer.unitData[ _unit ].turnDamageHit == false )
        {
            return false;
        }
        if( _battlePlayer.unitData[ _unit ].reverseDamageVal > 0 )
        {
            return true;
        }
        if( _battlePlayer.unitData[ _unit ].hitDamageVal <= 0 )
        {
            return false;
        }
        if( _battlePlayer.unitData[ _unit ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_DAMAGE_COUNTER ) == true )
        {
            return true;
        }
        return false;
    }
    void enemyDamageCounter( int _enemy , int _damage )
    {
        int l_damage = 0;
        int l_damage_cap = 0;
        float l_skill_defense_up = 0.0f;
        float l_damage_up = 0.0f;
        bool l_patience_flag = false;
        if( checkTargetEnemyPlayer() )
        {
            l_skill_defense_up = 1.0f;
            l_damage_up = BattleEnemyPlayer.unitData[ _enemy ].skillData.getDamageUp( true );
            l_damage = (int)( _damage * l_skill_defense_up * l_damage_up );

            if( checkAbilityHpRangeDamageDisable( ref turnBattleEnemyPlayer , _enemy , l_damage ) == true )
            {
                l_damage = 0;
            }

            //  防御の計算
            int l_value = BattleEnemyPlayer.unitData[ _enemy ].skillData.getActionSkillDefenseUp( false );
            if( l_value > 0 )
            {
                l_damage -= getSkillParam( l_damage , l_value );
                BattleEnemyPlayer.unitData[ _enemy ].skillData.clearActionSkillDefenseUp( false );
            }
            l_value = BattleEnemyPlayer.unitData[ _enemy ].skillData.getActionSkillTurnDefenseUp( );
            if( l_value > 0 )
            {
                l_damage -= getSkillParam( l_damage , l_value );
            }
            l_value = getActionSkillDancePointPartyAll( ref turnBattleEnemyPlayer , gb2PlayerUnitSkillData._DANCE_TYPE.DAMAGE_CUT , false );
            if( l_value > 0 )
            {
                l_damage -= getSkillParam( l_damage , l_value );
            }

            if( abilityWorldOfProtect > 0 )
            {
                if( BattleEnemyPlayer.unitData[ _enemy ].unitMaxHp <= l_damage )
                {
                    // 特定条件を満たしてる場合軽減
                    l_damage -= getSkillParam( l_damage , abilityWorldOfProtect );
                    BattleEnemyPlayer.unitData[ _enemy ].skillData.parryFlag = true;
                }
            }
            if( l_damage <= 0 )
            {
                l_damage = 0;
            }

            BattleEnemyPlayer.unitData[ _enemy ].skillData.subTractionActionSkillFixingBarrier( l_damage );

            l_patience_flag = getAbilityPatience( ref turnBattleEnemyPlayer , _enemy );
            if( tutorialController.tutoriarArena == true )
            {
                if( BattleEnemyPlayer.playerFlag == true )
                {
                    l_patience_flag = true;
                }
            }

            gb2PlayerUnit._UNIT_DAMAGE_STATE l_state = BattleEnemyPlayer.unitData[ _enemy ].hpDamage( l_damage , l_patience_flag );
            if( l_state == gb2PlayerUnit._UNIT_DAMAGE_STATE._UNIT_DAMAGE_STATE_DEAD )
            {
                updateUnitDead();
            }
            else if( l_state == gb2PlayerUnit._UNIT_DAMAGE_STATE._UNIT_DAMAGE_STATE_ENDURE )
            {
                loadEffectDataParticle( reviveEffectPrefab , BattleEnemyPlayer.unitData[ _enemy ].getWorldPos().x , BattleEnemyPlayer.unitData[ _enemy ].getWorldPos().y , 2f , false );
                GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_LIFE_RECOVER , false , false , 3 );
                GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_REVIVE , false , false , 3 );
            }
            setEffectDataParticle( damageEffectData , BattleEnemyPlayer.unitData[ _enemy ].getWorldPos().x + notSeedRandom( -0.075f , 0.075f ) , BattleEnemyPlayer.unitData[ _enemy ].getWorldPos().y + notSeedRandom( -0.075f , 0.075f ) , 1f );
            checkAbilityDamageRecover( ref turnBattleEnemyPlayer , _enemy );
            if( BattleEnemyPlayer.unitData[ _enemy ].playerFlag == true )
            {
                BattleEnemyPlayer.unitData[ _enemy ].attackLabel.setDamageLabel( l_damage , BattleEnemyPlayer.unitData[ _enemy ].getWorldPos().x , BattleEnemyPlayer.unitData[ _enemy ].getWorldPos().y );
            }
            else
            {
                setSingleDamageLabel( BattleEnemyPlayer.unitData[ _enemy ].getLocalPos().x , BattleEnemyPlayer.unitData[ _enemy ].getLocalPos().y - 110.0f ,  l_damage , GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NONE , _DMG_VIEW_TYPE._NORMAL );
            }

            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ATTACK , false , false , 3 );
        }
        else
        {
            l_skill_defense_up = enemyList[ _enemy ].getSkillDefenseUp( monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE , monsterMasterData.MONSTER_TRIBE.TRIBE_NONE , false );
            l_damage_up = enemyList[ _enemy ].getDamageUp( true );

            l_damage_cap = (int)( _damage * l_skill_defense_up * l_damage_up );
            if( enemyList[ _enemy ].coreBarrierNum > 0 )
            {
                l_damage_cap -= getSkillParam( l_damage_cap , enemyList[ _enemy ].coreBarrierPoint );
            }
            l_damage = l_damage_cap - enemyList[ _enemy ].getTurnDefense();

            if( l_damage <= 0 )
            {
                l_damage = 1;
            }

            if( maxDamage < l_damage )
            {
                maxDamage = l_damage;
            }

            battleTotalDamage += l_damage;
            enemyList[ _enemy ].totalDamage += l_damage;

            enemyList[ _enemy ].setCounterDamage( l_damage , -1 );
            enemyList[ _enemy ].skillNumSubstraction();
            setEffectDataParticle( damageEffectData , enemyList[ _enemy ].getWorldPos().x + notSeedRandom( -0.075f , 0.075f ) , enemyList[ _enemy ].getWorldPos().y + notSeedRandom( -0.075f , 0.075f ) , 1f );
            enemyList[ _enemy ].setHpGaugeDamage( l_damage , false , false , 0 );

            changeBossLastBgm( _enemy );

            setSingleDamageLabel( enemyList[ _enemy ].getLocalPos().x , enemyList[ _enemy ].getLocalPos().y - 110.0f ,  l_damage , GameBattle2Constant._ATK_EVALUATION._ATK_EVALUATION_NONE , _DMG_VIEW_TYPE._NORMAL );
            GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ATTACK , false , false , 3 );
        }
    }
    bool checkSkillCounter( ref battlePlayerData _battlePlayer )
    {
        for( int i = 0 ; i < _battlePlayer.unitData.Length ; i++ )
        {
            if( checkUnitSkillCounter( ref _battlePlayer , i ) == true )
            {
                return true;
            }
        }
        return false;
    }
    bool checkUnitSkillCounter( ref battlePlayerData _battlePlayer , int _unit )
    {
        if( _battlePlayer.unitData[ _unit ].turnDamageHit == false )
        {
            return false;
        }
        if( _battlePlayer.unitData[ _unit ].skillData.abilityUseSkillCounter == true )
        {
            return false;
        }
        if( _battlePlayer.unitData[ _unit ].checkDead() == true )
        {
            // 死亡時
            if( checkAbilityUnitDeadSealed( ref _battlePlayer ) == true )
            {
                return false;
            }

            if( _battlePlayer.unitData[ _unit ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_LAST_SKILL ) == true )
            {
                if( _battlePlayer.unitData[ _unit ].skillData.actionSkillList.Count >= 3 )
                {
                    return true;
                }
            }
        }
        else
        {
            if( _battlePlayer.unitData[ _unit ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_SKILL_COUNTER ) == true )
            {
                return true;
            }
            if( _battlePlayer.unitData[ _unit ].skillData.checkAbility( masterDataManager.AUTO_SKILL_EFFECT.AUTO_SKILL_EFFECT_RANDOM_SKILL_COUNTER ) == true )
            {
                return true;
            }
        }
        return false;
    }
}

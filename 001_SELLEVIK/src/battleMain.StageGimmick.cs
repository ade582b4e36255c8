/*
 * Applies the stage gimmicks to the shared battleMain state, reading stage settings from
 * masterDataManager.Instance.battleData and writing them into the puzzle board (the pzlMas cell
 * grid and the pzl pieces), the player's units and, in PvP mode, the enemy player's units.
 * Start-of-stage and turn-start hooks give attack or defense boosts, and they place poison or
 * paralysis on pieces drawn at random from a candidate list that is rebuilt for each draw set.
 * Floor gimmicks tag each board cell with a type; that type picks the cell's background sprite
 * and, at turn end, the colour the piece on it is changed to. gimmickTurnEndMain and
 * limitTurnStartMain are step machines that advance one step per call and return true once
 * finished, so callers keep calling them until then. A turn-limit counter and a stage-retry
 * snapshot built by getStageAgainInfo complete the set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// バトルシーン統括クラス.
/// </summary>
public partial class battleMain : MonoBehaviour
{
    #region STAGE_GIMMICK_FUNCTION

    /// <summary>
    /// ステージギミックピース出現率設定.
    /// </summary>
    private void setStageGimmickPieceDrop()
    {
        // Every slot is zeroed first, so no slot keeps an earlier value when the matching Call
        // value is zero or negative.
        for( int i=0; i<stagePieceAppearLot.Length; i++ )
        {
            stagePieceAppearLot[i] = 0;
        }
        // Slots 0 to 4 take CallFire, CallWater, CallGlass, CallLight and CallDark in that order,
        // and only positive values are copied; e.g. CallWater = 30 with CallFire = -5 leaves slot
        // 0 at 0 and slot 1 at 30.
        if( masterDataManager.Instance.battleData.battleInfo.CallFire > 0 )
        {
            stagePieceAppearLot[0] = masterDataManager.Instance.battleData.battleInfo.CallFire;
        }
        if( masterDataManager.Instance.battleData.battleInfo.CallWater > 0 )
        {
            stagePieceAppearLot[1] = masterDataManager.Instance.battleData.battleInfo.CallWater;
        }
        if( masterDataManager.Instance.battleData.battleInfo.CallGlass > 0 )
        {
            stagePieceAppearLot[2] = masterDataManager.Instance.battleData.battleInfo.CallGlass;
        }
        if( masterDataManager.Instance.battleData.battleInfo.CallLight > 0 )
        {
            stagePieceAppearLot[3] = masterDataManager.Instance.battleData.battleInfo.CallLight;
        }
        if( masterDataManager.Instance.battleData.battleInfo.CallDark > 0 )
        {
            stagePieceAppearLot[4] = masterDataManager.Instance.battleData.battleInfo.CallDark;
        }
    }

    /// <summary>
    /// ステージGimmickのBGカラーを取得.
    /// </summary>
    /// <returns>ステージのBGカラー.</returns>
    private Color getStageGimmickBgColor()
    {
        // The stage attribute is stored as an integer and cast straight to MONSTER_ATTRIBUTE; any
        // value that matches none of the five colour cases, ATTRIBUTE_NONE included, falls through
        // to the white colour at the end.
        monsterMasterData.MONSTER_ATTRIBUTE attribute = (monsterMasterData.MONSTER_ATTRIBUTE)masterDataManager.Instance.battleData.battleInfo.StageAttribute;
        // Each of the five colour attributes maps to one fixed RGBA set passed to
        // Util.convertColor.
        if( attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED )
        {
            return Util.convertColor( 255.0f, 128.0f, 128.0f, 255.0f );
        }
        else if( attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE )
        {
            return Util.convertColor( 110.0f, 110.0f, 255.0f, 255.0f );
        }
        else if( attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN )
        {
            return Util.convertColor( 114.0f, 201.0f, 114.0f, 255.0f );
        }
        else if( attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW )
        {
            return Util.convertColor( 230.0f, 220.0f, 85.0f, 255.0f );
        }
        else if( attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE )
        {
            return Util.convertColor( 170.0f, 50.0f, 220.0f, 255.0f );
        }
        // Default for no attribute or an unlisted one: every component at 255.
        return Util.convertColor( 255.0f, 255.0f, 255.0f, 255.0f );
    }

    //ステージギミック属性攻撃アップ効果発動.
    private void setStageGimmickAttributeAttackUp()
    {
        // Only units whose attribute equals the stage attribute are changed, and other units keep
        // whatever attributeAttack they already had. The new value comes from getSkillParam
        // applied to the unit's baseAttack and StageAttributeValue.
        monsterMasterData.MONSTER_ATTRIBUTE attribute = (monsterMasterData.MONSTER_ATTRIBUTE)masterDataManager.Instance.battleData.battleInfo.StageAttribute;
        if (attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE)
        {
            return;
        }
        for (int i = 0; i < this.battlePlayer.unitData.Length; i++)
        {
            if (this.battlePlayer.unitData[i].attribute == attribute)
            {
                this.battlePlayer.unitData[i].attributeAttack = getSkillParam(this.battlePlayer.unitData[i].baseAttack, masterDataManager.Instance.battleData.battleInfo.StageAttributeValue);
            }
        }
        // Enemy units are boosted too only in PvP mode; in every other mode the enemy player's
        // units are left as they are.
        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP)
        {
            for (int j = 0; j < this.battleEnemyPlayer.unitData.Length; j++)
            {
                if (battleEnemyPlayer.unitData[j].attribute == attribute)
                {
                    battleEnemyPlayer.unitData[j].attributeAttack = getSkillParam( battleEnemyPlayer.unitData[j].baseAttack, masterDataManager.Instance.battleData.battleInfo.StageAttributeValue );
                }
            }
        }
    }

    /// <summary>
    /// ステージギミック属性攻撃アップ効果発動.
    /// </summary>
    /// <returns>効果有無.</returns>
    private bool setStageGimmickAttributeAttackUpEffect()
    {
        // Visual counterpart of setStageGimmickAttributeAttackUp: the same attribute match picks
        // the units, but here it starts the power-up effect instead of changing stats. The return
        // value tells the caller whether any effect was started.
        bool effect = false;
        monsterMasterData.MONSTER_ATTRIBUTE attribute = (monsterMasterData.MONSTER_ATTRIBUTE)masterDataManager.Instance.battleData.battleInfo.StageAttribute;
        if( attribute == monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE )
        {
            return effect;
        }
        for (int i=0; i < this.battlePlayer.unitData.Length; i++)
        {
            if (this.battlePlayer.unitData[i].attribute == attribute)
            {
                // Player units place the effect at the world position of their thumbnail texture,
                // while enemy units below use the effectPosition stored in their skillData.
                this.battlePlayer.unitData[i].skillData.setStageGimmickPowerUpEffect( this.battlePlayer.unitData[i].getWorldPosThumTex().x, this.battlePlayer.unitData[i].getWorldPosThumTex().y );
                effect = true;
            }
        }
        if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
        {
            for (int i=0; i < this.battleEnemyPlayer.unitData.Length; i++)
            {
                if (battleEnemyPlayer.unitData[i].attribute == attribute)
                {
                    battleEnemyPlayer.unitData[i].skillData.setStageGimmickPowerUpEffect( battleEnemyPlayer.unitData[i].skillData.effectPosition.x, battleEnemyPlayer.unitData[i].skillData.effectPosition.y );
                    effect = true;
                }
            }
        }
        return effect;
    }

    /// <summary>
    /// ステージギミックパラメータアップ効果発動.
    /// </summary>
    /// <returns>効果有無.</returns>
    private bool setStageGimmickParameterUpEffect()
    {
        // Units are picked by serverParameterUp == 1 instead of by attribute; any other value, 0
        // included, gets no effect.
        bool effect = false;
        for (int i=0; i < this.battlePlayer.unitData.Length; i++)
        {
            if (this.battlePlayer.unitData[i].serverParameterUp == 1)
            {
                this.battlePlayer.unitData[i].skillData.setStageGimmickPowerUpEffect( this.battlePlayer.unitData[i].getWorldPosThumTex().x, this.battlePlayer.unitData[i].getWorldPosThumTex().y );
                effect = true;
            }
        }
        if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
        {
            for (int i=0; i < this.battleEnemyPlayer.unitData.Length; i++)
            {
                if (battleEnemyPlayer.unitData[i].serverParameterUp == 1)
                {
                    battleEnemyPlayer.unitData[i].skillData.setStageGimmickPowerUpEffect( battleEnemyPlayer.unitData[i].skillData.effectPosition.x, battleEnemyPlayer.unitData[i].skillData.effectPosition.y );
                    effect = true;
                }
            }
        }
        return effect;
    }

    /// <summary>
    /// 逆転の希望効果発動.
    /// </summary>
    /// <returns>効果有無.</returns>
    private bool setStageGimmickEventItemAttackUpEffect()
    {
        bool effect = false;
        // The event-item effect is shown only on stage index 0 and only when EventItemUse is
        // nonzero, and then every player unit gets it whatever its attribute.
        if( stageNo != 0 )
        {
            return effect;
        }
        if (masterDataManager.Instance.battleData.battleInfo.EventItemUse == 0)
        {
            return effect;
        }
        for (int i=0; i < this.battlePlayer.unitData.Length; i++)
        {
            this.battlePlayer.unitData[i].skillData.setStageGimmickPowerUpEffect( this.battlePlayer.unitData[i].getWorldPosThumTex().x, this.battlePlayer.unitData[i].getWorldPosThumTex().y );
            effect = true;
        }
        return true;
    }

    /// <summary>
    /// ステージギミック属性攻撃アップ効果停止.
    /// </summary>
    private void clearStageGimmickAttributeAttackUpEffect()
    {
        // clearStageGimmickPowerUpEffect is called on every unit, whichever of the three effect
        // methods started the effect and whether or not one was started at all.
        for (int i=0; i < this.battlePlayer.unitData.Length; i++)
        {
            this.battlePlayer.unitData[i].skillData.clearStageGimmickPowerUpEffect();
        }
        if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
        {
            for (int i=0; i < this.battleEnemyPlayer.unitData.Length; i++)
            {
                battleEnemyPlayer.unitData[i].skillData.clearStageGimmickPowerUpEffect();
            }
        }
    }

    /// <summary>
    /// ステージ初回のみ付与ギミック効果発動.
    /// </summary>
    private void setStageGimmickStartOnce()
    {
        // データがなければ抜ける
        if (masterDataManager.Instance.battleData.battleGimmickLists == null)
        {
            return;
        }
        // Each gimmick entry is dispatched by its Type. ATTACK and DEFENSE entries pass their
        // Point to the matching boost, and all other types are ignored here. Two ATTACK entries
        // call the boost twice.
        for (int i=0; i < masterDataManager.Instance.battleData.battleGimmickLists.Length; i++)
        {
            if (masterDataManager.Instance.battleData.battleGimmickLists[i].Type == (int)BattleGimmickList.GIMMICK_TYPE.ATTACK)
            {
                setStageGimmickStartOnceAttackUp( masterDataManager.Instance.battleData.battleGimmickLists[i].Point );
            }
            else if (masterDataManager.Instance.battleData.battleGimmickLists[i].Type == (int)BattleGimmickList.GIMMICK_TYPE.DEFENSE)
            {
                setStageGimmickStartOnceDefenseUp( masterDataManager.Instance.battleData.battleGimmickLists[i].Point );
            }
        }
    }

    /// <summary>
    /// ステージ初回のみの攻撃力アップ効果発動.
    /// </summary>
    /// <param name="_point">発動率.</param>
    private void setStageGimmickStartOnceAttackUp( int _point )
    {
        // A non-positive point means no boost and, because of this early return, no sound either.
        if( _point <= 0 )
        {
            return;
        }
        for (int i=0; i < this.battlePlayer.unitData.Length; i++)
        {
            // Every unit gets the same point value, and in PvP the enemy units below get it as
            // well.
            this.battlePlayer.unitData[i].skillData.setActionSkillAttackUp( _point, false );
        }
        if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
        {
            for (int i=0; i < this.battleEnemyPlayer.unitData.Length; i++)
            {
                this.battleEnemyPlayer.unitData[i].skillData.setActionSkillAttackUp( _point, false );
            }
        }
        // The status-up sound plays once per call, after all units are boosted.
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP);
    }

    /// <summary>
    /// ステージ初回の防御力アップ効果発動.
    /// </summary>
    /// <param name="_point">発動率.</param>
    private void setStageGimmickStartOnceDefenseUp( int _point )
    {
        // Same guard as the attack boost: zero or negative points skip both the boost and the
        // sound.
        if( _point <= 0 )
        {
            return;
        }
        for (int i=0; i < this.battlePlayer.unitData.Length; i++)
        {
            this.battlePlayer.unitData[i].skillData.setActionSkillDefenseUp( _point );
        }
        if( GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP )
        {
            for (int i=0; i < this.battleEnemyPlayer.unitData.Length; i++)
            {
                this.battleEnemyPlayer.unitData[i].skillData.setActionSkillDefenseUp( _point );
            }
        }
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STATUSUP);
    }

    /// <summary>
    /// ターン開始時のステージギミック発動.
    /// </summary>
    private void setStageGimmickTurnStart()
    {
        // データがなければ抜ける
        if (masterDataManager.Instance.battleData.battleGimmickLists == null)
        {
            return;
        }
        // clearAbilityPieceGuard runs before any condition is placed. It runs even when the list
        // holds no POISON or PARALYSIS entry, but not when the list is null.
        clearAbilityPieceGuard();
        // Each POISON or PARALYSIS entry makes its own draws: Num is the number of picks, Point
        // the condition's rate and Turn its duration. The default NONE filter is used, so colour
        // does not restrict the picks. CONFUSION entries are not dispatched here.
        for (int i=0; i < masterDataManager.Instance.battleData.battleGimmickLists.Length; i++)
        {
            if( masterDataManager.Instance.battleData.battleGimmickLists[i].Type == (int)BattleGimmickList.GIMMICK_TYPE.POISON )
            {
                setGimmickPieceCondition(
                    BattleGimmickList.GIMMICK_TYPE.POISON,
                    masterDataManager.Instance.battleData.battleGimmickLists[i].Num,
                    masterDataManager.Instance.battleData.battleGimmickLists[i].Point,
                    masterDataManager.Instance.battleData.battleGimmickLists[i].Turn );
            }
            else if( masterDataManager.Instance.battleData.battleGimmickLists[i].Type == (int)BattleGimmickList.GIMMICK_TYPE.PARALYSIS )
            {
                setGimmickPieceCondition(
                    BattleGimmickList.GIMMICK_TYPE.PARALYSIS,
                    masterDataManager.Instance.battleData.battleGimmickLists[i].Num,
                    masterDataManager.Instance.battleData.battleGimmickLists[i].Point,
                    masterDataManager.Instance.battleData.battleGimmickLists[i].Turn );
            }
        }
    }

    /// <summary>
    /// ギミック選択ピース確認.
    /// </summary>
    /// <returns>The gimmick target piece.</returns>
    /// <param name="_x">The x coordinate.</param>
    /// <param name="_y">The y coordinate.</param>
    /// <param name="_targetPiece">発動ターゲットピース状態.</param>
    /// <param name="_targetParam">発動ターゲットピースパラメータ.</param>
    private bool checkGimmickTargetPiece( int _x, int _y, GIMMICK_TARGE_PIECE _targetPiece, int _targetParam )
    {
        // Bounds are fixed at x 0 to 5 and y 0 to 4, so coordinates outside that range are
        // rejected before the grid is read.
        if( _x < 0 || _x > 5 )
        {
            return false;
        }
        if( _y < 0 || _y > 4 )
        {
            return false;
        }
        // pzlMas maps a cell to an index into pzl, with -1 meaning the cell holds no piece.
        int idx = pzlMas[_x][_y].pzl;
        if( idx == -1 )
        {
            return false;
        }
        // Broken spaces, enemy cores and pieces whose condition excludes them are never targets.
        // gimmickPieceChange uses the same three checks, so both skip the same pieces.
        if( checkBrokenSpace( idx ) )
        {
            return false;
        }
        if( checkEnemyCore( pzl[idx].type, true ) )
        {
            return false;
        }
        if( checkNotTargetPieceCondition( idx ) )
        {
            return false;
        }
        // Only OTHER_ATTRIBUTE_PIECE filters by colour: a piece whose type matches the attribute
        // given in _targetParam is rejected, so the gimmick lands only on pieces of other colours.
        // With NONE, colour is not checked.
        if( _targetPiece == GIMMICK_TARGE_PIECE.OTHER_ATTRIBUTE_PIECE )
        {
            if( equalAttribute( pzl[idx].type, (monsterMasterData.MONSTER_ATTRIBUTE)_targetParam ) )
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// ギミック選択ピースリスト設定.
    /// </summary>
    /// <param name="_targetPiece">発動ターゲットピース状態.</param>
    /// <param name="_targetParam">発動ターゲットピースパラメータ.</param>
    private void setGimmickPieceTargetList( GIMMICK_TARGE_PIECE _targetPiece, int _targetParam )
    {
        // リストクリア
        gimmickPieceTargetList.Clear();
        // The list is rebuilt from scratch on each call and holds pzl indices, not cell
        // coordinates, in column order (x outer, y inner).
        for( int x = 0; x < FIELD_WIDTH; x++ )
        {
            for( int y = 0; y < FIELD_HEIGHT; y++ )
            {
                if( !checkGimmickTargetPiece( x, y, _targetPiece, _targetParam ) )
                {
                    continue;
                }
                gimmickPieceTargetList.Add( pzlMas[x][y].pzl );
            }
        }
    }

    /// <summary>
    /// ギミック抽選による状態異常付与.
    /// </summary>
    /// <param name="_type">ギミックタイプ.</param>
    /// <param name="_num">抽選回数.</param>
    /// <param name="_point">状態異常発生率.</param>
    /// <param name="_turn">状態異常ターン.</param>
    /// <param name="_targetPiece">発動ターゲットピース状態.</param>
    /// <param name="_targetParam">発動ターゲットピースパラメータ.</param>
    private void setGimmickPieceCondition( BattleGimmickList.GIMMICK_TYPE _type, int _num, int _point, int _turn, GIMMICK_TARGE_PIECE _targetPiece = GIMMICK_TARGE_PIECE.NONE, int _targetParam = 0 )
    {
        // brokenFlg records that at least one pick was made, and guardFlg that at least one pick
        // was blocked by the player's piece guard.
        bool brokenFlg = false;
        bool guardFlg = false;
        // Candidates are gathered once and each pick removes its entry, so one call never hits the
        // same piece twice and stops early when candidates run out; e.g. _num = 3 with two
        // eligible pieces picks both and breaks on the third pass.
        setGimmickPieceTargetList( _targetPiece, _targetParam );
        for( int i = 0; i < _num; i++ )
        {
            if( gimmickPieceTargetList.Count <= 0 )
            {
                break;
            }
            // The result indexes the list directly, so it has to fall between 0 and Count - 1.
            int rndx = random( 0, gimmickPieceTargetList.Count );
            int idx = gimmickPieceTargetList[rndx];
            if( idx == -1 )
            {
                continue;
            }
            // For each type, the matching flag in BattlePlayer.abilityPieceGuardJudge decides
            // between playing the guard particle at the piece and applying the condition with
            // _point and _turn. A guarded pick still uses up its target and its draw.
            if( _type == BattleGimmickList.GIMMICK_TYPE.POISON )
            {
                if( this.BattlePlayer.abilityPieceGuardJudge[ (int)ABILITY_PIECE_GUARD.ABILITY_PIECE_GUARD_POISON ] )
                {
                    loadEffectDataParticle( guardEffectParticlePrefab, pzl[idx].getWorldPos().x, pzl[idx].getWorldPos().y, 1.0f, false );
                    guardFlg = true;
                }
                else
                {
                    setPieceCondition( idx, gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_POISON, _point, _turn );
                }
            }
            else if( _type == BattleGimmickList.GIMMICK_TYPE.PARALYSIS )
            {
                if( this.BattlePlayer.abilityPieceGuardJudge[ (int)ABILITY_PIECE_GUARD.ABILITY_PIECE_GUARD_PARALYSIS ] )
                {
                    loadEffectDataParticle( guardEffectParticlePrefab, pzl[idx].getWorldPos().x, pzl[idx].getWorldPos().y, 1.0f, false );
                    guardFlg = true;
                }
                else
                {
                    setPieceCondition( idx, gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_PARALYSIS, _point, _turn );
                }
            }
            else if( _type == BattleGimmickList.GIMMICK_TYPE.CONFUSION )
            {
                // CONFUSION is checked against the BRAINWASHING guard flag and applies the
                // BRAINWASHING piece condition.
                if( this.BattlePlayer.abilityPieceGuardJudge[ (int)ABILITY_PIECE_GUARD.ABILITY_PIECE_GUARD_BRAINWASHING ] )
                {
                    loadEffectDataParticle( guardEffectParticlePrefab, pzl[idx].getWorldPos().x, pzl[idx].getWorldPos().y, 1.0f, false );
                    guardFlg = true;
                }
                else
                {
                    setPieceCondition( idx, gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_BRAINWASHING, _point, _turn );
                }
            }
            gimmickPieceTargetList.RemoveAt( rndx );
            brokenFlg = true;
        }
        // One sound plays per call. If any pick was guarded, the guard sound is chosen over the
        // condition's own sound, even when other picks in the same call did land.
        if( brokenFlg )
        {
            if( guardFlg )
            {
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_GUARD);
            }
            else if( _type == BattleGimmickList.GIMMICK_TYPE.POISON )
            {
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_BAD_POISON);
            }
            else if( _type == BattleGimmickList.GIMMICK_TYPE.PARALYSIS )
            {
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_BAD_PARALYZE);
            }
            else if( _type == BattleGimmickList.GIMMICK_TYPE.CONFUSION )
            {
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_BAD_CONFUSE);
            }
        }
    }

    /// <summary>
    /// フロアギミック変化判定.
    /// </summary>
    /// <param name="_floor">フロア番号.</param>
    /// <param name="_x">The x coordinate.</param>
    /// <param name="_y">The y coordinate.</param>
    private int getFloorGimmickType( int _floor, int _x, int _y )
    {
        // Cells are stored row by row, six per row, so (x=2, y=1) reads element 2 + 1*6 = 8. An
        // array too short for that index yields 0, which maps to the board_round sprite and to no
        // piece change.
        int num = _x + _y * 6;
        // 個数が足りない場合は通常指定(盤面を見つけられない場合等がある)
        if( masterDataManager.Instance.battleData.battleFloorLists[ _floor ].Puzzle_board_form_Array.Count() <= num )
        {
            return 0;
        }
        // 表示を変更
        return masterDataManager.Instance.battleData.battleFloorLists[ _floor ].Puzzle_board_form_Array[num];
    }

    private int getPvpFloorGimmickType( int _x, int _y )
    {
        // PvP variant: reads the layout from battleInfo instead of a per-floor entry, and it also
        // returns 0 when the Puzzle_board_form field is null.
        int num = _x + _y * 6;
        // 個数が足りない場合は通常指定(盤面を見つけられない場合等がある)
        if (masterDataManager.Instance.battleData.battleInfo.Puzzle_board_form == null)
        {
            return 0;
        }
        if( masterDataManager.Instance.battleData.battleInfo.Puzzle_board_form_Array.Count() <= num )
        {
            return 0;
        }
        // 表示を変更
        return masterDataManager.Instance.battleData.battleInfo.Puzzle_board_form_Array[num];
    }

    /// <summary>
    /// Types 2 to 6 map to battle_transform_1 through battle_transform_5; every other type,
    /// including the 0 returned for a missing layout, uses board_round.
    /// </summary>
    private string getFloorGimmickSpriteName( int _floorType )
    {
        if( _floorType == 2 )
        {
			return "battle_transform_1";
        }
        else if( _floorType == 3 )
        {
			return "battle_transform_2";
        }
        else if( _floorType == 4 )
        {
			return "battle_transform_3";
        }
        else if( _floorType == 5 )
        {
			return "battle_transform_4";
        }
        else if( _floorType == 6 )
        {
			return "battle_transform_5";
        }
        return "board_round" ;
    }

    /// <summary>
    /// フロアギミック変化計算.
    /// </summary>
    /// <param name="_floor">フロア番号.</param>
    private void setFloorGimmick( int _floor )
    {
        // Both the gimmick type and the background sprite are rewritten for every cell, so a cell
        // with no entry in this floor's layout goes back to plain instead of keeping an earlier
        // gimmick.
        for (int x = 0; x < FIELD_WIDTH; x++)
        {
            for (int y = 0; y < FIELD_HEIGHT; y++)
            {
                // フロアギミックを取得
                pzlMas[x][y].gimmickType = getFloorGimmickType( _floor, x, y );
                // 表示を変更
                pzlMas[x][y].bgObjSprite.spriteName = getFloorGimmickSpriteName( pzlMas[x][y].gimmickType );
            }
        }
    }

    /// <summary>
    /// Same per-cell update as setFloorGimmick, but it reads the single PvP layout held in
    /// battleInfo.
    /// </summary>
    private void setPvpFloorGimmick()
    {
        for (int x = 0; x < FIELD_WIDTH; x++)
        {
            for (int y = 0; y < FIELD_HEIGHT; y++)
            {
                // フロアギミックを取得
                pzlMas[x][y].gimmickType = getPvpFloorGimmickType( x, y );
                // 表示を変更
                pzlMas[x][y].bgObjSprite.spriteName = getFloorGimmickSpriteName( pzlMas[x][y].gimmickType );
            }
        }
    }

    /// <summary>
    /// フロアギミック終了時ピース変化.
    /// </summary>
    private gb2Puzzle._PZL_TYPE getFloorGimmickPieceChangeType( int _floorType )
    {
        // Types follow the same order as getFloorGimmickSpriteName: 2 red, 3 blue, 4 green, 5
        // yellow, 6 purple. Any other type returns _PZL_TYPE_NONE, which gimmickPieceChange treats
        // as no change.
        if( _floorType == 2 )
        {
            return gb2Puzzle._PZL_TYPE._PZL_TYPE_RED;
        }
        else if( _floorType == 3 )
        {
            return gb2Puzzle._PZL_TYPE._PZL_TYPE_BLUE;
        }
        else if( _floorType == 4 )
        {
            return gb2Puzzle._PZL_TYPE._PZL_TYPE_GREEN;
        }
        else if( _floorType == 5 )
        {
            return gb2Puzzle._PZL_TYPE._PZL_TYPE_YELLOW;
        }
        else if( _floorType == 6 )
        {
            return gb2Puzzle._PZL_TYPE._PZL_TYPE_PURPLE;
        }
        return gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE;
    }
    
    /// <summary>
    /// フロアギミック終了.
    /// </summary>
    private bool gimmickTurnEndMain()
    {
        // Advances one step per call and returns true only in the END state. Nothing here sets
        // m_seqGimmickTurnEnd back to INIT, so the caller has to do it before each run.
        bool ret = false;
        switch( m_seqGimmickTurnEnd )
        {
        case _SEQ_GIMMICK_TURN_END._SEQ_GIMMICK_TURN_END_INIT:
            m_seqGimmickTurnEnd = _SEQ_GIMMICK_TURN_END._SEQ_GIMMICK_TURN_END_PIECE_CHANGE_INIT;
            break;
        case _SEQ_GIMMICK_TURN_END._SEQ_GIMMICK_TURN_END_PIECE_CHANGE_INIT:
            // If no piece was changed, the wait is skipped and the sequence reaches END on the
            // next call.
            if( gimmickPieceChange() )
            {
                // A one-second wait, counted down by Time.deltaTime in the next step.
                m_gimmickWait = 1.0f;
                m_seqGimmickTurnEnd = _SEQ_GIMMICK_TURN_END._SEQ_GIMMICK_TURN_END_PIECE_CHANGE;
            }
            else
            {
                m_seqGimmickTurnEnd = _SEQ_GIMMICK_TURN_END._SEQ_GIMMICK_TURN_END_END;
            }
            break;
        case _SEQ_GIMMICK_TURN_END._SEQ_GIMMICK_TURN_END_PIECE_CHANGE:
            // Moves on only when both conditions hold: the timer has run out and every piece is in
            // the LIVE state. The timer keeps falling below zero while pieces are not yet LIVE.
            if( ( m_gimmickWait <= 0.0f ) && ( allCheckPzlState( gb2Puzzle._PZL_STATE._PZL_STATE_LIVE ) ) )
            {
                m_seqGimmickTurnEnd = _SEQ_GIMMICK_TURN_END._SEQ_GIMMICK_TURN_END_END;
            }
            m_gimmickWait -= Time.deltaTime;
            break;
        case _SEQ_GIMMICK_TURN_END._SEQ_GIMMICK_TURN_END_END:
            ret = true;
            break;
        default:

            break;
        }
        return ret;
    }

    /// <summary>
    /// 変化ピース作成.
    /// </summary>
    /// <returns><c>true</c>, if piece change was made, <c>false</c> otherwise.</returns>
    private bool gimmickPieceChange()
    {
        bool ret = false;
        // Recolours the piece on each cell whose gimmick type maps to a colour, using
        // skillChangePuzzle. Empty cells, broken spaces, enemy cores and excluded conditions are
        // skipped, as in checkGimmickTargetPiece.
        for( int x = 0; x < FIELD_WIDTH; x++ )
        {
            for( int y = 0; y < FIELD_HEIGHT; y++ )
            {
                int idx = pzlMas[x][y].pzl;
                if( idx == -1 )
                {
                    continue;
                }
                if( checkBrokenSpace( idx ) )
                {
                    continue;
                }
                if( checkEnemyCore( pzl[idx].type, true ) )
                {
                    continue;
                }
                if( checkNotTargetPieceCondition( idx ) )
                {
                    continue;
                }
                gb2Puzzle._PZL_TYPE type = getFloorGimmickPieceChangeType( pzlMas[x][y].gimmickType );
                if( type == gb2Puzzle._PZL_TYPE._PZL_TYPE_NONE )
                {
                    continue;
                }
                skillChangePuzzle( idx, type, true );
                ret = true;
            }
        }
        // The colour-change sound plays once for the whole board, not once per piece.
        if( ret )
        {
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE);
        }
        return ret;
    }

#endregion STAGE_GIMMICK_FUNCTION

    /// <summary>
    /// ギミックターン制限の初期化.
    /// </summary>
    private void initGimmickTurnLimit()
    {
        // The limit is active only when StageLimitTurn is positive. Otherwise all three fields
        // keep their reset values, and the subtraction and game-over checks do nothing.
        m_gimmickTurnLimit = false;
        m_gimmickTurnLimitCount = 0;
        m_gimmickTurnLimitAlertTurn = 0;
        if( masterDataManager.Instance.battleData.battleInfo.StageLimitTurn > 0 )
        {
            m_gimmickTurnLimit = true;
            m_gimmickTurnLimitCount = masterDataManager.Instance.battleData.battleInfo.StageLimitTurn;
            m_gimmickTurnLimitAlertTurn = masterDataManager.Instance.battleData.battleInfo.StageLimitAlertTurn;
        }
    }

    /// <summary>
    /// ギミックターン制限の減算.
    /// </summary>
    private void subtractionGimmickTurnLimit()
    {
        if( !m_gimmickTurnLimit )
        {
            return;
        }
        // Clamped at zero: from StageLimitTurn = 3, three subtractions reach 0 and any further
        // ones leave it at 0.
        m_gimmickTurnLimitCount--;
        if( m_gimmickTurnLimitCount < 0 )
        {
            m_gimmickTurnLimitCount = 0;
        }
    }

    private bool checkGimmikLimitTurnGameOver()
    {
        if( !m_gimmickTurnLimit )
        {
            return false;
        }
        // With the limit active, a count of 0 or less means game over; e.g. a limit of 3 reaches
        // this after three subtractions.
        if( m_gimmickTurnLimitCount <= 0 )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// ターンスタート制限時間状態処理.
    /// </summary>
    private bool limitTurnStartMain()
    {
        bool ret = false;
        // A step machine that returns true once its END step has run. m_seqLimitTurnStart is not
        // reset here, so the caller sets it to INIT before each run.
        switch (m_seqLimitTurnStart)
        {
            case _SEQ_LIMIT_TURN_START.INIT:
                m_limitTurnAnimation = null;
                // Piece condition effects are hidden while the turn display plays and shown again
                // in END.
                dispOutPieceConditionEffect();
                // With one turn left or fewer, a final-turn prefab is loaded from Resources and
                // placed under the UI panel at local origin with unit scale. Otherwise the turn
                // label shows the remaining count.
                if (m_gimmickTurnLimitCount <= 1)
                {
                    m_pvpFinalTurnAnimeObj = GameObject.Instantiate(Resources.Load("PvP/PVPFinalTurn") as GameObject) as GameObject;
                    m_pvpFinalTurnAnimeObj.transform.parent = this.uiObjectPanel.transform;
                    Util.SetLocalX(m_pvpFinalTurnAnimeObj.transform, 0);
                    Util.SetLocalY(m_pvpFinalTurnAnimeObj.transform, 0);
                    Util.SetLocalZ(m_pvpFinalTurnAnimeObj.transform, 0);
                    m_pvpFinalTurnAnimeObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                    m_pvpFinalTurnAnimeObj.SetActive(true);
                    m_limitTurnAnimation = m_pvpFinalTurnAnimeObj.GetComponent<Animation>();
                    m_limitTurnAnimation.Stop();
                    m_limitTurnAnimation.Play();
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_CHANGE_TRIBE);
                }
                else
                {
                    // The localized text is formatted with the remaining count as its argument.
                    stageLimitTurnLabel.text = string.Format(UIManager.LocalizeKey("UNDERGROUND_TURN_TEXT_2"), m_gimmickTurnLimitCount);
                    stageLimitTurnObject.SetActive(true);
                    m_limitTurnAnimation = stageLimitTurnObject.GetComponent<Animation>();
                    m_limitTurnAnimation.Stop();
                    m_limitTurnAnimation.Play("Battle_Turn");
                    // The glow object turns on once the remaining count is at or below the alert
                    // turn; e.g. alert turn 3 lights it at 3 and 2, while at 1 the final-turn
                    // branch runs instead.
                    if (m_gimmickTurnLimitAlertTurn >= m_gimmickTurnLimitCount)
                    {
                        stageLimitTurnGrowObject.SetActive(true);
                    }
                }
                // When no Animation component was found, TURN_DISP is skipped so the machine never
                // waits on a null animation.
                if( m_limitTurnAnimation != null )
				{
                	m_seqLimitTurnStart = _SEQ_LIMIT_TURN_START.TURN_DISP;
				}
				else
				{
					m_seqLimitTurnStart = _SEQ_LIMIT_TURN_START.END;
				}
                break;
            case _SEQ_LIMIT_TURN_START.TURN_DISP:
                // Stays in this step until the animation stops playing.
                if( m_limitTurnAnimation.isPlaying != true )
                {
                    m_seqLimitTurnStart = _SEQ_LIMIT_TURN_START.END;
                }
                break;
            case _SEQ_LIMIT_TURN_START.END:
                dispInPieceConditionEffect();
                // The same count test as in INIT picks which display to tear down: the final-turn
                // object is destroyed and its field cleared, while the label objects are only
                // hidden.
                if (m_gimmickTurnLimitCount <= 1)
                {
                    if (m_pvpFinalTurnAnimeObj != null)
                    {
                        m_pvpFinalTurnAnimeObj.SetActive(false);
                        GameObject.Destroy(m_pvpFinalTurnAnimeObj);
                        m_pvpFinalTurnAnimeObj = null;
                    }
                }
                else
                {
                    stageLimitTurnObject.SetActive(false);
                    stageLimitTurnGrowObject.SetActive(false);
                }
                ret = true;
                break;
        }
        return ret;
    }

    /// <summary>
    /// ステージ再挑戦の初期化.
    /// </summary>
    private void initGimmickStageAgain()
    {
        // Resets all retry state; the three lists are cleared in place rather than replaced.
        m_stageAgainFirstFloor = false;
        m_stageAgainRockReplace = false;
        m_stageAgainRockReplaceInfoList.Clear();
        m_enemyStageAgainInfoList.Clear();
        m_deadEnemyStageAgainInfoList.Clear();
        m_stageSaveResultInfo = false;
        m_stageSaveBossHpInfo = false;
        m_stageSaveBossHp = 0;
        m_stageSaveStartBossHp = 0;
    }

    /// <summary>
    /// ステージ再挑戦の初回フラグクリア.
    /// </summary>
    private void clearStageAgainFirstFloor()
    {
        m_stageAgainFirstFloor = false;
    }

    /// <summary>
    /// ステージ再挑戦用情報の取得.
    /// </summary>
    /// <returns>ステージ再挑戦用情報.</returns>
    private Dictionary< string, object > getStageAgainInfo()
    {
        // Builds the retry snapshot as nested dictionaries with short string keys. Board and enemy
        // details are added only when the saved wave is the current one.
        Dictionary< string, object > info = new Dictionary<string, object>();
        info.Add( "stageId", GameManager.instance.SelectDungeonId );
        int saveStageNo = stageNo;
        // With no enemies left the current wave is already cleared, so the next wave number is
        // saved; e.g. stageNo 2 with an empty enemyList saves wave 3 and leaves out rockData,
        // enemyData and deadEnemyData.
        if( enemyList.Count == 0 )
        {
        	// 最終ウェーブはクリア後のため倒してない
            saveStageNo += 1;
        }
        info.Add( "wave", saveStageNo );
        info.Add( "mana", dropMana );
        info.Add( "exp", dropMonsterExp );
        int rockNum = getArtifactRockReduceNum();
        // When the stored save is for this same wave and holds a larger rock count, that stored
        // count is kept, so within one wave the saved value does not go down; e.g. saved 5 and
        // current 3 stores 5.
        if( ( masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveWave == saveStageNo )
        && ( rockNum < masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveArtifactRockReduceNum ) )
        {
        	// 岩リデュースが小さくなったら保存値を更新しない
            rockNum = masterDataManager.Instance.battleData.battleInfo.StageSaveInfo.BattleStageSaveArtifactRockReduceNum;
        }
        info.Add( "afRockNum", rockNum );
        if(saveStageNo == stageNo )
        {
            // Each broken-rock piece is keyed by its pzl index and stores the x and y of its cell.
            int idx;
            Dictionary< int, Dictionary< string, int > > rockData = new Dictionary<int, Dictionary< string, int >>();
            for( int x = 0; x < FIELD_WIDTH; x++ )
            {
                for( int y = 0; y < FIELD_HEIGHT; y++ )
                {
                    idx = pzlMas[x][y].pzl;
                    if( idx == -1 )
                    {
                        continue;
                    }
                    if( pzl[idx].type != gb2Puzzle._PZL_TYPE._PZL_TYPE_SP_BROKEN )
                    {
                        continue;
                    }
                    rockData.Add( idx, new Dictionary<string, int>() );
                    rockData[idx].Add( "x", x );
                    rockData[idx].Add( "y", y );
                }
            }
            info.Add( "rockData", rockData );
            // Living enemies are keyed by list position from 0, each with id, hp and position,
            // plus revive and call flags written as 1 or 0.
            Dictionary< int, Dictionary< string, int > > enemyData = new Dictionary<int, Dictionary< string, int >>();
            for( int i = 0; i < enemyList.Count; i++ )
            {
                int num = i;
                enemyData.Add( num, new Dictionary<string, int>() );
                enemyData[num].Add( "id", enemyList[i].worldEnemyId );
                enemyData[num].Add( "hp", enemyList[i].hp );
                enemyData[num].Add( "pos", enemyList[i].positionId );
                if( enemyList[i].reviveFlag )
                {
                    enemyData[num].Add( "rev", 1 );
                }
                else
                {
                    enemyData[num].Add( "rev", 0 );
                }
                if( enemyList[i].callFlag )
                {
                    enemyData[num].Add( "call", 1 );
                }
                else
                {
                    enemyData[num].Add( "call", 0 );
                }
            }
            info.Add( "enemyData", enemyData );
            // Dead enemies store only their world enemy id, looked up in battleEnemyLists through
            // dataIndex, and their position.
            Dictionary< int, Dictionary< string, int > > deadEnemyData = new Dictionary<int, Dictionary< string, int >>();
            for( int i = 0; i < deadEnemyList.Count; i++ )
            {
                int num = i;
                deadEnemyData.Add( num, new Dictionary<string, int>() );
                deadEnemyData[num].Add( "id", masterDataManager.Instance.battleData.battleEnemyLists[ deadEnemyList[i].dataIndex ].WolrdEnemyId );
                deadEnemyData[num].Add( "pos", deadEnemyList[i].positionId );
            }
            info.Add( "deadEnemyData", deadEnemyData );
        }
        return info;
    }

}

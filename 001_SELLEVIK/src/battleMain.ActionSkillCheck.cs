/*
 * Runs the action-skill part of a battle on a puzzle field of FIELD_WIDTH by FIELD_HEIGHT cells,
 * where pzlMas maps each cell to an index into pzl, or -1 when the cell is empty.
 * checkActionSkillColorChangeForm finds where a unit's skill arrangement appears on the field.
 * actionSkillChangeColorMain, actionSkillCheckMain and unitSilenceMain are step machines: each
 * call advances one step and returns true once it reaches its END state. The code also queues
 * skills through setUnitSkillData, counts enemy core pieces and fills the stage result for the UI.
 * The methods share the boolean cell grids checkPieceTarget, checkPieceChange, checkPieceConnect
 * and checkPieceSkillUsed.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class battleMain : MonoBehaviour {
    /// <summary>
    /// Returns false at once when the skill index is negative, the skill id is not positive or the
    /// skill data is null; these returns leave the grids untouched. Otherwise it tests the
    /// arrangement in four directions at every anchor cell and gathers every matched cell.
    /// Afterwards checkPieceTarget holds the union of all matches, or all false if nothing matched.
    /// </summary>
    private bool checkActionSkillColorChangeForm(int _unit, int _skillIndex) {
        bool blnResult = false;
        if(_skillIndex < 0) return false;
        if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillId <= 0) return false;
        if(BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillData == null) return false;

        // checkPieceChange collects the union by only ever setting cells to true, so it has to
        // start cleared here.
        for(int num1 = 0; num1 < FIELD_WIDTH; num1++) {
            for(int num2 = 0; num2 < FIELD_HEIGHT; num2++) {
                checkPieceChange[num1][num2] = false;
            }
        }


        // The skill's attribute is converted to the piece type that every direction check must
        // match.
        gb2Puzzle._PZL_TYPE type = getSkillTargetType((masterDataManager.SKILL_TARGET_ATTRIBUTE)BattlePlayer.unitData[_unit].skillData.actionSkillList[_skillIndex].actionSkillData.SkillAttribute);
        for(int num2 = 0; num2 < FIELD_HEIGHT; num2++) {
            for(int num1 = 0; num1 < FIELD_WIDTH; num1++) {
                // After each direction check that succeeds, the cells then flagged in
                // checkPieceTarget are added to checkPieceChange. Matches from several anchors and
                // directions therefore combine instead of overwriting one another.
                if(checkSkillArrangementDirection(_unit, _skillIndex, num1, num2, type, true)) {
                    for(int num3 = 0; num3 < FIELD_WIDTH; num3++) {
                        for(int num4 = 0; num4 < FIELD_HEIGHT; num4++) {
                            if(checkPieceTarget[num3][num4]) {
                                checkPieceChange[num3][num4] = true;
                            }
                        }
                    }
                    // One matching orientation at any anchor is enough to make the whole check
                    // succeed.
                    blnResult = true;
                }
                if(checkSkillArrangementDirectionLeft(_unit, _skillIndex, num1, num2, type, true)) {
                    for(int num3 = 0; num3 < FIELD_WIDTH; num3++) {
                        for(int num4 = 0; num4 < FIELD_HEIGHT; num4++) {
                            if(checkPieceTarget[num3][num4]) {
                                checkPieceChange[num3][num4] = true;
                            }
                        }
                    }
                    blnResult = true;
                }
                if(checkSkillArrangementDirectionAbove(_unit, _skillIndex, num1, num2, type, true)) {
                    for(int num3 = 0; num3 < FIELD_WIDTH; num3++) {
                        for(int num4 = 0; num4 < FIELD_HEIGHT; num4++) {
                            if(checkPieceTarget[num3][num4]) {
                                checkPieceChange[num3][num4] = true;
                            }
                        }
                    }
                    blnResult = true;
                }
                if(checkSkillArrangementDirectionLower(_unit, _skillIndex, num1, num2, type, true)) {
                    for(int num3 = 0; num3 < FIELD_WIDTH; num3++) {
                        for(int num4 = 0; num4 < FIELD_HEIGHT; num4++) {
                            if(checkPieceTarget[num3][num4]) {
                                checkPieceChange[num3][num4] = true;
                            }
                        }
                    }
                    blnResult = true;
                }
            }
        }

        // Copies the union back into checkPieceTarget and clears checkPieceChange again. Example:
        // a rightward match on (0,0),(1,0),(2,0) and a downward match on (0,0),(0,1),(0,2) leave
        // five distinct target cells.
        for(int num1 = 0; num1 < FIELD_WIDTH; num1++) {
            for(int num2 = 0; num2 < FIELD_HEIGHT; num2++) {
                checkPieceTarget[num1][num2] = false;
                if(checkPieceChange[num1][num2]) {
                    checkPieceTarget[num1][num2] = true;
                }
                checkPieceChange[num1][num2] = false;
            }
        }

        // Side effects happen only on success; a failed check does not reset
        // actionSkillTriggeringPossible.
        if(blnResult) {
            setUnitSkillMatchEffect(_unit);
            BattlePlayer.unitData[_unit].actionSkillTriggeringPossible = true;
        }
        return blnResult;
    }
    /// <summary>
    /// Recursively counts the unbroken run of pieces of _type along row _y that includes _x, adding
    /// one to pieceConnectHor per cell. Empty cells, cells already used by a skill and pieces of
    /// another type stop the run. Before a count starts, the caller must reset pieceConnectHor and
    /// checkPieceConnect. Example: row types A A B A, starting at x=1 with type A, visits x=1 and
    /// x=0 for a count of 2; the B at x=2 blocks x=3.
    /// </summary>
    private void checkPieceConnectionHor(int _x, int _y, gb2Puzzle._PZL_TYPE _type) {
        if(pzlMas[_x][_y].pzl == -1) return;
        if(checkPieceSkillUsed[_x][_y]) return;
        if(pzl[pzlMas[_x][_y].pzl].type != _type) return;
        // The visited flag stops the right and left recursion from bouncing between neighbours for
        // ever, and it means each cell is counted only once.
        if(checkPieceConnect[_x][_y]) return;

        checkPieceConnect[_x][_y] = true;
        pieceConnectHor++;

        // The walk keeps x within 0..5 on this row.
        if((_x + 1) < 6) {
            checkPieceConnectionHor(_x + 1, _y, _type);
        }
        if((_x - 1) >= 0) {
            checkPieceConnectionHor(_x - 1, _y, _type);
        }
    }
    /// <summary>
    /// Vertical twin of checkPieceConnectionHor: it counts the unbroken same-type run in column _x
    /// into pieceConnectVar, keeps y within 0..4 and uses the same stop rules and visited flags.
    /// </summary>
    private void checkPieceConnectionVar(int _x, int _y, gb2Puzzle._PZL_TYPE _type) {
        if(pzlMas[_x][_y].pzl == -1) return;
        if(checkPieceSkillUsed[_x][_y]) return;
        if(pzl[pzlMas[_x][_y].pzl].type != _type) return;
        if(checkPieceConnect[_x][_y]) return;

        checkPieceConnect[_x][_y] = true;
        pieceConnectVar++;

        if((_y + 1) < 5) {
            checkPieceConnectionVar(_x, _y + 1, _type);
        }
        if((_y - 1) >= 0) {
            checkPieceConnectionVar(_x, _y - 1, _type);
        }
    }

    /// <summary>
    /// Sequence for color-change skills. INIT resets state; CHECK starts at most one qualifying
    /// unit; TARGET_EFFECT plays its target effects; SKILL runs the queued skills and then returns
    /// to CHECK for the next unit. The method returns true only in END, and END never changes the
    /// state by itself, so the state variable must be put back to INIT before another run.
    /// </summary>
    private bool actionSkillChangeColorMain() {
        bool blnResult = false;

        switch(mSeqActionSkillChangeColor) {
            case _SEQ_ACTION_SKILL_CHANGE_COLOR._SEQ_ACTION_SKILL_CHANGE_COLOR_INIT:
                for(int num1 = 0; num1 < FIELD_WIDTH; num1++) {
                    for(int num2 = 0; num2 < FIELD_HEIGHT; num2++) {
                        // Every cell starts unused; cells become used in the SKILL step once a
                        // unit's skill has consumed its pieces.
                        checkPieceSkillUsed[num1][num2] = false;
                    }
                }
                // Cursor to the next unit index to examine, so that each unit is started at most
                // once per run.
                m_checkChangeColorSkillUnitNum = 0;
                mSeqActionSkillChangeColor = _SEQ_ACTION_SKILL_CHANGE_COLOR._SEQ_ACTION_SKILL_CHANGE_COLOR_CHECK;
                break;

            case _SEQ_ACTION_SKILL_CHANGE_COLOR._SEQ_ACTION_SKILL_CHANGE_COLOR_CHECK:
                // END is set first, so if no remaining unit qualifies, the scan finishes without
                // changing it and the sequence ends.
                mSeqActionSkillChangeColor = _SEQ_ACTION_SKILL_CHANGE_COLOR._SEQ_ACTION_SKILL_CHANGE_COLOR_END;
                for(int num1 = 0; num1 < FIELD_WIDTH; num1++) {
                    for(int num2 = 0; num2 < FIELD_HEIGHT; num2++) {
                        checkPieceTarget[num1][num2] = false;
                    }
                }

                // Example with four units where units 1 and 3 qualify: the first CHECK starts unit
                // 1 and sets the cursor to 2, the next CHECK starts unit 3 and sets it to 4, and
                // the third CHECK finds no unit and leaves END.
                for(int unit = m_checkChangeColorSkillUnitNum; unit < BattlePlayer.unitData.Length; unit++) {
                    if(BattlePlayer.unitData[unit].checkDead()) continue;
                    // Units are skipped when the selected skill does not pass
                    // checkSkillTypeChangeColor with true, or when the unit is dead.
                    if(!BattlePlayer.unitData[unit].skillData.checkSkillTypeChangeColor(BattlePlayer.unitData[unit].skillData.actionSkillSelect, true)) continue;

                    if(BattlePlayer.unitData[unit].actionSkillTriggeringPossible) {
                        checkUnitWeaponSkillReady(ref turnBattlePlayer, unit);
                        setUnitSkillData(unit);

                        battleSkillTargetData data = new battleSkillTargetData();
                        data.m_actionSkillEffectTargetUnit = unit;
                        battleSkillTargetDataList.Add(data);
                        // The cursor moves past this unit before any effects run, so the next
                        // CHECK step resumes after it.
                        m_checkChangeColorSkillUnitNum = unit + 1;
                        // The foresee effect stops emitting now, and a coroutine deactivates it
                        // after 0.5 seconds.
                        if (BattlePlayer.unitData[unit].unitSkillForeseeEffect != null) {
                            changeEnableEmission(BattlePlayer.unitData[unit].unitSkillForeseeEffect, false);
                            StartCoroutine(setActiveDelay(0.5f, BattlePlayer.unitData[unit].unitSkillForeseeEffect, false));
                        }
                        // The particle system is stopped and cleared before it moves to the unit's
                        // thumbnail position. Without this, old particles would still show at the
                        // previous spot when emission is turned back on.
                        if (BattlePlayer.unitData[unit].unitSkillEffect != null) {
                            BattlePlayer.unitData[unit].unitSkillEffect.transform.particleSystem.Stop(true);
                            BattlePlayer.unitData[unit].unitSkillEffect.transform.particleSystem.Clear();
                            Util.SetX(BattlePlayer.unitData[unit].unitSkillEffect.transform, BattlePlayer.unitData[unit].getWorldPosThumTex().x);
                            Util.SetY(BattlePlayer.unitData[unit].unitSkillEffect.transform, BattlePlayer.unitData[unit].getWorldPosThumTex().y);

                            changeEnableEmission(BattlePlayer.unitData[unit].unitSkillEffect, true);
                            BattlePlayer.unitData[unit].unitSkillEffect.SetActive(true);
                        }
                        BattlePlayer.unitData[unit].equipWeaponData.updateActivatedSkillEffect();

                        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STANDBY_ENERGY, false, false, 3);
                        mSeqActionSkillChangeColor = _SEQ_ACTION_SKILL_CHANGE_COLOR._SEQ_ACTION_SKILL_CHANGE_COLOR_TARGET_EFFECT;
                        // This break leaves only the unit loop, not the switch, so exactly one
                        // unit starts per CHECK step.
                        break;
                    }
                }
                break;

            case _SEQ_ACTION_SKILL_CHANGE_COLOR._SEQ_ACTION_SKILL_CHANGE_COLOR_TARGET_EFFECT:
                // Entries for units handled earlier stay in the list in their END state, so they
                // do not hold up the end check.
                for(int num1 = 0; num1 < battleSkillTargetDataList.Count; num1++) {
                    unitActionSkillTargetEffectMain(num1);
                }
                if(checkEndUnitActionSkillTargetEffect()) {
                    mSeqActionSkillChangeColor = _SEQ_ACTION_SKILL_CHANGE_COLOR._SEQ_ACTION_SKILL_CHANGE_COLOR_SKILL;
                }
                break;

            case _SEQ_ACTION_SKILL_CHANGE_COLOR._SEQ_ACTION_SKILL_CHANGE_COLOR_SKILL:
                // unitSkillMain advances every queued skill once per frame until checkUnitSKillEnd
                // reports that all of them are finished.
                for(int num1 = 0; num1 < battleSkillDataList.Count; num1++) {
                    unitSkillMain(num1, false, true, false);
                }
                if(checkUnitSKillEnd()) {
                    tutorialController.skillUse = true;
                    for(int num1 = 0; num1 < battleSkillDataList.Count; num1++) {
                        int unit = battleSkillDataList[num1].m_unit;
                        // Each piece the unit's skill consumed is marked used, so that later
                        // connection counts and the next CHECK step ignore it. A search result of
                        // -1 means the piece was not found on the field, and it is skipped.
                        for(int num2 = 0; num2 < BattlePlayer.unitData[unit].actionSkillPieceIndexList.Count; num2++) {
                            battleMain.SELECT_MAS_INDEX Select = searchPuzzleMas(BattlePlayer.unitData[unit].actionSkillPieceIndexList[num2]);
                            if(Select.indexX != -1 && Select.indexY != -1) {
                                checkPieceSkillUsed[Select.indexX][Select.indexY] = true;
                            }
                        }
                        clearUnitSkillMatchEffect(unit, true);
                    }
                    // Clearing the skill list also undoes the enemy depth shift that
                    // setUnitSkillData applied.
                    clearUnitSkillDataList();
                    // The arrangement panel and the attack forecasts are rebuilt because the field
                    // has changed. After that the sequence returns to CHECK to look for the next
                    // unit.
                    checkUnitSkillArrangementPanel();
                    deletePuzzleForecast();
                    unitAttackForecast();
                    skillEffectBgObject.SetActive(false);

                    mSeqActionSkillChangeColor = _SEQ_ACTION_SKILL_CHANGE_COLOR._SEQ_ACTION_SKILL_CHANGE_COLOR_CHECK;
                }
                break;
            case _SEQ_ACTION_SKILL_CHANGE_COLOR._SEQ_ACTION_SKILL_CHANGE_COLOR_END:
                blnResult = true;
                break;
        }
        return blnResult;
    }
    /// <summary>
    /// Per-entry step machine for one unit's target effect. INIT turns off the skill-match effect
    /// on each of the unit's skill pieces and spawns a particle in the piece colour just below the
    /// piece, passing 0.5. It then sets the wait to 0 and moves to the effect step.
    /// </summary>
    private void unitActionSkillTargetEffectMain(int _index) {
        int unit = battleSkillTargetDataList[_index].m_actionSkillEffectTargetUnit;

        switch(battleSkillTargetDataList[_index].mSeqActionSkillTargetEffect) {
            case battleSkillTargetData._SEQ_ACTION_SKILL_TARGET_EFFECT._SEQ_ACTION_SKILL_TARGET_EFFECT_INIT:
                for(int num1 = 0; num1 < BattlePlayer.unitData[unit].actionSkillPieceIndexList.Count; num1++) {
                    int puzzle = BattlePlayer.unitData[unit].actionSkillPieceIndexList[num1];
                    pzl[puzzle].setActiveSkillMatchEffect(false);
                    setEffectDataParticleColor(skillTargetEffectData, pzl[puzzle].getWorldPos().x, pzl[puzzle].getWorldPos().y - 0.04f, 0.5f, pzl[puzzle].type);
                }

                battleSkillTargetDataList[_index].m_fActionSkillTargetEffectWait = 0;
                battleSkillTargetDataList[_index].mSeqActionSkillTargetEffect = battleSkillTargetData._SEQ_ACTION_SKILL_TARGET_EFFECT._SEQ_ACTION_SKILL_TARGET_EFFECT;
                break;

            case battleSkillTargetData._SEQ_ACTION_SKILL_TARGET_EFFECT._SEQ_ACTION_SKILL_TARGET_EFFECT:
                // The check runs before the subtraction. With the wait set to 0 in INIT, an entry
                // therefore reaches END on its first effect call, two calls after INIT. A positive
                // wait lasts until the elapsed deltaTime has used it up.
                if(battleSkillTargetDataList[_index].m_fActionSkillTargetEffectWait <= 0) {
                    battleSkillTargetDataList[_index].mSeqActionSkillTargetEffect = battleSkillTargetData._SEQ_ACTION_SKILL_TARGET_EFFECT._SEQ_ACTION_SKILL_TARGET_EFFECT_END;
                }
                battleSkillTargetDataList[_index].m_fActionSkillTargetEffectWait -= Time.deltaTime;
                break;

            case battleSkillTargetData._SEQ_ACTION_SKILL_TARGET_EFFECT._SEQ_ACTION_SKILL_TARGET_EFFECT_END:
                break;
        }
    }
    /// <summary>
    /// Returns true when every queued target effect has reached END. An empty list also counts as
    /// finished.
    /// </summary>
    private bool checkEndUnitActionSkillTargetEffect() {
        for(int num1 = 0; num1 < battleSkillTargetDataList.Count; num1++) {
            if(battleSkillTargetDataList[num1].mSeqActionSkillTargetEffect != battleSkillTargetData._SEQ_ACTION_SKILL_TARGET_EFFECT._SEQ_ACTION_SKILL_TARGET_EFFECT_END) {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Sequence that arms the non-color-change skills. JUDGE flags every eligible unit whose skill
    /// can fire and queues a target effect for it. TARGET_EFFECT waits for those effects, clears
    /// their match effects and empties the target list. The method returns true only in END.
    /// </summary>
    private bool actionSkillCheckMain() {
        bool blnResult = false;

        switch(mSeqActionSkillCheck) {
            case _SEQ_ACTION_SKILL_CHECK._SEQ_ACTION_SKILL_CHECK_INIT:
                mSeqActionSkillCheck = _SEQ_ACTION_SKILL_CHECK._SEQ_ACTION_SKILL_CHECK_JUDGE;
                break;

            case _SEQ_ACTION_SKILL_CHECK._SEQ_ACTION_SKILL_CHECK_JUDGE:
                // END stays in place only if no unit gets past the filters below.
                mSeqActionSkillCheck = _SEQ_ACTION_SKILL_CHECK._SEQ_ACTION_SKILL_CHECK_END;
                for(int num1 = 0; num1 < FIELD_WIDTH; num1++) {
                    for(int num2 = 0; num2 < FIELD_HEIGHT; num2++) {
                        checkPieceTarget[num1][num2] = false;
                    }
                }
                for(int unit = 0; unit < BattlePlayer.unitData.Length; unit++) {
                    if(BattlePlayer.unitData[unit].checkDead()) continue;
                    // A unit is eligible only if it is alive, able to act, has a selected skill
                    // with a positive id and loaded data, and that skill does not pass
                    // checkSkillTypeChangeColor with false.
                    if(BattlePlayer.unitData[unit].checkActionImpossible()) continue;

                    int index = BattlePlayer.unitData[unit].skillData.actionSkillSelect;
                    if(index < 0) continue;
                    if(BattlePlayer.unitData[unit].skillData.actionSkillList[index].actionSkillId <= 0) continue;
                    if(BattlePlayer.unitData[unit].skillData.actionSkillList[index].actionSkillData == null) continue;
                    if(BattlePlayer.unitData[unit].skillData.checkSkillTypeChangeColor(index, false)) continue;

                    // The sub-skill trigger is consumed here. actionSkillTrigger is raised so that
                    // setUnitIndexSkillTrigger can later queue the skill.
                    if(BattlePlayer.unitData[unit].actionSkillTriggeringPossible || BattlePlayer.unitData[unit].skillData.actionSubSkillTrigger) {
                        battleSkillTargetData data = new battleSkillTargetData();
                        data.m_actionSkillEffectTargetUnit = unit;
                        battleSkillTargetDataList.Add(data);
                        checkUnitWeaponSkillReady(ref turnBattlePlayer, unit);

                        BattlePlayer.unitData[unit].skillData.actionSkillTrigger = true;
                        BattlePlayer.unitData[unit].skillData.actionSubSkillTrigger = false;
                        if (BattlePlayer.unitData[unit].unitSkillForeseeEffect != null) {
                            changeEnableEmission(BattlePlayer.unitData[unit].unitSkillForeseeEffect, false);
                            StartCoroutine(setActiveDelay(0.5f, BattlePlayer.unitData[unit].unitSkillForeseeEffect, false));
                        }
                    }
                    // This is set for any unit that passes the filters, even one that triggered
                    // nothing. In that case the target list can stay empty, and the next step
                    // finishes at once because the end check is true on an empty list.
                    mSeqActionSkillCheck = _SEQ_ACTION_SKILL_CHECK._SEQ_ACTION_SKILL_CHECK_TARGET_EFFECT;
                }
                break;

            case _SEQ_ACTION_SKILL_CHECK._SEQ_ACTION_SKILL_CHECK_TARGET_EFFECT:
                for(int num1 = 0; num1 < battleSkillTargetDataList.Count; num1++) {
                    unitActionSkillTargetEffectMain(num1);
                }
                if(checkEndUnitActionSkillTargetEffect()) {
                    for(int num1 = 0; num1 < battleSkillTargetDataList.Count; num1++) {
                        clearUnitSkillMatchEffect(battleSkillTargetDataList[num1].m_actionSkillEffectTargetUnit, true);
                    }
                    // Unlike the color-change sequence, this one empties the target list once the
                    // effects end.
                    battleSkillTargetDataList.Clear();
                    mSeqActionSkillCheck = _SEQ_ACTION_SKILL_CHECK._SEQ_ACTION_SKILL_CHECK_END;
                }
                break;

            case _SEQ_ACTION_SKILL_CHECK._SEQ_ACTION_SKILL_CHECK_END:
                blnResult = true;
                break;
        }
        return blnResult;
    }
    /// <summary>
    /// Queues the skill of every unit whose actionSkillTrigger is set and whose selected skill
    /// belongs to _category, and returns true if any skill was queued. The FIRST category also
    /// accepts quick skills. A category not listed here accepts every triggered skill.
    /// setUnitSkillData clears the trigger, so calling this for several categories in turn queues
    /// each unit at most once.
    /// </summary>
    private bool setUnitIndexSkillTrigger(ACTION_SKILL_CATEGORY _category) {
        bool result = false;
        bool flag2 = false;
        for(int num1 = 0; num1 < BattlePlayer.unitData.Length; num1++) {
            // The flag is reset for each unit so that an earlier unit's match does not carry over.
            flag2 = false;
            int index = BattlePlayer.unitData[num1].skillData.actionSkillSelect;
            if(index < 0) continue;
            if(!BattlePlayer.unitData[num1].skillData.actionSkillTrigger) continue;

            if(_category == ACTION_SKILL_CATEGORY.ACTION_SKILL_CATEGORY_FIRST_SKILL_GROWTH) {
                if(BattlePlayer.unitData[num1].skillData.checkSkillTypeFirstSkillGrowth(index)) {
                    flag2 = true;
                }
            } else if(_category == ACTION_SKILL_CATEGORY.ACTION_SKILL_CATEGORY_FIRST_ASSIST) {
                if(BattlePlayer.unitData[num1].skillData.checkSkillTypeFirstAssist(index)) {
                    flag2 = true;
                }
            } else if(_category == ACTION_SKILL_CATEGORY.ACTION_SKILL_CATEGORY_FIRST) {
                if(BattlePlayer.unitData[num1].skillData.checkSkillTypeFirst(index)) {
                    flag2 = true;
                }
                if(BattlePlayer.unitData[num1].skillData.checkQuickSkill()) {
                    flag2 = true;
                }
            } else if(_category == ACTION_SKILL_CATEGORY.ACTION_SKILL_CATEGORY_RECOVER) {
                if(BattlePlayer.unitData[num1].skillData.checkSkillTypeRecover(index)) {
                    flag2 = true;
                }
            } else if(_category == ACTION_SKILL_CATEGORY.ACTION_SKILL_CATEGORY_ASSIST) {
                if(BattlePlayer.unitData[num1].skillData.checkSkillTypeAssist(index)) {
                    flag2 = true;
                }
            }else if(_category == ACTION_SKILL_CATEGORY.ACTION_SKILL_CATEGORY_ATTACK_RECOVER) {
                if(BattlePlayer.unitData[num1].skillData.checkSkillTypeAttackRecover(index)) {
                    flag2 = true;
                }
            } else if(_category == ACTION_SKILL_CATEGORY.ACTION_SKILL_CATEGORY_ATTACK_ASSIST) {
                if(BattlePlayer.unitData[num1].skillData.checkSkillTypeAttackAssist(index)) {
                    flag2 = true;
                }
            } else {
                flag2 = true;
            }

            if(flag2) {
                setUnitSkillData(num1);
                result = true;
            }
        }
        return result;
    }
    /// <summary>
    /// Builds the battle skill entry for the unit's selected skill: it targets
    /// getUnitAttackTargetEnemy, starts at time 0 in ORDER_WAIT and carries the cut-in data from
    /// the master skill data. It assumes actionSkillSelect is a valid index whose data is not null;
    /// it does not check this itself.
    /// </summary>
    private void setUnitSkillData(int _unit) {
        int index = BattlePlayer.unitData[_unit].skillData.actionSkillSelect;
        battleSkillData data = new battleSkillData();
        data.m_unit = _unit;
        data.m_enemy = getUnitAttackTargetEnemy();
        data.m_fTime = 0;
        data.m_seq = battleSkillData.SEQ_SKILL.SEQ_SKILL_ORDER_WAIT;

        data.m_cutinType = BattlePlayer.unitData[_unit].skillData.actionSkillList[index].actionSkillData.CutinType;
        data.m_cutinSkillId = BattlePlayer.unitData[_unit].skillData.actionSkillList[index].actionSkillData.SkillID;
        data.m_cutinSkillNameText = BattlePlayer.unitData[_unit].skillData.actionSkillList[index].actionSkillData.SkillName;

        battleSkillDataList.Add(data);
        // Clearing the trigger consumes it, so the same activation is not queued twice.
        BattlePlayer.unitData[_unit].skillData.actionSkillTrigger = false;
        // For skills that do not pass checkSkillTypeChangeColor with true, every enemy is moved
        // back by playerSkillEnemyAddDepth. PvP uses the opposing player's units and other modes
        // use enemyList. clearUnitSkillDataList undoes this shift.
        if (!BattlePlayer.unitData[_unit].skillData.checkSkillTypeChangeColor(index, true)) {
            if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
                for(int num1 = 0; num1 < battleEnemyPlayer.unitData.Length; num1++) {
                    battleEnemyPlayer.unitData[num1].addDepth(playerSkillEnemyAddDepth);
                }
            } else {
                for(int num1 = 0; num1 < enemyList.Count; num1++) {
                    enemyList[num1].addDepth(playerSkillEnemyAddDepth);
                }
            }
        }

        // The cooperation flag and the use counters change only when the skill is not a charge
        // trigger.
        if(!BattlePlayer.unitData[_unit].skillData.checkSkillChargeTrigger()) {
            BattlePlayer.unitData[_unit].skillData.cooperationFlag = true;
            BattlePlayer.unitData[_unit].actionSkillUseNum++;
            // The entry is read into a local, incremented and written back, so the new count
            // reaches the list whether the element type is a struct or a class.
            gb2PlayerUnitSkillData.ACTIONSKILL_DATA temp = BattlePlayer.unitData[_unit].skillData.actionSkillList[index];
            temp.actionSkillUseCount++;
            BattlePlayer.unitData[_unit].skillData.actionSkillList[index] = temp;
        }
    }
    /// <summary>
    /// Empties the queued skills and resets the depth of every enemy, using the same PvP or
    /// enemyList split as setUnitSkillData.
    /// </summary>
    private void clearUnitSkillDataList() {
        battleSkillDataList.Clear();
        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
            for(int num1 = 0; num1 < battleEnemyPlayer.unitData.Length; num1++) {
                battleEnemyPlayer.unitData[num1].clearDepth();
            }
        } else {
            for(int num1 = 0; num1 < enemyList.Count; num1++) {
                enemyList[num1].clearDepth();
            }
        }
    }
    /// <summary>
    /// Sequence that cancels the skills of silenced units. INIT decides whether any unit is both
    /// ready to trigger and silent. EFFECT_INIT plays silence effects on those units' pieces and on
    /// the silence cores. EFFECT waits 0.65 seconds, then hides the effects and drops each silenced
    /// unit's trigger. The method returns true only in END.
    /// </summary>
    private bool unitSilenceMain() {
        bool blnResult = false;
        switch(mSeqUnitSilence) {
            case _SEQ_UNIT_SILENCE._SEQ_UNIT_SILENCE_INIT:
                // Set when any unit is both ready to trigger and silent; without one, the sequence
                // jumps straight to END.
                bool flag = false;
                for(int num1 = 0; num1 < BattlePlayer.unitData.Length; num1++) {
                    if(!BattlePlayer.unitData[num1].actionSkillTriggeringPossible) continue;
                    if (BattlePlayer.unitData[num1].skillData.checkActionSkillSilent() == false) continue;

                    flag = true;
                }

                if(flag) {
                    mSeqUnitSilence = _SEQ_UNIT_SILENCE._SEQ_UNIT_SILENCE_EFFECT_INIT;
                } else {
                    mSeqUnitSilence = _SEQ_UNIT_SILENCE._SEQ_UNIT_SILENCE_END;
                }
                break;

            case _SEQ_UNIT_SILENCE._SEQ_UNIT_SILENCE_EFFECT_INIT:
                for(int num1 = 0; num1 < BattlePlayer.unitData.Length; num1++) {
                    if(BattlePlayer.unitData[num1].actionSkillTriggeringPossible == false) continue;
                    if(BattlePlayer.unitData[num1].skillData.checkActionSkillSilent() == false) continue;

                    for(int num2 = 0; num2 < BattlePlayer.unitData[num1].actionSkillPieceIndexList.Count; num2++) {
                        int puzzle = BattlePlayer.unitData[num1].actionSkillPieceIndexList[num2];
                        // Each piece is taken out of its skill match and shows the silence effect.
                        pzl[puzzle].changeSkillMatch(false);
                        pzl[puzzle].silenceEffect();
                    }
                }
                for (int num1 = 0; num1 < FIELD_WIDTH; num1++) {
                	for (int num2 = 0; num2 < FIELD_HEIGHT; num2++) {
                        int puzzle = pzlMas[num1][num2].pzl;
                        if (puzzle == -1) continue;

                        // Every silence core on the field plays its effect once. The break stops
                        // at the first silenced unit, whose attribute colours the particle.
                        if (pzl[puzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE) {
                            for(int num3 = 0; num3 < BattlePlayer.unitData.Length; num3++) {
                                if (BattlePlayer.unitData[num3].actionSkillTriggeringPossible == false) continue;
                                if (BattlePlayer.unitData[num3].skillData.checkActionSkillSilent() == false) continue;

                                pzl[puzzle].silenceCoreEffect();
                                loadEffectDataParticleColor(coreSilenceEffectParticlePrefab, pzl[puzzle].getWorldPos().x, pzl[puzzle].getWorldPos().y, 2f, BattlePlayer.unitData[num3].attribute);
                                break;
                            }
                        }
                    }
                }

                // Wait time for the EFFECT step, in seconds of deltaTime.
                m_fUnitSilenceWait = 0.65f;
                mSeqUnitSilence = _SEQ_UNIT_SILENCE._SEQ_UNIT_SILENCE_EFFECT;
                break;

            case _SEQ_UNIT_SILENCE._SEQ_UNIT_SILENCE_EFFECT:
                // Checked before the decrement, so the cleanup runs on the first call after 0.65
                // seconds of frames have passed.
                if(m_fUnitSilenceWait <= 0) {
                    for(int num1 = 0; num1 < BattlePlayer.unitData.Length; num1++) {
                        if(BattlePlayer.unitData[num1].actionSkillTriggeringPossible == false) continue;
                        if (BattlePlayer.unitData[num1].skillData.checkActionSkillSilent() == false) continue;

                        for(int num2 = 0; num2 < BattlePlayer.unitData[num1].actionSkillPieceIndexList.Count; num2++) {
                            int puzzle = BattlePlayer.unitData[num1].actionSkillPieceIndexList[num2];
                            pzl[puzzle].silenceObj.SetActive(false);
                        }

                        // Dropping the trigger flag means these units' skills will not fire, and
                        // it also excludes them from the checks above on any later run.
                        BattlePlayer.unitData[num1].actionSkillTriggeringPossible = false;
                        clearUnitSkillMatchEffect(num1, false);

                        // END is reached here only when at least one silenced unit was processed.
                        mSeqUnitSilence = _SEQ_UNIT_SILENCE._SEQ_UNIT_SILENCE_END;
                    }
                }
                m_fUnitSilenceWait -= Time.deltaTime;
                break;
            case _SEQ_UNIT_SILENCE._SEQ_UNIT_SILENCE_END:
                blnResult = true;
                break;
        }
        return blnResult;
    }
    /// <summary>
    /// Recounts the core pieces on the field for one enemy. It zeroes the enemy's counters, walks
    /// every cell, updates the enemy's effects and icons, and then calls setCreateEggColorLot. The
    /// core*Num fields count every core of a type on the field. createCore*Num counts only cores
    /// whose coreEnemyId is this enemy's id. Point totals include only cores whose coreFirstFlag is
    /// false.
    /// </summary>
    private void updateEnemyCoreNum(int _enemy) {
        int puzzle = 0;
        enemyList[_enemy].coreAttackNum = 0;
        enemyList[_enemy].coreBarrierNum = 0;
        enemyList[_enemy].coreHealNum = 0;
        enemyList[_enemy].coreSilenceNum = 0;
        enemyList[_enemy].coreColorSealedNum = 0;
        enemyList[_enemy].coreColorChangeNum = 0;
        enemyList[_enemy].coreRockNum = 0;
        enemyList[_enemy].coreAttackPoint = 0;
        enemyList[_enemy].coreBarrierPoint = 0;
        enemyList[_enemy].coreHealPoint = 0;
        enemyList[_enemy].createCoreAttackNum = 0;
        enemyList[_enemy].createCoreBarrierNum = 0;
        enemyList[_enemy].createCoreHealNum = 0;
        enemyList[_enemy].createCoreSilenceNum = 0;
        enemyList[_enemy].createCoreColorSealedNum = 0;
        enemyList[_enemy].createCoreColorChangeNum = 0;
        enemyList[_enemy].createCoreRockNum = 0;

        // pieceSealedLot is shared by all enemies and rebuilt from zero on each call, so it
        // reflects the field as of the latest call.
        for (int num1 = 0; num1 < pieceSealedLot.Length; num1++) {
            pieceSealedLot[num1] = 0;
        }

        for(int num1 = 0; num1 < FIELD_WIDTH; num1++) {
            for(int num2 = 0; num2 < FIELD_HEIGHT; num2++) {
                puzzle = pzlMas[num1][num2].pzl;
                if (puzzle == -1) continue;

                // Pieces of type _PZL_TYPE_DROP_MAX feed the attack counters and attack points.
                if(pzl[puzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX) {
                    enemyList[_enemy].coreAttackNum++;
                    if (pzl[puzzle].coreFirstFlag == false)
                        enemyList[_enemy].coreAttackPoint += pzl[puzzle].corePoint;
                    if (enemyList[_enemy].enemyId == pzl[puzzle].coreEnemyId) enemyList[_enemy].createCoreAttackNum++;
                }
                if(pzl[puzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER) {
                    enemyList[_enemy].coreBarrierNum++;
                    if (pzl[puzzle].coreFirstFlag == false)
                        enemyList[_enemy].coreBarrierPoint += pzl[puzzle].corePoint;
                    if (enemyList[_enemy].enemyId == pzl[puzzle].coreEnemyId) enemyList[_enemy].createCoreBarrierNum++;
                }
                if(pzl[puzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL) {
                    enemyList[_enemy].coreHealNum++;
                    if (pzl[puzzle].coreFirstFlag == false)
                        enemyList[_enemy].coreHealPoint += pzl[puzzle].corePoint;
                    if (enemyList[_enemy].enemyId == pzl[puzzle].coreEnemyId) enemyList[_enemy].createCoreHealNum++;
                }
                // A silence core on the field sets actionSkillSilenceState on every player unit.
                // This method never clears that state.
                if(pzl[puzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE) {
                    enemyList[_enemy].coreSilenceNum++;
                    for (int num3 = 0; num3 < BattlePlayer.unitData.Length; num3++) {
                        BattlePlayer.unitData[num3].skillData.actionSkillSilenceState = true;
                    }
                    if (enemyList[_enemy].enemyId == pzl[puzzle].coreEnemyId) enemyList[_enemy].createCoreSilenceNum++;
                }
                if(pzl[puzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED) {
                    enemyList[_enemy].coreColorSealedNum++;
                    // Sealed points add up per attribute index, which must be 0..4; other values
                    // are ignored. Example: two sealed cores of attribute 2 with points 3 and 5
                    // give pieceSealedLot[2] = 8.
                    if((int)pzl[puzzle].coreSealedAttributeType >= 0 && (int)pzl[puzzle].coreSealedAttributeType < 5) {
                        pieceSealedLot[(int)pzl[puzzle].coreSealedAttributeType] += pzl[puzzle].corePoint;
                    }
                    if (enemyList[_enemy].enemyId == pzl[puzzle].coreEnemyId) enemyList[_enemy].createCoreColorSealedNum++;
                }
                if(pzl[puzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE) {
                    enemyList[_enemy].coreColorChangeNum++;
                    if (enemyList[_enemy].enemyId == pzl[puzzle].coreEnemyId) enemyList[_enemy].createCoreColorChangeNum++;
                }
                if(pzl[puzzle].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_ROCK) {
                    enemyList[_enemy].coreRockNum++;
                    if (enemyList[_enemy].enemyId == pzl[puzzle].coreEnemyId) enemyList[_enemy].createCoreRockNum++;
                }
            }
        }
        enemyList[_enemy].updateAttackEffect();
        enemyList[_enemy].updateDefenseEffect();
        enemyList[_enemy].updateHealEffect();
        enemyList[_enemy].paramUpIconUpdate();

        setCreateEggColorLot();
    }
    /// <summary>
    /// Fills the stage result for the UI: stage id, names, the members' monster id, level and
    /// experience, and gainedExp from dropUserExp. PvP takes the stage name from the battle info
    /// and leaves the world name unset. Other modes ask QuestManager for the area name and the
    /// quest title.
    /// </summary>
    private StageResultInfoForUI getDialogInfo() {
        StageResultInfoForUI infoForUI = new StageResultInfoForUI();
        infoForUI.stageID = GameManager.instance.SelectDungeonId;
        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
            infoForUI.stageName = masterDataManager.Instance.battleData.battleInfo.StageName;
        } else {
            infoForUI.worldName = QuestManager.Instance.GetAreaName(infoForUI.stageID);
            infoForUI.stageName = QuestManager.Instance.GetNormalQuestTitle(infoForUI.stageID);
        }

        List<int> memberList = new List<int>();
        // Multi mode lists only the units whose owner is the local multi user. Example: four units
        // where units 0 and 2 are owned gives member arrays of length 2 for units 0 and 2. Other
        // modes list every unit.
        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
            for (int num1 = 0; num1 < BattlePlayer.unitData.Length; num1++) {
                if (BattlePlayer.unitData[num1].ownerUserID == this.battleMultiData.multiUserId) {
                    memberList.Add(num1);
                }
            }
        } else {
            for (int num1 = 0; num1 < BattlePlayer.unitData.Length; num1++) {
                memberList.Add(num1);
            }
        }

        // With no members the arrays are not created and keep the default values of
        // StageResultInfoForUI.
        if(memberList.Count > 0) {
            infoForUI.memberMonsterId = new int[memberList.Count];
            infoForUI.memberMonsterCurrentLv = new int[memberList.Count];
            infoForUI.memberMonsterCurrentExp = new int[memberList.Count];

            for (int num1 = 0; num1 < memberList.Count; num1++) {
                int unit = memberList[num1];
                infoForUI.memberMonsterId[num1] = battlePlayer.unitData[unit].userMonsterID;
                infoForUI.memberMonsterCurrentLv[num1] = battlePlayer.unitData[unit].monsterLv;
                infoForUI.memberMonsterCurrentExp[num1] = battlePlayer.unitData[unit].monsterExp;
            }
        }
        infoForUI.gainedExp = dropUserExp;

        return infoForUI;
    }
}

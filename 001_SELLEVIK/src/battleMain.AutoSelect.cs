/*
 * Drives automatic piece moves on the puzzle board as a state machine: each call to
 * puzzleSelectAutoMain runs one case of m_seqPuzzleAuto and returns true only once END is reached.
 * The tutorial path takes scripted source and drop cells and moves a hand sprite with the piece.
 * The normal path picks a target attribute from living-unit counts in m_unitAttributeInfo, finds a
 * piece of that type and a destination cell, drags it over a number of frames, swaps it with
 * changeDragPiece and then waits. The helpers scan the pzlMas grid, whose cells hold an index into
 * pzl or -1 for empty, and test a possible match by swapping indices for a moment and calling
 * checkPieceDeleteSingle. createUnitAttributeInfo must run before any attribute helper, and
 * autoManager counts down the start delay that START_WAIT waits on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class battleMain : MonoBehaviour
    {

        /// <summary>
        /// その他AUTO
        /// </summary>
        private bool puzzleSelectAutoMain()
        {
            // Called once per frame; each call runs one case and changes m_seqPuzzleAuto at most
            // once, so a full move (select, move, drop, wait) spans many calls. _return stays
            // false in every case except END.
            System.Boolean _return = new System.Boolean();
            _return = false;

            // Normal flow: INIT, START_WAIT, SELECT, MOVE, DROP, DROP_WAIT, then back to SELECT or
            // on to END. Tutorial flow: INIT, SELECT_TUTORIAL, MOVE, DROP, DROP_WAIT, then back to
            // SELECT_TUTORIAL or MATCH_WAIT, and finally TUTORIAL_END_WAIT and END.
            switch (m_seqPuzzleAuto) {
            // The NPC AI fields are cleared on every start, so values copied during an earlier PvP
            // NPC run are not carried into a later run that is not an NPC run.
            case _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_INIT:
                    m_autoNpcFlag = false;
                    m_autoNpcAiType = 0;
                    m_autoNpcAiSkillPriorityIndex = 0;
                    // The tutorial takes its move count from the scripted piece list. Its move
                    // frame count is set to the base plus 5, and MOVE checks it against the base
                    // to notice a touch that skips the animation.
                    if (tutorialController.tutorialFlag) {
                            m_autoFirstSelect = false;
                            m_autoTutorialHandChange = false;
                            tutorialController.enemyEndure = true;
                            m_puzzleAutoNum = tutorialController.selectPieceList.Count;
                            changeActiveEnemyTouchObject (false, true);
                            m_bSelectTimeStart = true;
                            setMultiTimeGauge (true);
                            UIUtil.SetActive (tutorialBattleCautionObject, true);
                            UIUtil.SetActive (tutorialBattleNextObject, false);
                            fpsController.m_puzzleTutorialAutoMoveFrame = fpsController.m_puzzleTutorialAutoMoveBaseFrame + 5;
                            m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_SELECT_TUTORIAL;
                    } else {
                            // In PvP against an NPC, the AI type and skill priority index are
                            // copied from battleEnemyPlayer.
                            if (checkGameModePvp () &&
                                    checkPvPNpcMode ()) {
                                    m_autoNpcFlag = true;
                                    m_autoNpcAiType = battleEnemyPlayer.m_npcAiType;
                                    m_autoNpcAiSkillPriorityIndex = battleEnemyPlayer.m_npcAiSkillPriorityIndex;
                            }
                            autoCount++;
                            // A normal run plans 6 drops. m_puzzleAutoNum is lowered in DROP only
                            // for drops made outside skill mode and outside first-select mode, so
                            // those drops do not count toward the 6.
                            m_puzzleAutoNum = 6;
                            m_autoFirstSelect = true;
                            m_puzzleAutoGiveUpCount = 0;
                            m_puzzleAutoFirstGiveUpCount = 0;
                            // Recounts the living units per attribute.
                            // getUnitMostNumerousAttribute and getUnitRandomAttribute read these
                            // counts, and clearUnitAttributeNum zeroes them to rule an attribute
                            // out.
                            setUnitAttributeNum ();
                            m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_START_WAIT;
                    }
                    break;
            //選択待ち
            case _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_START_WAIT:
                    // Waits until autoManager has counted m_autoSelectWait down to zero or below.
                    // It ends up at -1 there, so a delay that was never set does not hold this
                    // state.
                    if (m_autoSelectWait <= 0) {
                            // When checkPuzzleAutoSkill reports a skill target, the run walks
                            // autoSkillPieceDataList from entry 0. Otherwise it aims at the
                            // attribute held by the most living units.
                            if (checkPuzzleAutoSkill ()) {
                                    m_autoSkillSelect = true;
                                    m_autoSKillPieceMoveNum = 0;
                                    m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_SELECT;
                            } else {
                                m_autoTargetAttribute = getUnitMostNumerousAttribute();
                                m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_SELECT;
                            }
                    }
                    break;
            //チュートリアル選択	
            case _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_SELECT_TUTORIAL:
                    UIUtil.SetActive (tutorialBattleNextObject, false);
                    // The scripted drop cell is looked up from the scripted source cell. If either
                    // comes back as -1 the tutorial sequence is over, and the else branch hides
                    // both hands and waits TIME_EFFECT_VALUE_LIFE before TUTORIAL_END_WAIT.
                    m_autoSelectPiece = getTutorialAutoSelectPiece ();
                    m_autoChangePiece = getTutorialAutoDropPiece (m_autoSelectPiece.indexX, m_autoSelectPiece.indexY);

                    if (m_autoSelectPiece.indexX != -1 && m_autoSelectPiece.indexY != -1 && m_autoChangePiece.indexX != -1 && m_autoChangePiece.indexY != -1) {
                            m_autoPieceMoveX = 0;
                            m_autoPieceMoveY = 0;
                            // pzlMas cells hold indices into pzl; the world positions of the two
                            // pieces are read through those indices.
                            m_autoSelectPieceIndex = pzlMas[m_autoSelectPiece.indexX][m_autoSelectPiece.indexY].pzl;
                            m_autoChangePieceIndex = pzlMas[m_autoChangePiece.indexX][m_autoChangePiece.indexY].pzl;
                            m_autoPieceMoveBaseX = pzl[m_autoSelectPieceIndex].getWorldPos ().x;
                            m_autoPieceMoveBaseY = pzl[m_autoSelectPieceIndex].getWorldPos ().y;
                            // Per-frame step is the distance split over the frame count. For
                            // example, a distance of 1.2 over 12 frames gives 0.1 per frame, and
                            // after 12 MOVE calls the offset reaches the destination.
                            m_autoPieceMoveAddX = (pzl[m_autoChangePieceIndex].getWorldPos ().x - pzl[m_autoSelectPieceIndex].getWorldPos ().x) / fpsController.m_puzzleTutorialAutoMoveFrame;
                            m_autoPieceMoveAddY = (pzl[m_autoChangePieceIndex].getWorldPos ().y - pzl[m_autoSelectPieceIndex].getWorldPos ().y) / fpsController.m_puzzleTutorialAutoMoveFrame;

                            pzl [m_autoSelectPieceIndex].dragPosition ();
                            pzlMas [m_autoSelectPiece.indexX][m_autoSelectPiece.indexY].bgObjSprite.alpha = 1;

                            GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_MOVE, false, false, 3);

                            // DROP_WAIT flips m_autoTutorialHandChange after each tutorial drop,
                            // so the two hand sprites take turns and only one is shown at a time.
                            if (!m_autoTutorialHandChange) {
                                    Util.SetX (tutorialAutoHandObject.transform, m_autoPieceMoveBaseX);
                                    Util.SetY (tutorialAutoHandObject.transform, m_autoPieceMoveBaseY);
                                    tutorialAutoHandObject.SetActive (true);
                                    tutorialAutoHand2Object.SetActive (false);
                            } else {
                                    Util.SetX (tutorialAutoHand2Object.transform, m_autoPieceMoveBaseX);
                                    Util.SetY (tutorialAutoHand2Object.transform, m_autoPieceMoveBaseY);
                                    tutorialAutoHandObject.SetActive (false);
                                    tutorialAutoHand2Object.SetActive (true);
                            }

                            // MOVE counts this down by one per call and moves to DROP once it
                            // reaches zero or below.
                            m_puzzleAutoMoveCount = fpsController.m_puzzleTutorialAutoMoveFrame;
                            m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_MOVE;
                    } else {
                            tutorialAutoHandObject.SetActive (false);
                            tutorialAutoHand2Object.SetActive (false);
                            m_autoWait = TIME_EFFECT_VALUE_LIFE;
                            m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_TUTORIAL_END_WAIT;
                    }
                    break;
            //選択
            case _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_SELECT:
                        //スキル移動スキル
                        if (m_autoSkillSelect) {
                                // Skill mode: the source piece is chosen with _skill set, which
                                // skips cells flagged by checkAutoSkillTargetPiece and skips the
                                // match checks. The destination comes from the current entry of
                                // autoSkillPieceDataList.
                                m_autoSelectPiece = getAutoSelectPiece(m_autoTargetAttribute, false, true);
                                m_autoChangePiece.indexX = autoSkillPieceDataList[m_autoSKillPieceMoveNum].x;
                                m_autoChangePiece.indexY = autoSkillPieceDataList[m_autoSKillPieceMoveNum].y;
                                int fromChangeIndex = pzlMas[m_autoChangePiece.indexX][m_autoChangePiece.indexY].pzl;
                                //ターゲットの属性に属性が一致していたら次のピースへ
                                if( pzl[fromChangeIndex].type == getMonsterAttributeEggType( m_autoTargetAttribute ) )
                                {
                                    // The destination already holds the target type, so no move is
                                    // needed. The index moves on and break leaves the switch with
                                    // the state still SELECT, so the next call tries the next
                                    // entry. Once the list runs out, normal mode takes over with
                                    // the most numerous attribute.
                                    m_autoSKillPieceMoveNum++;
                                    if( m_autoSKillPieceMoveNum >= autoSkillPieceDataList.Count ){
                                        m_autoTargetAttribute = getUnitMostNumerousAttribute();
                                        m_autoSkillSelect = false;
                                    }
                                    break;
                                }
                       }else{
                                //次で消えかねないのでフリック選択しない属性だった場合
                                if (m_autoFirstSelect) {
                                        // In first-select mode, the target is kept only while at
                                        // least 3 movable pieces of its type exist. It is dropped
                                        // once the give-up count passes pieceAppearLotBase or a
                                        // piece of that type already forms a line. Dropping it
                                        // zeroes its unit count so that getUnitRandomAttribute can
                                        // no longer return it.
                                        int pieceAttributeNum = getPieceAttributeNum (getMonsterAttributeEggType (m_autoTargetAttribute));
                                        if (pieceAttributeNum >= 3) {
                                                m_puzzleAutoFirstGiveUpCount++;
                                                if (m_puzzleAutoFirstGiveUpCount > pieceAppearLotBase) {
                                                        m_autoFirstSelect = false;
                                                        clearUnitAttributeNum (m_autoTargetAttribute);
                                                        m_autoTargetAttribute = getUnitRandomAttribute ();
                                                } else if (checkPieceDeleteAttribute (m_autoTargetAttribute)) {
                                                        m_autoFirstSelect = false;
                                                        clearUnitAttributeNum (m_autoTargetAttribute);
                                                        m_autoTargetAttribute = getUnitRandomAttribute ();
                                                }
                                        } else {
                                                // With fewer than 3 pieces the attribute is zeroed
                                                // and a random one is chosen, but m_autoFirstSelect
                                                // stays true, so the next pass runs this check again
                                                // against the new target.
                                                clearUnitAttributeNum (m_autoTargetAttribute);
                                                m_autoTargetAttribute = getUnitRandomAttribute ();
                                        }
                                } else {
                                        // After first-select mode, the target is drawn again on
                                        // every SELECT from the attributes whose count is still
                                        // above zero.
                                        m_autoTargetAttribute = getUnitRandomAttribute ();
                                }

                                // getUnitRandomAttribute returns ATTRIBUTE_NONE once every count
                                // has been zeroed; the raw value from random(1, 6) is then cast to
                                // the attribute enum.
                                if ((int)m_autoTargetAttribute == (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE) {
                                        m_autoTargetAttribute = (monsterMasterData.MONSTER_ATTRIBUTE)random (1, 6);
                                }

                                // First try: a piece of the target type that is not already in a
                                // line and does not already pair with one of its own neighbours.
                                m_autoSelectPiece = getAutoSelectPiece (m_autoTargetAttribute, true, false);

                                // If nothing passes, a board with at least 3 pieces of the type
                                // gets a retry without the neighbour filter. If that also fails,
                                // or there are fewer than 3, the attribute is zeroed so later
                                // random picks pass over it.
                                if (m_autoSelectPiece.indexX == -1 || m_autoSelectPiece.indexY == -1) {
                                        int pieceAttributeNum = getPieceAttributeNum (getMonsterAttributeEggType (m_autoTargetAttribute));
                                        if (pieceAttributeNum >= 3) {
                                                m_autoSelectPiece = getAutoSelectPiece (m_autoTargetAttribute, false, false);
                                                if (m_autoSelectPiece.indexX == -1 || m_autoSelectPiece.indexY == -1) {
                                                        clearUnitAttributeNum (m_autoTargetAttribute);
                                                }
                                        } else {
                                                clearUnitAttributeNum (m_autoTargetAttribute);
                                        }
                                }

                                // First-select mode looks for a destination whose neighbours suit
                                // the selected piece. Other modes look for a swap that makes a
                                // line of 3 at the destination.
                                if (m_autoFirstSelect) {
                                        m_autoChangePiece = getAutoDropPieceAdjacent (m_autoSelectPiece.indexX, m_autoSelectPiece.indexY);
                                } else {
                                        m_autoChangePiece = getAutoDropPiece (m_autoSelectPiece.indexX, m_autoSelectPiece.indexY);
                                }

                                // When no destination fits, modes other than first-select fall
                                // back to any different-type movable cell, and the attribute is
                                // zeroed so the next pass favours another one.
                                if (m_autoChangePiece.indexX == -1 || m_autoChangePiece.indexY == -1) {
                                        if (m_autoFirstSelect) {
                                                m_autoChangePiece = getAutoDropPieceAdjacent (m_autoSelectPiece.indexX, m_autoSelectPiece.indexY);
                                        } else {
                                                m_autoChangePiece = getAutoRandomDropPiece (m_autoSelectPiece.indexX, m_autoSelectPiece.indexY);
                                                clearUnitAttributeNum (m_autoTargetAttribute);
                                        }
                                }
                    }

                    // A move starts only when both the source and the destination cells are valid.
                    if (m_autoSelectPiece.indexX != -1 && m_autoSelectPiece.indexY != -1 && m_autoChangePiece.indexX != -1 && m_autoChangePiece.indexY != -1) {
                            // The quick flag chooses the shorter frame count. The division is done
                            // as float so the step keeps its fraction.
                            int frame = m_puzzleAutoQuickFlag ? fpsController.m_puzzleAutoQuickMoveFrame : fpsController.m_puzzleAutoMoveFrame;
                            m_autoPieceMoveX = 0;
                            m_autoPieceMoveY = 0;
                            m_autoSelectPieceIndex = pzlMas[m_autoSelectPiece.indexX][m_autoSelectPiece.indexY].pzl;
                            m_autoChangePieceIndex = pzlMas[m_autoChangePiece.indexX][m_autoChangePiece.indexY].pzl;
                            m_autoPieceMoveBaseX = pzl[m_autoSelectPieceIndex].getWorldPos ().x;
                            m_autoPieceMoveBaseY = pzl[m_autoSelectPieceIndex].getWorldPos ().y;
                            m_autoPieceMoveAddX = (pzl[m_autoChangePieceIndex].getWorldPos ().x - pzl[m_autoSelectPieceIndex].getWorldPos ().x) / (float)frame;
                            m_autoPieceMoveAddY = (pzl[m_autoChangePieceIndex].getWorldPos ().y - pzl[m_autoSelectPieceIndex].getWorldPos ().y) / (float)frame;
                            pzl [m_autoSelectPieceIndex].dragPosition ();
                            pzlMas [m_autoSelectPiece.indexX][m_autoSelectPiece.indexY].bgObjSprite.alpha = 1;

                            GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_MOVE, false, false, 3);

                            m_puzzleAutoMoveCount = frame;
                            m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_MOVE;
                    } else {
                            // A failed pass keeps the state at SELECT, so the search runs again on
                            // the next call. For example, with pieceAppearLotBase at 10, the 11th
                            // failure in a row ends the run. DROP_WAIT resets this counter after
                            // each successful drop.
                            m_puzzleAutoGiveUpCount++;
                            if (m_puzzleAutoGiveUpCount > pieceAppearLotBase) {
                                    m_puzzleAutoGiveUpCount = 0;
                                    m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_END;
                            }
                    }
                    break;
            //移動
            case _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_MOVE:
                    // The offset builds up from the fixed base position, so rounding errors do not
                    // grow across frames and the last frame lands on base plus the full distance.
                    m_autoPieceMoveX += m_autoPieceMoveAddX;
                    m_autoPieceMoveY += m_autoPieceMoveAddY;
                    pzl [m_autoSelectPieceIndex].dragMove (m_autoPieceMoveBaseX + m_autoPieceMoveX, m_autoPieceMoveBaseY + m_autoPieceMoveY);

                    //チュートリアルの場合
                    if (tutorialController.tutorialFlag) {
                            //スキップされていた場合は一瞬で動かす
                            if (fpsController.m_puzzleTutorialAutoMoveFrame > fpsController.m_puzzleTutorialAutoMoveBaseFrame &&
                                    touchStart.x != NONE_TOUCH_POSITION &&
                                    touchStart.y != NONE_TOUCH_POSITION) {
                                    // While the frame count is still above the base (base + 5 from
                                    // INIT) and a touch is seen, it drops to the base and the move
                                    // count is set to 0. This move ends on this call, and later
                                    // tutorial moves use the shorter base count.
                                    fpsController.m_puzzleTutorialAutoMoveFrame = fpsController.m_puzzleTutorialAutoMoveBaseFrame;
                                    m_puzzleAutoMoveCount = 0;
                            }

                            // The visible hand follows the dragged piece to the same position.
                            if (!m_autoTutorialHandChange) {
                                    Util.SetX (tutorialAutoHandObject.transform, m_autoPieceMoveBaseX + m_autoPieceMoveX);
                                    Util.SetY (tutorialAutoHandObject.transform, m_autoPieceMoveBaseY + m_autoPieceMoveY);
                            } else {
                                    Util.SetX (tutorialAutoHand2Object.transform, m_autoPieceMoveBaseX + m_autoPieceMoveX);
                                    Util.SetY (tutorialAutoHand2Object.transform, m_autoPieceMoveBaseY + m_autoPieceMoveY);
                            }
                    }

                    // After the decrement a count of 0 or less sends the next call to DROP; with a
                    // count of 0 from a skip it becomes -1, which still passes.
                    m_puzzleAutoMoveCount--;
                    if (m_puzzleAutoMoveCount <= 0) {
                            m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_DROP;
                    }
                    break;
            //ドロップ
            case _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_DROP:
                    // Swaps the dragged piece into the destination cell on the board.
                    changeDragPiece (m_autoSelectPiece.indexX, m_autoSelectPiece.indexY, m_autoChangePiece.indexX, m_autoChangePiece.indexY);

                    //ユニットの攻撃プレビュー
                    checkUnitSkillArrangementPanel ();
                    // The forecasts are refreshed after the swap so they match the new board.
                    deletePuzzleForecast ();
                    unitAttackForecast ();

                    // Skill drops advance the skill list and first-select drops are free; only the
                    // other drops use up one of the planned moves.
                    if (m_autoSkillSelect) {
                                m_autoSKillPieceMoveNum++;
                    }else if (!m_autoFirstSelect) {
                            m_puzzleAutoNum--;
                    }
                    // Seconds, counted down by Time.deltaTime at the end of DROP_WAIT, including
                    // on the call that first checks it.
                    m_autoWait = m_puzzleAutoQuickFlag ? 0.05f : 0.25f;
                    m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_DROP_WAIT;
                    break;
            //ドロップ後のウェイト
            case _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_DROP_WAIT:
                            // The whole body waits until m_autoWait reaches zero or below; before
                            // that only the countdown after the if runs.
                            if (m_autoWait <= 0) {
                            //チュートリアルの場合
                            if (tutorialController.tutorialFlag) {
                                    // Flips the hand sprite for the next tutorial move.
                                    if (m_autoTutorialHandChange) {
                                            m_autoTutorialHandChange = false;
                                    } else {
                                            m_autoTutorialHandChange = true;
                                    }

                                    m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_SELECT_TUTORIAL;

                                    // Clears tutorialSkillEffectFlag on every unit before the four
                                    // checks below run.
                                    for( int count_unit = 0 ; count_unit < BattlePlayer.unitData.Length ; ++count_unit )
                                    {
                                        BattlePlayer.unitData [count_unit].tutorialSkillEffectFlag = false;
                                    }
                                    bool tutorialSkillMatchFlag = false;
                                    // All four checks are called, and none is skipped because an
                                    // earlier one matched, so each one runs on every tutorial
                                    // drop.
                                    if (checkSkillMatch1 ()) {
                                            tutorialSkillMatchFlag = true;
                                    }

                                    if (checkSkillMatch2 ()) {
                                            tutorialSkillMatchFlag = true;
                                    }

                                    if (checkSkillMatch3 ()) {
                                            tutorialSkillMatchFlag = true;
                                    }

                                    if (checkSkillMatch4 ()) {
                                            tutorialSkillMatchFlag = true;
                                    }

                                    //スキルマッチか次で攻撃なら
                                    if (tutorialSkillMatchFlag) {
                                            // On a match the hands are hidden, the selection timer
                                            // stops and the next prompt is shown; MATCH_WAIT then
                                            // waits for a touch.
                                            tutorialAutoHandObject.SetActive (false);
                                            tutorialAutoHand2Object.SetActive (false);
                                            m_bSelectTimeStart = false;
                                            m_autoWait = TIME_EFFECT_VALUE_LIFE;
                                            UIUtil.SetActive (tutorialBattleNextObject, true);
                                            m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_TUTORIAL_MATCH_WAIT;
                                    }
                            } else {
                                    // The run ends once the planned drops are used up. Drops in
                                    // skill and first-select modes do not lower the count, so the
                                    // run goes on while either mode is active.
                                    if (m_puzzleAutoNum <= 0) {
                                            m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_END;
                                    } else {
                                            // Skill mode ends when the list index has moved past
                                            // its last entry; the run then aims at the most
                                            // numerous attribute.
                                            if (m_autoSkillSelect) {
                                                if( m_autoSKillPieceMoveNum >= autoSkillPieceDataList.Count ){
                                                        m_autoTargetAttribute = getUnitMostNumerousAttribute();
                                                        m_autoSkillSelect = false;
                                                }
                                            }else if (checkPieceDeleteAttribute (m_autoTargetAttribute)) {
                                                    // If the target type already forms a line on the
                                                    // board, first-select mode ends and that attribute
                                                    // is zeroed so it is not chosen again.
                                                    m_autoFirstSelect = false;
                                                    clearUnitAttributeNum (m_autoTargetAttribute);
                                            }
                                            // A successful drop resets the failure counter that
                                            // SELECT uses to give up.
                                            m_puzzleAutoGiveUpCount = 0;
                                            m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_SELECT;
                                    }
                            }
                    }
                    // Runs on every DROP_WAIT call, including the one that leaves the state, so
                    // m_autoWait can end below zero.
                    m_autoWait -= Time.deltaTime;
                    break;
            //チュートリアルマッチ待ち
            case _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_TUTORIAL_MATCH_WAIT:
                    // A touch recorded at any position other than -1000 on both axes resumes
                    // tutorial selection and restarts the selection timer.
                    if (touchStart.x != -1000.0f &&
                            touchStart.y != -1000.0f) {
                            m_bSelectTimeStart = true;
                            m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_SELECT_TUTORIAL;
                    }
                    break;
            //チュートリアルの終了待ち
            case _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_TUTORIAL_END_WAIT:
                    if (m_autoWait <= 0) {
                            // Any tween already running on each balloon is stopped first so it
                            // does not compete with the shrink below.
                            iTween.Stop (tutorialController.tutorialBallon1Obj);
                            iTween.Stop (tutorialController.tutorialBallon2Obj);
                            iTween.Stop (tutorialController.tutorialBallon3Obj);
                            iTween.Stop (tutorialController.tutorialBallon4Obj);
                            // Each balloon shrinks to zero local scale over
                            // TIME_EFFECT_PARTICLE_DELAY with linear easing.
                            iTween.ScaleTo (tutorialController.tutorialBallon1Obj, iTween.Hash ("x", 0.0f, "y", 0.0f, "time", TIME_EFFECT_PARTICLE_DELAY, "islocal", true, "easetype", iTween.EaseType.linear));
                            iTween.ScaleTo (tutorialController.tutorialBallon2Obj, iTween.Hash ("x", 0.0f, "y", 0.0f, "time", TIME_EFFECT_PARTICLE_DELAY, "islocal", true, "easetype", iTween.EaseType.linear));
                            iTween.ScaleTo (tutorialController.tutorialBallon3Obj, iTween.Hash ("x", 0.0f, "y", 0.0f, "time", TIME_EFFECT_PARTICLE_DELAY, "islocal", true, "easetype", iTween.EaseType.linear));
                            iTween.ScaleTo (tutorialController.tutorialBallon4Obj, iTween.Hash ("x", 0.0f, "y", 0.0f, "time", TIME_EFFECT_PARTICLE_DELAY, "islocal", true, "easetype", iTween.EaseType.linear));
                            // The balloons are destroyed one second later, which lets the shrink
                            // play when TIME_EFFECT_PARTICLE_DELAY is below one second.
                            Destroy (tutorialController.tutorialBallon1Obj, 1.0f);
                            Destroy (tutorialController.tutorialBallon2Obj, 1.0f);
                            Destroy (tutorialController.tutorialBallon3Obj, 1.0f);
                            Destroy (tutorialController.tutorialBallon4Obj, 1.0f);

                            m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_END;
                    }
                    m_autoWait -= Time.deltaTime;
                    break;
            //終了
            case _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_END:
                    // END stays set, so every later call returns true until m_seqPuzzleAuto is
                    // given another value.
                    _return = true;
                    break;
            }
            return _return;

        }

        private void autoManager()
        {
                // Per-frame countdown of the start delay. A value below zero is set to -1 so it
                // stays out of the positive branch and is not lowered further.
                if (m_autoSelectWait > 0) {
                        m_autoSelectWait -= Time.deltaTime;

                        if (m_autoSelectWait < 0) {
                                m_autoSelectWait = -1;
                        }
                }

                // Once the AutoSkillSelectOn clip has stopped playing, AutoSkillSelectMove is
                // played a single time and the flag is cleared so it is not started again.
                if (m_autoSKillTargetIconStartAnime && 
                        autoSelectUnitIconSpriteObject != null &&
                        !autoSelectUnitIconSpriteObject.GetComponent<Animation>().IsPlaying ("AutoSkillSelectOn")) {
                        autoSelectUnitIconSpriteObject.GetComponent<Animation>().Stop();
                        autoSelectUnitIconSpriteObject.GetComponent<Animation>().Play ("AutoSkillSelectMove");
                        m_autoSKillTargetIconStartAnime = false;
                }
        }

        /// <summary>
        /// Counts the cells that hold a piece of the given type, leaving out empty cells and cells
        /// that checkUnmovable flags. An empty board gives 0.
        /// </summary>
        private int getPieceAttributeNum(gb2Puzzle._PZL_TYPE _type)
    {
            int _return = 0;

                int index = 0;
                SELECT_MAS_INDEX selectIndex;

                // Scans x by column, then y; the same scan order is used by every board helper
                // below.
                for (int x = 0; x < FIELD_WIDTH; x++) {
                        for (int y = 0; y < FIELD_HEIGHT; y++) {
                                index = pzlMas[x][y].pzl;
                                selectIndex.indexX = x;
                                selectIndex.indexY = y;


                                if (index == -1) {
                                        continue;
                                }

                                if (checkUnmovable(selectIndex)) {
                                        continue;
                                }

                                if (pzl[index].type == _type) {
                                        _return ++;
                                }
                        }
                }
        return _return;
    }

        private void createUnitAttributeInfo()
        {
                // Five entries whose attributes are ATTRIBUTE_NONE plus 1 to 5 in enum value, each
                // starting at 0. The other attribute helpers index this array, so this must run
                // before any of them.
                m_unitAttributeInfo = new UNIT_ATTRIBUTE_INFO[5];

                for (int i = 0; i < m_unitAttributeInfo.Length; i++) {
                        m_unitAttributeInfo [i].attribute = (monsterMasterData.MONSTER_ATTRIBUTE)((int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE + (i + 1));
                        m_unitAttributeInfo [i].num = 0;
                }
        }

        private void addUnitAttributeNum(monsterMasterData.MONSTER_ATTRIBUTE _attribute, int _addNum)
        {
                for (int i = 0; i < m_unitAttributeInfo.Length; i++) {
                        // Only the first entry with the attribute gets the increment; an attribute
                        // with no entry is ignored.
                        if (m_unitAttributeInfo [i].attribute == _attribute) {
                                m_unitAttributeInfo [i].num += _addNum;
                                break;
                        }
                }
        }

        private void clearUnitAttributeNum(monsterMasterData.MONSTER_ATTRIBUTE _attribute)
        {
                for (int i = 0; i < m_unitAttributeInfo.Length; i++) {
                        // Zeroes every entry with the attribute. Only a positive count makes an
                        // attribute selectable in getUnitRandomAttribute.
                        if (m_unitAttributeInfo [i].attribute == _attribute) {
                                m_unitAttributeInfo [i].num = 0;
                        }
                }
        }

        private void setUnitAttributeNum()
        {
                for (int i = 0; i < m_unitAttributeInfo.Length; i++) {
                        m_unitAttributeInfo [i].num = 0;
                }
                // Dead units are skipped. For example, units A, A, B and a dead A give counts A=2
                // and B=1.
                for (int i = 0; i < BattlePlayer.unitData.Length; i++) {
                        if (BattlePlayer.unitData [i].checkDead()) {
                                continue;
                        }
                        addUnitAttributeNum(BattlePlayer.unitData[i].attribute, 1);
                }
        }
        private monsterMasterData.MONSTER_ATTRIBUTE getUnitMostNumerousAttribute()
        {
                monsterMasterData.MONSTER_ATTRIBUTE _return = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
                int mostNumerousNum = 0;

                for (int i = 0; i < m_unitAttributeInfo.Length; i++) {
                        // Strict greater-than means a tie goes to the earlier entry, for example
                        // counts 2, 0, 2 give the first attribute, and all zeros give
                        // ATTRIBUTE_NONE.
                        if (m_unitAttributeInfo [i].num > mostNumerousNum) {
                                _return = m_unitAttributeInfo [i].attribute;
                                mostNumerousNum = m_unitAttributeInfo [i].num;
                        }
                }
                return _return;
        }
        private monsterMasterData.MONSTER_ATTRIBUTE getUnitRandomAttribute()
        {
                monsterMasterData.MONSTER_ATTRIBUTE _return = monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE;
                List<int> isSelectUnitAttributeIndex = new List<int>();

                isSelectUnitAttributeIndex.Clear();

                for (int i = 0; i < m_unitAttributeInfo.Length; i++) {
                        // Only attributes still held by at least one counted unit are candidates;
                        // with none, ATTRIBUTE_NONE comes back.
                        if (m_unitAttributeInfo [i].num > 0) {
                                isSelectUnitAttributeIndex.Add( i );
                        }
                }

                if (isSelectUnitAttributeIndex.Count > 0) {
                                int targetIndex = random(0, isSelectUnitAttributeIndex.Count);
                                _return = m_unitAttributeInfo[isSelectUnitAttributeIndex[targetIndex]].attribute;
                }

            return _return;
        }

        /// <summary>
        /// Collects pzl indices, not cell coordinates, of pieces of the attribute's type, draws one
        /// at random and maps it back to a cell through searchPuzzleMas. It returns -1, -1 when
        /// nothing qualifies.
        /// </summary>
        private SELECT_MAS_INDEX getAutoSelectPiece(monsterMasterData.MONSTER_ATTRIBUTE _attribute, bool _adjacentFlag, bool _skill)
    {
            SELECT_MAS_INDEX _return;
                List<int> isSelectMasIndex = new List<int>();
                gb2Puzzle._PZL_TYPE type = getMonsterAttributeEggType(_attribute);
                _return.indexX = -1;
                _return.indexY = -1;

                isSelectMasIndex.Clear();

                int index = 0;
                SELECT_MAS_INDEX selectIndex;

                for (int x = 0; x < FIELD_WIDTH; x++) {
                        for (int y = 0; y < FIELD_HEIGHT; y++) {
                                index = pzlMas[x][y].pzl;
                                selectIndex.indexX = x;
                                selectIndex.indexY = y;

                                if (index == -1) {
                                        continue;
                                }

                                if (checkUnmovable(selectIndex)) {
                                        continue;
                                }

                                //フリック選択しない属性
                                if (_skill) {
                                        // In skill mode only cells flagged by
                                        // checkAutoSkillTargetPiece are left out; the match checks
                                        // are not applied.
                                        if (checkAutoSkillTargetPiece (x, y)) {
                                                continue;
                                        }
                                } else {
                                        // A piece that already forms a line of 3 is not picked up.
                                        if (checkPieceDeleteSingle (x, y)) {
                                                continue;
                                        }

                                        //このピースをスキル属性と同じ属性のピースに置き換えた際に、隣接で消えかねないのなら
                                        if (_adjacentFlag && checkPieceAdjacentAttribute (x, y, x, y)) {
                                                // With the same cell passed as both position and
                                                // target, this asks whether the piece already pairs
                                                // with any of its own four neighbours.
                                                continue;
                                        }
                                }

                                if (type == pzl[index].type) {
                                        isSelectMasIndex.Add(index);
                                }
                        }
                }

                if (isSelectMasIndex.Count > 0) {
                        int targetIndex = random(0, isSelectMasIndex.Count);
                        _return = searchPuzzleMas(isSelectMasIndex[targetIndex]);
                }

                return _return;
        }

        private SELECT_MAS_INDEX getAutoDropPiece(int _x, int _y)
        {
                SELECT_MAS_INDEX _return;
                _return.indexX = -1;
                _return.indexY = -1;

                // Callers pass -1 coordinates straight through when no source was found, so -1 in
                // either one returns no destination.
                if (_x == -1 || _y == -1) {
                        return _return;
                }

                SELECT_MAS_INDEX masIndex;
                bool deleteFlag;

                int selectPieceIndex = pzlMas[_x][_y].pzl;
                int masPieceIndex = 0;


                // The first passing cell in scan order is returned; there is no random choice
                // here, unlike the adjacent and random variants.
                for (int x = 0; x < FIELD_WIDTH; x++) {
                        for (int y = 0; y < FIELD_HEIGHT; y++) {
                                deleteFlag = false;
                                if (_x == x &&
                                        _y == y) {
                                        continue;
                                }

                                masPieceIndex = pzlMas[x][y].pzl;
                                masIndex.indexX = x;
                                masIndex.indexY = y;

                                if (masPieceIndex == -1) {
                                        continue;
                                }

                                //移動不可なら
                                if (checkUnmovable(masIndex)) {
                                        continue;
                                }

                                //属性が同じならパス
                                if (pzl[selectPieceIndex].type == pzl[masPieceIndex].type) {
                                        // Swapping two pieces of the same type would leave the
                                        // board unchanged.
                                        continue;
                                }

                                // Cells already in a line, or whose current piece pairs with a
                                // neighbour, are passed over.
                                if (checkPieceDeleteSingle(x, y)) {
                                        continue;
                                }

                                //このピースをスキル属性と同じ属性のピースに置き換えた際に、隣接で消えかねないのならパス
                                if (checkPieceAdjacentAttribute (x, y, x, y)) {
                                        continue;
                                }

                                // A trial swap is written into the shared grid, tested and undone
                                // before the result is used, so the board is the same on return
                                // whichever way the check goes.
                                pzlMas[x][y].pzl = selectPieceIndex;
                                pzlMas[_x][_y].pzl = masPieceIndex;


                                // The destination now holds the selected piece, so this asks
                                // whether that piece there makes a line of 3 or more.
                                deleteFlag = checkPieceDeleteSingle(x, y);
                                pzlMas[x][y].pzl = masPieceIndex;
                                pzlMas[_x][_y].pzl = selectPieceIndex;

                                if (deleteFlag) {
                                        _return.indexX = x;
                                        _return.indexY = y;
                                        return _return;
                                }
                        }
                }

                return _return;
        }

        /// <summary>
        /// Candidates are movable, non-empty cells of a different type that are not already in a
        /// line and where the selected piece would pair with a neighbour of the cell. One is picked
        /// at random, and -1, -1 is returned when there is none.
        /// </summary>
        private SELECT_MAS_INDEX getAutoDropPieceAdjacent(int _x, int _y)
        {
                SELECT_MAS_INDEX _return;
                SELECT_MAS_INDEX masIndex;

                int masPieceIndex = 0;
                int selectPieceIndex = 0;

                List<int> isSelectMasIndex = new List<int>();
                _return.indexX = -1;
                _return.indexY = -1;

                isSelectMasIndex.Clear();

                if (_x == -1 || _y == -1) {
                        return _return;
                }

                selectPieceIndex = pzlMas[_x][_y].pzl;

                for (int x = 0; x < FIELD_WIDTH; x++) {
                        for (int y = 0; y < FIELD_HEIGHT; y++) {
                                if (_x == x &&
                                        _y == y) {
                                        continue;
                                }

                                masPieceIndex = pzlMas[x][y].pzl;
                                masIndex.indexX = x;
                                masIndex.indexY = y;

                                if (masPieceIndex == -1) {
                                        continue;
                                }

                                //移動不可なら
                                if (checkUnmovable(masIndex)) {
                                        continue;
                                }

                                //属性が同じならパス
                                if (pzl[selectPieceIndex].type == pzl[masPieceIndex].type) {
                                        continue;
                                }

                                if (checkPieceDeleteSingle(x, y)) {
                                        continue;
                                }

                                //マスのピースがスキルに影響しない場合はパス
                                if( !checkPieceAdjacentAttribute (x, y, _x, _y) ){
                                        // The selected cell is passed as target, so its piece is
                                        // compared with the neighbours of (x, y), leaving out the
                                        // neighbour that is the selected cell itself.
                                        continue;
                                }

                                isSelectMasIndex.Add (pzlMas[x][y].pzl);
                        }
                }

                if (isSelectMasIndex.Count > 0) {
                        int targetIndex = random(0, isSelectMasIndex.Count);
                        _return = searchPuzzleMas(isSelectMasIndex[targetIndex]);
                }

                return _return;
        }

        /// <summary>
        /// Checks the four neighbours of (_x, _y) in the order right, left, down, up against the
        /// piece at (_targetX, _targetY) using checkDeleteType, and returns true at the first pair.
        /// An empty target gives false.
        /// </summary>
        private bool checkPieceAdjacentAttribute(int _x, int _y, int _targetX, int _targetY)
        {
                int pieceType;
                int masPieceIndex = pzlMas[_targetX][_targetY].pzl;

                if (masPieceIndex == -1) {
                        return false;
                }

                //右アタリチェック
                if (_x + 1 < FIELD_WIDTH) {
                        // The neighbour that is the target cell is skipped, since after a swap
                        // that cell would hold the other piece.
                        if (_x + 1 != _targetX || _y != _targetY) {
                                // pieceType holds a pzl index from pzlMas, which checkDeleteType
                                // takes along with the target's index.
                                pieceType = pzlMas [_x + 1][_y].pzl;
                                if (pieceType != -1) {
                                        if (checkDeleteType (masPieceIndex, pieceType)) {
                                                return true;
                                        }
                                }
                        }
                }

                //左アタリチェック
                if (_x - 1 >= 0) {
                        if (_x - 1 != _targetX || _y != _targetY) {
                                pieceType = pzlMas [_x - 1][_y].pzl;
                                if (pieceType != -1) {
                                        if (checkDeleteType (masPieceIndex, pieceType)) {
                                                return true;
                                        }
                                }
                        }
                }

                //下アタリチェック
                if (_y + 1 < FIELD_HEIGHT) {
                        if (_x != _targetX || _y + 1 != _targetY) {
                                pieceType = pzlMas [_x][_y + 1].pzl;
                                if (pieceType != -1) {
                                        if (checkDeleteType (masPieceIndex, pieceType)) {
                                                return true;
                                        }
                                }
                        }
                }

                //上アタリチェック
                if (_y - 1 >= 0) {
                        if (_x != _targetX || _y - 1 != _targetY) {
                                pieceType = pzlMas [_x][_y - 1].pzl;
                                if (pieceType != -1) {
                                        if (checkDeleteType (masPieceIndex, pieceType)) {
                                                return true;
                                        }
                                }
                        }
                }

                // Reached when no in-bounds, non-empty neighbour pairs with the target piece.
                return false;
        }

        /// <summary>
        /// Like getAutoDropPieceAdjacent but without the neighbour condition: any movable,
        /// non-empty cell of a different type that is not already in a line. It is used as the last
        /// fallback for a destination.
        /// </summary>
        private SELECT_MAS_INDEX getAutoRandomDropPiece(int _x, int _y)
        {
                SELECT_MAS_INDEX _return;
                SELECT_MAS_INDEX masIndex;

                int masPieceIndex = 0;
                int selectPieceIndex = 0;
                int rand = 0;

                List<int> isSelectMasIndex = new List<int>();
                _return.indexX = -1;
                _return.indexY = -1;

                isSelectMasIndex.Clear();


                if (_x == -1 || _y == -1) {
                        return _return;
                }

                selectPieceIndex = pzlMas[_x][_y].pzl;

                for (int x = 0; x < FIELD_WIDTH; x++) {
                        for (int y = 0; y < FIELD_HEIGHT; y++) {
                                if (_x == x &&
                                        _y == y) {
                                        continue;
                                }

                                masPieceIndex = pzlMas[x][y].pzl;
                                masIndex.indexX = x;
                                masIndex.indexY = y;

                                if (masPieceIndex == -1) {
                                        continue;
                                }

                                if (checkUnmovable(masIndex)) {
                                        continue;
                                }

                                // Same-type cells are left out, since a swap with them changes
                                // nothing.
                                if (pzl[selectPieceIndex].type == pzl[masPieceIndex].type) {
                                        continue;
                                }

                                if (checkPieceDeleteSingle(x, y)) {
                                        continue;
                                }


                                // Stores the pzl index; searchPuzzleMas maps the chosen one back
                                // to its cell.
                                isSelectMasIndex.Add(pzlMas[x][y].pzl);
                        }
                }

                if (isSelectMasIndex.Count > 0) {
                        rand = random(0, isSelectMasIndex.Count);
                        _return = searchPuzzleMas(isSelectMasIndex[rand]);
                }

                return _return;
        }

        private bool checkPieceDeleteAttribute(monsterMasterData.MONSTER_ATTRIBUTE _attribute)
    {
                // Reports whether any piece of the attribute's type is part of a line of 3 or more
                // right now. Unlike the other scans it does not skip cells that checkUnmovable
                // flags.
                gb2Puzzle._PZL_TYPE type = getMonsterAttributeEggType(_attribute);
                int masPzlIndex;

                for (int x = 0; x < FIELD_WIDTH; x++) {
                        for (int y = 0; y < FIELD_HEIGHT; y++) {
                                masPzlIndex = pzlMas[x][y].pzl;
                                if (masPzlIndex == -1) {
                                        continue;
                                }

                                if (type != pzl[masPzlIndex].type) {
                                        continue;
                                }

                                // Returns at the first piece found in a line, so the rest of the
                                // board is not scanned.
                                if (checkPieceDeleteSingle(x, y)) {
                                        return true;
                                }
                        }
                }
                return false;
    }

        private bool checkPieceDeleteSingle(int _x, int _y)
        {
                // -1 coordinates and empty cells count as no line.
                if (_x == -1 || _y == -1) {
                        return false;
                }


                if (pzlMas [_x][_y].pzl == -1) {
                        return false;
                }


                // The visited flags are shared and are cleared over the whole grid on every call.
                // Each call therefore sees none of the marks left by the one before, which matters
                // because callers run this inside grid scans and during trial swaps.
                for (int x = 0; x < FIELD_WIDTH; x++) {
                        for (int y = 0; y < FIELD_HEIGHT; y++) {
                                checkPzlHor [x][y] = false;
                                checkPzlVar [x][y] = false;
                        }
                }

                pzlDelCountHor = 0;
                pzlDelCountVar = 0;

                // The horizontal count is read first; the vertical scan runs only when it is below
                // 3.
                deletePzlCheckHor(_x, _y);

                if (pzlDelCountHor >= 3) {
                        return true;
                }

                // For example, a horizontal count of 2 leads here, and a vertical count of 3 then
                // makes the call return true.
                deletePzlCheckVar(_x, _y);

                if (pzlDelCountVar >= 3) {
                        return true;
                }

                return false;
    }
}

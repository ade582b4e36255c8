/*
 * Runs the piece-drag part of a puzzle turn. A per-frame handler follows the local finger, marks
 * the cell under it and ends in a swap, a cancel or a timeout. A turn-end handler then tidies the
 * board, scores, timers and turn count. In multi and PvP modes, each select position, cancel, drop
 * and end is added to battleMultiData.multiSelectHistoryList and sent on, and on the other side
 * the stand-by handler applies the received entries one per frame. mSelectMasBef (the cell the
 * drag started from), mSelectMas (the current target cell), selectBefIndex (the held piece) and
 * selectTargetIndex (the marked piece) are shared by these handlers and are set back to -1 when a
 * drag ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;


public partial class battleMain : MonoBehaviour
{
    /*==============================================================================*/
    /*  puzzle select                                                               */
    /*==============================================================================*/
    private void puzzleSelectMain_SELECT_TARGET() {
        // The checks below treat -1 in either index as no board cell. The result is only used
        // after touchDown has been checked against -1000.
        SELECT_MAS_INDEX selectMasTmp = selectMas(touchDown.x, touchDown.y);
		
		/*  check mas-info                                                              */
        if (touchDown.x != -1000.0f && touchDown.y != -1000.0f) {
            if (selectMasTmp.indexX != -1 && selectMasTmp.indexY != -1) {
                // Work is done only when the finger enters a different cell, so resting over one
                // cell does not redo the marking each frame.
                if (mSelectMas.indexX != selectMasTmp.indexX || mSelectMas.indexY != selectMasTmp.indexY) {
                    // A cell is accepted if checkSelectPuzzle allows it or if it is the starting
                    // cell, which lets the player drag back to where they began.
                    if (checkSelectPuzzle(selectMasTmp.indexX, selectMasTmp.indexY) || (mSelectMasBef.indexX == selectMasTmp.indexX && mSelectMasBef.indexY == selectMasTmp.indexY)) {
						// An unmovable cell is never taken, so mSelectMas keeps its last accepted
						// value while the finger is over one.
						if (!checkUnmovable(selectMasTmp)) {
							mSelectMas.indexX = selectMasTmp.indexX;
							mSelectMas.indexY = selectMasTmp.indexY;
							// The old mark is removed before any new one is set, so at most one
							// piece holds the move-target state at a time.
							if (selectTargetIndex != -1) {
		                        pzl[selectTargetIndex].resetMoveTarget();
		                        selectTargetIndex = -1;
		                    }
		                    
		                    // Going back to the starting cell only clears the mark, so the held
		                    // piece is never marked as its own target.
		                    if (mSelectMasBef.indexX != selectMasTmp.indexX || mSelectMasBef.indexY != selectMasTmp.indexY) {
		                        // The cell may be empty (-1), and then nothing is marked.
		                        selectTargetIndex = pzlMas[mSelectMas.indexX][mSelectMas.indexY].pzl;
		                        if (selectTargetIndex != -1) {
		                            pzl[selectTargetIndex].setMoveTarget();
		                        }
		                    }
		                }
                    }
                }
            }
        }

        /*  set puzzle position                                                         */
        if (selectBefIndex != -1) {
            // The held piece follows the raw touch position even when the finger is off the board
            // or over a refused cell.
            pzl[selectBefIndex].dragMove(touchDown.x, touchDown.y);
        }

        /*  set multi select history info                                       */
        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI ||
            GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
            // Only the newest entry is updated, and only while it is still a PIECE_SELECT record.
            // The list is read at Count - 1, so it must hold at least one entry whenever a drag
            // runs in these modes.
            if (touchDown.x != -1000.0f && touchDown.y != -1000.0f && battleMultiData.multiSelectHistoryList[battleMultiData.multiSelectHistoryList.Count - 1].state == battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_PIECE_SELECT) {
                battleMultiData.MULTI_SELECT_HISTORY multiSelectHistoryTmp = battleMultiData.multiSelectHistoryList[battleMultiData.multiSelectHistoryList.Count - 1];
                // The position is stored as an offset from the point where the piece was picked
                // up, and the stand-by handler adds it back to selectPiecePositionX/Y. Example:
                // pickup at (1.2, -0.5) and finger at (1.7, -0.1) store (0.5, 0.4).
                multiSelectHistoryTmp.piecePositionX = touchDown.x - battleMultiData.selectPiecePositionX;
                multiSelectHistoryTmp.piecePositionY = touchDown.y - battleMultiData.selectPiecePositionY;
                // The edited entry is assigned back to the last slot so that the list itself
                // carries the new offset.
                battleMultiData.multiSelectHistoryList[battleMultiData.multiSelectHistoryList.Count - 1] = multiSelectHistoryTmp;

                // The history is appended before the mode's sender is called, so the sender sees
                // the new data.
                if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
                    multiActiveUserSetHistory();
                }
                else if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
                    pvpActiveUserSetHistory();
                }
            }
        }

        /*  check touch-end                                                             */
        if (touchEnd.x != -1000.0f && touchEnd.y != -1000.0f) {
        	// #25625 チュートリアル専用ドロップ脚色制限が入っていたらキャンセル
        	if(mSelectMasBef.indexX == mSelectMas.indexX && mSelectMasBef.indexY == mSelectMas.indexY || !tutorialController.checkTutorialDropPiece(mSelectMas.indexX, mSelectMas.indexY)){
	            /*  puzzle-swap-cancel process                                          */
	            if (selectTargetIndex != -1) {
	                // Cancel path, taken when the finger is released over the starting cell or the
	                // tutorial refuses the target. Any remaining mark is released first.
	                pzl[selectTargetIndex].resetMoveTarget();
	                selectTargetIndex = -1;
	            }
	            
	            if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI ||
	                GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
	                // The cancel record carries the starting cell so that the receiver can return
	                // that piece with cancelSelectPiece.
	                battleMultiData.MULTI_SELECT_HISTORY multiSelectHistoryTmp = new battleMultiData.MULTI_SELECT_HISTORY();
	                multiSelectHistoryTmp.state = battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_PIECE_CANCEL;
	                multiSelectHistoryTmp.pieceX = mSelectMasBef.indexX;
	                multiSelectHistoryTmp.pieceY = mSelectMasBef.indexY;
	                battleMultiData.multiSelectHistoryList.Add(multiSelectHistoryTmp);

	                if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
	                    multiActiveUserSetHistory();
	                }
	                else if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
	                    pvpActiveUserSetHistory();
	                }
	            }

	            // cancelSelectPiece reads mSelectMasBef, so it has to run before the indices below
	            // are cleared to -1.
	            cancelSelectPiece();
	            selectBefIndex = -1;
	            mSelectMas.indexX = -1;
	            mSelectMas.indexY = -1;
	            mSelectMasBef.indexX = -1;
	            mSelectMasBef.indexY = -1;

	            /*  set-return process                                                  */
	            mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT;
	        } else {
	            /*  puzzle-swap-end process                                             */
	            if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI ||
	                GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
	                // The drop record stores the target cell in pieceX/pieceY and the starting
	                // cell indices in the float position fields. The receiver casts those back to
	                // int when it cannot find the held piece's cell itself.
	                battleMultiData.MULTI_SELECT_HISTORY multiSelectHistoryTmp = new battleMultiData.MULTI_SELECT_HISTORY();
	                multiSelectHistoryTmp.state = battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_PIECE_DROP;
	                multiSelectHistoryTmp.pieceX = mSelectMas.indexX;
	                multiSelectHistoryTmp.pieceY = mSelectMas.indexY;
	                multiSelectHistoryTmp.piecePositionX = mSelectMasBef.indexX;
	                multiSelectHistoryTmp.piecePositionY = mSelectMasBef.indexY;
	                battleMultiData.multiSelectHistoryList.Add(multiSelectHistoryTmp);

	                if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
	                    multiActiveUserSetHistory();
	                }
	                else if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
	                    pvpActiveUserSetHistory();
	                }
	            }

	            // The target mark is cleared before the board is changed.
	            if (selectTargetIndex != -1) {
	                pzl[selectTargetIndex].resetMoveTarget();
	                selectTargetIndex = -1;
	            }

	            // After a completed swap the select timer runs, and the enemy-area attack buttons
	            // and touch objects are switched for the rest of the selection.
	            m_bSelectTimeStart = true;// set puzzle wait for move time
	            setMultiTimeGauge(true);
	            enemyEreaAttackTopButton.SetActive(true);/*  enemy-erea-attack button enable                                      */
	            enemyEreaAttackUnderButton.SetActive(true);/*  enemy-erea-attack button enable                                      */
	            changeActiveUnitTouchObject(false, true, true);
	            changeActiveEnemyTouchObject(false, true);

	            /*  change puzzle position                                              */
	            changeDragPiece(mSelectMasBef.indexX, mSelectMasBef.indexY, mSelectMas.indexX, mSelectMas.indexY);

	            /*  add puzzle-move-count                                               */
	            addScoreEventDataPieceMoveCount(1);

	            /*  set unit-skill-arrangement-panel                                    */
	            checkUnitSkillArrangementPanel();

	            /*  set puzzle-forecast-effect                                          */
	            deletePuzzleForecast();
	            // The forecast is deleted and built again because the swap changed the layout it
	            // is based on.
	            unitAttackForecast();

	            // Everything is reset after the swap so that the next touch starts a new drag.
	            selectBefIndex = -1;
	            mSelectMas.indexX = -1;
	            mSelectMas.indexY = -1;
	            mSelectMasBef.indexX = -1;
	            mSelectMasBef.indexY = -1;

	            /*  set-return process                                                  */
	            mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT;

				/*--　チュートリアルタッチアクティブ処理　--*/
				if(tutorialController.tutorialForceSelectFlag && tutorialController.pieceSelectLimitFlag) {
					m_bSelectTimeStart = false; // #25816 上部アクティブ表示と画面中央タイマーが残り続ける #34781再々修正
	            	setMultiTimeGauge(true); // #25816 上部アクティブ表示と画面中央タイマーが残り続ける #34781再修正
					// Clearing pieceSelectLimitFlag means this branch runs only until the tutorial
					// sets the flag again.
					tutorialController.pieceSelectLimitFlag = false;
	                tutorialController.endTutorialCursorAnime();
	                tutorialController.endTutorialPieceCursorAnime();
	                // Both tutorial flags lead to the same hiding of the cover and the
	                // description.
	                if(tutorialController.tutorialFlag){
	                	tutorialPieceCoverObject.SetActive(false);
		                tutorialSkillDescriptionObject.SetActive(false);
	                }else if(tutorialController.tutorialTransFlag){
	                	tutorialPieceCoverObject.SetActive(false);
		                tutorialSkillDescriptionObject.SetActive(false);
	                }
	                tutorialController.pieceCoverGrowFlag=false;//ブラー中なら元に戻す

	                // The enemy-area buttons that were enabled a few lines above are switched off
	                // again for the tutorial.
	                enemyEreaAttackTopButton.SetActive(false);/*  enemy-erea-attack button disable                                     */
	            	enemyEreaAttackUnderButton.SetActive(false);/*  enemy-erea-attack button disable                                     */

	                // This overrides the SELECT state set above. In the forced tutorial step,
	                // selection goes to END_WAIT after a TIME_EFFECT_VALUE_LIFE wait instead of
	                // allowing another drag.
	                puzzleSelectSeqWait = TIME_EFFECT_VALUE_LIFE;
	                mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_END_WAIT;
	            }
	        }
        } else if (puzzleSelectTime <= 0.0f || (touchDown.x == -1000.0f && touchDown.y == -1000.0f)) {
            /*  timeout process                                                     */
            if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI ||
                GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
                // This is the same cancel record as on the touch-end path; mSelectMasBef still
                // holds the starting cell here.
                battleMultiData.MULTI_SELECT_HISTORY multiSelectHistoryTmp = new battleMultiData.MULTI_SELECT_HISTORY();
                multiSelectHistoryTmp.state = battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_PIECE_CANCEL;
                multiSelectHistoryTmp.pieceX = mSelectMasBef.indexX;
                multiSelectHistoryTmp.pieceY = mSelectMasBef.indexY;
                battleMultiData.multiSelectHistoryList.Add(multiSelectHistoryTmp);
                if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
                    multiActiveUserSetHistory();
                }
                else if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
                    pvpActiveUserSetHistory();
                }
            }

            if (selectTargetIndex != -1) {
                pzl[selectTargetIndex].resetMoveTarget();
                selectTargetIndex = -1;
            }
            
            // As before, the cancel runs before the indices are cleared.
            cancelSelectPiece();
            selectBefIndex = -1;
            mSelectMas.indexX = -1;
            mSelectMas.indexY = -1;
            mSelectMasBef.indexX = -1;
            mSelectMasBef.indexY = -1;

            /*  set-return process                                                  */
            mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT;
        }

        // In multi mode, only the player whose turn it is starts the timer, and only once the
        // thinking time has run down. The PvP branch below has no turn check.
        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
            if (battleMultiData.multiUserId == battleMultiData.multiTurnUserId && m_bSelectTimeStart == false && puzzleMultiThinkingTime <= 0.0f) {
                // Setting the flag stops this block from running again on later frames.
                m_bSelectTimeStart = true;
                closeUintSkillInfo();
                setMultiTimeGauge(true);
            }
        }
        else if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
            if (m_bSelectTimeStart == false && puzzleMultiThinkingTime <= 0.0f) {
                m_bSelectTimeStart = true;
                closeUintSkillInfo();
                setMultiTimeGauge(true);
            }
        }
    }

	/// <summary>
	/// Closes the selection phase. Each step here runs unconditionally except the mode-specific
	/// blocks at the end.
	/// </summary>
	void puzzleSelectMain_SELECT_END()
{
    	/*  set move-without-erase timer clear                                  */
        setMultiLogNoOperateTurnCount();
        
        /*  set unit-skill-arrangement-panel                                    */
        checkUnitSkillArrangementPanel();
        
        /*  set puzzle-forecast-effect                                          */
        deletePuzzleForecast();
        unitAttackForecast();
        
        /*  piece scale clear                                                   */
        pieceScaleClear();
        
    	// The gauge is switched off before the used time is recorded.
    	setMultiTimeGauge(false);

        /*  add select time to scoreEventData.soperationTime                    */
        addScoreEventDataPieceOperationTime(puzzleSelectTimeTurnBase - puzzleSelectTime);
        
	    /*  for battle-SELECT                                                   */
	    enemyEreaAttackTopButton.SetActive(false);/*  enemy-erea-attack button disable                                     */
        // The touch objects are restored for the phase after selection. m_bSelectTimeStart is
        // cleared so that the next turn's timer starts from off.
        enemyEreaAttackUnderButton.SetActive(false);/*  enemy-erea-attack button disable                                     */
        changeActiveUnitTouchObject(true, true, true);
        changeActiveEnemyTouchObject(true, true);
        m_bSelectTimeStart = false;// set puzzle wait for move time
        selectBefIndex = -1;
        // The frame rate is lowered to the medium setting once dragging is over.
        fpsController.m_changeFps = battleFpsController.CHANGE_FPS.CHANGE_FPS_MEDIUM;
        
        /*  turn-count add                                                      */
        addBattleTurn();

        /*  set auto-save                                                       */
        setSaveData(battleAutoSaveController.AUTO_SAVE_POINT.SELECT_END);

        // The emotion button is enabled only for the multi player who owns the turn.
        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI)
        {
            /*  ターンが回ってくるユーザーのみ有効にする                                                                    */
            if (battleMultiData.multiUserId == battleMultiData.multiTurnUserId)
            {
                setMultiEmotionButton(true);
            }
        }
        else if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
            // PvP counts the local player's turns with no selection. A turn with a selection
            // resets the count to 0, and any other turn adds one, except in the tutorial arena,
            // where the count is held at 0. Example: two idle turns and then a select give 1, 2,
            // 0.
            if (BattlePlayer.playerUserId == battleMultiData.multiTurnUserId)
            {
                /* active user is me */
                if (m_puzzleSelectFlag == true)
                {
                    BattlePlayer.playerNoSelectCount = 0;
                }
                else
                {
                    BattlePlayer.playerNoSelectCount += 1;
                    if (tutorialController.tutoriarArena)
                    {
                        BattlePlayer.playerNoSelectCount = 0;
                    }
                }
            }
        }

        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI ||
            GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP)
        {
            // Only the turn owner appends and sends the END record. On the other clients, the
            // stand-by handler takes its END branch when that record arrives.
            if (battleMultiData.multiUserId == battleMultiData.multiTurnUserId)
            {
                battleMultiData.MULTI_SELECT_HISTORY multiSelectHistoryTmp = new battleMultiData.MULTI_SELECT_HISTORY();
                multiSelectHistoryTmp.state = battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_END;
                battleMultiData.multiSelectHistoryList.Add(multiSelectHistoryTmp);
                if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
                    multiActiveUserSetHistory();
                }
                else if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
                    pvpActiveUserSetHistory();
                }
            }
        }
	}
	
	/// <summary>
	/// Walks each cell of the FIELD_WIDTH by FIELD_HEIGHT grid and restores each piece's scale for
	/// its cell's x/y position. Empty cells (-1) are skipped.
	/// </summary>
	void pieceScaleClear() {
        int pzlNo;
        for (int x = 0; x < FIELD_WIDTH; x++) {
            for (int y = 0; y < FIELD_HEIGHT; y++) {
                pzlNo = pzlMas[x][y].pzl;
                if (pzlNo == -1) continue;
                pzl[pzlNo].clearPieceScale(pzlMas[x][y].x, pzlMas[x][y].y);
            }
        }
    }

    /*  gb2Puzzleの動きをキャンセルし、ドラッグ前の座標に戻す処理　つまり動かす前の表示に戻る処理 */
    void cancelSelectPiece() {
        // The bounds check rejects the -1 value for no starting cell, so a call with nothing
        // selected does nothing.
        if (isPuzzleMasIndex(mSelectMasBef.indexX, mSelectMasBef.indexY)) {
            int pzlNo = pzlMas[mSelectMasBef.indexX][mSelectMasBef.indexY].pzl;
            if (pzlNo != -1) {
                pzl[pzlNo].dragRelease();
                
                // The starting cell's background is checked again once its piece has been
                // released.
                checkPieceBg(mSelectMasBef.indexX, mSelectMasBef.indexY);
            }
        }
    }

    private bool isPuzzleMasIndex(int x, int y) {
        // Uses fixed bounds of 6 columns and 5 rows. Example: (5,4) passes, while (6,0) and
        // (-1,-1) fail.
        return x >= 0 && x < 6 && y >= 0 && y < 5;
    }

    /// <summary>
    /// Applies another player's moves. multiSelectHistoryStep is the index of the next entry to
    /// apply, and at most one entry is applied per frame, so the moves play out in order.
    /// </summary>
    void puzzleSelectMain_MULTI_STAND_BY() {
        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI ||
            GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
            List<battleMultiData.MULTI_SELECT_HISTORY> multiSelectHistory = new List<battleMultiData.MULTI_SELECT_HISTORY>();

            // ホストを介さなかった場合、レシーブした内容を履歴に流し込む処理
            if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI)
            {
                // The whole received history is fetched each frame, and the step index picks the
                // next entry from it.
                multiSelectHistory = MultiplayerSystem.Game.GetHistory();
            }
            else if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
                multiSelectHistory = pvpGetReceiveHistory();
            }

            if (multiSelectHistory.Count > 0) {
                // While entries remain to be applied, the entry at the step index is read; once
                // all are applied, the else branch smooths the drag.
                if (battleMultiData.multiSelectHistoryStep < multiSelectHistory.Count) {
                    bool multiSelectHistoryStepCountFlag = true;
                    int state = (int)multiSelectHistory[battleMultiData.multiSelectHistoryStep].state;
                    int selectPieceX = multiSelectHistory[battleMultiData.multiSelectHistoryStep].pieceX;
                    int selectPieceY = multiSelectHistory[battleMultiData.multiSelectHistoryStep].pieceY;
                    float dragTargetPosX = multiSelectHistory[battleMultiData.multiSelectHistoryStep].piecePositionX;
                    float dragTargetPosY = multiSelectHistory[battleMultiData.multiSelectHistoryStep].piecePositionY;

                    /* select piece */
                    if (state == (int)battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_PIECE_SELECT) {
                      // A select outside the board is skipped, and the step still moves on because
                      // the flag stays true.
                      if (isPuzzleMasIndex(selectPieceX, selectPieceY)) {
                        mSelectMasBef.indexX = selectPieceX;
                        mSelectMasBef.indexY = selectPieceY;
                        selectBefIndex = pzlMas[mSelectMasBef.indexX][mSelectMasBef.indexY].pzl;
                        m_puzzleSelectFlag = true;
                        setMultiLogSelectPieceCount();
                        multiPieceNoOperate = false;
                        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) // チュートリアルアリーナもこのタイミングだよ
                        {
                            endPvpEnemyPlayerThinkInfo();
                        }

                        // If the cell is empty or its piece is not LIVE, the flag is cleared and
                        // the same entry is tried again next frame.
                        if (selectBefIndex != -1 && pzl[selectBefIndex].state == gb2Puzzle._PZL_STATE._PZL_STATE_LIVE) {
                            if (selectBefIndex != -1) {
                                pzl[selectBefIndex].dragPosition();
                                pzlMas[mSelectMasBef.indexX][mSelectMasBef.indexY].bgObjSprite.alpha = 1.0f;
                            }

                            /*  set select piece position                               */
                            battleMultiData.selectPiecePositionX = pzl[selectBefIndex].getWorldPos().x;
                            battleMultiData.selectPiecePositionY = pzl[selectBefIndex].getWorldPos().y;
                            // The offset is reset so that the drag motion starts from the pickup
                            // point.
                            battleMultiData.piecePosition.x = 0.0f;
                            battleMultiData.piecePosition.y = 0.0f;

                            /*  setting cursor-object                                   */
                            Util.SetX(multiPieceCursorObject.transform, battleMultiData.selectPiecePositionX);
                            Util.SetY(multiPieceCursorObject.transform, battleMultiData.selectPiecePositionY);
                            multiPieceCursorObject.SetActive(true);
                            multiCursorDeleteFlag = false;
                            multiCursorDeleteWait = 0.0f;

                            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_MOVE, false, false, 3);

							// m_stoneMoveFlg is set when log sending is on and the selected cell
							// is unmovable.
							if (masterDataManager.Instance.battleData.battleInfo.SendLog && mSelectMasBef.indexX != -1 && mSelectMasBef.indexY != -1 && checkUnmovable(mSelectMasBef)) {
	                        	m_stoneMoveFlg = true;
	                        }
                        }
                        else {
                            multiSelectHistoryStepCountFlag = false;
                        }
                      }
                    }

                    /* cancel piece */
                    else if (state == (int)battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_PIECE_CANCEL) {
                        // The starting cell comes from the record so that cancelSelectPiece can
                        // release that piece before the indices are cleared.
                        mSelectMasBef.indexX = selectPieceX;
                        mSelectMasBef.indexY = selectPieceY;
                        cancelSelectPiece();
                        selectBefIndex = -1;
                        mSelectMas.indexX = -1;
                        mSelectMas.indexY = -1;
                        mSelectMasBef.indexX = -1;
                        mSelectMasBef.indexY = -1;

                        /*  cursor-object non-avtive                                */
                        multiPieceCursorObject.SetActive(false);
                        multiCursorDeleteFlag = false;
                        multiCursorDeleteWait = 0.0f;
                    }

                    /* drop piece */
                    else if (state == (int)battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_PIECE_DROP) {
                        // The timer starts on a received drop, as on the local swap path.
                        m_bSelectTimeStart = true;
                        setMultiTimeGauge(true);

                        if (selectBefIndex != -1) {
                            // The held piece's current cell is preferred as the starting cell; the
                            // record's values are the fallback.
                            mSelectMasBef = searchPuzzleMas(selectBefIndex);
                        }

                        if (mSelectMasBef.indexX < 0 || mSelectMasBef.indexY < 0) {
                            // The fallback turns the float fields back into indices. Example:
                            // piecePositionX 2.0 and piecePositionY 3.0 give the starting cell
                            // (2,3).
                            mSelectMasBef.indexX = (int)dragTargetPosX;
                            mSelectMasBef.indexY = (int)dragTargetPosY;
                        }

                        Debug.Log("MULTI_ACTION_STATE_PIECE_DROP mSelectMasBef.indexX=" + mSelectMasBef.indexX + " mSelectMasBef.indexY=" + mSelectMasBef.indexY + " historyPieceX=" + selectPieceX + " historyPieceY=" + selectPieceY);
                        // The swap is made only when both cells are on the board. Otherwise the
                        // board is unchanged, but the forecast and reset steps still run.
                        if (isPuzzleMasIndex(mSelectMasBef.indexX, mSelectMasBef.indexY) && isPuzzleMasIndex(selectPieceX, selectPieceY)) {
                            changeDragPiece(mSelectMasBef.indexX, mSelectMasBef.indexY, selectPieceX, selectPieceY);
                        }

                        /*  set unit-skill-arrangement-panel                        */
		                checkUnitSkillArrangementPanel();

		                /*  set puzzle-forecast-effect                              */
		                deletePuzzleForecast();
		                unitAttackForecast();

                        selectBefIndex = -1;
                        
                        if (masterDataManager.Instance.battleData.battleInfo.SendLog && isPuzzleMasIndex(mSelectMasBef.indexX, mSelectMasBef.indexY) && checkUnmovable(mSelectMasBef)) {
                        	m_stoneMoveFlg = true;
                        }

                        /*  cursor-object active                                    */
                        if (isPuzzleMasIndex(mSelectMasBef.indexX, mSelectMasBef.indexY)) {
                            // The cursor is shown on the piece now in the starting cell and is set
                            // to hide after TIME_EFFECT_VALUE_LIFE / 3 through the countdown
                            // below.
                            int pieceZpl = pzlMas[mSelectMasBef.indexX][mSelectMasBef.indexY].pzl;
                            if (pieceZpl != -1) {
                                Util.SetX(multiPieceCursorObject.transform, pzl[pieceZpl].puzzleObj.transform.position.x);
                                Util.SetY(multiPieceCursorObject.transform, pzl[pieceZpl].puzzleObj.transform.position.y);
                                multiPieceCursorObject.SetActive(true);
                                multiCursorDeleteFlag = true;
                                multiCursorDeleteWait = TIME_EFFECT_VALUE_LIFE / 3.0f;
                            }
                        }
                        mSelectMas.indexX = -1;
                        mSelectMas.indexY = -1;
                        mSelectMasBef.indexX = -1;
                        mSelectMasBef.indexY = -1;
                    }

					/* enemy monster tapEvent */
                    else if (state == (int)battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_ENEMY_TARGET) {
                        // ENEMY_TARGET records reuse pieceX as the id of the tapped target. Multi
                        // sets an enemy target, and the other mode sets a player target.
                        Debug.Log("receive================enemyTapEvent enemyId=" + selectPieceX);
                        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
                            setEnemyTarget(selectPieceX);
                        }
                        else {
                            setPlayerTarget(selectPieceX);
                        }
                    }

                    /* puzzle End */
                    else if (state == (int)battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_END) {
                        // The END record clears any held piece, the forecast and the cursor, as a
                        // local finish does.
                        cancelSelectPiece();

						/*  set unit-skill-arrangement-panel                        */
                        checkUnitSkillArrangementPanel();

                        /*  set puzzle-forecast-effect                              */
                        deletePuzzleForecast();
                        unitAttackForecast();

                        multiPieceCursorObject.SetActive(false);
                        multiCursorDeleteFlag = false;
                        multiCursorDeleteWait = 0.0f;

                        changeActiveUnitTouchObject(true, false, true);

                        if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
	                        pvpHistoryReceiveEnd();
	                        endPvpEnemyPlayerThinkInfo();
                        }

                        // Setting END here moves the selection sub-sequence to its end step.
                        mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_END;
                    }

                    if (multiSelectHistoryStepCountFlag) {
                        battleMultiData.multiSelectHistoryStep++;
                    }
                }
                else {
                    // When all entries are applied, the held piece eases toward the offset in the
                    // newest entry if that entry is still a select.
                    int addInfoIndex = multiSelectHistory.Count - 1;
                    float dragTargetPosX = multiSelectHistory[addInfoIndex].piecePositionX;
                    float dragTargetPosY = multiSelectHistory[addInfoIndex].piecePositionY;
                    if ((int)multiSelectHistory[addInfoIndex].state == (int)battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_PIECE_SELECT) {
                        /*  it is made by considering lag                           */
                        battleMultiData.piecePosition.x += (dragTargetPosX - battleMultiData.piecePosition.x) / (float)fpsController.m_puzzleMultiMoveFrame;
                        battleMultiData.piecePosition.y += (dragTargetPosY - battleMultiData.piecePosition.y) / (float)fpsController.m_puzzleMultiMoveFrame;

                        if (selectBefIndex != -1) {
                            pzl[selectBefIndex].dragMove((float)battleMultiData.selectPiecePositionX + battleMultiData.piecePosition.x, (float)battleMultiData.selectPiecePositionY + battleMultiData.piecePosition.y);
                            
                            Util.SetX(multiPieceCursorObject.transform, (float)battleMultiData.selectPiecePositionX + battleMultiData.piecePosition.x);
                            Util.SetY(multiPieceCursorObject.transform, (float)battleMultiData.selectPiecePositionY + battleMultiData.piecePosition.y);
                        }
                    }
                }
            }

            /*  check guest is not connect or vacancy of history                    */
            if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI && battleMultiData.multiHost == false) {
                // On a multi guest, losing the host's connection or its own forces the selection
                // to END, unless it is already there.
                if (MultiplayerSystem.Game.isUserConnect(battleMultiData.multiHostUserId) == false ||
                    MultiplayerSystem.Game.isUserConnect(battleMultiData.multiUserId) == false) {
                    if (mSeqPuzzleSelect != _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_END) {
                        cancelSelectPiece();

                        multiPieceCursorObject.SetActive(false);
                        multiCursorDeleteFlag = false;
                        multiCursorDeleteWait = 0.0f;

                        changeActiveUnitTouchObject(true, false, true);
                        
                        mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_END;
                    }
                }
            }

            /*  check multiPieceCursor delete time                                  */
            if (multiCursorDeleteFlag) {
                // The cursor countdown uses frame time, so it runs for the same number of seconds
                // at any frame rate.
                multiCursorDeleteWait -= Time.deltaTime;
                if (multiCursorDeleteWait <= 0.0f) {
                    multiPieceCursorObject.SetActive(false);
                    multiCursorDeleteFlag = false;
                    multiCursorDeleteWait = 0.0f;
                }
            }

            // In multi mode, the current history list is passed to multiHostSendHistory on every
            // frame of stand-by.
            if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
                /*  set multi-host to send history                                      */
               multiHostSendHistory(multiSelectHistory);
            }

            /*  #9358                                                               */
            if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP &&
                battleMultiData.disconnect) {
                // A PvP disconnect stops the timer and switches the main sequence to the
                // disconnect flow, starting from its init step.
                m_bSelectTimeStart = false;
                setMultiTimeGauge(false);
                mSeqPvpDisconnect = _SEQ_PVP_DISCONNECT._SEQ_PVP_DISCONNECT_INIT;
                mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_PVP_DISCONNECT;
            }
        }
    }

    /// <summary>
    /// Ends the selection early when the attack button is pressed.
    /// </summary>
    public void attackButtonEvent() {
        // The press is ignored outside the select part of the puzzle play sequence.
        if (mSeqPlay == _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_SELECT) {
            if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
                // In multi mode only the turn owner may end the selection; other modes have no
                // turn check.
                if (battleMultiData.multiUserId == battleMultiData.multiTurnUserId) {
                    GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);

                    closeUintSkillInfo();
                    // Any held piece is put back first. mSelectMasBef itself is not cleared here.
                    cancelSelectPiece();
                    
                    mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_END;
                }
            }
            else {
                GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);

                closeUintSkillInfo();
                cancelSelectPiece();
                
                mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_END;
            }
        }
    }
}

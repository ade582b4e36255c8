/*
 * Runs the piece-selection phase of a battle turn as a state machine held in mSeqPuzzleSelect,
 * polled once per frame through puzzleSelectMain, which returns true only when the phase has
 * finished. The INIT state resets the selection and the turn timer, then picks the next state from
 * the game mode (multi, PVP or single), the auto flag and the tutorial flags: manual select, auto
 * play, waiting for the other player, or a tutorial sub-sequence. updateSelectTime counts down two
 * shared timers, puzzleSelectTime and puzzleMultiThinkingTime. puzzleSelectMain_SELECT_SELECT
 * reads them to end the turn on timeout, or to start the time limit in multi and PVP once the
 * thinking grace has run out.
 */
using UnityEngine;

public partial class battleMain : MonoBehaviour {

	//----------------------------------------
	//チームの合計ダメージ量を取得
	//----------------------------------------
	int getUnitTotalDamage(){
		// Sums unitTotalDamage over every unit in the team; an empty unitData array gives 0.
		int total = 0;
		for(int i=0; i<BattlePlayer.unitData.Length; ++i){
			total += BattlePlayer.unitData[i].unitTotalDamage;
		}
		return total;
	}

	//----------------------------------------
	//ストーリーバトル初期化処理
	//----------------------------------------
	void storyInit(){
		// Hides the battle HUD, the board and the units for a story scene; the objects stay alive
		// apart from the condition effects destroyed below.
		resultClearObject.SetActive(false);
		progressObject.SetActive(false);
		menuButtonObject.SetActive(false);
		emotionButtonOnObject.SetActive(false);
		chatButtonOnObject.SetActive(false);
		autoButtonObject.SetActive(false);
		chatBubbleOnButton.SetActive(false);
		chatBubbleOffButton.SetActive(false);
		changeDisplayUnitAutoObject(false);
		multiPlayerTurnInfoObject.SetActive(false);
		// pzlMas is indexed [x][y], so the width loop supplies the first index.
		for(int j=0; j<FIELD_WIDTH; ++j){
		for(int i=0; i<FIELD_HEIGHT; ++i){
			pzlMas[j][i].bgObj.SetActive(false);
			int pzlIndex = pzlMas[j][i].pzl;
			// A pzl value of -1 marks a cell with no piece, which has no pzl entry to hide.
			if(pzlIndex != -1){
				if(pzl[pzlIndex].conditionEffectObj != null){
					pzl[pzlIndex].conditionEffectObj.SetActive( false );
					// The effect object is destroyed as well as hidden, and its reference is set
					// to null so later null checks on conditionEffectObj see it as gone.
					Destroy(pzl[pzlIndex].conditionEffectObj);
					pzl[pzlIndex].conditionEffectObj = null;
				}
				pzl[pzlIndex].puzzleObj.SetActive(false);
			}
		}
		}
		// Unit objects are only deactivated, not destroyed.
		for(int i=0; i<BattlePlayer.unitData.Length; ++i){
			BattlePlayer.unitData[i].obj.SetActive( false );
		}
	}

	//----------------------------------------
	//自分のターン時間を更新
	//----------------------------------------
	void updateSelectTime(){
		//選択タイマーの進行
		if(m_bSelectTimeStart){
			// The countdown runs only while m_bSelectTimeStart is set and stops at 0;
			// puzzleSelectMain_SELECT_SELECT treats a value of 0 or less as a timeout.
			puzzleSelectTime -= Time.deltaTime;
			if(puzzleSelectTime < 0.0f){
				puzzleSelectTime = 0.0f;
			}

			// timePar is the percentage of turn time left and timeVal is the same as a 0-1 scale
			// for the gauge width. Example: turn base 20 s with 5 s left gives timePar 25 and
			// timeVal 0.25. puzzleSelectTimeTurnBase is clamped to at least 1 in
			// puzzleSelectMain_SELECT_INIT, so the division is never by zero.
			float timePar = ((puzzleSelectTime*100.0f) / puzzleSelectTimeTurnBase);
			float timeVal = timePar / 100.0f;
			timeGaugeBarSprite.alpha = 1.0f;
			timeGaugeBarVec.x = timeVal;
			
			//マルチはゲームオブジェクト別のゲージ使用する
			if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI){
				// Multi draws the gauge on its own object, so only the gauge of the current mode
				// is rescaled.
				timeGaugeBarMultiObject.transform.localScale = timeGaugeBarVec;
			}else{
				timeGaugeBarObject.transform.localScale = timeGaugeBarVec;
			}
			// Colour bands by time left: 51% or more uses the green sprite, 25% up to 51% the
			// yellow one, and less than 25% the last one. Example: 10.2 s of 20 s is 51 (green), 5
			// s is 25 (yellow), 4.9 s is 24.5 (last band).
			if( timePar >= 51.0f ){
				timeGaugeBarSprite.spriteName = "garge_cont_g";
			} else if( timePar >= 25.0f ){
				timeGaugeBarSprite.spriteName = "garge_cont_y";
			} else {
				timeGaugeBarSprite.spriteName = "garge_cont_t";
			}
		}

		//逆転防止のための猶予ターンイベント
		if(m_bThinkingTimeStart){
			// Grace countdown before the time limit starts. The flag is cleared on reaching 0, so
			// the countdown runs once per turn, and the value it leaves (0) is what
			// puzzleSelectMain_SELECT_SELECT checks to start m_bSelectTimeStart.
			puzzleMultiThinkingTime -= Time.deltaTime;
			if(puzzleMultiThinkingTime <= 0.0f){
				puzzleMultiThinkingTime = 0.0f;
				m_bThinkingTimeStart = false;
			}
		}
	}
	
	

	//----------------------------------------
	//パズルの選択をメインで処理
	//----------------------------------------
	const float PUZZLE_THINKING_TIME= 10.0f;	//マルチのサーバ通信分マージンの時間
	/// <summary>
	/// Each case runs one frame of its state and may move mSeqPuzzleSelect on. Only the END case
	/// returns true, and only once every piece is back in the LIVE state. All other frames return
	/// false, so the caller keeps polling.
	/// </summary>
	bool puzzleSelectMain(){
		switch(mSeqPuzzleSelect){
		
		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_INIT:	//パズル選択初期化
			puzzleSelectMain_SELECT_INIT();
		break;
		
		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL1:	//チュートリアル1
			if(puzzleTutorial1Main()){
				tutorialController.setSelectPieceList1();
				// Tutorial 1 uses the first entry of the list filled by setSelectPieceList1 to
				// find the piece to drag and its target, then places the guide cursors relative to
				// those pieces' local positions.
				int selectIndex = pzlMas[tutorialController.selectPieceList[0].selectPieceX][tutorialController.selectPieceList[0].selectPieceY].pzl;
				int targetIndex = pzlMas[tutorialController.selectPieceList[0].targetPieceX][tutorialController.selectPieceList[0].targetPieceY].pzl;
				tutorialController.setTutorialCursorAnime(pzl[selectIndex].getLocalPos().x, pzl[selectIndex].getLocalPos().y - 90, 
				                                          pzl[targetIndex].getLocalPos().x, pzl[targetIndex].getLocalPos().y - 90, 
				                                          0, fpsController.m_puzzleTutorialPieceMoveFrame, fpsController.m_puzzleTutorialPieceMoveStartFrame,fpsController.m_puzzleTutorialPieceMoveEndFrame, false);
				tutorialController.setTutorialPieceCursorAnime(pzl[targetIndex].getLocalPos().x, pzl[targetIndex].getLocalPos().y + 80, 
				                                               pzl[targetIndex].getLocalPos().x, pzl[targetIndex].getLocalPos().y + 60, 
				                                               180, fpsController.m_puzzleTutorialPieceMoveCursorFrame);
				tutorialController.setTutorialPieceCursor2Anime(pzl[selectIndex].getLocalPos().x, pzl[selectIndex].getLocalPos().y + 80, 
				                                               pzl[selectIndex].getLocalPos().x, pzl[selectIndex].getLocalPos().y + 60, 
				                                               180, fpsController.m_puzzleTutorialPieceMoveCursorFrame);
				// With this flag set, puzzleSelectMain_SELECT_SELECT raises the selected piece's
				// sprite depth to 102 while tutorialForceSelectFlag is also set.
				tutorialController.pieceSelectLimitFlag = true;
				tutorialPieceCoverObject.SetActive(true);

                GameObject skillObject = tutorialSkillDescriptionObject.transform.FindChild("Skill").gameObject;
                actionSkillMasterData skillActionData = BattlePlayer.unitData[tutorialController.tutorialForceSelectSkillUnitIndex].skillData.getIconActionSKillData();

                // When the unit has no icon action skill, the pattern icon is left as it is, but
                // the description panel is still shown.
                if (skillActionData != null)
                {
                    // 絵の更新
                    GameObject patternIcon = skillObject.transform.FindChild("SkillPatternIcon").gameObject;
                    MonsterManager.SetSkillPatternIconTexture(skillActionData.SkillID, patternIcon.GetComponent<UITexture>());
                }
				tutorialSkillDescriptionObject.SetActive(true);
				tutorialController.pieceCoverGrowFlag = true;
				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT;
			}
		break;
		
		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL2:	//チュートリアル2
			if(puzzleTutorial2Main()){
				// tutorialAutoFlag was set in puzzleSelectMain_SELECT_INIT from whether auto play
				// was on, so tutorial 2 returns to the matching mode afterwards.
				if(tutorialController.tutorialAutoFlag){
					m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_INIT;
					mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_AUTO;
				}else{
					mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT;
				}
			}
		break;
		
		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL4:	//チュートリアル4
			if(puzzleTutorial4Main()){
				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT;
			}
		break;
			
		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL5:	//チュートリアル5
			if(puzzleTutorial5Main()){
				// The tutorial turns auto play on itself, then enters AUTO from its INIT step.
				tutorialController.tutorialAutoOffFlag = false;
				setStartAutoButton();
				m_autoSelectWait = TIME_EFFECT_VALUE_LIFE;
				m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_INIT;
				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_AUTO;
			}
			break;
			
		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL6:	//チュートリアル６
			if(puzzleTutorialAutoOffMain()){
				if(tutorialController.tutorialAutoFlag){
					m_autoSelectWait = TIME_EFFECT_VALUE_LIFE;
					m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_INIT;
					mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_AUTO;
				}else{
					mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT;
				}
			}
			break;

		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL_TRANS_FORCE_SELECT:	//チュートリアル転送室　強制選択
			if(tutorialTransStartMain()){
				setTutorialTransSelectInfo();
				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT;
			}
			break;

		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL_TRANS_FLOOR2_START:
			if(tutorialTransFloor2StartMain()){
				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT;
			}
			break;

		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT:	//選択(手動)
			puzzleSelectMain_SELECT_SELECT();
		break;
			
		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT_TARGET:	//交換対象　選択
			puzzleSelectMain_SELECT_TARGET();
		break;
		
		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_AUTO:	//パズル選択オート処理
			// When auto play finishes, PVP also re-enables unit touch and closes the receive of
			// the opponent's history. The state then goes to END without passing through the
			// target-select state.
			if(puzzleSelectAutoMain()){
				closeUintSkillInfo();
				//PVPで相手ターンならメニュー有効化
				if(checkGameModePvp()){
					changeActiveUnitTouchObject(true, false, true);
					pvpHistoryReceiveEnd();
				}
				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_END;
			}
		break;
		
		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_MULTI_STAND_BY:	//相手プレイヤー待機中
			puzzleSelectMain_MULTI_STAND_BY();
		break;
			
		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL3:	//チュートリアル3
			if(puzzleTutorial3Main()){
				
				m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_INIT;
				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_AUTO;
			}
		break;
		
		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_END_WAIT:	//パズル選択が終わるのを待つ(ターン開始処理とダブる要素を無くす為)
			// The wait is checked before it is decremented, so the switch to END happens on the
			// frame after puzzleSelectSeqWait reaches 0 or less. A wait already at 0 switches on
			// the first frame.
			if(puzzleSelectSeqWait <= 0.0f){
				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_END;
			}
			puzzleSelectSeqWait -= Time.deltaTime;
		break;
		
		case _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_END:	//パズル選択終了
			//パズルの移動が完了してからエンドに入る
			if(allCheckPzlState(gb2Puzzle._PZL_STATE._PZL_STATE_LIVE)){
				puzzleSelectMain_SELECT_END();
				return true;
			}
			break;
			
		}
		return false;
	}

	/// <summary>
	/// パズル選択初期化
	/// </summary>
	void puzzleSelectMain_SELECT_INIT(){
		// -1 in the selection indices means nothing is selected; puzzleSelectMain_SELECT_SELECT
		// and the auto switch test selectBefIndex == -1.
		mSelectMas.indexX = -1;
		mSelectMas.indexY = -1;
		mSelectMasBef.indexX = -1;
		mSelectMasBef.indexY = -1;
		selectBefIndex = -1;
		selectTargetIndex = -1;
		skillMatchNum = 0;
		this.beforeSkillMatchNum = 0;
		m_puzzleSelectFlag = false;

		clearCountPieceAttribute();

		//タイマー等の初期化
		m_bSelectTimeStart = false;
		// The turn length is the base time plus the extension ability minus the reduction ability,
		// clamped to at least 1 s. Example: base 15 + 3 - 20 = -2, which becomes 1.0, so the gauge
		// division in updateSelectTime stays positive.
		puzzleSelectTimeTurnBase = puzzleSelectTimeBase + BattlePlayer.abilityTimeExtensionValue - BattlePlayer.abilityTimeReductionValue;
		if(puzzleSelectTimeTurnBase <= 1.0f){
			puzzleSelectTimeTurnBase = 1.0f;
		}
		puzzleSelectTime = puzzleSelectTimeTurnBase;
		timeGaugeBarVec.x = 1.0f;
		// Only the single-player gauge object is reset to full width here.
		timeGaugeBarObject.transform.localScale = timeGaugeBarVec;

		//ターンプレイヤーのブースト分の設定
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_MY_TURN,false,false,3);
		// Takes turnBattlePlayer by ref so the turn-start boost setup can change the caller's turn
		// player data directly.
		pieceSelectStartPlayerUnitWeapon(ref turnBattlePlayer);	//プレイヤーやNPCのターン開始時のブースト設定

		//ターン経過によるおじゃまブロック(ヒールブロック)残り回数を減らす
		reduceTurnHealBoard(BattlePlayer.playerUserId);

		//マルチはマルチのターンプレイヤーの設定とマルチ専用の初期化処理
		if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI){
			//選択位置通信用データクリア
			this.battleMultiData.multiSelectHistoryList.Clear();
			// The history list and its step counter are reset together, so each turn's selection
			// history starts empty at step 0.
			this.battleMultiData.multiSelectHistoryStep = 0;
			multiPieceNoOperate = true;
			
			//ログ更新(重い可能性アリ)
			setMultiLogTurnCount();

			// Only the client whose user id matches the turn user gets the thinking grace and the
			// select state. Every other client waits in MULTI_STAND_BY, with enemy touch disabled
			// and the piece cover shown.
			if(this.battleMultiData.multiUserId == this.battleMultiData.multiTurnUserId){

				//思考猶予時間をセットしてタイマー時間を適用
				puzzleMultiThinkingTime = PUZZLE_THINKING_TIME;
				m_bThinkingTimeStart = true;

				setMultiEmotionButton(false);

				//ターンの人だけタッチを有効にする
				changeActiveUnitTouchObject(true, true, true);
				changeActiveEnemyTouchObject(true, true);

				//カーソル解除
				pieceNotSelectObject.SetActive(false);

				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT;
			}else{
				//カーソル解除
				pieceNotSelectObject.SetActive(true);

				enemyEreaAttackTopButton.SetActive(false);
				enemyEreaAttackUnderButton.SetActive(false);

				setMultiEmotionButton(true);

				//ターンの人だけタッチを有効にする
				changeActiveUnitTouchObject(true, true, true);
				changeActiveEnemyTouchObject(false, true);

				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_MULTI_STAND_BY;
			}
		}
		//PVPはPVPのターンプレイヤーの設定とPVP専用の初期化処理
		else if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP){
			//選択位置通信用データクリア
			this.battleMultiData.multiSelectHistoryList.Clear();
			this.battleMultiData.multiSelectHistoryStep = 0;

			//自分ターン
			if(checkPvpMyTurn()){
				//NPC対戦の時
				if(PvPSystem.PvPInfo.IsNPCBattle()){
					//思考猶予時間をセットしてタイマー時間を適用
					puzzleMultiThinkingTime = PUZZLE_THINKING_TIME;
					// Against an NPC the grace value is set but its countdown is left off, so
					// updateSelectTime keeps puzzleMultiThinkingTime at its full value until the
					// flag is set.
					m_bThinkingTimeStart = false;
				}else{
					//思考猶予時間をセットしてタイマー時間を適用
					puzzleMultiThinkingTime = PUZZLE_THINKING_TIME;
					m_bThinkingTimeStart = true;
				}
				//カーソル解除
				pieceNotSelectObject.SetActive(false);
				
				//ターンの人だけタッチを有効にする
				changeActiveUnitTouchObject(true, true, true);
				changeActiveEnemyTouchObject(true, true);
				if( !tutorialController.tutoriarArena ){
					changeEnableMenuButton(true);
				}
				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT;
			}else{
				//カーソル解除
				pieceNotSelectObject.SetActive(true);
				
				//ターンの人だけタッチを有効にする
				changeActiveUnitTouchObject(true, true, true);
				changeActiveEnemyTouchObject(true, true);
				if( !tutorialController.tutoriarArena ){
					changeEnableMenuButton(true);
				}
				//NPC対戦中
				if(checkPvPNpcMode()){
					//オート処理を呼び出す
					m_puzzleSelectFlag = true;
					m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_INIT;
					mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_AUTO;
				}else{
					setPvpEnemyPlayerThinkInfo();
					mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_MULTI_STAND_BY;
				}
			}
		}
		else{
			// Single-player auto play normally goes straight to AUTO. On the first turn of
			// tutorials 3, 4 and 5 it is redirected to a tutorial sub-sequence with
			// tutorialAutoFlag = true, so that step resumes auto play when done.
			if(m_puzzleAutoFlag){
				
				//カーソル解除
				pieceNotSelectObject.SetActive(true);
				
				//敵ユニットのタッチ方法を優先してる
				changeActiveEnemyTouchObject(false, true);
				m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_INIT;
				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_AUTO;
				
				//チュートリアル３で初回にチュートリアル２に移るための処理
				if(tutorialController.tutorial3Flag){
					if(turnCount == 0){
						tutorialController.tutorialAutoFlag = true;
						m_seqPuzzleTutorial2 = _SUB_SEQ_PUZZLE_TUTORIAL2._SUB_SEQ_PUZZLE_TUTORIAL2_INIT;
						mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL2;
					}
				}
				//チュートリアル４で初回にチュートリアル５に移るための処理
				else if(tutorialController.tutorial4Flag){
					if(turnCount == 0){
						tutorialController.tutorialAutoFlag = true;
						m_seqPuzzleTutorial5 = _SUB_SEQ_PUZZLE_TUTORIAL5._SUB_SEQ_PUZZLE_TUTORIAL5_INIT;
						mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL5;
					}
				}
				//チュートリアル５で初回にチュートリアル６に移るための処理
				else if(tutorialController.tutorial5Flag){
					if(turnCount == 0){
						tutorialController.tutorialAutoFlag = true;
						m_seqPuzzleTutorialAutoOff = _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF.INIT;
						mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL6;
					}
				}
			}else{

				//カーソル解除
				pieceNotSelectObject.SetActive(false);

				//ターンの人だけタッチを有効にする
				changeActiveUnitTouchObject(true, true, true);
				changeActiveEnemyTouchObject(true, true);
				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT;
				
				//チュートリアル
				if(tutorialController.tutorialFlag){
					
					//パーティ情報の閲覧をさせない処理(HIT_ID_SKILL_VIEWが処理全体にかかるためにスキルもここから取得)
					m_canViewMonsterInfoFlg = false;
					// Unit touch is switched off again after being enabled above, so party info
					// can't be opened during this tutorial.
					changeActiveUnitTouchObject(false, true, true);
					
					// Tutorial sub-sequences start only when both the turn count and the tutorial
					// step match; otherwise the turn stays in plain manual select.
					if(turnCount == 0){
						if(TutorialManager.Instance.Sequence == TutorialManager._SEQ_TUTORIAL._SEQ_PUZZLE_STEP_1_1){
							m_seqPuzzleTutorial1 = _SUB_SEQ_PUZZLE_TUTORIAL1._SUB_SEQ_PUZZLE_TUTORIAL1_INIT;
							mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL1;
						}
					}else if(turnCount == 1){
						if(TutorialManager.Instance.Sequence == TutorialManager._SEQ_TUTORIAL._SEQ_PUZZLE_STEP_2_1){
							m_seqPuzzleTutorial3 = _SUB_SEQ_PUZZLE_TUTORIAL3._SUB_SEQ_PUZZLE_TUTORIAL3_INIT;
							mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL3;
						}
					}
				}
				//チュートリアル2
				else if(tutorialController.tutorial2Flag){
					if(turnCount == 0){
						if(TutorialManager.Instance.Sequence == TutorialManager._SEQ_TUTORIAL._SEQ_PUZZLE_STEP_S2_1_1){
							m_canViewMonsterInfoFlg = false;
							changeActiveUnitTouchObject(false, true, true);
							m_seqPuzzleTutorial4 = _SUB_SEQ_PUZZLE_TUTORIAL4._SUB_SEQ_PUZZLE_TUTORIAL4_INIT;
							mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL4;
						}
					}else if(turnCount == 1){
						// Tutorial 2 gives back party info viewing from its second turn.
						m_canViewMonsterInfoFlg = true;
					}
				}
				//チュートリアル3
				else if(tutorialController.tutorial3Flag){
					if(turnCount == 0){
						tutorialController.tutorialAutoFlag = false;
						m_seqPuzzleTutorial2 = _SUB_SEQ_PUZZLE_TUTORIAL2._SUB_SEQ_PUZZLE_TUTORIAL2_INIT;
						mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL2;
					}
				}
				//チュートリアル4
				else if(tutorialController.tutorial4Flag){
					if(turnCount == 0){
						tutorialController.tutorialAutoFlag = false;
						m_seqPuzzleTutorial5 = _SUB_SEQ_PUZZLE_TUTORIAL5._SUB_SEQ_PUZZLE_TUTORIAL5_INIT;
						mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL5;
					}
				}
				//チュートリアル5
				else if(tutorialController.tutorial5Flag){
					if(turnCount == 0){
						tutorialController.tutorialAutoFlag = false;
						m_seqPuzzleTutorialAutoOff = _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF.INIT;
						mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL6;
					}
				}
				//チュートリアル転送室
				else if(tutorialController.tutorialTransFlag){
					if(turnCount == 0){
						m_seqTutorialTransStart = _SUB_SEQ_TUTORIAL_TRANS_START.INIT;
						mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL_TRANS_FORCE_SELECT;
					}else if(turnCount == 1){
						m_seqTutorialTransFloor2Start = _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_START.INIT;
						mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_TUTORIAL_TRANS_FLOOR2_START;
					}
				}
			}
		}
	}

	/// <summary>
	/// パズル選択処理
	/// </summary>
	void puzzleSelectMain_SELECT_SELECT(){

		//パズルを交換する時間切れはこちら
		if(	puzzleSelectTime <= 0.0f ){
			//スキルのオブジェクトを非表示
			closeUintSkillInfo();

			//未選択のままだったら、ターンダメージの処理を飛ばすためにキャンセル
			cancelSelectPiece();
			
			// On timeout, any pending selection is cancelled and the state goes to END without a
			// swap, skipping the target step.
			mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_END;
		}
		//ユニットのイベントでボールを選択できない事になっている
		else if(!monsterSkillInfoFlag && touchStart.x != -1000.0f && touchStart.y != -1000.0f){
			
			// -1000 in touchStart means no touch this frame. selectMas turns a screen touch into a
			// cell and returns -1 indices when the touch falls outside the board.
			SELECT_MAS_INDEX selectTemp = selectMas(touchStart.x, touchStart.y);
			//範囲内　かつ　未選択状態
			if(	selectTemp.indexX != -1 && selectTemp.indexY != -1 &&
				tutorialController.checkTutorialSelectPiece(selectTemp.indexX, selectTemp.indexY) &&
				checkSelectPuzzle(selectTemp.indexX, selectTemp.indexY) &&
				!checkUnmovable(selectTemp)){
				
				// Reached only when the cell is on the board, allowed by the tutorial, selectable
				// and not locked. The current and the previous selection both start at the touched
				// cell.
				mSelectMas.indexX = selectTemp.indexX;
				mSelectMas.indexY = selectTemp.indexY;
				mSelectMasBef.indexX = selectTemp.indexX;
				mSelectMasBef.indexY = selectTemp.indexY;
				selectBefIndex = pzlMas[mSelectMasBef.indexX][mSelectMasBef.indexY].pzl;
				m_puzzleSelectFlag = true;

				// The cell may hold no piece (pzl -1), so the drag and highlight apply only when a
				// piece is there.
				if(selectBefIndex != -1){
					pzl[selectBefIndex].dragPosition();
					pzlMas[mSelectMasBef.indexX][mSelectMasBef.indexY].bgObjSprite.alpha = 1.0f;
					if(tutorialController.tutorialForceSelectFlag && tutorialController.pieceSelectLimitFlag){
						pzl[selectBefIndex].obj.GetComponent<UISprite>().depth = 102;
					}
				}

				////新仕様(「または」でくくって、マルチで無い場合は送信しないように変更)
				if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI || GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP){
					//新仕様　選択位置通信用データ記録
					battleMultiData.MULTI_SELECT_HISTORY tempHistory =new battleMultiData.MULTI_SELECT_HISTORY();
					// A select entry carries only the cell; its position fields are set to 0.
					tempHistory.state			= battleMultiData.MULTI_ACTION_STATE.MULTI_ACTION_STATE_PIECE_SELECT;
					tempHistory.pieceX			= mSelectMas.indexX;
					tempHistory.pieceY			= mSelectMas.indexY;
					tempHistory.piecePositionX	= 0;
					tempHistory.piecePositionY	= 0;
					this.battleMultiData.multiSelectHistoryList.Add(tempHistory);
					//新仕様 選択位置通信処理など(マルチの時だけ動作)
					if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI){
						// Multi sends the history and logs the selection; clearing
						// multiPieceNoOperate records that the turn player has acted.
						multiActiveUserSetHistory();
						//ログを更新して保存
						setMultiLogSelectPieceCount();
						multiPieceNoOperate = false;
					}else 
					if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP){
						pvpActiveUserSetHistory();
					}

					/////////仕様によるおまけ処理/////////
					//選択したピースの位置を記録
					if(selectBefIndex != -1){
						// The selected piece's world position is stored in battleMultiData
						// alongside the history.
						this.battleMultiData.selectPiecePositionX = pzl[selectBefIndex].getWorldPos().x;
						this.battleMultiData.selectPiecePositionY = pzl[selectBefIndex].getWorldPos().y;
					}
				}
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_MOVE,false,false,3);

				// The next frames run the target-select state, which handles the swap partner.
				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_SELECT_TARGET;
			}
		}

		//マルチの時だけ特殊な時間管理をする
		if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI){
			//思考猶予時間が過ぎたら時間制限を開始する
			if(	this.battleMultiData.multiUserId == this.battleMultiData.multiTurnUserId &&
				m_bSelectTimeStart == false && puzzleMultiThinkingTime <= 0){
				// Only the turn owner, after the grace has run out, starts the time limit; the
				// m_bSelectTimeStart check makes this run once per turn. Skill info is closed,
				// unit and enemy touch are locked, and the forecast is rebuilt from the current
				// board.
				m_bSelectTimeStart = true;
				
				//スキルのオブジェクトを非表示
				closeUintSkillInfo();
				
				setMultiTimeGauge( true );
				enemyEreaAttackTopButton.SetActive(true);
				enemyEreaAttackUnderButton.SetActive(true);
				changeActiveUnitTouchObject( false, true, true );
				changeActiveEnemyTouchObject( false, true );
                
                //念のためにヒットIDの配列を作る前にコールボタンのチェック・タッチ無効化
                checkUnitSkillArrangementPanel();
				// The old forecast is deleted before unitAttackForecast runs, so the new forecast
				// is built on a cleared display.
				deletePuzzleForecast();
				unitAttackForecast();
			}
        //PVPの時も特殊な時間管理をする
		}else if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP){
			//思考猶予時間が過ぎた
			if(m_bSelectTimeStart == false && puzzleMultiThinkingTime <= 0){
				// Same start as in multi, but without the turn-owner check.
				m_bSelectTimeStart = true;
				
				//スキルのオブジェクトを非表示
				closeUintSkillInfo();
				
				setMultiTimeGauge( true );
				enemyEreaAttackTopButton.SetActive(true);
				enemyEreaAttackUnderButton.SetActive(true);
				changeActiveUnitTouchObject( false, true, true );
				changeActiveEnemyTouchObject( false, true );
				
				//念のためにヒットIDの配列を作る前にコールボタンのチェック・タッチ無効化
				checkUnitSkillArrangementPanel();
				deletePuzzleForecast();
				unitAttackForecast();
			}
		}
		//マルチ以外の時は、未選択のままオートモードになっていればオート処理へ切り替える
		else if(m_bSelectTimeStart == false && selectBefIndex == -1){
			// Outside multi and PVP, turning auto on while no piece is selected and no time limit
			// is running hands the turn to the auto sequence from its INIT step.
			if(m_puzzleAutoFlag){
				changeActiveUnitTouchObject( false, true, true );
				changeActiveEnemyTouchObject( false, true );
				m_seqPuzzleAuto = _SUB_SEQ_PUZZLE_AUTO._SUB_SEQ_PUZZLE_AUTO_INIT;
				mSeqPuzzleSelect = _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_AUTO;
			}
		}
	}
}

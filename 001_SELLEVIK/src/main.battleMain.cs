/*
 * Carries a battle from one floor to the next, one step per frame. nextFloorMain is a state
 * machine on mSeqNextFloor that handles one state per call and returns true only once it reaches
 * END. On the way it fills the floor progress meter (floorProgressMain,
 * updateFloorProgressPosition) and plays the encounter flash and slide-in. It then runs the
 * optional brother, artifact and weapon cutins, the arousal notice, the boss alert, board
 * relocation and enemy appearance; on the last floor it runs the piece clear movement instead.
 * Every call ends with pieceBgFadeMain, which steps the per-cell background fades that
 * setPieceBgFadeOut and setPieceBgFadeIn set up. The shared timer m_fNextFloorWait is set on
 * entering a state and counted down by Time.deltaTime.
 */
using System;
using UnityEngine;

public partial class battleMain : MonoBehaviour
{
	/// <summary>
	/// Must be called once per frame until it returns true; each call handles exactly one state, so
	/// a state change takes effect on the following call.
	/// </summary>
	private bool nextFloorMain()
	{
		// Stays false in every state except END, so callers keep polling until the whole sequence
		// has finished.
		bool	ret = false;
		switch(mSeqNextFloor){
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_INIT:
			progressAddWait = 0.0f;

			// Shows the meter and places its icon at the current progressValue before the slide-in
			// starts, so the icon does not jump on the first frame.
			progressObject.SetActive(true);
			updateFloorProgressPosition();

			// フロアがダンジョンの１層目の場合、メーターを伸ばしながら表示する
			if(stageNo == 0)
			{
				// Both branches do the same thing: place the meter 100 units above its base Y and
				// slide it down over 0.5s. progressAddWait holds back the first meter step by
				// attackBreathInterval.
				progressBasePositionY = progressObjectBasePosition.transform.localPosition.y;
				progressAddWait = attackBreathInterval;
				Util.SetLocalY( progressObject.transform, progressBasePositionY + 100 );

				iTween.MoveTo(progressObject, iTween.Hash( "y", progressBasePositionY, "islocal", true, "time", 0.5f,"delay",0.0f, "easetype", iTween.EaseType.linear ) );
			}
			else
			{
				progressBasePositionY = progressObjectBasePosition.transform.localPosition.y;
				progressAddWait = attackBreathInterval;
				Util.SetLocalY( progressObject.transform, progressBasePositionY + 100 );
				iTween.MoveTo(progressObject, iTween.Hash( "y", progressBasePositionY, "islocal", true, "time", 0.5f,"delay",0.0f, "easetype", iTween.EaseType.linear ) );
			}
			// On the last floor (stageNo at or past FloorMax) the meter fills completely.
			// Otherwise it stops at this floor's FloorProgress. For example, with FloorMax 3,
			// stage 3 targets progressValueMax and stage 1 targets
			// battleFloorLists[1].FloorProgress.
			if(stageNo >= masterDataManager.Instance.battleData.battleInfo.FloorMax)
			{
				progressValueTarget = progressValueMax;
			}
			else
			{
				progressValueTarget = masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorProgress;
			}
			
			//マス埋め文字を半時消す
			pieceNotSelectObject.SetActive(false);

			// フロアがダンジョンの１層目の場合、マップの移動を行わない
			if(stageNo == 0 || m_stageAgainFirstFloor == true)
			{
				// The first floor, and the first floor of a retried stage, skip MAP_MOVE_INIT. No
				// map scroll, background fade-out or piece movement is started for them.
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_MOVE;
			}
			else
			{
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_MOVE_INIT;
			}
			break;
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_MOVE_INIT:
			// Runs once per floor. It starts the map scroll, arms a 5-call fade-out on every cell
			// background, moves the pieces and hides their condition effects, then hands over to
			// MAP_MOVE.
			mapController.startAnime();
			setPieceBgFadeOut();
			pieceChangeMove(true);
			dispOutPieceConditionEffectAll(true);
			
			mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_MOVE;
			break;
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_MOVE:
			// The check comes before floorProgressMain below. The state therefore changes on the
			// call after the meter reaches its target; on that call floorProgressMain returns at
			// once.
			if(progressValue >= progressValueTarget)
			{
				//ネーム表示用
				if(stageNo >= masterDataManager.Instance.battleData.battleInfo.FloorMax){
					// Last floor only: hide the emotion and chat buttons, clear every unit's move
					// and switch off the auto-select display. In multiplayer the turn info also
					// slides down 400 units over 1s.
					emotionButtonOnObject.SetActive(false);
					
					chatButtonOnObject.SetActive(false);
					for(int i = 0; i < BattlePlayer.unitData.Length; i++){
						BattlePlayer.unitData[i].clearMove();
					}
					changeDisplayUnitAutoObject(false);
					
					m_autoSelectUnitOffFlag = true;
					if((GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI)){
						iTween.MoveTo(multiPlayerTurnInfoObject, iTween.Hash( "y", multiPlayerTurnInfoObject.transform.localPosition.y -400, "islocal", true, "time", 1.0f, "delay",0.0f,"easetype", iTween.EaseType.linear ) );
					}
				}
				
				// ボス出現
				if(stageNo >= masterDataManager.Instance.battleData.battleInfo.FloorMax)
				{
					// This is the same last-floor condition as above. The map stops, the meter
					// slides back up 100 units, and MAP_MOVE_STOP will then route to the clear
					// movement instead of the encounter.
					mapController.stopAnime(false);
					progressBasePositionY = progressObjectBasePosition.transform.localPosition.y;
					iTween.MoveTo(progressObject, iTween.Hash("y", progressBasePositionY + 100 , "islocal", true, "time", 0.5f,"delay",0.0f, "easetype", iTween.EaseType.linear ) );
					
					mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_MOVE_STOP;
				}
				// ボス以外の出現
				else
				{
					// Every floor before the last plays the encounter flash.
					mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_ENCOUNT_ALERT_INIT;
				}
			}
			
			floorProgressMain();
			break;
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_ENCOUNT_ALERT_INIT:
			// The flash overlay starts fully transparent. encountFadeOutCount counts calls, not
			// seconds, so the flash lasts 30 frames whatever the frame rate.
			encountFadeOutSprite.color = Util.convertColor(255.0f , 255.0f , 255.0f , 0.0f);
			encountFadeOutAlpha = 0.0f;
			encountFadeOutSprite.alpha = encountFadeOutAlpha;
			encountFadeOutObject.SetActive(true);
			encountFadeOutCount = 30;
			encountFadeOutSwitch = true;
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ENCOUNT_FLASH);
			mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_ENCOUNT_ALERT;
			break;
			
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_ENCOUNT_ALERT:
			encountFadeOutCount--;
			
			if(encountFadeOutSwitch == true)
			{
				// The alpha rises by TIME_EFFECT_PARTICLE_REACH each call up to a ceiling of 0.5
				// (0.8 - 0.3), then falls back to 0, and repeats. With a step of 0.1 that is about
				// five calls up and five down, so roughly three pulses fit into 30 calls.
				encountFadeOutAlpha += TIME_EFFECT_PARTICLE_REACH;
				if(encountFadeOutAlpha >= (0.8f - 0.3f))
				{
					encountFadeOutAlpha = (0.8f - 0.3f);
					encountFadeOutSwitch = false;
				}
				encountFadeOutSprite.alpha = encountFadeOutAlpha;
			}
			else
			{
				encountFadeOutAlpha -= TIME_EFFECT_PARTICLE_REACH;
				if(encountFadeOutAlpha <= 0.0f)
				{
					encountFadeOutAlpha = 0.0f;
					encountFadeOutSwitch = true;
				}
				encountFadeOutSprite.alpha = encountFadeOutAlpha;
			}
			
			// When the count runs out, the overlay is forced to alpha 0 and hidden, wherever it
			// was in the pulse.
			if(encountFadeOutCount <= 0)
			{
				encountFadeOutSprite.alpha = 0.0f;
				encountFadeOutObject.SetActive(false);
				
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_ENCOUNT_EFFECT_INIT;
			}
			break;
		
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_ENCOUNT_EFFECT_INIT:
		{
			encountEffectObject.SetActive(true);
			// The banner enters from x = 1200 and reaches 0 in 0.3s. The 0.3s wait set below
			// matches that tween, so the next state starts when the slide has finished.
			Util.SetLocalX(encountEffectObject.transform, 1200.0f);
			iTween.MoveTo(encountEffectObject, iTween.Hash("x", 0, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.linear));
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ENCOUNT);
			m_fNextFloorWait = 0.3f;
			mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_ENCOUNT_EFFECT;
			break;
		}
		
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_ENCOUNT_EFFECT:
		{
			// The wait is checked before the decrement, so the change happens on the first call
			// where the timer is already at or below zero. That call stops the map, puts the
			// pieces back to their front sprites, shows again the not-select object hidden in INIT
			// and applies this floor's gimmick.
			if(m_fNextFloorWait <= 0.0f)
			{
				mapController.stopAnime(true);
				pieceMoveEnd();
				pieceChangeMove(false);
				pieceSpriteFrontChange();
				iTween.Stop(encountEffectObject);
				pieceNotSelectObject.SetActive(true);
				
				setFloorGimmick(stageNo);
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_MOVE_STOP;
			}
			m_fNextFloorWait -= Time.deltaTime;
			break;
		}
			
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_MOVE_STOP:
			// マップの移動が止まりきった場合
			if(mapController.checkEndMoveAnime() == true)
			{
				// クリア演出のみ処理したら抜ける
				if(stageNo >= masterDataManager.Instance.battleData.battleInfo.FloorMax)
				{
					mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_CLEAR_MOVE_INIT;
				}
				// ※ここから下が「if doesn't meet lastFloor condition」なので
				// ここからは「クリア演出以外の時」のための処理ということになる…。

				else
				{
					// 再挑戦時の１層目以外は、岩の間にフロアを配置する
					if(checkStageAgainRockReplace() == true)
					{
						setArtifactRockReduceStageAgainReplaceList();
						setStageAgainBoardRockReplacePieceBgFadeIn();
					}
					else
					{
						// 岩の位置に戻す
						setArtifactRockReduceBoardIndexList(masterDataManager.Instance.battleData.battleFloorLists[stageNo].Puzzle_board_form_Array);
						setPieceBgFadeIn();
					}

					// The meter slides off upward and the encounter banner slides to x = -1200
					// over 0.3s. The banner is deactivated 0.4s later, after that tween has
					// finished.
					progressBasePositionY = progressObjectBasePosition.transform.localPosition.y;
					iTween.MoveTo(progressObject, iTween.Hash("y", progressBasePositionY + 100 , "islocal", true, "time", 0.5f,"delay",0.0f, "easetype", iTween.EaseType.linear ) );					

					//エンカウント時のバトルスタート演出を画面外へ
					iTween.MoveTo(encountEffectObject, iTween.Hash("x", -1200, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.linear));
					StartCoroutine(setActiveDelay(0.4f,encountEffectObject, false));

					// 最初の階層のみ兄貴の攻撃UPアビリティ判定を行う
					if(stageNo == 0) {
						if(checkBrotherAbilityCutin() == true) {
							m_fNextFloorWait = 0.5f;
							mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BROTHER_CUTIN_INIT;
						} else {
							mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_ARTIFACT_CUTIN_INIT;
						}
					}
					// それ以外の階層は次のフロアの敵が出現する処理をスキップして、待ち時間のシーケンスへと移行する
					else if(m_stageAgainFirstFloor == true)
					{
						mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_ARTIFACT_CUTIN_INIT;
					}
					else
					{
						mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_MOVE_STOP_NEXT_SEQ_CHECK;
					}
				}
			}
			break;
		
		// 兄貴のバフカットイン進行(カットイン)
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BROTHER_CUTIN_INIT:
			// Uses up the 0.5s wait set in MAP_MOVE_STOP, then starts the cutin and sets 0.3s
			// during which a touch cannot skip it.
			if(m_fNextFloorWait <= 0.0f) {
				setBrotherAbilityCutin();
				m_fNextFloorWait = 0.3f;
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BROTHER_CUTIN;
			}
			m_fNextFloorWait -= Time.deltaTime;
			break;
		
		// 兄貴のバフカットイン進行(カットイン)
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BROTHER_CUTIN:
			// The cutin ends when its animation stops. After the 0.3s guard, a touch skips it to
			// 1.0; a touch counts only when neither touchStart coordinate is -1000.
			if(brotherAbilityCutinObject.GetComponent<Animation>().isPlaying == false) {
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BROTHER_EFFECT_INIT;
			}
			
			if(m_fNextFloorWait <= 0.0f && (touchStart.x != -1000.0f && touchStart.y != -1000.0f)) {
				brotherAbilityCutinObject.GetComponent<BrotherAbilityCutIn>().SkipTo(1.0f);
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BROTHER_EFFECT_INIT;
			}
			
			m_fNextFloorWait -= Time.deltaTime;
			break;
		
		// 兄貴のバフカットイン進行(エフェクト)
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BROTHER_EFFECT_INIT:
			// The effect runs for up to 2s.
			setBrotherAbilityEffect();
			m_fNextFloorWait = 2.0f;
			mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BROTHER_EFFECT;
			break;
		
		// 兄貴のバフカットイン進行(エフェクト)
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BROTHER_EFFECT:
			if(m_fNextFloorWait <= 0.0f) {
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BROTHER_CUTIN_END_INIT;
			}
			m_fNextFloorWait -= Time.deltaTime;
			
			// A touch sets the timer to zero after this call's decrement, so the effect ends on
			// the next call.
			if(touchStart.x != -1000.0f && touchStart.y != -1000.0f) {
				m_fNextFloorWait = 0.0f;
			}
			break;
		
		// 兄貴のバフカットイン進行(カットイン：外す)
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BROTHER_CUTIN_END_INIT:
			setBrotherAbilityCutinEnd();
			mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BROTHER_CUTIN_END;
			break;
		
		// 兄貴のバフカットイン進行(カットイン：外す)
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BROTHER_CUTIN_END:
			// Waits until the removal animation has stopped before clearing the cutin and showing
			// the ability info. The artifact cutin follows.
			if(brotherAbilityCutinObject.GetComponent<Animation>().isPlaying == false) {
				endBrotherAbilityCutin();
				setBrotherAbilityInfo(true);
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_ARTIFACT_CUTIN_INIT;
			}
			break;
		
		/// 遺物の発動カットイン進行(カットイン開始)
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_ARTIFACT_CUTIN_INIT:
			// Resets the artifact sub-sequence to INIT before artifactCutinMain is polled. That
			// call returns true when the artifact sequence has finished.
			m_seqArtifactCutin = _SEQ_ARTIFACT_CUTIN.INIT;
			mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_ARTIFACT_CUTIN;
			break;

		/// 遺物の発動カットイン進行
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_ARTIFACT_CUTIN:
			if( artifactCutinMain() )
			{
				// Start Weapon
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_WEAPON_START_INIT;
			}
		break;
		
		// Start Weapon
		/// 武器の発動カットイン進行(カットイン開始)
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_WEAPON_START_INIT:
			// Same pattern as the artifact cutin: reset m_seqWeaponStart, then poll
			// weaponStartMain until it returns true.
			m_seqWeaponStart = _SEQ_WEAPON_START.INIT;
			mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_WEAPON_START;
			break;		
		
		/// 武器の発動カットイン進行
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_WEAPON_START:
			if( weaponStartMain() )
			{
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_MOVE_STOP_NEXT_SEQ_CHECK;
			}
		break;
		
		// 覚醒猶予がかかっている場合は通知カットインを表示する
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_MOVE_STOP_NEXT_SEQ_CHECK:
			// If any unit has arousal pending, show the notice. Otherwise wait 0.3s before the
			// boss check.
			if(checkUnitArousal() == true)
			{
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_AROUSAL_NOTICE_INIT;
			}
			else
			{
				m_fNextFloorWait = 0.3f;
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_MOVE_STOP_WAIT;
			}
			break;
		
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_AROUSAL_NOTICE_INIT:
			// チュートリアル中は最終階層の手前まで通知をスキップする
			if(tutorialController.tutorial2Flag == true && stageNo < masterDataManager.Instance.battleData.battleInfo.FloorMax - 1) {
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_AROUSAL_NOTICE;
			} else {
				unitArousalNotice();
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_AROUSAL_NOTICE;
			}
			break;
		
		// 覚醒可能時の通知
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_AROUSAL_NOTICE:
			// Advances only when no unit is in the AROUSAL_NOTICE state, then waits 0.3s.
			if(checkUnitState(gb2PlayerUnit._UNIT_STATE._UNIT_STATE_AROUSAL_NOTICE) == 0) {
				m_fNextFloorWait = 0.3f;
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_MOVE_STOP_WAIT;
			}
			break;
		
		// マップの移動が止まりきった場合
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_MAP_MOVE_STOP_WAIT:
			// 少し待ってから色移動準備へ
			if(m_fNextFloorWait <= 0.0f)
			{
				// 次のフロアがボス
				if( masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorType == (int)masterDataManager.HABIT_TARGET.BOSS || masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorType == (int)masterDataManager.HABIT_TARGET.BOSS_PLUS)
				{
					mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BOSS_ALERT_INIT;
				}
				// ボス以外の出現
				else
				{
					mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BOARD_RELOCATION_INIT;
				}
			}
			m_fNextFloorWait -= Time.deltaTime;
			break;
		
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BOSS_ALERT_INIT:
			// The flag is set again only when the font prefab is built below, so it stays false if
			// bossBattleFontPrefab already exists.
			episodeBossFloor = false;	// エキストラボス戦、転生クエストの専用演出用フラグをリセットする
			
			// プレハブ生成
			if(bossBattleFontPrefab == null) {
				string bossBattleString = "Quest/Parts/BossBattleObject";

				// エキストラボス戦の時は専用演出再生
				if(checkExtraBossBattle(stageNo) == true)
				{
					bossBattleString = "Quest/Parts/ExtraBattleObject";
					episodeBossFloor = true;	// エキストラボス戦、転生クエストの専用演出用フラグを立てる
				}

				// The prefab is loaded by path from Resources and parented under uiObjectPanel. It
				// is given zero local position and unit scale, and stays hidden until the alert
				// starts below.
				bossBattleFontPrefab = GameObject.Instantiate(Resources.Load(bossBattleString) as GameObject);
				bossBattleFontPrefab.transform.parent = uiObjectPanel.transform;
				Util.SetLocalX(bossBattleFontPrefab.transform, 0.0f);
				Util.SetLocalY(bossBattleFontPrefab.transform, 0.0f);
				Util.SetLocalZ(bossBattleFontPrefab.transform, 0.0f);
				bossBattleFontPrefab.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
				bossBattleFontPrefab.SetActive(false);
			}
			
			// 演出生成
			if(bossEffectObject != null) {
				// Any earlier boss effect is destroyed first, so only one instance exists at a
				// time.
				GameObject.Destroy(bossEffectObject);
				bossEffectObject = null;
			}
			// Rebirth stages use their own effect with no extra setup. Otherwise the effect is
			// colored by the floor boss attribute. The underground appear type may apply SetRust;
			// any other type applies SetAwaken, passing whether the floor is BOSS_PLUS.
			if(checkRebirthStage(GameManager.instance.SelectDungeonId) == true)
			{
				bossEffectObject = GameObject.Instantiate(rebirthBossEffectPrefab);
			}
			else
			{
				bossEffectObject = GameObject.Instantiate(bossEffectPrefab);
				bossEffectObject.GetComponent<ParticleColorChange>().changeColor((masterDataManager.SKILL_TARGET_ATTRIBUTE)getFloorBossAttribute(stageNo));
				bool isBossPlus = masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorType == (int)masterDataManager.HABIT_TARGET.BOSS_PLUS;
				BossEffect bossEffect = bossEffectObject.GetComponent<BossEffect>();
				if (masterDataManager.Instance.BossAppearEffectType == (int)masterDataManager.BOSS_APPEAR_EFFECT_TYPE.BOSS_APPEAR_EFFECT_TYPE_UNDER_GROUND) {
					if(checkUnderGroundBossAppearEffectForLoadEnemyBoss()){
						bossEffect.SetRust();
					}
				} else {
					bossEffect.SetAwaken (isBossPlus);
				}
			}
			// Emission is enabled but the object stays inactive. ENEMY_APPEARANCE_INIT turns it on
			// later, after a delay, and it sits at the centerPanel's world X/Y.
			changeEnableEmission(bossEffectObject, true);
			bossEffectObject.SetActive(false);
			bossEffectObject.transform.parent = puzzleDeleteEffectRoot.transform;
			Util.SetX(bossEffectObject.transform, centerPanel.transform.position.x);
			Util.SetY(bossEffectObject.transform, centerPanel.transform.position.y);
			
			// 音楽切り替え
			GameSoundManager.Instance.stopBGM();
			// The alert BGM replaces the current track. The boss track is queued later, when the
			// alert animation ends.
			GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_BOSS_ALERT, -1, 0.0f, 0.0f, true, true );
			if(episodeBossFloor) {
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ENCOUNT_BOSS_RUST);
			}
			StartCoroutine(delayPlaySE(1.3f, 510));	// 準備完了
			
			// ボス演出開始
			bossBattleFontPrefab.SetActive(true);
			
			mapController.setBossMap();
			
			mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BOSS_ALERT;
			break;
		
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BOSS_ALERT:
			// When the alert animation has stopped, the font object is destroyed and cleared, so
			// the next boss floor builds it again. The boss BGM comes from the episode fields or
			// the normal fields, depending on episodeBossFloor.
			if(bossBattleFontPrefab.GetComponent<Animation>().isPlaying == false) {
				// ボス演出終了
				bossBattleFontPrefab.SetActive(false);
				GameObject.Destroy(bossBattleFontPrefab);
				bossBattleFontPrefab = null;
				
				if(episodeBossFloor) {
					GameSoundManager.Instance.queueBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_BOSS, masterDataManager.Instance.battleData.battleInfo.EpisodeBossBgmId, masterDataManager.Instance.battleData.battleInfo.EpisodeBossBgmLoop, masterDataManager.Instance.battleData.battleInfo.EpisodeBossBgmStart, false);
				} else {
					GameSoundManager.Instance.queueBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_BOSS, masterDataManager.Instance.battleData.battleInfo.BossBgmId, masterDataManager.Instance.battleData.battleInfo.BossBgmLoop, masterDataManager.Instance.battleData.battleInfo.BossBgmStart, false);
				}
				
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BOARD_RELOCATION_INIT;
			}
			break;
		
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BOARD_RELOCATION_INIT:
			// Resets the relocation sub-sequence before boardRelocationMain is polled in the next
			// state.
			mSeqBoardRelocation = _SUB_SEQ_BOARD_RELOCATION._SUB_SEQ_BOARD_RELOCATION_INIT;
			mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BOARD_RELOCATION;
			break;
		
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_BOARD_RELOCATION:
			if(boardRelocationMain() == true) {
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_ENEMY_APPEARANCE_INIT;
			}
			break;
		
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_ENEMY_APPEARANCE_INIT:
			// Drop中は一旦出現は中断する
			if(itemDropList.Count <= 0)
			{
				deadEnemyList.Clear();
				setStageEnemy(stageNo);
				nomalEnemyAppearance();	// 予定：ボス出現演出中は通常の敵の演出を止める仕様になり、一旦分けてる
				
				// 表示してある天候効果を表示し直す。
				// ボス演出が始まってからだと敵の演出が見えなくなってしまうので、頑張って１フレーム早く設定する。
				// 設定後、フィールド出現演出でカクッとするので、そのタイミングで明示的に天候パーティクルの生産時間をリセットする。
				if (masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorType == (int)masterDataManager.HABIT_TARGET.BOSS || masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorType == (int)masterDataManager.HABIT_TARGET.BOSS_PLUS)
				{
					// The boss effect appears 0.9s after the enemies, or at once for the
					// underground appear type. A BossWeatherType above 0 replaces the stage
					// weather for the boss.
					float endTime = 0.9f;

					// 転生クエストは演出の始まりが違うので反映する。
					if (masterDataManager.Instance.BossAppearEffectType == (int)masterDataManager.BOSS_APPEAR_EFFECT_TYPE.BOSS_APPEAR_EFFECT_TYPE_UNDER_GROUND) {
						endTime = 0.0f;
						if(checkUnderGroundBossAppearEffectForLoadEnemyBoss()){
							GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_ENCOUNT_BOSS_RUST);
						}
					}
					StartCoroutine(setActiveDelay(endTime, bossEffectObject, true));

					// ボスの場合は天候を変更
					if (masterDataManager.Instance.battleData.battleInfo.BossWeatherType > 0) {
						m_stageWeather = (masterDataManager.WEATHER)masterDataManager.Instance.battleData.battleInfo.BossWeatherType;
						updateWeatherParam();
					}
				}
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_ENEMY_APPEARANCE;
			}
			break;
		
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_ENEMY_APPEARANCE:
			// Waits until no enemy is in any of the four appearance states, then brings the piece
			// condition effects back and starts the extra episode sub-sequence.
			if(checkEnemyState(gb2Enemy._ENEMY_STATE._ENEMY_STATE_APPEARANCE_HP_ANIM) == 0
			&& checkEnemyState(gb2Enemy._ENEMY_STATE._ENEMY_STATE_APPEARANCE) == 0
			&& checkEnemyState(gb2Enemy._ENEMY_STATE._ENEMY_STATE_APPEARANCE_DANGER_HP_ANIME) == 0
			&& checkEnemyState(gb2Enemy._ENEMY_STATE._ENEMY_STATE_APPEARANCE_DANGER) == 0)
			{
				dispInPieceConditionEffectAll(true);

				m_seqExtraSpisode = _SEQ_EXTRA_EPISODE.INIT;
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_EXTRA_EPISODE;
			}
			break;

		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_EXTRA_EPISODE:
			// Chained sub-sequences: the extra episode must finish before the extra debuff starts,
			// and the debuff must finish before event items are checked.
			if(extraEpisodeMain() == true)
			{
				m_seqExtraDebuff = _SEQ_EXTRA_DEBUFF.INIT;
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_EXTRA_DEBUFF;
			}
			break;

		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_EXTRA_DEBUFF:
			if(extraDebuffMain() == true)
			{
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_EVENT_ITEM_USE_INIT;
			}
			break;

		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_EVENT_ITEM_USE_INIT:
			// If an event item attack-up effect was applied, wait 1s and then clear the attribute
			// attack-up effect. Otherwise end at once.
			if(setStageGimmickEventItemAttackUpEffect() == true)
			{
				m_fNextFloorWait = 1.0f;
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_EVENT_ITEM_USE;
			}
			else
			{
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_END;
			}
			break;
		
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_EVENT_ITEM_USE:
			if(m_fNextFloorWait <= 0.0f) {
				// 属性攻撃力UPアイテムはボスの何かなら反映されるので、ここでクリアしておく
				clearStageGimmickAttributeAttackUpEffect();
				mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_END;
			}
			m_fNextFloorWait -= Time.deltaTime;
			break;
		
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_CLEAR_MOVE_INIT:
		{
			// Walks the 6-row by 5-column board. Cells holding -1 have no piece; the others index
			// pzl, and each such piece starts its clear movement.
			for(int y=0 ; y<6 ; y++)
			{
				for(int x=0 ; x<5 ; x++)
				{
					int		pieceNo = pzlMas[y][x].pzl;
					if(pieceNo == -1)
						continue;
					pzl[pieceNo].setClearMove();
				}
			}
			
			mapController.setBossMap();
			
			m_fNextFloorWait = 1.0f;
			mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_CLEAR_MOVE;
			break;
		}
		
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_CLEAR_MOVE:
			// After the 1s wait, this state is polled every call until every piece reports the
			// LIVE state.
			if(m_fNextFloorWait <= 0.0f)
			{
				if(allCheckPzlState(gb2Puzzle._PZL_STATE._PZL_STATE_LIVE) == true)
				{
					mSeqNextFloor = _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_END;
				}
			}
			m_fNextFloorWait -= Time.deltaTime;
			break;
		
		case _SUB_SEQ_NEXT_FLOOR._SUB_SEQ_NEXT_FLOOR_END:
			ret = true;
			break;
		
		}
		
		// Runs on every call, whatever the state. Fades armed in MAP_MOVE_INIT or MAP_MOVE_STOP
		// keep progressing while other states wait.
		pieceBgFadeMain();
		
		return ret;
	}
	
	/// <summary>
	/// Raises progressValue by progressValueAdd at most once per call and at most once every
	/// 0.025s, clamped to progressValueTarget. For example, with an add of 1 it takes 10 steps, and
	/// at least 0.25s after the initial delay, to go from 0 to a target of 10.
	/// </summary>
	private void floorProgressMain()
	{
		if(progressValue >= progressValueTarget)
		{
			return;
		}
		
		progressAddWait -= Time.deltaTime;
		if(progressAddWait < 0.0f)
		{
			// The timer is clamped at zero so that a long frame does not carry negative time into
			// the next step.
			progressAddWait = 0.0f;
		}
		
		if(progressAddWait > 0.0f)
		{
			return;
		}
		
		progressValue += progressValueAdd;
		
		if(progressValue > progressValueTarget)
		{
			progressValue = progressValueTarget;
		}
		
		updateFloorProgressPosition();
		
		progressAddWait = 0.025f;
	}

	private void updateFloorProgressPosition()
	{
		float	distance = 0.0f;

		// Maps progressValue linearly onto 0..progressDistanceMax, capped at the top, and requires
		// progressValueMax to be nonzero. For example, with a max of 100 and a distance of 400, a
		// value of 25 moves the icon 100 units right of its base X.
		distance = progressValue*progressDistanceMax/progressValueMax;
		if(distance > progressDistanceMax)
		{
			distance = progressDistanceMax;
		}

		Util.SetLocalX( progressIconTransform, progressIconBasePostionX + distance );
	}
	
	private void setPieceBgFadeOut()
	{
		// Every cell starts fully opaque and loses 0.3 per call for 5 calls: 1.0, 0.7, 0.4, 0.1,
		// then 0 after clamping. The heal board is hidden at the same time.
		for(int y=0 ; y<6 ; y++)
		{
			for(int x=0 ; x<5 ; x++)
			{
				pzlMas[y][x].bgObjSprite.alpha = 1.0f;
				pzlMas[y][x].bgObjFadeValue = -0.3f;
				pzlMas[y][x].bgObjFadeCount = 5;
			}
		}
		
		changeDispHealBoard(false);
	}
	
	private void setPieceBgFadeIn()
	{
		for(int y=0 ; y<6 ; y++)
		{
			for(int x=0 ; x<5 ; x++)
			{
				// Broken cells are set to count 0, so pieceBgFadeMain never touches them and they
				// stay invisible. Other cells rise 0.3, 0.6, 0.9, then 1.0 after clamping, within
				// 5 calls.
				if( checkFloorBrokenBoard(stageNo, y, x) )
				{
					pzlMas[y][x].bgObjSprite.alpha = 0.0f;		// 壊れているフロアを表示しないように、アルファを0にしておく
					pzlMas[y][x].bgObjFadeValue = 0.0f;
					pzlMas[y][x].bgObjFadeCount = 0;
				}
				else
				{
					pzlMas[y][x].bgObjSprite.alpha = 0.0f;
					pzlMas[y][x].bgObjFadeValue = 0.3f;
					pzlMas[y][x].bgObjFadeCount = 5;
				}
			}
		}
		
		changeDispHealBoard(true);
	}
	
	private void pieceBgFadeMain()
	{
		for(int y=0 ; y<6 ; y++)
		{
			for(int x=0 ; x<5 ; x++)
			{
				// Only cells with a count left are updated. Each call adds one step and clamps the
				// alpha to 0..1, so a fade depends on the number of calls, not on elapsed time.
				if(pzlMas[y][x].bgObjFadeCount > 0)
				{
					pzlMas[y][x].bgObjSprite.alpha += pzlMas[y][x].bgObjFadeValue;
					
					if(pzlMas[y][x].bgObjSprite.alpha > 1.0f)
					{
						pzlMas[y][x].bgObjSprite.alpha = 1.0f;
					}
					
					if(pzlMas[y][x].bgObjSprite.alpha < 0.0f)
					{
						pzlMas[y][x].bgObjSprite.alpha = 0.0f;
					}
					
					pzlMas[y][x].bgObjFadeCount--;
				}
			}
		}
	}
}

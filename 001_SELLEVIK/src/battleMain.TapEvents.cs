/*
 * Runs the player's taps and long-presses during a battle, and the handlers for the continue, shop
 * and gacha requests that report back to it. Long-pressing a unit opens a single skill-info
 * widget, which is created once and then reused. `monsterSkillInfoFlag` keeps a second one from
 * opening, and the widget's close callback clears that flag. In multiplayer, emotions are sent to
 * other players and shown on the local unit, with a cooldown in `emotionWait`. At the end of a
 * battle, `sceneLoad` calls `destroyGameData` to tear down every battle object, then picks the
 * next screen from the game mode, the stage master data and the tutorial state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using JsonFx.Json;
using System.Runtime.CompilerServices;

public partial class battleMain : MonoBehaviour
{
	/// <summary>
	/// Only does something in multiplayer mode, and only while the emotion cooldown is zero or
	/// less. Pressing the button while the menu is already open does nothing.
	/// </summary>
	public void emotionButtonEvent()
	{
		if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
			if(emotionWait > 0.0f) {
				return;
			}

			if(!emotionMenuOpen) {
				// A skill-info panel left open would overlap the emotion menu, so it is closed
				// first.
				closeUintSkillInfo();

				// When the start emotion is pending and its ID is positive, it is sent straight
				// away instead of opening the menu. The state then moves to _NORMAL, so the next
				// press opens the menu.
				if(multiWinEmotionMode == _EMOTION_STATE._START && multiStartEmotionId > 0) {
					MultiplayerSystem.Game.SendEmotion(multiStartEmotionId);
					// Shows the emotion on the first unit owned by the local user. If no unit
					// matches, nothing is shown locally, but the emotion has already been sent.
					for(int i = 0; i < BattlePlayer.unitData.Length; i++) {
						if(BattlePlayer.unitData[i].ownerUserID == battleMultiData.multiUserId) {
							setEmotion(i, multiStartEmotionId);
							break;
						}
					}

					emotionWait = 2.0f;
					multiWinEmotionMode = _EMOTION_STATE._NORMAL;
				} else if(multiWinEmotionMode == _EMOTION_STATE._WIN) {
					MultiplayerSystem.Game.SendEmotion(multiWinEmotionId);
					for(int i = 0; i < BattlePlayer.unitData.Length; i++) {
						if(BattlePlayer.unitData[i].ownerUserID == battleMultiData.multiUserId) {
							setEmotion(i, multiWinEmotionId);
							break;
						}
					}

					emotionWait = 2.0f;
				} else {
					// The callback first clears the cooldown. It sets the cooldown again only if
					// an icon was picked, so closing the menu without choosing one leaves emotions
					// ready at once.
					UIManager.ShowCommonWindow("WindowEmotion", null, (param) => {
						emotionWait = 0.0f;
						if(param.ContainsKey("IconIndex")) {
							int iconIndex = (int)param["IconIndex"];
							Debug.Log("IconIndex:" + iconIndex);
							MultiplayerSystem.Game.SendEmotion(iconIndex);
							for(int i = 0; i < BattlePlayer.unitData.Length; i++) {
								if(BattlePlayer.unitData[i].ownerUserID == battleMultiData.multiUserId) {
									setEmotion(i, iconIndex);
									break;
								}
							}

							emotionWait = 2.0f;
						}

						this.emotionMenuOpen = false;

						// Puts back the touch state that was saved before the menu opened.
						this.changeActiveUnitTouchObject(this.unitTouchActiveFlag, this.unitTouchColorFlag);
						this.changeActiveEnemyTouchObject(this.enemyTouchColorFlag);
					});
					emotionMenuOpen = true;

					// Unit and enemy touch targets are turned off while the menu is open, so taps
					// cannot reach the battlefield through it.
					this.changeActiveUnitTouchObject(false, true);
					this.changeActiveEnemyTouchObject(false);
					GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
				}
			}
		}
	}

	/// <summary>
	/// Restores the touch objects only if the emotion window exists. By default it also closes the
	/// chat overlay, which opening the skill-info panel relies on.
	/// </summary>
	private void closeEmotionMenu(bool closeChat = true) {
		UIWindow window = UIManager.GetWindow("WindowEmotion") as UIWindow;
		if(window != null) {
			window.Hide();
			this.emotionMenuOpen = false;
			this.changeActiveUnitTouchObject(this.unitTouchActiveFlag, this.unitTouchColorFlag);
			this.changeActiveEnemyTouchObject(this.enemyTouchColorFlag);
		}

		if(closeChat) {
			closeChatWindow();
		}
	}

	private void closeChatWindow() {
		// The chat is closed by calling its own toggle button, `TapChatBtn`, so this only acts
		// when the overlay is active. If it were inactive, the toggle would open it.
		var chat = UIManager.Internal.GetOverlay("OverlayChat", false);
		if(chat != null && chat.activeSelf){
			var chatOverlay = chat.GetComponent<OverlayChat>();
			if(chatOverlay != null){
				chatOverlay.TapChatBtn();
			}
		}
	}

	void unitLongTapEvent(string _param)
	{
		// `_param` is the unit's long-tap string, which is mapped back to an index into
		// `battlePlayer.unitData`. `getTapUnitIndex` returns -1 when no unit carries that value.
		int param = int.Parse(_param);

		int i = getTapUnitIndex(param);
		if (monsterSkillInfoFlag == true) return;

		// In multiplayer and PvP, whose turn it is makes no difference here. Info is shown
		// whenever `m_canViewMonsterInfoFlg` allows it.
		if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI ||
				GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
			if(battleMultiData.multiUserId == battleMultiData.multiTurnUserId) {
				if(m_canViewMonsterInfoFlg) {
					showUnitSkillInfo(ref battlePlayer, i);
				}
			} else {
				if(m_canViewMonsterInfoFlg) {
					showUnitSkillInfo(ref battlePlayer, i);
				}
			}
		} else {
			// During the tutorial step that teaches unit info, the panel opens regardless of
			// `m_canViewMonsterInfoFlg`. The tutorial is told the panel started, so
			// `unitReleaseTapEvent` can enforce a minimum display time.
			if(tutorialController.tutorial2Flag == true &&
				tutorialController.unitTapInfoFlag == true) {
				showUnitSkillInfo(ref battlePlayer, i);
				tutorialController.unitTapInfoStartFlag = true;
				tutorialController.endTutorialCursorAnime();
			} else {
				if(m_canViewMonsterInfoFlg == true) {
					showUnitSkillInfo(ref battlePlayer, i);
				}
				// In auto mode, a long-press also picks this unit as the auto-skill target. The
				// target is stored both locally and as a monster ID on `GameManager`.
				if(m_puzzleAutoFlag == true && m_autoSelectUnitOffFlag == false) {
					m_autoSKillTargetUnitIndex = i;
					changeSelectUnitAutoObject(m_autoSKillTargetUnitIndex);
					GameManager.instance.AutoSelectMonsterId = BattlePlayer.unitData[i].userMonsterID;
					GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
				}
			}
		}
	}

	/// <summary>
	/// Enemy info opens only when `checkTargetEnemyPlayer` allows it, while it is the opponent's
	/// turn, and while the puzzle is in the select phase in multi stand-by or auto.
	/// </summary>
	void enemyUnitLongTapEvent(string _param)
	{
		int param = int.Parse(_param);
		int i = getTapEnemyUnitIndex(param);
		if (monsterSkillInfoFlag == true) return;

		if (checkTargetEnemyPlayer() == true) {
			if (battleMultiData.multiUserId != battleMultiData.multiTurnUserId) {
				if (mSeq == _SEQ_PUZZLE._SEQ_PUZZLE_MAIN &&
					mSeqPlay == _SUB_SEQ_PLAY_PUZZLE._SUB_SEQ_PLAY_PUZZLE_SELECT &&
					(mSeqPuzzleSelect == _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_MULTI_STAND_BY ||
					 mSeqPuzzleSelect == _SUB_SEQ_PUZZLE_SELECT._SUB_SEQ_PUZZLE_SELECT_AUTO)) {
					showUnitSkillInfo(ref battleEnemyPlayer, i);
				}
			}
		}
	}

	/// <summary>
	/// `_battlePlayer` selects the side, player or enemy, and `_unit` is an index into its
	/// `unitData`. All the unit's stats go into one argument dictionary for the battle skill
	/// widget.
	/// </summary>
	void showUnitSkillInfo(ref battlePlayerData _battlePlayer, int _unit)
	{
		if (monsterSkillInfoFlag == true) return;

		// Closes both the emotion menu and the chat, so the widget is the only overlay on screen.
		closeEmotionMenu();
		var arg = new Dictionary<string, object>();
		if(tutorialController.tutorial2Flag == true && tutorialController.unitTapInfoFlag == true) {
			arg.Add("tutorial", 1);
		}

		arg.Add("monsterID", _battlePlayer.unitData[_unit].monsterID);
		arg.Add("metamorphoseMonsterID", _battlePlayer.unitData[_unit].skillData.actionSkillMetamorphoseMonsterId);
		arg.Add("changeMonsterID", _battlePlayer.unitData[_unit].changeMonsterId);

		// MEMO 	タマゴ - 卵以外の属性以外は違う属性に変化した場合のみ属性変化を表示可能が条件
		if (_battlePlayer.unitData[_unit].tribe != _battlePlayer.unitData[_unit].getMonsterTribe()) {
			arg.Add("changeTribe", (int)_battlePlayer.unitData[_unit].getMonsterTribe());
		}

		arg.Add("hp", _battlePlayer.unitData[_unit].unitHp);
		arg.Add("maxHp", _battlePlayer.unitData[_unit].unitMaxHp);
		arg.Add("lv", _battlePlayer.unitData[_unit].monsterLvInfo);
		arg.Add("soul", _battlePlayer.unitData[_unit].soul);

		arg.Add("attack", _battlePlayer.unitData[_unit].getAttackPower());

		// Keys are numbered in reverse order of the list. With 3 skills, list entry 0 becomes
		// "skillLimitNum2" and entry 2 becomes "skillLimitNum0". A limitless skill sends -1
		// instead of its remaining uses.
		for (int i = 0; i < _battlePlayer.unitData[_unit].skillData.actionSkillList.Count; ++i) {
			int skillIndex = _battlePlayer.unitData[_unit].skillData.actionSkillList.Count - 1 - i;
			if(_battlePlayer.unitData[_unit].skillData.actionSkillList[i].actionSkillLimitless) {
				arg.Add("skillLimitNum" + skillIndex, -1);
			} else {
				arg.Add("skillLimitNum" + skillIndex, _battlePlayer.unitData[_unit].skillData.actionSkillList[i].actionSkillRestNum);
			}
		}
		// Ability keys are numbered from 1, so list entry 0 becomes "ability1".
		for (int i = 0; i < _battlePlayer.unitData[_unit].skillData.abilityList.Count; ++i) {
			arg.Add("ability" + (i + 1), _battlePlayer.unitData[_unit].skillData.abilityList[i].autoSkillId);
		}

		arg.Add("abilitys", _battlePlayer.unitData[_unit].unitAbilitys);
		arg.Add("secretAbilitySealed", _battlePlayer.unitData[_unit].skillData.arousalAbilitySealed);

		arg.Add("weaponId", _battlePlayer.unitData[_unit].equipWeaponData.getEquipWeaponId());
		arg.Add("weaponSoul", _battlePlayer.unitData[_unit].equipWeaponData.getEquipWeaponSoul());
		arg.Add("wpSkillRestNum", _battlePlayer.unitData[_unit].equipWeaponData.getEquipSkillRestNum());
		arg.Add("wpSkillChargeTurn", _battlePlayer.unitData[_unit].equipWeaponData.getEquipNowSkillChargeTurn());
		arg.Add("wpSkillEquip", _battlePlayer.unitData[_unit].equipWeaponData.checkEquipActionSkill());

		// The widget calls this when it closes itself, which lets the next long-press open it
		// again.
		System.Action closeCallback = delegate(){
			monsterSkillInfoFlag = false;
		};

		arg.Add("closeCallback", closeCallback);

		// The flag is set before the widget is built or updated. After the first use, the widget
		// is kept and only refreshed with new arguments.
		monsterSkillInfoFlag = true;
		if (monsterSkillInfoWindow == null){
			monsterSkillInfoWindow = UIManager.LoadCommonWidget ("WidgetSkillComponentForBattle", arg, this.transform);
		}else{
			monsterSkillInfoWindow.GetComponent<WidgetSkillComponentForBattle>().UpdateMonster(arg);
		}

	}

	/// <summary>
	/// Does nothing unless the panel is flagged open. The flag is cleared only when the widget
	/// object exists.
	/// </summary>
	void closeUintSkillInfo()
	{
		if(this.monsterSkillInfoFlag == false) return;

		if(monsterSkillInfoWindow != null) {
			monsterSkillInfoWindow.GetComponent<WidgetSkillComponentForBattle>().HideImmediately();
			monsterSkillInfoFlag = false;
			// Tells the tutorial that the info step has finished and resets its start and close
			// markers.
			if(tutorialController.tutorial2Flag == true) {
				tutorialController.unitTapInfoEndFlag = true;
				tutorialController.unitTapInfoStartFlag = false;
				tutorialController.unitTapInfoCloseFlag = false;	//一応設定しておこうかと
			}
		}
	}

	/// <summary>
	/// During the info tutorial, the panel stays open at least 2 seconds after it appeared. If
	/// `unitInfoTime` is 0.5 when the finger lifts, the close is scheduled 1.5 seconds later.
	/// `unitTapInfoCloseFlag` makes later releases return early, so the close is not scheduled
	/// twice.
	/// </summary>
	void unitReleaseTapEvent(string _param)
	{
		if(tutorialController.tutorial2Flag == true && tutorialController.unitTapInfoStartFlag) {
			if(tutorialController.unitTapInfoCloseFlag == true) {
				return;
			}

			if(tutorialController.unitInfoTime <= 2.0f) {
				float delay = 2.0f - tutorialController.unitInfoTime;
				// When `unitInfoTime` is exactly 2.0, the delay is zero, so the code falls through
				// and closes the panel at once.
				if(delay > 0.0f) {
					StartCoroutine(tutorialCloseUintSkillInfo(delay));
					tutorialController.unitTapInfoCloseFlag = true;
					return;
				}
			}
		}
		closeUintSkillInfo();
	}

	IEnumerator tutorialCloseUintSkillInfo(float _delay)
	{
		yield return new WaitForSeconds(_delay);

		closeUintSkillInfo();
	}

	/// <summary>
	/// Matches the parsed long-tap parameter of each player unit's `objectLongTapEvent` component.
	/// It returns the first matching index, or -1 if none match. Every unit must have that
	/// component and a numeric parameter.
	/// </summary>
	int getTapUnitIndex(int _param)
	{
		int index = -1;
		for(int i = 0; i < battlePlayer.unitData.Length; i++) {
			int param = int.Parse(battlePlayer.unitData[i].obj.GetComponent<objectLongTapEvent>().longTapSendParam);
			if(param == _param) {
				index = i;
				break;
			}
		}

		return index;
	}

	/// <summary>
	/// Same lookup as `getTapUnitIndex`, but over the enemy player's units.
	/// </summary>
	int getTapEnemyUnitIndex(int _param)
	{
		int index = -1;
		for(int i = 0; i < battleEnemyPlayer.unitData.Length; i++) {
			int param = int.Parse(battleEnemyPlayer.unitData[i].obj.GetComponent<objectLongTapEvent>().longTapSendParam);
			if(param == _param) {
				index = i;
				break;
			}
		}

		return index;
	}

	/// <summary>
	/// Callbacks for the shop list request. They only set the main sequence, which picks up the
	/// result on a later update.
	/// </summary>
	private void shopGetListSuccess()
	{
		mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_SHOP_INIT;
	}

	private void shopGetListError()
	{
		mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE;
	}

	/// <summary>
	/// After a paid continue, every player unit is revived to full HP. Continue counts are raised
	/// overall and for the current floor, except in the tutorial.
	/// </summary>
	private void worldDungeonContinueSuccess()
	{
		playerUnitRevive();

		if (tutorialController.tutorial2Flag == false){
			++continueCount;
			++floorContinueNum[this.stageNo];
		}

		// In normal mode, a continue turns auto and quick-auto off and allows viewing monster info
		// again, and the auto button is refreshed to match.
		if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_NORMAL) {
			m_puzzleAutoFlag = false;
			m_puzzleAutoQuickFlag = false;
			m_canViewMonsterInfoFlg = true;
			setAutoButton();
		}

		// Every enemy AI is flagged so it knows the battle resumed after a continue.
		for(int i = 0; i < enemyList.Count(); i++) {
			enemyList[i].aiContinue = true;
		}

		mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_END;
		mSubSeq = _SUB_SEQ_GAME_END._NONE;
	}

	/// <summary>
	/// On failure, the sequence goes back to the continue-init step so the continue prompt can be
	/// shown again.
	/// </summary>
	private void worldDungeonContinuetError()
	{
		mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_CONTINUE_INIT;
	}

	void playerUnitRevive()
	{
		// `refreshHpLimitLower` must run before `revive`, because `revive` is passed `unitMaxHp`
		// as the HP to restore.
		for(int i = 0; i < BattlePlayer.unitData.Length; i++) {
			// --- Add 2016/11/30 コンティニュー時のみHP制限がバフで増えてしまうので０からベース値で計算する
			BattlePlayer.unitData[i].refreshHpLimitLower();
			BattlePlayer.unitData[i].revive(BattlePlayer.unitData[i].unitMaxHp);
		}
	}

  /// <summary>
  /// Caches the progress icon's transform and its starting local X, the base position for later
  /// moves of that icon.
  /// </summary>
  void setObjectBasePosition()
  {
    progressIconTransform = progressIconObject.transform;
    progressIconBasePostionX = progressIconTransform.localPosition.x;
  }

  void gameEnd()
  {
		// Loads the next scene before switching the sequence to the end fade-out.
		sceneLoad();
		mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_GAME_END_FADE_OUT;
  }

	void sceneLoad()
	{
		GameSoundManager.Instance.setBgmNextVol(0.0f);
		// PvP mode is read before `destroyGameData` and the mode reset below, because the mode is
		// `GAME_MODE_NONE` from then on.
		bool forMulti = false;
		if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
			forMulti = true;
		}
		//--- 2014/10/22 ゲームデータ破棄をシーン移動直前に集中させました。
		destroyGameData();

		GameManager.instance.GameMode = GameManager.GAME_MODE.GAME_MODE_NONE;
		UIUtil.changeFrameRate(UIUtil.eFrameRateType.LOW, UIUtil.eFrameRateType.SUPER_LOW);
		// If the tutorial handles the scene change, only the battle camera is reset. Otherwise the
		// next screen is chosen by the first matching rule in the branches below.
		if (!tutorialController.SceneLoadForTutorial(this)) {
			var stage = masterDataManager.Instance.getWorldStageMasterData(GameManager.instance.SelectDungeonId);
			// While a trailer is available, only three targets are used: championship, arena, or
			// the current world with the trailer fade. Championship is checked only when
			// `forMulti` is set here.
			if (TrailerManager.IsTrailerAvailable)
			{
				if (forMulti)
				{
					if (m_isPlayingChampionship)
					{
						Dictionary<string, object> arg = new Dictionary<string, object>();
						arg.Add("SubScreenIndex", m_TransitionScreenType);
						arg.Add("fromResult", true);
						UIManager.ChangeScreen("ScreenChampionship", arg);
					}
					else
					{
						UIManager.ChangeScreen("ScreenArena");
					}
				}
				else
				{
					WorldMapStaticInterface.ChangeScreenToCurrentWorld(null, "FadeTrailer");
				}
				return;
			}

			// Outside the trailer path, championship is checked before PvP. A championship battle
			// therefore returns to the championship screen with the saved sub-screen index.
			if (m_isPlayingChampionship)
			{
				Dictionary<string, object> arg = new Dictionary<string, object>();
				arg.Add("SubScreenIndex", m_TransitionScreenType);
				arg.Add("fromResult", true);
				UIManager.ChangeScreen("ScreenChampionship", arg);
			}
			else if (forMulti)
			{
				UIManager.ChangeScreen("ScreenArena");
			}
			else if(Singleton<GuildManager>.Instance.IsForceOpenGuildHintInWorldMap)
			{
				UIManager.ChangeScreen("ScreenWorldMap", null, "FadeImage");
			}
			else if (checkScoreEventStage(GameManager.instance.SelectDungeonId))
			{
				UIManager.ChangeScreen("ScreenSoloTower");
			}
			// --- Add 2017/08/08 地下牢対応
			else if (stage != null &&
			         (stage.WorldAreaID == 15 ||
			          stage.WorldAreaID == 16 ||
			          stage.WorldAreaID == 17 ||
			          stage.WorldAreaID == 18 ||
			          stage.WorldAreaID == 19 ||
			          stage.WorldAreaID == 20)) {
				var argument = new Dictionary<string, object>(){{"stageData", stage}}; 
				UIManager.ChangeScreen("ScreenUnderground",argument,"FadeImage");
			}
			// --- Add 2017/08/14 転生ダンジョン対応
			else if (stage != null && stage.Type == (int)WorldStageMasterData.STAGE_TYPE.REBIRTH_STAGE)
			{
				// A rebirth stage returns to the rebirth screen for the user's monster from before
				// evolution. If either lookup fails, it logs an error and falls back to the
				// current world map.
				var mmd = masterDataManager.Instance.getRebirthMonsterMasterDataFromStageId(GameManager.instance.SelectDungeonId);
				if (mmd == null)
				{
					Debug.LogError("REBIRTH_STAGE end mmd null:" + GameManager.instance.SelectDungeonId);
					WorldMapStaticInterface.ChangeScreenToCurrentWorld(null, "FadeImage");
					return;
				}
				var monsterId = mmd.EvolutionBeforeID;
				var um = masterDataManager.Instance.userMonster.GetUserMonsterData(monsterId);
				if (um != null) {
					var argument = new Dictionary<string, object>(){{"userMonster", um}}; 
					UIManager.ChangeScreen("ScreenRebirthTop",argument);
				} else {
					Debug.LogError("REBIRTH_STAGE end um null:" + monsterId);
					WorldMapStaticInterface.ChangeScreenToCurrentWorld(null, "FadeImage");
				}
			}
			else
			{
				var worldArgument = new Dictionary<string, object>();
				bool defaultTransition = true;
				// Soul tower stages use the soul-result fade. Every other stage uses the image
				// fade. Both pass an empty argument dictionary.
				if (stage != null && stage.Type == (int)WorldStageMasterData.STAGE_TYPE.SOUL_TOWER_STAGE)
				{
					defaultTransition = false;
					WorldMapStaticInterface.ChangeScreenToCurrentWorld(worldArgument, "FadeSoulResult");
				}
				if (defaultTransition)
				{
					WorldMapStaticInterface.ChangeScreenToCurrentWorld(worldArgument, "FadeImage");
				}
			}
		} else {
			// --- Add 2017/03/17 モード設定(クエストモード、エクストラ全て中断した時ゲーム設定に戻るためBattleCameraのdepth設定しているので復帰 )
			if (UIManager.BattleCamera != null) {
				// Restores the solid clear and places the battle camera one depth unit below the
				// UI camera.
				UIManager.BattleCamera.clearFlags = CameraClearFlags.SolidColor;
				UIManager.BattleCamera.depth = UIManager.Camera.depth - 1.0f;
			}
		}
	}

	private void gachaSuccess()
	{
		// A tutorial-theme gacha with a valid default index opens the gacha screen. Otherwise a
		// message appears, and closing it goes to the world map. `TutorialManager.isGachaMissing`
		// records that the gacha was missing.
		if (masterDataManager.Instance.gachaData.GetDefaultIndexByThemeId(GachaData.GACHA_THEMA_ID_TUTORIAL) >= 0)
		{
			UIManager.ChangeScreen("ScreenGachaTop");
		} else {
			Dictionary<string, object> args = new Dictionary<string, object>();
			args.Add("Title",UIManager.LocalizeTitleKey("TUTORIAL_GACHA_MISSING"));
			args.Add("Message",UIManager.LocalizeKey("TUTORIAL_GACHA_MISSING"));
			UIManager.ShowModal("ModalMessage",args,(param)=>{
				UIManager.ChangeScreen("ScreenWorldMap");
			});
			TutorialManager.isGachaMissing = true;
			Debug.LogWarning("FirstGacha is not found.");
		}
	}

	private void gachaError()
	{
		// Each failure sends the same gacha-list request again with the same handlers. No retry
		// limit is shown here.
		APIAgent.Instance.Access(APIAccessId.ID.GACHA_GET_LIST, this, "gachaSuccess", "gachaError");
	}

	private void destroyGameData()
	{
		// --- Add 2018/02/23 ゲームデータ破棄が二度行われることを防止
		m_destroyStep = 0;
		isDestroyedGameData = true;


		if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
			MultiplayerSystem.Instance.ResetAllData();
		}
		++m_destroyStep;
		// Each pooled effect is destroyed and its reference set to null, so later null checks can
		// see the slot is empty.
		for(int i = 0; i < deleteEffectData.Length; i++) {
			if(deleteEffectData[i].effectObj != null) {
				Destroy(deleteEffectData[i].effectObj);
				deleteEffectData[i].effectObj = null;
			}
		}
		for(int i = 0; i < damageEffectData.Length; i++) {
			if(damageEffectData[i].effectObj != null) {
				Destroy(damageEffectData[i].effectObj);
				damageEffectData[i].effectObj = null;
			}
		}
		for(int i = 0; i < criticalEffectData.Length; i++) {
			if(criticalEffectData[i].effectObj != null) {
				Destroy(criticalEffectData[i].effectObj);
				criticalEffectData[i].effectObj = null;
			}
		}
		for(int i = 0; i < energyBallSmallEffectData.Length; i++) {
			if(energyBallSmallEffectData[i].effectObj != null) {
				Destroy(energyBallSmallEffectData[i].effectObj);
				energyBallSmallEffectData[i].effectObj = null;
			}
		}
		for(int i = 0; i < energyBallMediumEffectData.Length; i++) {
			if(energyBallMediumEffectData[i].effectObj != null) {
				Destroy(energyBallMediumEffectData[i].effectObj);
				energyBallMediumEffectData[i].effectObj = null;
			}
		}
		++m_destroyStep;
		for(int i = 0; i < energyBallLargeEffectData.Length; i++) {
			if(energyBallLargeEffectData[i].effectObj != null) {
				Destroy(energyBallLargeEffectData[i].effectObj);
				energyBallLargeEffectData[i].effectObj = null;
			}
		}
		for(int i = 0; i < skillTargetEffectData.Length; i++) {
			if(skillTargetEffectData[i].effectObj != null) {
				Destroy(skillTargetEffectData[i].effectObj);
				skillTargetEffectData[i].effectObj = null;
			}
		}
		for(int i = 0; i < enemyStartEffectData.Length; i++) {
			if(enemyStartEffectData[i].effectObj != null) {
				Destroy(enemyStartEffectData[i].effectObj);
				enemyStartEffectData[i].effectObj = null;
			}
		}
		for(int i = 0; i < enemyTrailEffectData.Length; i++) {
			if(enemyTrailEffectData[i].effectObj != null) {
				Destroy(enemyTrailEffectData[i].effectObj);
				enemyTrailEffectData[i].effectObj = null;
			}
		}
		++m_destroyStep;
		for(int i = 0; i < enemyCoreMarkerEffectData.Length; i++) {
			if(enemyCoreMarkerEffectData[i].effectObj != null) {
				Destroy(enemyCoreMarkerEffectData[i].effectObj);
				enemyCoreMarkerEffectData[i].effectObj = null;
			}
		}
		for(int i = 0; i < pieceChangeColorEffectData.Length; i++) {
			if(pieceChangeColorEffectData[i].effectObj != null) {
				Destroy(pieceChangeColorEffectData[i].effectObj);
				pieceChangeColorEffectData[i].effectObj = null;
			}
		}
		for(int i = 0; i < cureEffectData.Length; i++) {
			if(cureEffectData[i].effectObj != null) {
				Destroy(cureEffectData[i].effectObj);
				cureEffectData[i].effectObj = null;
			}
		}
		for(int i = 0; i < cureLargeEffectData.Length; i++) {
			if(cureLargeEffectData[i].effectObj != null) {
				Destroy(cureLargeEffectData[i].effectObj);
				cureLargeEffectData[i].effectObj = null;
			}
		}
		for(int i = 0; i < comboChargeEffectData.Length; i++) {
			if(comboChargeEffectData[i].effectObj != null) {
				Destroy(comboChargeEffectData[i].effectObj);
				comboChargeEffectData[i].effectObj = null;
			}
		}
		for(int i = 0; i < comboObjectData.Length; i++) {
			if(comboObjectData[i].effectObj != null) {
				Destroy(comboObjectData[i].effectObj);
				comboObjectData[i].effectObj = null;
			}
		}

		destroyWeapon();
		++m_destroyStep;
		if(mapController != null && mapController.battleBgEffectMetalBorgIslandObject != null) {
			Destroy(mapController.battleBgEffectMetalBorgIslandObject);
			mapController.battleBgEffectMetalBorgIslandObject = null;
		}
		++m_destroyStep;

		destroyPlayerUnitData(ref battlePlayer);
		++m_destroyStep;
		if(GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_PVP) {
			destroyPlayerUnitData(ref battleEnemyPlayer);
		}
		++m_destroyStep;
		// Walks every board cell. Heal-board cleanup runs even for empty cells. A `pzl` index of
		// -1 marks a cell with no piece, so the piece objects are skipped for that cell.
		for(int i = 0; i < FIELD_WIDTH; i++) {
			for(int j = 0; j < FIELD_HEIGHT; j++) {
				int index = pzlMas[i][j].pzl;
				deleteHealBoard(i, j);
				if(index == -1) continue;
				// Each object is turned off before `Destroy`, because Unity removes the object
				// only at the end of the frame and it would still show until then.
				if(pzl[index].pieceMagicSquareObj != null) {
					pzl[index].pieceMagicSquareObj.SetActive(false);

					Destroy(pzl[index].pieceMagicSquareObj);
					pzl[index].pieceMagicSquareObj = null;
				}
				if(pzl[index].skillMatchEffectObj != null) {
					pzl[index].skillMatchEffectObj.SetActive(false);

					Destroy(pzl[index].skillMatchEffectObj);
					pzl[index].skillMatchEffectObj = null;
				}
				if(pzl[index].conditionEffectObj != null) {
					pzl[index].conditionEffectObj.SetActive(false);

					Destroy(pzl[index].conditionEffectObj);
					pzl[index].conditionEffectObj = null;
				}
				if(pzl[index].puzzleObj != null) {
					pzl[index].puzzleObj.SetActive(false);

					Destroy(pzl[index].puzzleObj);
					pzl[index].puzzleObj = null;
				}
			}
		}
		++m_destroyStep;
		if(eggPanel) {
			eggPanel.SetActive(false);

			Destroy(eggPanel);
			eggPanel = null;
		}
		// The map controller reference is cleared here along with the map object. The metal-borg
		// background effect it owned was already removed in an earlier step.
		if(mapController != null) {
			mapController = null;
			mapObject.SetActive(false);

			Destroy(mapObject);
			mapObject = null;
		}
		if(mapSprite1 != null) {
			Destroy(mapSprite1);
			mapSprite1.material.mainTexture = null;
		}
		++m_destroyStep;
		if(uiObjectPanel) {
			Destroy(uiObjectPanel);
			uiObjectPanel = null;
		}
		if(enemyPanel) {
			Destroy(enemyPanel);
			enemyPanel = null;
		}

    if(skillEffectBgObject){
      Destroy(skillEffectBgObject);
      skillEffectBgObject = null;
    }

    if(tutorialSkillDescriptionObject){
      Destroy(tutorialSkillDescriptionObject);
      tutorialSkillDescriptionObject = null;
    }
		++m_destroyStep;
    tutorialSkillIconEffect = null;
    tutorialSkillIconEffectSprite = null;

		if(puzzleDeleteEffectRoot != null) {
			Destroy(puzzleDeleteEffectRoot);
			puzzleDeleteEffectRoot = null;
		}
		if(unitSkillEffectParent != null) {
			Destroy(unitSkillEffectParent);
			unitSkillEffectParent = null;
		}

		if(bossEffectObject != null) {
			Destroy(bossEffectObject);
			bossEffectObject = null;
		}

		++m_destroyStep;
		// Runs after every reference above is cleared, so the textures and meshes those objects
		// held can be unloaded. Battle, recovery and nature sound effects are then unloaded too.
		Resources.UnloadUnusedAssets();
		if(GameSoundManager.Instance != null) {
			GameSoundManager.Instance.unloadAllSEofType(GameSoundManager._SOUND_SE_TYPE._SE_BATTLE, GameSoundManager._SOUND_SE_TYPE._SE_RECOVER, GameSoundManager._SOUND_SE_TYPE._SE_NATURE);
		}
		++m_destroyStep;

		// Returns the screen sleep timeout to the device setting.
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
}

/*
 * Restores an interrupted battle from the snapshot held by autoSaveController, and does so only
 * when its interruptionLoad flag is set. setLoadSaveData first copies stage counters, score
 * tallies and event data into battleMain fields. It then rebuilds the board cell by cell and
 * restores player units in two passes, with party-wide ability setup between and after them. Next
 * it rebuilds the floor enemy list from master data and respawns each saved enemy with its buffs
 * and debuffs. It finishes by choosing boss or normal music from the floor type, refreshing labels
 * and weather, marking other multiplayer members disconnected, and handing the saved seed back to
 * autoSaveController.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class battleMain : MonoBehaviour
{
	/// <summary>
	/// Reads stageData, eventData, puzzleData, unitData and enemyData from autoSaveController and
	/// writes them onto this battle's fields, board pieces, player units and enemies. Board cells,
	/// pieces and units are indexed directly by the saved arrays' positions, so pzlMas, pzl and
	/// BattlePlayer.unitData must already hold at least as many slots as the saved arrays. Enemies
	/// are created through setEnemy instead.
	/// </summary>
	private void setLoadSaveData()
	{
		// Without a pending interruption load the method returns at once, so a normal battle start
		// keeps its freshly initialised values.
		if (!autoSaveController.interruptionLoad) {
			return;
		}

		// stageNo is restored first because later steps index master data with it:
		// battleFloorLists[stageNo] for floor type and progress, and battleEnemyLists filtered by
		// Floor == stageNo + 1.
		stageNo = autoSaveController.stageData.stageNo;
		dropUserExp = autoSaveController.stageData.dropUserExp;
		dropMana = autoSaveController.stageData.dropMana;
		dropMonsterExp = autoSaveController.stageData.dropMonsterExp;

		// Turn and continue counters are plain copies. Nothing here recomputes them from other
		// restored data, so they must agree with the saved board and enemies as saved.
		continueCount = autoSaveController.stageData.continueCount;
		turnCount = autoSaveController.stageData.turnCount;
		skillTurnCount = autoSaveController.stageData.skillTurnCount;

		deadCount = autoSaveController.stageData.deadCount;
		maxDamage = autoSaveController.stageData.maxDamage;
		battleTotalDamage = autoSaveController.stageData.battleTotalDamage;
		maxCombo = autoSaveController.stageData.maxCombo;
		autoCount = autoSaveController.stageData.autoCount;
		totalCombo = autoSaveController.stageData.totalCombo;

		// setBossLastBgmFlag is read again near the end, where it decides whether a boss floor
		// resumes the last-phase boss music or the regular boss music.
		unitSkillAllFlag = autoSaveController.stageData.unitSkillAllFlag;
		pieceAllDeleteFlag = autoSaveController.stageData.pieceAllDeleteFlag;
		setBossLastBgmFlag = autoSaveController.stageData.setBossLastBgmFlag;

		// Piece-count tallies used for scoring and missions are copied as single values; none of
		// them is validated or clamped here.
		unitSkillMaxPieceCount = autoSaveController.stageData.unitSkillMaxPieceCount;
		coreBreakMaxPieceCount = autoSaveController.stageData.coreBreakMaxPieceCount;
		refreshMaxPieceCount = autoSaveController.stageData.refreshMaxPieceCount;
		poisonDeletePieceCount = autoSaveController.stageData.poisonDeletePieceCount;
		paralysisNumDeletePieceCount = autoSaveController.stageData.paralysisNumDeletePieceCount;
		brainwashingNumDeletePieceCount = autoSaveController.stageData.brainwashingNumDeletePieceCount;
		finalWaveTurnCount = autoSaveController.stageData.finalWaveTurnCount;
		recoverSkillCount = autoSaveController.stageData.recoverSkillCount;
		allCoreBreakPieceCount = autoSaveController.stageData.allCoreBreakPieceCount;
		allRefreshPieceCount = autoSaveController.stageData.allRefreshPieceCount;

		// The saved array is copied element by element into the existing floorContinueNum array,
		// which keeps its own size. A null saved array leaves the current values, and the saved
		// array may not be longer than the target array.
		if(autoSaveController.stageData.floorContinueNum != null) {
			for (int i=0; i<autoSaveController.stageData.floorContinueNum.Length; i++)
				floorContinueNum[i]	= autoSaveController.stageData.floorContinueNum[i];
		}

		// The list is cleared before the null check, so a save with no escape entries leaves it
		// empty rather than holding values from an earlier run.
		enemyEscapeList.Clear();
		if(autoSaveController.stageData.enemyEscapeList != null) {
			for (int i=0; i<autoSaveController.stageData.enemyEscapeList.Length; i++)
					enemyEscapeList.Add(autoSaveController.stageData.enemyEscapeList[i]);
		}

		// The four saved arrays are parallel, one dead enemy per index, and all four must be
		// present. The loop length comes from deadEnemyDataIndex, so the other three need at least
		// that many entries. For example, three indices yield three DEAD_ENEMY records built from
		// entries 0, 1 and 2 of each array.
		deadEnemyList.Clear();
		if(autoSaveController.stageData.deadEnemyDataIndex != null
		   			&& autoSaveController.stageData.deadEnemyPositionId != null
					&& autoSaveController.stageData.deadEnemyLocalX != null
					&& autoSaveController.stageData.deadEnemyLocalY != null) {
			for (int i=0; i<autoSaveController.stageData.deadEnemyDataIndex.Length; i++) {
				DEAD_ENEMY de = new DEAD_ENEMY();
				de.dataIndex = autoSaveController.stageData.deadEnemyDataIndex[i];
				de.positionId = autoSaveController.stageData.deadEnemyPositionId[i];
				de.localX = autoSaveController.stageData.deadEnemyLocalX[i];
				de.localY = autoSaveController.stageData.deadEnemyLocalY[i];
				deadEnemyList.Add(de);
			}
		}

		// The seven score-event arrays are parallel in the same way, with the length taken from
		// scoreEventDataOverKillPoint. Unlike deadEnemyList, scoreEventDataList is not cleared
		// here, so the rebuilt records are appended to whatever it already holds.
		scoreEventUnitTotalHp = autoSaveController.stageData.scoreEventUnitTotalHp;
		if(autoSaveController.stageData.scoreEventDataOverKillPoint != null
				&& autoSaveController.stageData.scoreEventDataOverKillEnemyHp != null
				&& autoSaveController.stageData.scoreEventDataTurnNum != null
					&& autoSaveController.stageData.scoreEventDataDamagePoint != null
					&& autoSaveController.stageData.scoreEventDataComboNum != null
					&& autoSaveController.stageData.scoreEventDataPieceMoveCount != null
					&& autoSaveController.stageData.scoreEventDataPieceOperationTime != null) {
			for (int i=0; i<autoSaveController.stageData.scoreEventDataOverKillPoint.Length; i++) {
				SCORE_EVENT_DATA sed = new SCORE_EVENT_DATA();
				sed.overKillPoint = autoSaveController.stageData.scoreEventDataOverKillPoint[i];
				sed.overKillEnemyHp = autoSaveController.stageData.scoreEventDataOverKillEnemyHp[i];
				sed.turnNum = autoSaveController.stageData.scoreEventDataTurnNum[i];
				sed.damagePoint = autoSaveController.stageData.scoreEventDataDamagePoint[i];
				sed.comboNum = autoSaveController.stageData.scoreEventDataComboNum[i];
				sed.pieceMoveCount = autoSaveController.stageData.scoreEventDataPieceMoveCount[i];
				sed.pieceOperationTime = autoSaveController.stageData.scoreEventDataPieceOperationTime[i];
				scoreEventDataList.Add(sed);
			}
		}
		// This call runs after the score event records are in place, so whatever it checks sees
		// the restored list.
		checkScoreInfoSet();

		// The score arrays are copied into the existing member arrays. Each copy is skipped when
		// its saved array is null, and each saved array may not be longer than its target.
		m_ScoreUnitTotalDamage = autoSaveController.stageData.scoreUnitTotalDamage;
		if(autoSaveController.stageData.scoreBreakCoreCount != null) {
			for (int i=0; i<autoSaveController.stageData.scoreBreakCoreCount.Length; i++)
				m_ScoreBreakCoreCount[i] = autoSaveController.stageData.scoreBreakCoreCount[i];
		}
		if(autoSaveController.stageData.scorePieceStatusGuard != null) {
			for (int i=0; i<autoSaveController.stageData.scorePieceStatusGuard.Length; i++)
				m_ScorePieceStatusGuard[i] = autoSaveController.stageData.scorePieceStatusGuard[i];
		}
		if(autoSaveController.stageData.scorePieceStatusRefresh != null) {
			for (int i=0; i<autoSaveController.stageData.scorePieceStatusRefresh.Length; i++)
				m_ScorePieceStatusRefresh[i] = autoSaveController.stageData.scorePieceStatusRefresh[i];
		}

		// The core level caps are restored before the board loop because setCoreLevelIcon reads
		// coreLvParamMaxAtk and coreLvParamMaxHp when core pieces are rebuilt.
		coreLvParamMaxHp = autoSaveController.stageData.coreLvParamMaxHp;
		coreLvParamMaxAtk = autoSaveController.stageData.coreLvParamMaxAtk;

		// The saved weather is stored as an integer and cast back to the WEATHER enum.
		// updateWeatherParam and setWeatherIcon apply it near the end of the method.
		m_stageWeather = (masterDataManager.WEATHER)autoSaveController.stageData.stageWeather;
		m_gimmickTurnLimitCount = autoSaveController.stageData.gimmickTurnLimitCount;

		m_stageSaveStartBossHp = autoSaveController.stageData.stageSaveStartBossHp;

		// Unlike the other saved arrays, playerWeaponCallLot has no null check, so the save must
		// always contain it. It is copied into the static BattlePlayer.m_weaponCallLot array.
		for (int i=0; i<autoSaveController.stageData.playerWeaponCallLot.Length; i++)
			BattlePlayer.m_weaponCallLot[i] = autoSaveController.stageData.playerWeaponCallLot[i];

		m_playExtraEpisodeMonsterCategoryId = autoSaveController.stageData.playExtraEpisodeMonsterCategoryId;

		// The event skill list is replaced only when the save carries one. When the save has none,
		// the current list is kept as it is rather than emptied.
		if (autoSaveController.eventData.eventSkillPatternSkillIdList != null) {
			eventSkillPatternSkillIdList.Clear();
			for (int i=0; i<autoSaveController.eventData.eventSkillPatternSkillIdList.Length; i++)
					eventSkillPatternSkillIdList.Add(autoSaveController.eventData.eventSkillPatternSkillIdList[i]);
		}

		skillEventBonusPoint = autoSaveController.eventData.skillEventBonusPoint;

		// Floor types 3 and 4 both count as boss floors. Type 4 is also the one that turns on the
		// awakened boss effect further down, and bossFloor can still become true later if a listed
		// enemy is marked Boss.
		if(masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorType == 3
		   || masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorType == 4) {
			bossFloor = true;
		} else {
			bossFloor = false;
		}

		// This holds the index into pzl of the piece sitting in the current board cell.
		int pzlPuzzleIndex;

		//パズル情報の書き込み.
		for (int i=0; i<autoSaveController.puzzleData.Length; i++) {
			// puzzleData has the same two-dimensional shape as pzlMas, so cell [i][j] of the save
			// restores cell [i][j] of the board.
			for (int j=0; j<autoSaveController.puzzleData[i].Length; j++) {
				pzlPuzzleIndex = autoSaveController.puzzleData[i][j].puzzleIndex;
				// A piece index of -1 marks an empty cell. Such a cell is skipped completely, so
				// its gimmick, heal board and piece data are left as they were.
				if (pzlPuzzleIndex == -1) {
					continue;
				}

				// The cell first records which piece it holds, then its gimmick type. The floor
				// sprite name is derived from that gimmick type, so the two always agree.
				pzlMas[i][j].pzl = pzlPuzzleIndex;
				pzlMas[i][j].gimmickType = autoSaveController.puzzleData[i][j].gimmickType;
				pzlMas[i][j].bgObjSprite.spriteName = getFloorGimmickSpriteName(pzlMas[i][j].gimmickType);

				//回復床.
				if (autoSaveController.puzzleData[i][j].heal && autoSaveController.puzzleData[i][j].healTurn != null) {
					// The heal board object is loaded before any heal entries are placed. healTurn
					// and healPoint are read with the same index k, so healPoint must be at least
					// as long as healTurn; every entry is attributed to healUserId.
					loadHealBoardObject();
					for (int k=0; k<autoSaveController.puzzleData[i][j].healTurn.Length; k++)
						setHealBoard(i, j, autoSaveController.puzzleData[i][j].healTurn[k], autoSaveController.puzzleData[i][j].healPoint[k],autoSaveController.puzzleData[i][j].healUserId, BattlePlayer.playerFlag);
				}

				// All piece fields are written before the visual updates below, because those
				// updates read type, conditionType and the core values back from the piece. The
				// saved integers are cast back to their enums.
				pzl[pzlPuzzleIndex].type = (gb2Puzzle._PZL_TYPE)autoSaveController.puzzleData[i][j].type;
				pzl[pzlPuzzleIndex].conditionType = (gb2Puzzle._PIECE_CONDITION)autoSaveController.puzzleData[i][j].conditionType;
				pzl[pzlPuzzleIndex].conditionPoint = autoSaveController.puzzleData[i][j].conditionPoint;
				pzl[pzlPuzzleIndex].conditionTurn = autoSaveController.puzzleData[i][j].conditionTurn;
				pzl[pzlPuzzleIndex].coreEnemyId = autoSaveController.puzzleData[i][j].coreEnemyId;
				pzl[pzlPuzzleIndex].coreLife = autoSaveController.puzzleData[i][j].coreLife;
				pzl[pzlPuzzleIndex].coreLifeMax = autoSaveController.puzzleData[i][j].coreLifeMax;
				pzl[pzlPuzzleIndex].corePoint = autoSaveController.puzzleData[i][j].corePoint;
				pzl[pzlPuzzleIndex].coreAttribute = autoSaveController.puzzleData[i][j].coreAttribute;
				pzl[pzlPuzzleIndex].coreSealedAttributeType = (gb2Puzzle._PZL_TYPE)autoSaveController.puzzleData[i][j].coreSealedAttributeType;
				pzl[pzlPuzzleIndex].coreChangeAttributeBaseType = autoSaveController.puzzleData[i][j].coreChangeAttributeBaseType;
				pzl[pzlPuzzleIndex].coreChangeAttributeType = autoSaveController.puzzleData[i][j].coreChangeAttributeType;
				pzl[pzlPuzzleIndex].coreFirstFlag = autoSaveController.puzzleData[i][j].coreFirstFlag;
				pzl[pzlPuzzleIndex].corePlayerFlag = autoSaveController.puzzleData[i][j].corePlayerFlag;

				pzl[pzlPuzzleIndex].m_freezeUserId = autoSaveController.puzzleData[i][j].freezeUserId;

				pzl[pzlPuzzleIndex].m_freezeAttribute = autoSaveController.puzzleData[i][j].freezeAttribute;

				pzl[pzlPuzzleIndex].stateDarkness = autoSaveController.puzzleData[i][j].stateDarkness;

				// This passes the cell's x, y and scale, so the piece is placed using the geometry
				// of the cell it was saved in.
				pzl[pzlPuzzleIndex].updatePuzzleAutoSaveData(pzlMas[i][j].x, pzlMas[i][j].y, pzlMas[i][j].scale);

				//チーム敵コアHP.
				if(pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_ROCK
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_ATTACK
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_BARRIER
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_HEAL
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_COLOR_SEALED) {
					// Each core type listed above gets its HP gauge shown. The bar width is
					// coreLife / coreLifeMax; for example, 30 of 120 gives an x scale of 0.25.
					// When coreLifeMax is 0 the gauge is shown but its bar scale is left
					// unchanged, which avoids a division by zero.
					pzl[pzlPuzzleIndex].hpGaugeObj.SetActive(true);
					if (pzl[pzlPuzzleIndex].coreLifeMax > 0) {
						float pzlScaleX = ((float)pzl[pzlPuzzleIndex].coreLife / (float)pzl[pzlPuzzleIndex].coreLifeMax);
						pzl[pzlPuzzleIndex].hpGaugeBarObj.transform.localScale = new Vector3(pzlScaleX, 1f, 1f);
					}
				}

				//状態異常.
				if (pzl[pzlPuzzleIndex].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_POISON
						|| pzl[pzlPuzzleIndex].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_PARALYSIS
						|| pzl[pzlPuzzleIndex].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_BRAINWASHING) {
					// Poison, paralysis and brainwashing are reapplied through setPieceCondition
					// with the restored point and turn values, so the piece gets its condition
					// visuals as well as its data.
					setPieceCondition(pzlPuzzleIndex, pzl[pzlPuzzleIndex].conditionType, pzl[pzlPuzzleIndex].conditionPoint, pzl[pzlPuzzleIndex].conditionTurn);
				}
				// Freeze needs its effect object loaded before setPieceFreezeCondition runs. The
				// condition is rebuilt from the freeze attribute and user id saved with the piece,
				// and false is passed as the last argument.
				if (pzl[pzlPuzzleIndex].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_FREEZE) {
					loadWeaponFreezeObject();
					setPieceFreezeCondition(pzlPuzzleIndex, pzl[pzlPuzzleIndex].m_freezeAttribute,pzl[pzlPuzzleIndex].m_freezeUserId, false);
				}
				// Whirlwind reuses the freeze attribute and freeze user id fields of the piece,
				// together with conditionPoint. Its effect object is loaded first, just as for
				// freeze.
				if (pzl[pzlPuzzleIndex].conditionType == gb2Puzzle._PIECE_CONDITION._PIECE_CONDITION_WHIRLWIND) {
					loadWeaponWhirlWindObject();
					setPieceWhirlWindCondition(pzlPuzzleIndex, pzl[pzlPuzzleIndex].conditionPoint, pzl[pzlPuzzleIndex].m_freezeAttribute, pzl[pzlPuzzleIndex].m_freezeUserId, BattlePlayer.playerFlag);
				}

				// Darkness is a separate flag from conditionType, so it is reapplied whatever
				// condition the piece has.
				if (pzl[pzlPuzzleIndex].stateDarkness) {
					pzl[pzlPuzzleIndex].setDarkness();
				}

				// Both sealed core types show which colour is sealed. The sprite is chosen from
				// coreSealedAttributeType, converted to an integer.
				if (pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_COLOR_SEALED) {
					pzl[pzlPuzzleIndex].sealedColorSprite.spriteName = GameBattle2Constant.instance.getCoreSealedColorSpriteName((int)pzl[pzlPuzzleIndex].coreSealedAttributeType);
					pzl[pzlPuzzleIndex].sealedColorObj.SetActive(true);
				}
				if (pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE) {
					// For a colour-change core, the base and target colours each come from a
					// stored attribute value. That value is cast to MONSTER_ATTRIBUTE, mapped
					// through getMonsterAttributeEggType, and coloured at alpha 255.
					pzl[pzlPuzzleIndex].changeColorBaseSprite.color = GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType((monsterMasterData.MONSTER_ATTRIBUTE)pzl[pzlPuzzleIndex].coreChangeAttributeBaseType), 255f);
					pzl[pzlPuzzleIndex].changeColorBaseObj.SetActive(true);
					pzl[pzlPuzzleIndex].changeColorSprite.color = GameBattle2Constant.instance.getAttributeColor(getMonsterAttributeEggType((monsterMasterData.MONSTER_ATTRIBUTE)pzl[pzlPuzzleIndex].coreChangeAttributeType), 255f);
					pzl[pzlPuzzleIndex].changeColorObj.SetActive(true);
				}

				//コア初期化.
				if (pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_DROP_MAX) {
					// The level icon depends on the core type. DROP_MAX and enemy barrier cores
					// show the attack level cap, the enemy heal core shows the HP level cap, and
					// the other core types have the icon cleared. Non-core pieces get neither.
					pzl[pzlPuzzleIndex].setCoreLevelIcon(coreLvParamMaxAtk);
				} else if (pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER) {
					pzl[pzlPuzzleIndex].setCoreLevelIcon(coreLvParamMaxAtk);
				} else if (pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL) {
					pzl[pzlPuzzleIndex].setCoreLevelIcon(coreLvParamMaxHp);
				} else if (pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_ENEMY_CORE_ROCK
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_ATTACK
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_BARRIER
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_HEAL
						|| pzl[pzlPuzzleIndex].type == gb2Puzzle._PZL_TYPE._PZL_TYPE_PLAYER_CORE_COLOR_SEALED) {
					// This is the cleared-icon branch for the remaining enemy and player core
					// types.
					pzl[pzlPuzzleIndex].setCoreLevelIconClear();
				}
			}
		}

		//プレイヤー情報の書き込み.
		for (int i=0; i<autoSaveController.unitData.Length; i++) {
			//ステート.
			BattlePlayer.unitData[i].state = (gb2PlayerUnit._UNIT_STATE)autoSaveController.unitData[i].state;
			//HP.
			BattlePlayer.unitData[i].unitHp = autoSaveController.unitData[i].unitHp;
			//ダメージ.
			BattlePlayer.unitData[i].unitTotalDamage = autoSaveController.unitData[i].unitTotalDamage;
			//スキル使用回数.
			BattlePlayer.unitData[i].actionSkillUseNum = autoSaveController.unitData[i].actionSkillUseNum;
			// Each unit's saved state is copied field by field into BattlePlayer.unitData[i].
			// Units are matched by position, so the party order must be the same as when the game
			// was saved.
			BattlePlayer.unitData[i].actionSkillEventNum = autoSaveController.unitData[i].actionSkillEventNum;
			//残りHPが下限値の場合.
			BattlePlayer.unitData[i].limitLowerHp = autoSaveController.unitData[i].limitLowerHp;
			// changeMonsterId and changeTribe are only stored at this point. The monster change
			// itself is applied later by changeMonster in the second unit pass, after party
			// abilities have been started.
			BattlePlayer.unitData[i].deadTurnCount = autoSaveController.unitData[i].deadTurnCount;
			BattlePlayer.unitData[i].changeMonsterId = autoSaveController.unitData[i].changeMonsterId;
			BattlePlayer.unitData[i].changeTribe = (monsterMasterData.MONSTER_TRIBE)autoSaveController.unitData[i].changeTribe;
			BattlePlayer.unitData[i].bindTurn = autoSaveController.unitData[i].bindTurn;

			// The arousal fields are restored before the arousal check below, which reads
			// arousalAbilityLearn.
			BattlePlayer.unitData[i].skillData.arousalAbilityLearn = autoSaveController.unitData[i].arousalAbilityLearn;
			BattlePlayer.unitData[i].skillData.arousalAbilityStepLog = autoSaveController.unitData[i].arousalAbilityStepLog;
			BattlePlayer.unitData[i].skillData.arousalAbilityEventSkillId = autoSaveController.unitData[i].arousalAbilityEventSkillId;
			BattlePlayer.unitData[i].skillData.arousalAbilityEventTurn = autoSaveController.unitData[i].arousalAbilityEventTurn;
			BattlePlayer.unitData[i].skillData.arousalAbilityEventSuccess = autoSaveController.unitData[i].arousalAbilityEventSuccess;

			BattlePlayer.unitData[i].skillData.abilityUseRevive = autoSaveController.unitData[i].abilityUseRevive;

			BattlePlayer.unitData[i].skillData.actionParamUpAtk = autoSaveController.unitData[i].actionParamUpAtk;
			BattlePlayer.unitData[i].skillData.actionParamUpBaseAtk = autoSaveController.unitData[i].actionParamUpBaseAtk;
			BattlePlayer.unitData[i].skillData.actionParamUpAtkSkillSealed = autoSaveController.unitData[i].actionParamUpAtkSkillSealed;
			BattlePlayer.unitData[i].skillData.actionParamUpChangeMonster = autoSaveController.unitData[i].actionParamUpChangeMonster;
			BattlePlayer.unitData[i].skillData.actionParamDownAtk = autoSaveController.unitData[i].actionParamDownAtk;
			BattlePlayer.unitData[i].skillData.actionParamAtkWeakening = autoSaveController.unitData[i].actionParamAtkWeakening;
			BattlePlayer.unitData[i].skillData.actionParamUpDef = autoSaveController.unitData[i].actionParamUpDef;
			BattlePlayer.unitData[i].skillData.actionParamUpBaseDef = autoSaveController.unitData[i].actionParamUpBaseDef;
			BattlePlayer.unitData[i].skillData.actionParamUpDefAttackAll = autoSaveController.unitData[i].actionParamUpDefAttackAll;
			BattlePlayer.unitData[i].skillData.actionParamUpDamageReverse = autoSaveController.unitData[i].actionParamUpDamageReverse;
			BattlePlayer.unitData[i].skillData.actionParamParry = autoSaveController.unitData[i].actionParamParry;
			BattlePlayer.unitData[i].skillData.actionParamContinueAttackNumUp = autoSaveController.unitData[i].actionParamContinueAttackNumUp;
			BattlePlayer.unitData[i].skillData.actionSkillContinueId = autoSaveController.unitData[i].actionSkillContinueId;
			BattlePlayer.unitData[i].skillData.actionSkillContinueNum = autoSaveController.unitData[i].actionSkillContinueNum;
			BattlePlayer.unitData[i].skillData.actionSkillPatienceNum = autoSaveController.unitData[i].actionSkillPatienceNum;
			BattlePlayer.unitData[i].skillData.actionSKillChargePoint = autoSaveController.unitData[i].actionSKillChargePoint;
			BattlePlayer.unitData[i].skillData.actionSkillSealedTurn = autoSaveController.unitData[i].actionSkillSealedTurn;
			BattlePlayer.unitData[i].skillData.actionSKillSinEngraved = autoSaveController.unitData[i].actionSKillSinEngraved;

			// The nested skill structures are filled one field at a time from flattened saved
			// values.
			BattlePlayer.unitData[i].skillData.actionSKillFixingBarrier.fixingPoint = autoSaveController.unitData[i].actionSKillFixingBarrierFixingPoint;
			BattlePlayer.unitData[i].skillData.actionSKillFixingBarrier.defPoint = autoSaveController.unitData[i].actionSKillFixingBarrierDefPoint;
			BattlePlayer.unitData[i].skillData.actionSKillChangeTribeTurn.tribe = autoSaveController.unitData[i].actionSKillChangeTribeTurnTribe;
			BattlePlayer.unitData[i].skillData.actionSKillChangeTribeTurn.num = autoSaveController.unitData[i].actionSKillChangeTribeTurnNum;
			BattlePlayer.unitData[i].skillData.actionSKillChangeTribeCount.tribe = autoSaveController.unitData[i].actionSKillChangeTribeCountTribe;
			BattlePlayer.unitData[i].skillData.actionSKillChangeTribeCount.num = autoSaveController.unitData[i].actionSKillChangeTribeCountNum;

			BattlePlayer.unitData[i].scoreMaxDamageValue = autoSaveController.unitData[i].scoreMaxDamageValue;
			BattlePlayer.unitData[i].scoreMaxDamageSkillId = autoSaveController.unitData[i].scoreMaxDamageSkillId;

			BattlePlayer.unitData[i].skillData.actionSkillCoreDamageNum = autoSaveController.unitData[i].actionSkillCoreDamageNum;
			BattlePlayer.unitData[i].skillData.actionSkillPieceGuardNum = autoSaveController.unitData[i].actionSkillPieceGuardNum;
			BattlePlayer.unitData[i].skillData.actionSkillPieceRefreshNum = autoSaveController.unitData[i].actionSkillPieceRefreshNum;
			BattlePlayer.unitData[i].skillData.actionSkillMetamorphoseMonsterId = autoSaveController.unitData[i].actionSkillMetamorphoseMonsterId;

			BattlePlayer.unitData[i].skillData.actionSkillParamDefUpTurn.turn = autoSaveController.unitData[i].actionSkillParamDefUpTurn;
			BattlePlayer.unitData[i].skillData.actionSkillParamDefUpTurn.point = autoSaveController.unitData[i].actionSkillParamDefUpTurnPoint;

			//デストラクトパワーアップ.
			BattlePlayer.unitData[i].skillData.destructPowerUp.turn = autoSaveController.unitData[i].destructPowerUpTurn;
			BattlePlayer.unitData[i].skillData.destructPowerUp.point = autoSaveController.unitData[i].destructPowerUpPoint;

			//よみがえる用maxHP.
			BattlePlayer.unitData[i].unitMaxHp = BattlePlayer.unitData[i].getHp();

			//HPゲージ更新.
			BattlePlayer.unitData[i].updateHpGaugeScale();

			//覚醒.
			if (BattlePlayer.unitData[i].skillData.arousalAbilityLearn) {
				// A learned arousal ability is reapplied with setAbilitySkill, passing true. The
				// two lottery step flags and the lottery type are then reset to false and NONE.
				BattlePlayer.unitData[i].skillData.setAbilitySkill(BattlePlayer.unitData[i].skillData.arousalAbilityId, true);
				BattlePlayer.unitData[i].skillData.arousalAbilityLotStep1 = false;
				BattlePlayer.unitData[i].skillData.arousalAbilityLotStep2 = false;
				BattlePlayer.unitData[i].skillData.arousalAbilityLotType = gb2PlayerUnitSkillData._ABILITY_AROUSAL_LOT_TYPE._ABILITY_AROUSAL_LOT_TYPE_NONE;

				//サムネイル.
				BattlePlayer.unitData[i].thumUnitFrameTexture = null;
				// The arousal ability replaces the third ability slot, index 2, only when the unit
				// has at least three abilities. The thumbnail texture is cleared before
				// setThumFrame rebuilds the frame.
				if (BattlePlayer.unitData[i].unitAbilitys.Count >= 3) {
					BattlePlayer.unitData[i].unitAbilitys[2] = BattlePlayer.unitData[i].skillData.arousalAbilityId;
				}
				BattlePlayer.unitData[i].setThumFrame();
			}

			//プレイヤー個別能力使用回数.
			if (autoSaveController.unitData[i].abilityUseCount != null) {
				// Each ability entry is copied into a local, updated and written back at index j,
				// the pattern needed when the element type is a value type. The saved count array
				// may not be longer than abilityList.
				for (int j=0; j<autoSaveController.unitData[i].abilityUseCount.Length; j++) {
					gb2PlayerUnitSkillData.ABILITY_DATA ad = BattlePlayer.unitData[i].skillData.abilityList[j];
					ad.abilityUseCount = autoSaveController.unitData[i].abilityUseCount[j];
					BattlePlayer.unitData[i].skillData.abilityList[j] = ad;
				}
			}

			//属性吸収.
			if (autoSaveController.unitData[i].attributeEnchantType != null
						&& autoSaveController.unitData[i].attributeEnchantTurn != null) {
				// Enchant types and turns are parallel arrays. Each pair is added through
				// setAttributeEnchant, and the length is taken from the type array.
				for (int j=0; j<autoSaveController.unitData[i].attributeEnchantType.Length; j++) {
					BattlePlayer.unitData[i].skillData.setAttributeEnchant(autoSaveController.unitData[i].attributeEnchantType[j], autoSaveController.unitData[i].attributeEnchantTurn[j]);
				}
			}

			//属性ダメージ無効.
			if (autoSaveController.unitData[i].attributeProtection != null) {
				// Saved attribute protections are added one at a time through the setter rather
				// than assigned as a whole list.
				for (int j=0; j<autoSaveController.unitData[i].attributeProtection.Length; j++) {
					BattlePlayer.unitData[i].skillData.setAttributeProtection(autoSaveController.unitData[i].attributeProtection[j]);
				}
			}

			//タイプダメージ無効.
			if (autoSaveController.unitData[i].tribeProtection != null) {
				// Tribe protections are restored the same way, one setter call for each saved
				// entry.
				for (int j=0; j<autoSaveController.unitData[i].tribeProtection.Length; j++) {
					BattlePlayer.unitData[i].skillData.setTribeProtection(autoSaveController.unitData[i].tribeProtection[j]);
				}
			}

			//武器.
			BattlePlayer.unitData[i].equipWeaponData.loadEquipWeaponInfo(autoSaveController.unitData[i].weaponSkillRestNum,
																		 autoSaveController.unitData[i].weaponSkillChargeTurn,
																		 autoSaveController.unitData[i].weaponSkillChargeTurnReduceFlg,
					autoSaveController.unitData[i].weaponSkillLimit);

			//スキル溜め.
			BattlePlayer.unitData[i].skillData.actionSkillChargeData.chargeFlag = autoSaveController.unitData[i].chargeFlag;
			// The charge state is restored before the effect choice below, which reads chargeFlag
			// and addPieceNum.
			BattlePlayer.unitData[i].skillData.actionSkillChargeData.chargeTurn = autoSaveController.unitData[i].chargeTurn;
			BattlePlayer.unitData[i].skillData.actionSkillChargeData.skillSelect = autoSaveController.unitData[i].chargeSkillSelect;
			BattlePlayer.unitData[i].skillData.actionSkillChargeData.addPieceNum = autoSaveController.unitData[i].chargeAddPieceNum;

			if (BattlePlayer.unitData[i].skillData.actionSkillChargeData.chargeFlag) {
				// The charge skill count is set only for units that were charging when the game
				// was saved.
				BattlePlayer.unitData[i].setChargeSkillCount();
			}

			// The size of the charge effect follows addPieceNum: 6 or more uses
			// setUnitSkillEffectLarge2, 1 to 5 uses setUnitSkillEffectLarge, and 0 or less uses
			// setUnitSkillEffect. For example, 3 added pieces picks the Large variant. Each
			// coroutine starts with a delay of 0.
			if (BattlePlayer.unitData[i].skillData.actionSkillChargeData.chargeFlag) {
				if (BattlePlayer.unitData[i].skillData.actionSkillChargeData.addPieceNum >= 6) {
					StartCoroutine(setUnitSkillEffectLarge2(0f, i));
				} else if (BattlePlayer.unitData[i].skillData.actionSkillChargeData.addPieceNum >= 1) {
					StartCoroutine(setUnitSkillEffectLarge(0f, i));
				} else {
					StartCoroutine(setUnitSkillEffect(0f, i));
				}
			}
			//踊り.
			BattlePlayer.unitData[i].skillData.actionSkillDanceData.danceFlag = autoSaveController.unitData[i].danceFlag;
			BattlePlayer.unitData[i].skillData.actionSkillDanceData.danceType = autoSaveController.unitData[i].danceType;
			BattlePlayer.unitData[i].skillData.actionSkillDanceData.dancePoint = autoSaveController.unitData[i].dancePoint;
			BattlePlayer.unitData[i].skillData.actionSkillDanceData.danceTargetRand = autoSaveController.unitData[i].danceTargetRand;
			BattlePlayer.unitData[i].skillData.actionSkillDanceData.danceAttribute = autoSaveController.unitData[i].danceAttribute;
			// The dance effect and the parameter-up icons are refreshed only after the dance
			// fields have been written, so they show the restored values.
			BattlePlayer.unitData[i].skillData.updateSkillDanceEffect();
			BattlePlayer.unitData[i].skillData.updateActionSKillParamUpIcon();

			//死亡.
			if (BattlePlayer.unitData[i].checkDead()) {
				// The dead state is reapplied only when checkDead reports the unit as dead, which
				// depends on the HP restored above.
				BattlePlayer.unitData[i].saveDead();
			}

			//ピースガード.
			BattlePlayer.unitData[i].skillData.pieceGuard.point = autoSaveController.unitData[i].pieceGuardPoint;
			// The piece guard and the other turn-based skill fields are restored after the death
			// check, so they stay on the unit even when it is dead.
			BattlePlayer.unitData[i].skillData.pieceGuard.turn = autoSaveController.unitData[i].pieceGuardTurn;

			BattlePlayer.unitData[i].skillData.actionSkillDamageTargetTurn = autoSaveController.unitData[i].actionSkillDamageTargetTurn;
			BattlePlayer.unitData[i].skillData.actionSkillTurnEndMagic.skillIndex = autoSaveController.unitData[i].actionSkillTurnEndMagicSkillIndex;
			BattlePlayer.unitData[i].skillData.actionSkillTurnEndMagic.point = autoSaveController.unitData[i].actionSkillTurnEndMagicPoint;
			BattlePlayer.unitData[i].skillData.actionSkillAttackSkillGroupUp.flag = autoSaveController.unitData[i].actionSkillAttackSkillGroupUpFlag;
			BattlePlayer.unitData[i].skillData.actionSkillAttackSkillGroupUp.groupId = autoSaveController.unitData[i].actionSkillAttackSkillGroupUpGroupId;
			BattlePlayer.unitData[i].skillData.actionSkillAttackSkillGroupUp.point = autoSaveController.unitData[i].actionSkillAttackSkillGroupUpPoint;

			// setLoadState is the last step of each unit's first-pass restore.
			BattlePlayer.unitData[i].setLoadState();
		}

		// Party-wide ability setup runs once, after every unit's first pass, and before the
		// metamorphose and monster changes of the second pass.
		setAbilityStart(ref battlePlayer);
		checkAbilityChangeHp(ref battlePlayer);

		//メタモルフォーゼ.
		for (int i=0; i<autoSaveController.unitData.Length; i++) {
			// A new list is built for each unit from the saved metamorphose skill ids. When the
			// saved array is null it stays empty.
			List<int> actionSkillMetamorphoseSkillIdList = new List<int>();
			actionSkillMetamorphoseSkillIdList.Clear();
			if (autoSaveController.unitData[i].actionSkillMetamorphoseSkillIdList != null) {
				for (int j=0; j<autoSaveController.unitData[i].actionSkillMetamorphoseSkillIdList.Length; j++) {
					actionSkillMetamorphoseSkillIdList.Add(autoSaveController.unitData[i].actionSkillMetamorphoseSkillIdList[j]);
				}
			}
			// A unit with a positive metamorphose monster id is transformed again with its saved
			// skill ids. Its equipment, loaded earlier by loadEquipWeaponInfo, is then cleared.
			if (BattlePlayer.unitData[i].skillData.actionSkillMetamorphoseMonsterId > 0) {
				BattlePlayer.unitData[i].setActionSkillMetamorphose(BattlePlayer.unitData[i].skillData.actionSkillMetamorphoseMonsterId, actionSkillMetamorphoseSkillIdList, true);

				//装備解除.
				BattlePlayer.unitData[i].equipWeaponData.clearEquip();
			}

			// changeMonster is called for every unit with its saved changeMonsterId, whatever that
			// value is.
			BattlePlayer.unitData[i].changeMonster(BattlePlayer.unitData[i].changeMonsterId);

			//スキル.
			if (autoSaveController.unitData[i].actionSkillRestNum != null) {
				// The action skill arrays are applied after metamorphose and changeMonster, so
				// they are written onto the skill list those calls leave in place. Each entry is
				// copied out and written back at index j, and each saved array may not be longer
				// than actionSkillList.
				for (int j=0; j<autoSaveController.unitData[i].actionSkillRestNum.Length; j++) {
					gb2PlayerUnitSkillData.ACTIONSKILL_DATA actionSkillData = BattlePlayer.unitData[i].skillData.actionSkillList[j];
					actionSkillData.actionSkillRestNum = autoSaveController.unitData[i].actionSkillRestNum[j];
					BattlePlayer.unitData[i].skillData.actionSkillList[j] = actionSkillData;
				}
			}

			if (autoSaveController.unitData[i].actionSkillLimit != null) {
				for (int j=0; j<autoSaveController.unitData[i].actionSkillLimit.Length; j++) {
					gb2PlayerUnitSkillData.ACTIONSKILL_DATA actionSkillData = BattlePlayer.unitData[i].skillData.actionSkillList[j];
					// The limit flag is saved as an integer. Only 1 becomes true; 0 or any other
					// value becomes false.
					if (autoSaveController.unitData[i].actionSkillLimit[j] == 1) {
						actionSkillData.actionSkillLimit = true;
					} else {
						actionSkillData.actionSkillLimit = false;
					}
					BattlePlayer.unitData[i].skillData.actionSkillList[j] = actionSkillData;
				}
			}

			if (autoSaveController.unitData[i].actionSkillUseCount != null) {
				for (int j=0; j<autoSaveController.unitData[i].actionSkillUseCount.Length; j++) {
					gb2PlayerUnitSkillData.ACTIONSKILL_DATA actionSkillData = BattlePlayer.unitData[i].skillData.actionSkillList[j];
					actionSkillData.actionSkillUseCount = autoSaveController.unitData[i].actionSkillUseCount[j];
					BattlePlayer.unitData[i].skillData.actionSkillList[j] = actionSkillData;
				}
			}

			if (autoSaveController.unitData[i].actionSKillDamageUpUseCount != null) {
				for (int j=0; j<autoSaveController.unitData[i].actionSKillDamageUpUseCount.Length; j++) {
					gb2PlayerUnitSkillData.ACTIONSKILL_DATA actionSkillData = BattlePlayer.unitData[i].skillData.actionSkillList[j];
					actionSkillData.actionSKillDamageUpUseCount = autoSaveController.unitData[i].actionSKillDamageUpUseCount[j];
					BattlePlayer.unitData[i].skillData.actionSkillList[j] = actionSkillData;
				}
			}
		}

		// This final ability update runs once, after every unit has its monster change and skill
		// counts in place.
		setAbilityStartUpdate(ref battlePlayer);

		// The floor enemy list is rebuilt from master data, not from the save. It takes enemies
		// whose Floor equals stageNo + 1 and whose MonsterType is not 1; for stageNo 2 that means
		// Floor 3. A matching enemy marked Boss also makes this a boss floor.
		floorEnemyList.Clear();
		floorEnemyMax = 0;
		for (int i=0; i<masterDataManager.Instance.battleData.battleEnemyLists.Length; i++) {
			if(masterDataManager.Instance.battleData.battleEnemyLists[i].Floor == stageNo + 1
			            && masterDataManager.Instance.battleData.battleEnemyLists[i].MonsterType != 1) {
				floorEnemyList.Add(i);

				floorEnemyMax++;
				if (masterDataManager.Instance.battleData.battleEnemyLists[i].Boss) {
					bossFloor = true;
				}
			}
			// The count is checked after each index, so at most four enemies are collected and the
			// scan stops once the fourth is added.
			if (floorEnemyList.Count >= 4) {
				break;
			}
		}

		//敵初期化.
		for (int i=0; i<autoSaveController.enemyData.Length; i++) {
			// j is a copy of i and indexes the same saved enemy.
			int j = i;
			// The saved id is used directly as an index into battleEnemyLists, so it must be a
			// valid position in the master enemy list.
			BattleEnemyList buffer = masterDataManager.Instance.battleData.battleEnemyLists[autoSaveController.enemyData[j].id];
			// The position depends on floorEnemyMax and bossFloor, which is why the floor enemy
			// list is rebuilt before any saved enemy is spawned.
			Vector2 enemyPosition = getEnemyPosition(autoSaveController.enemyData[j].positionId, floorEnemyMax, bossFloor);
			// setEnemy creates the enemy with scale values of 1 and returns its slot in enemyList.
			// Every later write for this enemy goes through that returned index.
			int tmpEnemyIndex = setEnemy(	autoSaveController.enemyData[j].id,
						     	    autoSaveController.enemyData[j].positionId,
						     	    enemyPosition.x,
						     	    enemyPosition.y,
						     	    1f,
						     	    1f,
						     	    buffer,
						     	    floorEnemyMax);
			// The saved fields then overwrite the values setEnemy set up from master data,
			// including HP, attack turns and AI priorities.
			enemyList[tmpEnemyIndex].id = autoSaveController.enemyData[j].id;
			enemyList[tmpEnemyIndex].positionId = autoSaveController.enemyData[j].positionId;

			enemyList[tmpEnemyIndex].hp = autoSaveController.enemyData[j].hp;
			enemyList[tmpEnemyIndex].attackTurn = autoSaveController.enemyData[j].attackTurn;
			enemyList[tmpEnemyIndex].attackTurnDelayCount = autoSaveController.enemyData[j].attackTurnDelayCount;
			enemyList[tmpEnemyIndex].escapeTurn = autoSaveController.enemyData[j].escapeTurn;
			enemyList[tmpEnemyIndex].attackTarget = autoSaveController.enemyData[j].attackTarget;
			enemyList[tmpEnemyIndex].reviveFlag = autoSaveController.enemyData[j].reviveFlag;
			enemyList[tmpEnemyIndex].callFlag = autoSaveController.enemyData[j].callFlag;
			enemyList[tmpEnemyIndex].actionTurnFlag = autoSaveController.enemyData[j].actionTurnFlag;
			enemyList[tmpEnemyIndex].aiTurnPriority = autoSaveController.enemyData[j].aiTurnPriority;
			enemyList[tmpEnemyIndex].aiCounterPriority = autoSaveController.enemyData[j].aiCounterPriority;
			enemyList[tmpEnemyIndex].aiFirstPriority = autoSaveController.enemyData[j].aiFirstPriority;
			enemyList[tmpEnemyIndex].aiFirstCounterPriority = autoSaveController.enemyData[j].aiFirstCounterPriority;
			enemyList[tmpEnemyIndex].aiFirstAttackCheck = autoSaveController.enemyData[j].aiFirstAttackCheck;
			enemyList[tmpEnemyIndex].aiContinue = autoSaveController.enemyData[j].aiContinue;
			enemyList[tmpEnemyIndex].aiFinalAction = autoSaveController.enemyData[j].aiFinalAction;

			enemyList[tmpEnemyIndex].oldMaxRange = autoSaveController.enemyData[j].oldMaxRange;
			enemyList[tmpEnemyIndex].oldMinRange = autoSaveController.enemyData[j].oldMinRange;
			enemyList[tmpEnemyIndex].oldOptionType = autoSaveController.enemyData[j].oldOptionType;
			enemyList[tmpEnemyIndex].oldOptionNum = autoSaveController.enemyData[j].oldOptionNum;
			enemyList[tmpEnemyIndex].oldPartyNum = autoSaveController.enemyData[j].oldPartyNum;
			enemyList[tmpEnemyIndex].oldEnemyNum = autoSaveController.enemyData[j].oldEnemyNum;
			enemyList[tmpEnemyIndex].oldTargetMonsterId = autoSaveController.enemyData[j].oldTargetMonsterId;
			enemyList[tmpEnemyIndex].oldTargetMonsterCategoryId = autoSaveController.enemyData[j].oldTargetMonsterCategoryId;
			enemyList[tmpEnemyIndex].oldTargetWorldEnemyId = autoSaveController.enemyData[j].oldTargetWorldEnemyId;
			enemyList[tmpEnemyIndex].oldNotTargetWorldEnemyId = autoSaveController.enemyData[j].oldNotTargetWorldEnemyId;

			if (autoSaveController.enemyData[j].aiActionUsedList != null) {
				for (int k=0; k<autoSaveController.enemyData[j].aiActionUsedList.Length; k++) {
					// Each saved AI action-used entry is passed to loadActionUsedData one at a
					// time.
					enemyList[tmpEnemyIndex].loadActionUsedData(autoSaveController.enemyData[j].aiActionUsedList[k]);
				}
			}

			// setSaveState runs after the basic fields and before the buff lists below are filled.
			enemyList[tmpEnemyIndex].setSaveState();

			//攻撃力アップ.
			if(autoSaveController.enemyData[j].attackUpPoint != null
						&& autoSaveController.enemyData[j].attackUpTurn != null
						&& autoSaveController.enemyData[j].attackUpAttribute != null
						&& autoSaveController.enemyData[j].attackUpTribe != null) {
				// The four arrays are parallel, and attackUpPoint sets the length, so the other
				// three need at least as many entries. Each entry is appended to attackUp, added
				// to whatever setEnemy left in that list.
				for (int k=0; k<autoSaveController.enemyData[j].attackUpPoint.Length; k++) {
					gb2Enemy.ENEMY_PARAMUP buf;
					buf = new gb2Enemy.ENEMY_PARAMUP();
					buf.point = autoSaveController.enemyData[j].attackUpPoint[k];
					buf.turn = autoSaveController.enemyData[j].attackUpTurn[k];
					buf.attribute = autoSaveController.enemyData[j].attackUpAttribute[k];
					buf.tribe = autoSaveController.enemyData[j].attackUpTribe[k];
					enemyList[tmpEnemyIndex].attackUp.Add(buf);
				}
			}

			//防御力アップ.
			if(autoSaveController.enemyData[j].defenseUpPoint != null
						&& autoSaveController.enemyData[j].defenseUpTurn != null
						&& autoSaveController.enemyData[j].defenseUpAttribute != null
						&& autoSaveController.enemyData[j].defenseUpTribe != null) {
				// The defense-up entries are rebuilt the same way, with defenseUpPoint setting the
				// length.
				for (int k=0; k<autoSaveController.enemyData[j].defenseUpPoint.Length; k++) {
					gb2Enemy.ENEMY_PARAMUP buf;
					buf = new gb2Enemy.ENEMY_PARAMUP();
					buf.point = autoSaveController.enemyData[j].defenseUpPoint[k];
					buf.turn = autoSaveController.enemyData[j].defenseUpTurn[k];
					buf.attribute = autoSaveController.enemyData[j].defenseUpAttribute[k];
					buf.tribe = autoSaveController.enemyData[j].defenseUpTribe[k];
					enemyList[tmpEnemyIndex].defenseUp.Add(buf);
				}
			}

			//防御力固定アップ.
			if(autoSaveController.enemyData[j].defenseFixingUpPoint != null
					&& autoSaveController.enemyData[j].defenseFixingUpTurn != null) {
				// The fixed defense-up entries store only point and turn. Attribute and tribe keep
				// the default values of a new ENEMY_PARAMUP.
				for (int k=0; k<autoSaveController.enemyData[j].defenseFixingUpPoint.Length; k++) {
					gb2Enemy.ENEMY_PARAMUP buf;
					buf = new gb2Enemy.ENEMY_PARAMUP();
					buf.point = autoSaveController.enemyData[j].defenseFixingUpPoint[k];
					buf.turn = autoSaveController.enemyData[j].defenseFixingUpTurn[k];
					enemyList[tmpEnemyIndex].defenseFixingUp.Add(buf);
				}
			}

			//ダメージアップ.
			if(autoSaveController.enemyData[j].damageUpPoint != null
						&& autoSaveController.enemyData[j].damageUpTurn != null
						&& autoSaveController.enemyData[j].damageUpAttribute != null
						&& autoSaveController.enemyData[j].damageUpTribe != null) {
				// The damage-up entries are rebuilt with all four parallel arrays, with
				// damageUpPoint setting the length.
				for (int k=0; k<autoSaveController.enemyData[j].damageUpPoint.Length; k++) {
					gb2Enemy.ENEMY_PARAMUP buf;
					buf = new gb2Enemy.ENEMY_PARAMUP();
					buf.point = autoSaveController.enemyData[j].damageUpPoint[k];
					buf.turn = autoSaveController.enemyData[j].damageUpTurn[k];
					buf.attribute = autoSaveController.enemyData[j].damageUpAttribute[k];
					buf.tribe = autoSaveController.enemyData[j].damageUpTribe[k];
					enemyList[tmpEnemyIndex].damageUp.Add(buf);
				}
			}

			//被ダメージ後防御力アップ.
			if(autoSaveController.enemyData[j].countDefenseUpPoint != null
					&& autoSaveController.enemyData[j].countDefenseUpTurn != null) {
				for (int k=0; k<autoSaveController.enemyData[j].countDefenseUpPoint.Length; k++) {
					// Counter defense-ups are restored through setCountDefenseUp rather than
					// appended to a list directly.
					enemyList[tmpEnemyIndex].setCountDefenseUp(autoSaveController.enemyData[j].countDefenseUpPoint[k], autoSaveController.enemyData[j].countDefenseUpTurn[k]);
				}
			}

			//被属性ダメージ後防御力アップ.
			if(autoSaveController.enemyData[j].countAttributeDefenseUpPoint != null
					&& autoSaveController.enemyData[j].countAttributeDefenseUpTurn != null
					&& autoSaveController.enemyData[j].countAttributeDefenseUpAttribute != null) {
				for (int k=0; k<autoSaveController.enemyData[j].countAttributeDefenseUpPoint.Length; k++) {
					// The attribute-based counter defense-up is restored with its point, turn and
					// attribute taken from parallel arrays.
					enemyList[tmpEnemyIndex].setCountAttributeDefenseUp(autoSaveController.enemyData[j].countAttributeDefenseUpPoint[k], autoSaveController.enemyData[j].countAttributeDefenseUpTurn[k], autoSaveController.enemyData[j].countAttributeDefenseUpAttribute[k]);
				}
			}

			//被タイプダメージ後防御力アップ.
			if(autoSaveController.enemyData[j].countTribeDefenseUpPoint != null
					&& autoSaveController.enemyData[j].countTribeDefenseUpTurn != null
					&& autoSaveController.enemyData[j].countTribeDefenseUpTribe != null) {
				for (int k=0; k<autoSaveController.enemyData[j].countTribeDefenseUpPoint.Length; k++) {
					// The tribe-based counter defense-up is restored the same way, with tribe in
					// place of attribute.
					enemyList[tmpEnemyIndex].setCountTribeDefenseUp(autoSaveController.enemyData[j].countTribeDefenseUpPoint[k], autoSaveController.enemyData[j].countTribeDefenseUpTurn[k], autoSaveController.enemyData[j].countTribeDefenseUpTribe[k]);
				}
			}

			//ガードコンボ.
			if(autoSaveController.enemyData[j].guardComboPoint != null
						&& autoSaveController.enemyData[j].guardComboTurn != null) {
				for (int k=0; k<autoSaveController.enemyData[j].guardComboPoint.Length; k++) {
					// Each guard combo entry is restored through setGuardCombo with its point and
					// turn.
					enemyList[tmpEnemyIndex].setGuardCombo(autoSaveController.enemyData[j].guardComboPoint[k], autoSaveController.enemyData[j].guardComboTurn[k]);
				}
			}

			//継続ダメージ.
			if(autoSaveController.enemyData[j].meteorDamage != null
						&& autoSaveController.enemyData[j].meteorTurn != null
						&& autoSaveController.enemyData[j].meteorAnimationId != null
						&& autoSaveController.enemyData[j].meteorAttribute != null
						&& autoSaveController.enemyData[j].meteorTribe != null) {
				for (int k=0; k<autoSaveController.enemyData[j].meteorDamage.Length; k++) {
					// setContinueDamage takes its arguments in the order damage, attribute, tribe,
					// turn, animation id, which differs from the order of the saved arrays in the
					// check above.
					enemyList[tmpEnemyIndex].setContinueDamage(autoSaveController.enemyData[j].meteorDamage[k], autoSaveController.enemyData[j].meteorAttribute[k], autoSaveController.enemyData[j].meteorTribe[k], autoSaveController.enemyData[j].meteorTurn[k], autoSaveController.enemyData[j].meteorAnimationId[k]);
				}
			}

			//ピース呼び出し.
			if(autoSaveController.enemyData[j].pieceCallPoint != null
						&& autoSaveController.enemyData[j].pieceCallTurn != null
						&& autoSaveController.enemyData[j].pieceCallAttribute != null) {
				for (int k=0; k<autoSaveController.enemyData[j].pieceCallPoint.Length; k++) {
					// Piece-call entries are restored with their point, turn and attribute.
					enemyList[tmpEnemyIndex].setPieceCall(autoSaveController.enemyData[j].pieceCallPoint[k], autoSaveController.enemyData[j].pieceCallTurn[k], autoSaveController.enemyData[j].pieceCallAttribute[k]);
				}
			}

			//CTアップ.
			enemyList[tmpEnemyIndex].setAttackUpNum(autoSaveController.enemyData[j].attackUpNumPoint, autoSaveController.enemyData[j].attackUpNumTurn);

			//CTダウン.
			enemyList[tmpEnemyIndex].setAttackDownNum(autoSaveController.enemyData[j].attackDownNumPoint, autoSaveController.enemyData[j].attackDownNumTurn);

			//毒状態.
			if(autoSaveController.enemyData[j].poisonStatePoint != null
			            			&& autoSaveController.enemyData[j].poisonStateTurn != null) {
				for (int k=0; k<autoSaveController.enemyData[j].poisonStatePoint.Length; k++) {
					// Each poison entry is passed to setPoisonState with its point and turn.
					enemyList[tmpEnemyIndex].setPoisonState(autoSaveController.enemyData[j].poisonStatePoint[k], autoSaveController.enemyData[j].poisonStateTurn[k]);
				}
			}

			//攻撃力ダウン.
			if(autoSaveController.enemyData[j].attackDownPoint != null
					            && autoSaveController.enemyData[j].attackDownTurn != null) {
				for (int k=0; k<autoSaveController.enemyData[j].attackDownPoint.Length; k++) {
					// Attack-down entries store only point and turn and are appended to
					// attackDown.
					gb2Enemy.ENEMY_PARAMUP buf = new gb2Enemy.ENEMY_PARAMUP();
					buf.point = autoSaveController.enemyData[j].attackDownPoint[k];
					buf.turn = autoSaveController.enemyData[j].attackDownTurn[k];
					enemyList[tmpEnemyIndex].attackDown.Add(buf);
				}
			}

			//防御力ダウン.
			if(autoSaveController.enemyData[j].defenseDownPoint != null
					            && autoSaveController.enemyData[j].defenseDownTurn != null) {
				for (int k=0; k<autoSaveController.enemyData[j].defenseDownPoint.Length; k++) {
					// Defense-down entries are rebuilt the same way and appended to defenseDown.
					gb2Enemy.ENEMY_PARAMUP buf = new gb2Enemy.ENEMY_PARAMUP();
					buf.point = autoSaveController.enemyData[j].defenseDownPoint[k];
					buf.turn = autoSaveController.enemyData[j].defenseDownTurn[k];
					enemyList[tmpEnemyIndex].defenseDown.Add(buf);
				}
			}

			// The remaining single-value debuff and turn fields are plain copies.
			enemyList[tmpEnemyIndex].attackWeakeningTurn = autoSaveController.enemyData[j].attackWeakeningTurn;
			enemyList[tmpEnemyIndex].counterTurn = autoSaveController.enemyData[j].counterTurn;
			enemyList[tmpEnemyIndex].counterNum = autoSaveController.enemyData[j].counterNum;
			enemyList[tmpEnemyIndex].changeTribeTurn.tribe = autoSaveController.enemyData[j].changeTribeTurnTribe;
			enemyList[tmpEnemyIndex].changeTribeTurn.num = autoSaveController.enemyData[j].changeTribeTurnNum;
			enemyList[tmpEnemyIndex].actionSKillSinEngraved = autoSaveController.enemyData[j].actionSKillSinEngraved;
			enemyList[tmpEnemyIndex].delayGuardTurn = autoSaveController.enemyData[j].delayGuardTurn;
			enemyList[tmpEnemyIndex].attackGuardTurn = autoSaveController.enemyData[j].attackGuardTurn;

			enemyList[tmpEnemyIndex].m_extraDebuffFlag = autoSaveController.enemyData[j].extraDebuffFlag;
			enemyList[tmpEnemyIndex].m_extraDebuffAtkDownValue = autoSaveController.enemyData[j].extraDebuffAtkDownValue;
			enemyList[tmpEnemyIndex].m_extraDebuffDefDownValue = autoSaveController.enemyData[j].extraDebuffDefDownValue;
			// updateExtraDebuff runs only after all three extra-debuff values are set.
			// paramUpIconUpdate comes last so the icons show every restored buff and debuff.
			enemyList[tmpEnemyIndex].updateExtraDebuff();

			enemyList[tmpEnemyIndex].paramUpIconUpdate();
		}

		// The enemy core state is updated once, after all saved enemies have been spawned.
		updateEnemyCore();

		// This flag is reset first and becomes true only on the extra boss branch below.
		episodeBossFloor = false;
		if(masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorType == 3
				|| masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorType == 4) {
			//ボス効果生成.
			if (bossEffectObject == null) {
				// The boss effect is instantiated only when none exists yet, and it is coloured by
				// the floor boss attribute. An existing object is reused with its current colour.
				bossEffectObject = (GameObject)Instantiate(bossEffectPrefab);
				bossEffectObject.GetComponent<ParticleColorChange>().changeColor((masterDataManager.SKILL_TARGET_ATTRIBUTE)getFloorBossAttribute(stageNo));
			}

			// Floor type 4 switches the boss effect to its awakened form; type 3 does not.
			bool awaken = (masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorType == 4);
			BossEffect bossEffect = bossEffectObject.GetComponent<BossEffect>();
			bossEffect.SetAwaken(awaken);

			changeEnableEmission(bossEffectObject, true);
			// The effect is placed under the puzzle delete effect root and moved to the x and y of
			// centerPanel before it is activated.
			bossEffectObject.transform.parent = puzzleDeleteEffectRoot.transform;
			Util.SetX(bossEffectObject.transform, centerPanel.transform.position.x);
			Util.SetY(bossEffectObject.transform, centerPanel.transform.position.y);
			bossEffectObject.SetActive(true);

			// When the saved flag shows the boss's last phase had started, the last-phase music
			// plays. Otherwise the boss map is set and the boss track is queued, using the episode
			// boss ids when checkExtraBossBattle is true for this floor.
			if (setBossLastBgmFlag) {
				playBossLastBgm();
			} else {
				mapController.setBossMap();
				if (checkExtraBossBattle(stageNo)) {
					episodeBossFloor = true;
					GameSoundManager.Instance.queueBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_BOSS, masterDataManager.Instance.battleData.battleInfo.EpisodeBossBgmId, masterDataManager.Instance.battleData.battleInfo.EpisodeBossBgmLoop, masterDataManager.Instance.battleData.battleInfo.EpisodeBossBgmStart, false);
				} else {
					GameSoundManager.Instance.queueBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_BOSS, masterDataManager.Instance.battleData.battleInfo.BossBgmId, masterDataManager.Instance.battleData.battleInfo.BossBgmLoop, masterDataManager.Instance.battleData.battleInfo.BossBgmStart, false);
				}
			}
		} else {
			// Non-boss floors queue the normal battle track from battleInfo.
			GameSoundManager.Instance.queueBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_BATTLE, masterDataManager.Instance.battleData.battleInfo.BgmId, masterDataManager.Instance.battleData.battleInfo.BgmLoop, masterDataManager.Instance.battleData.battleInfo.BgmStart, false);
		}

		// Current and target progress are set to the same floor value, so the progress display
		// starts at its target.
		progressValueTarget = masterDataManager.Instance.battleData.battleFloorLists[stageNo].FloorProgress;
		progressValue = progressValueTarget;

		// The labels use the n0 format, which adds group separators and no decimals; for example,
		// 12345 becomes "12,345" under an English culture.
		manaNum = dropMana;
		manaNumLabel.text = String.Format("{0:n0}", manaNum);
		expNum = dropMonsterExp;
		expNumLabel.text = String.Format("{0:n0}", dropMonsterExp);

		//開始.
		pieceStartStop();

		// Weather is applied only now, after m_stageWeather was restored near the start of the
		// method.
		updateWeatherParam();
		setWeatherIcon();

		// In multiplayer mode the turn is given to the local user. Every other member is marked
		// disconnected and has its name greyed out, and offline mode is switched on.
		if (GameManager.instance.GameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
			battleMultiData.multiTurnUserId = battleMultiData.multiUserId;

			for (int i=0; i<battleMultiData.multiMemberInfoList.Count; i++) {
				if (battleMultiData.multiUserId != battleMultiData.multiMemberInfoList[i].id) {
					// Each member entry is copied into a local, changed and written back at index
					// i, so the new connect value is stored in the list.
					battleMultiData.MULTI_MEMBER_INFO buffer = battleMultiData.multiMemberInfoList[i];
					buffer.connect = false;
					multiPlayerInfoName[i].GetComponent<UILabel>().color = Util.convertColor(128f, 128f, 128f, 255f);
					battleMultiData.multiMemberInfoList[i] = buffer;
				}
			}

			// The guest cost payment is restored from the autoSaveController itself, not from
			// stageData.
			battleMultiData.multiGuestCostPayment = autoSaveController.multiGuestCostPayment;

			battleMultiData.multiOffLineMode = true;

			setBrotherAbilityInfo(false);
		}

		loadCount = autoSaveController.loadCount;

		// The condition effects shown outside the pieces are turned off with false as the last
		// step before the seed is handed back.
		dispOutPieceConditionEffectAll(false);

		// The replace flag is raised together with the saved seed, set as replaceSeedValue, at the
		// very end, after all restored state is in place.
		autoSaveController.replaceSeedFlag = true;
		autoSaveController.replaceSeedValue = autoSaveController.saveSeed;
	}
}

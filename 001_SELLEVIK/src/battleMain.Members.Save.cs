/*
 * Builds the battle's autosave and puts a battle back from it. setSaveData skips tutorial and PvP
 * battles, fills autoSaveController in four passes (stage counters, board cells, party units,
 * enemies) and then hands the filled controller to LocalQuestMgr to store. clearSaveData replaces
 * the controller with a new one and deletes the save file. checkLoadSequence takes the stored
 * controller when there is one, marks it as a resume, removes the enemies already on the floor,
 * lets setLoadSaveData rebuild the battle, and then picks the next puzzle sequence from whether
 * the party survived. The loaders at the end fill prefab fields from Resources only when those
 * fields are still empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// battleMain's autosave that its other parts call: the battle's state written into the save
/// (the counterpart of setLoadSaveData, field for field), clearing it, picking the battle up from
/// it, and the on-demand objects a restored board needs.
/// </summary>
public partial class battleMain : MonoBehaviour {
	#region 自動保存
	/// <summary>
	/// Writes the battle's state at this point into the autosave (what setLoadSaveData reads back).
	/// </summary>
	private void setSaveData( battleAutoSaveController.AUTO_SAVE_POINT _point ) {
		// Returns before anything is written, so in these modes neither autoSaveController nor the
		// stored save is changed by this call.
		if( tutorialController.tutorialFlag || checkGameModePvp() ) {
			return;
		}
		// The four passes each write their own part of the controller (stageData and eventData,
		// puzzleData, unitData, enemyData). None of them reads the others' results, but all of
		// them must finish before Save_BattleAutoSave below, which stores whatever the controller
		// holds at that moment.
		setSaveStageData();
		setSavePuzzleData();
		setSaveUnitData();
		setSaveEnemyData();
		// Taken from battleMain's own field on every save. Whatever count the controller held
		// before, including the one checkLoadSequence raises on a resume, is replaced here.
		autoSaveController.loadCount = loadCount;
		autoSaveController.multiGuestCostPayment = battleMultiData.multiGuestCostPayment;
		// Stores the whole controller in one call, after all of its parts have been refreshed.
		LocalQuestMgr.Save_BattleAutoSave( autoSaveController );
	}

	/// <summary>
	/// The battle is over: its autosave is removed, and the kept quest start with it (nothing is
	/// left to resume).
	/// </summary>
	private void clearSaveData() {
		// Every field goes back to what a new controller holds, including interruptionLoad and
		// loadCount, not just the parts that setSaveData writes.
		autoSaveController = new battleAutoSaveController();
		// The memory copy and the file are cleared together. Neither step reads the other, so
		// their order does not matter.
		LocalQuestMgr.DeleteSaveFile();
	}

	/// <summary>
	/// Picks the battle up from its autosave (a quest resumed at the start, or after the guest went
	/// on alone): the kept save is read back, counted as a resume, and the turn starts again, or the
	/// game is over when the party had fallen.
	/// </summary>
	private void checkLoadSequence() {
		// If kept is null, the block below is skipped and setLoadSaveData reads the
		// autoSaveController already in memory. In that case there is no resume flag, no extra
		// count, and no removal of enemies.
		battleAutoSaveController kept = LocalQuestMgr.Load_BattleAutoSave();
		if( kept != null ) {
			autoSaveController = kept;
			// True only for the span of setLoadSaveData, because it is set back to false right
			// after that call. Code that runs during the load can use it to tell a resume from a
			// stored save apart from other loads.
			autoSaveController.interruptionLoad = true;
			// Counts the resume on the stored controller, so a save read back with loadCount 2
			// continues with 3.
			autoSaveController.loadCount++;
			// the saved enemies take the place of the floor's own (setStageEnemy's)
			for( int i = 0; i < enemyList.Count; i++ ) {
				// Each enemy is removed by its index. The list itself is emptied only after the
				// loop, so the loop walks every entry, and setLoadSaveData starts from an empty
				// enemyList.
				enemyDelete( i );
			}
			enemyList.Clear();
		}
		// Runs on the stored controller when one was found, otherwise on the current one.
		setLoadSaveData();
		autoSaveController.interruptionLoad = false;
		// Checked after the load, so it sees the units' restored HP and state. A party that had
		// fallen goes straight to the game over check instead of a new turn.
		if( checkPlayerUnitDead( ref battlePlayer ) ) {
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_GAMEOVER_CHECK;
		} else {
			mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_SELECT_INIT;
		}
	}

	/// <summary>
	/// The scalar counters are plain copies. The arrays are copied so the save holds its own
	/// values, and later changes to the battle's arrays reach it only at the next save.
	/// </summary>
	private void setSaveStageData() {
		autoSaveController.stageData.stageNo = stageNo;
		autoSaveController.stageData.dropUserExp = dropUserExp;
		autoSaveController.stageData.dropMana = dropMana;
		autoSaveController.stageData.dropMonsterExp = dropMonsterExp;
		autoSaveController.stageData.continueCount = continueCount;
		autoSaveController.stageData.turnCount = turnCount;
		autoSaveController.stageData.skillTurnCount = skillTurnCount;
		autoSaveController.stageData.deadCount = deadCount;
		autoSaveController.stageData.maxDamage = maxDamage;
		autoSaveController.stageData.battleTotalDamage = battleTotalDamage;
		autoSaveController.stageData.maxCombo = maxCombo;
		autoSaveController.stageData.autoCount = autoCount;
		autoSaveController.stageData.totalCombo = totalCombo;
		autoSaveController.stageData.unitSkillAllFlag = unitSkillAllFlag;
		autoSaveController.stageData.pieceAllDeleteFlag = pieceAllDeleteFlag;
		autoSaveController.stageData.setBossLastBgmFlag = setBossLastBgmFlag;
		autoSaveController.stageData.unitSkillMaxPieceCount = unitSkillMaxPieceCount;
		autoSaveController.stageData.coreBreakMaxPieceCount = coreBreakMaxPieceCount;
		autoSaveController.stageData.refreshMaxPieceCount = refreshMaxPieceCount;
		autoSaveController.stageData.poisonDeletePieceCount = poisonDeletePieceCount;
		autoSaveController.stageData.paralysisNumDeletePieceCount = paralysisNumDeletePieceCount;
		autoSaveController.stageData.brainwashingNumDeletePieceCount = brainwashingNumDeletePieceCount;
		autoSaveController.stageData.finalWaveTurnCount = finalWaveTurnCount;
		autoSaveController.stageData.recoverSkillCount = recoverSkillCount;
		autoSaveController.stageData.allCoreBreakPieceCount = allCoreBreakPieceCount;
		autoSaveController.stageData.allRefreshPieceCount = allRefreshPieceCount;
		autoSaveController.stageData.scoreEventUnitTotalHp = scoreEventUnitTotalHp;
		autoSaveController.stageData.scoreUnitTotalDamage = m_ScoreUnitTotalDamage;
		autoSaveController.stageData.coreLvParamMaxHp = coreLvParamMaxHp;
		autoSaveController.stageData.coreLvParamMaxAtk = coreLvParamMaxAtk;
		// The weather is stored as its enum number.
		autoSaveController.stageData.stageWeather = (int)m_stageWeather;
		autoSaveController.stageData.gimmickTurnLimitCount = m_gimmickTurnLimitCount;
		autoSaveController.stageData.stageSaveStartBossHp = m_stageSaveStartBossHp;
		autoSaveController.stageData.playExtraEpisodeMonsterCategoryId = m_playExtraEpisodeMonsterCategoryId;
		// The only value this pass writes outside stageData; the event skill id list at the end
		// also goes into eventData.
		autoSaveController.eventData.skillEventBonusPoint = skillEventBonusPoint;
		// A null floorContinueNum is saved as null. Otherwise Clone gives a separate array of the
		// same length.
		autoSaveController.stageData.floorContinueNum = ( floorContinueNum != null ) ? (int[])floorContinueNum.Clone() : null;
		// ToArray takes a snapshot of the list as it is now; an empty list gives a zero-length
		// array.
		autoSaveController.stageData.enemyEscapeList = enemyEscapeList.ToArray();
		// Each fallen enemy is split over four parallel arrays of equal length, where index i in
		// each array belongs to the same enemy. For example, two fallen enemies give four arrays
		// of length 2, and none gives four empty arrays rather than nulls.
		int deadNum = deadEnemyList.Count;
		autoSaveController.stageData.deadEnemyDataIndex = new int[ deadNum ];
		autoSaveController.stageData.deadEnemyPositionId = new int[ deadNum ];
		autoSaveController.stageData.deadEnemyLocalX = new float[ deadNum ];
		autoSaveController.stageData.deadEnemyLocalY = new float[ deadNum ];
		for( int i = 0; i < deadNum; i++ ) {
			autoSaveController.stageData.deadEnemyDataIndex[ i ] = deadEnemyList[ i ].dataIndex;
			autoSaveController.stageData.deadEnemyPositionId[ i ] = deadEnemyList[ i ].positionId;
			autoSaveController.stageData.deadEnemyLocalX[ i ] = deadEnemyList[ i ].localX;
			autoSaveController.stageData.deadEnemyLocalY[ i ] = deadEnemyList[ i ].localY;
		}
		// The score entries follow the same rule: seven parallel arrays, each as long as
		// scoreEventDataList, with entry i of each taken from scoreEventDataList[i].
		int scoreNum = scoreEventDataList.Count;
		autoSaveController.stageData.scoreEventDataOverKillPoint = new int[ scoreNum ];
		autoSaveController.stageData.scoreEventDataOverKillEnemyHp = new int[ scoreNum ];
		autoSaveController.stageData.scoreEventDataTurnNum = new int[ scoreNum ];
		autoSaveController.stageData.scoreEventDataDamagePoint = new int[ scoreNum ];
		autoSaveController.stageData.scoreEventDataComboNum = new int[ scoreNum ];
		autoSaveController.stageData.scoreEventDataPieceMoveCount = new int[ scoreNum ];
		autoSaveController.stageData.scoreEventDataPieceOperationTime = new float[ scoreNum ];
		for( int i = 0; i < scoreNum; i++ ) {
			autoSaveController.stageData.scoreEventDataOverKillPoint[ i ] = scoreEventDataList[ i ].overKillPoint;
			autoSaveController.stageData.scoreEventDataOverKillEnemyHp[ i ] = scoreEventDataList[ i ].overKillEnemyHp;
			autoSaveController.stageData.scoreEventDataTurnNum[ i ] = scoreEventDataList[ i ].turnNum;
			autoSaveController.stageData.scoreEventDataDamagePoint[ i ] = scoreEventDataList[ i ].damagePoint;
			autoSaveController.stageData.scoreEventDataComboNum[ i ] = scoreEventDataList[ i ].comboNum;
			autoSaveController.stageData.scoreEventDataPieceMoveCount[ i ] = scoreEventDataList[ i ].pieceMoveCount;
			autoSaveController.stageData.scoreEventDataPieceOperationTime[ i ] = scoreEventDataList[ i ].pieceOperationTime;
		}
		// These copies are taken as they are, with no null check of their own, unlike
		// floorContinueNum above.
		autoSaveController.stageData.scoreBreakCoreCount = (int[])m_ScoreBreakCoreCount.Clone();
		autoSaveController.stageData.scorePieceStatusGuard = (int[])m_ScorePieceStatusGuard.Clone();
		autoSaveController.stageData.scorePieceStatusRefresh = (int[])m_ScorePieceStatusRefresh.Clone();
		// The weapon lot is read from the player, not from battleMain's own fields.
		autoSaveController.stageData.playerWeaponCallLot = (int[])BattlePlayer.m_weaponCallLot.Clone();
		// Stored in eventData beside skillEventBonusPoint.
		autoSaveController.eventData.eventSkillPatternSkillIdList = eventSkillPatternSkillIdList.ToArray();
	}

	private void setSavePuzzleData() {
		// A jagged grid indexed [x][y], with FIELD_WIDTH columns of FIELD_HEIGHT cells each,
		// matching pzlMas's indexing.
		autoSaveController.puzzleData = new battleAutoSaveController.PUZZLE_DATA[ FIELD_WIDTH ][];
		for( int x = 0; x < FIELD_WIDTH; x++ ) {
			autoSaveController.puzzleData[ x ] = new battleAutoSaveController.PUZZLE_DATA[ FIELD_HEIGHT ];
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				autoSaveController.puzzleData[ x ][ y ] = new battleAutoSaveController.PUZZLE_DATA();
				PUZZLE_MAS mas = pzlMas[ x ][ y ];
				// Written before the empty check, so an empty cell (-1) is still stored. Its other
				// fields keep whatever a new PUZZLE_DATA holds.
				autoSaveController.puzzleData[ x ][ y ].puzzleIndex = mas.pzl;
				if( mas.pzl == -1 ) {
					continue;
				}
				// The cell stores only an index into pzl. The piece's own state is read through
				// it, and the cell's gimmick and heal values come from mas.
				gb2Puzzle piece = pzl[ mas.pzl ];
				autoSaveController.puzzleData[ x ][ y ].gimmickType = mas.gimmickType;
				autoSaveController.puzzleData[ x ][ y ].type = (int)piece.type;
				autoSaveController.puzzleData[ x ][ y ].conditionType = (int)piece.conditionType;
				autoSaveController.puzzleData[ x ][ y ].conditionPoint = piece.conditionPoint;
				autoSaveController.puzzleData[ x ][ y ].conditionTurn = piece.conditionTurn;
				autoSaveController.puzzleData[ x ][ y ].coreEnemyId = piece.coreEnemyId;
				autoSaveController.puzzleData[ x ][ y ].coreLife = piece.coreLife;
				autoSaveController.puzzleData[ x ][ y ].coreLifeMax = piece.coreLifeMax;
				autoSaveController.puzzleData[ x ][ y ].corePoint = piece.corePoint;
				autoSaveController.puzzleData[ x ][ y ].coreAttribute = piece.coreAttribute;
				autoSaveController.puzzleData[ x ][ y ].coreSealedAttributeType = (int)piece.coreSealedAttributeType;
				autoSaveController.puzzleData[ x ][ y ].coreChangeAttributeBaseType = piece.coreChangeAttributeBaseType;
				autoSaveController.puzzleData[ x ][ y ].coreChangeAttributeType = piece.coreChangeAttributeType;
				autoSaveController.puzzleData[ x ][ y ].coreFirstFlag = piece.coreFirstFlag;
				autoSaveController.puzzleData[ x ][ y ].corePlayerFlag = piece.corePlayerFlag;
				autoSaveController.puzzleData[ x ][ y ].freezeUserId = piece.m_freezeUserId;
				autoSaveController.puzzleData[ x ][ y ].freezeAttribute = piece.m_freezeAttribute;
				autoSaveController.puzzleData[ x ][ y ].stateDarkness = piece.stateDarkness;
				// The heal values belong to the cell, but they are saved only when a piece sits on
				// it, because empty cells stopped at the continue above.
				autoSaveController.puzzleData[ x ][ y ].heal = mas.heal;
				autoSaveController.puzzleData[ x ][ y ].healUserId = mas.healUserId;
				// The heal turns and points are saved only when the cell heals and has a parameter
				// list, as two parallel arrays. For example, three heal entries give healTurn and
				// healPoint arrays of length 3 with matching indices. Otherwise both stay as a new
				// PUZZLE_DATA holds them.
				if( mas.heal && mas.healParam != null ) {
					autoSaveController.puzzleData[ x ][ y ].healTurn = new int[ mas.healParam.Count ];
					autoSaveController.puzzleData[ x ][ y ].healPoint = new int[ mas.healParam.Count ];
					for( int k = 0; k < mas.healParam.Count; k++ ) {
						autoSaveController.puzzleData[ x ][ y ].healTurn[ k ] = mas.healParam[ k ].turn;
						autoSaveController.puzzleData[ x ][ y ].healPoint[ k ] = mas.healParam[ k ].point;
					}
				}
			}
		}
	}

	private void setSaveUnitData() {
		// One entry for every unit slot, fallen or not. The unit's state is saved with it.
		autoSaveController.unitData = new battleAutoSaveController.UNIT_DATA[ BattlePlayer.unitData.Length ];
		for( int i = 0; i < BattlePlayer.unitData.Length; i++ ) {
			autoSaveController.unitData[ i ] = new battleAutoSaveController.UNIT_DATA();
			gb2PlayerUnit unit = BattlePlayer.unitData[ i ];
			autoSaveController.unitData[ i ].state = (int)unit.state;
			autoSaveController.unitData[ i ].unitHp = unit.unitHp;
			autoSaveController.unitData[ i ].unitTotalDamage = unit.unitTotalDamage;
			autoSaveController.unitData[ i ].actionSkillUseNum = unit.actionSkillUseNum;
			autoSaveController.unitData[ i ].actionSkillEventNum = unit.actionSkillEventNum;
			autoSaveController.unitData[ i ].limitLowerHp = unit.limitLowerHp;
			autoSaveController.unitData[ i ].deadTurnCount = unit.deadTurnCount;
			autoSaveController.unitData[ i ].changeMonsterId = unit.changeMonsterId;
			autoSaveController.unitData[ i ].changeTribe = (int)unit.changeTribe;
			autoSaveController.unitData[ i ].bindTurn = unit.bindTurn;
			// Values from skillData are stored flat on the unit entry next to the unit's own
			// values.
			autoSaveController.unitData[ i ].arousalAbilityLearn = unit.skillData.arousalAbilityLearn;
			autoSaveController.unitData[ i ].arousalAbilityStepLog = unit.skillData.arousalAbilityStepLog;
			autoSaveController.unitData[ i ].arousalAbilityEventSkillId = unit.skillData.arousalAbilityEventSkillId;
			autoSaveController.unitData[ i ].arousalAbilityEventTurn = unit.skillData.arousalAbilityEventTurn;
			autoSaveController.unitData[ i ].arousalAbilityEventSuccess = unit.skillData.arousalAbilityEventSuccess;
			autoSaveController.unitData[ i ].abilityUseRevive = unit.skillData.abilityUseRevive;
			autoSaveController.unitData[ i ].actionParamUpAtk = unit.skillData.actionParamUpAtk;
			autoSaveController.unitData[ i ].actionParamUpBaseAtk = unit.skillData.actionParamUpBaseAtk;
			autoSaveController.unitData[ i ].actionParamUpAtkSkillSealed = unit.skillData.actionParamUpAtkSkillSealed;
			autoSaveController.unitData[ i ].actionParamUpChangeMonster = unit.skillData.actionParamUpChangeMonster;
			autoSaveController.unitData[ i ].actionParamDownAtk = unit.skillData.actionParamDownAtk;
			autoSaveController.unitData[ i ].actionParamAtkWeakening = unit.skillData.actionParamAtkWeakening;
			autoSaveController.unitData[ i ].actionParamUpDef = unit.skillData.actionParamUpDef;
			autoSaveController.unitData[ i ].actionParamUpBaseDef = unit.skillData.actionParamUpBaseDef;
			autoSaveController.unitData[ i ].actionParamUpDefAttackAll = unit.skillData.actionParamUpDefAttackAll;
			autoSaveController.unitData[ i ].actionParamUpDamageReverse = unit.skillData.actionParamUpDamageReverse;
			autoSaveController.unitData[ i ].actionParamParry = unit.skillData.actionParamParry;
			autoSaveController.unitData[ i ].actionParamContinueAttackNumUp = unit.skillData.actionParamContinueAttackNumUp;
			autoSaveController.unitData[ i ].actionSkillContinueId = unit.skillData.actionSkillContinueId;
			autoSaveController.unitData[ i ].actionSkillContinueNum = unit.skillData.actionSkillContinueNum;
			autoSaveController.unitData[ i ].actionSkillPatienceNum = unit.skillData.actionSkillPatienceNum;
			autoSaveController.unitData[ i ].actionSKillChargePoint = unit.skillData.actionSKillChargePoint;
			autoSaveController.unitData[ i ].actionSkillSealedTurn = unit.skillData.actionSkillSealedTurn;
			autoSaveController.unitData[ i ].actionSKillSinEngraved = unit.skillData.actionSKillSinEngraved;
			// Nested values such as the barrier, the tribe changes and the turn effects are each
			// split into one field per member.
			autoSaveController.unitData[ i ].actionSKillFixingBarrierFixingPoint = unit.skillData.actionSKillFixingBarrier.fixingPoint;
			autoSaveController.unitData[ i ].actionSKillFixingBarrierDefPoint = unit.skillData.actionSKillFixingBarrier.defPoint;
			autoSaveController.unitData[ i ].actionSKillChangeTribeTurnTribe = unit.skillData.actionSKillChangeTribeTurn.tribe;
			autoSaveController.unitData[ i ].actionSKillChangeTribeTurnNum = unit.skillData.actionSKillChangeTribeTurn.num;
			autoSaveController.unitData[ i ].actionSKillChangeTribeCountTribe = unit.skillData.actionSKillChangeTribeCount.tribe;
			autoSaveController.unitData[ i ].actionSKillChangeTribeCountNum = unit.skillData.actionSKillChangeTribeCount.num;
			autoSaveController.unitData[ i ].scoreMaxDamageValue = unit.scoreMaxDamageValue;
			autoSaveController.unitData[ i ].scoreMaxDamageSkillId = unit.scoreMaxDamageSkillId;
			autoSaveController.unitData[ i ].actionSkillCoreDamageNum = unit.skillData.actionSkillCoreDamageNum;
			autoSaveController.unitData[ i ].actionSkillPieceGuardNum = unit.skillData.actionSkillPieceGuardNum;
			autoSaveController.unitData[ i ].actionSkillPieceRefreshNum = unit.skillData.actionSkillPieceRefreshNum;
			autoSaveController.unitData[ i ].actionSkillMetamorphoseMonsterId = unit.skillData.actionSkillMetamorphoseMonsterId;
			autoSaveController.unitData[ i ].actionSkillParamDefUpTurn = unit.skillData.actionSkillParamDefUpTurn.turn;
			autoSaveController.unitData[ i ].actionSkillParamDefUpTurnPoint = unit.skillData.actionSkillParamDefUpTurn.point;
			autoSaveController.unitData[ i ].destructPowerUpTurn = unit.skillData.destructPowerUp.turn;
			autoSaveController.unitData[ i ].destructPowerUpPoint = unit.skillData.destructPowerUp.point;
			autoSaveController.unitData[ i ].chargeFlag = unit.skillData.actionSkillChargeData.chargeFlag;
			autoSaveController.unitData[ i ].chargeTurn = unit.skillData.actionSkillChargeData.chargeTurn;
			autoSaveController.unitData[ i ].chargeSkillSelect = unit.skillData.actionSkillChargeData.skillSelect;
			autoSaveController.unitData[ i ].chargeAddPieceNum = unit.skillData.actionSkillChargeData.addPieceNum;
			autoSaveController.unitData[ i ].danceFlag = unit.skillData.actionSkillDanceData.danceFlag;
			autoSaveController.unitData[ i ].danceType = unit.skillData.actionSkillDanceData.danceType;
			autoSaveController.unitData[ i ].dancePoint = unit.skillData.actionSkillDanceData.dancePoint;
			autoSaveController.unitData[ i ].danceTargetRand = unit.skillData.actionSkillDanceData.danceTargetRand;
			autoSaveController.unitData[ i ].danceAttribute = unit.skillData.actionSkillDanceData.danceAttribute;
			autoSaveController.unitData[ i ].pieceGuardPoint = unit.skillData.pieceGuard.point;
			autoSaveController.unitData[ i ].pieceGuardTurn = unit.skillData.pieceGuard.turn;
			autoSaveController.unitData[ i ].actionSkillDamageTargetTurn = unit.skillData.actionSkillDamageTargetTurn;
			autoSaveController.unitData[ i ].actionSkillTurnEndMagicSkillIndex = unit.skillData.actionSkillTurnEndMagic.skillIndex;
			autoSaveController.unitData[ i ].actionSkillTurnEndMagicPoint = unit.skillData.actionSkillTurnEndMagic.point;
			autoSaveController.unitData[ i ].actionSkillAttackSkillGroupUpFlag = unit.skillData.actionSkillAttackSkillGroupUp.flag;
			autoSaveController.unitData[ i ].actionSkillAttackSkillGroupUpGroupId = unit.skillData.actionSkillAttackSkillGroupUp.groupId;
			autoSaveController.unitData[ i ].actionSkillAttackSkillGroupUpPoint = unit.skillData.actionSkillAttackSkillGroupUp.point;
			// Entry j of abilityUseCount belongs to abilityList[j], so reading it back relies on
			// the ability list being built in the same order.
			int abilityNum = unit.skillData.abilityList.Count;
			autoSaveController.unitData[ i ].abilityUseCount = new int[ abilityNum ];
			for( int j = 0; j < abilityNum; j++ ) {
				autoSaveController.unitData[ i ].abilityUseCount[ j ] = unit.skillData.abilityList[ j ].abilityUseCount;
			}
			// Four parallel arrays, each as long as actionSkillList, with index j belonging to
			// actionSkillList[j] in each of them.
			int skillNum = unit.skillData.actionSkillList.Count;
			autoSaveController.unitData[ i ].actionSkillRestNum = new int[ skillNum ];
			autoSaveController.unitData[ i ].actionSkillLimit = new int[ skillNum ];
			autoSaveController.unitData[ i ].actionSkillUseCount = new int[ skillNum ];
			autoSaveController.unitData[ i ].actionSKillDamageUpUseCount = new int[ skillNum ];
			for( int j = 0; j < skillNum; j++ ) {
				autoSaveController.unitData[ i ].actionSkillRestNum[ j ] = unit.skillData.actionSkillList[ j ].actionSkillRestNum;
				// The bool limit is stored as 1 for true and 0 for false.
				autoSaveController.unitData[ i ].actionSkillLimit[ j ] = unit.skillData.actionSkillList[ j ].actionSkillLimit ? 1 : 0;
				autoSaveController.unitData[ i ].actionSkillUseCount[ j ] = unit.skillData.actionSkillList[ j ].actionSkillUseCount;
				autoSaveController.unitData[ i ].actionSKillDamageUpUseCount[ j ] = unit.skillData.actionSkillList[ j ].actionSKillDamageUpUseCount;
			}
			// a transformed unit keeps the skills it took (setActionSkillMetamorphose gives them back on load)
			if( unit.skillData.actionSkillMetamorphoseMonsterId > 0 ) {
				// The current skill ids are recorded only while actionSkillMetamorphoseMonsterId
				// is above zero. One id is stored per skill, in list order.
				autoSaveController.unitData[ i ].actionSkillMetamorphoseSkillIdList = new int[ skillNum ];
				for( int j = 0; j < skillNum; j++ ) {
					autoSaveController.unitData[ i ].actionSkillMetamorphoseSkillIdList[ j ] = unit.skillData.actionSkillList[ j ].actionSkillId;
				}
			} else {
				// Set to null explicitly, so a unit that is no longer transformed does not carry
				// ids from an earlier save in the same controller.
				autoSaveController.unitData[ i ].actionSkillMetamorphoseSkillIdList = null;
			}
			// The weapon's state is read through equipWeaponData's getters rather than from
			// fields.
			autoSaveController.unitData[ i ].weaponSkillRestNum = unit.equipWeaponData.getEquipSkillRestNum();
			autoSaveController.unitData[ i ].weaponSkillChargeTurn = unit.equipWeaponData.getEquipNowSkillChargeTurn();
			autoSaveController.unitData[ i ].weaponSkillChargeTurnReduceFlg = unit.equipWeaponData.checkEquipSkillChargeTurnReduceFlag();
			autoSaveController.unitData[ i ].weaponSkillLimit = unit.equipWeaponData.checkEquipSkillLimit();
		}
	}

	private void setSaveEnemyData() {
		// One entry per enemy, in enemyList order, with positionId saved alongside.
		autoSaveController.enemyData = new battleAutoSaveController.ENEMY_DATA[ enemyList.Count ];
		for( int i = 0; i < enemyList.Count; i++ ) {
			autoSaveController.enemyData[ i ] = new battleAutoSaveController.ENEMY_DATA();
			gb2Enemy enemy = enemyList[ i ];
			autoSaveController.enemyData[ i ].id = enemy.id;
			autoSaveController.enemyData[ i ].positionId = enemy.positionId;
			autoSaveController.enemyData[ i ].hp = enemy.hp;
			autoSaveController.enemyData[ i ].attackTurn = enemy.attackTurn;
			autoSaveController.enemyData[ i ].attackTurnDelayCount = enemy.attackTurnDelayCount;
			autoSaveController.enemyData[ i ].escapeTurn = enemy.escapeTurn;
			autoSaveController.enemyData[ i ].attackTarget = enemy.attackTarget;
			autoSaveController.enemyData[ i ].reviveFlag = enemy.reviveFlag;
			autoSaveController.enemyData[ i ].callFlag = enemy.callFlag;
			autoSaveController.enemyData[ i ].actionTurnFlag = enemy.actionTurnFlag;
			autoSaveController.enemyData[ i ].aiTurnPriority = enemy.aiTurnPriority;
			autoSaveController.enemyData[ i ].aiCounterPriority = enemy.aiCounterPriority;
			autoSaveController.enemyData[ i ].aiFirstPriority = enemy.aiFirstPriority;
			autoSaveController.enemyData[ i ].aiFirstCounterPriority = enemy.aiFirstCounterPriority;
			autoSaveController.enemyData[ i ].aiFirstAttackCheck = enemy.aiFirstAttackCheck;
			autoSaveController.enemyData[ i ].aiContinue = enemy.aiContinue;
			autoSaveController.enemyData[ i ].aiFinalAction = enemy.aiFinalAction;
			autoSaveController.enemyData[ i ].oldMaxRange = enemy.oldMaxRange;
			autoSaveController.enemyData[ i ].oldMinRange = enemy.oldMinRange;
			autoSaveController.enemyData[ i ].oldOptionType = enemy.oldOptionType;
			autoSaveController.enemyData[ i ].oldOptionNum = enemy.oldOptionNum;
			autoSaveController.enemyData[ i ].oldPartyNum = enemy.oldPartyNum;
			autoSaveController.enemyData[ i ].oldEnemyNum = enemy.oldEnemyNum;
			autoSaveController.enemyData[ i ].oldTargetMonsterId = enemy.oldTargetMonsterId;
			autoSaveController.enemyData[ i ].oldTargetMonsterCategoryId = enemy.oldTargetMonsterCategoryId;
			autoSaveController.enemyData[ i ].oldTargetWorldEnemyId = enemy.oldTargetWorldEnemyId;
			autoSaveController.enemyData[ i ].oldNotTargetWorldEnemyId = enemy.oldNotTargetWorldEnemyId;
			autoSaveController.enemyData[ i ].attackWeakeningTurn = enemy.attackWeakeningTurn;
			autoSaveController.enemyData[ i ].counterTurn = enemy.counterTurn;
			autoSaveController.enemyData[ i ].counterNum = enemy.counterNum;
			autoSaveController.enemyData[ i ].changeTribeTurnTribe = enemy.changeTribeTurn.tribe;
			autoSaveController.enemyData[ i ].changeTribeTurnNum = enemy.changeTribeTurn.num;
			autoSaveController.enemyData[ i ].actionSKillSinEngraved = enemy.actionSKillSinEngraved;
			autoSaveController.enemyData[ i ].delayGuardTurn = enemy.delayGuardTurn;
			autoSaveController.enemyData[ i ].attackGuardTurn = enemy.attackGuardTurn;
			autoSaveController.enemyData[ i ].extraDebuffFlag = enemy.m_extraDebuffFlag;
			autoSaveController.enemyData[ i ].extraDebuffAtkDownValue = enemy.m_extraDebuffAtkDownValue;
			autoSaveController.enemyData[ i ].extraDebuffDefDownValue = enemy.m_extraDebuffDefDownValue;
			battleAutoSaveController.ENEMY_DATA data = autoSaveController.enemyData[ i ];
			int[] point;
			int[] turn;
			int[] attribute;
			int[] tribe;
			// Each buff or debuff list becomes four parallel arrays through saveEnemyParamUp.
			saveEnemyParamUp( enemy.attackUp, out point, out turn, out attribute, out tribe );
			data.attackUpPoint = point;
			data.attackUpTurn = turn;
			data.attackUpAttribute = attribute;
			data.attackUpTribe = tribe;
			saveEnemyParamUp( enemy.defenseUp, out point, out turn, out attribute, out tribe );
			data.defenseUpPoint = point;
			data.defenseUpTurn = turn;
			data.defenseUpAttribute = attribute;
			data.defenseUpTribe = tribe;
			saveEnemyParamUp( enemy.damageUp, out point, out turn, out attribute, out tribe );
			data.damageUpPoint = point;
			data.damageUpTurn = turn;
			data.damageUpAttribute = attribute;
			data.damageUpTribe = tribe;
			// For the fixed defense and the two downs, only point and turn are kept. The attribute
			// and tribe arrays that saveEnemyParamUp also fills are dropped for these lists.
			saveEnemyParamUp( enemy.defenseFixingUp, out point, out turn, out attribute, out tribe );
			data.defenseFixingUpPoint = point;
			data.defenseFixingUpTurn = turn;
			saveEnemyParamUp( enemy.attackDown, out point, out turn, out attribute, out tribe );
			data.attackDownPoint = point;
			data.attackDownTurn = turn;
			saveEnemyParamUp( enemy.defenseDown, out point, out turn, out attribute, out tribe );
			data.defenseDownPoint = point;
			data.defenseDownTurn = turn;
		}
	}

	/// <summary>
	/// A null list gives four zero-length arrays, not nulls. For example, a list of three entries
	/// gives four arrays of length 3, where index k in each comes from _list[k].
	/// </summary>
	private void saveEnemyParamUp( List<gb2Enemy.ENEMY_PARAMUP> _list, out int[] _point, out int[] _turn, out int[] _attribute, out int[] _tribe ) {
		int num = ( _list != null ) ? _list.Count : 0;
		_point = new int[ num ];
		_turn = new int[ num ];
		_attribute = new int[ num ];
		_tribe = new int[ num ];
		for( int k = 0; k < num; k++ ) {
			_point[ k ] = _list[ k ].point;
			_turn[ k ] = _list[ k ].turn;
			_attribute[ k ] = _list[ k ].attribute;
			_tribe[ k ] = _list[ k ].tribe;
		}
	}
	#endregion

	#region 必要な時に読むオブジェクト
	/// <summary>
	/// The heal floor prefabs, read when a restored board has a heal floor and the scene gave none.
	/// </summary>
	private void loadHealBoardObject() {
		// Each prefab is loaded only while its field is empty, so a prefab the scene assigned is
		// kept and repeated calls do not load it again. Resources.Load gives null when no asset is
		// at the path, and the as cast gives null when the asset is not a GameObject, so a field
		// can still be null afterwards.
		if( pieceHealFloorPrefab == null ) {
			pieceHealFloorPrefab = Resources.Load( "Quest/effect/PieceHealFloor" ) as GameObject;
		}
		if( pieceHealFloorEnemyPrefab == null ) {
			pieceHealFloorEnemyPrefab = Resources.Load( "Quest/effect/PieceHealFloorEnemy" ) as GameObject;
		}
		if( pieceHealFloorEffectPrefab == null ) {
			pieceHealFloorEffectPrefab = Resources.Load( "Quest/effect/PieceHealFloorEffect" ) as GameObject;
		}
	}

	/// <summary>
	/// The freeze prefabs, read when a restored board has a frozen piece.
	/// </summary>
	private void loadWeaponFreezeObject() {
		// Follows the same rule as the heal loader: a field is loaded only if it is null, and an
		// asset that is missing or not a GameObject leaves it null.
		if( pieceFreezeEffectPrefab == null ) {
			pieceFreezeEffectPrefab = Resources.Load( "Quest/effect/PieceFreeze" ) as GameObject;
		}
		if( pieceFreezingEffectPrefab == null ) {
			pieceFreezingEffectPrefab = Resources.Load( "Quest/effect/PieceFreezing" ) as GameObject;
		}
		if( pieceFreezeEndEffectPrefab == null ) {
			pieceFreezeEndEffectPrefab = Resources.Load( "Quest/effect/PieceFreezeEnd" ) as GameObject;
		}
	}

	/// <summary>
	/// The whirlwind prefabs, read when a restored board has a whirlwind piece.
	/// </summary>
	private void loadWeaponWhirlWindObject() {
		// Only the two whirlwind prefabs are loaded here, each on the same condition that its
		// field is still null.
		if( pieceWhirlWindEffectPrefab == null ) {
			pieceWhirlWindEffectPrefab = Resources.Load( "Quest/effect/PieceWhirlWind" ) as GameObject;
		}
		if( pieceWhirlWindEnemyEffectPrefab == null ) {
			pieceWhirlWindEnemyEffectPrefab = Resources.Load( "Quest/effect/PieceWhirlWindEnemy" ) as GameObject;
		}
	}
	#endregion
}

/*
 * Keeps a snapshot of a battle in progress as a tree of serializable plain-data classes: one
 * STAGE_DATA, one UNIT_DATA per party unit, one ENEMY_DATA per enemy, a jagged array of
 * PUZZLE_DATA for the board's cells, and one EVENT_DATA. The class has no methods, so all filling
 * and reading happens in the battle code; battleMain's continue path, for example, saves with
 * CONTINUE_END just before the next selection starts. Nested arrays are not allocated by their
 * declarations (playerWeaponCallLot is the one exception), so a new instance with no data written
 * into it holds nulls where arrays are expected.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The battle's autosave: the state of a battle in progress (the stage counters, the board, the
/// party's units, the enemies and the event points), taken at the save points of the battle and
/// read back (battleMain.setLoadSaveData) when an interrupted battle is resumed. The values are
/// plain numbers and arrays of them, so the save can be written and read as it stands.
/// </summary>
[Serializable]
public class battleAutoSaveController
{
	/// <summary>
	/// Where in the battle the state is saved.
	/// </summary>
	public enum AUTO_SAVE_POINT
	{
		SELECT_END = 0,		// ピース操作終了時
		/// <summary>
		/// battleMain saves with this point only once the post-continue board refresh has finished
		/// and its TIME_EFFECT_VALUE_LIFE wait has run out. The save therefore holds the revived
		/// party and the board with no matches, and resuming does not replay the continue.
		/// </summary>
		CONTINUE_END = 1,	// コンティニューで盤面を入れ替えた後
	};

	/// <summary>
	/// The stage: where the battle is, what it has dropped and its counters and scores.
	/// </summary>
	[Serializable]
	public class STAGE_DATA
	{
		public int stageNo;
		public int dropUserExp;
		public int dropMana;
		public int dropMonsterExp;
		public int continueCount;
		public int turnCount;
		public int skillTurnCount;
		public int deadCount;
		public int maxDamage;
		public int battleTotalDamage;
		public int maxCombo;
		public int autoCount;
		public int totalCombo;
		public bool unitSkillAllFlag;
		public bool pieceAllDeleteFlag;
		public bool setBossLastBgmFlag;
		public int unitSkillMaxPieceCount;
		public int coreBreakMaxPieceCount;
		public int refreshMaxPieceCount;
		public int poisonDeletePieceCount;
		public int paralysisNumDeletePieceCount;
		public int brainwashingNumDeletePieceCount;
		public int finalWaveTurnCount;
		public int recoverSkillCount;
		public int allCoreBreakPieceCount;
		public int allRefreshPieceCount;
		/// <summary>
		/// This array and the other STAGE_DATA arrays are null on a new instance, except
		/// playerWeaponCallLot. A reader of a save that never had them written must check each one
		/// for null before using its Length.
		/// </summary>
		public int[] floorContinueNum;
		public int[] enemyEscapeList;
		public int[] deadEnemyDataIndex;
		public int[] deadEnemyPositionId;
		public float[] deadEnemyLocalX;
		public float[] deadEnemyLocalY;
		public int scoreEventUnitTotalHp;
		public int[] scoreEventDataOverKillPoint;
		public int[] scoreEventDataOverKillEnemyHp;
		public int[] scoreEventDataTurnNum;
		public int[] scoreEventDataDamagePoint;
		public int[] scoreEventDataComboNum;
		public int[] scoreEventDataPieceMoveCount;
		public float[] scoreEventDataPieceOperationTime;
		public int scoreUnitTotalDamage;
		public int[] scoreBreakCoreCount;
		public int[] scorePieceStatusGuard;
		public int[] scorePieceStatusRefresh;
		public int coreLvParamMaxHp;
		public int coreLvParamMaxAtk;
		public int stageWeather;
		public int gimmickTurnLimitCount;
		public int stageSaveStartBossHp;
		/// <summary>
		/// This is the only STAGE_DATA array that starts empty rather than null, so its Length can
		/// be read without a null check even if it was never filled.
		/// </summary>
		public int[] playerWeaponCallLot = new int[0];
		public int playExtraEpisodeMonsterCategoryId;
	}

	/// <summary>
	/// One unit of the party: its state and the skill effects running on it.
	/// </summary>
	[Serializable]
	public class UNIT_DATA
	{
		public int state;
		public int unitHp;
		public int unitTotalDamage;
		public int actionSkillUseNum;
		public int actionSkillEventNum;
		public int limitLowerHp;
		public int deadTurnCount;
		public int changeMonsterId;
		public int changeTribe;
		public int bindTurn;
		public bool arousalAbilityLearn;
		public int arousalAbilityStepLog;
		public int arousalAbilityEventSkillId;
		public int arousalAbilityEventTurn;
		public bool arousalAbilityEventSuccess;
		public bool abilityUseRevive;
		public int actionParamUpAtk;
		public int actionParamUpBaseAtk;
		public int actionParamUpAtkSkillSealed;
		public int actionParamUpChangeMonster;
		public int actionParamDownAtk;
		public int actionParamAtkWeakening;
		public int actionParamUpDef;
		public int actionParamUpBaseDef;
		public int actionParamUpDefAttackAll;
		public int actionParamUpDamageReverse;
		public int actionParamParry;
		public int actionParamContinueAttackNumUp;
		public int actionSkillContinueId;
		public int actionSkillContinueNum;
		public int actionSkillPatienceNum;
		public int actionSKillChargePoint;
		public int actionSkillSealedTurn;
		public bool actionSKillSinEngraved;
		public int actionSKillFixingBarrierFixingPoint;
		public int actionSKillFixingBarrierDefPoint;
		public int actionSKillChangeTribeTurnTribe;
		public int actionSKillChangeTribeTurnNum;
		public int actionSKillChangeTribeCountTribe;
		public int actionSKillChangeTribeCountNum;
		public int scoreMaxDamageValue;
		public int scoreMaxDamageSkillId;
		public int actionSkillCoreDamageNum;
		public int actionSkillPieceGuardNum;
		public int actionSkillPieceRefreshNum;
		public int actionSkillMetamorphoseMonsterId;
		/// <summary>
		/// This array is null until it is assigned, as are the other UNIT_DATA arrays below
		/// (abilityUseCount through actSKillDamageUpUseCount).
		/// </summary>
		public int[] actionSkillMetamorphoseSkillIdList;
		public int actionSkillParamDefUpTurn;
		public int actionSkillParamDefUpTurnPoint;
		public int destructPowerUpTurn;
		public int destructPowerUpPoint;
		public int[] abilityUseCount;
		public int[] attributeEnchantType;
		public int[] attributeEnchantTurn;
		public int[] attributeProtection;
		public int[] tribeProtection;
		public int weaponSkillRestNum;
		public int weaponSkillChargeTurn;
		public bool weaponSkillChargeTurnReduceFlg;
		public bool weaponSkillLimit;
		public bool chargeFlag;
		public int chargeTurn;
		public int chargeSkillSelect;
		public int chargeAddPieceNum;
		public bool danceFlag;
		public int danceType;
		public int dancePoint;
		public int danceTargetRand;
		public int danceAttribute;
		public int pieceGuardPoint;
		public int pieceGuardTurn;
		public int actionSkillDamageTargetTurn;
		public int actionSkillTurnEndMagicSkillIndex;
		public int actionSkillTurnEndMagicPoint;
		public bool actionSkillAttackSkillGroupUpFlag;
		public int actionSkillAttackSkillGroupUpGroupId;
		public int actionSkillAttackSkillGroupUpPoint;
		/// <summary>
		/// The actionSkill arrays that follow are separate fields. Nothing in this class keeps
		/// their lengths in step, so code that indexes them together has to size them together.
		/// </summary>
		public int[] actionSkillRestNum;
		public int[] actionSkillLimit;		// 1: 使用回数切れ
		public int[] actionSkillUseCount;
		public int[] actionSKillDamageUpUseCount;
	}

	/// <summary>
	/// One enemy on the floor: its state, its AI and the ups and downs on it (each kind as
	/// parallel arrays of its values).
	/// </summary>
	[Serializable]
	public class ENEMY_DATA
	{
		public int id;
		public int positionId;
		public int hp;
		public int attackTurn;
		public int attackTurnDelayCount;
		public int escapeTurn;
		public bool attackTarget;
		public bool reviveFlag;
		public bool callFlag;
		public bool actionTurnFlag;
		public int aiTurnPriority;
		public int aiCounterPriority;
		public int aiFirstPriority;
		public int aiFirstCounterPriority;
		public bool aiFirstAttackCheck;
		public bool aiContinue;
		public bool aiFinalAction;
		public int oldMaxRange;
		public int oldMinRange;
		public int oldOptionType;
		public int oldOptionNum;
		public int oldPartyNum;
		public int oldEnemyNum;
		public int oldTargetMonsterId;
		public int oldTargetMonsterCategoryId;
		public int oldTargetWorldEnemyId;
		public int oldNotTargetWorldEnemyId;
		/// <summary>
		/// Each array in ENEMY_DATA, this one included, starts null, so a new ENEMY_DATA has no
		/// effects of any kind until the writer assigns arrays.
		/// </summary>
		public int[] aiActionUsedList;
		public int[] attackUpPoint;
		public int[] attackUpTurn;
		public int[] attackUpAttribute;
		public int[] attackUpTribe;
		public int[] defenseUpPoint;
		public int[] defenseUpTurn;
		public int[] defenseUpAttribute;
		public int[] defenseUpTribe;
		public int[] defenseFixingUpPoint;
		public int[] defenseFixingUpTurn;
		public int[] damageUpPoint;
		public int[] damageUpTurn;
		public int[] damageUpAttribute;
		public int[] damageUpTribe;
		public int[] countDefenseUpPoint;
		public int[] countDefenseUpTurn;
		public int[] countAttributeDefenseUpPoint;
		public int[] countAttributeDefenseUpTurn;
		public int[] countAttributeDefenseUpAttribute;
		public int[] countTribeDefenseUpPoint;
		public int[] countTribeDefenseUpTurn;
		public int[] countTribeDefenseUpTribe;
		public int[] guardComboPoint;
		public int[] guardComboTurn;
		public int[] meteorDamage;
		public int[] meteorTurn;
		public int[] meteorAnimationId;
		public int[] meteorAttribute;
		public int[] meteorTribe;
		public int[] pieceCallPoint;
		public int[] pieceCallTurn;
		public int[] pieceCallAttribute;
		public int attackUpNumPoint;
		public int attackUpNumTurn;
		public int attackDownNumPoint;
		public int attackDownNumTurn;
		public int[] poisonStatePoint;
		public int[] poisonStateTurn;
		public int[] attackDownPoint;
		public int[] attackDownTurn;
		public int[] defenseDownPoint;
		public int[] defenseDownTurn;
		public int attackWeakeningTurn;
		public int counterTurn;
		public int counterNum;
		public int changeTribeTurnTribe;
		public int changeTribeTurnNum;
		public bool actionSKillSinEngraved;
		public int delayGuardTurn;
		public int attackGuardTurn;
		public bool extraDebuffFlag;
		public int extraDebuffAtkDownValue;
		public int extraDebuffDefDownValue;
	}

	/// <summary>
	/// One cell of the board: the piece on it (puzzleIndex -1: none) and the cell's gimmick.
	/// </summary>
	[Serializable]
	public class PUZZLE_DATA
	{
		/// <summary>
		/// The -1 default is the same "no piece" value that battleMain's board loops skip
		/// (pzlMas[x][y].pzl == -1). A PUZZLE_DATA constructed but never filled therefore reads as
		/// an empty cell, not as piece 0.
		/// </summary>
		public int puzzleIndex = -1;
		public int gimmickType;
		public bool heal;
		/// <summary>
		/// This array and healPoint are null until written, even when heal is true, so a reader
		/// must not rely on heal alone before indexing them.
		/// </summary>
		public int[] healTurn;
		public int[] healPoint;
		public int healUserId;
		public int type;
		public int conditionType;
		public int conditionPoint;
		public int conditionTurn;
		public int coreEnemyId;
		public int coreLife;
		/// <summary>
		/// battleMain draws a core piece's gauge as coreLife / coreLifeMax only when the maximum is
		/// above zero. For example, life 3 of max 4 gives a horizontal scale of 0.75, while a max
		/// of 0 leaves the gauge untouched, so both values matter for restoring the display.
		/// </summary>
		public int coreLifeMax;
		public int corePoint;
		public int coreAttribute;
		public int coreSealedAttributeType;
		public int coreChangeAttributeBaseType;
		public int coreChangeAttributeType;
		public bool coreFirstFlag;
		public bool corePlayerFlag;
		public int freezeUserId;
		public int freezeAttribute;
		public bool stateDarkness;
	}

	/// <summary>
	/// The skill event's points.
	/// </summary>
	[Serializable]
	public class EVENT_DATA
	{
		public int[] eventSkillPatternSkillIdList;
		public int skillEventBonusPoint;
	}

	public bool interruptionLoad;			// 中断データから再開した
	public int loadCount;					// 再開した回数
	public bool multiGuestCostPayment;		// マルチのゲストがライフを払った
	public bool replaceSeedFlag;			// 乱数を保存した値から続ける
	public int replaceSeedValue;
	public int saveSeed;					// 保存時の乱数
	/// <summary>
	/// This is allocated by its initializer, like eventData, so a new save always has a STAGE_DATA
	/// to write into and a reader never finds it null unless something assigns null.
	/// </summary>
	public STAGE_DATA stageData = new STAGE_DATA();
	/// <summary>
	/// The array starts with zero length. Once it is resized, each element is null until a
	/// UNIT_DATA is constructed for it, which is how C# fills new arrays of a class type; enemyData
	/// behaves the same way.
	/// </summary>
	public UNIT_DATA[] unitData = new UNIT_DATA[0];
	public ENEMY_DATA[] enemyData = new ENEMY_DATA[0];
	/// <summary>
	/// The outer array starts empty, and each inner array has to be allocated on its own, so the
	/// inner arrays may differ in length and none is created automatically. Every PUZZLE_DATA
	/// inside them is also null until it is constructed.
	/// </summary>
	public PUZZLE_DATA[][] puzzleData = new PUZZLE_DATA[0][];
	public EVENT_DATA eventData = new EVENT_DATA();
}

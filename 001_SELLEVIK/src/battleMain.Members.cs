/*
 * Holds the data that battleMain's other parts share. It has fixed sizes and timings, links to the
 * scene's objects and effect templates, slots for objects made during play, and the current step
 * of each battle sequence. It also holds wait timers and the counters and flags for input, auto
 * play, floors, skills and results. All fields are private, so only battleMain's own code reads or
 * writes them. Field initializers run when Unity creates the component. Most fields start at their
 * type's default value, while the seven board-flag grids each get a separate array from
 * newBoardFlags.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// battleMain's fields that its other parts read and write: the scene's objects and effect
/// prefabs (serialized, filled by the scene), the step of each sequence, waits, counters and flags.
/// </summary>
public partial class battleMain : MonoBehaviour {
	#region 定数
	/// <summary>
	/// The board is FIELD_WIDTH columns (pzlMas' first index) by FIELD_HEIGHT rows.
	/// </summary>
	private const int FIELD_WIDTH = 6;
	/// <summary>
	/// With FIELD_WIDTH this gives a 6 × 5 board of 30 cells. newBoardFlags sizes every grid from
	/// these two constants, so changing either one resizes all seven grids at once.
	/// </summary>
	private const int FIELD_HEIGHT = 5;
	/// <summary>
	/// Touch coordinates hold this value while nothing is touched.
	/// </summary>
	private const float NONE_TOUCH_POSITION = -1000.0f;
	/// <summary>
	/// Seconds a flying particle takes to reach its target (also the encounter flash's alpha step).
	/// </summary>
	private const float TIME_EFFECT_PARTICLE_REACH = 0.3f;
	/// <summary>
	/// Seconds between particles launched one after another, and the short scale tweens.
	/// </summary>
	private const float TIME_EFFECT_PARTICLE_DELAY = 0.1f;
	/// <summary>
	/// Seconds a damage or value label stays on screen.
	/// </summary>
	private const float TIME_EFFECT_VALUE_LIFE = 1.0f;
	/// <summary>
	/// Drops worth more experience than this show the large experience effect.
	/// </summary>
	private const int expBigBattlePoint = 1000;
	/// <summary>
	/// Depth added to an enemy hit by a player's skill, so its effects draw above the others.
	/// </summary>
	private const int playerSkillEnemyAddDepth = 10;
	/// <summary>
	/// Seconds between two steps of the floor progress meter and of the attack breath messages.
	/// </summary>
	private const float attackBreathInterval = 0.3f;
	/// <summary>
	/// Seconds one unit's attack waits after the one before it.
	/// </summary>
	private const float attackInterval = 0.25f;
	/// <summary>
	/// Frames of the boss's last BGM change fade.
	/// </summary>
	private const int bossLastBgmChangeFadeMaxCount = 10;
	/// <summary>
	/// Move distance of the floor progress meter's icon at full progress, and the progress value
	/// that is full.
	/// </summary>
	private const float progressDistanceMax = 400.0f;
	/// <summary>
	/// Both values are float constants, and const members are implicitly static. They are fixed at
	/// compile time, so they are the same for every battleMain and cannot be tuned per instance
	/// while the game runs.
	/// </summary>
	private const float progressValueMax = 100.0f;
	/// <summary>
	/// Seconds the player may move pieces in a turn before abilities extend or shorten it.
	/// </summary>
	private const float puzzleSelectTimeBase = 5.0f;
	/// <summary>
	/// PvP damage bonus in percent for each further piece and each further combo.
	/// </summary>
	private const float m_pvpPieceCoefficient = 10.0f;
	/// <summary>
	/// Both coefficients are floats, so multiplying one by an int count gives a float result
	/// without integer truncation.
	/// </summary>
	private const float m_pvpComboCoefficient = 10.0f;
	#endregion

	#region シーンのオブジェクト
	/// <summary>
	/// [SerializeField] lets Unity save and restore a private field from the scene while other
	/// classes still cannot reach it. A slot left empty in the scene is null at run time, and
	/// reading a member through it then throws.
	/// </summary>
	[SerializeField]
	private GameObject puzzleDeleteEffectRoot;
	[SerializeField]
	private GameObject centerPanel;
	[SerializeField]
	private GameObject uiObjectPanel;
	[SerializeField]
	private GameObject enemyPanel;
	[SerializeField]
	private GameObject eggPanel;
	[SerializeField]
	private GameObject unitSkillEffectParent;
	[SerializeField]
	private GameObject skillEffectBgObject;
	[SerializeField]
	private GameObject mapObject;
	/// <summary>
	/// This is typed as a component rather than a GameObject, so code reaches the texture directly
	/// without looking it up on an object.
	/// </summary>
	[SerializeField]
	private UITexture mapSprite1;
	/// <summary>
	/// This is held as its component type, so the scene can only assign an object that carries a
	/// battleMapController.
	/// </summary>
	[SerializeField]
	private battleMapController mapController;
	/// <summary>
	/// This is a Material asset, not a scene object. Any property set on it changes the shared
	/// asset itself for everything that renders with it.
	/// </summary>
	[SerializeField]
	private Material enemyBossRustMaterial;
	[SerializeField]
	private GameObject menuButtonObject;
	[SerializeField]
	private GameObject gameOverObject;
	[SerializeField]
	private GameObject resultClearObject;
	[SerializeField]
	private GameObject activityLogObj;
	[SerializeField]
	private GameObject gimmickDescriptionBoxObject;
	[SerializeField]
	private GameObject pieceNotSelectObject;
	[SerializeField]
	private GameObject multiPieceCursorObject;
	[SerializeField]
	private GameObject enemyEreaAttackTopButton;
	[SerializeField]
	private GameObject enemyEreaAttackUnderButton;
	[SerializeField]
	private GameObject weatherTypeIconObject;
	[SerializeField]
	private UISprite weatherTypeIconSprite;
	[SerializeField]
	private GameObject brotherAbilityCutinObject;
	[SerializeField]
	private GameObject brotherAbilityInfoObject;
	[SerializeField]
	private GameObject artifactCutinObject;
	[SerializeField]
	private GameObject actionSkillContinueAttackEffect;

	// エンカウント
	[SerializeField]
	private GameObject encountEffectObject;
	/// <summary>
	/// The fade object and its sprite are held as separate references. Code can switch the object
	/// on or off and also change the sprite, without finding the component first.
	/// </summary>
	[SerializeField]
	private GameObject encountFadeOutObject;
	[SerializeField]
	private UISprite encountFadeOutSprite;

	// 経験値・マナ
	[SerializeField]
	private GameObject expWindowObject;
	[SerializeField]
	private GameObject expWindowObjectBasePosition;
	[SerializeField]
	private GameObject expIconObject;
	/// <summary>
	/// The label sits beside its window and icon objects, so text can be set without a component
	/// search. The same pattern holds for the mana, gauge, turn-limit and auto label and sprite
	/// fields below.
	/// </summary>
	[SerializeField]
	private UILabel expNumLabel;
	[SerializeField]
	private GameObject manaWindowObject;
	[SerializeField]
	private GameObject manaWindowObjectBasePosition;
	[SerializeField]
	private GameObject manaIconObject;
	[SerializeField]
	private UILabel manaNumLabel;

	// フロア進行
	[SerializeField]
	private GameObject progressObject;
	[SerializeField]
	private GameObject progressObjectBasePosition;
	[SerializeField]
	private GameObject progressIconObject;

	// 制限時間ゲージ
	[SerializeField]
	private GameObject timeGaugeObject;
	[SerializeField]
	private GameObject timeGaugeMultiObject;
	[SerializeField]
	private GameObject timeGaugeBarObject;
	[SerializeField]
	private GameObject timeGaugeBarMultiObject;
	/// <summary>
	/// The bar's sprite is kept next to its GameObjects, so code can change its look directly.
	/// </summary>
	[SerializeField]
	private UISprite timeGaugeBarSprite;

	// ターン制限
	[SerializeField]
	private GameObject stageLimitTurnObject;
	[SerializeField]
	private GameObject stageLimitTurnGrowObject;
	[SerializeField]
	private UILabel stageLimitTurnLabel;

	// オート
	[SerializeField]
	private GameObject autoButtonObject;
	[SerializeField]
	private GameObject autoButtonOnObject;
	[SerializeField]
	private GameObject autoButtonOffObject;
	[SerializeField]
	private GameObject autoQuickButtonOnObject;
	[SerializeField]
	private GameObject autoQuickButtonOffObject;
	[SerializeField]
	private GameObject autoButtonDescription;
	/// <summary>
	/// This is one of the labels kept as a direct reference; text set here shows only while its
	/// GameObject is active.
	/// </summary>
	[SerializeField]
	private UILabel autoButtonDescriptionLabel;
	[SerializeField]
	private GameObject autoSelectDescription;
	[SerializeField]
	private GameObject autoSelectUnitIconObject;
	[SerializeField]
	private GameObject autoSelectUnitIconSpriteObject;

	// チュートリアル
	[SerializeField]
	private GameObject tutorialAutoHandObject;
	[SerializeField]
	private GameObject tutorialAutoHand2Object;
	[SerializeField]
	private GameObject tutorialBattleCautionObject;
	[SerializeField]
	private GameObject tutorialBattleNextObject;
	[SerializeField]
	private GameObject tutorialPieceCoverObject;
	[SerializeField]
	private GameObject tutorialSkillDescriptionObject;
	[SerializeField]
	private GameObject tutorialSkillIconEffect;
	[SerializeField]
	private UISprite tutorialSkillIconEffectSprite;

	// マルチ
	[SerializeField]
	private GameObject multiPlayerTurnInfoObject;
	[SerializeField]
	private GameObject multiPlayerOffLineInfo;
	[SerializeField]
	private UILabel multiPlayerOffLineInfoLabel;
	[SerializeField]
	private GameObject multiUserStandByObject;
	[SerializeField]
	private UILabel multiUserStandByLabel;
	[SerializeField]
	private GameObject chatButtonOnObject;
	[SerializeField]
	private GameObject emotionButtonOnObject;
	[SerializeField]
	private GameObject chatBubbleOnButton;
	[SerializeField]
	private GameObject chatBubbleOffButton;
	/// <summary>
	/// This starts as four empty slots. Unity overwrites serialized fields with the values saved in
	/// the scene, so once the scene is loaded the stored array decides the real length and
	/// contents.
	/// </summary>
	[SerializeField]
	private GameObject[] chatBubbleObjects = new GameObject[ 4 ];
	/// <summary>
	/// A disabled collider is skipped by physics raycasts. Switching this off can stop the button
	/// from taking touches while its sprites stay visible.
	/// </summary>
	[SerializeField]
	private BoxCollider multiChatButtonBoxCollider;
	[SerializeField]
	private UISprite multiChatButtonBoxSprite;
	[SerializeField]
	private UISprite multiChatButtonBoxSubSprite;
	[SerializeField]
	private UILabel multiChatButtonBoxLabel;
	/// <summary>
	/// This is the second button's collider, paired with its own sprite and label so each button's
	/// parts can be set on their own.
	/// </summary>
	[SerializeField]
	private BoxCollider multiEmotionButtonBoxCollider;
	[SerializeField]
	private UISprite multiEmotionButtonBoxSprite;
	[SerializeField]
	private UILabel multiEmotionButtonBoxLabel;

	// チャンピオンシップ
	[SerializeField]
	private GameObject championshipTimeObject;
	[SerializeField]
	private GameObject championshipCloseTimeObject;
	[SerializeField]
	private UILabel championshipCloseTimeTextLabel;
	[SerializeField]
	private GameObject championshipLoseTimeObject;
	[SerializeField]
	private GameObject championshipLoseTimeTextLabel;
	/// <summary>
	/// This is held as the tweener component, so code can replay or reset that animation without a
	/// lookup.
	/// </summary>
	[SerializeField]
	private UITweener championshipLoseTimeTween;
	[SerializeField]
	private GameObject championshipRateObject;
	[SerializeField]
	private UILabel championshipRateTextLabel;
	#endregion

	#region プレハブ
	/// <summary>
	/// Prefabs are templates. Instantiate makes independent copies of them, and these fields keep
	/// pointing at the templates themselves. Destroying a copy leaves the prefab field valid.
	/// </summary>
	[SerializeField]
	private GameObject puzzlePrefab;
	[SerializeField]
	private GameObject pieceMagicSquarePrefab;
	[SerializeField]
	private GameObject puzzleSkillMatchEffectPrefab;
	[SerializeField]
	private GameObject enemyPrefab;
	[SerializeField]
	private GameObject bossEnemyPrefab;
	[SerializeField]
	private GameObject bossSoloEnemyPrefab;
	[SerializeField]
	private GameObject BigBossEnemyPrefab;
	[SerializeField]
	private GameObject pvpEnemyPrefab;
	[SerializeField]
	private GameObject unitIconsPrefab;
	[SerializeField]
	private GameObject bossEffectPrefab;
	[SerializeField]
	private GameObject rebirthBossEffectPrefab;
	[SerializeField]
	private GameObject getExpPrefab;
	[SerializeField]
	private GameObject getExpLargePrefab;
	[SerializeField]
	private GameObject manaEffectPrefab;

	// 敵・コア
	[SerializeField]
	private GameObject enemyAngryEffectPrefab;
	[SerializeField]
	private GameObject enemyCoreAttackEffectPrefab;
	[SerializeField]
	private GameObject enemyCoreDefenseEffectPrefab;
	[SerializeField]
	private GameObject enemyCoreHealEffectPrefab;
	[SerializeField]
	private GameObject enemySkillChangeUnitEffectPrefab;
	[SerializeField]
	private GameObject enemySkillDestructPrefab;
	[SerializeField]
	private GameObject coreBreakNormalEffectParticlePrefab;
	[SerializeField]
	private GameObject coreBreakRegularEffectParticlePrefab;
	[SerializeField]
	private GameObject coreBreakStrongEffectParticlePrefab;
	[SerializeField]
	private GameObject coreSilenceEffectParticlePrefab;
	[SerializeField]
	private GameObject guardEffectParticlePrefab;

	// ピース
	[SerializeField]
	private GameObject piecePoison1EffectPrefab;
	[SerializeField]
	private GameObject piecePoison2EffectPrefab;
	[SerializeField]
	private GameObject piecePoison3EffectPrefab;
	[SerializeField]
	private GameObject pieceBrainWash1EffectPrefab;
	[SerializeField]
	private GameObject pieceBrainWash2EffectPrefab;
	[SerializeField]
	private GameObject pieceBrainWash3EffectPrefab;
	[SerializeField]
	private GameObject pieceParalysis1EffectPrefab;
	[SerializeField]
	private GameObject pieceParalysis2EffectPrefab;
	[SerializeField]
	private GameObject pieceParalysis3EffectPrefab;
	[SerializeField]
	private GameObject piecePoisonEnemyEffectPrefab;
	[SerializeField]
	private GameObject piecePoisonUnitEffectPrefab;
	[SerializeField]
	private GameObject pieceRefreshEffectParticlePrefab;
	[SerializeField]
	private GameObject pieceBlindnessEffectPrefab;
	[SerializeField]
	private GameObject pieceFireEffectPrefab;
	[SerializeField]
	private GameObject pieceFreezeEffectPrefab;
	[SerializeField]
	private GameObject pieceFreezingEffectPrefab;
	[SerializeField]
	private GameObject pieceFreezeEndEffectPrefab;
	[SerializeField]
	private GameObject pieceHealFloorPrefab;
	[SerializeField]
	private GameObject pieceHealFloorEnemyPrefab;
	[SerializeField]
	private GameObject pieceHealFloorEffectPrefab;
	[SerializeField]
	private GameObject pieceWhirlWindEffectPrefab;
	[SerializeField]
	private GameObject pieceWhirlWindEnemyEffectPrefab;

	// ユニット・スキル
	[SerializeField]
	private GameObject reviveEffectPrefab;
	[SerializeField]
	private GameObject damageUpEffectPrefab;
	[SerializeField]
	private GameObject deathDamageEffectPrefab;
	[SerializeField]
	private GameObject statusUpRefreshEffectPrefab;
	[SerializeField]
	private GameObject tribeChangeEffectPrefab;
	[SerializeField]
	private GameObject unitTargetEffectPrefab;
	[SerializeField]
	private GameObject unitChargeEffectPrefab;
	[SerializeField]
	private GameObject unitAttackChargeEffectPrefab;
	[SerializeField]
	private GameObject unitCoreHealEffectPrefab;
	[SerializeField]
	private GameObject unitQuickBuffEffectPrefab;
	[SerializeField]
	private GameObject unitExtraDebuffEffectObject;
	[SerializeField]
	private GameObject arousalUnitEffectObject;
	[SerializeField]
	private GameObject brotherAbilityEffectPrefab;
	[SerializeField]
	private GameObject skillChargeEffectPrefab;
	[SerializeField]
	private GameObject skillAttackUpPrefab;
	[SerializeField]
	private GameObject skillAttackUpLoopPrefab;
	[SerializeField]
	private GameObject skillDefenseUpLoopPrefab;
	[SerializeField]
	private GameObject skillAtkDefUpLoopPrefab;
	[SerializeField]
	private GameObject skillDancePrefab;
	[SerializeField]
	private GameObject skillVacuumPrefab;
	[SerializeField]
	private GameObject skillKyojinNoChikaraPrefab;
	[SerializeField]
	private GameObject stateBindEffectPrefab;
	[SerializeField]
	private GameObject stateBindEnemyEffectPrefab;
	[SerializeField]
	private GameObject activatedSkillParticlePrefab;
	[SerializeField]
	private GameObject activatedSkillLargeParticlePrefab;
	[SerializeField]
	private GameObject activatedSkillLarge2ParticlePrefab;
	[SerializeField]
	private GameObject activatedSkill_ForeseePrefab;
	[SerializeField]
	private GameObject activatedEnemySkillParticlePrefab;
	[SerializeField]
	private GameObject activatedEnemySkillLargeParticlePrefab;
	[SerializeField]
	private GameObject activatedEnemySkillLarge2ParticlePrefab;
	[SerializeField]
	private GameObject artifactCutinEffectObject;
	[SerializeField]
	private GameObject artifactCutinEffectValueObject;

	// 武器
	[SerializeField]
	private GameObject weaponChargeEffectPrefab;
	[SerializeField]
	private GameObject weaponActivatedEffectPrefab;
	[SerializeField]
	private GameObject m_weaponSlashEffectPrefab;
	#endregion

	#region 実行中に作るオブジェクト
	/// <summary>
	/// These fields are private and carry no serialization attribute, so Unity never fills them
	/// from the scene. They start null each time the component is created and hold only what code
	/// assigns while the battle runs.
	/// </summary>
	private GameObject bossEffectObject;
	private GameObject bossBattleFontPrefab;
	private GameObject enemyCutinObject;
	private GameObject enemyCutinPlayerMonsterObject;
	private GameObject enemyCutinEnemyMonsterObject;
	private GameObject actionSkillContinueAddEffect;
	private GameObject m_enemyTransformEffectObject;
	private GameObject m_unitTransformEffectObject;
	private GameObject m_pieceDarknessEffectObject;
	private GameObject m_weatherEffectObject;
	private GameObject m_pvpFinalTurnAnimeObj;
	private GameObject pvpTradingPlacesObject;
	private Animation m_limitTurnAnimation;
	private UISprite m_dispFadeSprite;
	private UIBase monsterSkillInfoWindow;
	private Transform progressIconTransform;
	#endregion

	#region コントローラー・データ
	/// <summary>
	/// The field has the same name as its type. C# resolves battleMultiData by context, so inside
	/// this class a member access on it can reach either the field's instance members or the type's
	/// static members.
	/// </summary>
	private battleMultiData battleMultiData = new battleMultiData();
	/// <summary>
	/// This and fpsController are created together with the component, so they are not null from
	/// the start.
	/// </summary>
	private battleAutoSaveController autoSaveController = new battleAutoSaveController();
	private battleFpsController fpsController = new battleFpsController();
	/// <summary>
	/// This starts null, as do rumbleEnemyPlayer and eventSettingInfoData, until code assigns them.
	/// </summary>
	private battleRumbleData m_battleRumbleData;
	private battlePlayerData[] rumbleEnemyPlayer;
	private EventSettingInfoData eventSettingInfoData;
	/// <summary>
	/// User ids in the order they take their turns; entry 0 owns the current turn.
	/// </summary>
	private int[] turnPlayerId = new int[ 2 ];
	/// <summary>
	/// There are five slots from construction. Each one holds UNIT_ATTRIBUTE_INFO's default value
	/// until it is filled.
	/// </summary>
	private UNIT_ATTRIBUTE_INFO[] m_unitAttributeInfo = new UNIT_ATTRIBUTE_INFO[ 5 ];
	#endregion

	#region シーケンス
	/// <summary>
	/// The main sequence starts at resource loading. Every other step field in this region starts
	/// at its enum's zero value, whichever member that is, until code sets it.
	/// </summary>
	private _SEQ_PUZZLE mSeq = _SEQ_PUZZLE._SEQ_PUZZLE_RESOURCES_LOAD;
	private _SUB_SEQ_GAME_END mSubSeq;
	private _SUB_SEQ_PLAY_PUZZLE mSeqPlay;
	private _SUB_SEQ_PUZZLE_SELECT mSeqPuzzleSelect;
	private _SUB_SEQ_PUZZLE_DROP mSeqPuzzleDrop;
	private _SUB_SEQ_PUZZLE_AUTO m_seqPuzzleAuto;
	private _SUB_SEQ_NEXT_FLOOR mSeqNextFloor;
	private _SUB_SEQ_BOARD_RELOCATION mSeqBoardRelocation;
	private _SUB_SEQ_ENEMY_ACT mSeqEnemyAct;
	private _SUB_SEQ_ENEMY_COUNTER mSeqEnemyCounter;
	private _SUB_SEQ_ENEMY_FINAL_ACTION mSeqEnemyFinalAction;
	private _SUB_SEQ_MULTI_GUEST_SINGLE_MODE m_seq_guest_single;
	private _SEQ_ACTION_SKILL_CHECK mSeqActionSkillCheck;
	private _SEQ_ACTION_SKILL_CHANGE_COLOR mSeqActionSkillChangeColor;
	private _SEQ_UNIT_SILENCE mSeqUnitSilence;
	private _SEQ_ENEMY_CORE_EFFECT mSeqEnemyCoreEffect;
	private _SEQ_ENEMY_ESCAPE mSeqEnemyEscape;
	private _SEQ_ENEMY_SKILL_DESTRUCT mSeqEnemySkillDestruct;
	private _SEQ_ENEMY_SKILL_TRANSFORM m_seqEnemyTransform;
	private _SEQ_UNIT_SKILL_TRANSFORM m_seqUnitTransform;
	private _SEQ_PLAYER_ABILITY_TURN_START mSeqPlayerAbilityTurnStart;
	private _SEQ_PLAYER_ABILITY_TURN_END mSeqPlayerAbilityTurnEnd;
	private _SEQ_PLAYER_FIRST_ABILITY mSeqPlayerFirstAbility;
	private _SEQ_PLAYER_CUTIN m_seqPlayerCutin;
	private _SEQ_PLAYER_HEAL_BOARD_RECOVER m_seqPlayerHealBoardRecover;
	private _SEQ_PLAYER_PIECE_DARKNESS m_seqPlayerPieceDarkness;
	private _SEQ_PLAYER_PIECE_FREEZE_TRANS m_seqPlayerPieceFreezeTrans;
	/// <summary>
	/// As with the fields above, each sequence keeps its own step field. Advancing one sequence
	/// does not move any other.
	/// </summary>
	private _SEQ_SKILL_CONTINUE_DAMAGE mSeqSkillContinueDamage;
	private _SEQ_SKILL_TURN_END_MAGIC m_seqSkillTurnEndMagic;
	private _SEQ_FIELD_EFFECT m_seqFieldEffect;
	private _SEQ_GIMMICK_TURN_END m_seqGimmickTurnEnd;
	private _SEQ_LIMIT_TURN_START m_seqLimitTurnStart;
	private _SEQ_EXTRA_DEBUFF m_seqExtraDebuff;
	private _SEQ_EXTRA_EPISODE m_seqExtraSpisode;
	private _SEQ_ARTIFACT_CUTIN m_seqArtifactCutin;
	private _SEQ_WEAPON_START m_seqWeaponStart;
	private _SEQ_WEAPON_SLASH m_seqWeaponSlash;
	private _SEQ_SCORE_EVENT_RESULT m_seqScoreEventResult;
	private _SEQ_STAGE_SAVE_RESULT_INFO m_seqStageSaveResultInfo;
	private _SEQ_MULTI_PLAYER_OFFLINE m_seqOffLine;
	private _SEQ_PVP_DISCONNECT mSeqPvpDisconnect;
	private _SUB_SEQ_PUZZLE_TUTORIAL1 m_seqPuzzleTutorial1;
	private _SUB_SEQ_PUZZLE_TUTORIAL2 m_seqPuzzleTutorial2;
	private _SUB_SEQ_PUZZLE_TUTORIAL3 m_seqPuzzleTutorial3;
	private _SUB_SEQ_PUZZLE_TUTORIAL4 m_seqPuzzleTutorial4;
	private _SUB_SEQ_PUZZLE_TUTORIAL5 m_seqPuzzleTutorial5;
	private _SUB_SEQ_PUZZLE_TUTORIAL_AUTO_OFF m_seqPuzzleTutorialAutoOff;
	private _SUB_SEQ_PUZZLE_TUTORIAL_SKILL m_seqPuzzleTutorialSkill;
	private _SUB_SEQ_TUTORIAL_TRANS_START m_seqTutorialTransStart;
	private _SUB_SEQ_TUTORIAL_TRANS_SKILL m_seqTutorialTransSkill;
	private _SUB_SEQ_TUTORIAL_TRANS_FLOOR1_END m_seqTutorialTransFloor1End;
	private _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_START m_seqTutorialTransFloor2Start;
	private _SUB_SEQ_TUTORIAL_TRANS_FLOOR2_END m_seqTutorialTransFloor2End;
	/// <summary>
	/// This is an enum, so it also starts at its zero member.
	/// </summary>
	private _TUTORIAL_PIECE_CONDITION m_tutorialPieceCondition;
	#endregion

	#region 待ち時間
	/// <summary>
	/// Every wait in this region is a float that starts at 0. Each sequence has its own timer, so
	/// one running wait does not delay another.
	/// </summary>
	private float m_fNextFloorWait;
	private float m_fPlayerAbilityTurnStartWait;
	private float m_fPlayerAbilityTurnEndWait;
	private float m_fEnemyCoreEffectWait;
	private float m_fEnemySkillDestructWait;
	private float m_fEscapeWait;
	private float m_fUnitSilenceWait;
	private float m_enemyTransformWait;
	private float m_unitTransformWait;
	private float m_playerHealBoardRecoverWait;
	private float m_playerPieceFreezeTransWait;
	private float m_gimmickWait;
	private float m_extraDebuffWait;
	private float m_artifactCutinWait;
	private float m_weaponSlashWait;
	private float m_offLineWait;
	private float m_tutorialTransSkillTime;
	private float m_autoWait;
	private float m_autoSelectWait;
	/// <summary>
	/// resultWaitTime and the waits below also start at 0 and are independent of one another.
	/// </summary>
	private float resultWaitTime;
	private float emotionWait;
	private float progressAddWait;
	private float puzzleSelectSeqWait;
	private float multiCursorDeleteWait;
	private float actionSkillContinueAttackWait;
	private float actionSkillContinueAttackEndWait;
	private float actionSkillContinueAttackHitDamageWait;
	#endregion

	#region パズル操作
	/// <summary>
	/// Both selection fields start at SELECT_MAS_INDEX's default value until a touch or auto move
	/// sets them.
	/// </summary>
	private SELECT_MAS_INDEX mSelectMas;
	private SELECT_MAS_INDEX mSelectMasBef;
	/// <summary>
	/// -1 can never be an array index, so it stands apart from every real cell or unit position.
	/// Code that indexes with these values must check first, or it throws IndexOutOfRangeException.
	/// </summary>
	private int selectBefIndex = -1;
	private int selectTargetIndex = -1;
	/// <summary>
	/// The selection timers start at 0, and their flags start false.
	/// </summary>
	private float puzzleSelectTime;
	private float puzzleSelectTimeTurnBase;
	private float puzzleMultiThinkingTime;
	private bool m_bSelectTimeStart;
	private bool m_bThinkingTimeStart;
	private bool m_puzzleSelectFlag;
	private bool m_stoneMoveFlg;
	private bool multiCursorDeleteFlag;
	private bool multiPieceNoOperate;
	private int skillMatchNum;
	private int beforeSkillMatchNum;
	/// <summary>
	/// The combo and deletion counters start at 0, and nothing here resets them between turns.
	/// </summary>
	private int pzlCombo;
	private int pzlDelCountHor;
	private int pzlDelCountVar;
	private int pzlDelCountDelete;
	private int pieceConnectHor;
	private int pieceConnectVar;
	private int checkSetCorePieceNum;
	private int pieceChargeEffectNum;
	private int pieceChargeEnemyEffectNum;
	private bool pieceUnitChargeEffectFlag;
	private bool m_bfDropFlg;
	/// <summary>
	/// Gather coordinates are floats that start at 0.
	/// </summary>
	private float pieceGatherWorldX;
	private float pieceGatherWorldY;
	private int poisonDeleteTurnPieceCount;
	/// <summary>
	/// Per board cell (pzlMas' indices) marks of the searches over the board.
	/// </summary>
	private bool[][] checkPieceTarget = newBoardFlags();
	/// <summary>
	/// Each grid calls newBoardFlags separately, so all seven are distinct arrays. Clearing or
	/// marking one, for example setting checkPzlHor[2][3], leaves checkPzlVar[2][3] and every other
	/// grid unchanged.
	/// </summary>
	private bool[][] checkPieceSkillUsed = newBoardFlags();
	private bool[][] checkPieceSkillEffect = newBoardFlags();
	private bool[][] checkPieceChange = newBoardFlags();
	private bool[][] checkPieceConnect = newBoardFlags();
	private bool[][] checkPzlHor = newBoardFlags();
	private bool[][] checkPzlVar = newBoardFlags();
	#endregion

	#region オート
	/// <summary>
	/// Every flag in this region starts false and every count starts at 0.
	/// </summary>
	private bool m_puzzleAutoFlag;
	private bool m_puzzleAutoQuickFlag;
	private int m_puzzleAutoNum;
	private int m_puzzleAutoMoveCount;
	private int m_puzzleAutoGiveUpCount;
	private int m_puzzleAutoFirstGiveUpCount;
	private bool m_autoFirstSelect;
	private bool m_autoSkillSelect;
	private bool m_autoNpcFlag;
	private int m_autoNpcAiType;
	private int m_autoNpcAiSkillPriorityIndex;
	private bool m_autoTutorialHandChange;
	private bool m_autoSKillTargetIconStartAnime;
	private int m_autoSKillTargetUnitIndex;
	private int m_autoSKillPieceMoveNum;
	private bool m_autoSelectUnitOffFlag;
	/// <summary>
	/// The enum starts at its zero member, and both piece selections start at SELECT_MAS_INDEX's
	/// default.
	/// </summary>
	private monsterMasterData.MONSTER_ATTRIBUTE m_autoTargetAttribute;
	private SELECT_MAS_INDEX m_autoSelectPiece;
	private SELECT_MAS_INDEX m_autoChangePiece;
	private int m_autoSelectPieceIndex;
	private int m_autoChangePieceIndex;
	/// <summary>
	/// The move base, position and step values are floats that start at 0.
	/// </summary>
	private float m_autoPieceMoveBaseX;
	private float m_autoPieceMoveBaseY;
	private float m_autoPieceMoveX;
	private float m_autoPieceMoveY;
	private float m_autoPieceMoveAddX;
	private float m_autoPieceMoveAddY;
	private bool autoButtonCautionFlag;
	#endregion

	#region 表示・タッチ
	/// <summary>
	/// The last state handed to changeActiveUnitTouchObject / changeActiveEnemyTouchObject, so
	/// it can be given back after a menu closes.
	/// </summary>
	private bool unitTouchActiveFlag = true;
	/// <summary>
	/// Like unitTouchActiveFlag, both color flags start true, unlike the other bools in this class,
	/// which start false.
	/// </summary>
	private bool unitTouchColorFlag = true;
	private bool enemyTouchColorFlag = true;
	private bool m_canViewMonsterInfoFlg;
	private bool monsterSkillInfoFlag;
	private bool emotionMenuOpen;
	/// <summary>
	/// This enum and m_effectType start at their zero members.
	/// </summary>
	private _EMOTION_STATE multiWinEmotionMode;
	private int multiStartEmotionId;
	private _EFFECT_TYPE m_effectType;
	private int m_baseBlackBgDepth;
	private bool encountFadeOutSwitch;
	private float encountFadeOutAlpha;
	private float encountFadeOutCount;
	/// <summary>
	/// The fade values start at 0, with the count at 0 and both flags false.
	/// </summary>
	private float bossLastBgmChangeFadeAlpha;
	private int bossLastBgmChangeFadeCount;
	private bool bossLastBgmChangeFadeFlag;
	private bool setBossLastBgmFlag;
	private float expWindowBasePositionY;
	private float manaWindowBasePositionY;
	private float progressBasePositionY;
	private float progressIconBasePostionX;
	/// <summary>
	/// The progress values are floats that start at 0.
	/// </summary>
	private float progressValue;
	private float progressValueAdd;
	private float progressValueTarget;
	private int expNum;
	private int manaNum;
	private bool expViewFlag;
	private bool playSkillAuraSe;
	private int m_artifactEffectAnimIdx;
	private int m_artifactEffectCnt;
	private int actionSkillMeteorLoadNum;
	/// <summary>
	/// This string starts null, as does gameOverTipsKey, so string code reading either one before
	/// it is assigned has to handle null.
	/// </summary>
	private string championshipTimeLocalizeText;
	/// <summary>
	/// This is a double, unlike the float timers elsewhere, so it keeps more precision for large
	/// time values.
	/// </summary>
	private double DisplayCutOffTime;
	private int TweenIndex;
	private string gameOverTipsKey;
	#endregion

	#region ステージ・フロア
	/// <summary>
	/// Stage counters start at 0 and flags at false.
	/// </summary>
	private int actEnemy;
	private int floorEnemyMax;
	private bool bossFloor;
	private bool episodeBossFloor;
	private int coreLvParamMaxHp;
	private int coreLvParamMaxAtk;
	/// <summary>
	/// The weather enum starts at its zero member until code sets it.
	/// </summary>
	private masterDataManager.WEATHER m_stageWeather;
	private bool m_weatherFloorChange;
	private bool m_floorMoveFirstTurn;
	private bool m_gimmickTurnLimit;
	private int m_gimmickTurnLimitCount;
	private int m_gimmickTurnLimitAlertTurn;
	private bool m_stageAgainFirstFloor;
	private bool m_stageAgainRockReplace;
	private bool m_stageSaveResultInfo;
	private bool m_stageSaveBossHpInfo;
	private int m_stageSaveBossHp;
	private int m_stageSaveStartBossHp;
	private int m_stageSaveBossMonsterId;
	/// <summary>
	/// Both episode indices start at -1, which matches no array position.
	/// </summary>
	private int m_extraSpisodeEnemyIndex = -1;
	private int m_extraSpisodeUnitIndex = -1;
	private int m_playExtraEpisodeMonsterCategoryId;
	private bool m_scoreEventFloorChangeFlag;
	private int skillEventBonusPoint;
	private int m_ScoreUnitTotalDamage;
	private int m_rumbleBattleTurnNum;
	/// <summary>
	/// This enum starts at its zero member, and the value beside it starts at 0.
	/// </summary>
	private PVP_REVERSAL_TYPE m_pvpReversalType;
	private int m_pvpReversalValue;
	private bool m_isPlayingChampionship;
	#endregion

	#region スキル・アビリティ
	private bool actionSkillCoreUpdate;
	private bool actionSkillPieceUpdate;
	private bool actionSkillContinueAttackUnitStart;
	/// <summary>
	/// This starts at -1, a value no unit index can take, as does m_skillTurnEndMagicTargetEnemy
	/// below.
	/// </summary>
	private int actionSkillCounterSealedUnitIndex = -1;
	private int m_checkChangeColorSkillUnitNum;
	private int m_skillTurnEndMagicPlayerNum;
	private int m_skillTurnEndMagicPlayerUnit;
	private int m_skillTurnEndMagicTargetEnemy = -1;
	private bool m_weaponDarknessPieceUsed;
	private bool turnUnitSkillAllFlag;
	/// <summary>
	/// Strongest value of each "world" ability on the field (percent), set at the battle's start.
	/// </summary>
	private int abilityWorldOfStrife;
	/// <summary>
	/// These four ints start at 0 until set.
	/// </summary>
	private int abilityWorldOfFog;
	private int abilityWorldOfProsperity;
	private int abilityWorldOfProtect;
	private int abilityWorldOfRevenge;
	#endregion

	#region 結果
	/// <summary>
	/// The result state starts at its enum's zero member, and the flags below start false.
	/// </summary>
	private _RESULT_STATE resultState;
	private bool gameOverFlag;
	private bool m_menuRetireFlg;
	private bool m_openFriendInviteFlag;
	private bool IsPostStory;
	private bool isDestroyedGameData;
	/// <summary>
	/// The step counter starts at 0.
	/// </summary>
	private int m_destroyStep;
	#endregion

	/// <summary>
	/// A FIELD_WIDTH x FIELD_HEIGHT grid of flags, one a board cell.
	/// </summary>
	private static bool[][] newBoardFlags() {
		// The method is static so that field initializers can call it, since C# forbids instance
		// members there. The outer array has FIELD_WIDTH slots, one per first index, and each slot
		// is null until the loop fills it.
		bool[][] flags = new bool[ FIELD_WIDTH ][];
		// Each first index gets its own new array of FIELD_HEIGHT falses. If a single inner array
		// were reused, every column would change together.
		for( int i = 0; i < FIELD_WIDTH; i++ ) {
			flags[ i ] = new bool[ FIELD_HEIGHT ];
		}
		// In a 6 × 5 grid, flags[5][4] is the last cell. flags[6][0] or flags[0][5] throws
		// IndexOutOfRangeException. Each call returns fresh arrays, so no two callers share a
		// grid.
		return flags;
	}
}

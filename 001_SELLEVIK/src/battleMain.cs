/*
 * Holds the shared battle state for a partial MonoBehaviour: the puzzle board array, fixed-size
 * pools of effect instance slots, two pairs of player data, per-battle counters and result values,
 * and the many working lists that other parts of the class fill and read. Most members are private
 * fields paired with get-only properties, so outside code can read counters such as TurnCount or
 * MaxCombo, but only StageNo can be set. The list and array properties return the live collections
 * rather than copies, so changes made through them reach this object. Awake keeps the screen on
 * and asks Unity to unload unreferenced assets when the component starts.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class battleMain : MonoBehaviour {
	private Vector3 timeGaugeBarVec = new Vector3( 1f, 1f, 1f );

	/// <summary>
	/// Starts at -1, which is outside any valid index range.
	/// </summary>
	private int m_topBubbleIndex = -1;


	/// <summary>
	/// Sets the length of pzl and of the delete, skill-target and colour-change effect slot arrays,
	/// so changing it resizes all four.
	/// </summary>
	private const int _PUZZLE_MAX = 30;
	/// <summary>
	/// Also sets the length of the three energy ball effect slot arrays, so each array holds 20
	/// entries.
	/// </summary>
	private const int pieceAppearLotBase = 20;
	/// <summary>
	/// Also sets the length (10) of the damage, enemy trail and enemy core marker effect slot
	/// arrays, so changing it resizes those three as well.
	/// </summary>
	private const int m_weatherPoisonDamageRatio = 10;
	/// <summary>
	/// These are static and not readonly, so the values 1 and 2 are shared by every battleMain
	/// instance and can be reassigned.
	/// </summary>
	static int m_statusWin = 1;
	static int m_statusLose = 2;
	/// <summary>
	/// Holds six values in falling order, from 600 down to 60. Readonly fixes only the array
	/// reference, so its elements can still be written.
	/// </summary>
	private static readonly int[] TweenTiming = new int[] { 600, 300, 240, 180, 120, 60 };

	// パズルのテクスチャ
	[SerializeField]
	private Texture[] pieceEffectTexture = new Texture[ 5 ];
	/// <summary>
	/// Unity replaces these initializers with the serialized inspector arrays when it loads the
	/// component, so the lengths used at run time come from the scene or prefab.
	/// </summary>
	[SerializeField]
	private UISprite[] tutorialPieceCoverSprite = new UISprite[ 5 ];

	// パズルクラス
	private gb2Puzzle[] pzl = new gb2Puzzle[ _PUZZLE_MAX ];
	/// <summary>
	/// This jagged array has no initializer, so it is null until something assigns it. PzlMas
	/// returns it unchanged, null included.
	/// </summary>
	private PUZZLE_MAS[][] pzlMas;

	// --------------------------------
	private Vector2 touchStart = new Vector2( 0, 0 );           // tap, drag開始
	private Vector2 touchDown = new Vector2( 0, 0 );
	private Vector2 touchEnd = new Vector2( 0, 0 );           // tap, drag終了

	/// <summary>
	/// BattlePlayer, BattleEnemyPlayer and UnitData read the turn-prefixed pair.
	/// getBattleEnemyPlayer searches only the plain battlePlayer and battleEnemyPlayer pair, so the
	/// two pairs can refer to different players.
	/// </summary>
	private battlePlayerData turnBattlePlayer;
	private battlePlayerData turnBattleEnemyPlayer;
	private battlePlayerData battlePlayer;
	private battlePlayerData battleEnemyPlayer;

	[SerializeField]
	private GameObject[] unitObjArray = new GameObject[ 4 ];

	private List<gb2Enemy> enemyList = new List<gb2Enemy>();
	private List<int> enemyEscapeList = new List<int>();

	public gb2Puzzle[] Pzl { get { return pzl;} }
	public PUZZLE_MAS[][] PzlMas { get { return pzlMas; } }
	public battlePlayerData BattlePlayer { get { return this.turnBattlePlayer; } }
	public battlePlayerData BattleEnemyPlayer { get { return this.turnBattleEnemyPlayer; } }

	/// <summary>
	/// Returns the first stored player whose playerUserId differs from the argument, checking
	/// battlePlayer before battleEnemyPlayer and skipping nulls. With ids 100 and 200, passing 100
	/// fails the first check and returns battleEnemyPlayer. Passing 300 returns battlePlayer. If
	/// both ids equal the argument, or both players are null, it returns null.
	/// </summary>
	public battlePlayerData getBattleEnemyPlayer( int _playerId ) {
		if ( this.battlePlayer != null && this.battlePlayer.playerUserId != _playerId ) {
			return this.battlePlayer;
		}
		if ( this.battleEnemyPlayer != null && this.battleEnemyPlayer.playerUserId != _playerId ) {
			return this.battleEnemyPlayer;
		}
		return null;
	}

	/// <summary>
	/// This reads through BattlePlayer, so turnBattlePlayer must be set first; otherwise the member
	/// access throws NullReferenceException.
	/// </summary>
	public gb2PlayerUnit[] UnitData { get { return this.BattlePlayer.unitData; } }

	/// <summary>
	/// Both properties hand out the list objects themselves, so callers that add or remove entries
	/// change this battle's state.
	/// </summary>
	public List<gb2Enemy> EnemyList { get { return this.enemyList; } }
	public List<int> EnemyEscapeList { get { return this.enemyEscapeList; } }

	/// <summary>
	/// Each array gives one effect kind a fixed number of slots, set by its length. The elements
	/// start at the default value of EFFECT_INS_DATA until they are filled.
	/// </summary>
	private EFFECT_INS_DATA[] deleteEffectData = new EFFECT_INS_DATA[ _PUZZLE_MAX ];
	private EFFECT_INS_DATA[] damageEffectData = new EFFECT_INS_DATA[ m_weatherPoisonDamageRatio ];
	private EFFECT_INS_DATA[] criticalEffectData = new EFFECT_INS_DATA[5];
	private EFFECT_INS_DATA[] energyBallSmallEffectData = new EFFECT_INS_DATA[ pieceAppearLotBase ];
	private EFFECT_INS_DATA[] energyBallMediumEffectData = new EFFECT_INS_DATA[ pieceAppearLotBase ];
	private EFFECT_INS_DATA[] energyBallLargeEffectData = new EFFECT_INS_DATA[ pieceAppearLotBase ];
	private EFFECT_INS_DATA[] skillTargetEffectData = new EFFECT_INS_DATA[ _PUZZLE_MAX ];
	private EFFECT_INS_DATA[] enemyStartEffectData = new EFFECT_INS_DATA[5];
	private EFFECT_INS_DATA[] enemyTrailEffectData = new EFFECT_INS_DATA[ m_weatherPoisonDamageRatio ];
	private EFFECT_INS_DATA[] enemyCoreMarkerEffectData = new EFFECT_INS_DATA[ m_weatherPoisonDamageRatio ];
	private EFFECT_INS_DATA[] pieceChangeColorEffectData = new EFFECT_INS_DATA[ _PUZZLE_MAX ];
	private EFFECT_INS_DATA[] cureEffectData = new EFFECT_INS_DATA[8];
	private EFFECT_INS_DATA[] cureLargeEffectData = new EFFECT_INS_DATA[8];
	private EFFECT_INS_DATA[] comboChargeEffectData = new EFFECT_INS_DATA[4];
	private EFFECT_INS_DATA[] comboObjectData = new EFFECT_INS_DATA[6];

	/// <summary>
	/// Outside code can read these values only through the get-only properties below, except
	/// stageNo, which StageNo can also set.
	/// </summary>
	private int stageNo;
	private int dropUserExp;
	private List<int> dropMonsterList = new List<int>();
	private int dropMana;
	private int dropMonsterExp;
	private int continueCount;
	
	private int turnCount;
	private int skillTurnCount;
	private int deadCount;
	private int maxDamage;
	private int battleTotalDamage;
	private int maxCombo;
	private int autoCount;
	/// <summary>
	/// floorContinueNum has no initializer, so FloorContinueNum returns null until it is assigned.
	/// </summary>
	private int[] floorContinueNum;
	private int loadCount;
	private int totalCombo;

	public int StageNo { get { return this.stageNo; } set { this.stageNo = value; } }
	public int DropUserExp { get { return this.dropUserExp; } }
	public int DropMana { get { return this.dropMana; } }
	public int DropMonsterExp { get { return this.dropMonsterExp; } }
	public int ContinueCount { get { return this.continueCount; } }
	public int TurnCount { get { return this.turnCount; } }
	public int SkillTurnCount { get { return this.skillTurnCount; } }
	public int DeadCount { get { return this.deadCount; } }
	public int MaxDamage { get { return this.maxDamage; } }
	public int BattleTotalDamage { get { return this.battleTotalDamage; } }
	public int MaxCombo { get { return this.maxCombo; } }
	public int AutoCount { get { return this.autoCount; } }
	public int[] FloorContinueNum { get { return this.floorContinueNum; } }
	public int LoadCount { get { return this.loadCount; } }
	public int TotalCombo { get { return this.totalCombo; } }

	private bool unitSkillAllFlag;

	private int unitSkillMaxPieceCount;
	private int coreBreakMaxPieceCount;
	private int coreBreakPieceCount;
	private bool pieceAllDeleteFlag;
	private int poisonDeletePieceCount;
	private int paralysisNumDeletePieceCount;
	private int brainwashingNumDeletePieceCount;
	private int finalWaveTurnCount;
	private int recoverSkillCount;
	private int allCoreBreakPieceCount;
	private int refreshMaxPieceCount;
	private int refreshPieceCount;
	private int allRefreshPieceCount;

	public bool UnitSkillAllFlag { get { return this.unitSkillAllFlag; } }

	public int UnitSkillMaxPieceCount { get { return this.unitSkillMaxPieceCount; } }
	public int CoreBreakMaxPieceCount { get { return this.coreBreakMaxPieceCount; } }
	public int CoreBreakPieceCount { get { return this.coreBreakPieceCount; } }
	public bool PieceAllDeleteFlag { get { return this.pieceAllDeleteFlag; } }
	public int PoisonDeletePieceCount { get { return this.poisonDeletePieceCount; } }
	public int ParalysisNumDeletePieceCount { get { return this.paralysisNumDeletePieceCount; } }
	public int BrainwashingNumDeletePieceCount { get { return this.brainwashingNumDeletePieceCount; } }
	public int FinalWaveTurnCount { get { return this.finalWaveTurnCount; } }
	public int RecoverSkillCount { get { return this.recoverSkillCount; } }
	public int AllCoreBreakPieceCount { get { return this.allCoreBreakPieceCount; } }
	public int RefreshMaxPieceCount { get { return this.refreshMaxPieceCount; } }
	public int RefreshPieceCount { get { return this.refreshPieceCount; } }
	public int AllRefreshPieceCount { get { return this.allRefreshPieceCount; } }

	/// <summary>
	/// These three factors, 1.0, 0.5 and 2.0, are plain instance fields rather than constants.
	/// </summary>
	private float attackCoefficientNormal = 1.0f;
	private float attackCoefficientBad = 0.5f;
	private float attackCoefficientGood = 2.0f;

	private int[] eggAppearLot = new int[5];
	private int[] pieceSealedLot = new int[5];
	private int[] stagePieceAppearLot = new int[5];

	private int[] puzzleChargeForecastNum = new int[5];


	private List<DEAD_ENEMY> deadEnemyList = new List<DEAD_ENEMY>();
	public List<DEAD_ENEMY> DeadEnemyList { get { return this.deadEnemyList; } }

	private List<battleSkillTargetData> battleSkillTargetDataList = new List<battleSkillTargetData>();
	private List<battleSkillData> battleSkillDataList = new List<battleSkillData>();
	private List<int> skillPieceTargetList = new List<int>();

	private List<COMBO_INFO> comboInfoList = new List<COMBO_INFO>();
	
	private List<int> floorEnemyList = new List<int>();
	
	/// <summary>
	/// Both target indices start at -1, outside any valid index range.
	/// </summary>
	private int lastTargetEnemy = -1;
	
	private List<ParticleSystem> targetParticles =
		new List<ParticleSystem>();
	
	private int counterTargetEnemy = -1;
	
	private int[] m_pieceConditionNum = new int[12];

	private List<int> continueChangePieceIndexList = new List<int>();

	private List<int> firePieceList = new List<int>();
	private List<int> waterPieceList = new List<int>();
	private List<int> thunderPieceList = new List<int>();
	private List<int> lightPieceList = new List<int>();
	private List<int> darkPieceList = new List<int>();
	private List<int> allPieceList = new List<int>();
	private List<int> destinationList = new List<int>();
	private List<int> corePieceList = new List<int>();
	private List<int> poisonPieceList = new List<int>();
	private List<int> brainwashingPieceList = new List<int>();
	private List<int> paralysisPieceList = new List<int>();
	private List<int> badStatusAllPieceList = new List<int>();
	private List<int> artifactRockReduceBoardIndexList = new List<int>();
	
	private List<ARTIFACT_PARTICLE_INFO> artifactParticleInfoList =
		new List<ARTIFACT_PARTICLE_INFO>();
	
	// オート回復用
	private List<autoSkillPieceData> autoSkillPieceDataList =
		new List<autoSkillPieceData>();

	/// <summary>
	/// Touch input starts enabled.
	/// </summary>
	private bool m_canTouch = true;

	private int changeEnemyIndex = -1;

	private List<int> enemyPieceTargetList = new List<int>();

	/// <summary>
	/// This public field can be written by any caller. It starts at -1, like the other indices
	/// here.
	/// </summary>
	public int coreAttackIndex = -1;

	private List<int> m_enemyAttackTargetList = new List<int>();
	private List<GameObject> m_enemyAttackAnimationObjList = new List<GameObject>();
	private List<int> m_enemyDestructList = new List<int>();

	// MapEvent用
	public List<EventSkillPatternData> eventSkillPatternList = new List<EventSkillPatternData> ();
	public List<int> eventSkillPatternSkillIdList = new List<int> ();

	// スキル別ぴーす取得数記録
	private Dictionary<int, List<int>> skillPieceIndexDict =
		new Dictionary<int, List<int>> ();

	public List<SCORE_EVENT_DATA> scoreEventDataList = new List<SCORE_EVENT_DATA>();
	/// <summary>
	/// These public arrays have fixed lengths of 7, 3 and 3 and can be written by any caller, just
	/// like the score event and drop lists around them.
	/// </summary>
	public int[] m_ScoreBreakCoreCount = new int[7];
	public int[] m_ScorePieceStatusGuard = new int[3];
	public int[] m_ScorePieceStatusRefresh = new int[3];
	public List<gb2EnemyDropData> itemDropList = new List<gb2EnemyDropData>();

	private int[] weatherPieceAppearLot = new int[5];
	/// <summary>
	/// This array runs in parallel with fieldEffectSeId: both have seven entries in the same order,
	/// and index 0 holds null here and _SOUND_SE_NONE there. One index therefore picks a resource
	/// name and its sound together, so a new entry must go into both arrays at the same position.
	/// </summary>
	private string[] fieldEffectFileName = new string[] {
		null,
		"Weather_Fire",
		"Weather_Water",
		"Weather_Tree",
		"Weather_Light",
		"Weather_Darkness",
		"Weather_Poison"
	};
	private GameSoundManager._SOUND_SE[] fieldEffectSeId = new GameSoundManager._SOUND_SE[] {
		GameSoundManager._SOUND_SE._SOUND_SE_NONE,
		GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_WEATHER_FIRE,
		GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_WEATHER_WATER,
		GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_WEATHER_TREE,
		GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_WEATHER_LIGHT,
		GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_WEATHER_DARKNESS,
		GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_WEATHER_POISON
	};
	private List<Vector2> m_stageAgainRockReplaceInfoList = new List<Vector2>();
	private List<BattleStageSaveEnemyItem> m_enemyStageAgainInfoList = new List<BattleStageSaveEnemyItem>();
	private List<BattleStageSaveDeadEnemyItem> m_deadEnemyStageAgainInfoList = new List<BattleStageSaveDeadEnemyItem>();
	private List<int> gimmickPieceTargetList = new List<int>();

	private List<int> multiOffLineUserList = new List<int>();

	private GameObject[] multiPlayerInfoName = new GameObject[4];
	private GameObject[] multiPlayerInfoTurnActive = new GameObject[4];
	private bool multiChatBubblesEnabled = true;

	private int multiWinEmotionId = 13;
	
	private Vector2 pvpPlayerComboInfoVec2 = new Vector2();
	private Vector2 pvpEnemyPlayerComboInfoVec2 = new Vector2();


	/// <summary>
	/// The transition target starts as CONFIRM until something changes it.
	/// </summary>
	private ScreenChampionship.SubScreen m_TransitionScreenType = ScreenChampionship.SubScreen.CONFIRM;

	public List<int> rumbleTurnUserIdList = new List<int>();

	private List<GameObject> m_weaponSlashEffectList = new List<GameObject>();
	private List<int> m_weaponSlashTargetList = new List<int>();

	/// <summary>
	/// NeverSleep keeps the device screen from dimming during battle input. UnloadUnusedAssets
	/// starts an asynchronous unload of assets that nothing references; this method does not wait
	/// for it to finish.
	/// </summary>
	void Awake() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Resources.UnloadUnusedAssets();
	}

}

/*
 * Holds client-side data models for a dungeon run and for several server responses: event ranking
 * scores, event push scheduling, material recommendations and a crystal shop. DungeonStartData is
 * mostly a bag of settings. Its LoadDataString and GetDataString serialize only the clear border
 * turn, the deck monsters and the floors, through the base class's push/pop work buffer, in one
 * fixed order that both methods must share. EventRankingScore builds ScoreItem and
 * ScoreDropBonusInfo objects from JSON and calls ScoreItem.ParseMainImageIds to split packed image
 * numbers. The remaining classes read a few JSON fields with defaults, and
 * SecretCrystalMerchantInfo keeps a countdown as an absolute end time in Unix seconds.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

// local data
public class DungeonStartData : LocalBaseData
{
	private int clear_border_turn;
	private int continuous;
	private int expView;
	private DungeonDeckMonster [] deck_monsters;
	private DungeonDeckMonster [] enemy_deck_monsters;
	private DungeonFloor [] floors;
	private int bossLastBgmBorder;
	private int arenaBattleId;
	private int randomSeed;
	private int turnLimit;
	private int pieceCoefficient;
	private int comboCoefficient;
	private int attackCoefficientNormal;
	private int attackCoefficientBad;
	private int attackCoefficientGood;
	private int turnChangeType;
	private int firstRefresh;
	private int firstRefreshBoarderNum;
	private int firstRefreshNum;
	private int battleLimitTurn;
	private int reversal;
	private int reversalValue1;
	private int reversalValue2;
	private int callFire;
	private int callWater;
	private int callGlass;
	private int callLight;
	private int callDark;
	private int stageAttribute;
	private int stageAttributeValue;
	private DungeonGimmickData [] gimmickData;
	private int continueDropRatio;
	private int eventItemUse;
	private int abilityHpCoefficient;
	private int brotherAbility;
	private string brotherAbilityName;
	private int[] brotherAbilityIdList;
	private string gameOverHint;
	private int weatherType;
	private int bossWeatherType;
	private Dictionary<int,List<int>> dungeonEnemySkill;
	private int m_stageLimitTurn;
	private int m_stageLimitAlertTurn;
	private int m_stageSave;
	private BattleStageSaveInfo m_stageSaveInfo;
	private int m_ctrlStageSettingBf;
	private int m_ctrlBossSettingBf;
	private int m_extraEpisodeMonsterCategoryId;

	public int ClearBorderTurn
	{
		get { return this.clear_border_turn;  }
		set { this.clear_border_turn = value; }
	}

	public int Continuous
	{
		get { return this.continuous; }
		set { this.continuous = value; }
	}

	public bool treasureBox { get; set; }

	public int ExpView
	{
		get { return this.expView;  }
		set { this.expView = value; }
	}

	public bool sendLog { get; set; }

	public DungeonDeckMonster [] DeckMonsters {
		get {
			return this.deck_monsters;
		}

		set {
			this.deck_monsters = value;
		}
	}

	public DungeonDeckMonster [] EnemyDeckMonsters {
		get {
			return this.enemy_deck_monsters;
		}

		set {
			this.enemy_deck_monsters = value;
		}
	}

	public DungeonFloor [] Floors {
		get {
			return this.floors;
		}

		set {
			this.floors = value;
		}
	}

	/// <summary>
	/// Starts as an empty dictionary from the constructor and is not written by GetDataString or
	/// read by LoadDataString.
	/// </summary>
	public Dictionary<int ,int> dungeonProgress { get; set; }

	public BattleArtifactData [] DeckArtifacts { get; set; }

	public BattleArtifactData [] EnemyDeckArtifacts { get; set; }

	public string stageName { get; set; }

	public string puzzleBoardForm { get; set; }

	public int backgroundId { get; set; }	// 未設定の場合は ０

	public string backgroundTexture { get; set; }	// 未設定の場合は空文字

	public DungeonBgmData bgm { get; set; }

	public DungeonBgmData bossBgm { get; set; }

	public DungeonBgmData bossLastBgm { get; set; }

	public DungeonBgmData episodeBossBgm { get; set; }

	public int BossLastBgmBorder
	{
		get {
			return this.bossLastBgmBorder;
		}

		set {
			this.bossLastBgmBorder = value;
		}
	}
	//ダンジョンで解放する特技　key;abilityId value:発生率
	public Dictionary<int ,DungeonUnlockAbilityData> unlockAbilityList { get; set; }
	public int eventId { get; set; }
	public List <EventSkillPatternData>eventSkillPatternList { get; set; }
	public EventSettingInfoData eventSettingInfoData { get; set; }	// ストーリーイベントではnullとなる
	// vvvvvvvv BATTLE SETTINGS vvvvvvvv
	public int ArenaBattleId { get { return this.arenaBattleId; } set { this.arenaBattleId = value; } }
	public int RandomSeed { get { return this.randomSeed; } set { this.randomSeed = value; } }				// 乱数初期化用シード
	public int TurnLimit { get { return this.turnLimit; } set { this.turnLimit = value; } }				// ターン制限
	public int PieceCoefficient { get { return this.pieceCoefficient; } set { this.pieceCoefficient = value; } }		// 消したドロップの数によるダメージ倍率
	public int ComboCoefficient { get { return this.comboCoefficient; } set { this.comboCoefficient = value; } }		// コンボ数によるダメージ倍率
	public int AttackCoefficientNormal { get { return this.attackCoefficientNormal; } set { this.attackCoefficientNormal = value; } }	// 通常勝利の(ダメージ倍率)
	public int AttackCoefficientBad { get { return this.attackCoefficientBad; } set { this.attackCoefficientBad = value; } }	// 耐久勝利の(ダメージ倍率)
	public int AttackCoefficientGood { get { return this.attackCoefficientGood; } set { this.attackCoefficientGood = value; } }	// 完全勝利の(ダメージ倍率)
	public int TurnChangeType { get { return this.turnChangeType; } set { this.turnChangeType = value; } }			// ターン切替方法(DungeonTurnChangeTypeのenumを参照)
	public int FirstRefresh { get { return this.firstRefresh; } set { this.firstRefresh = value; } }			// 最初の1回目以降の盤面回復有無
	public int FirstRefreshBoarderNum { get { return this.firstRefreshBoarderNum; } set { this.firstRefreshBoarderNum = value; } }	// 最初の1回目以降の盤面回復間隔
	public int FirstRefreshNum { get { return this.firstRefreshNum; } set { this.firstRefreshNum = value; } }		// 最初の1回目の盤面回復数
	public int BattleLimitTurn { get { return this.battleLimitTurn; } set { this.battleLimitTurn = value; } }		// バトル時間制限
	public int Reversal { get { return this.reversal; } set { this.reversal = value; } }				// 盤面回復or時間制限直前に与えるダメージの起こる可能性
	public int ReversalValue1 { get { return this.reversalValue1; } set { this.reversalValue1 = value; } }			// 盤面回復or時間制限直前に与えるダメージ量の下限値
	public int ReversalValue2 { get { return this.reversalValue2; } set { this.reversalValue2 = value; } }			// 盤面回復or時間制限直前に与えるダメージ量の上限値
	public int CallFire { get { return this.callFire; } set { this.callFire = value; } }				// "火"呼び出し量
	public int CallWater { get { return this.callWater; } set { this.callWater = value; } }				// "水"呼び出し量
	public int CallGlass { get { return this.callGlass; } set { this.callGlass = value; } }				// "木"呼び出し量
	public int CallLight { get { return this.callLight; } set { this.callLight = value; } }				// "心"呼び出し量
	public int CallDark { get { return this.callDark; } set { this.callDark = value; } }				// "闇"呼び出し量
	public int StageAttribute { get { return this.stageAttribute; } set { this.stageAttribute = value; } }			// ダンジョン属性ダメージの属性(DungeonBattleStageAttributeType参照)
	public int StageAttributeValue { get { return this.stageAttributeValue; } set { this.stageAttributeValue = value; } }	// ダンジョン属性ダメージ量
	public DungeonGimmickData [] GimmickData { get { return this.gimmickData; } set { this.gimmickData = value; } }	// ギミックデータ
	// ^^^^^^^^ BATTLE SETTINGS ^^^^^^^^
	public int ContinueDropRatio { get { return this.continueDropRatio; } set { this.continueDropRatio = value; } }		// コンティニュード
	public int EventItemUse { get { return this.eventItemUse; } set { this.eventItemUse = value; } }			// アイテム使用可能フラグ
	public int AbilityHpCoefficient { get { return this.abilityHpCoefficient; } set { this.abilityHpCoefficient = value; } }	// 狂化[LV1ドラゴラ]
	//兄弟特技周りのパラメータ
	public int BrotherAbility { get { return this.brotherAbility; } set { this.brotherAbility = value; } }			// 兄弟ダンジョンで特技が使えるか
	public string BrotherAbilityName { get { return this.brotherAbilityName; } set { this.brotherAbilityName = value; } }	// 兄弟ダンジョンで使える特技リストの名前
	public int[] BrotherAbilityIdList { get { return this.brotherAbilityIdList; } set { this.brotherAbilityIdList = value; } }	// 兄弟ダンジョンで使える特技リスト
	public string GameOverHint { get { return this.gameOverHint; } set { this.gameOverHint = value; } }		// ゲームオーバー時に確認するサーバフラグ
	public int WeatherType { get { return this.weatherType; } set { this.weatherType = value; } }			// 降雪型
	public int BossWeatherType { get { return this.bossWeatherType; } set { this.bossWeatherType = value; } }		// BOSS用降雪型
	//敵スキル追加のためのデータ
	public Dictionary<int,List<int>> DungeonEnemySkill { get { return this.dungeonEnemySkill; } set { this.dungeonEnemySkill = value; } }	//敵キーをindexに敵ステータスを持つ

	public int StageLimitTurn
	{
		get { return this.m_stageLimitTurn; }
		set { this.m_stageLimitTurn = value; }
	}

	public int StageLimitAlertTurn
	{
		get { return this.m_stageLimitAlertTurn; }
		set { this.m_stageLimitAlertTurn = value; }
	}

	public int StageSave
	{
		get { return this.m_stageSave; }
		set { this.m_stageSave = value; }
	}

	public BattleStageSaveInfo StageSaveInfo
	{
		get { return this.m_stageSaveInfo; }
		set { this.m_stageSaveInfo = value; }
	}

	public int CtrlStageSettingBf
	{
		get { return this.m_ctrlStageSettingBf; }
		set { this.m_ctrlStageSettingBf = value; }
	}

	public int CtrlBossSettingBf
	{
		get { return this.m_ctrlBossSettingBf; }
		set { this.m_ctrlBossSettingBf = value; }
	}

	public int ExtraEpisodeMonsterCategoryId
	{
		get { return this.m_extraEpisodeMonsterCategoryId; }
		set { this.m_extraEpisodeMonsterCategoryId = value; }
	}

	/// <summary>
	/// Gives the serialized arrays empty, non-null defaults so that GetDataString works on a fresh
	/// instance, and sets the strings to empty. enemy_deck_monsters, brotherAbilityIdList and
	/// m_stageSaveInfo start null.
	/// </summary>
	public DungeonStartData() {
		this.clear_border_turn    = 0;
		this.dungeonProgress      = new Dictionary<int, int>();
		this.deck_monsters        = new DungeonDeckMonster[0];
		this.floors               = new DungeonFloor[0];
		this.gimmickData          = new DungeonGimmickData[0];
		this.callFire             = 0;
		this.callWater            = 0;
		this.callGlass            = 0;
		this.callLight            = 0;
		this.callDark             = 0;
		this.stageAttribute       = 0;
		this.stageAttributeValue  = 0;
		this.continueDropRatio    = 0;
		this.eventItemUse         = 0;
		this.abilityHpCoefficient = 0;
		this.brotherAbility       = 0;
		this.brotherAbilityName   = string.Empty;
		this.brotherAbilityIdList = null;
		this.gameOverHint         = string.Empty;
		this.weatherType          = 0;
		this.bossWeatherType      = 0;
		this.m_stageLimitTurn   = 0;
		this.m_stageLimitAlertTurn = 0;
		this.m_stageSave = 0;
		this.m_stageSaveInfo = null;
		this.m_ctrlStageSettingBf = 0;
		this.m_ctrlBossSettingBf  = 0;
		this.m_extraEpisodeMonsterCategoryId = 0;
		// Runs as the last constructor step, so the base class receives SaveDataMgr.s_cSepObj only
		// after every field default is in place.
		this.SetSepVal(SaveDataMgr.s_cSepObj);
	}

	public void DumpLog()
	{
	}

	// ダンジョン開始時にダンジョン周回中に出現する可能性がある、モンスターのＩＤリストを取得する
	public int[] GetDiscoveryMonsterIds(int floorNum)
	{
		// Collects distinct monster ids from floors 0 through floorNum inclusive, keeping the
		// order in which they are first seen. For example, floors {5,7}, {7,9}, {3} with floorNum
		// 1 give {5,7,9}. A negative floorNum yields an empty array, and a floorNum past the last
		// floor covers every floor.
		List<int> result = new List<int>();
		for(int i = 0; i < this.floors.Length; i++) {
			// The break fires only once i exceeds floorNum, so the floor at index floorNum itself
			// is still read.
			if(floorNum < i) break;
			DungeonFloorMonster [] monsters = this.floors[i].Monsters;
			for (int j = 0; j < monsters.Length; j++) {
				// List.Contains scans linearly, so an id repeated on the same or a later floor is
				// added only the first time.
				if (! result.Contains (monsters [j].MonsterId))
					result.Add (monsters [j].MonsterId);
			}
		}
		return result.ToArray();
	}

	/// <summary>
	/// Pops exactly what GetDataString pushes, in the same order: the clear border turn, then the
	/// deck monster strings, then the floor strings. Reordering either side, or adding a value to
	/// only one side, breaks the round trip. Every other property keeps its constructor default,
	/// and the method returns true without checking the input.
	/// </summary>
	public override bool LoadDataString (string strData)
	{
		// WORK データにセットする
		this.SetStringData (strData);

		// 各データ分解
		this.clear_border_turn = this.PopInt ();	// int

		// Each element is itself a serialized string that DungeonDeckMonster.LoadDataString
		// parses. The array is rebuilt at the popped length, so an empty list gives an empty,
		// non-null array.
		string [] arr_monster = this.PopStringArray ();		// DungeonDeckMonster Array
		this.deck_monsters = new DungeonDeckMonster [arr_monster.Length];
		for(int i = 0; i < arr_monster.Length; i++) {
			this.deck_monsters [i] = new DungeonDeckMonster ();
			this.deck_monsters [i].LoadDataString (arr_monster[i]);
		}

		string [] arr_floor = this.PopStringArray ();		// DungeonFloor Array

		// DungeonFloor 分解
		this.floors = new DungeonFloor [arr_floor.Length];
		// Same pattern as the deck: the floors the instance held before are replaced wholesale.
		for(int i = 0; i < arr_floor.Length; i++) {
			this.floors [i] = new DungeonFloor ();
			this.floors [i].LoadDataString (arr_floor [i]);
		}

		return true;
	}

	/// <summary>
	/// Clears the work buffer first so repeated calls do not append to an earlier result, then
	/// pushes three values in the order LoadDataString pops them. It dereferences deck_monsters and
	/// floors, so both must be non-null when this runs.
	/// </summary>
	public override string GetDataString ()
	{
		// WORK をクリア
		this.ResetWork ();

		// 各データ

		this.PushData (this.clear_border_turn);				// int

		int iArrayNum1 = this.deck_monsters.Length;
		string []data1 = new string[iArrayNum1];


		// Each monster serializes itself, and the resulting strings are pushed together as one
		// array entry.
		for (int i = 0; i < iArrayNum1 ; ++i) data1[i] = this.deck_monsters[i].GetDataString ();
		this.PushData (data1);

		iArrayNum1 = this.floors.Length;
		data1 = new string[iArrayNum1];
		for (int i = 0; i < iArrayNum1 ; ++i) data1[i] = this.floors[i].GetDataString ();
		this.PushData (data1);

		// m_oStrData is the base-class buffer that the pushes above filled after ResetWork emptied
		// it.
		return m_oStrData;
	}
}

public class DungeonUnlockAbilityData
{
	/// <summary>
	/// Both values are set only here because the setters are private, so an instance cannot change
	/// after construction.
	/// </summary>
	public DungeonUnlockAbilityData(int _abilityId,int _rate)
	{
		abilityId = _abilityId;
		rate = _rate;
	}
	public int abilityId { get; private set; }
	public int rate { get; private set; }

}


/// <summary>
/// An instance made by the parameterless constructor, or from JSON without a positive stageId, is
/// treated by DumpLog as holding no score data.
/// </summary>
public class EventRankingScore
{
	public string scoreCount_1 { get; private set; }
	public string scoreCount_2 { get; private set; }
	public string scoreCount_3 { get; private set; }
	public string calc_result1 { get; private set; }
	public string calc_result2 { get; private set; }
	public string calc_result3 { get; private set; }
	public string calc_result4 { get; private set; }
	public string calc_result5 { get; private set; }
	public string calc_result6 { get; private set; }
	public string scoreName_1 { get; private set; }
	public string scoreName_2 { get; private set; }
	public string scoreName_3 { get; private set; }
	public string scoreName_4 { get; private set; }
	public string scoreName_5 { get; private set; }
	public string scoreName_6 { get; private set; }
	/// <summary>
	/// totalScore is read from the "score" key and TotalScore from "totalScore"; the two differ
	/// only in case and hold separate values.
	/// </summary>
	public int totalScore { get; private set; }
	public int StageId { get; private set; }		// No scores data if this is 0
	public int EventType { get; private set; }
	public int TotalScore { get; private set; }
	public string TotalScoreFormat { get; private set; }
	public int BestScore { get; private set; }
	public List<ScoreItem> ScoreItems { get; private set; }
	public ScoreDropBonusInfo DropBonus { get; private set; }

	/// <summary>
	/// A null json leaves every property at its default, including ScoreItems and DropBonus as
	/// null. Otherwise each of the three score counts prefers its scoreCountN key and falls back to
	/// a second key when that value is missing or empty, ending at an empty string.
	/// </summary>
	public EventRankingScore(JSONObject json)
	{
		if( json != null )
		{
			// A null default lets IsNullOrEmpty catch an absent key; an explicitly empty
			// scoreCount1 also falls through to totalCombo.
			scoreCount_1  = json.GetString("scoreCount1", null);
			if (string.IsNullOrEmpty(scoreCount_1)) 
				scoreCount_1 = json.GetString("totalCombo",string.Empty);

			scoreCount_2  = json.GetString("scoreCount2", null);
			if (string.IsNullOrEmpty(scoreCount_2))
				scoreCount_2 = json.GetString("totalTurn",string.Empty);

			scoreCount_3  = json.GetString("scoreCount3", null);
			if (string.IsNullOrEmpty(scoreCount_3))
				scoreCount_3 = json.GetString("totalContinue",string.Empty);

			// The result strings stay null when absent, unlike the score names, which default to
			// empty.
			calc_result1  = json.GetString("result1", null);
			calc_result2  = json.GetString("result2",null);
			calc_result3  = json.GetString("result3",null);
			calc_result4  = json.GetString("result4",null);
			calc_result5  = json.GetString("result5",null);
			calc_result6  = json.GetString("result6",null);
			scoreName_1   = json.GetString("scoreName1",string.Empty);
			scoreName_2   = json.GetString("scoreName2",string.Empty);
			scoreName_3   = json.GetString("scoreName3",string.Empty);
			scoreName_4   = json.GetString("scoreName4",string.Empty);
			scoreName_5   = json.GetString("scoreName5",string.Empty);
			scoreName_6   = json.GetString("scoreName6",string.Empty);
			totalScore    = json.GetInt("score",0);
			StageId       = json.GetInt("stageId", 0);
			EventType     = json.GetInt("eventType", 0);
			TotalScore    = json.GetInt("totalScore", 0);
			BestScore     = json.GetInt("bestScore", 0);
			// This is a composite format string: "{0:n0}" prints an integer with group separators
			// and no decimals, so 12345 becomes "12,345 pt" under an en-US culture.
			TotalScoreFormat = json.GetString("totalScoreFormat", "{0:n0} pt");

			var items = json.GetJSONObject("scoreItems");
			// ScoreItems is created whenever json is non-null, so it is empty rather than null
			// when scoreItems is missing or is not an array.
			ScoreItems = new List<ScoreItem>();
			if (items != null && items.IsArray)
			{
				for (int i = 0; i < items.Count; i++)
				{
					ScoreItem item = new ScoreItem();
					item.title = items[i].GetString("title", string.Empty);
					item.score = items[i].GetInt("score", 0);
					item.finalScore = items[i].GetInt("finalScore", -1); // -1 means invalid, not yet set


					// A missing finalScore reads as -1 and is replaced by score, so score 500 with
					// no finalScore gives finalScore 500. An explicit 0 is kept because only
					// negatives are replaced.
					if (item.finalScore < 0) 
						item.finalScore = item.score;

					// Integer codes are cast straight to the enums without a range check, so an
					// unknown code becomes an unnamed enum value.
					item.soundType = (ScoreItem.SoundType) items[i].GetInt("soundType", 0);
					item.maxScore = items[i].GetInt("maxScore", -1); // -1 no max defined
					item.bonusEffect = items[i].GetFloat("bonusEffect", -1);


					item.display = (ScoreItem.DisplayType) items[i].GetInt("displayType", 0);
					item.scoreFormat = items[i].GetString("scoreFormat", "{0:n0} pt");


					var subWindow = items[i].GetJSONObject("subWindow");
					// Without a subWindow object, the sub fields and the image lists keep their
					// field defaults, which leaves mainList and the three parsed lists null.
					if (subWindow != null)
					{
						item.subDescription = subWindow.GetString("description", string.Empty);
						item.window = (ScoreItem.WindowType) subWindow.GetInt("windowType", 0);

						item.mainImageCategory = subWindow.GetInt("mainImageCategory", 1);
						item.mainList = subWindow.GetIntArray("mainImageList");
						// Must run after mainList is assigned, because it splits those packed
						// numbers and overwrites them in place.
						item.ParseMainImageIds();

						item.subImageList = subWindow.GetIntArray("subImageList");
						item.subValue = subWindow.GetInt("value", 0);
						item.subValueFormat = subWindow.GetString("valueFormat", "{0:n0}");
					}
					ScoreItems.Add(item);
				}
			}

			var dropBonus = json.GetJSONObject("dropBonusInfo");
			// A present but empty dropBonusInfo object is treated like a missing one and yields a
			// null DropBonus.
			if (dropBonus != null && dropBonus.keys != null && dropBonus.keys.Count > 0)
			{
				DropBonus = new ScoreDropBonusInfo();
				DropBonus.totalScoreBonus = dropBonus.GetInt("totalScoreBonus", 0);
				DropBonus.maxScoreBonus = dropBonus.GetInt("maxScoreBonus", 0);
				DropBonus.friendBonus = dropBonus.GetInt("friendBonus", 0);
				DropBonus.maxFriendBonus = dropBonus.GetInt("maxFriendBonus", 0);
				DropBonus.assetCategoryId = dropBonus.GetInt("assetCategoryId", 0);
				DropBonus.assetValue = dropBonus.GetInt("assetValue", 0);
				DropBonus.assetNum = dropBonus.GetInt("assetNum", 0);
				DropBonus.previousProgress = dropBonus.GetInt("previousProgress", 0);
				DropBonus.currentProgress = dropBonus.GetInt("currentProgress", 0);
				// maxProgress defaults to 1000. getReward becomes true once currentProgress
				// reaches it, as with 1000 of 1000. convertRatio is maxProgress per percent, so
				// 1000 / 100 gives 10.0.
				DropBonus.maxProgress = dropBonus.GetInt("maxProgress", 1000);
				DropBonus.getReward = (DropBonus.currentProgress >= DropBonus.maxProgress);
				DropBonus.convertRatio = DropBonus.maxProgress / 100.0f;
			}
			else
				DropBonus = null;
		}
	}

	// No Scores data
	public EventRankingScore()
	{
		// A StageId of 0 marks the instance as having no data; ScoreItems and DropBonus stay null.
		StageId = 0;		
		EventType = 0;
		totalScore = 0;
		BestScore = 0;
	}

	// server api
	public static EventRankingScore response_WORLD_END_DUNGEON(JSONObject json)
	{
		// Returns null unless rankingScore exists, is not a JSON null and has at least one key, so
		// callers must handle a null result.
		JSONObject jsonRankingScore = json.GetJSONObject("rankingScore");
		if (jsonRankingScore != null && !jsonRankingScore.IsNull &&
			jsonRankingScore.keys != null && jsonRankingScore.keys.Count > 0)
		{
			return new EventRankingScore(jsonRankingScore);
		}
		return null;
	}

	/// <summary>
	/// Logs a summary as warnings. A StageId of 0 or less stops after one no-data line, before
	/// ScoreItems is touched.
	/// </summary>
	private void DumpLog(JSONObject json)
	{
		var s = new System.Text.StringBuilder();

		s.Append("-----Score Dump Log------\n");
		if (StageId <= 0)
		{
			s.Append("score data is NULL");
			UnityEngine.Debug.LogWarning(s.ToString());
			return;
		}

		s.Append("Stage Id: " + StageId + "\n");
		s.Append("Event Type: " + EventType + "\n");
		s.Append("Total Score: " + TotalScore + "\n");
		s.Append("Best Score: " + BestScore + "\n");
		
		foreach (var item in ScoreItems)
		{
			s.Append(item.ToString() + "\n");	
		}

		if (DropBonus != null)
			s.Append(DropBonus.ToString() + "\n");


		UnityEngine.Debug.LogWarning(s.ToString());
		// The raw json is logged on its own line, so json must be non-null once StageId is
		// positive.
		UnityEngine.Debug.LogWarning("json dump: " + json.ToString());
	}
}

/// <summary>
/// A mutable per-item score row that EventRankingScore fills field by field; it does no validation
/// of its own.
/// </summary>
public class ScoreItem
{
	public string title;
	public int score;
	public int finalScore;
	public enum DisplayType
	{
		NORMAL = 0,
		GREY_OUT,
		SPECIAL
	}
	public DisplayType display;

	public enum WindowType
	{
		BASIC = 0,
		DAMAGE,
		CORE,
		STATUS_EFFECT,
		OTHER
	}

	public WindowType window;

	public enum SoundType
	{
		RAPID = 0,
		SLOW
	}
	public SoundType soundType;

	public string scoreFormat;
	public int maxScore = -1; // -1 means there isn't any defined max


	// main image window
	public float bonusEffect = -1.0f; // 0.0 ~ 1.0 
	public int mainImageCategory = 1;
	/// <summary>
	/// Holds packed image numbers from the response until ParseMainImageIds runs, which leaves each
	/// element as the number's leading remainder. The three lists below hold the split parts at
	/// matching indexes.
	/// </summary>
	public int[] mainList;
	public int[] mainImageIdList;
	public int[] mainImageExtraId1List;
	public int[] mainImageExtraId2List;

	// sub window
	public int[] subImageList;
	public int subValue;
	public string subDescription;
	public string subValueFormat;

	public ScoreItem()
	{
	}

	/// <summary>
	/// Splits each packed value from the low digits upward: the last four digits, then one digit,
	/// then four more digits, expecting 1 to remain. For 1010120003 this gives extra id 2 = 3,
	/// extra id 1 = 2, image id 101 and remainder 1. Any other remainder is logged as an error, but
	/// the parts are still stored. A null mainList returns early and leaves all three lists null.
	/// </summary>
	public void ParseMainImageIds()
	{
		if (mainList == null)
			return;

		mainImageIdList = new int[mainList.Length];
		mainImageExtraId1List = new int[mainList.Length];
		mainImageExtraId2List = new int[mainList.Length];

		for (int i = 0; i < mainList.Length; ++i)
		{
			// The input is kept so that the error log can show it after mainList[i] has been
			// divided down.
			int value = mainList[i];	// 10111002 -> (例)ベビカンＳＲ赤＋2

			mainImageExtraId2List[i] = mainList[i] % 10000;	// 1002
			mainList[i] /= 10000;
			mainImageExtraId1List[i] = mainList[i] % 10;		// 1
			mainList[i] /= 10;
			mainImageIdList[i] = mainList[i] % 10000;			// 1011
			mainList[i] /= 10000;

			if (mainList[i] != 1)
				Debug.LogError("main image parse for value: " + value + "  does not result in 1");
		}
	}

	public override string ToString()
	{
		// Uses mainList only for its length and reads the parsed lists, so it relies on
		// ParseMainImageIds having run whenever mainList is set.
		string mainImages = string.Empty;
		if (mainList != null)
		{
			for (int i = 0; i < mainList.Length; ++i)
			{
				mainImages += "id: " + mainImageIdList[i] + "  sub1: " + mainImageExtraId1List[i] + "  sub2: " + mainImageExtraId2List[i] + "\n";
			}
		}

		string subIconString = string.Empty;
		if (subImageList != null)
		{
			for (int i = 0; i < subImageList.Length; ++i)
			{
				// A comma goes before every element except the first, so {4,9} prints as "4,9".
				if (i > 0)
					subIconString += ",";

				subIconString += subImageList[i];
			}
		}


		return "Score Item ->  Title: "     + this.title +
			"  Score: "         + this.score + 
			"  score format: "  + this.scoreFormat + 
			"  sub Value: "     + this.subValue + 
			"  sub format: "    + this.subValueFormat + 
			"  display type: "  + this.display  + 
			"   window type: "  + this.window  +
			"  mainImageCategory:  " + mainImageCategory +
			"  main image list: \n" + mainImages + 
			"  iconIdList: "    + subIconString +  
			"  subDescription: " + this.subDescription;

	}
}

/// <summary>
/// A plain holder filled by EventRankingScore; getReward and convertRatio are derived there from
/// the progress values, not read from JSON.
/// </summary>
public class ScoreDropBonusInfo
{
	public int totalScoreBonus;
	public int maxScoreBonus; // -1 means no upper limit
	public int friendBonus;
	public int maxFriendBonus; // -1 means no upper limit

	public int assetCategoryId;
	public int assetValue;
	public int assetNum;

	public int previousProgress;
	public int currentProgress;
	public int maxProgress;

	public bool getReward;
	public float convertRatio;

	public ScoreDropBonusInfo()
	{
	}

	public override string ToString()
	{
		return "ScoreDropBonusInfo ->  totalScoreBonus: "  + totalScoreBonus + 
			"  maxScoreBonus: " + maxScoreBonus + 
			"  friendBonus: " + friendBonus + 
			"  maxFriendBonus: " + maxFriendBonus + 
			"  assetCategoryId: " + assetCategoryId + 
			"  assetValue: " + assetValue + 
			"   assetNum: " + assetNum + 
			"  previousProgress: " + previousProgress + 
			"  currentProgress: " + currentProgress +  
			"   getReward: +"+ getReward;
	}

}

/// <summary>
/// Result of an event schedule push request. The parameterless form represents a failure with empty
/// texts and stage id 0.
/// </summary>
public class EventSchedulePushResult
{
	public EventSchedulePushResult()
	{
		this.successFlg = false;
		this.title = string.Empty;
		this.detail = string.Empty;
		this.needClearStageId = 0;
	}


	/// <summary>
	/// Unlike RecommendMM, this constructor does not null-check json, so it must be a parsed
	/// object.
	/// </summary>
	public EventSchedulePushResult(JSONObject json)
	{	
		// Any positive successFlg counts as success, so 2 is also true, while 0 or a negative
		// value is false.
		this.successFlg = json.GetInt("successFlg", 0) > 0;
		this.title = json.GetString("title", string.Empty);
		this.detail = json.GetString("detail", string.Empty);
		this.needClearStageId = json.GetInt("needClearStageId", 0);
	}

	public bool successFlg { get; private set; } // 0:Fail 1:Success
	public string title { get; private set; }
	public string detail { get; private set; }
	public int needClearStageId { get; private set; }
}


/// <summary>
/// The stage and push ids stay strings and default to the text "0", both when constructed empty and
/// when a key is missing.
/// </summary>
public class EventScheulePushInfo
{

	public EventScheulePushInfo()
	{
		this.stageId = "0";
		this.pushId = "0";
	}


	public EventScheulePushInfo(JSONObject json)
	{	
		this.stageId = json.GetString("stageId", "0");
		this.pushId = json.GetString("pushId", "0");
	}

	public string stageId { get; private set; } 
	public string pushId { get; private set; }
}





public class RecommendMM
{
	private int user_monster_id;				// ツールチップ表示対象ユーザーモンスターid
	private int material_drop_Stage_id;			// 素材ドロップステージid

	public RecommendMM( JSONObject json)
	{
		// A null argument or a JSON null leaves both ids at 0.
		if( json != null && ! json.IsNull  )
		{
			this.user_monster_id =  json.GetInt ("userMonsterId", 0);	
			this.material_drop_Stage_id = json.GetInt("stageId", 0);
		}
	}

	public int UserMonsterId
	{
		get { return this.user_monster_id; }
		set { this.user_monster_id = value; }
	}

	public int MaterialDropStageId
	{
		get { return this.material_drop_Stage_id; }
		set { this.material_drop_Stage_id = value; }
	}
}

// IABの情報
public class SecretCrystalMerchantInfo {
	// メインデータ
	private int merchant_shop_status;
	private int view_type;
	private int background_type;

	/// <summary>
	/// End of the countdown in whole seconds since the Unix epoch in UTC; -1 means no end time has
	/// been set.
	/// </summary>
	private int time_end = -1;
	private List<SecretCrystalMerchantItem> m_itemList;
	/// <summary>
	/// Builds an instance from an inline JSON literal but reads only status and viewType from it.
	/// BackgroundType therefore stays 0, and the item list is empty but non-null.
	/// </summary>
	public SecretCrystalMerchantInfo() {
	
		Debug.LogWarning("makign dummy merchant");
		JSONObject json = new JSONObject("{\"status\" : 1,  \"viewType\" : 1  , \"backgroundType\" : 103 , \"shopInfo\" : { \"1\":{\t\"itemCost\" : 30,\"currency\" : 980, \"itemCount\" : 100, \"description\" : \"クリスタル購入説明\", \"mes1\" : \"初心者おうえん\", \"mes2\" : \"キャンペーン\", \"mes3\" : \"通常価格100個/1,480円\" , \"mes4\" : \"初回トライアル価格\", \"mes5\" : \"100個/120円\", \"mes6\" : \"95個分無料\", \"mes7\" : \"※本来5個120円のところ\" } } }");
		this.merchant_shop_status = json.GetInt("status", 0);
		this.view_type = json.GetInt("viewType", 0);

		this.m_itemList = new List<SecretCrystalMerchantItem>();
	}

	public SecretCrystalMerchantInfo(JSONObject json)
	{
		// メインデータ
		this.merchant_shop_status = json.GetInt("status", 0);
		this.view_type = json.GetInt("viewType", 0);
		this.background_type = json.GetInt("backgroundType", 0);
		int errorCode = json.GetInt("errorCode", 0);

		// With status 0 the constructor logs the error code and returns before creating the list,
		// so ItemList stays null, and AddItem throws until a list is assigned.
		if(this.merchant_shop_status == 0)
		{
			Debug.Log("Shop miss, reason: " + errorCode);
			return;
		}

		JSONObject shopInfo = json.GetJSONObject("shopInfo");
		this.m_itemList = new List<SecretCrystalMerchantItem>();
		// Each shopInfo key becomes one item, in key order. An item carrying its own
		// backgroundType overrides the top-level value, and when several items carry one, the last
		// one processed wins.
		if (shopInfo != null && shopInfo.keys != null) {
			foreach (string key in shopInfo.keys) {
				JSONObject item = shopInfo.GetJSONObject (key);
				this.m_itemList.Add(new SecretCrystalMerchantItem (item));

				if (item.HasField ("backgroundType")) {
					this.background_type = item.GetInt ("backgroundType", 0);
				}
			}
		}
	}

	public int MerchantShopStatus
	{
		get { return this.merchant_shop_status; }
		set { this.merchant_shop_status = value; }
	}

	public int ViewType
	{
		get { return this.view_type; }
		set { this.view_type = value; }
	}

	public int BackgroundType
	{
		get { return this.background_type; }
		set { this.background_type = value; }
	}

	public List<SecretCrystalMerchantItem> ItemList
	{
		get { return this.m_itemList; }
		set { this.m_itemList = value;  }
	}

	public void AddItem(SecretCrystalMerchantItem item) {
		this.m_itemList.Add (item);
	}

	/// <summary>
	/// The setter stores an absolute end time, and the getter measures against the clock on every
	/// read. Setting 60 when the epoch time is 1000 stores 1060, and a read at 1030 returns 30. The
	/// value turns negative once the end passes; -1 is the unset sentinel.
	/// </summary>
	public int RemainingSecond {
		get {
			if (this.time_end == -1) {
				return -1;
			}
			// Subtracting the epoch DateTime from UtcNow gives the elapsed Unix seconds; the int
			// cast drops the fraction the same way in the getter and the setter.
			TimeSpan span = (DateTime.UtcNow - new DateTime(1970, 1, 1)); 
			return this.time_end - (int)span.TotalSeconds;
		}
		set {
			TimeSpan span = (DateTime.UtcNow - new DateTime(1970, 1, 1));
			this.time_end = (int)span.TotalSeconds + value;
		}
	}
}

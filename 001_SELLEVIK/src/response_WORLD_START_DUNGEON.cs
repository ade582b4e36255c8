/*
 * Turns the server's dungeon-start JSON into a tree of response objects, then converts that tree
 * into the runtime dungeon data used to play the stage. The root constructor reads the stage
 * settings, the deck, the floors with their enemies and enemy AI, the BGM tracks and the event
 * data. While it reads, it appends every asset-bundle entry it meets to one shared list.
 * CreateDungeonStartData then walks the same tree and calls each nested Create method to build one
 * DungeonStartData, and CreateAssetBundleVersionInfoDict collapses the collected bundle list into
 * a lookup by file name. The constructor also writes to GameManager and masterDataManager as a
 * side effect, so building the object changes shared state before either Create method runs.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the parsed response for one dungeon start; the constructor must finish before
/// CreateDungeonStartData or CreateAssetBundleVersionInfoDict is called, because both read the
/// arrays and lists it fills. Missing deck and floor data become zero-length arrays rather than
/// null, so the Create loops run zero times instead of failing.
/// </summary>
public class response_WORLD_START_DUNGEON : responseBase
{
	private int dropPuzzleType = 0;
	public int clearBorderTurn = 0;
	public int continuous = 0;
	public bool treasureBox = false;
	public int expView = 0;
	public int randomSeed = 0;
	public bool sendLog = false;
	public int continueDropRatio = 0;
	public int bossLastBgmBorder = 0;
	public int eventItemUse = 0;
	/// <summary>
	/// Keyed by the integer parsed from each key of the "unlockAbilityMonster" JSON object; each
	/// value is converted entry by entry, with the same key, in CreateDungeonStartData.
	/// </summary>
	public Dictionary<int, response_WORLD_START_DUNGEON_UNLOCK_ABILITY> unlockAbilityMonster = new Dictionary<int, response_WORLD_START_DUNGEON_UNLOCK_ABILITY>();
	public response_WORLD_START_DUNGEON_DECK_MONSTER[] deck;
	public response_WORLD_START_DUNGEON_FLOOR[] dungeonFloor;
	/// <summary>
	/// Collected in a fixed order during construction: deck monsters (including weapons), floor
	/// enemies, background, bgm, bossBgm, bossLastBgm, episodeBossBgm. The list may hold several
	/// entries for one file; CreateAssetBundleVersionInfoDict removes those repeats, and because
	/// the first entry for a name wins, this order decides which version survives.
	/// </summary>
	public List<response_GET_ASSET_BUNDLE_INFO_ITEM> assetBundleVersionList = new List<response_GET_ASSET_BUNDLE_INFO_ITEM>();

	/// <summary>
	/// Each BGM field starts as a parameterless instance whose values are -1, so
	/// CreateDungeonBgmData can be called even when the response has no such track, and the runtime
	/// receives -1 values instead of null.
	/// </summary>
	private response_WORLD_START_DUNGEON_BGM bgm = new response_WORLD_START_DUNGEON_BGM();
	private response_WORLD_START_DUNGEON_BGM bossBgm = new response_WORLD_START_DUNGEON_BGM();
	private response_WORLD_START_DUNGEON_BGM bossLastBgm = new response_WORLD_START_DUNGEON_BGM();
	private response_WORLD_START_DUNGEON_BGM episodeBossBgm = new response_WORLD_START_DUNGEON_BGM();
	/// <summary>
	/// Filled from the "dungeonProgress" object with integer keys and values that default to 0; the
	/// same dictionary instance is handed to DungeonStartData, not a copy.
	/// </summary>
	Dictionary<int, int> dungeonProgress = new Dictionary<int, int>();

	// 背景
	private string backgroundTexture;
	//イベントスキルパターンリスト
	private List<EventSkillPatternData> eventSkillPatternList = new List<EventSkillPatternData>();
	//イベント設定情報
	private EventSettingInfoData eventSettingInfoData;
	//イベントＩＤ
	private int eventId;
	//コールリスト
	private int[] callList;
	//コール炎
	private int callFire;
	//コール水
	private int callWater;
	//コール土
	private int callGlass;
	//コール光
	private int callLight;
	//コール闇
	private int callDark;

	//ステージギミック情報リスト
	public response_WORLD_START_DUNGEON_STAGE_GIMMICK[] gimmickData;

	//パートナー進化
	private int brotherAbility;
	private string brotherAbilityName;
	private int[] brotherAbilityIdList;

	//クエスト失敗ヒント
	private string gameOverHint;

	//汎用天候 0:なし　1:[status:burn]現在もっとも多く落ちている宝石属性モンスターの攻撃力/防御力[rate:99]%ダウン　2:[status:freeze]現在もっとも多く落ちている宝石属性モンスターの攻撃力/防御力[rate:30]%アップ　3:[status:rain]ＨＰ自然回復　4:[status:fog]命中率[rate:90]%ダウン
	private int weatherType=0;

	//ボス戦闘用天候 0:なし　1:[status:burn]現在もっとも多く落ちている宝石属性モンスターの攻撃力/防御力[rate:99]%ダウン　2:[status:freeze]現在もっとも多く落ちている宝石属性モンスターの攻撃力/防御力[rate:30]%アップ　3:[status:rain]ＨＰ自然回復　4:[status:fog]命中率[rate:90]%ダウン
	private int bossWeatherType=0;

	//装備アビリティ
	BattleArtifactData[] m_battleArtifactDatas;

	// ダンジョン用敵キャラのスキルテーブル key:BattleEnemyStatus.enemyId_per_turn, value:EnemySkill.skillID
	private Dictionary<int, List<int>> dungeonEnemySkill;

	//制限ターン
	private int m_battleStageLimitTurn = 0;
	//制限ターン警告表示ターン
	private int m_battleStageLimitAlertTurn = 0;
	//セーブのフラグ
	private int m_battleStageSave = 0;
	//セーブ情報
	private BattleStageSaveInfo m_battleStageSaveInfo = null;

	// ダンジョン設定時の危険度
	private int m_ctrlStageSettingBf = 0;
	private int m_ctrlBossSettingBf = 0;

	private int m_extraEpisodeMonsterCategoryId = 0;

	/// <summary>
	/// Parses the whole response in one pass. Sub-objects are built by their own constructors,
	/// which also contribute their asset-bundle entries to assetBundleVersionList. A key that isn't
	/// numeric in any object whose keys are parsed with int.Parse makes the constructor throw a
	/// FormatException.
	/// </summary>
	public response_WORLD_START_DUNGEON (JSONObject json)
	{
		//ドロップ宝タイプランダム確率
		// 0:天界 1:凶角 2:通天 3:智慧 4:月兎 5:絶対魔界 6:神界 7:魔界 8:京 9:金 A:至高 B:望郷 C:遥眼 D:無限
		// E:単 F:森 G:惑 H:蒸 I:龍 J:砂
		// U:大阪 V:熱海 W:札幌 X:深海 Y:富士
		dropPuzzleType = json.GetInt ("dropPuzzleType", 0);
		//クリア保証ターン
		clearBorderTurn = json.GetInt ("clearBorderTurn", 0);
		//絶対消せるターン
		continuous = json.GetInt("continuous", 0);
		//宝の箱の表示が出来る
		treasureBox = json.GetInt ("treasureBox", 0) > 0;
		//経験値獲得量
		expView = json.GetInt ("expView", 0);
		// 乱数シード
		randomSeed = json.GetInt ("seedId", 0);
		// LN通信出力フラグ
		sendLog = json.GetInt ("sendLog", 0) > 0;
		//ドロップの属性と同じ確率
		continueDropRatio = json.GetInt("continueDropRatio", 0);
		//ボスの最終形態の攻撃を受ける巡目（下回った時に出来る）
		bossLastBgmBorder = json.GetInt("bossLastBgmBorder", 0);
		//イベントでアイテム増加が出来る
		eventItemUse = json.GetInt("eventItemUse", 0);
		//ボーダーキャンペーン倍率(1.0fで通常倍率)
		int borgCampaignBonus = json.GetInt ("borgCampaignBonus", 1);
		// Side effect outside this object: the campaign bonus is written straight to the
		// GameManager singleton and is not kept here; when the field is absent the value is 1.
		GameManager.instance.BorgCampaignBonus = borgCampaignBonus;
		JSONObject unlockAbilityMonsterObj = json.GetJSONObject("unlockAbilityMonster");
		// Both checks are needed: an absent field gives null, and a non-object value gives no
		// keys, and in either case no entries are added. Two keys that parse to the same integer,
		// for example "1" and "01", make Dictionary.Add throw.
		if (unlockAbilityMonsterObj != null && unlockAbilityMonsterObj.keys != null) {
			foreach(string  key in unlockAbilityMonsterObj.keys){
				response_WORLD_START_DUNGEON_UNLOCK_ABILITY ability = new response_WORLD_START_DUNGEON_UNLOCK_ABILITY(unlockAbilityMonsterObj.GetJSONObject(key));
				unlockAbilityMonster.Add(int.Parse(key), ability);
			}
		}

		//デッキに入ったモンスター
		JSONObject deckObj = json.GetJSONObject("deck");
		// Only a non-empty JSON array builds the deck; any other shape leaves a zero-length array.
		if (deckObj.IsArray && deckObj.Count > 0) {
			deck = new response_WORLD_START_DUNGEON_DECK_MONSTER[deckObj.Count];
			for (int i = 0; i < deckObj.Count; i++) {
				deck[i] = new response_WORLD_START_DUNGEON_DECK_MONSTER (deckObj [i]);
				// Bundle entries are appended in deck order, so for a file that appears twice the
				// earlier deck monster's entry is the one kept later.
				foreach (response_GET_ASSET_BUNDLE_INFO_ITEM info in deck [i].assetBundle) {
					assetBundleVersionList.Add (info);
				}
			}
		} else {
			deck = new response_WORLD_START_DUNGEON_DECK_MONSTER[0];
		}

		// 装備アビリティ
		List<BattleArtifactData> battleArtifactDatas = BattleArtifactData.CreateListByJson(json, false);
		// The list from BattleArtifactData.CreateListByJson is stored as an array and passed by
		// reference to DungeonStartData.DeckArtifacts.
		m_battleArtifactDatas = battleArtifactDatas.ToArray();

		//階層情報(モンスターの情報のやり取り)
		JSONObject dungeonFloorObj = json.GetJSONObject("dungeonFloor");
		// Floors are built only when the IsProperArray check on the "floorNum" field passes;
		// otherwise dungeonFloor is empty, and CreateDungeonStartData produces no floors.
		if (dungeonFloorObj.IsProperArray ("floorNum")) {
			dungeonFloor = new response_WORLD_START_DUNGEON_FLOOR[dungeonFloorObj.Count];
			for (int i = 0; i < dungeonFloorObj.Count; i++) {
				dungeonFloor [i] = new response_WORLD_START_DUNGEON_FLOOR (dungeonFloorObj [i]);
				// Each floor's list holds one bundle entry per enemy, so floors add their entries
				// after every deck entry.
				foreach (response_GET_ASSET_BUNDLE_INFO_ITEM info in dungeonFloor [i].assetBundle) {
					assetBundleVersionList.Add (info);
				}
			}
		} else {
			dungeonFloor = new response_WORLD_START_DUNGEON_FLOOR[0];
		}

		// Progress values default to 0 when a key's value can't be read as an int.
		JSONObject dungeonProgressObj = json.GetJSONObject ("dungeonProgress");
		if (dungeonProgressObj != null && dungeonProgressObj.keys != null) {
			foreach (string key in dungeonProgressObj.keys) {
				dungeonProgress.Add(int.Parse(key) , dungeonProgressObj.GetInt(key , 0));
			}
		}

		JSONObject backgroudJSon = json.GetJSONObject ("background");
		// Background is optional: without it backgroundTexture stays null, and the bundle entry is
		// added only when the nested "assetbundle" object exists.
		if (backgroudJSon != null) {
			backgroundTexture = backgroudJSon.GetString ("backgroundTexture", string.Empty);
			JSONObject assetBundleObj = backgroudJSon.GetJSONObject ("assetbundle");
			if (assetBundleObj != null) {
				assetBundleVersionList.Add (new response_GET_ASSET_BUNDLE_INFO_ITEM (assetBundleObj, false, 0));
			}
		}
		//BGM
		JSONObject bgmjson = json.GetJSONObject ("bgm");
		// The string comparison also rejects a field that is present but holds JSON null, so the
		// -1 default track set in the field initializer is kept in that case.
		if (bgmjson != null && bgmjson.ToString() != "null") {
			bgm = new response_WORLD_START_DUNGEON_BGM (bgmjson);
			foreach (response_GET_ASSET_BUNDLE_INFO_ITEM info in bgm.assetBundle) {
				assetBundleVersionList.Add (info);
			}
		}
		JSONObject bossBgmjson = json.GetJSONObject ("bossBgm");
		if (bossBgmjson != null && bossBgmjson.ToString() != "null") {
			bossBgm = new response_WORLD_START_DUNGEON_BGM (bossBgmjson);
			foreach (response_GET_ASSET_BUNDLE_INFO_ITEM info in bossBgm.assetBundle) {
				assetBundleVersionList.Add (info);
			}
		}
		JSONObject bossLastBgmjson = json.GetJSONObject ("bossLastBgm");
		if (bossLastBgmjson != null && bossLastBgmjson.ToString() != "null") {
			bossLastBgm = new response_WORLD_START_DUNGEON_BGM (bossLastBgmjson);
			foreach (response_GET_ASSET_BUNDLE_INFO_ITEM info in bossLastBgm.assetBundle) {
				assetBundleVersionList.Add (info);
			}
		}

		JSONObject episodeBossBgmJson = json.GetJSONObject ("episodeBossBgm");
		// Unlike the other three tracks, an empty object is also rejected here, so
		// "episodeBossBgm": {} keeps the -1 default rather than producing a track with bgmId 0.
		if( episodeBossBgmJson != null && episodeBossBgmJson.ToString() != "null" && !episodeBossBgmJson.IsEmpty)
		{
			episodeBossBgm = new response_WORLD_START_DUNGEON_BGM(episodeBossBgmJson);
			foreach( response_GET_ASSET_BUNDLE_INFO_ITEM info in episodeBossBgm.assetBundle)
			{
				assetBundleVersionList.Add(info);
			}
		}

		//クリソ専用スキル
		JSONObject eventCrystalSkillObj = json.GetJSONObject("eventSkillPointInfo");
		// Pattern entries are added only when the IsProperArray check on "puzzleParam" passes;
		// otherwise the list stays empty but not null.
		if(eventCrystalSkillObj!= null && eventCrystalSkillObj.IsProperArray("puzzleParam"))
		{
			for(int i = 0; i < eventCrystalSkillObj.Count; i++)
			{
				eventSkillPatternList.Add(new EventSkillPatternData(eventCrystalSkillObj[i]));
			}
		}

		//イベント設定情報
		if(json.HasField("eventSettingInfo"))
		{
			// The whole response object is passed, not the "eventSettingInfo" sub-object; the
			// field only decides whether the data is built. When it is absent eventSettingInfoData
			// stays null.
			eventSettingInfoData = new EventSettingInfoData(json);
		}
		//イベントＩＤ
		eventId = json.GetInt("eventId", 0);

		// The solo tower score container is replaced on every construction, even when "bestScore"
		// is absent, so scores held from an earlier response are dropped.
		masterDataManager.Instance.worldQuestData.soloTowerScoreData = new SoloTowerScoreData ();
		if (json.HasField ("bestScore")) {
			JSONObject bestScoreObj = json.GetJSONObject ("bestScore");
			if (bestScoreObj != null && bestScoreObj.keys != null) {
				foreach (string key in bestScoreObj.keys) {
					int bestScore = bestScoreObj.GetInt (key, 0);
					// Each key is parsed to an int and paired with its score, which is 0 when the
					// value can't be read as an int.
					masterDataManager.Instance.worldQuestData.soloTowerScoreData.AddBestScore(int.Parse(key) , bestScore);
				}
			}
		}

		//コールアビリティ情報
		callList = json.GetIntArray("pieceCall");
		// Maps the "pieceCall" array by position: index 0 to fire, 1 to water, 2 to glass, 3 to
		// light, 4 to dark. Entries past index 4 are ignored, and a short array leaves the rest at
		// 0. Example: [3,0,5] gives fire 3, water 0, glass 5, light 0, dark 0.
		for(int i = 0; i < callList.Length; i++)
		{
			if(i == 0)
			{
				callFire = callList[i];	//炎
			}
			else if(i == 1)
			{
				callWater = callList[i];//水
			}
			else if(i == 2)
			{
				callGlass = callList[i];//土
			}
			else if(i == 3)
			{
				callLight = callList[i];//光
			}
			else if(i == 4)
			{
				callDark = callList[i];//闇
			}
		}

		//パートナー進化
		brotherAbility = json.GetInt("brotherAbility", 0);
		brotherAbilityName = json.GetString("brotherAbilityName", string.Empty);
		// Stored as returned by GetIntArray and passed unchanged to
		// DungeonStartData.BrotherAbilityIdList.
		brotherAbilityIdList = json.GetIntArray("brotherAbilityIdList");

		//クエスト失敗ヒント
		gameOverHint = json.GetString("hint", string.Empty);

		//汎用天候情報取得
		weatherType = json.GetInt ("weatherType", 0);
		//ボス用天候情報取得
		bossWeatherType = json.GetInt ("bossWeatherType", 0);

		// Created fresh even when the response has no "dungeonEnemySkill", so DungeonStartData
		// receives an empty dictionary rather than null.
		dungeonEnemySkill = new Dictionary<int, List<int>>();
		JSONObject dungeonEnemySkillObj = json.GetJSONObject("dungeonEnemySkill");

		if(dungeonEnemySkillObj != null && dungeonEnemySkillObj.keys != null)
		{
			foreach(string key in dungeonEnemySkillObj.keys)
			{
				// A key whose array is empty is skipped before its key is parsed.
				int[] limitLevel = dungeonEnemySkillObj.GetIntArray(key);
				if(limitLevel.Length <= 0)
				{
					continue;
				}
				
				// Copies the ints into a new list, so the stored value doesn't share the array
				// returned by GetIntArray.
				List<int> skillList = new List<int>();
				for( int i = 0; i < limitLevel.Length; i++)
				{
					skillList.Add( limitLevel[i] );
				}

				// The key is parsed after the empty-array check, so a non-numeric key throws only
				// when it carries at least one skill id.
				int tenKey = int.Parse(key);

				// Only positive keys are stored; for example "0" or "-3" is dropped. The count
				// test always passes here, because empty arrays were skipped above.
				if( 0 < skillList.Count && 0 < tenKey)
				{
					dungeonEnemySkill.Add(tenKey, skillList);
				}
			}
		}

		// 制限ターン
		m_battleStageLimitTurn = json.GetInt("stageLimitTurn", 0);

		//制限ターン警告表示ターン
		m_battleStageLimitAlertTurn = json.GetInt("stageLimitAlertTurn", 0);

		// ステージセーブ
		m_battleStageSave = json.GetInt("stageSave", 0);
		// Save data is parsed only when the flag is exactly 1; any other value leaves
		// m_battleStageSaveInfo null, and that null is what DungeonStartData.StageSaveInfo
		// receives.
		if( m_battleStageSave == 1 )
		{
			m_battleStageSaveInfo = new BattleStageSaveInfo(json.GetJSONObject("stageSaveData"));
		}

		// ダンジョン設定時の危険度
		m_ctrlStageSettingBf = json.GetInt("ctrlStageSettingBf", 0);
		// The JSON key "ctrlBossBattleSettingBf" differs from the field name; look up this key,
		// not the field name, when tracing the server data.
		m_ctrlBossSettingBf = json.GetInt("ctrlBossBattleSettingBf", 0);

		//イベント古参ダンジョンキャラカテゴリＩＤ
		m_extraEpisodeMonsterCategoryId = json.GetInt("extraEpisodeMonsterCategoryId", 0);
	}
	/// <summary>
	/// DungeonStartData作成
	/// </summary>
	/// <returns>DungeonStartData</returns>
	public DungeonStartData CreateDungeonStartData(){
		// Copies the parsed values into a new DungeonStartData. Arrays of converted monsters,
		// floors and unlock data are built fresh on each call, but reference fields (artifacts,
		// dungeonProgress, eventSkillPatternList, DungeonEnemySkill, BrotherAbilityIdList,
		// StageSaveInfo) are shared between this object and every result.
		DungeonStartData data = new DungeonStartData ();
		data.ClearBorderTurn = clearBorderTurn;
		data.Continuous = continuous;
		data.backgroundTexture = backgroundTexture;
		data.treasureBox = treasureBox;
		data.ExpView = expView;
		data.RandomSeed = randomSeed;
		data.eventId = eventId;
		data.sendLog = sendLog;
		data.ContinueDropRatio = continueDropRatio;
		data.BossLastBgmBorder = bossLastBgmBorder;
		data.EventItemUse = eventItemUse;

		// 装備アビリティ
		data.DeckArtifacts = m_battleArtifactDatas;

		// deck is never null after the constructor, which sets it to a zero-length array when the
		// response has no deck, so this loop needs no null check.
		DungeonDeckMonster[] monsters = new DungeonDeckMonster[deck.Length];
		for (int i = 0; i < deck.Length; i++) {
			monsters [i] = deck [i].CreateDungeonDeckMonster ();
		}
		data.DeckMonsters = monsters;

		// Each floor conversion also reads floor message master data from masterDataManager, so
		// that data must be loaded before this method is called.
		DungeonFloor[] floors = new DungeonFloor[dungeonFloor.Length];
		for (int i = 0; i < dungeonFloor.Length; i++) {
			floors [i] = dungeonFloor[i].CreateDungeonFloor ();
		}
		data.Floors = floors;
		// None of the four BGM fields is null, because of their initializers, so each call returns
		// either parsed values or the -1 defaults.
		data.bgm = bgm.CreateDungeonBgmData ();
		data.bossBgm = bossBgm.CreateDungeonBgmData ();
		data.bossLastBgm = bossLastBgm.CreateDungeonBgmData ();
		data.episodeBossBgm = episodeBossBgm.CreateDungeonBgmData();
		data.dungeonProgress = dungeonProgress;
		// Builds a new dictionary with the same integer keys as unlockAbilityMonster, converting
		// each value.
		Dictionary<int,DungeonUnlockAbilityData> unlockList = new Dictionary<int, DungeonUnlockAbilityData>();
		foreach(int key in unlockAbilityMonster.Keys){
			unlockList.Add(key, unlockAbilityMonster[key].CreateDungeonBgmData());
		}
		data.unlockAbilityList = unlockList;
		data.eventSkillPatternList = eventSkillPatternList;
		data.eventSettingInfoData = eventSettingInfoData;
		data.CallFire = callFire;
		data.CallWater = callWater;
		data.CallGlass = callGlass;
		data.CallLight = callLight;
		data.CallDark = callDark;
		data.BrotherAbility = brotherAbility;
		data.BrotherAbilityName = brotherAbilityName;
		data.BrotherAbilityIdList = brotherAbilityIdList;
		data.GameOverHint = gameOverHint;
		data.WeatherType = weatherType;
		data.BossWeatherType = bossWeatherType;
		data.DungeonEnemySkill = dungeonEnemySkill;

		data.StageLimitTurn = m_battleStageLimitTurn;
		data.StageLimitAlertTurn = m_battleStageLimitAlertTurn;

		data.StageSave = m_battleStageSave;
		data.StageSaveInfo = m_battleStageSaveInfo;

		data.CtrlStageSettingBf = m_ctrlStageSettingBf;
		data.CtrlBossSettingBf = m_ctrlBossSettingBf;

		data.ExtraEpisodeMonsterCategoryId = m_extraEpisodeMonsterCategoryId;

		return data;
	}

	/// <summary>
	/// Builds a lookup of bundle version info by file name. Null entries are skipped, and for a
	/// repeated file name the first entry in assetBundleVersionList wins. Example: if a deck
	/// monster and a floor enemy both name file A, the deck monster's version is kept, because deck
	/// entries are appended first.
	/// </summary>
	public Dictionary<string, AssetBundleVersionInfo>CreateAssetBundleVersionInfoDict()
	{
		Dictionary<string, AssetBundleVersionInfo> assetBundleVersionDict = new Dictionary<string, AssetBundleVersionInfo>();
		for (int i = 0; i < assetBundleVersionList .Count; i++) {
			if (assetBundleVersionList[i] != null) {
				AssetBundleVersionInfo info = assetBundleVersionList[i].CreateAssetBundleVersionInfo();
				// ContainsKey keeps Add from throwing on a repeated file name.
				if (!assetBundleVersionDict.ContainsKey(info.FileName)) {
					assetBundleVersionDict.Add(info.FileName, info);
				}
			}
		}
		return assetBundleVersionDict;
	}
}

/// <summary>
/// One deck monster as sent by the server; its assetBundle list is read by the root constructor and
/// merged into the shared bundle list.
/// </summary>
public class response_WORLD_START_DUNGEON_DECK_MONSTER : responseBase
{
	public int userMonsterId;
	public int monsterId;
	public int level;
	public int brother;
	public int hp;
	public int attack;
	public int souls;
	public int[] abilityId;
	public int[] actionSkillIdList;
	public int parameterUp;

	// 武器情報
	public BattleWeaponData weaponData;

	//対象のアセットバンドル
	public List<response_GET_ASSET_BUNDLE_INFO_ITEM> assetBundle = new List<response_GET_ASSET_BUNDLE_INFO_ITEM>();

	/// <summary>
	/// Missing numeric fields default to 0. The "brotherFlg" key is stored in brother.
	/// </summary>
	public response_WORLD_START_DUNGEON_DECK_MONSTER (JSONObject json)
	{
		userMonsterId = json.GetInt("userMonsterId", 0);
		monsterId = json.GetInt("monsterId", 0);
		level = json.GetInt("level", 0);
		brother = json.GetInt("brotherFlg", 0);
		hp = json.GetInt("hp", 0);
		attack = json.GetInt("attack", 0);
		souls = json.GetInt("souls", 0);
		abilityId = json.GetIntArray("abilityIdList");
		actionSkillIdList = json.GetIntArray("actionSkillIdList");
		parameterUp = json.GetInt("parameterUp", 0);
		JSONObject assetList = json.GetJSONObject ("assetList");
		// Asset entries are read only from a present, non-null, non-empty JSON array; anything
		// else leaves assetBundle empty.
		if (assetList != null && assetList.ToString() != "null" && assetList.IsArray && assetList.Count > 0) {
			for (int i = 0; i < assetList.Count; i++) {
				assetBundle.Add( new response_GET_ASSET_BUNDLE_INFO_ITEM (assetList [i],false,0)); 
			}
		}

		//武器情報取得
		weaponData = BattleWeaponData.CreateByJson(json, false);
		// When weapon data exists, its bundle entry is appended after the monster's own assets; a
		// null bundle result adds nothing.
		if (weaponData != null)
		{
			response_GET_ASSET_BUNDLE_INFO_ITEM weaponAssetBundleInfo = BattleWeaponData.CreateAssetBundleInfo(json, weaponData.WeaponId);
			if (weaponAssetBundleInfo != null)
			{
				assetBundle.Add(weaponAssetBundleInfo);
			}
		}
	}
	/// <summary>
	/// DungeonDeckMonster作成
	/// </summary>
	/// <returns>DungeonDeckMonster</returns>
	public DungeonDeckMonster CreateDungeonDeckMonster(){
		// Copies fields one to one; the int arrays and weaponData are passed by reference, not
		// copied.
		DungeonDeckMonster deckMonster = new DungeonDeckMonster ();
		deckMonster.UserMonsterId = userMonsterId;
		deckMonster.MonsterId = monsterId;
		deckMonster.Level = level;
		deckMonster.Brother = brother;
		deckMonster.Hp = hp;
		deckMonster.Attack = attack;
		deckMonster.ActionSkillIdList = actionSkillIdList;
		deckMonster.AbilityId = abilityId;
		deckMonster.Soul = souls;
		deckMonster.ParameterUp = parameterUp;

		// 武器情報
		deckMonster.WeaponData = weaponData;

		return deckMonster;
	}
}
/// <summary>
/// One floor of the dungeon with its enemies; assetBundle gets one entry per enemy and is merged
/// into the root list.
/// </summary>
public class response_WORLD_START_DUNGEON_FLOOR : responseBase
{
	public int floorId;
	public int floorNum;
	public int floorType;
	public int exp;
	public string puzzle_board_form;
	public response_WORLD_START_DUNGEON_FLOOR_MONSTER[] enemy;
	public List<response_GET_ASSET_BUNDLE_INFO_ITEM> assetBundle = new  List<response_GET_ASSET_BUNDLE_INFO_ITEM> ();
	/// <summary>
	/// floorType is kept as a raw int here and cast to DungeonFloor.TYPE only in
	/// CreateDungeonFloor.
	/// </summary>
	public response_WORLD_START_DUNGEON_FLOOR (JSONObject json)
	{
		floorId = json.GetInt("floorId", 0);
		floorNum = json.GetInt("floorNum", 0);
		floorType = json.GetInt ("floorType", 0);
		//0:ダンジョン最終形態前の敵のまま
		//1:掘るサクサクでアウト
		//2:VS画面不要
		exp = json.GetInt ("exp",0);

		puzzle_board_form = json.GetString("puzzleBoardForm", string.Empty);
		JSONObject enemyObj = json.GetJSONObject("enemy");
		// Enemies are built only when the IsProperArray check on "monsterId" passes; otherwise the
		// floor has none.
		if (enemyObj.IsProperArray("monsterId")) {
			enemy = new response_WORLD_START_DUNGEON_FLOOR_MONSTER[enemyObj.Count];
			for (int i = 0; i < enemyObj.Count; i++) {
				enemy [i] = new response_WORLD_START_DUNGEON_FLOOR_MONSTER (enemyObj [i]);
				JSONObject assetbundleObj = enemyObj [i].GetJSONObject ("assetbundle");
				// The enemy's "assetbundle" sub-object is read from the raw JSON element, not from
				// the parsed enemy, so bundle entries line up one to one with the enemy array.
				assetBundle.Add(new response_GET_ASSET_BUNDLE_INFO_ITEM (assetbundleObj , false , 0));
			}
		} else {
			enemy = new response_WORLD_START_DUNGEON_FLOOR_MONSTER[0];
		}

	}
	/// <summary>
	/// DungeonFloor作成
	/// </summary>
	/// <returns>DungeonFloor</returns>
	public DungeonFloor CreateDungeonFloor(){
		// Builds the runtime floor and splits its message ids into start and end lists by the Type
		// value in master data.
		DungeonFloor floor = new DungeonFloor ();
		floor.FloorId = floorId;
		floor.FloorNo = floorNum;
		// The C# cast accepts any int, so a value with no matching TYPE member passes through
		// unchanged.
		floor.FloorType = (DungeonFloor.TYPE)floorType;
		floor.Exp = exp;
		floor.Puzzle_board_form = puzzle_board_form;

		int[] wdfmessageids = masterDataManager.Instance.getWorldDungeonFloorMessageIdsByWorldDungeonFloorId (floorId);
		int startcnt = 0;
		int endcnt = 0;

		// First pass counts the messages of type 1 and type 2 so the two arrays can be sized
		// exactly. Ids with missing master data or another type are skipped here and in the second
		// pass, so the counts match the writes.
		for (int i =0 ; i<wdfmessageids.Length; i++) {
			WorldDungeonFloorMessageMasterData messagemasterdata =  masterDataManager.Instance.getWorldDungeonFloorMessageMasterData (wdfmessageids [i]);
			if (messagemasterdata != null) {
				if (messagemasterdata.Type == 1) {
					startcnt++;
				} else if (messagemasterdata.Type == 2) {
					endcnt++;
				}
			}
		}
		int startcount = 0;
		int endcount = 0;
		int[] startmessageiddatas = new int[startcnt];
		int[] endmessageiddatas = new int[endcnt];

		// Second pass fills the arrays in the same id order. Example: ids [10,11,12] with types
		// 1,2,1 give start [10,12] and end [11].
		for (int i =0 ; i<wdfmessageids.Length; i++) {
			WorldDungeonFloorMessageMasterData messagemasterdata =  masterDataManager.Instance.getWorldDungeonFloorMessageMasterData (wdfmessageids [i]);
			if (messagemasterdata != null) {
				if (messagemasterdata.Type == 1) {
					startmessageiddatas [startcount++] = wdfmessageids[i];
				} else if (messagemasterdata.Type == 2) {
					endmessageiddatas [endcount++] = wdfmessageids[i];
				}
			}
		}
		floor.StartMessageIds = startmessageiddatas;
		floor.EndMessageIds = endmessageiddatas;

		DungeonFloorMonster[] monster = new DungeonFloorMonster[enemy.Length];
		for (int i = 0; i < enemy.Length; i++) {
			monster [i] = enemy [i].CreateDungeonFloorMonster ();
			// FloorNo comes from this floor, set after each enemy is converted, since the enemy's
			// own conversion doesn't set it.
			monster [i].FloorNo = floorNum;
		}
		floor.Monsters = monster;
		return floor;
	}
}
/// <summary>
/// One enemy on a floor, with its drops and AI.
/// </summary>
public class response_WORLD_START_DUNGEON_FLOOR_MONSTER : responseBase
{
	public int worldEnemyId;
	public int monsterId;
	public int type;
	public int level;
	public int hp;
	public int attack;
	public int defense;
	public int attackTargetType;
	public int initAttackInterval;
	public int attackInterval;
	public int size;
	public int escape_trun;
	public int escape;
	public bool isBoss;
	public response_ASSET_DATA[] drops;
	public response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI ai;

	/// <summary>
	/// The JSON key "defence" is stored in defense, and "escapeTurn" in escape_trun; the boss flag
	/// is true for any positive "boss" value.
	/// </summary>
	public response_WORLD_START_DUNGEON_FLOOR_MONSTER (JSONObject json)
	{
		worldEnemyId = json.GetInt("worldEnemyId", 0);
		monsterId  = json.GetInt("monsterId", 0);
		type = json.GetInt("type", 0);
		level = json.GetInt("level", 0);
		hp = json.GetInt("hp", 0);
		attack = json.GetInt("attack", 0);
		defense = json.GetInt("defence", 0);
		attackTargetType = json.GetInt("attackTargetType", 0);
		initAttackInterval = json.GetInt("initAttackInterval", 0);
		attackInterval = json.GetInt ("attackInterval", 0);
		size = json.GetInt ("size", 0);
		escape_trun = json.GetInt("escapeTurn", 0);
		escape = json.GetInt("escape", 0);
		isBoss = json.GetInt("boss", 0) > 0;
		JSONObject dropsObj = json.GetJSONObject("drops");
		// Drops are built only when the IsProperArray check on "assetCategoryId" passes; otherwise
		// there are none.
		if (dropsObj.IsProperArray ("assetCategoryId")) {
			drops = new response_ASSET_DATA[dropsObj.Count];
			for (int i = 0; i < dropsObj.Count; i++) {
				drops [i] = new response_ASSET_DATA (dropsObj [i]);
			}
		} else {
			drops = new response_ASSET_DATA[0];
		}

		// A missing "ai" field may arrive as null; the AI constructor turns that into empty
		// pattern, skill and danger arrays.
		ai = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI (json.GetJSONObject("ai"));
	}
	/// <summary>
	/// DungeonFloorMonster作成
	/// </summary>
	/// <returns>DungeonFloorMonster</returns>
	public DungeonFloorMonster CreateDungeonFloorMonster(){
		// The enemy's level is not copied to the runtime monster.
		DungeonFloorMonster monster = new DungeonFloorMonster ();
		monster.WorldEnemyId = worldEnemyId;
		monster.MonsterId = monsterId;
		monster.MonsterType = type;
		monster.Hp = hp;
		monster.Attack = attack;
		monster.Defense = defense;
		monster.AttackTargetType = attackTargetType;
		monster.InitAttackInterval = initAttackInterval;
		monster.AttackInterval = attackInterval;
		monster.Size = size;
		monster.Escape_trun = escape_trun;
		monster.Escape = escape;

		// This local array shadows the drops field, so the field is reached through this.drops.
		AssetData[] drops = new AssetData[this.drops .Length];
		for (int i = 0; i < this.drops.Length; i++) {
			drops[i] = this.drops[i].CreateAssetData();
		}
		monster.Drops = drops;

		monster.AI = ai.CreateDungeonFloorMonsterAI ();
		monster.isBoss = isBoss;
		return monster;
	}
}
public class response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI : responseBase
{
	public response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_PATTERN[] pattern;
	public response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_SKILL[] skill;
	//攻撃パターン仕様
	public response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_DANGER[] danger;

	/// <summary>
	/// Null input gives three empty arrays, so CreateDungeonFloorMonsterAI can loop without null
	/// checks.
	/// </summary>
	public response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI (JSONObject json)
	{
		if (json == null) {
			pattern = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_PATTERN[0];
			skill = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_SKILL[0];
			danger = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_DANGER[0];
		} else {
			JSONObject patternObj = json.GetJSONObject("pattern");
			// Patterns and skills both need the IsProperArray check to pass on
			// "worldEnemyAiSkillId"; otherwise each becomes empty.
			if (patternObj != null && patternObj.IsProperArray ("worldEnemyAiSkillId")) {
				pattern = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_PATTERN[patternObj.Count];
				for (int i = 0; i < patternObj.Count; i++) {
					pattern [i] = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_PATTERN (patternObj [i]);
				}
			} else {
				pattern = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_PATTERN[0];
			}
			JSONObject skillObh = json.GetJSONObject ("skill");
			if (skillObh != null && skillObh.IsProperArray ("worldEnemyAiSkillId")) {
				skill = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_SKILL[skillObh.Count];
				for (int i = 0; i < skillObh.Count; i++) {
					skill [i] = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_SKILL (skillObh [i]);
				}
			} else {
				skill = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_SKILL[0];
			}
			// Danger entries come from the "angry" key and need only a non-null object, with no
			// array-shape check as for patterns and skills.
			JSONObject dangerObj = json.GetJSONObject("angry");
			if (dangerObj != null) {
				danger = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_DANGER[dangerObj.Count];
				for (int i = 0; i < dangerObj.Count; i++) {
					danger [i] = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_DANGER (dangerObj [i]);
				}
			} else {
				danger = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_DANGER[0];
			}
		}
	}

	/// <summary>
	/// DungeonFloorMonsterAI作成
	/// </summary>
	/// <returns>DungeonFloorMonsterAI</returns>
	public DungeonFloorMonsterAI CreateDungeonFloorMonsterAI(){
		// Converts the three arrays element by element into new arrays of the same length and
		// order.
		DungeonFloorMonsterAIPattern[] dungeonFloorPattern = new DungeonFloorMonsterAIPattern[pattern.Length];
		for (int i = 0; i < pattern.Length; i++) {
			dungeonFloorPattern [i] = pattern [i].CreateDungeonFloorMonsterAIPattern ();
		}
		DungeonFloorMonsterAISkill[] dungeonFloorSkill = new DungeonFloorMonsterAISkill[skill.Length];
		for (int i = 0; i < skill.Length; i++) {
			dungeonFloorSkill [i] = skill [i].CreateDungeonFloorMonsterAISkill ();
		}
		DungeonFloorMonsterAIDanger[] dungeonFloorDanger = new DungeonFloorMonsterAIDanger[danger.Length];
		for (int i = 0; i < danger.Length; i++) {
			dungeonFloorDanger [i] = danger [i].CreateDungeonFloorMonsterAIDanger ();
		}

		DungeonFloorMonsterAI monster = new DungeonFloorMonsterAI ();
		monster.Patterns = dungeonFloorPattern;
		monster.Skills = dungeonFloorSkill;
		monster.Dangers = dungeonFloorDanger;
		return monster;
	}
}
/// <summary>
/// One AI pattern row; a missing field becomes 0.
/// </summary>
public class response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_PATTERN : responseBase
{
	public int firstFlg;
	public int type;
	public int minHpRange;
	public int maxHpRange;
	public int priority;
	public int rate;
	public int attackTargetType;
	public int optionType;
	public int optionNum;
	public int partyNum;
	public int enemyNum;
	public int targetMonsterId;
	public int worldEnemyAiSkillId;
	public int continueActAiSkillId1;
	public int continueActAiSkillId2;

	/// <summary>
	/// The keys "continueAction1SkillId" and "continueAction2SkillId" feed continueActAiSkillId1
	/// and continueActAiSkillId2.
	/// </summary>
	public response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_PATTERN(JSONObject json)
	{
		firstFlg = json.GetInt("firstFlg", 0);
		type = json.GetInt("type", 0);
		minHpRange = json.GetInt("minHpRange", 0);
		maxHpRange = json.GetInt("maxHpRange", 0);
		priority = json.GetInt("priority", 0);
		rate = json.GetInt("rate", 0);
		attackTargetType = json.GetInt("attackTargetType", 0);
		optionType = json.GetInt("optionType", 0);
		optionNum = json.GetInt("optionNum", 0);
		partyNum = json.GetInt("partyNum", 0);
		enemyNum = json.GetInt("enemyNum", 0);
		targetMonsterId = json.GetInt("targetMonsterId", 0);
		worldEnemyAiSkillId = json.GetInt("worldEnemyAiSkillId", 0);
		continueActAiSkillId1 = json.GetInt("continueAction1SkillId", 0);
		continueActAiSkillId2 = json.GetInt("continueAction2SkillId", 0);
	}
	/// <summary>
	/// DungeonFloorMonsterAIPattern作成
	/// </summary>
	/// <returns>DungeonFloorMonsterAIPattern</returns>
	public DungeonFloorMonsterAIPattern CreateDungeonFloorMonsterAIPattern(){
		DungeonFloorMonsterAIPattern pattern = new DungeonFloorMonsterAIPattern ();
		pattern.FirstFlg = firstFlg;
		pattern.Type = type;
		pattern.MinHpRange = minHpRange;
		pattern.MaxHpRange = maxHpRange;
		pattern.Priority = priority;
		pattern.Rate = rate;
		pattern.AttackTargetType = attackTargetType;
		pattern.OptionType = optionType;
		pattern.OptionNum = optionNum;
		pattern.PartyNum = partyNum;
		pattern.EnemyNum = enemyNum;
		pattern.TargetMonsterId = targetMonsterId;
		pattern.WorldEnemyAiSkillId = worldEnemyAiSkillId;
		pattern.ContinueActAiSkillId1 = continueActAiSkillId1;
		pattern.ContinueActAiSkillId2 = continueActAiSkillId2;
		return pattern;
	}
}
/// <summary>
/// One enemy AI skill row; the missing strings become empty and the missing numbers 0.
/// </summary>
public class response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_SKILL : responseBase
{
	public int worldEnemyAiSkillId;
	public string name;
	public int type;
	public int attribute;
	public int tribe;
	public int range_type;
	public int target_enemyId;
	public int num;
	public int turn;
	public int point;
	public int hp;
	public int skillNameViewFlg;
	public int optionValue1;
	public int optionValue2;
	public int animationId;
	public string puzzleBoardForm;

	/// <summary>
	/// The keys "rangeType" and "targetEnemyId" are stored in range_type and target_enemyId.
	/// </summary>
	public response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_SKILL(JSONObject json)
	{
		worldEnemyAiSkillId = json.GetInt("worldEnemyAiSkillId", 0);
		name = json.GetString("name", string.Empty);
		type = json.GetInt("type", 0);
		attribute = json.GetInt("attribute", 0);
		tribe = json.GetInt("tribe", 0);
		range_type = json.GetInt("rangeType", 0);
		target_enemyId = json.GetInt("targetEnemyId", 0);
		num = json.GetInt("num", 0);
		turn = json.GetInt("turn", 0);
		point = json.GetInt("point", 0);
		hp = json.GetInt("hp", 0);
		skillNameViewFlg = json.GetInt("skillNameViewFlg", 0);
		optionValue1 = json.GetInt("optionValue1", 0);
		optionValue2 = json.GetInt("optionValue2", 0);
		animationId = json.GetInt("animationId", 0);
		puzzleBoardForm = json.GetString("puzzleBoardForm", string.Empty);
	}
	/// <summary>
	/// DungeonFloorMonsterAISkill作成
	/// </summary>
	/// <returns>DungeonFloorMonsterAISkill</returns>
	public DungeonFloorMonsterAISkill CreateDungeonFloorMonsterAISkill(){
		DungeonFloorMonsterAISkill skill = new DungeonFloorMonsterAISkill ();
		skill.WorldEnemyAiSkillId = worldEnemyAiSkillId;
		skill.Name = name;
		skill.Type = type;
		skill.Attribute = attribute;
		skill.Tribe = tribe;
		skill.Range_type = range_type;
		skill.Target_EnemyId = target_enemyId;
		skill.Num = num;
		skill.Turn = turn;
		skill.Point = point;
		skill.Hp = hp;
		skill.SkillNameViewFlg = skillNameViewFlg;
		skill.OptionValue1 = optionValue1;
		skill.OptionValue2 = optionValue2;
		skill.AnimationId = animationId;
		skill.PuzzleBoardForm = puzzleBoardForm;
		return skill;
	}
}
/// <summary>
/// One danger row for an HP range; "angryType" and "angryPoint" are stored in type and point.
/// </summary>
public class response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_DANGER : responseBase
{
	public int minHpRange;
	public int maxHpRange;
	public int type;
	public int point;

	public response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_DANGER(JSONObject json)
	{
		minHpRange = json.GetInt("minHpRange", 0);
		maxHpRange = json.GetInt("maxHpRange", 0);
		type = json.GetInt("angryType", 0);//危険度上昇タイプ
		point = json.GetInt("angryPoint", 0);//上昇量
	}
	/// <summary>
	/// DungeonFloorMonsterAIDanger作成
	/// </summary>
	/// <returns>DungeonFloorMonsterAIDanger</returns>
	public DungeonFloorMonsterAIDanger CreateDungeonFloorMonsterAIDanger(){
		DungeonFloorMonsterAIDanger danger = new DungeonFloorMonsterAIDanger ();
		danger.MinHpRange = minHpRange;
		danger.MaxHpRange = maxHpRange;
		danger.Type = type;
		danger.Point = point;
		return danger;
	}
}
/// <summary>
/// A BGM track with its start, end and loop times and its bundle entries.
/// </summary>
public class response_WORLD_START_DUNGEON_BGM:responseBase
{
	private int bgmId;
	private float start;
	private float end;
	private float loop;
	public List<response_GET_ASSET_BUNDLE_INFO_ITEM> assetBundle = new  List<response_GET_ASSET_BUNDLE_INFO_ITEM> ();

	/// <summary>
	/// The parameterless form marks "no track" with -1 for every value; the root class uses it as
	/// the default for each BGM field.
	/// </summary>
	public response_WORLD_START_DUNGEON_BGM ()
	{
		this.bgmId = -1;
		this.start = -1;
		this.end = -1;
		this.loop = -1;
	}

	/// <summary>
	/// When the JSON form is used, missing numbers become 0, not -1. One bundle entry is added
	/// whether or not "assetbundle" exists.
	/// </summary>
	public response_WORLD_START_DUNGEON_BGM(JSONObject json){
		bgmId = json.GetInt("bgmId", 0);
		start = json.GetFloat("start", 0);
		end = json.GetFloat("end", 0);
		loop = json.GetFloat("loop", 0);

		JSONObject assetBundleObj = json.GetJSONObject ("assetbundle");
		assetBundle.Add(new response_GET_ASSET_BUNDLE_INFO_ITEM (assetBundleObj, false, 0));
	}
	/// <summary>
	/// DungeonBgmData作成
	/// </summary>
	/// <returns>DungeonBgmData</returns>
	public DungeonBgmData CreateDungeonBgmData(){
		// The values are passed in the order bgmId, start, end, loop.
		return new DungeonBgmData (bgmId, start, end , loop);
	}
}
/// <summary>
/// An ability id and rate for one monster key in unlockAbilityMonster, where missing values become
/// 0.
/// </summary>
public class response_WORLD_START_DUNGEON_UNLOCK_ABILITY : responseBase
{
	private int abilityId;
	private int rate;
	
	public response_WORLD_START_DUNGEON_UNLOCK_ABILITY(JSONObject json){
		abilityId = json.GetInt("abilityId", 0);
		rate = json.GetInt("rate" , 0);
	}
	/// <summary>
	/// DungeonUnlockAbilityData作成
	/// </summary>
	/// <returns>DungeonUnlockAbilityData</returns>
	public DungeonUnlockAbilityData CreateDungeonBgmData(){
		return new DungeonUnlockAbilityData (abilityId, rate);
	}
}

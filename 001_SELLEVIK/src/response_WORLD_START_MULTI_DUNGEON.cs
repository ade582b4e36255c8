/*
 * Turns the start response of a multi-player dungeon into runtime data. The constructor reads the
 * seed from the outer object, then parses its worldStartInfo child into deck, floor, BGM,
 * background, progress, event, weather and enemy skill fields, delegating nested objects to child
 * parser classes. As it goes, it gathers the asset bundle items reported by deck members, floors,
 * the background and the BGM tracks into assetBundleVersionList. CreateDungeonStartData converts
 * the parsed fields into one DungeonStartData, and CreateAssetBundleVersionInfoDict turns the
 * gathered bundle items into a dictionary keyed by file name. The constructor also resets the
 * shared solo tower score data and sets a campaign bonus on GameManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class response_WORLD_START_MULTI_DUNGEON : responseBase
{
	public int															clearBorderTurn;
	public int															continuous;
	public bool															treasureBox;
	public int															expView;
	/// <summary>
	/// Maps each dungeonProgress key, parsed as an int, to its integer value; it stays empty when
	/// that object is missing or has no keys.
	/// </summary>
	Dictionary<int, int>												dungeonProgress	= new Dictionary<int, int>();
	/// <summary>
	/// Keyed by the unlockAbilityMonster JSON keys parsed as ints; CreateDungeonStartData converts
	/// every entry.
	/// </summary>
	public Dictionary<int, response_WORLD_START_MULTI_DUNGEON_UNLOCK_ABILITY> unlockAbilityMonster = new Dictionary<int, response_WORLD_START_MULTI_DUNGEON_UNLOCK_ABILITY> ();
	public int randomSeed;
	public bool isEnableGuestSingle;
	public bool isGuestSingleRequire;
	
	public bool															sendLog;
	public int															continueDropRatio;
	public int															bossLastBgmBorder;
	public int															eventItemUse;
	/// <summary>
	/// Set false at the start of the constructor and true only after eventId is read, so it stays
	/// false when worldStartInfo is missing.
	/// </summary>
	public bool															isFinishLoadData;
	
	public string backgroundTexture;
	
	/// <summary>
	/// Holds bundle items in the order deck members, floors, background, then BGM tracks;
	/// duplicates are kept here and filtered by file name in CreateAssetBundleVersionInfoDict.
	/// </summary>
	public List<response_GET_ASSET_BUNDLE_INFO_ITEM> assetBundleVersionList = new List<response_GET_ASSET_BUNDLE_INFO_ITEM> ();

	/// <summary>
	/// The four BGM fields start as placeholders whose id and timings are -1, so
	/// CreateDungeonBgmData still returns data when the JSON omits a track.
	/// </summary>
	response_WORLD_START_MULTI_DUNGEON_BGM bgm = new response_WORLD_START_MULTI_DUNGEON_BGM();
	response_WORLD_START_MULTI_DUNGEON_BGM bossBgm = new response_WORLD_START_MULTI_DUNGEON_BGM();
	response_WORLD_START_MULTI_DUNGEON_BGM bossLastBgm = new response_WORLD_START_MULTI_DUNGEON_BGM();
	response_WORLD_START_MULTI_DUNGEON_BGM episodeBossBgm = new response_WORLD_START_MULTI_DUNGEON_BGM ();
	public response_WORLD_START_MULTI_DUNGEON_DECK_MONSTER[]			deck;
	public response_WORLD_START_MULTI_DUNGEON_FLOOR[]					dungeonFloor;

	List<EventSkillPatternData>										eventSkillPatternList = new List<EventSkillPatternData> ();							
	EventSettingInfoData											eventSettingInfoData;
	
	int eventId;
	int[] callList;
	int callFire;
	int callWater;
	int callGlass;
	int callLight;
	int callDark;
	public response_WORLD_START_DUNGEON_STAGE_GIMMICK[]				gimmickData;
	
	int brotherAbility;

	string brotherAbilityName;
	int[] brotherAbilityIdList;

	string gameOverHint;
	
	int weatherType;
	int bossWeatherType;
	
	BattleArtifactData[] m_battleArtifactDatas;

	/// <summary>
	/// Maps positive quest detail ids to their enemy skill ids; it is rebuilt on every constructor
	/// call that reaches the enemy skill step.
	/// </summary>
	Dictionary<int,List<int>> dungeonEnemySkill;
	int m_ctrlStageSettingBf;
	int m_ctrlBossSettingBf;
	int m_extraEpisodeMonsterCategoryId = 0;

	public response_WORLD_START_MULTI_DUNGEON(JSONObject json)
	{
		// Replaces the shared solo tower score data on masterDataManager with a fresh instance
		// before any early return.
		masterDataManager.Instance.worldQuestData.soloTowerScoreData = new SoloTowerScoreData ();
		isFinishLoadData = false;
		// seedId comes from the outer object, so it must be read before json is rebound to its
		// worldStartInfo child.
		randomSeed = json.GetInt("seedId");
		json = json["worldStartInfo"];
		// Without worldStartInfo the constructor stops here, leaving deck and dungeonFloor null
		// and isFinishLoadData false.
		if (json == null)
		{
			return;
		}

		clearBorderTurn			= json.GetInt("clearBorderTurn");
		continuous				= json.GetInt("continuous");
		// treasureBox and sendLog are true only for positive values, while isEnableSingle counts
		// any non-zero value, including negatives, as true.
		treasureBox				= json.GetInt("treasureBox") > 0;
		expView					= json.GetInt("expView");
		isEnableGuestSingle		= json.GetInt("isEnableSingle") == 0 ? false : true;
		sendLog					= json.GetInt("sendLog") > 0;
		continueDropRatio		= json.GetInt("continueDropRatio");
		bossLastBgmBorder		= json.GetInt("bossLastBgmBorder");
		eventItemUse			= json.GetInt("eventItemUse");
		// borgCampaignBonus defaults to 1 when absent and is written to GameManager straight away,
		// not through DungeonStartData.
		int borgCampaignBonus	= json.GetInt("borgCampaignBonus", 1);
		GameManager.instance.BorgCampaignBonus = borgCampaignBonus;


		// isSingleRequire defaults to 1, so isGuestSingleRequire is true when the field is
		// missing.
		isGuestSingleRequire	= json.GetInt("isSingleRequire", 1) == 0 ? false : true;

		Debug.Log("------------------------Start unlockAbilityMonster---------------------");
		JSONObject unlockAbilityMonsterObj = json.GetJSONObject ("unlockAbilityMonster");
		if (unlockAbilityMonsterObj.keys != null)
		{
			foreach (string key in unlockAbilityMonsterObj.keys)
			{
				response_WORLD_START_MULTI_DUNGEON_UNLOCK_ABILITY floorData = new response_WORLD_START_MULTI_DUNGEON_UNLOCK_ABILITY (unlockAbilityMonsterObj.GetJSONObject (key));
				// int.Parse throws on non-numeric keys, and Add throws when two keys parse to the
				// same number, for example "7" and "07".
				unlockAbilityMonster.Add (int.Parse (key), floorData);
			}
		}
		Debug.Log("-------------------------Start loading deck--------------------------");
		JSONObject deckJson = json.GetJSONObject ("deck");
		// Only a non-empty array yields deck entries; otherwise deck becomes an empty array, and
		// CreateDungeonStartData then produces zero deck monsters.
		if (deckJson.IsArray && deckJson.Count > 0)
		{
			deck = new response_WORLD_START_MULTI_DUNGEON_DECK_MONSTER[deckJson.Count];
			for (int i = 0; i < deckJson.Count; i++)
			{
				deck[i] = new response_WORLD_START_MULTI_DUNGEON_DECK_MONSTER(deckJson[i]);
				// Each deck member contributes its monster bundle and, when it has one, its weapon
				// bundle.
				foreach(response_GET_ASSET_BUNDLE_INFO_ITEM item in deck[i].assetBundle)
				{
					Debug.Log(">>>>>>>>>Adding to Assetbundle list");
					assetBundleVersionList.Add(item);
				}
			}
		}
		else
		{
			deck = new response_WORLD_START_MULTI_DUNGEON_DECK_MONSTER[0];
		}

		// アーティファクト一覧
		var artifactDatas = BattleArtifactData.CreateListByJson(json, false);
		m_battleArtifactDatas	= artifactDatas.ToArray();

		Debug.Log("-------------------------Start loading Floors--------------------------");
		JSONObject floorJson = json.GetJSONObject ("dungeonFloor");
		// When the floor check fails, dungeonFloor becomes an empty array rather than staying
		// null, so CreateDungeonStartData can still read its Length.
		if (floorJson.IsProperArray("floorNum"))
		{
			dungeonFloor = new response_WORLD_START_MULTI_DUNGEON_FLOOR[floorJson.Count];
			for (int i = 0; i < floorJson.Count; i++)
			{
				dungeonFloor[i] = new response_WORLD_START_MULTI_DUNGEON_FLOOR(floorJson[i]);
				foreach(response_GET_ASSET_BUNDLE_INFO_ITEM item in dungeonFloor[i].assetBundle)
				{
					assetBundleVersionList.Add(item);
				}
			}
		}
		else
		{
			dungeonFloor = new response_WORLD_START_MULTI_DUNGEON_FLOOR[0];
		}
		
		Debug.Log("-----------------------Start dungeonProgress-------------------------");
		JSONObject progressJson = json.GetJSONObject("dungeonProgress");
		if (progressJson != null && progressJson.keys != null)
		{
			foreach (string key in progressJson.keys)
			{
				// The same parsing rules as the unlock keys apply: keys must be numeric and must
				// not parse to the same number twice.
				dungeonProgress.Add(int.Parse(key), progressJson.GetInt(key));
			}
		}
		
		Debug.Log("-----------------------Start loading background-----------------------");
		JSONObject backgroundObj = json.GetJSONObject ("background");
		if (backgroundObj != null)
		{
			backgroundTexture = backgroundObj.GetString ("backgroundTexture");

			//アセットバンドルの情報.
			JSONObject assetBundleObj = backgroundObj.GetJSONObject("assetbundle");
			if (assetBundleObj != null)
			{
				// The background bundle is built with the compact flag off and monster id 0, the
				// same arguments used for floor and BGM bundles.
				assetBundleVersionList.Add (new response_GET_ASSET_BUNDLE_INFO_ITEM (assetBundleObj, false, 0));
			}
		}
		
		//BGM.
		Debug.Log("-----------------------Start loading BGM------------------------------");
		JSONObject bgmObj = json.GetJSONObject ("bgm");		
		// A JSON null value is treated like a missing object by comparing its text with "null"; in
		// that case the -1 placeholder track is kept and no bundle is added.
		if (bgmObj != null && bgmObj.ToString() != "null")
		{
			bgm = new response_WORLD_START_MULTI_DUNGEON_BGM (bgmObj);
			foreach(response_GET_ASSET_BUNDLE_INFO_ITEM item in bgm.assetBundle)
			{
				assetBundleVersionList.Add(item);
			}
		}
		

		JSONObject bossBgmObj = json.GetJSONObject ("bossBgm");
		if (bossBgmObj != null && bossBgmObj.ToString() != "null")
		{
			bossBgm = new response_WORLD_START_MULTI_DUNGEON_BGM (bossBgmObj);
			foreach(response_GET_ASSET_BUNDLE_INFO_ITEM item in bossBgm.assetBundle)
			{
				assetBundleVersionList.Add(item);
			}
		}

		JSONObject bossLastBgmObj = json.GetJSONObject ("bossLastBgm");
		if (bossLastBgmObj != null && bossLastBgmObj.ToString() != "null")
		{
			bossLastBgm = new response_WORLD_START_MULTI_DUNGEON_BGM (bossLastBgmObj);
			foreach(response_GET_ASSET_BUNDLE_INFO_ITEM item in bossLastBgm.assetBundle)
			{
				assetBundleVersionList.Add(item);
			}
		}
		
		JSONObject episodeBossBgmObj = json.GetJSONObject ("episodeBossBgm");
		// The episode boss track is also skipped when its object is empty, a check the other three
		// tracks do not make.
		if (episodeBossBgmObj != null && episodeBossBgmObj.ToString() != "null" && !episodeBossBgmObj.IsEmpty)
		{
			episodeBossBgm = new response_WORLD_START_MULTI_DUNGEON_BGM (episodeBossBgmObj);
			foreach(response_GET_ASSET_BUNDLE_INFO_ITEM item in episodeBossBgm.assetBundle)
			{
				assetBundleVersionList.Add(item);
			}
		}
		//イベント専用スキルパターン.
		JSONObject eventSkillObj = json.GetJSONObject("eventSkillPointInfo");
		// Each element of the eventSkillPointInfo array becomes one EventSkillPatternData, in
		// array order.
		if (eventSkillObj != null && eventSkillObj.IsProperArray("puzzleParam"))
		{
			for(int i = 0 ; i < eventSkillObj.Count ; i++)
			{
				eventSkillPatternList.Add(new EventSkillPatternData(eventSkillObj[i]));
			}
		}
		if( json.HasField("eventSettingInfo") ){
			// EventSettingInfoData is given the whole worldStartInfo object, not just its
			// eventSettingInfo field.
			eventSettingInfoData = new EventSettingInfoData(json);
		}
		
		eventId = json.GetInt ("eventId");
		
		
		isFinishLoadData = true;
		
		callList = json.GetIntArray ("pieceCall");
		
		// Positions map to fire, water, glass, light and dark; for example, pieceCall [3,1,0,2]
		// gives callFire 3, callWater 1, callGlass 0 and callLight 2, leaves callDark at 0, and
		// would ignore any sixth value.
		for (int i=0; i<callList.Length; i++) {
			if(i == 0)callFire = callList[i];
			else if(i == 1)callWater = callList[i];
			else if(i == 2)callGlass = callList[i];
			else if(i == 3)callLight = callList[i];
			else if(i == 4)callDark = callList[i];			
		}

		brotherAbility = json.GetInt ("brotherAbility");
		brotherAbilityName = json.GetString ("brotherAbilityName");
		brotherAbilityIdList = json.GetIntArray ("brotherAbilityIdList");

		gameOverHint = json.GetString("hint");

		weatherType = json.GetInt ("weatherType");
		// This key starts with an upper-case B, unlike weatherType.
		bossWeatherType = json.GetInt ("BossWeatherType");
		
		
		dungeonEnemySkill = new Dictionary<int,List<int>> ();
		
		JSONObject dungeonEnemySkillObj = json.GetJSONObject ("dungeonEnemySkill");
		if (dungeonEnemySkillObj != null && dungeonEnemySkillObj.keys != null) {
			foreach (string key in dungeonEnemySkillObj.keys)
			{
				int[] skillIds = dungeonEnemySkillObj.GetIntArray (key);
				// An empty skill array is skipped before its key is parsed, so such keys never
				// reach int.Parse; keys that parse to zero or less are dropped afterwards.
				if(skillIds.Length <= 0)continue;
				List<int> t_skillIds = new List<int>();
				for (int i=0; i<skillIds.Length; i++) {
					t_skillIds.Add(skillIds[i]);
				}
				
				int t_questDetailId = int.Parse(key);
				if(t_skillIds.Count > 0 &&  t_questDetailId > 0 ){
					dungeonEnemySkill.Add(t_questDetailId, t_skillIds);
				}
			}
		}

		// These three settings default to 0 when absent.
		m_ctrlStageSettingBf					= json.GetInt("ctrlStageSettingBf",0);
		m_ctrlBossSettingBf						= json.GetInt("ctrlBossBattleSettingBf",0);
		m_extraEpisodeMonsterCategoryId 		= json.GetInt("extraEpisodeMonsterCategoryId",0);

	}
	
	/// <summary>
	/// Builds new arrays for deck members and floors and a new dictionary for unlock abilities by
	/// calling each child's Create method; the other fields are assigned directly.
	/// </summary>
	public DungeonStartData CreateDungeonStartData()
	{
		DungeonStartData data = new DungeonStartData ();
		data.ClearBorderTurn = clearBorderTurn;
		data.Continuous = continuous;
		data.treasureBox = treasureBox;
		data.ExpView = expView;
		data.RandomSeed = randomSeed;

		data.backgroundTexture = this.backgroundTexture;
		data.dungeonProgress = dungeonProgress;
		data.bgm = bgm.CreateDungeonBgmData ();
		data.bossBgm = bossBgm.CreateDungeonBgmData ();
		data.bossLastBgm = bossLastBgm.CreateDungeonBgmData ();
		data.episodeBossBgm = episodeBossBgm.CreateDungeonBgmData ();
		
		
		data.eventId = eventId;
		
		
		data.sendLog = sendLog;
		data.ContinueDropRatio = continueDropRatio;
		data.BossLastBgmBorder = bossLastBgmBorder;
		data.EventItemUse = eventItemUse;
		data.DeckArtifacts = m_battleArtifactDatas;
		
		DungeonDeckMonster[] tempDeck = new DungeonDeckMonster[deck.Length];
		for (int i = 0; i < deck.Length; i++)
		{
			tempDeck[i] = deck[i].CreateDungeonDeckMonster();
		}
		data.DeckMonsters = tempDeck;
		
		DungeonFloor[] tempFloor = new DungeonFloor[dungeonFloor.Length];
		for (int i = 0; i < dungeonFloor.Length; i++)
		{
			tempFloor[i] = dungeonFloor[i].CreateDungeonFloor();
		}
		data.Floors = tempFloor;
		
		Dictionary<int, DungeonUnlockAbilityData> tempUnlock = new Dictionary<int, DungeonUnlockAbilityData>();
		foreach (int key in unlockAbilityMonster.Keys)
		{
			// Each unlock entry is converted by its CreateDungeonBgmData method, which returns a
			// DungeonUnlockAbilityData.
			tempUnlock.Add(key, unlockAbilityMonster[key].CreateDungeonBgmData());
		}
		data.unlockAbilityList = tempUnlock;
		
		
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
		data.CtrlStageSettingBf = m_ctrlStageSettingBf;
		data.CtrlBossSettingBf = m_ctrlBossSettingBf;
		data.ExtraEpisodeMonsterCategoryId = m_extraEpisodeMonsterCategoryId;
		
		return data;
	}
	
	/// <summary>
	/// Null items are skipped, and the first item seen for a file name wins; for example, two deck
	/// members sharing a bundle file produce one entry, taken from the earlier member.
	/// </summary>
	public Dictionary<string, AssetBundleVersionInfo> CreateAssetBundleVersionInfoDict()
	{
		
		Dictionary<string, AssetBundleVersionInfo> assetBundlesInfo = new Dictionary<string, AssetBundleVersionInfo> ();
			
		for (int i = 0; i < assetBundleVersionList.Count; i++)
		{
			if (assetBundleVersionList[i] != null)
			{
				AssetBundleVersionInfo t_item = assetBundleVersionList [i].CreateAssetBundleVersionInfo ();
				if (!assetBundlesInfo.ContainsKey (t_item.FileName))
				{
					assetBundlesInfo.Add (t_item.FileName, t_item);
				}
			}
		}	
		return assetBundlesInfo;
	}
}

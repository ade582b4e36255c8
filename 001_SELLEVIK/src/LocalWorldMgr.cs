/*
 * Keeps one progress entry per area and per stage, builds world, dungeon, ranking and reward data
 * from local master data, and stores the progress entries in PlayerPrefs. Construct fills both
 * lists from master data, then FixStatusAll derives the clear, new and open flags. Stage flags are
 * derived first because area flags are read from them. SaveData and LoadData write and read the
 * same two lists as an entry count plus one separator-joined string each. The quest-data methods
 * find a world by its dungeon kind and update a WorldQuestData in place, and
 * CreateDungeonStartData assembles a five-floor run from the deck and generated monsters, then
 * charges stamina.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalWorldMgr
{

	/// <summary>
	/// PlayerPrefs keys. Each list is stored as an entry count under its SIZE key and the joined
	/// entry strings under its ARRAY key; only the area and stage pairs are read or written in this
	/// class.
	/// </summary>
	public const string KEY_WORLD_DATA_SIZE = "ld_WorldDataSize";
	public const string KEY_WORLD_DATA_ARRAY = "ld_WorldDataArray";
	public const string KEY_AREA_DATA_SIZE = "ld_AreaDataSize";
	public const string KEY_AREA_DATA_ARRAY = "ld_AreaDataArray";
	public const string KEY_STAGE_DATA_SIZE = "ld_StageDataSize";
	public const string KEY_STAGE_DATA_ARRAY = "ld_StageDataArray";
	public const string KEY_DUNGEON_DATA_SIZE = "ld_DungeonDataSize";
	public const string KEY_DUNGEON_DATA_ARRAY = "ld_DungeonDataArray";



	/// <summary>
	/// Progress entries in master-data order, one per area and one per stage. Construct and
	/// LoadData each clear and refill them. Lookups scan linearly by m_nTargetId and return the
	/// first match.
	/// </summary>
	List<LocalWorldItemStatus> m_oListAreaStatus;
	List<LocalWorldItemStatus> m_oListStageStatus;



	public LocalWorldMgr()
	{
		m_oListAreaStatus = new List<LocalWorldItemStatus>();
		m_oListStageStatus = new List<LocalWorldItemStatus>();
	}
	/// <summary>
	/// Writes the area list, then the stage list, each as a count plus one joined string, and
	/// always returns true. LoadData compares the stored count against the number of pieces it
	/// splits back out.
	/// </summary>
	public bool SaveData()
	{
		int sCount;
		string saveString = string.Empty;
		{
			sCount = m_oListAreaStatus.Count;
			foreach( LocalWorldItemStatus oItem in m_oListAreaStatus )
			{
				saveString += oItem.GetDataString () + SaveDataMgr.s_cSepObj;
			}
			// Drops the trailing separator by cutting one character, which assumes the separator
			// is one character long. Example: entries a and b with separator , give a,b and count
			// 2.
			if( saveString.Length > 0 )
				saveString = saveString.Substring( 0, saveString.Length - 1 );
			PlayerPrefs.SetInt( KEY_AREA_DATA_SIZE, sCount );
			PlayerPrefs.SetString( KEY_AREA_DATA_ARRAY, saveString );
		}

		// Reset so the stage string does not start with the area entries.
		saveString = string.Empty;
		{
			sCount = m_oListStageStatus.Count;
			foreach( LocalWorldItemStatus oItem in m_oListStageStatus )
			{
				saveString += oItem.GetDataString () + SaveDataMgr.s_cSepObj;
			}
			if( saveString.Length > 0 )
				saveString = saveString.Substring( 0, saveString.Length - 1 );
			PlayerPrefs.SetInt( KEY_STAGE_DATA_SIZE, sCount );
			PlayerPrefs.SetString( KEY_STAGE_DATA_ARRAY, saveString );
		}

		return true;
	}
	/// <summary>
	/// Returns false when an area or stage key is absent (world and dungeon entries are not kept),
	/// when a stored count does not match the split length, or when an entry fails to parse. On a
	/// failure after the clear, the lists are left holding whatever was loaded up to that point.
	/// </summary>
	public bool LoadData()
	{
		// All four keys are checked before either list is cleared, so a missing key leaves the
		// current lists untouched.
		if( !PlayerPrefs.HasKey( KEY_AREA_DATA_ARRAY ) ) return false;
		if( !PlayerPrefs.HasKey( KEY_AREA_DATA_SIZE ) ) return false;
		if( !PlayerPrefs.HasKey( KEY_STAGE_DATA_ARRAY ) ) return false;
		if( !PlayerPrefs.HasKey( KEY_STAGE_DATA_SIZE ) ) return false;

		m_oListAreaStatus.Clear();

		int sCount;

		sCount = PlayerPrefs.GetInt( KEY_AREA_DATA_SIZE );
		string areaArrayText = PlayerPrefs.GetString( KEY_AREA_DATA_ARRAY );
		// Split treats each character of the separator as a delimiter. An empty stored string
		// splits into one empty element, so a saved count of 0 does not match and the method
		// returns false.
		string[] areaArray = areaArrayText.Split( SaveDataMgr.s_cSepObj.ToCharArray() );
		if( sCount != areaArray.Length )
		{
			Debug.Log ("% DATA SIZE UNMATCH:AREA_ARRAY");
			return false;
		}
		// Entries are parsed in stored order, so list order matches the order SaveData wrote.
		for( int i = 0; i < sCount; ++i )
		{
			LocalWorldItemStatus oItemStatus = new LocalWorldItemStatus( 1, 1 );
			if( oItemStatus.LoadDataString( areaArray[i] ) == false ) return false;
			m_oListAreaStatus.Add( oItemStatus );
		}

		// The stage list is cleared only after the whole area list has loaded, so an area failure
		// leaves the previous stage entries in place.
		m_oListStageStatus.Clear();

		sCount = PlayerPrefs.GetInt( KEY_STAGE_DATA_SIZE );
		string stageArrayText = PlayerPrefs.GetString( KEY_STAGE_DATA_ARRAY );
		string[] stageArray = stageArrayText.Split( SaveDataMgr.s_cSepObj.ToCharArray() );
		if( sCount != stageArray.Length )
		{
			Debug.Log ("% DATA SIZE UNMATCH:STAGE_ARRAY");
			return false;
		}
		for( int i = 0; i < sCount; ++i )
		{
			LocalWorldItemStatus oItemStatus = new LocalWorldItemStatus( 1, 1 );
			if( oItemStatus.LoadDataString( stageArray[i] ) == false ) return false;
			m_oListStageStatus.Add( oItemStatus );
		}

		return true;
	}

	public void Update( float deltaTime )
	{
	}

	/// <summary>
	/// Rebuilds both lists from masterDataManager.Instance, replacing any loaded progress, then
	/// derives every flag. Master data must be loaded before this is called.
	/// </summary>
	public void Construct()
	{
		ConstructAreaStatus();
		ConstructStageStatus();

		FixStatusAll();
	}
	void ConstructAreaStatus()
	{
		List<WorldAreaMasterData> areaList = masterDataManager.Instance.worldAreaMasterDataList;
		m_oListAreaStatus.Clear();
		foreach( WorldAreaMasterData areaData in areaList )
		{
			LocalWorldItemStatus input = new LocalWorldItemStatus( areaData.worldAreaId, (int)areaData.worldAreaId );
			m_oListAreaStatus.Add( input );
		}
	}
	void ConstructStageStatus()
	{
		List<WorldStageMasterData> stageList = masterDataManager.Instance.worldStageMasterDataList;
		m_oListStageStatus.Clear();
		foreach( WorldStageMasterData stageData in stageList )
		{
			LocalWorldItemStatus input = new LocalWorldItemStatus( (int)stageData.WorldStageID, stageData.PrerequisiteStageIds );
			m_oListStageStatus.Add( input );
		}
	}

	/// <summary>
	/// Replaces the world list on the shared WorldQuestData held by masterDataManager.Instance and
	/// sets its daily dungeon type and event id there.
	/// </summary>
	public void SetUserWorldDataForUserMaster()
	{
		WorldQuestData questData = masterDataManager.Instance.worldQuestData;

		questData.userWorldDataList = CreateUserWorldDataList();
		questData.dailyDungeonType = CheckDailyDungeonType();
		questData.eventId = APIAgent.Instance.EventId;
	}

	/// <summary>
	/// Linear search that returns null when no entry has the id. FixStatusAll dereferences the
	/// result directly, so each id it looks up must exist in the list.
	/// </summary>
	LocalWorldItemStatus SearchAreaStatus( int id )
	{
		foreach( LocalWorldItemStatus item in m_oListAreaStatus )
		{
			if( item.m_nTargetId == id ) return item;
		}
		return null;
	}
	LocalWorldItemStatus SearchStageStatus( int id )
	{
		foreach( LocalWorldItemStatus item in m_oListStageStatus )
		{
			if( item.m_nTargetId == id )
				return item;
		}
		return null;
	}

	/// <summary>
	/// Derives flags in a fixed order: stage clear, stage new, stage open, then area clear, area
	/// new, area open. Areas come after stages because an area's clear and new flags are read from
	/// its stages, and each open pass comes after the clear pass it depends on. The clear and new
	/// passes skip entries already clear; the open passes skip entries already open.
	/// </summary>
	void FixStatusAll()
	{
		List<WorldStageMasterData> stageMasterList = masterDataManager.Instance.worldStageMasterDataList;

		foreach( LocalWorldItemStatus stageStatus in m_oListStageStatus )
		{
			if( stageStatus.IsClear() ) continue;

			bool isClear = true;

			if( isClear )
			{
				stageStatus.SetStatus( LocalWorldItemStatus.STATUS.CLEAR );
				stageStatus.SetNewOff();
			}
		}

		foreach( LocalWorldItemStatus stageStatus in m_oListStageStatus )
		{
			if( stageStatus.IsClear() ) continue;

			bool isNew = false;

			if( isNew )
				stageStatus.SetNew();
			else
				stageStatus.SetNewOff();
		}

		// A prerequisite id of 0 means no prerequisite, so the stage opens at once. Otherwise it
		// opens only if the entry named by m_nReqTargetId is already clear. Example: a stage with
		// prerequisite 11 opens only once stage 11 is clear.
		foreach( LocalWorldItemStatus stageStatus in m_oListStageStatus )
		{
			if( stageStatus.IsOpen() ) continue;

			if( stageStatus.m_nReqTargetId == 0 )
			{
				stageStatus.SetStatus( LocalWorldItemStatus.STATUS.OPEN );
				continue;
			}
			LocalWorldItemStatus reqStageStatus = SearchStageStatus( stageStatus.m_nReqTargetId );
			if( reqStageStatus.IsClear() )
				stageStatus.SetStatus( LocalWorldItemStatus.STATUS.OPEN );
		}

		// An area is clear when every master stage whose WorldAreaID matches it has a clear entry,
		// and the scan stops at the first one that is not. An area with no matching stages keeps
		// isClear true and is marked clear.
		foreach( LocalWorldItemStatus areaStatus in m_oListAreaStatus )
		{
			if( areaStatus.IsClear() ) continue;
			bool isClear = true;
			foreach ( WorldStageMasterData stageMasterData in stageMasterList )
			{
				if( stageMasterData.WorldAreaID == areaStatus.m_nTargetId )
				{
					LocalWorldItemStatus oStageStatus = SearchStageStatus( stageMasterData.WorldStageID );
					if( oStageStatus.IsClear() == false )
					{
						isClear = false;
						break;
					}
				}
			}
			if( isClear == true )
			{
				areaStatus.SetStatus( LocalWorldItemStatus.STATUS.CLEAR );
				areaStatus.SetNewOff();
			}
		}

		// An area that is not clear is flagged new when any of its stages is new; otherwise its
		// new flag is turned off.
		foreach( LocalWorldItemStatus areaStatus in m_oListAreaStatus )
		{
			if( areaStatus.IsClear() ) continue;

			bool isNew = false;
			foreach ( WorldStageMasterData stageMasterData in stageMasterList )
			{
				if( stageMasterData.WorldAreaID == areaStatus.m_nTargetId )
				{
					LocalWorldItemStatus oStageStatus = SearchStageStatus( stageMasterData.WorldStageID );
					if( oStageStatus.IsNew() )
					{
						isNew = true;
						break;
					}
				}
			}
			if( isNew == true )
				areaStatus.SetNew();
			else
				areaStatus.SetNewOff();
		}

		// Same rule as for stages, applied to the area list: a prerequisite of 0 opens the area,
		// otherwise the named area must already be clear.
		foreach( LocalWorldItemStatus areaStatus in m_oListAreaStatus )
		{
			if( areaStatus.IsOpen() ) continue;

			if( areaStatus.m_nReqTargetId == 0 )
			{
				areaStatus.SetStatus( LocalWorldItemStatus.STATUS.OPEN );
				continue;
			}
			LocalWorldItemStatus reqAreaStatus = SearchAreaStatus( areaStatus.m_nReqTargetId );
			if( reqAreaStatus.IsClear() )
				areaStatus.SetStatus( LocalWorldItemStatus.STATUS.OPEN );
		}
	}

	void UnlockWorldAll()
	{
		foreach( LocalWorldItemStatus item in m_oListAreaStatus )
		{
			item.SetStatus( LocalWorldItemStatus.STATUS.OPEN );
		}
		foreach( LocalWorldItemStatus item in m_oListStageStatus )
		{
			item.SetStatus( LocalWorldItemStatus.STATUS.OPEN );
		}
	}
	
	/// <summary>
	/// Builds one UserWorldData per world master entry, in master order. Unlike
	/// CreateUserWorldData, this method adds no area or stage data itself.
	/// </summary>
	public List<UserWorldData> CreateUserWorldDataList()
	{
		List<UserWorldData> worldList = new List<UserWorldData>();
		
		List<WorldMasterData>		worldMasterList		= masterDataManager.Instance.worldMasterDataList;

		foreach( WorldMasterData itemData in worldMasterList )
		{
			UserWorldData item = new UserWorldData( itemData );
			worldList.Add( item );
		}
		
		return worldList;
	}
	/// <summary>
	/// Builds one world and nests areas and stages under it. Each area master gets a UserAreaData,
	/// and each stage master whose WorldAreaID equals that area's id is added to it. Every stage
	/// master is checked for every area master, so the cost is areas times stages.
	/// </summary>
	public UserWorldData CreateUserWorldData( int worldId )
	{
		WorldMasterData worldMaster					= masterDataManager.Instance.getWorldMasterData( worldId );
		List<WorldAreaMasterData> areaMasterList	= masterDataManager.Instance.worldAreaMasterDataList;
		List<WorldStageMasterData> stageMasterList	= masterDataManager.Instance.worldStageMasterDataList;
		
		UserWorldData worldData = new UserWorldData ( worldMaster );
		
		foreach( WorldAreaMasterData areaMaster in areaMasterList )
		{
			UserAreaData areaData = new UserAreaData( areaMaster );
			worldData.AreaDataList.Add( areaData );
			
			foreach( WorldStageMasterData stageMaster in stageMasterList )
			{
				if( areaMaster.worldAreaId == stageMaster.WorldAreaID )
				{
					UserStageData stageData = new UserStageData( stageMaster );
					areaData.StageDataList.Add( stageData );
				}
			}
		}
		
		return worldData;
	}
	/// <summary>
	/// Uses the value held by APIAgent.Instance when it lies strictly between 0 and
	/// SATURDAY_SUNDAY. Otherwise it falls back to the device's local day. DayOfWeek numbers Sunday
	/// as 0, so Sunday maps to SATURDAY_SUNDAY and Monday to Saturday are cast by number; for
	/// example, Wednesday gives the value 3.
	/// </summary>
	public WorldQuestData.DAILY_DUNGEON_TYPE CheckDailyDungeonType()
	{
		if( APIAgent.Instance.DailyDungeonType > 0 && APIAgent.Instance.DailyDungeonType < WorldQuestData.DAILY_DUNGEON_TYPE.SATURDAY_SUNDAY )
		{
			return APIAgent.Instance.DailyDungeonType;
		}
		System.DateTime current = System.DateTime.Now;
		
		if( current.DayOfWeek == System.DayOfWeek.Sunday ) return WorldQuestData.DAILY_DUNGEON_TYPE.SATURDAY_SUNDAY;
		else return (WorldQuestData.DAILY_DUNGEON_TYPE)current.DayOfWeek;
	}
	/// <summary>
	/// Accepts the APIAgent.Instance value when its number is 1 to 5. A value of 0, a negative
	/// value, or 6 or more falls back to FIRE.
	/// </summary>
	public WorldQuestData.EVENT_DUNGEON_TYPE CheckEventDungeonType()
	{
		if( APIAgent.Instance.EventDungeonType > 0 && (int)APIAgent.Instance.EventDungeonType < 6 )
		{
			return APIAgent.Instance.EventDungeonType;
		}
		return WorldQuestData.EVENT_DUNGEON_TYPE.FIRE;
	}

	/// <summary>
	/// Only when the random-lock flag is set and APIAgent.Instance is offline, picks an index of 1,
	/// 2 or 3; Random.Range with int arguments excludes the upper bound.
	/// </summary>
	public void UpdateUserWorldDataList( List<UserWorldData> worldList )
	{
		int indexLockedDungeon = -1;
		if( APIAgent.Instance.IsLockedEventDungeonRandom && !APIAgent.Instance.IsOnline )
		{
			indexLockedDungeon = UnityEngine.Random.Range( 1, 4 );
			
			Debug.Log ("indexLockedDungeon : " + indexLockedDungeon );
		}
	}
	/// <summary>
	/// Works only on the first world flagged IsDailyDungeon and its first area, and returns without
	/// change if either is missing or no stage matches. The stage scan has no break, so it takes
	/// the last stage whose master Type equals the chosen stage type. The response object then
	/// applies the daily type to the world list, and its fields are copied back into questData.
	/// </summary>
	public void UpdateWorldQuestDataListForDailyDungeon( WorldQuestData questData )
	{
		WorldQuestData.DAILY_DUNGEON_TYPE dailyType = CheckDailyDungeonType();

		//------------------------
		// UserWorldData

		UserWorldData userWorldData = null;

		foreach( UserWorldData userWorld in questData.userWorldDataList )
		{
			if( userWorld.IsDailyDungeon )
			{
				userWorldData = userWorld;
				break;
			}
		}
		if( userWorldData == null ) return;
		
		UserAreaData userAreaData = userWorldData.getAreaDataAt(0);
		if( userAreaData == null ) return;

		WorldStageMasterData.STAGE_TYPE dailyStageType = WorldStageMasterData.STAGE_TYPE.NONE;

		UserStageData dailyStageData = null;
		foreach( UserStageData userStageData in userAreaData.StageDataList )
		{
			WorldStageMasterData stageMasterData = masterDataManager.Instance.getWorldStageMasterData( userStageData.StageId );
			if( stageMasterData.Type == (int)dailyStageType ) dailyStageData = userStageData;
		}
		if( dailyStageData == null ) return;

		//------------------------
		// response

		response_WORLD_GET_DAILY_DUNGEON_INFO response = new response_WORLD_GET_DAILY_DUNGEON_INFO();
		
		response.worldWeekDungeon = (int)dailyType;
		response.remainingTime = 999;
		response.normalDungeon = new int[0];
		
		response.UpdateUserWorldDataListForDailyDungeon( questData.userWorldDataList );
		
		questData.dailyDungeonType = (WorldQuestData.DAILY_DUNGEON_TYPE)response.worldWeekDungeon;
		questData.remainingTime = response.remainingTime;
		// Time.time, the seconds since the game started, is stored next to remainingTime as the
		// moment that value was set.
		questData.remainingTimeGetTime = Time.time;
	}
	/// <summary>
	/// Same lookup as the daily version, except that the stage scan stops at the first stage whose
	/// master Type matches. Once a stage is found, the rank, score and event id fields on questData
	/// are overwritten with fixed values before the response updates the world list.
	/// </summary>
	public void UpdateWorldQuestDataListForEventDungeon( WorldQuestData questData )
	{
		WorldQuestData.EVENT_DUNGEON_TYPE eventType = CheckEventDungeonType();

		//------------------------
		// UserWorldData

		UserWorldData userWorldData = null;

		foreach( UserWorldData userWorld in questData.userWorldDataList )
		{
			if( userWorld.IsEventDungeon )
			{
				userWorldData = userWorld;
				break;
			}
		}
		if( userWorldData == null ) return;

		UserAreaData userAreaData = userWorldData.getAreaDataAt(0);
		if( userAreaData == null ) return;

		WorldStageMasterData.STAGE_TYPE eventStageType;

		eventStageType = WorldStageMasterData.STAGE_TYPE.NONE;
		Debug.Log( "target = " + eventStageType );
		
		UserStageData eventStageData = null;
		foreach( UserStageData userStageData in userAreaData.StageDataList )
		{
			WorldStageMasterData stageMasterData = masterDataManager.Instance.getWorldStageMasterData( userStageData.StageId );
			if( stageMasterData.Type == (int)eventStageType )
			{
				eventStageData = userStageData;
				break;
			}
		}

		if( eventStageData == null ) return;

		//------------------------
		// response

		response_WORLD_GET_EVENT_DUNGEON_INFO response = new response_WORLD_GET_EVENT_DUNGEON_INFO();
		
		questData.eventRank = 9999;
		questData.eventSubdueRank = 9999;
		questData.eventTotalScore = 999999;

		// Appends rather than replaces, so each call adds five more entries to eventHighScoreList.
		for( int i = 0; i < 5; ++i )
			questData.eventHighScoreList.Add( 99999 );

		questData.eventId = 1;
		
		questData.IsEventMaintenance = APIAgent.Instance.IsDummyEventMaintenance ? true : false;
		
		response.UpdateUserWorldDataListForEventDungeon( questData.userWorldDataList );
	}

	public void UpdateWorldQuestDataListForEndlessDungeon( WorldQuestData questData )
	{
		//------------------------
		// UserWorldData

		UserWorldData userWorldData = null;

		foreach( UserWorldData userWorld in questData.userWorldDataList )
		{
			if( userWorld.IsEndlessDungeon )
			{
				userWorldData = userWorld;
				break;
			}
		}
		if( userWorldData == null ) return;
		
		UserAreaData userAreaData = userWorldData.getAreaDataAt(0);
		if( userAreaData == null ) return;

		UserStageData eventStageData = null;
		foreach( UserStageData userStageData in userAreaData.StageDataList )
		{
			eventStageData = userStageData;
		}

		if( eventStageData == null ) return;
	}

	/// <summary>
	/// Builds a run of five floors: floors 1 to 4 come from CreateDungeonFloorForNormalFloor, and
	/// floor 5 is a boss floor with attribute 1. isEndless picks which deck field is filled and
	/// leaves the other unset. Stamina equal to the stage's NeedStamina is charged through
	/// LocalPlayerMgr as the last step, so an exception earlier leaves stamina untouched. dungeonId
	/// must name a stage in master data, because its entry is dereferenced for NeedStamina.
	/// </summary>
	public DungeonStartData CreateDungeonStartData( int dungeonId, int deckNo, int fellowId, bool isEndless  = false )
	{
		WorldStageMasterData dungeonData = masterDataManager.Instance.getWorldStageMasterData( dungeonId );

		DungeonStartData data = new DungeonStartData();

		int floorNum;
		if( !isEndless )
			data.DeckMonsters = CreateDungeonDeckMonsterForDeck( deckNo, fellowId );
		else
			data.DeckEndlessMonsters = CreateDungeonEndlessDeckMonsterForDeck();


		floorNum = 5;
		DungeonFloor[] floors = new DungeonFloor[floorNum];
		// The loop stops one short so the last slot, index floorNum - 1, is left for the boss
		// floor. With floorNum 5 this gives normal floors 1 to 4.
		for( int i = 0; i < floorNum - 1; ++i )
		{
			floors[i] = CreateDungeonFloorForNormalFloor( i + 1 );
		}
		floors[floorNum - 1] = CreateDungeonFloorForBossFloor( floorNum, 1 );


		data.Floors = floors;

		LocalPlayerMgr localPlayer = APIAgent.Instance.GetLocalPlayerMgr();
		localPlayer.UseStaminaForUserMaster( dungeonData.NeedStamina );

		return data;
	}

	/// <summary>
	/// Takes the material list of the last entry whose DungeonId matches, since the scan has no
	/// break. If one is found, the value of every MONSTER-category drop on every floor is replaced
	/// with a random id from that list. The arrays held by data are edited in place, so Floors must
	/// already be filled.
	/// </summary>
	public void FixDungeonStartDataForDailyDungeon( DungeonStartData data, int dungeonId )
	{
		DungeonEvolutionMaterial[] materials = masterDataManager.Instance.worldQuestData.dungeonEvolutionMaterials;
		int[] materialMonsterIds = null;
		for( int i = 0; i < materials.Length; ++i )
		{
			if( materials[i].DungeonId == dungeonId )
			{
				materialMonsterIds = materials[i].MaterialMonsterIds;
			}
		}
		
		if( materialMonsterIds != null )
		{
			DungeonFloor[] floors = data.Floors;
			for( int i = 0; i < floors.Length; ++i )
			{
				DungeonFloorMonster[] monsters = floors[i].Monsters;
				for( int k = 0; k < monsters.Length; ++k )
				{
					AssetData[] drops = monsters[k].Drops;
					for( int l = 0; l < drops.Length; ++l )
					{
						if( drops[l].AssetCategoryId == AssetData.CATEGORY.MONSTER )
						{
							// Random.Range with int arguments excludes the upper bound, so index
							// covers 0 to Length - 1.
							int index = Random.Range( 0, materialMonsterIds.Length );
							drops[l].AssetValue = materialMonsterIds[index];
						}
					}
				}
			}
		}
	}

	public void FixDungeonStartDataForEventDungeon( DungeonStartData data, int dungeonId )
	{
	}

	public void FixDungeonStartDataForEndlessDungeon( DungeonStartData data, int dungeonId )
	{
	}

	/// <summary>
	/// Counts positive ids first so the array is sized exactly; ids of 0 or less are empty slots.
	/// Example: deck ids {3, 0, 7} with fellowId 12 give allCount 3, filled as monster 3, monster
	/// 7, then the fellow. The fellow entry comes from monster master 1 at level 5 with stats from
	/// CalcMonster; fellowId only decides whether it is added.
	/// </summary>
	DungeonDeckMonster[] CreateDungeonDeckMonsterForDeck( int deckNo, int fellowId )
	{
		userMonsterPartyData pData = masterDataManager.Instance.userMonster.getMonsterPartyData( deckNo );
		int[] deckIds = pData.GetMonsterIds();

		int allCount = 0;
		foreach( int id in deckIds ) { if( id > 0 ) allCount++; }
		if( fellowId > 0 ) allCount++;
		
		DungeonDeckMonster[] monsterList = new DungeonDeckMonster[ allCount ];
		int index = 0;

		for( int i = 0; i < deckIds.Length; ++i )
		{
			if( deckIds[i] <= 0 ) continue;
			userMonsterData mData = masterDataManager.Instance.userMonster.getMonsterData( deckIds[i] );
			DungeonDeckMonster monster = new DungeonDeckMonster();
			monster.MonsterId = mData.MonsterId;
			monster.Level = mData.Level;
			monster.Hp = mData.Hp;
			monster.Attack = mData.Attack;
			monsterList[index++] = monster;
		}

		if( fellowId > 0 )
		{
			monsterMasterData mMonsterData = masterDataManager.Instance.getMonsterMasterData(1);
			DungeonDeckMonster monster = new DungeonDeckMonster();
			monster.MonsterId = mMonsterData.MonsterId;
			monster.Level = 5;
			monster.Hp = CalcMonster.CalcHp( mMonsterData, monster.Level );
			monster.Attack = CalcMonster.CalcAttack( mMonsterData, monster.Level );
			monsterList[index++] = monster;
		}

		return monsterList;
	}

	/// <summary>
	/// Builds three decks from endless parties 1, 2 and 3, each sized to its positive ids, with no
	/// fellow added. A party with no positive ids gives an empty array, not null.
	/// </summary>
	DungeonDeckMonster[][] CreateDungeonEndlessDeckMonsterForDeck()
	{
		DungeonDeckMonster[][] monsterLists = new DungeonDeckMonster[3][];
		
		for( int i = 0; i < 3; ++i )
		{
			userMonsterPartyData pData = masterDataManager.Instance.userMonster.getMonsterEndlessPartyData(i+1);
			int[] deckIds = pData.GetMonsterIds();
			
			int allCount = 0;
			foreach( int id in deckIds ) { if( id > 0 ) allCount++; }
			
			monsterLists[i] = new DungeonDeckMonster[ allCount ];
			int index = 0;

			for( int k = 0; k < deckIds.Length; ++k )
			{
				if( deckIds[k] <= 0 ) continue;
				userMonsterData mData = masterDataManager.Instance.userMonster.getMonsterData( deckIds[k] );
				DungeonDeckMonster monster = new DungeonDeckMonster();
				monster.MonsterId = mData.MonsterId;
				monster.Level = mData.Level;
				monster.Hp = mData.Hp;
				monster.Attack = mData.Attack;
				monsterLists[i][index++] = monster;
			}
		}
		
		return monsterLists;
	}

	/// <summary>
	/// Exp is 30 plus Random.Range(0, 30), so 30 to 59. The enemy layout is chosen by floor number,
	/// and default shares the floor 1 layout, so any number outside 2 to 9 gets that layout.
	/// </summary>
	DungeonFloor CreateDungeonFloorForNormalFloor( int floorNo )
	{
		DungeonFloor floor = new DungeonFloor();
		DungeonFloorMonster[] monsters = null;
		
		floor.FloorNo = floorNo;
		floor.FloorType = DungeonFloor.TYPE.NORMAL;
		floor.Exp = 30 + UnityEngine.Random.Range(0,30);
		
		int i = 0;
		switch( floorNo )
		{
		case 1:
		default:
			monsters = new DungeonFloorMonster[2];
			monsters[i++] = CreateDungeonFloorMonster( 1, floorNo );
			monsters[i++] = CreateDungeonFloorMonster( 5, floorNo );
			break;
		case 2:
			monsters = new DungeonFloorMonster[2];
			monsters[i++] = CreateDungeonFloorMonster( 2, floorNo );
			monsters[i++] = CreateDungeonFloorMonster( 2, floorNo );
			break;
		case 3:
			monsters = new DungeonFloorMonster[1];
			monsters[i++] = CreateDungeonFloorMonster( 4, floorNo );
			break;
		case 4:
			monsters = new DungeonFloorMonster[1];
			monsters[i++] = CreateDungeonFloorMonster( 3, floorNo );
			break;
		case 5:
			monsters = new DungeonFloorMonster[2];
			monsters[i++] = CreateDungeonFloorMonster( 5, floorNo );
			monsters[i++] = CreateDungeonFloorMonster( 6, floorNo );
			break;
		case 6:
			monsters = new DungeonFloorMonster[6];
			monsters[i++] = CreateDungeonFloorMonster( 1, floorNo );
			monsters[i++] = CreateDungeonFloorMonster( 1, floorNo );
			monsters[i++] = CreateDungeonFloorMonster( 1, floorNo );
			monsters[i++] = CreateDungeonFloorMonster( 1, floorNo );
			monsters[i++] = CreateDungeonFloorMonster( 1, floorNo );
			monsters[i++] = CreateDungeonFloorMonster( 1, floorNo );
			break;
		case 7:
			monsters = new DungeonFloorMonster[2];
			monsters[i++] = CreateDungeonFloorMonster( 4, floorNo );
			monsters[i++] = CreateDungeonFloorMonster( 3, floorNo );
			break;
		case 8:
			monsters = new DungeonFloorMonster[2];
			monsters[i++] = CreateDungeonFloorMonster( 6, floorNo );
			monsters[i++] = CreateDungeonFloorMonster( 6, floorNo );
			break;
		case 9:
			monsters = new DungeonFloorMonster[3];
			monsters[i++] = CreateDungeonFloorMonster( 3, floorNo );
			monsters[i++] = CreateDungeonFloorMonster( 4, floorNo );
			monsters[i++] = CreateDungeonFloorMonster( 3, floorNo );
			break;
		}
		
		floor.Monsters = monsters;
		return floor;
	}

	/// <summary>
	/// Exp is 90 plus Random.Range(0, 60), so 90 to 149. The attribute is cast to
	/// MONSTER_ATTRIBUTE, and a value matching no case gets the ATTRIBUTE_RED layout through the
	/// shared default label.
	/// </summary>
	DungeonFloor CreateDungeonFloorForBossFloor( int floorNo, int attribute )
	{
		DungeonFloor floor = new DungeonFloor();
		DungeonFloorMonster[] monsters = null;
		
		floor.FloorNo = floorNo;
		floor.FloorType = DungeonFloor.TYPE.BOSS;
		floor.Exp = 90 + UnityEngine.Random.Range(0,60);
		
		int i = 0;
		
		switch( (monsterMasterData.MONSTER_ATTRIBUTE)attribute )
		{
		case monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED:
		default:
			monsters = new DungeonFloorMonster[1];
			monsters[i++] = CreateDungeonFloorMonster( 7, floorNo );
			break;
		case monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE:
			monsters = new DungeonFloorMonster[1];
			monsters[i++] = CreateDungeonFloorMonster( 8, floorNo );
			break;
		case monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN:
			monsters = new DungeonFloorMonster[2];
			monsters[i++] = CreateDungeonFloorMonster( 9, floorNo );
			monsters[i++] = CreateDungeonFloorMonster( 9, floorNo );
			break;
		case monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW:
			monsters = new DungeonFloorMonster[1];
			monsters[i++] = CreateDungeonFloorMonster( 10, floorNo );
			break;
		case monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE:
			monsters = new DungeonFloorMonster[1];
			monsters[i++] = CreateDungeonFloorMonster( 11, floorNo );
			break;
		}
		floor.StartMessageIds = new int[]{ 1 };
		floor.EndMessageIds = new int[]{ 2 };
		
		floor.Monsters = monsters;
		return floor;
	}

	/// <summary>
	/// HP is the master HP times 10, so 120 becomes 1200, and both attack intervals are fixed at 2.
	/// Two independent rolls of Random.Range(0, 100) &lt; 33 each hit on 33 of the 100 values, so
	/// both hit about 11% of the time. The drop array is sized to the hit count and filled in a
	/// fixed order: the monster's own id first, then 80 to 159 game money.
	/// </summary>
	DungeonFloorMonster CreateDungeonFloorMonster( int enemyId, int floorNo )
	{
		DungeonFloorMonster floorMonster = new DungeonFloorMonster();
		monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData( enemyId );
		floorMonster.MonsterId = monster.MonsterId;
		floorMonster.Hp = monster.Hp * 2 * 5;
		floorMonster.Attack = monster.Attack;
		floorMonster.AttackInterval = 2;
		floorMonster.InitAttackInterval = 2;
		floorMonster.Size = monster.Size;
		floorMonster.FloorNo = floorNo;
		
		bool isHit1 = Random.Range( 0, 100 ) < 33;
		bool isHit2 = Random.Range( 0, 100 ) < 33;
		
		AssetData[] drops;
		
		if( isHit1 && isHit2 ) drops = new AssetData[2];
		else if( isHit1 || isHit2 ) drops = new AssetData[1];
		else drops = new AssetData[0];
		
		int i = 0;
		if( isHit1 ) drops[i++] = new AssetData(AssetData.CATEGORY.MONSTER, floorMonster.MonsterId, 1);
		if( isHit2 ) drops[i++] = new AssetData(AssetData.CATEGORY.GAME_MONEY, 0, 80 + Random.Range(0,80) );
		
		floorMonster.Drops = drops;
		floorMonster.AI = new DungeonFloorMonsterAI();
		
		return floorMonster;
	}
	


	/// <summary>
	/// Returns a result built from a PlayGacha(1, 3) draw and the limit-break and orb data from
	/// LocalGachaMgr, together with fixed numbers and labels and empty dictionaries and lists.
	/// </summary>
	public DungeonResultData CreateDungeonResultData( DungeonStartData startData )
	{
		LocalGachaMgr localGacha = APIAgent.Instance.GetLocalGachaMgr();
		
		Dictionary<int, int> gainedMonsterDict		= new Dictionary<int, int>();//key=monsterId,value=num
		AssetData[] bonusAssetList					= new AssetData[0];
		Dictionary<int, DungeonRewardData> rewardDict = new Dictionary<int, DungeonRewardData>();
		
		List<DungeonDropChunkData> dropChunkList	= new List<DungeonDropChunkData>();
		List<DungeonEventDropData> eventDropList	= new List<DungeonEventDropData>();
		
		DungeonResultData data = new DungeonResultData(
			localGacha.PlayGacha(1,3),
			localGacha.CreateLimiteBreakData(),
			localGacha.CreateOrbMonster(),
		 	100, 100, 100,
			"始まりの島", "STAGE 99",
			gainedMonsterDict, bonusAssetList,
			rewardDict, dropChunkList, eventDropList
		);
		return data;
	}

	/// <summary>
	/// Builds one row per rarity 0 to 5 from GetMonsterMasterIdsForRarity, with one item per
	/// returned id. A positive id at index k gets rank k+1, score 8*(12-k) and use rate 13-k, so
	/// the first gets score 96 and rate 13 and the tenth gets 24 and 4. A non-positive id leaves
	/// the item at its defaults.
	/// </summary>
	public DungeonMonsterRankingListItem[][] CreateDungeonMonsterRankingListItemArray2()
	{
		LocalMonsterMgr localMonster = APIAgent.Instance.GetLocalMonsterMgr();

		int typeNum = 6;

		DungeonMonsterRankingListItem[][] list = new DungeonMonsterRankingListItem[ typeNum ][];

		for( int i = 0; i < typeNum; ++i )
		{
			int[] data = localMonster.GetMonsterMasterIdsForRarity( i, 10 );
			
			list[i] = new DungeonMonsterRankingListItem[data.Length];
			
			for( int k = 0; k < data.Length; ++k )
			{
				DungeonMonsterRankingListItem item = new DungeonMonsterRankingListItem();
				
				if( data[k] > 0 )
				{
					item.MonsterId	= data[k];
					item.Rank		= k + 1;
					item.Score		= 8 * ( 12 - k );
					item.UseRate	= 13 - k;
				}
				
				list[i][k] = item;
			}
		}

		return list;
	}

	/// <summary>
	/// Eight reward tiers at fixed star counts, with only the first marked DONE. All eight items
	/// are given the same assetData array instance.
	/// </summary>
	public StarRewardListItem[] CreateStarRewardListItems()
	{
		AssetData[] assetData = new AssetData[1];
		assetData[0] = new AssetData( AssetData.CATEGORY.STAR_PIECE, 0, 5 );
		
		StarRewardListItem[] itemData = new StarRewardListItem[8];
		itemData[0] = new StarRewardListItem( 10, StarRewardListItem.STATUS.DONE, assetData );
		itemData[1] = new StarRewardListItem( 30, StarRewardListItem.STATUS.LOCKED, assetData );
		itemData[2] = new StarRewardListItem( 50, StarRewardListItem.STATUS.LOCKED, assetData );
		itemData[3] = new StarRewardListItem( 100, StarRewardListItem.STATUS.LOCKED, assetData );
		itemData[4] = new StarRewardListItem( 150, StarRewardListItem.STATUS.LOCKED, assetData );
		itemData[5] = new StarRewardListItem( 200, StarRewardListItem.STATUS.LOCKED, assetData );
		itemData[6] = new StarRewardListItem( 250, StarRewardListItem.STATUS.LOCKED, assetData );
		itemData[7] = new StarRewardListItem( 300, StarRewardListItem.STATUS.LOCKED, assetData );
		
		return itemData;
	}

	/// <summary>
	/// Adds 5 magic stones through LocalPlayerMgr; starNum does not affect the amount.
	/// </summary>
	public void RecieveStarRewardListItems( int starNum )
	{
		LocalPlayerMgr oLocalPlayer = APIAgent.Instance.GetLocalPlayerMgr();
		oLocalPlayer.AddMagicStoneForUserMaster( 5 );
	}

	/// <summary>
	/// Marks the stage unlocked and open, calls the two block setters in order, and clears both
	/// remaining-time fields.
	/// </summary>
	public void FixUserStageDataForDailyAdvent( UserStageData data )
	{
		List<int> areaIds = new List<int>();
		foreach( WorldStageMasterData stageMaster in masterDataManager.Instance.worldStageMasterDataList )
		{
			if( stageMaster.Type == 1 )
			{
				areaIds.Add( stageMaster.WorldAreaID );
			}
		}

		data.IsLocked = false;
		data.IsOpen = true;
		data.SetBlocked();
		data.SetBlockedOffForIds();
		data.RemainingTime = 0;
		data.RemainingTimeForOpen = string.Empty;
	}
}

using System.Collections.Generic;

/// <summary>
/// The user's world as the server reports it (kept in masterDataManager.worldQuestData): the
/// running and scheduled events of every kind, the user's worlds, areas and stages, the map's
/// progress and actions, the underground, and the last dungeon's start and result.
/// </summary>
public class WorldQuestData
{
	/// <summary>
	/// Areas of the world that the requests name (areaId).
	/// </summary>
	public enum WORLD_AREA
	{
		NONE = 0,
		EVENT = 7,
		DAILY = 8,
		SOUL_GATE = 10,
	}

	/// <summary>
	/// The world ids: the world quest and the tower.
	/// </summary>
	public const int WORLD_QUEST_ID = 1;
	public const int TOWER_WORLD_ID = 2;

	/// <summary>
	/// What the server says of the soul gate's daily dungeons.
	/// </summary>
	public class WorldSeedHeader
	{
		/// <summary>
		/// The soul gate's dungeon talk is played on the world screen as a web page.
		/// </summary>
		public bool WebviewFlg;
	}

	private int m_currentWorld = WORLD_QUEST_ID;
	private int m_scheduleBaseTime;
	private int m_newOrdealMonsterId;
	private List<WorldDesentEventInfo> m_desentEventInfo = new List<WorldDesentEventInfo>();
	private Dictionary<int, WorldSingleEventInfoDetail> m_singleEventDetail = new Dictionary<int, WorldSingleEventInfoDetail>();
	private Dictionary<int, Dictionary<int, List<WorldStageRequirementItem>>> m_stageRequirements = new Dictionary<int, Dictionary<int, List<WorldStageRequirementItem>>>();
	private Dictionary<int, Dictionary<int, UserStageData>> m_userStageData = new Dictionary<int, Dictionary<int, UserStageData>>();
	private Dictionary<int, int[]> m_stageStatus = new Dictionary<int, int[]>();
	private HashSet<int> m_clearedStages = new HashSet<int>();

	// ---- events ----

	/// <summary>
	/// Running world events by world position.
	/// </summary>
	public Dictionary<int, WorldEventInfo> worldEventInfo = new Dictionary<int, WorldEventInfo>();
	/// <summary>
	/// Scheduled world events by world position.
	/// </summary>
	public Dictionary<int, WorldEventInfo> worldEventScheduleInfo = new Dictionary<int, WorldEventInfo>();
	public Dictionary<int, WorldSeedEventInfo> worldSeedEventInfo = new Dictionary<int, WorldSeedEventInfo>();
	public Dictionary<int, WorldSeedEventInfo> worldSeedScheduleEventInfo = new Dictionary<int, WorldSeedEventInfo>();
	public WorldSeedHeader m_worldSeedInfoHeader = new WorldSeedHeader();
	public WorldSeedHeader m_worldSeedScheduleHeader = new WorldSeedHeader();
	public List<TreasureEventInfo> treasureEventInfo = new List<TreasureEventInfo>();
	public List<TreasureEventInfo> treasureScheduleEventInfo = new List<TreasureEventInfo>();
	public List<TradeEventInfo> tradeEventInfo = new List<TradeEventInfo>();
	public List<SoloTowerInfo> soloTowerInfoList = new List<SoloTowerInfo>();
	public SoloTowerScoreData soloTowerScoreData = new SoloTowerScoreData();
	public WorldTowerEventInfo towerEventInfo;
	public WorldTowerEventInfo towerScheduleEventInfo;
	public WorldTowerMultipleStages towerMultipleStages;
	public WorldWeeklyEventInfo worldWeeklyEventInfo;
	public WorldChampionshipEventInfo worldChampionshipEventInfo;
	public WorldPvPEventInfo worldPvPEventInfo;
	public Dictionary<int, WorldSingleEventInfo> worldSingleEventInfo = new Dictionary<int, WorldSingleEventInfo>();
	public Dictionary<int, WorldSingleEventInfo> worldSingleEventScheduleInfo = new Dictionary<int, WorldSingleEventInfo>();
	public WorldSingleEventInfoHeader worldSingleEventInfoHeader;
	/// <summary>
	/// The mirage whose release the world screen opens on its next showing.
	/// </summary>
	public WorldSingleEventInfo forcePopupWorldSingleEvent;
	/// <summary>
	/// The borg island's experience stage.
	/// </summary>
	public WorldEventInfo m_borgIslandInfo;
	public WorldDailyEventInfo m_worldDailyEventInfo;
	/// <summary>
	/// The event ids in the order their banners are shown.
	/// </summary>
	public List<int> m_worldBannerOrder = new List<int>();
	public bool m_isForceOpenGateFlg;
	public bool borgRibbonFlg;
	public bool IsDescentEventOpened;
	public List<EventScheulePushInfo> worldEventSchedulePushInfo = new List<EventScheulePushInfo>();
	public List<EventSchedulePushResult> worldEventSchedulePushResult = new List<EventSchedulePushResult>();
	public int EventScheulePushRegistNum;
	public int EventScheulePushRegistPvPNum;

	// ---- underground ----

	public Dictionary<int, UndergroundGateInfo> UndergroundGateDic = new Dictionary<int, UndergroundGateInfo>();
	public Dictionary<int, Dictionary<int, UndergroundLayerInfo>> UndergroundLayerDic = new Dictionary<int, Dictionary<int, UndergroundLayerInfo>>();
	public Dictionary<int, Dictionary<int, List<UndergroundStageInfo>>> UndergroundStageDic = new Dictionary<int, Dictionary<int, List<UndergroundStageInfo>>>();
	public Dictionary<int, CollaboGateInfo> CollaboGateDic = new Dictionary<int, CollaboGateInfo>();
	public Dictionary<int, Dictionary<int, CollaboLayerInfo>> CollaboLayerDic = new Dictionary<int, Dictionary<int, CollaboLayerInfo>>();
	public Dictionary<int, Dictionary<int, List<CollaboStageInfo>>> CollaboStageDic = new Dictionary<int, Dictionary<int, List<CollaboStageInfo>>>();

	// ---- the user's world ----

	public List<UserWorldData> userWorldDataList = new List<UserWorldData>();
	/// <summary>
	/// The server's progress of each world map path (path number to progress).
	/// </summary>
	public Dictionary<int, int> mapDataInfo = new Dictionary<int, int>();
	/// <summary>
	/// The user's use of the map's actions (by the object's unique id).
	/// </summary>
	public Dictionary<int, WorldMapActionInfo> mapActionInfo = new Dictionary<int, WorldMapActionInfo>();
	/// <summary>
	/// Seasonal items of each stage (stage id to rows of item numbers).
	/// </summary>
	public Dictionary<int, int[][]> SeasonalItemDic = new Dictionary<int, int[][]>();
	public int worldStoryFlg;
	public List<WorldStoryInfo> worldStoryInfo;
	/// <summary>
	/// What the no-entry popup shows besides its message (set by whoever opens it).
	/// </summary>
	public Dictionary<string, object> popupNoEntryEtcParam;

	// ---- the last dungeon ----

	public DungeonStartData dungeonStartData;
	public DungeonResultData dungeonResultData;
	public EventRankingScore eventRankingScore;
	/// <summary>
	/// Stamina the last dungeon start recovered.
	/// </summary>
	public int recover;
	public int activityLogMessageId;
	public string activityLogMessage = string.Empty;

	// ---- world ----

	/// <summary>
	/// The world the user is in (WORLD_QUEST_ID or TOWER_WORLD_ID).
	/// </summary>
	public int GetCurrentWorld()
	{
		return m_currentWorld;
	}

	public void SetCurrentWorld(int worldId)
	{
		m_currentWorld = worldId;
	}

	public UserWorldData GetUserWorldData(int worldId)
	{
		foreach (UserWorldData world in userWorldDataList)
		{
			if (world.WorldId == worldId)
			{
				return world;
			}
		}
		return null;
	}

	/// <summary>
	/// The map type of a stage (its stage map master's MapType; 0 when it has none).
	/// </summary>
	public static int getMapTypeFromStage(int stageId)
	{
		foreach (WorldStageMapMasterData data in masterDataManager.Instance.worldStageMapMasterDataList)
		{
			if (data.StageId == stageId)
			{
				return data.MapType;
			}
		}
		return 0;
	}

	/// <summary>
	/// Takes the user's stages of a map type and their status (the first number of a status is the
	/// clear flag).
	/// </summary>
	public void InsertUserStageData(int mapType, Dictionary<int, UserStageData> stages, Dictionary<int, int[]> status)
	{
		Dictionary<int, UserStageData> map;
		if (!m_userStageData.TryGetValue(mapType, out map))
		{
			map = new Dictionary<int, UserStageData>();
			m_userStageData.Add(mapType, map);
		}
		foreach (KeyValuePair<int, UserStageData> pair in stages)
		{
			map[pair.Key] = pair.Value;
		}
		foreach (KeyValuePair<int, int[]> pair in status)
		{
			m_stageStatus[pair.Key] = pair.Value;
			if (pair.Value != null && pair.Value.Length > 0 && pair.Value[0] > 0)
			{
				m_clearedStages.Add(pair.Key);
			}
			else
			{
				m_clearedStages.Remove(pair.Key);
			}
		}
	}

	public UserStageData GetUserStageData(int stageId)
	{
		foreach (Dictionary<int, UserStageData> map in m_userStageData.Values)
		{
			UserStageData stage;
			if (map.TryGetValue(stageId, out stage))
			{
				return stage;
			}
		}
		return null;
	}

	/// <summary>
	/// Every stage of the user's, of all map types.
	/// </summary>
	public List<UserStageData> GetAllUserStageData()
	{
		List<UserStageData> result = new List<UserStageData>();
		foreach (Dictionary<int, UserStageData> map in m_userStageData.Values)
		{
			result.AddRange(map.Values);
		}
		return result;
	}

	/// <summary>
	/// Whether the user has cleared the stage.
	/// </summary>
	public bool IsStageClear(int stageId)
	{
		if (m_clearedStages.Contains(stageId))
		{
			return true;
		}
		UserStageData stage = GetUserStageData(stageId);
		return stage != null && stage.IsClear;
	}

	/// <summary>
	/// A first clear in the result just stored counts the stage as cleared at once, so the area
	/// clear screen and the map see it before the next stage list comes.
	/// </summary>
	public void FixForAreaClearScreen()
	{
		if (dungeonResultData != null && dungeonResultData.FirstClearFlg && dungeonResultData.StageId > 0)
		{
			m_clearedStages.Add(dungeonResultData.StageId);
		}
	}

	/// <summary>
	/// Takes the requirements of a world's stages.
	/// </summary>
	public void SetWorldStageReItemList(int worldId, Dictionary<int, List<WorldStageRequirementItem>> requirements)
	{
		m_stageRequirements[worldId] = requirements;
	}

	/// <summary>
	/// What a stage of a world asks for, or null.
	/// </summary>
	public List<WorldStageRequirementItem> GetWorldStageReItemList(int worldId, int stageId)
	{
		Dictionary<int, List<WorldStageRequirementItem>> world;
		List<WorldStageRequirementItem> items;
		if (m_stageRequirements.TryGetValue(worldId, out world) && world.TryGetValue(stageId, out items))
		{
			return items;
		}
		return null;
	}

	// ---- events ----

	/// <summary>
	/// The events of the running events list marked as recommended, by world position.
	/// </summary>
	public Dictionary<int, WorldEventInfo> worldRecommendEventInfo
	{
		get
		{
			Dictionary<int, WorldEventInfo> result = new Dictionary<int, WorldEventInfo>();
			foreach (KeyValuePair<int, WorldEventInfo> pair in worldEventInfo)
			{
				if (pair.Value != null && pair.Value.RecommendType != WorldEventInfo.RECOMMEND_PRIORITY.TYPE_NONE)
				{
					result.Add(pair.Key, pair.Value);
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Finds the ordeal whose boss is new to the user (a difficulty the server marks new), in the
	/// banners' order.
	/// </summary>
	public void RemarkEventMonster()
	{
		m_newOrdealMonsterId = 0;
		List<WorldEventInfo> events = new List<WorldEventInfo>(worldEventInfo.Values);
		events.Sort((a, b) =>
		{
			int ia = m_worldBannerOrder.IndexOf(a.WorldEventId);
			int ib = m_worldBannerOrder.IndexOf(b.WorldEventId);
			return (ia < 0 ? int.MaxValue : ia).CompareTo(ib < 0 ? int.MaxValue : ib);
		});
		foreach (WorldEventInfo info in events)
		{
			foreach (WorldEventDifficultyInfo difficulty in info.GetDifficultyInfo().Values)
			{
				if (difficulty.IsNew)
				{
					m_newOrdealMonsterId = info.MonsterId1;
					return;
				}
			}
		}
	}

	/// <summary>
	/// The boss of the new ordeal, or 0.
	/// </summary>
	public int GetNewOrdealMonsterIconId()
	{
		return m_newOrdealMonsterId;
	}

	public void AddDesentEventInfo(WorldDesentEventInfo info)
	{
		m_desentEventInfo.RemoveAll(d => d.WorldEventThemeId == info.WorldEventThemeId);
		m_desentEventInfo.Add(info);
	}

	public WorldDesentEventInfo GetDesentEventInfo(int themeId)
	{
		return m_desentEventInfo.Find(d => d.WorldEventThemeId == themeId);
	}

	/// <summary>
	/// The descent event running now, or null.
	/// </summary>
	public WorldDesentEventInfo GetOpenedDesentEventInfo()
	{
		int now = UIUtil.GetNowTime();
		return m_desentEventInfo.Find(d => d.EventStartTime <= now && now < d.EventEndTime);
	}

	public TreasureEventInfo GetTreasureEventInfo(int eventId)
	{
		return treasureEventInfo.Find(t => t.eventId == eventId);
	}

	/// <summary>
	/// The treasure event in its fever time (its place in the list), or -1.
	/// </summary>
	public int GetFeverIndex()
	{
		return treasureEventInfo.FindIndex(t => t.IsValid && t.IsFeverValid);
	}

	public bool HasFeverTime()
	{
		return GetFeverIndex() >= 0;
	}

	public bool IsTreasureOpened()
	{
		return treasureEventInfo.Exists(t => t.IsValid);
	}

	/// <summary>
	/// A running solo tower asks for the world top banner.
	/// </summary>
	public bool IsUseSoloTowerTopBanner()
	{
		return soloTowerInfoList.Exists(s => s.IsValid && s.isUseTopBanner);
	}

	/// <summary>
	/// Merges mirages newly reported into those known.
	/// </summary>
	public void UpdateWorldSingleEventInfo(Dictionary<int, WorldSingleEventInfo> infos)
	{
		foreach (KeyValuePair<int, WorldSingleEventInfo> pair in infos)
		{
			worldSingleEventInfo[pair.Key] = pair.Value;
		}
	}

	public void UpdateWorldSingleEventDetail(WorldSingleEventInfoDetail detail)
	{
		m_singleEventDetail[detail.WorldStageId] = detail;
	}

	/// <summary>
	/// The mirage details by stage.
	/// </summary>
	public Dictionary<int, WorldSingleEventInfoDetail> GetWorldSingleEventDetailAll()
	{
		return m_singleEventDetail;
	}

	// ---- schedule ----

	/// <summary>
	/// The schedule was read now; its push seconds count from here.
	/// </summary>
	public void SetScheduleBaseTime()
	{
		m_scheduleBaseTime = UIUtil.GetNowTime();
	}

	/// <summary>
	/// Seconds since the schedule was read.
	/// </summary>
	public int GetPastTimeFromSchedueGet()
	{
		return UIUtil.GetNowTime() - m_scheduleBaseTime;
	}

	/// <summary>
	/// Seconds from now to a scheduled push (0 or less: its time has passed).
	/// </summary>
	public int GetSchedulePushSecond(int pushBaseSecond)
	{
		return pushBaseSecond - GetPastTimeFromSchedueGet();
	}
}

using System;
using System.Collections.Generic;

/// <summary>
/// One world event (an ordeal boss, a descent, a force-opened stage ...) as the server reports it:
/// where it stands on the map, when it runs, its difficulties and its banner.
/// </summary>
public class WorldEventInfo
{
	/// <summary>
	/// Size of the event's map object.
	/// </summary>
	public enum MAP_SIZE
	{
		NORMAL = 0,
		LARGE = 1,
	}

	/// <summary>
	/// How an event is played (ExType).
	/// </summary>
	public enum WORLD_EVENT_EXTYPE
	{
		NORMAL = 1,
		MULTI_ONLY = 3,
	}

	/// <summary>
	/// How an event is recommended (RecommendType).
	/// </summary>
	public enum RECOMMEND_PRIORITY
	{
		TYPE_NONE = 0,
		TYPE_SERVER_PRIORITY = 1,		// 優先度のみ
		TYPE_ONLY_SERVER_WORD = 2,		// サーバーの文言を表示
	}

	/// <summary>
	/// A period of a year or more is shown as endless.
	/// </summary>
	private const int INFINITY_PERIOD_SECOND = 365 * 24 * 60 * 60;

	/// <summary>
	/// Bits of getEventDropStatus.
	/// </summary>
	public const int DROP_STATUS_NEW_MONSTER = 1;
	public const int DROP_STATUS_MATERIAL = 2;
	public const int DROP_STATUS_TREASURE = 4;

	private Dictionary<int, WorldEventDifficultyInfo> m_difficultyInfo = new Dictionary<int, WorldEventDifficultyInfo>();
	private List<MonsterRebirthRelationTable.MonsterRebirthRelationData> m_rebirthData = new List<MonsterRebirthRelationTable.MonsterRebirthRelationData>();
	// RemainingSecond counts from the moment this info was made.
	private int m_creationTime;

	public WorldEventInfo()
	{
		CloseTime = string.Empty;
		Message = string.Empty;
		PushMessage = string.Empty;
		SpecialPriorityMsg = string.Empty;
		m_creationTime = UIUtil.GetNowTime();
	}

	public int WorldEventId { get; set; }
	public int WorldStageId { get; set; }
	public int WorldStageType { get; set; }
	public int EventType { get; set; }
	public int WorldPositionId { get; set; }
	public int ExtraWorldPositionId { get; set; }
	public int RequiredRank { get; set; }
	public MAP_SIZE MapSize { get; set; }
	public int BonusId { get; set; }
	/// <summary>
	/// Unix time the event opens.
	/// </summary>
	public int OpenTime { get; set; }
	/// <summary>
	/// Unix time the event closes, as text.
	/// </summary>
	public string CloseTime { get; set; }
	public int RemainingSecond { get; set; }
	public bool OneTimeFlag { get; set; }
	public int NeedStamina { get; set; }
	public int Attribute { get; set; }
	public bool ActionFlag { get; set; }
	public bool PushRecivedFlg { get; set; }
	public bool SynergyMonsterAdviceButtonFlg { get; set; }
	public int ExType { get; set; }
	public int ExValue { get; set; }
	public bool HasPositionBonus { get; set; }
	public bool IsForceGPS { get; set; }
	public bool IsForceBrother { get; set; }
	public string Message { get; set; }
	public int PushId { get; set; }
	public int PushBaseSecond { get; set; }
	public string PushMessage { get; set; }
	public int RecommendPriority { get; set; }
	public RECOMMEND_PRIORITY RecommendType { get; private set; }
	public int SpecialPriority { get; set; }
	public string SpecialPriorityMsg { get; set; }
	public int WorldEventThemeId { get; set; }
	public int EventThemeType { get; set; }
	public string EventThemeName { get; set; }
	public string EventThemeShortName { get; set; }
	public int BannerIconPriority { get; set; }
	public bool IsForceOpend { get; set; }
	public int ForceExpireTime { get; set; }
	public int KeyItemId { get; set; }
	public bool HasKey { get; set; }
	public bool ForceOpenRepaymentFlg { get; set; }
	public int ExchangeNum { get; set; }
	public int[] KillerMonsters { get; set; }
	public int[] EpisodeMonsters { get; set; }
	/// <summary>
	/// Where the event's banner is kept.
	/// </summary>
	public string BannerFilePath { get; set; }
	public bool BannerDownloadFinished { get; private set; }
	/// <summary>
	/// The event's asset bundle path.
	/// </summary>
	public string FilePath { get; set; }
	public string ImageDownLoadUrl { get; set; }
	public string ImageSaveId { get; set; }
	/// <summary>
	/// Shown only as a banner, with no quest behind it.
	/// </summary>
	public bool m_isBannerOnly;

	/// <summary>
	/// The rebirth rows whose needed monster this event drops.
	/// </summary>
	public List<MonsterRebirthRelationTable.MonsterRebirthRelationData> RebirthData { get { return m_rebirthData; } }

	/// <summary>
	/// The boss of the event's stage.
	/// </summary>
	public int MonsterId1
	{
		get
		{
			WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData(WorldStageId);
			return stage != null ? stage.bossMonsterID : 0;
		}
	}

	public string MonsterName
	{
		get
		{
			monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(MonsterId1);
			return monster != null ? monster.MonsterName : string.Empty;
		}
	}

	/// <summary>
	/// True while fewer than RemainingSecond seconds have passed since the info was made.
	/// </summary>
	public bool IsValid
	{
		get { return UIUtil.GetNowTime() - m_creationTime < RemainingSecond; }
	}

	/// <summary>
	/// True between OpenTime and CloseTime (an unreadable close time counts as open).
	/// </summary>
	public bool IsOpenTime()
	{
		int now = UIUtil.GetNowTime();
		if (now < OpenTime)
		{
			return false;
		}
		long close;
		if (!string.IsNullOrEmpty(CloseTime) && long.TryParse(CloseTime, out close))
		{
			return now < close;
		}
		return IsValid;
	}

	public static bool IsInfinityPeriod(int remainingSecond)
	{
		return remainingSecond >= INFINITY_PERIOD_SECOND;
	}

	public void AddDifficultyInfo(WorldEventDifficultyInfo info)
	{
		m_difficultyInfo[info.Difficulty] = info;
	}

	public Dictionary<int, WorldEventDifficultyInfo> GetDifficultyInfo()
	{
		return m_difficultyInfo;
	}

	public WorldEventDifficultyInfo GetDifficultyInfo(int difficulty)
	{
		WorldEventDifficultyInfo info;
		m_difficultyInfo.TryGetValue(difficulty, out info);
		return info;
	}

	/// <summary>
	/// The difficulty to offer: the easiest one not cleared yet, or the hardest when all are
	/// cleared (0 without difficulties).
	/// </summary>
	public int GetDifficulty()
	{
		int hardest = 0;
		List<int> keys = new List<int>(m_difficultyInfo.Keys);
		keys.Sort();
		foreach (int key in keys)
		{
			if (!m_difficultyInfo[key].IsClear)
			{
				return key;
			}
			hardest = key;
		}
		return hardest;
	}

	/// <summary>
	/// The other event running on the same stage (a force-opened stage and its regular event),
	/// or null.
	/// </summary>
	public WorldEventInfo GetAnotherEvent()
	{
		WorldQuestData data = masterDataManager.Instance.worldQuestData;
		if (data == null || data.worldEventInfo == null)
		{
			return null;
		}
		foreach (WorldEventInfo info in data.worldEventInfo.Values)
		{
			if (info != null && info != this && info.WorldStageId == WorldStageId && info.WorldEventId != WorldEventId && info.IsValid)
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// The monster categories of the bosses this event drops.
	/// </summary>
	public List<int> GetDropMonsterCategories()
	{
		List<int> categories = new List<int>();
		WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData(WorldStageId);
		if (stage == null)
		{
			return categories;
		}
		List<int> bosses = new List<int>(stage.SubBossMonsterIds);
		bosses.Insert(0, stage.bossMonsterID);
		foreach (int id in bosses)
		{
			monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(id);
			if (monster != null && !categories.Contains(monster.MonsterCategoryId))
			{
				categories.Add(monster.MonsterCategoryId);
			}
		}
		return categories;
	}

	/// <summary>
	/// What the event drops, as DROP_STATUS_* bits: a boss the user does not have yet, materials,
	/// treasures (each looked at only when asked for).
	/// </summary>
	public int getEventDropStatus(bool checkMonster, bool checkMaterial, bool checkTreasure)
	{
		int status = 0;
		if (checkMonster && MonsterId1 > 0)
		{
			monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(MonsterId1);
			if (monster != null && masterDataManager.Instance.userMonster.getMonsterByCategory(monster.MonsterCategoryId) == null)
			{
				status |= DROP_STATUS_NEW_MONSTER;
			}
		}
		if (checkMaterial && QuestManager.Instance.GetMaterialDropList(WorldStageId).Count > 0)
		{
			status |= DROP_STATUS_MATERIAL;
		}
		if (checkTreasure && QuestManager.Instance.GetTreasureDropList(WorldStageId).Count > 0)
		{
			status |= DROP_STATUS_TREASURE;
		}
		return status;
	}

	public void ClearRebirthData()
	{
		m_rebirthData.Clear();
	}

	public void AddRebirthData(MonsterRebirthRelationTable.MonsterRebirthRelationData data)
	{
		m_rebirthData.Add(data);
	}

	/// <summary>
	/// Sets RecommendType from the server's priority and message.
	/// </summary>
	public void SetRocommendPriority()
	{
		if (SpecialPriority <= 0)
		{
			RecommendType = RECOMMEND_PRIORITY.TYPE_NONE;
			return;
		}
		RecommendPriority = SpecialPriority;
		RecommendType = string.IsNullOrEmpty(SpecialPriorityMsg) ? RECOMMEND_PRIORITY.TYPE_SERVER_PRIORITY : RECOMMEND_PRIORITY.TYPE_ONLY_SERVER_WORD;
	}

	/// <summary>
	/// Fetches the banner from the url into the file path, saved under the slot index.
	/// </summary>
	public void DownLoadBannerImage(string filePath, string url, int index)
	{
		BannerDownloadFinished = false;
		ImageSaveId = System.IO.Path.GetFileNameWithoutExtension(filePath) + index.ToString();
		DownloadManager.Instance.StartDownloadRawImage(filePath, url, ImageSaveId, () => BannerDownloadFinished = true);
	}
}

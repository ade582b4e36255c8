using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The quest being set out on: its stage, the party container its windows share, starting the
/// stage (with or without a booster) through the dungeon start access, and what the stages drop
/// or ask for, from the dungeon information the server sends.
/// </summary>
public class QuestManager : MonoBehaviour
{
	/// <summary>
	/// How the party container of a quest window looks and what it lets the user do.
	/// </summary>
	public class QuestPartySetting
	{
		public QuestPartySetting(bool rebirthButtonEnable, bool artifactButtonEnable, bool uniqueButtonEnable, bool allCharacterSelectButtonEnable, int groupIndex, bool bothSideButtonsEnable, WidgetQuestParty.BgIndex type, bool battleEnable, bool partyIndicatorEnable)
		{
			IsEditFlag = allCharacterSelectButtonEnable;
			IsGrpEditFlag = bothSideButtonsEnable;
			BgIndex = type;
			IsHideBackGroundImage = !partyIndicatorEnable;
			IsArtifactDisp = artifactButtonEnable;
			IsArtifactTap = artifactButtonEnable && uniqueButtonEnable;
			ArtifactPosIdx = groupIndex;
			IsShowMonsterDetail = battleEnable;
			IsArenaSeasonal = type == WidgetQuestParty.BgIndex.ForChampionship;
		}

		/// <summary>
		/// The party can be edited.
		/// </summary>
		public bool IsEditFlag { get; set; }
		/// <summary>
		/// The party group can be changed.
		/// </summary>
		public bool IsGrpEditFlag { get; set; }
		public WidgetQuestParty.BgIndex BgIndex { get; set; }
		public bool IsHideBackGroundImage { get; set; }
		public bool IsArtifactDisp { get; set; }
		public bool IsArtifactTap { get; set; }
		/// <summary>
		/// The slot the artifacts are shown at.
		/// </summary>
		public int ArtifactPosIdx { get; set; }
		public bool IsShowMonsterDetail { get; set; }
		public bool IsArenaSeasonal { get; set; }
	}

	private static QuestManager s_instance;

	private WidgetQuestPartyContainer m_partyContainer;
	private bool m_holdPartyContainer;
	private Action m_startSuccess;
	private Action m_startError;
	private Dictionary<int, string> m_bossMessages = new Dictionary<int, string>();
	private int m_dailyDropColor = -1;
	private Dictionary<string, int[]> m_prizeMonsters = new Dictionary<string, int[]>();
	private Dictionary<string, string> m_prizeMessages = new Dictionary<string, string>();

	public static QuestManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("SINGLETON::QuestManager");
				s_instance = go.AddComponent<QuestManager>();
				DontDestroyOnLoad(go);
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The stage of the quest.
	/// </summary>
	public int DungeonID { get; set; }
	/// <summary>
	/// True from a start request until its answer.
	/// </summary>
	public bool IsWaitingResponse { get; private set; }
	/// <summary>
	/// The quest was started with the drop booster.
	/// </summary>
	public bool IsUseDropBoost { get; private set; }
	/// <summary>
	/// The tower's special item is used on the quest.
	/// </summary>
	public bool IsUseTowerItem { get; private set; }
	/// <summary>
	/// Stamina the last result gave back.
	/// </summary>
	public int StaminaRefundNum { get; set; }
	/// <summary>
	/// How the stamina refund is shown (set by the quest windows and the battle).
	/// </summary>
	public int StaminaRefundViewStatus { get; set; }

	public void Reset()
	{
		DungeonID = 0;
		IsWaitingResponse = false;
		IsUseDropBoost = false;
		IsUseTowerItem = false;
		StaminaRefundNum = 0;
		StaminaRefundViewStatus = 0;
		m_bossMessages.Clear();
		m_dailyDropColor = -1;
		m_prizeMonsters.Clear();
		m_prizeMessages.Clear();
		m_holdPartyContainer = false;
		m_partyContainer = null;
	}

	public void SetUseTowerItem(bool use)
	{
		IsUseTowerItem = use;
	}

	// ---- party ----

	/// <summary>
	/// The party container of the quest windows: the one held, or a new one with this setting (and
	/// the window's data, as the quest confirmation gives itself).
	/// </summary>
	public WidgetQuestPartyContainer getQuestPartyContainer(QuestPartySetting setting = null, Dictionary<string, object> windowData = null)
	{
		if (m_holdPartyContainer && m_partyContainer != null)
		{
			if (setting != null)
			{
				m_partyContainer.SetWidgetQuestPartyGUISetting(setting);
			}
			return m_partyContainer;
		}
		Dictionary<string, object> data = windowData != null ? new Dictionary<string, object>(windowData) : new Dictionary<string, object>();
		if (setting != null)
		{
			data.Add("Setting", setting);
		}
		m_partyContainer = UIManager.LoadCommonWidget("WidgetQuestPartyContainer", data) as WidgetQuestPartyContainer;
		m_holdPartyContainer = false;
		return m_partyContainer;
	}

	/// <summary>
	/// Keeps the container made last, so the next window takes it over.
	/// </summary>
	public void HoldQuestPartyContainer()
	{
		m_holdPartyContainer = m_partyContainer != null;
	}

	// ---- start ----

	/// <summary>
	/// Starts the quest's stage with the user's chosen party; calls success or error on the answer.
	/// </summary>
	public void QuestStartWithCB(Action success, Action error)
	{
		IsUseDropBoost = false;
		StartQuest(new APIAccessParameter(), success, error);
	}

	/// <summary>
	/// As QuestStartWithCB, using this many drop boosters.
	/// </summary>
	public void QuestStartWithBooster(int boosterCount, Action success, Action error)
	{
		APIAccessParameter param = new APIAccessParameter();
		for (int i = 0; i < boosterCount; i++)
		{
			param.m_nWorldUseItemList.Add((int)UserItemData.ITEM_ID.MATERIAL_BOOST);
		}
		IsUseDropBoost = boosterCount > 0;
		StartQuest(param, success, error);
	}

	private void StartQuest(APIAccessParameter param, Action success, Action error)
	{
		m_startSuccess = success;
		m_startError = error;
		// The party shown in the container is the one chosen; without a container the last used.
		int partyIndex = m_partyContainer != null ? m_partyContainer.GetCurrentPartyIdxTotal() : DataAgent.Instance.LastUsedParty;
		param.m_nWorldDungeonIdForStart = DungeonID;
		param.m_nWorldDeckNoForStart = partyIndex + 1;
		// The tutorial's quests are started with the tutorial's step.
		param.m_nTutorialStep = TutorialManager.IsTutorialExists() ? (int)TutorialManager.Instance.Sequence : 0;
		if (IsUseTowerItem)
		{
			WorldTowerEventInfo tower = masterDataManager.Instance.worldQuestData.towerEventInfo;
			if (tower != null && tower.SpecialItemId > 0)
			{
				for (int i = 0; i < tower.SpecialItemUseCount; i++)
				{
					param.m_nWorldUseItemList.Add(tower.SpecialItemId);
				}
			}
		}
		GameManager.instance.SelectDungeonId = DungeonID;
		IsWaitingResponse = true;
		if (!APIAgent.Instance.Access(APIAccessId.ID.WORLD_DUNGEON_START, this, "OnQuestStartSuccess", "OnQuestStartError", param))
		{
			IsWaitingResponse = false;
		}
	}

	private void OnQuestStartSuccess()
	{
		IsWaitingResponse = false;
		if (m_startSuccess != null)
		{
			m_startSuccess();
		}
	}

	private void OnQuestStartError()
	{
		IsWaitingResponse = false;
		if (m_startError != null)
		{
			m_startError();
		}
	}

	/// <summary>
	/// Opens the event window of the stage's running event; false when the stage has none.
	/// </summary>
	public bool OpenWorldEvent(int stageId, bool showWindow, bool isForceOpened)
	{
		WorldEventInfo info = masterDataManager.Instance.getWorldEventInfo(stageId);
		if (info == null || !info.IsValid)
		{
			return false;
		}
		if (showWindow)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("EventInfo", info);
			data.Add("IsForceOpened", isForceOpened || info.IsForceOpend);
			WorldMapStaticInterface.StartLevel(stageId, true, data);
		}
		return true;
	}

	/// <summary>
	/// Seconds left of an ordeal (its close time, or its remaining seconds when that has passed).
	/// </summary>
	public static int GetOrdealRestSec(WorldEventInfo info)
	{
		if (info == null)
		{
			return 0;
		}
		long close;
		if (!string.IsNullOrEmpty(info.CloseTime) && long.TryParse(info.CloseTime, out close))
		{
			int rest = (int)(close - UIUtil.GetNowTime());
			if (rest >= 0)
			{
				return rest;
			}
		}
		return info.RemainingSecond;
	}

	// ---- stage information ----

	/// <summary>
	/// Takes the dungeon information: each stage's boss message and the colour of today's drops.
	/// </summary>
	public void response_WORLD_GET_DUNGEON_INFO(JSONObject json)
	{
		m_dailyDropColor = json.GetInt("dailyDropColor", -1);
		JSONObject stageList = json.GetJSONObject("stageList");
		if (stageList == null || stageList.keys == null)
		{
			return;
		}
		foreach (string key in stageList.keys)
		{
			int stageId;
			JSONObject stage = stageList.GetJSONObject(key);
			if (int.TryParse(key, out stageId) && stage != null && stage.HasField("bossMessage"))
			{
				m_bossMessages[stageId] = stage.GetString("bossMessage", string.Empty);
			}
		}
	}

	/// <summary>
	/// Takes what the stages a shop exchange opens ask for ("stageList" with requirement lists).
	/// </summary>
	public void response_SHOP_STAGE_INFO(JSONObject json)
	{
		if (json == null)
		{
			return;
		}
		JSONObject stageList = json.GetJSONObject("stageList");
		if (stageList == null || stageList.keys == null)
		{
			return;
		}
		Dictionary<int, List<WorldStageRequirementItem>> requirements = new Dictionary<int, List<WorldStageRequirementItem>>();
		foreach (string key in stageList.keys)
		{
			int stageId;
			JSONObject stage = stageList.GetJSONObject(key);
			if (int.TryParse(key, out stageId) && stage != null && stage.HasField("requirementList"))
			{
				requirements[stageId] = WorldStageRequirementItem.ConvertJSONtoReItemList(stage);
			}
		}
		masterDataManager.Instance.worldQuestData.SetWorldStageReItemList(masterDataManager.Instance.worldQuestData.GetCurrentWorld(), requirements);
	}

	/// <summary>
	/// The colour (attribute) whose drops are up today: the server's, else by weekday, Monday to
	/// Friday 1 to 5 and 0 at the weekend.
	/// </summary>
	public int GetDailyDropIDByColor()
	{
		if (m_dailyDropColor >= 0)
		{
			return m_dailyDropColor;
		}
		DayOfWeek day = DateTime.Now.DayOfWeek;
		return day == DayOfWeek.Saturday || day == DayOfWeek.Sunday ? 0 : (int)day;
	}

	public string GetBossMessage(int stageId)
	{
		string message;
		if (m_bossMessages.TryGetValue(stageId, out message))
		{
			return message;
		}
		WorldStageTable.WorldStageData stage = MasterDataAssets.GetWorldStageMasterByDungeonID(stageId);
		return stage != null ? stage.BossMessage : string.Empty;
	}

	public string GetNormalQuestTitle(int stageId)
	{
		WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData(stageId);
		return stage != null ? stage.Name : string.Empty;
	}

	/// <summary>
	/// The name of the stage's area.
	/// </summary>
	public string GetAreaName(int stageId)
	{
		WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData(stageId);
		WorldAreaTable.WorldAreaData area = stage != null ? MasterDataAssets.GetWorldArea(stage.WorldAreaID) : null;
		return area != null ? area.Name : string.Empty;
	}

	public bool IsStageCleared(int stageId)
	{
		return masterDataManager.Instance.worldQuestData.IsStageClear(stageId);
	}

	/// <summary>
	/// Whether the stage gives stamina back when it is failed.
	/// </summary>
	public bool CheckStaminaRefundStage(int stageId)
	{
		WorldStageTable.WorldStageData stage = MasterDataAssets.GetWorldStageMasterByDungeonID(stageId);
		return stage != null && stage.RefundStaminaFlg > 0;
	}

	/// <summary>
	/// True when the stage is the stage of the my-monster mission and its page was not read yet.
	/// </summary>
	public bool CheckMyMonsterWebViewRead(int stageId)
	{
		return stageId > 0 && stageId == masterDataManager.Instance.missionCmBalloonStageId && ElestPrefs.GetInt("MY_MONSTER_WEBVIEW_READ_" + stageId) == 0;
	}

	/// <summary>
	/// Whether the user has taken on an ordeal of rarity 4 or more.
	/// </summary>
	public bool IsChallengeRare4EventStage()
	{
		foreach (WorldEventInfo info in masterDataManager.Instance.worldQuestData.worldEventInfo.Values)
		{
			foreach (WorldEventDifficultyInfo difficulty in info.GetDifficultyInfo().Values)
			{
				WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData(difficulty.WorldStageId);
				if (stage != null && stage.Rare >= 4 && (difficulty.IsClear || difficulty.HasSingleChallenged || difficulty.HasMultiChallenged))
				{
					return true;
				}
			}
		}
		return false;
	}

	// ---- drops ----

	/// <summary>
	/// What the stage drops (of one kind when a kind is given).
	/// </summary>
	public List<DropItem> GetDropItemList(int stageId, int dropType = 0, bool onlyNotOwned = false, bool onlyNew = false)
	{
		List<DropItem> result = new List<DropItem>();
		UserStageData stage = masterDataManager.Instance.worldQuestData.GetUserStageData(stageId);
		if (stage == null || stage.m_dropItemList == null)
		{
			return result;
		}
		foreach (DropItem item in stage.m_dropItemList)
		{
			if (dropType != 0 && (int)item.Type != dropType)
			{
				continue;
			}
			if (onlyNotOwned && item.Type == DropItem.DROPTYPE.MONSTER && masterDataManager.Instance.userMonster.getMonsterByCategory(masterDataManager.Instance.getMonsterMasterData(item.IconID).MonsterCategoryId) != null)
			{
				continue;
			}
			result.Add(item);
		}
		return result;
	}

	public List<DropItem> GetMaterialDropList(int stageId, int dropType = 0, bool onlyNotOwned = false, bool onlyNew = false)
	{
		return GetDropItemList(stageId, (int)DropItem.DROPTYPE.MATERIAL, onlyNotOwned, onlyNew);
	}

	public List<DropItem> GetTreasureDropList(int stageId, int dropType = 0)
	{
		return GetDropItemList(stageId, (int)DropItem.DROPTYPE.TREASURE);
	}

	/// <summary>
	/// The user's stages that drop this monster.
	/// </summary>
	public List<UserStageData> GetMonsterDropStages(int monsterId)
	{
		List<UserStageData> result = new List<UserStageData>();
		foreach (UserStageData stage in masterDataManager.Instance.worldQuestData.GetAllUserStageData())
		{
			if (stage.monster != null && stage.monster.ContainsKey(monsterId))
			{
				result.Add(stage);
			}
		}
		return result;
	}

	/// <summary>
	/// The label of a monster's piece: the monster's name and the piece's number.
	/// </summary>
	public string GetChunkLabel(int monsterId, int sortId)
	{
		monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(monsterId);
		return UIUtil.Format(UIManager.LocalizeKey("MONSTER_CHUNK_LABEL", "{0} ({1})"), monster != null ? monster.MonsterName : string.Empty, sortId);
	}

	// ---- prizes ----

	private static string PrizeKey(int prizeId, int prizeCategory, int stageId)
	{
		return prizeId + "_" + prizeCategory + "_" + stageId;
	}

	/// <summary>
	/// Takes what a drop's prize gives (WORLD_DROP_ITEM_PRIZE_INFO).
	/// </summary>
	public void setPrizeInfo(int prizeId, int prizeCategory, int stageId, string message, int[] monsterList)
	{
		string key = PrizeKey(prizeId, prizeCategory, stageId);
		m_prizeMonsters[key] = monsterList ?? new int[0];
		m_prizeMessages[key] = message;
	}

	public int[] getPrizeMonsterList(int prizeId, int prizeCategory, int stageId)
	{
		int[] monsters;
		return m_prizeMonsters.TryGetValue(PrizeKey(prizeId, prizeCategory, stageId), out monsters) ? monsters : null;
	}

	public string getPrizeGetString(int prizeId, int prizeCategory, int stageId)
	{
		string message;
		return m_prizeMessages.TryGetValue(PrizeKey(prizeId, prizeCategory, stageId), out message) ? message : string.Empty;
	}

	// ---- requirements ----

	/// <summary>
	/// What the stage of the world asks for to be entered.
	/// </summary>
	public List<WorldStageRequirementItem> GetNeedItemListForQuest(int worldId, int stageId)
	{
		List<WorldStageRequirementItem> items = masterDataManager.Instance.worldQuestData.GetWorldStageReItemList(worldId, stageId);
		return items ?? new List<WorldStageRequirementItem>();
	}

	/// <summary>
	/// The first thing the stage asks for, or null.
	/// </summary>
	public WorldStageRequirementItem GetNeedItemForQuest(int worldId, int stageId)
	{
		List<WorldStageRequirementItem> items = GetNeedItemListForQuest(worldId, stageId);
		return items.Count > 0 ? items[0] : null;
	}
}

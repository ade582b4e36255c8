using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's running state between the screens: life (stamina) and crystals as the screens
/// read them, the party last used, locks held while a purchase or a request runs, the request
/// timers of the world map, the island hints and the sub-tutorial flags (kept on the device and
/// taken from and sent to the server's tutorial data).
/// </summary>
public class DataAgent : MonoBehaviour
{
	// サブチュートリアル（TutorialData.SubStepと同じ値）
	public enum SubStep
	{
		Multiplayer = TutorialData.SubStep.Multiplayer,
		Evolution = TutorialData.SubStep.Evolution,
		Fusion = TutorialData.SubStep.Fusion,
		Soul = TutorialData.SubStep.Soul,
		Fountain = TutorialData.SubStep.Fountain,
		EvolutionPiece = TutorialData.SubStep.EvolutionPiece,
		SoulPiece = TutorialData.SubStep.SoulPiece,
		MyMonsterMission = TutorialData.SubStep.MyMonsterMission,
		PVPTutoWebView = TutorialData.SubStep.PVPTutorialWebView,
		SecondGacha = TutorialData.SubStep.SecondGacha,
	}

	/// <summary>
	/// Seconds the world map waits before it asks for the information list again.
	/// </summary>
	private const float WORLD_INIT_REQUEST_INTERVAL = 300.0f;

	/// <summary>
	/// How many island hint flags there are (one a map path).
	/// </summary>
	private const int ISLAND_HINT_NUM = 128;

	private const string PREFS_SUB_TUTORIAL = "SubTutorialFlags";
	private const string PREFS_LAST_USED_PARTY = "LastUsedParty";

	/// <summary>
	/// A component that an access reports to by name ("Success", "Fail") and that passes the
	/// report on to the actions set on it.
	/// </summary>
	public class CallBackAgent : MonoBehaviour
	{
		public Action SuccessCB;
		public Action FailCB;

		public void Success()
		{
			if (SuccessCB != null)
			{
				SuccessCB();
			}
		}

		public void Fail()
		{
			if (FailCB != null)
			{
				FailCB();
			}
		}
	}

	private static DataAgent s_instance = null;

	private Dictionary<SubStep, bool> m_subTutorialFlag = new Dictionary<SubStep, bool>();
	private float m_worldInitRequestTime = -1.0f;
	private float m_towerInitRequestTime = -1.0f;

	public static DataAgent Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("SINGLETON::DataAgent");
				s_instance = go.AddComponent<DataAgent>();
				DontDestroyOnLoad(go);
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Drops the agent (at sign-out or a data reset); the next use makes a fresh one.
	/// </summary>
	public static void DestoryDataAgent()
	{
		if (s_instance != null)
		{
			Destroy(s_instance.gameObject);
			s_instance = null;
		}
	}

	void Awake()
	{
		CBAgent = gameObject.AddComponent<CallBackAgent>();
		IslandHints = new int[ISLAND_HINT_NUM];
		int saved = PlayerPrefs.GetInt(PREFS_SUB_TUTORIAL, 0);
		foreach (SubStep step in Enum.GetValues(typeof(SubStep)))
		{
			m_subTutorialFlag[step] = (saved & StepBit(step)) != 0;
		}
	}

	//------------------------------------------------------------------
	// life and crystals
	//------------------------------------------------------------------

	/// <summary>
	/// The player's life (stamina) now.
	/// </summary>
	public int Life
	{
		get { return User != null ? User.Stamina : 0; }
	}

	public int MaxLife
	{
		get { return User != null ? User.StaminaMax : 0; }
	}

	/// <summary>
	/// The player's crystals.
	/// </summary>
	public int Crystal
	{
		get { return User != null ? User.StarPiece : 0; }
	}

	/// <summary>
	/// Crystals a continue after a lost battle costs (the CONTINUE_CRYSTAL constant, else one).
	/// </summary>
	public int ConsumeCrystals
	{
		get
		{
			ConstantNumberTable.ConstantNumberData cost = MasterDataAssets.GetConstantNumber("CONTINUE_CRYSTAL");
			return cost != null ? cost.Value : 1;
		}
	}

	/// <summary>
	/// True while the quest window counts the life down; AnimateLife is the life it counts from.
	/// </summary>
	public bool IsLifeAnimation { get; set; }

	public int AnimateLife { get; set; }

	/// <summary>
	/// The life the stage costs, single or multiplayer: the stage's cost, lowered while a
	/// life-cost-down campaign runs for that kind of play (its "rate" setting: the percent still
	/// paid) unless ignoreCampaign.
	/// </summary>
	public int GetConsumeLife(int stageId, bool isMulti, bool ignoreCampaign = false)
	{
		WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData(stageId);
		if (stage == null)
		{
			return 0;
		}
		int cost = stage.NeedStamina;
		if (ignoreCampaign)
		{
			return cost;
		}
		CampaignListItem campaign = masterDataManager.Instance.userEtcData.GetCampaignOfType(CampaignListItem.CAMPAIGN_TYPE.LIFE_COST_DOWN_CAMPAIGN);
		if (campaign == null || !campaign.IsValid)
		{
			return cost;
		}
		CampaignListItem.MULTI_FLAG play = campaign.GetMultiplayAvailabilty();
		if ((isMulti && play == CampaignListItem.MULTI_FLAG.SINGLE_ONLY) || (!isMulti && play == CampaignListItem.MULTI_FLAG.MULTI_ONLY))
		{
			return cost;
		}
		int rate;
		if (!int.TryParse(campaign.GetSetting("rate", "100"), out rate))
		{
			rate = 100;
		}
		return cost * Mathf.Clamp(rate, 0, 100) / 100;
	}

	/// <summary>
	/// True when playing the stage costs life.
	/// </summary>
	public bool IsLifeRequire(int stageId, bool isMulti)
	{
		return GetConsumeLife(stageId, isMulti) > 0;
	}

	private userData User
	{
		get { return masterDataManager.Instance.userDataInfo; }
	}

	//------------------------------------------------------------------
	// stages
	//------------------------------------------------------------------

	/// <summary>
	/// The stage's attribute (0: none, 1 to 6).
	/// </summary>
	public int GetAttr(int stageId)
	{
		WorldStageTable.WorldStageData stage = MasterDataAssets.GetWorldStageMasterByDungeonID(stageId);
		return stage != null ? stage.Attribute : 0;
	}

	/// <summary>
	/// The attribute of the stage's boss, which its emblem shows.
	/// </summary>
	public int GetEmblemAttr(int stageId)
	{
		WorldStageTable.WorldStageData stage = MasterDataAssets.GetWorldStageMasterByDungeonID(stageId);
		return stage != null ? stage.BossAttribute : 0;
	}

	/// <summary>
	/// The name of an evolution material.
	/// </summary>
	public string GetMaterialName(int materialId)
	{
		MaterialTable.MaterialData material = MasterDataAssets.GetEvolutionMaterialRecord(materialId);
		return material != null ? material.Name : string.Empty;
	}

	/// <summary>
	/// The treasure event running now, or null.
	/// </summary>
	public TreasureEventInfo GetTreasureEvent()
	{
		List<TreasureEventInfo> events = masterDataManager.Instance.worldQuestData.treasureEventInfo;
		if (events == null)
		{
			return null;
		}
		foreach (TreasureEventInfo info in events)
		{
			if (info != null && info.IsValid)
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// The name of the item the running treasure event hands out.
	/// </summary>
	public string GetTreasureEventItemName()
	{
		TreasureEventInfo info = GetTreasureEvent();
		return info != null ? info.dropItemName : string.Empty;
	}

	/// <summary>
	/// The web page of the stage's strategy notes: the advice that recommends monsters against the
	/// stage's boss (its RecommendMonsterIds, comma separated, hold the boss); empty when none.
	/// </summary>
	public string GetWikiURL(int stageId)
	{
		WorldStageTable.WorldStageData stage = MasterDataAssets.GetWorldStageMasterByDungeonID(stageId);
		if (stage != null)
		{
			foreach (WorldAdviceResultTable.WorldAdviceResultData advice in MasterDataAssets.GetWorldAdviceResultALL())
			{
				string[] monsterIds = advice.RecommendMonsterIds.Split(',');
				if (Array.IndexOf(monsterIds, stage.BossMonsterId.ToString()) >= 0 && !string.IsNullOrEmpty(advice.WikiUrl))
				{
					return advice.WikiUrl;
				}
			}
		}
		return string.Empty;
	}

	//------------------------------------------------------------------
	// screens
	//------------------------------------------------------------------

	/// <summary>
	/// True while a purchase runs (a second one is not started).
	/// </summary>
	public bool HaltPurchase { get; set; }

	/// <summary>
	/// True while a party save runs (the monster lists take no edits).
	/// </summary>
	public bool TemporaryBlock { get; set; }

	/// <summary>
	/// True while the world map's event banner is not to be refreshed.
	/// </summary>
	public bool EventBannerLock { get; set; }

	/// <summary>
	/// True while the quest window shows the party hint.
	/// </summary>
	public bool ShowPartyHint { get; set; }

	/// <summary>
	/// A party the party screen opens on once (Value true), then set back.
	/// </summary>
	public KeyValuePair<int, bool> TempPartyNumber { get; set; }

	/// <summary>
	/// The party (total index) the player last went out with, kept on the device.
	/// </summary>
	public int LastUsedParty
	{
		get { return PlayerPrefs.GetInt(PREFS_LAST_USED_PARTY, 0); }
		set
		{
			PlayerPrefs.SetInt(PREFS_LAST_USED_PARTY, value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// The notices the player has not read.
	/// </summary>
	public int InfoCount
	{
		get
		{
			informationListItem[] items = masterDataManager.Instance.userEtcData.informationListItems;
			int count = 0;
			for (int i = 0; items != null && i < items.Length; i++)
			{
				if (items[i] != null && items[i].IsNew && !items[i].IsHidden)
				{
					count++;
				}
			}
			return count;
		}
	}

	/// <summary>
	/// The component an access reports to for windows that are not components themselves.
	/// </summary>
	public CallBackAgent CBAgent { get; private set; }

	//------------------------------------------------------------------
	// request timers
	//------------------------------------------------------------------

	/// <summary>
	/// True when the world map may ask for its information again (never asked, or the wait is
	/// over).
	/// </summary>
	public bool IsValidWorldInitRequest()
	{
		return m_worldInitRequestTime < 0.0f || Time.realtimeSinceStartup - m_worldInitRequestTime >= WORLD_INIT_REQUEST_INTERVAL;
	}

	/// <summary>
	/// The world map has asked now.
	/// </summary>
	public void SetWorldInitRequestTimer()
	{
		m_worldInitRequestTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// The world map asks again on its next visit.
	/// </summary>
	public void ResetWorldInitTimer()
	{
		m_worldInitRequestTime = -1.0f;
	}

	/// <summary>
	/// The tower asks again on its next visit.
	/// </summary>
	public void ResetTowerInitTimer()
	{
		m_towerInitRequestTime = -1.0f;
	}

	//------------------------------------------------------------------
	// island hints
	//------------------------------------------------------------------

	/// <summary>
	/// The island hints by flag index: 1 once the hint of that island has been shown.
	/// </summary>
	public int[] IslandHints { get; private set; }

	/// <summary>
	/// The map path itself when it holds an island (whose hint may show), else 0.
	/// </summary>
	public int ConvertPathToCheckPath(int path)
	{
		MapPath mapPath;
		if (!WorldMapDataManager.Instance.MapPaths.TryGetValue(path, out mapPath))
		{
			return 0;
		}
		foreach (MapObject mapObject in mapPath.GetObjectList())
		{
			if (mapObject.GetType() == MapObject.MapObjectType.TYPE_ISLAND)
			{
				return path;
			}
		}
		return 0;
	}

	/// <summary>
	/// The index of an island path's hint flag in IslandHints.
	/// </summary>
	public int ConvertCheckPathToFlag(int checkPath)
	{
		return Mathf.Clamp(checkPath, 0, ISLAND_HINT_NUM - 1);
	}

	//------------------------------------------------------------------
	// sub-tutorials
	//------------------------------------------------------------------

	/// <summary>
	/// Which sub-tutorials the player has been through.
	/// </summary>
	public Dictionary<SubStep, bool> SubTutorialFlag
	{
		get { return m_subTutorialFlag; }
	}

	/// <summary>
	/// Set when the device's flags are to be taken from the server's once the title is done.
	/// </summary>
	public bool ReSyncLocalSubTutorial { get; set; }

	/// <summary>
	/// Marks the sub-tutorial done, on the device.
	/// </summary>
	public void SaveSubTutorialStep(SubStep step)
	{
		m_subTutorialFlag[step] = true;
		SaveFlags();
	}

	/// <summary>
	/// Shows the sub-tutorial's page (its message key and image) unless it was seen, marks it
	/// done, then calls onClose.
	/// </summary>
	public void ShowAndSaveSubTutorial(SubStep step, string messageKey, string imageName, Action onClose)
	{
		if (m_subTutorialFlag[step])
		{
			if (onClose != null)
			{
				onClose();
			}
			return;
		}
		Dictionary<string, object> page = new Dictionary<string, object>();
		page["WidgetName"] = WidgetTipsSlide.SELFNAME;
		page["Title"] = UIManager.LocalizeTitleKey(messageKey);
		page["Description"] = UIManager.LocalizeKey(messageKey);
		page["ImageFileName"] = imageName;
		Dictionary<string, object> data = new Dictionary<string, object>();
		data["ParamList"] = new List<Dictionary<string, object>>() { page };
		UIManager.ShowModal("PopupSlideHelp", data, (result) =>
		{
			SaveSubTutorialStep(step);
			if (onClose != null)
			{
				onClose();
			}
		});
	}

	/// <summary>
	/// Takes the sub-tutorials the server has recorded (masterDataManager.tutorialData) into the
	/// device's flags.
	/// </summary>
	public void SyncSubTutorialFlag()
	{
		TutorialData server = masterDataManager.Instance.tutorialData;
		foreach (SubStep step in new List<SubStep>(m_subTutorialFlag.Keys))
		{
			m_subTutorialFlag[step] |= IsDoneOnServer(server, step);
		}
		SaveFlags();
	}

	/// <summary>
	/// Sends the server the sub-tutorials done on the device that it has not recorded (with the
	/// next access).
	/// </summary>
	public void SyncSubTutorialToServer()
	{
		TutorialData server = masterDataManager.Instance.tutorialData;
		foreach (KeyValuePair<SubStep, bool> flag in m_subTutorialFlag)
		{
			if (flag.Value && !IsDoneOnServer(server, flag.Key))
			{
				APIAccessParameter param = new APIAccessParameter();
				param.m_nTutorialStep = (int)flag.Key;
				APIAgent.Instance.ReserveAccess(APIAccessId.ID.TUTORIAL_SET_STEP, param);
			}
		}
	}

	private static bool IsDoneOnServer(TutorialData server, SubStep step)
	{
		switch (step)
		{
		case SubStep.Multiplayer: return server.multiplay;
		case SubStep.Evolution: return server.evolution;
		case SubStep.Fusion: return server.fusion;
		case SubStep.Soul: return server.soul;
		case SubStep.Fountain: return server.fountain;
		case SubStep.EvolutionPiece: return server.evolutionPiece;
		case SubStep.SoulPiece: return server.soulPiece;
		case SubStep.MyMonsterMission: return server.myMonsterMission;
		case SubStep.PVPTutoWebView: return server.PVPTutoWebView;
		case SubStep.SecondGacha: return server.secondGacha;
		}
		return false;
	}

	private static int StepBit(SubStep step)
	{
		return (int)step & 0xFFFF;
	}

	private void SaveFlags()
	{
		int bits = 0;
		foreach (KeyValuePair<SubStep, bool> flag in m_subTutorialFlag)
		{
			if (flag.Value)
			{
				bits |= StepBit(flag.Key);
			}
		}
		PlayerPrefs.SetInt(PREFS_SUB_TUTORIAL, bits);
		PlayerPrefs.Save();
	}
}

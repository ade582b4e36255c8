/*
 * Parses the world event reply and, while doing so, writes much of it into shared singletons.
 * These include the quest data's solo tower, PvP, championship, trade and banner-order fields, the
 * recommended material list, and the PvP player's arena coin. World, treasure, weekly, tower and
 * daily seed events are kept in the object until a Create method or property reads them.
 * IsDescentEventOpened is set only by CreateWorldEventInfo. Because the constructor overwrites
 * shared state, a new instance replaces what an earlier one wrote.
 */
using System.Collections.Generic;
using UnityEngine;

public class response_WORLD_GET_EVENT_INFO : responseBase
{
    private List<response_WORLD_GET_EVENTN_DATA> worldEventList = new List<response_WORLD_GET_EVENTN_DATA>();
    private List<TreasureEventInfo> treasureEventList = new List<TreasureEventInfo>();
    private List<SoloTowerInfo> soloTowerInfoList = new List<SoloTowerInfo>();
    private List<TradeEventInfo> tradeEventList = new List<TradeEventInfo>();
    private response_WORLD_WEEKLY_EVENT_DATA weeklyEventData;
    private response_WORLD_TOWER_EVENT_DATA towerEventData;

    public bool borgRibbonFlg { get; private set; }
    public bool m_soulgateWebViewFlg = false; // ダンジョン会話演出でワールド画面からWebプレイするか
    public Dictionary<int, WorldSeedEventInfo> WorldSeedEventList { get; private set;}
    /// <summary>
    /// Stays false until CreateWorldEventInfo meets an event whose EventThemeType is 1.
    /// </summary>
    public bool IsDescentEventOpened; // Descent Event Opened State

	public response_WORLD_GET_EVENT_INFO(JSONObject json)
	{
		JSONObject weObj = json.GetJSONObject("worldEventInfo");
        if (weObj != null && weObj.IsProperArray("worldEventId"))
        {
            for (int i = 0; i < weObj.Count; ++i)
            {
               
                worldEventList.Add(new response_WORLD_GET_EVENTN_DATA(weObj[i]));
            }
        }
        if (masterDataManager.Instance.worldQuestData != null)
        {
            // The shared solo tower list is reset before parsing, so an old list does not survive
            // a reply without scoreEventInfo.
            masterDataManager.Instance.worldQuestData.soloTowerInfoList = new List<SoloTowerInfo>();
        }

        JSONObject soloTowerObj = json.GetJSONObject("scoreEventInfo");
        if (soloTowerObj != null && soloTowerObj.IsProperArray("worldStageId"))
        {
            for (int i = 0; i < soloTowerObj.Count; ++i)
            {
                SoloTowerInfo info = new SoloTowerInfo(soloTowerObj[i]);
                soloTowerInfoList.Add(info);
            }
            if (masterDataManager.Instance.worldQuestData != null)
            {
                // The shared field now points at this object's own list, so both see the same
                // entries.
                masterDataManager.Instance.worldQuestData.soloTowerInfoList = soloTowerInfoList;
            }
        }

        JSONObject DailyDungeonInfo = json.GetJSONObject("dailyDungeonInfo");
		// Created on every construction, so WorldSeedEventList is never null after the
		// constructor, even without dailyDungeonInfo.
		WorldSeedEventList = new Dictionary<int, WorldSeedEventInfo>();
        if (DailyDungeonInfo != null)
        {
            JSONObject dungeonList = DailyDungeonInfo.GetJSONObject("dungeonList");
			if (dungeonList != null && dungeonList.IsProperArray("worldDailyDungeonId"))
			{
				for (int i = 0; i < dungeonList.Count; ++i)
				{
					WorldSeedEventInfo seedEventInfo = new WorldSeedEventInfo(dungeonList[i]);
					// A repeated WorldSeedEventId is logged and dropped, keeping the first entry.
					if( WorldSeedEventList.ContainsKey( seedEventInfo.WorldSeedEventId) )
					{
						Debug.LogWarning( "try add same key!! WorldSeedEventId === " + seedEventInfo.WorldSeedEventId );
					}
					else
					{
						WorldSeedEventList.Add( seedEventInfo.WorldSeedEventId, seedEventInfo );
					}
				}
			}
            // The variable is reused for the dungeonData object. Its webviewFlg sets
            // m_soulgateWebViewFlg only when that object exists, and any positive value counts as
            // true.
            dungeonList = DailyDungeonInfo.GetJSONObject("dungeonData");
            if(dungeonList!=null)
            {
                m_soulgateWebViewFlg = dungeonList.GetInt("webviewFlg", 0) > 0 ? true : false;
            }
        }
        JSONObject teObj = json.GetJSONObject("treasureEventInfo");

        if (teObj!= null && teObj.IsProperArray("informationId"))
        {
            for (int i = 0; i < teObj.Count; ++i)
            {
                treasureEventList.Add(new TreasureEventInfo(teObj[i]));
            }
        }
        JSONObject weeklyEventObject = json.GetJSONObject("weeklyEventInfo");
        if (weeklyEventObject != null)
        {
            weeklyEventData = new response_WORLD_WEEKLY_EVENT_DATA(weeklyEventObject);
        }
        JSONObject towerEventObject = json.GetJSONObject("towerEventInfo");
        if (towerEventObject != null)
        {
            towerEventData = new response_WORLD_TOWER_EVENT_DATA(towerEventObject);
        }
        else
        {
            towerEventData = null;
        }

        //barg　バトルロビーリボンイベント有無
        this.borgRibbonFlg = json.GetInt("borgRibbonFlg", 0) > 0 ? true : false;

        //PvPノーマル情報
        JSONObject pvpNormalInfoObj = json.GetJSONObject("arenaNormalInfo");
        // A missing or null arenaNormalInfo keeps whatever PvP info the quest data already held.
        if(pvpNormalInfoObj != null && !pvpNormalInfoObj.IsNull)
        {
            WorldPvPEventInfo worldPvPEventInfo = new WorldPvPEventInfo(pvpNormalInfoObj);
            masterDataManager.Instance.worldQuestData.worldPvPEventInfo = worldPvPEventInfo;
        }

        //イベントバナーの表示順配列
        int[] bannerPriorityArr = json.GetIntArray("eventBannerViewPriorityList");
        // The banner order is cleared before refilling, so a reply without
        // eventBannerViewPriorityList leaves it empty. Ids keep the order the server sent.
        masterDataManager.Instance.worldQuestData.m_worldBannerOrder.Clear();
        if (bannerPriorityArr != null && bannerPriorityArr.Length > 0)
        {
            foreach (int eventId in bannerPriorityArr)
            {
                masterDataManager.Instance.worldQuestData.m_worldBannerOrder.Add(eventId);
            }
        }

        // PvPポイント反映
        PvPSystem.Instance.PvPPlayerData.ArenaCoin = masterDataManager.Instance.userDataInfo.GetItemCount(3);

        //ﾁｬﾝﾋﾟｵﾝｼｯﾌﾟ情報
        JSONObject championshipInfoObj = json.GetJSONObject("championshipInfo");
        // Missing or null championship info also keeps the previously stored value.
        if (championshipInfoObj != null && !championshipInfoObj.IsNull)
        {
            WorldChampionshipEventInfo worldChampionshipEventInfo = new WorldChampionshipEventInfo(championshipInfoObj);
            masterDataManager.Instance.worldQuestData.worldChampionshipEventInfo = worldChampionshipEventInfo;
        }

        //交換チケット情報
        JSONObject obj = json.GetJSONObject("prizeExchangeInfo");
        // Every element of prizeExchangeInfo becomes a TradeEventInfo. Without that key, the
        // shared trade list keeps its old value.
        if (obj != null)
        {
            for (int i = 0; i < obj.Count; ++i)
            {
                TradeEventInfo info = new TradeEventInfo(obj[i]);
                tradeEventList.Add(info);
            }
            if (masterDataManager.Instance.worldQuestData != null)
            {
                masterDataManager.Instance.worldQuestData.tradeEventInfo = tradeEventList;
            }
        }


        // おすすめ素材数リスト
        setRecommendMMData(json);
    }

    /// <summary>
    /// Clears the shared recommended list first on every call. It then adds one RecommendMM per
    /// entry, but only when IsProperArray accepts the object for userMonsterId.
    /// </summary>
    private void setRecommendMMData(JSONObject json)
    {
        JSONObject tobj = json.GetJSONObject("recommendMaterialMonsterInfo");
        masterDataManager.Instance.recommendMM.Clear();
        if (tobj != null && !tobj.IsNull && tobj.IsProperArray("userMonsterId"))
        {
            for (int i = 0; i < tobj.Count; ++i)
            {
                RecommendMM rm = new RecommendMM(tobj[i]);
                masterDataManager.Instance.recommendMM.Add(rm);
            }
        }
    }

    /// <summary>
    /// Builds a map from world position id to event info and links each event to revival data.
    /// Every monster category an event drops collects the events that drop it. Each relation whose
    /// NeedMonsterCategoryId matches a collected category is then added to all those events. When
    /// two events share a position, the map keeps the later one, though both still receive revival
    /// data.
    /// </summary>
    public Dictionary<int, WorldEventInfo> CreateWorldEventInfo()
    {
        Dictionary<int, WorldEventInfo> dic = new Dictionary<int, WorldEventInfo>();

        Dictionary<int, List<WorldEventInfo>> monsterCategoryToEventInfosTable = new Dictionary<int, List<WorldEventInfo>>();

        foreach (response_WORLD_GET_EVENTN_DATA info in worldEventList)
        {
            // Each event takes the next value of the shared shirenBannerLastIndex, so the counter
            // keeps rising across calls. Three events with the counter at 5 get 5, 6 and 7 and
            // leave it at 8.
            int bannerViewOrder = masterDataManager.Instance.shirenBannerLastIndex;
            ++masterDataManager.Instance.shirenBannerLastIndex;
            WorldEventInfo worldEventInfo = info.CreateWorldEventData(bannerViewOrder);
			if (worldEventInfo.EventThemeType == 1)
			{
				IsDescentEventOpened = true;
			}
            dic[worldEventInfo.WorldPositionId] = worldEventInfo;

            //リバイバルパネル表示要素をくっつける為のデータとなるWorldEventInfoを退避しておく
            worldEventInfo.ClearRebirthData();

            List<int> dropCategories = worldEventInfo.GetDropMonsterCategories();
            for (int i = 0; i < dropCategories.Count; ++i)
            {
                if (!monsterCategoryToEventInfosTable.ContainsKey(dropCategories[i]))
                {
                    List<WorldEventInfo> eventInfoList = new List<WorldEventInfo>();
                    eventInfoList.Add(worldEventInfo);
                    monsterCategoryToEventInfosTable[dropCategories[i]] = eventInfoList;
                }
                else
                {
                    monsterCategoryToEventInfosTable[dropCategories[i]].Add(worldEventInfo);
                }
            }
        }

        //monsterRebirthRelationTableを参照し、WorldEventInfoにリバイバルパネル要素を追加しておく
        MonsterRebirthRelationTable monsterRebirthRelationTable =
            (MonsterRebirthRelationTable)DataAssetManager.Instance.GetTable("MonsterRebirthRelationTable");
        MonsterRebirthRelationTable.MonsterRebirthRelationData[] rebirthDatas = monsterRebirthRelationTable.GetAllData;
        for (int i = 0; i < rebirthDatas.Length; ++i)
        {
            // A relation whose category no event drops is skipped.
            if (monsterCategoryToEventInfosTable.ContainsKey(rebirthDatas[i].NeedMonsterCategoryId))
            {
                List<WorldEventInfo> list = monsterCategoryToEventInfosTable[rebirthDatas[i].NeedMonsterCategoryId];

                for (int j = 0; j < list.Count; ++j)
                {
                    list[j].AddRebirthData(rebirthDatas[i]);
                }
            }
        }

        return dic;
    }

    /// <summary>
    /// Returns the internal list, not a copy.
    /// </summary>
    public List<TreasureEventInfo> CreateWorldTreasureEventInfo()
    {
        return treasureEventList;
    }

    public Dictionary<string, AssetBundleVersionInfo> CreateAssetBundleVersionInfoDict()
    {
        Dictionary<string, AssetBundleVersionInfo> dic = new Dictionary<string, AssetBundleVersionInfo>();
        foreach (response_WORLD_GET_EVENTN_DATA info in worldEventList)
        {
            AssetBundleVersionInfo res_info = (info.assetBundleInfo.CreateAssetBundleVersionInfo());
            // When two events share an asset bundle file name, the first event's version info is
            // kept.
            if (!dic.ContainsKey(res_info.FileName))
            {
                dic.Add(res_info.FileName, res_info);
            }
        }
        return dic;
    }

    public WorldWeeklyEventInfo CreateWorldWeeklyEventInfo()
    {
        WorldWeeklyEventInfo info = null;
        // Returns null when the reply had no weeklyEventInfo; the tower method below behaves the
        // same way for towerEventInfo.
        if (weeklyEventData != null)
        {
            info = weeklyEventData.CreateWorldWeeklyEventData();
        }
        return info;
    }

    public WorldTowerEventInfo CreateWorldTowerEventInfo()
    {
        if (towerEventData != null)
        {
            return towerEventData.CreateWorldTowerEventData();
        }
        return null;
    }
}

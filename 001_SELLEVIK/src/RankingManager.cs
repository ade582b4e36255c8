/*
 * Scene-persistent store and request builder for leaderboard data. Callers fill a shared
 * RankingRequestData (event, ranking types, view type, paging), and RequestStageRanking sends it
 * to the ranking API. CacheRankingResultsForStage copies the results held in
 * masterDataManager.rankingInfo into a per-stage RankingDataCache. The paging members work out the
 * player's own page from rankingInfo.pageId, move RequestData.Offset and then fire CallBackOnPage.
 * The class also rebuilds and uploads a monster party from a ranking entry's deck, and keeps
 * lookup tables for championship rankings plus the last rank seen for one group.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RankingManager : MonoBehaviour {
    #region Public variables
    /// <summary>
    /// These values are sent as ints in RequestData.RankingType. RequestStageRanking may send
    /// CLOSE_RANK as RIVALS.
    /// </summary>
    public enum RankingType {
        DEFAULT = 1,
        GUILD = 2,
        CLOSE_RANK = 3,
        RIVALS = 4
    }

    /// <summary>
    /// Also sent as an int. GetChampionShipRankinginfo uses it to choose which championship
    /// dictionary to read.
    /// </summary>
    public enum ViewType {
        SELFRANK = 1,
        TOPRANK = 2,
        BORDERRANK = 3,
        TOPRANK_PLUS_SELF = 4,
		BORDER_CUTOFF = 5, // ワールド対抗戦用 前後10位ランキング
		MAX = 6
    }

	public const int EVENT_TYPE_CHAMPIONSHIP = 14;

	public enum CHAMPIONSHIP_OVERALL_RANKING_TYPE{
		ALL = 0,	// 全期間対象
		Monthly		// 月別対象
	};

	/// <summary>
	/// ランク情報リロード後の待機時間（秒）
	/// </summary>
	public const float RELOAD_WAIT_SECOND = 2f;

	public const string CHAMPIONSHIP_RANKING_BG_ASSET_PATH = "Images/EventBanners/";
	public const string CHAMPIONSHIP_RANKING_BG_ASSET_NAME = "PVP_Ranking_Bg_";
	public const string CHAMPIONSHIP_TOP_RECORD_BG_LARGE_ASSET_NAME = "PVP_Top_Banner_Large_";
	public const string CHAMPIONSHIP_TOP_RECORD_BG_SMALL_ASSET_NAME = "PVP_Top_Banner_Small_";
	#endregion

    #region Private variables
    /// <summary>
    /// Created on the first access to Instance.
    /// </summary>
    private static RankingManager instance;
    /// <summary>
    /// Caches keyed by stage or event id. RequestStageRanking and GetRankingCache add entries.
    /// </summary>
    private Dictionary<int, RankingDataCache> m_rankingDict;
    /// <summary>
    /// Stage and view of the most recent RequestStageRanking call.
    /// </summary>
    private int m_requestingStageId;
    private ViewType m_requestingViewType;
    private RankingRequestData m_RequestData;
    /// <summary>
    /// Stored for each request and called from FetchSuccess or FetchFail. A newer request
    /// overwrites the earlier callbacks.
    /// </summary>
    private System.Action        cbRankingRequestSuccess;
    private System.Action        cbRankingRequestFailed;
	/// <summary>
	/// Same pattern for the party upload started by RequestRankingPartyUpdate.
	/// </summary>
	private System.Action		cbPartyUpdateSuccess;
	private System.Action		cbPartyUpdateFailed;
	/// <summary>
	/// Party widget to refresh after the upload. Both upload callbacks clear it.
	/// </summary>
	private WidgetQuestPartyContainer m_partyContainer;
    #endregion
   
    #region Public variables
    /// <summary>
    /// Invoked by NextPage and PreviousPage after RequestData.Offset has moved.
    /// </summary>
    public System.Action CallBackOnPage;
	// ワールド対抗戦用
	public Dictionary<string,ChampionshipRankingInfo> championshipRankindData_SelfRank;
	public Dictionary<string,ChampionshipRankingInfo> championshipRankindData_Top;
	public Dictionary<string,ChampionshipRankingInfo> championshipRankindData_Border;
	public Dictionary<string,ChampionshipRankingInfo> championshipRankindData_BreakBorder;
	public Dictionary<string,ChampionshipRankingInfo> championshipRankindData_CutOffBorder;
	public Dictionary<int,RankingInfo> championshipOverallRankindData_All;
	public Dictionary<int,RankingInfo> championshipOverallRankindData_Monthly;
	public Dictionary<int,ChampionshipSeedUserRankingData> championshipSeedUserRankingDataList;
	public ChampionshipSeedSettingData championshipSeedUserRankingBlockData;
	public Dictionary<int,ChampionshipRankingHeadingListData> championshipRankingHeadingDataList;
	public ChampionshipRankingHeadingTargetData championshipRankingHeadingTargetData;

	// 最終取得時順位 リザルト表示で使用
	private LastRankData LastSelfRank;

    #endregion

	/// <summary>
	/// Creates every dictionary up front so the lookup methods find empty tables, not null.
	/// LastSelfRank starts at rank 0 for group "0".
	/// </summary>
	public RankingManager() {
		championshipRankindData_SelfRank = new Dictionary<string, ChampionshipRankingInfo>();
		championshipRankindData_Top = new Dictionary<string, ChampionshipRankingInfo>();
		championshipRankindData_Border = new Dictionary<string, ChampionshipRankingInfo>();
		championshipRankindData_BreakBorder = new Dictionary<string, ChampionshipRankingInfo>();
		championshipRankindData_CutOffBorder = new Dictionary<string, ChampionshipRankingInfo>();

		championshipOverallRankindData_All = new Dictionary<int,RankingInfo>();
		championshipOverallRankindData_Monthly = new Dictionary<int, RankingInfo>();

		championshipSeedUserRankingDataList = new Dictionary<int, ChampionshipSeedUserRankingData>();
		championshipSeedUserRankingBlockData = new ChampionshipSeedSettingData();

		championshipRankingHeadingDataList = new Dictionary<int,ChampionshipRankingHeadingListData>();
		championshipRankingHeadingTargetData = new ChampionshipRankingHeadingTargetData();

		LastSelfRank = new LastRankData(0, "0");

		m_rankingDict = new Dictionary<int, RankingDataCache>();
		m_requestingViewType = ViewType.SELFRANK;
	}

	/// <summary>
	/// シングルトン処理
	/// </summary>
	private static readonly object padlock = new object();
	
	public static RankingManager Instance{
		get{
			// The lock stops two concurrent first accesses from creating two host objects.
			// DontDestroyOnLoad keeps the host across scene loads, so the caches and request state
			// persist between screens.
			lock(padlock){
				if(instance == null){
					
					GameObject singletonObject = new GameObject("SINGLETON::RankingManager");
					DontDestroyOnLoad(singletonObject);
					instance = singletonObject.AddComponent<RankingManager>();
				}
				return instance;
			}
		}
	}

	/// <summary>
	/// ランキング要求情報（シングルトン）
	/// </summary>
	public RankingRequestData RequestData { 
		get{
			// Created on first read, and again after null is assigned, so the getter never returns
			// null.
			if (m_RequestData == null){
				// ランキングリクエストデータがなければ生成
				this.ResetRequestData();
			}
			return m_RequestData;
		}
		set{
			m_RequestData = value;
		}
	}

	// ランキング要求情報のセットアップ
	public void SetupRequestData( int ID, int EventType, int[] RankingType = null, int ViewType = (int)RankingManager.ViewType.SELFRANK, int Limit = 10, int Offset = 1, int Upper = 5, int Lower = 5, object Option = null) {
		// Overwrites every request field. Each call therefore restarts at Offset 1 with Limit 10,
		// Upper 5 and Lower 5 unless other values are passed. A null RankingType becomes a single
		// DEFAULT.
		RequestData.EventId = ID;
		RequestData.EventType = EventType;
		if (RankingType == null)
		{
			RankingType = new int[]{ (int)RankingManager.RankingType.DEFAULT };
        }
		RequestData.RankingType = RankingType;
		RequestData.ViewType = ViewType;
		RequestData.Limit = Limit;
		RequestData.Offset = Offset;
		RequestData.Upper = Upper;
		RequestData.Lower = Lower;
		RequestData.Option = Option;
	}

	public void ResetRequestData() {
		// Replaces the request with a fresh object, dropping paging and event settings.
		m_RequestData = new RankingRequestData();
	}
	
	// 現ページの単純な開始順位では判定できない「次ページがある」判定
	public bool HasNextPage {
		get {
			bool hasNext = false;

			// しきい値の総データ数を RankingInfoから取ってきて
			int total = 0;
			// Example: pageId 3 with Limit 10 gives offset 21. With 35 records, 21+10 <= 35, so
			// there is a next page; with 30 records there is not. Without rankingInfo, both offset
			// and total are 0, so the result is false.
			int selfpageOffset = this.GetCalcOffsetForSelfRanking();
			RankingInfo rankingInfo = masterDataManager.Instance.rankingInfo;
			if (rankingInfo != null) {
				total = rankingInfo.totalRecord;
			}
			
			// offset + limit で次データがまだあるかチェックしてフラグを返す
			if (selfpageOffset + RequestData.Limit <= total) {
				hasNext =  true;
			}

			return hasNext;
		}
	}

	public bool HasPreviousPage {
		get {
			bool hasPrevious = false;
			
			int selfpageOffset = this.GetCalcOffsetForSelfRanking();
			// True when the player's page starts after rank 1, that is, when pageId is 2 or more.
			// pageId 1 gives offset 1, so there is no previous page.
			if (selfpageOffset > 1) {
				hasPrevious = true;
			}
			
			return hasPrevious;
		}
	}

	public bool Pagable {
		get {
			return HasNextPage || HasPreviousPage;
		}
	}

	public void NextPage() {
		// Both paging checks take the player's page from rankingInfo.pageId, not from
		// RequestData.Offset.
		if (this.HasNextPage) {
			if (RequestData.ViewType == (int)ViewType.SELFRANK) {
				SetupViewType((int)ViewType.TOPRANK);// 自ページからページを送ると、全体ページ扱いに“切り替える”
				SetupOffsetBySelfView();// 全体ページ扱いで表示した結果、オフセットが自ページからズレている場合があるので補正。
			}
			// From the self view: SetupViewType resets Offset to 1, then SetupOffsetBySelfView
			// moves it to the player's page start. With pageId 3 and Limit 10 that start is 21, so
			// the next request begins at 31 instead of 11.
			RequestData.Offset += RequestData.Limit;
			if (CallBackOnPage != null)
			{
				CallBackOnPage();
        }
    }
	}

	public void PreviousPage() {
		if (this.HasPreviousPage) {
			if (RequestData.ViewType == (int)ViewType.SELFRANK) {
				SetupViewType((int)ViewType.TOPRANK);// 同じく、全体ページ扱いに切り替え
				SetupOffsetBySelfView();// 全体ページ扱いで表示した結果、オフセットが自ページからズレている場合があるので補正。
			}
			// Traced the same way: from the player's page start of 21 with Limit 10, the offset
			// becomes 11.
			RequestData.Offset -= RequestData.Limit;
			if (CallBackOnPage != null)
			{
				CallBackOnPage();
        }
	}

	}



	/// <summary>
	/// Only a switch to TOPRANK resets Offset; other view types keep the current offset.
	/// </summary>
	public void SetupViewType(int ViewType) {

		// 自データの「データ位置」と表示オフセットが違うのにページ判定トリガになっている箇所があったので補正
		if (ViewType == (int)RankingManager.ViewType.TOPRANK) {
			RequestData.Offset = 1;//個人ページから全体ページに切り替えるとき
		}


		RequestData.ViewType = ViewType;
	}
	
	// ページ送り中にランキング種別を切り替えるUI実装に使える
	public void SetRankingType(RankingType rType) {
		// Replaces any multi-type request with this single type and leaves Offset unchanged.
		RequestData.RankingType = new int[]{ (int)rType };
	}
	
	// データを切り替えたときに自データより上のデータが見えない問題を解決（自データの仕様上の位置がオフセットと違う）
	private void SetupOffsetBySelfView() {
		RankingInfo rankingInfo = masterDataManager.Instance.rankingInfo;
		// Without rankingInfo, or when the computed start is 0, the offset is left as it was.
		if (rankingInfo == null) {
			return;
		}

		int offset = this.GetCalcOffsetForSelfRanking();
		if (offset != 0) {
			RequestData.Offset = offset;
		}
	}
	
	// 自データのページの開始ランク座標を、自ページID、1ページ表示件数から計算
	private int GetCalcOffsetForSelfRanking() {
		int offset = 0;
		RankingInfo rankingInfo = masterDataManager.Instance.rankingInfo;
		if (rankingInfo != null) {
			// Pages and ranks are both counted from 1: pageId 1 gives 1, and pageId 2 with Limit
			// 10 gives 11.
			offset = (rankingInfo.pageId - 1) * RequestData.Limit + 1;
		}
		return offset;
	}

    /// <summary>
    /// Opens the PopupRankingList modal with the title and skip flag. The mission-list key is added
    /// only when requested, so otherwise the popup receives no such key at all.
    /// </summary>
    public static void OpenRankingList
        (    EventData.EVENT_TYPE EventType
        ,    string Title = ""
        ,    bool SkipConnection = false
        ,    System.Action<Dictionary<string,object>> CallBack = null
		,	 bool _showCampaignBanner = false
        ) {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("Title", Title);
        param.Add("Skip", SkipConnection);
		// ミッションランキングバナー表示のストッパー
		if (_showCampaignBanner == true) {
			param.Add("ShowMissionListButton", true);
		}
        UIManager.ShowModal("PopupRankingList", param, CallBack, false);

    }

    /// <summary>
    /// Prepares the stage cache and the shared request, then starts the API call. The result is
    /// reported through FetchSuccess or FetchFail, which run the callbacks stored here.
    /// </summary>
    public void RequestStageRanking(   int  _worldStageId
										, RankingManager.ViewType vType
										, RankingManager.RankingType [] ranktype
										, System.Action cbSuccess = null
										, System.Action cbFailed = null
										) {
		if (ranktype == null) {
			ranktype = new RankingManager.RankingType[]{RankingManager.RankingType.DEFAULT};
		}
        cbRankingRequestSuccess = cbSuccess;
        cbRankingRequestFailed = cbFailed;

		// Used as the event type when no world event exists for the id.
		int eventType = 100; //ERROR
		WorldEventInfo wEvent = masterDataManager.Instance.getWorldEventInfo(_worldStageId);
		if (wEvent != null) {
			eventType = wEvent.EventType;
		}
		
		m_requestingStageId = _worldStageId;
		m_requestingViewType = vType;

		// Ensures a cache entry exists for the stage before the loops below write to it.
		if (!m_rankingDict.ContainsKey(m_requestingStageId))
		{
			m_rankingDict.Add(m_requestingStageId, new RankingDataCache());
        }

		// Null is written into the slots this view will refill. SELFRANK clears only the personal
		// record, TOPRANK_PLUS_SELF clears both the list and the record, and every other view
		// clears only the list.
		if (vType == RankingManager.ViewType.SELFRANK)
		{
			foreach(RankingManager.RankingType rtype in ranktype) {
				m_rankingDict[m_requestingStageId].InsertPersonalRecord(null, rtype);
			}
		}
		else if (vType == RankingManager.ViewType.TOPRANK_PLUS_SELF)
		{
			foreach(RankingManager.RankingType rtype in ranktype) {
				m_rankingDict[m_requestingStageId].InsertList(null, rtype);
				m_rankingDict[m_requestingStageId].InsertPersonalRecord(null, rtype);
			}
		}
		else
		{
			foreach(RankingManager.RankingType rtype in ranktype) {
				m_rankingDict[m_requestingStageId].InsertList(null, rtype);
			}
		
        }

		int[] nativeType = new int[ranktype.Length];
		for(int i = 0; i < ranktype.Length; i++)
		{
			// For stages with no world event, a close-rank request is sent as RIVALS when the
			// player's highest rank in the current zone is above 0. Event stages send their types
			// unchanged.
			if (wEvent == null) {
				if (ranktype[i] == RankingManager.RankingType.CLOSE_RANK && masterDataManager.Instance.userDataInfo.GetHighestRankInCurrentZone() > 0) {
					nativeType[i] = (int)RankingManager.RankingType.RIVALS;
				} else {
					nativeType[i] = (int)ranktype[i];
				}
			} else {
				nativeType[i] = (int)ranktype[i];
			}
		}
		// This restarts paging at Offset 1 with the default Limit, Upper and Lower.
		Instance.SetupRequestData(m_requestingStageId, eventType, nativeType, (int)vType);

		APIAccessParameter accessParam = new APIAccessParameter();
		accessParam.m_RankingRequestData = Instance.RequestData;
		// The handlers are passed by name as strings, so renaming FetchSuccess or FetchFail must
		// also be changed here.
		APIAgent.Instance.Access(APIAccessId.ID.API_RANKING_LIST, this, "FetchSuccess","FetchFail",accessParam,false);
    }
	
    private void FetchSuccess()
    {
        if (cbRankingRequestSuccess != null)
        {
            cbRankingRequestSuccess();
        }
    }

	public static void CacheRankingResultsForStage()
	{
		// Ordeal＆ノーマルしかキャッシュしない
        EventData.EVENT_TYPE eventType = (EventData.EVENT_TYPE)Instance.RequestData.EventType;
		if (eventType != EventData.EVENT_TYPE.ORDEAL_EVENT
			&& eventType != EventData.EVENT_TYPE.NORMAL_STAGE){
            return ;
        }

		// Stage id and view come from the shared request, so this reads whatever the last request
		// set up.
		int stageId = Instance.RequestData.EventId;
		ViewType viewType = (ViewType)Instance.RequestData.ViewType;

		Debug.LogWarning("Caching Rankign Results for stage: " + stageId + "   event type: " + eventType + "  viewType: " + viewType);

		RankingInfo rInfo = masterDataManager.Instance.rankingInfo;
		RankingDataCache cache = Instance.GetRankingCache(stageId);
		//取得したランキング情報を保持しておく
		if (rInfo != null) {
			// For top views, each type's list is stored, and any entry flagged self also becomes
			// that type's personal record. For other views the stage cache is invalidated instead,
			// once for each ranking type in the map.
			foreach (KeyValuePair<RankingType, List<RankingData>> kvp in rInfo.RankingMap) {
				if (kvp.Value == null) {
					continue; //bug report №116573 Guildに行くと落ちる→guildランキング表示で落ちていたことが判明
				}
	            List<RankingData> list = new List<RankingData>();
                if (viewType == ViewType.TOPRANK || viewType == ViewType.TOPRANK_PLUS_SELF) {
					if (kvp.Value != null) {
					    foreach (RankingData data in kvp.Value)
					    {
						    if (data.self)
						    {
							    cache.InsertPersonalRecord(data, kvp.Key);
						    }
						    list.Add(data);
					    }
					}
					cache.InsertList(list, kvp.Key);
				}
				else {
					cache.Invalidate();
				}
			}
			// The separate own-ranking entry is written after the loop, so it is the last DEFAULT
			// personal record stored.
			if (rInfo.MyRankingData != null) {
				cache.InsertPersonalRecord(rInfo.MyRankingData, RankingManager.RankingType.DEFAULT);
			}
		}
	}

	
	
    private void FetchFail()
    {
        if (cbRankingRequestFailed != null)
        {
            cbRankingRequestFailed();
        }
    }

	/// <summary>
	/// 指定ステージの自分のランキングデータを返したり
	/// </summary>
	public RankingData getSelfRankingData(int worldEventId, bool ignoreCacheTimeout = false){
		// Returns null when the id was never cached. The timeout rule belongs to RankingDataCache,
		// and ignoreCacheTimeout is passed straight through.
		if (m_rankingDict.ContainsKey(worldEventId))
		{
			return m_rankingDict[worldEventId].GetPersonalRankingData(RankingManager.RankingType.DEFAULT, ignoreCacheTimeout);
		}
		return null;
    }

	public RankingDataCache GetRankingCache(int worldEventId){
		if (m_rankingDict.ContainsKey(worldEventId)) {
			return m_rankingDict[worldEventId];
		} else {
			// An unknown id gives an empty cache object instead of null.
			RankingDataCache dummyCache = new RankingDataCache();
			if (!m_rankingDict.ContainsKey(m_requestingStageId))
			{
				m_rankingDict.Add(m_requestingStageId, dummyCache);
			}
			return dummyCache;
		}
	}



	/// <summary>
	/// CLOSE_RANK and RIVALS produce the same text. Example: highestRank -1200 gives the rank
	/// label, then "1,200", then the ABOVE label. A positive highestRank fills the same-rank
	/// template with the lowest and highest ranks.
	/// </summary>
	public static string GetRankingTitle(RankingManager.RankingType type) {
		int lowestRank = masterDataManager.Instance.userDataInfo.GetLowestRankInCurrentZone();
		int highestRank = masterDataManager.Instance.userDataInfo.GetHighestRankInCurrentZone();
		
		switch (type) {
		case RankingManager.RankingType.DEFAULT:
			return UIManager.LocalizeKey("PUBLICITY_TOP_WORLD");
		case RankingManager.RankingType.GUILD:
			return UIManager.LocalizeKey("PUBLICITY_TOP_GUILD");
		case RankingManager.RankingType.CLOSE_RANK:
			if (highestRank <= 0) {
				return UIManager.LocalizeKey("RESULT_RANK_NAME") + (-highestRank).ToString("n0") +   UIManager.LocalizeKey("ABOVE");
			} else {
				return UIUtil.Format(UIManager.LocalizeKey("POPUP_RANKING_SAME_RANK_TAB"), lowestRank, highestRank);
			}
		case RankingManager.RankingType.RIVALS:
			if (highestRank <= 0) {
				return UIManager.LocalizeKey("RESULT_RANK_NAME") + (-highestRank).ToString("n0") +   UIManager.LocalizeKey("ABOVE");
			} else {
				return UIUtil.Format(UIManager.LocalizeKey("POPUP_RANKING_SAME_RANK_TAB"), lowestRank, highestRank);
			}
		default:
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Copies a ranking entry's deck into the player's current party, then uploads all parties.
	/// TemporaryBlock stays true until one of the CBRD callbacks clears it.
	/// </summary>
	public void RequestRankingPartyUpdate(RankingData RD, System.Action cbSuccess = null, System.Action cbFailed = null, WidgetQuestPartyContainer container = null) {
        cbPartyUpdateFailed = cbFailed;
        cbPartyUpdateSuccess = cbSuccess;

		// Without any party container, the party at index 0 is the one overwritten.
		int partyIndex = 0;
		m_partyContainer = container;
		if (m_partyContainer == null){
			m_partyContainer = QuestManager.Instance.getQuestPartyContainer();
		}
		if (m_partyContainer != null) {
			partyIndex = m_partyContainer.GetCurrentPartyIdxTotal();
		}

		MonsterManager.Instance.monsterPartyList[partyIndex].monsterData.Clear();
		// One slot is added per deck id so positions match the deck. An id of 0 or less, or a
		// monster category the player does not own, becomes a null slot.
		for(int i=0; i < RD.deckMonsterIds.Length; i++)
		{
			if (RD.deckMonsterIds[i] > 0)
			{
				monsterMasterData mData = masterDataManager.Instance.getMonsterMasterData(RD.deckMonsterIds[i]);
				// The player's own monster of the same category is used, not the exact monster id
				// from the ranking entry.
				userMonsterData muData = masterDataManager.Instance.userMonster.getMonsterByCategory(mData.MonsterCategoryId);
                if (muData != null)
                {
					UIMonsterData uiMon = new UIMonsterData();
					uiMon.IconState = UIMonsterData.ICON_STATE.PARTY_MONSTER;
                    uiMon.data = muData;
					MonsterManager.Instance.monsterPartyList[partyIndex].monsterData.Add(uiMon);
				} else {
					MonsterManager.Instance.monsterPartyList[partyIndex].monsterData.Add(null);
				}
			} else {
				MonsterManager.Instance.monsterPartyList[partyIndex].monsterData.Add(null);
			}
		}
		
            APIAccessParameter accessParam = new APIAccessParameter();
            Dictionary<string, object> param = new Dictionary<string, object>();
        // Party numbers are sent 1-based: index 0 is sent as 1.
        param.Add("m_nMonsterPartyDefaultNo", partyIndex + 1);
        // Only as many parties are sent as both the local list and DeckNumMax allow. When that
        // number is 0, the party arrays are left out of the request.
        int partyNum = Mathf.Min(MonsterManager.Instance.monsterPartyList.Count, masterDataManager.Instance.userDataInfo.DeckNumMax);
        if (partyNum > 0)
            {
            int[] partyNo = new int[partyNum];
            int[][] monsterIdsForPartys = new int[partyNum][];
            for (int index = 0; index < partyNum; index++)
                {
                    partyNo[index] = index + 1;
				monsterIdsForPartys[index] = new int[MonsterManager.MonsterPartyMemberMax];
				for(int j=0; j < MonsterManager.MonsterPartyMemberMax; j++)
                    {
						if(MonsterManager.Instance.monsterPartyList[index].monsterData != null)
						{
							if(MonsterManager.Instance.monsterPartyList[index].monsterData[j] != null)
							{
								// Each party sends exactly MonsterPartyMemberMax ids. A party with
								// no monster list keeps the array's default zeros.
								monsterIdsForPartys[index][j] = MonsterManager.Instance.monsterPartyList[index].monsterData[j].data.UserMonsterId;
							} else {
								// Empty slots are sent as 0.
								monsterIdsForPartys[index][j] = 0;
							}
						}
                }
            }
                param.Add("m_naMonsterPartyNos", partyNo);
                param.Add("m_naaMonsterIdsForPartys", monsterIdsForPartys);
            }
		accessParam.m_parameterDictionary = param;

		DataAgent.Instance.TemporaryBlock = true;
            // The handlers are again named as strings and must match CBRDUpdateSuccess and
            // CBRDUpdateFailed.
            APIAgent.Instance.Access(APIAccessId.ID.MONSTER_SET_PARTY_ALL, this, "CBRDUpdateSuccess" ,"CBRDUpdateFailed", accessParam,false);
		}
		
	/// <summary>
	/// Runs when the upload succeeds. It releases the block, refreshes the avatar on the world or
	/// tower map when that map is loaded, refreshes the party widget, then runs the shared save
	/// callback and finally the caller's callback.
	/// </summary>
	public void CBRDUpdateSuccess() {

		DataAgent.Instance.TemporaryBlock = false;
		//仕様上こっちでも普通にモンスター差し替え処理をする必要がある
		if (UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap)){
			// WorldMapManager のコンポーネントデータがセットアップされている場合のみ処理を行う
			if(WorldMapDataManager.Instance.IsWorldMapLoaded())
				WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>().UpdateAvatar();
		} else if (UIManager.CurrentScreen().GetType() == typeof(ScreenTowerMap)){
			if(TowerMapDataManager.Instance.IsWorldMapLoaded())
				TowerMapDataManager.Instance.TowerMap.GetComponent<WorldMap>().UpdateAvatar();
		}
		
		// Monster data and the party are reloaded only when a widget was involved, and this
		// happens before its icons are redrawn.
		if (m_partyContainer != null) {
			MonsterManager.UpdateMonsterData();
			MonsterManager.UpdateMonsterParty();
	        m_partyContainer.UpdateMonsterIcons();
		}
		m_partyContainer = null;

		MonsterManager.isForceUpdate = true;
		DataAgent.Instance.TemporaryBlock = false;
		MonsterManager.GetPartySaveSuccessCallback();
		DataAgent.Instance.TemporaryBlock = false;
		
        if (cbPartyUpdateSuccess != null)
            {
            cbPartyUpdateSuccess();
            }
        }
        
	public void CBRDUpdateFailed() {

		// Runs when the upload fails. The party is reloaded with isForceUpdate set only for that
		// call, then the shared failure callback and the caller's callback run.
		m_partyContainer = null;
		MonsterManager.isForceUpdate = true;
		MonsterManager.UpdateMonsterParty();
		MonsterManager.isForceUpdate = false;
		DataAgent.Instance.TemporaryBlock = false;
		MonsterManager.GetPartySaveFaildCallback();
		DataAgent.Instance.TemporaryBlock = false;
		
        if (cbPartyUpdateFailed != null)
            {
            cbPartyUpdateFailed();
            }
        }
        
	// ワールド対抗戦用
	public ChampionshipRankingInfo GetChampionShipRankinginfo(string _groupId ,int _viewType)
	{
		ChampionshipRankingInfo _rankingInfo = null;
		// TOPRANK_PLUS_SELF reads the BreakBorder table. Any other view type, or an unknown group
		// id, returns null.
		if(_viewType == (int)ViewType.SELFRANK)
		{
			if(championshipRankindData_SelfRank.ContainsKey(_groupId))
			{
				return championshipRankindData_SelfRank[_groupId];
			}
		}
		else if(_viewType == (int)ViewType.TOPRANK)
		{
			if(championshipRankindData_Top.ContainsKey(_groupId))
			{
				return championshipRankindData_Top[_groupId];
			}
		}
		else if(_viewType == (int)ViewType.BORDERRANK)
		{
			if(championshipRankindData_Border.ContainsKey(_groupId))
			{
				return championshipRankindData_Border[_groupId];
			}
		}
		else if(_viewType == (int)ViewType.TOPRANK_PLUS_SELF)
		{
			if(championshipRankindData_BreakBorder.ContainsKey(_groupId))
			{
				return championshipRankindData_BreakBorder[_groupId];
			}
		}
		else if(_viewType == (int)ViewType.BORDER_CUTOFF)
		{
			if(championshipRankindData_CutOffBorder.ContainsKey(_groupId))
			{
				return championshipRankindData_CutOffBorder[_groupId];
			}
		}
		
		return _rankingInfo;
	}

	public RankingInfo GetChampionShipOverallRankinginfo(int _dataType ,int _viewType)
	{
		RankingInfo _rankingInfo = null;
		// dataType 0 reads the all-period table and 1 the monthly table. Both are keyed by view
		// type, and a miss returns null.
		if(_dataType == (int)CHAMPIONSHIP_OVERALL_RANKING_TYPE.ALL)
		{
			if(championshipOverallRankindData_All.ContainsKey(_viewType))
			{
				return championshipOverallRankindData_All[_viewType];
			}
		}
		else if(_dataType == (int)CHAMPIONSHIP_OVERALL_RANKING_TYPE.Monthly)
		{
			if(championshipOverallRankindData_Monthly.ContainsKey(_viewType))
			{
				return championshipOverallRankindData_Monthly[_viewType];
			}
		}

		return _rankingInfo;
	}

	/// <summary>
	/// Remembers one rank for one group id.
	/// </summary>
	private struct LastRankData
	{
		public int rank;
		public string groupId;

		public LastRankData(int _rank, string _groupId)
		{
			rank = _rank;
			groupId = _groupId;
		}
	}

	public void SetSelfLastRank(int _rank ,string _groupId)
	{
		// Replaces the stored pair, so only the rank for the most recently set group is kept.
		LastSelfRank = new LastRankData(_rank, _groupId);
	}

	public int GetSelfLastRank(string _groupId)
	{
		// Example: after SetSelfLastRank(15, "x"), asking for "x" gives 15 and any other group
		// gives 0.
		if (LastSelfRank.groupId == _groupId) 
		{
			return LastSelfRank.rank;
		}

		return 0;
	}
}

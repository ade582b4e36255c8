/*
 * Builds arena (PvP) requests and applies their responses. Each setRequestOnline_ method adds
 * parameters and request IDs to a shared APIRequest, so several server calls travel in one batch.
 * The matching updateOnline_ method reads each ID's response from the APIRequestResult and stores
 * it in the PvPSystem or masterDataManager singletons. The arena top batch bundles arena top, user
 * info, mission list, championship top, match status and, when needed, the championship schedule;
 * updateOnline_ARENA_TOP reads them back in turn.
 */
using UnityEngine;


public class APIAccessForArena
{
    public APIAccessForArena()
    {
    }

    //from APIAccessOnline
    public static void setRequestOnline_ARENA_TOP(APIRequest request, APIAccessParameter param)
    {
        //PvP TOP
        request.SetRequestId(APIRequest.REQUEST_ID.ARENA_TOP);

        //PvP User Info
        setRequestOnline_ARENA_USER_INFO(request, param);

        //Mission
        request.AddRequestParam("eventType", 9);
        request.AddRequestParam("targetEventId", 0);
        request.AddRequestParam("optionBf", 3);
        request.AddRequestParam("resType", 1);

        // Mission list request for the arena, using the parameters added just above.
        request.SetRequestId(APIRequest.REQUEST_ID.MISSION_LIST);

        request.SetRequestId(APIRequest.REQUEST_ID.CHAMPIONSHIP_TOP);

        // Without a cached schedule the base time is Unix 0. The schedule request is added only
        // when no schedule is cached or the cached one has nothing between its server time and one
        // day later. For example, NowTime on day D with no entry in D..D+1 adds
        // CHAMPIONSHIP_SCHEDULE with getType 1 and range 2.
        var schedule = Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipScheduleInfo>(APIAccessForChampionship.ManagementKey.SCHEDULE);
        var baseTimeUnix = schedule == null ? 0 : schedule.NowTime;
        
        var baseTime = UIUtil.ConvertUnixTimeToDateTime(baseTimeUnix);
        var lastDate = baseTime.AddDays(1);
        // The null test comes first, so HasSchedule is never called on a null schedule.
        if (schedule == null || schedule.HasSchedule(baseTime, lastDate) == false)
        {
            request.AddRequestParam("getType", 1);
            request.AddRequestParam("range", 2);
            request.SetRequestId(APIRequest.REQUEST_ID.CHAMPIONSHIP_SCHEDULE);
        }

        //対戦中かを調べる
        request.SetRequestId(APIRequest.REQUEST_ID.CHAMPIONSHIP_MATCH_STATUS);

    }


    /// <summary>
    /// When the arena top response is missing the method returns at once, so ranking, user info,
    /// missions and championship top are not updated either.
    /// </summary>
    public static void updateOnline_ARENA_TOP(APIRequestResult result)
    {
        //PvP TOP
        JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.ARENA_TOP);
        if (json == null) { return; }
        response_PVP_TOP_DATA pvp_top_data = new response_PVP_TOP_DATA(json);
        pvp_top_data.UpdateUserClassStatus();
        pvp_top_data.UpdatePvPStageData();
        pvp_top_data.UpdatePvPMode();
        pvp_top_data.UpdatePvPEventData();

        APIAccessForRanking.updateOnline_GET_EVENT_RANKING(result);

        //ユーザーステータス PvP User Info
        updateOnline_ARENA_USER_INFO(result);

        //ミッション
        updateOnline_ARENA_MISSION_LIST(result);

        // 大武闘会 top
        APIAccessForChampionship.updateOnline_CHAMPIONSHIP_TOP(result);
    }

    /// <summary>
    /// Both mission lists are cleared only when a non-empty response arrived; otherwise the old
    /// lists stay as they were.
    /// </summary>
    private static void updateOnline_ARENA_MISSION_LIST(APIRequestResult result)
    {
        JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.MISSION_LIST);
        if (json == null || json.IsEmpty)
        {
            return;
        }
        PvPSystem.Instance.MissionList.Clear();
        PvPSystem.Instance.IRewardList.Clear();
        // 通常ミッション
        JSONObject normal = json.GetJSONObject("normal");
        if (normal != null && !normal.IsEmpty)
        {
            // Normal missions go into both lists in server order.
            for (int i = 0; i < normal.Count; i++)
            {
                PvPSystem.ArenaMissionData mission = new PvPSystem.ArenaMissionData(normal[i], 0);
                PvPSystem.Instance.MissionList.Add(mission);
                PvPSystem.Instance.IRewardList.Add(mission);
            }
        }

        //イベントミッション
        JSONObject lim = json.GetJSONObject("limit");
        // Limited missions follow the normal ones. After the loops IRewardList is reversed, so
        // normal [n1, n2] and limit [l1] give MissionList n1, n2, l1 and IRewardList l1, n2, n1.
        if (lim != null && !lim.IsEmpty)
        {
            for (int i = 0; i < lim.Count; i++)
            {
                PvPSystem.ArenaMissionData mission = new PvPSystem.ArenaMissionData(lim[i], 0);
                PvPSystem.Instance.MissionList.Add(mission);
                PvPSystem.Instance.IRewardList.Add(mission);
            }
        }

        //報酬を受け取る順に並び替えるのにためリストを反転する
        PvPSystem.Instance.IRewardList.Reverse();
    }


    ///<summary>
    /// PvP UserInfo 呼び出しセット
    /// </summary>
    public static void setRequestOnline_ARENA_USER_INFO(APIRequest request, APIAccessParameter param)
    {
        // Asks for the user in m_nPvpUserId under PvP type m_nPvpType.
        request.AddRequestParam("type", param.m_nPvpType);
        request.AddRequestParam("userId", param.m_nPvpUserId);
        request.SetRequestId(APIRequest.REQUEST_ID.ARENA_USER_INFO);
    }
    /// <summary>
    /// PvP UserInfo アップデート
    /// </summary>
    public static void updateOnline_ARENA_USER_INFO(APIRequestResult result)
    {
        JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.ARENA_USER_INFO);
        if (json == null) { return; }
        response_PVP_USER_INFO pvp_user_info = new response_PVP_USER_INFO(json);
        pvp_user_info.UpdatePVPUserInfo();
    }

    ///<summary>
    /// PvP バトル履歴用　固定プレイヤーリスト呼び出しセット
    /// </summary>
    public static void setRequestOnline_ARENA_USER_BattleHistory(APIRequest request, APIAccessParameter param)
    {
        request.AddRequestParam("type", param.m_nPvpType);
        request.SetRequestId(APIRequest.REQUEST_ID.ARENA_BATTLE_HISTORY);
    }
    /// <summary>
    /// PvP フレンド用 ロビー情報取得コール
    /// </summary>
    /// <param name="request"></param>
    /// <param name="param"></param>
    public static void setRequestOnline_ARENA_FRIEND_ROOM_INFO(APIRequest request, APIAccessParameter param)
    {
        // The room is looked up by the password in m_nPvpPassword.
        request.AddRequestParam("pass", param.m_nPvpPassword);
        request.SetRequestId(APIRequest.REQUEST_ID.ArenaFriendRoomInfo);
    }


    /// <summary>
    /// PvP 履歴用 固定プレイヤーリスト アップデート​
    /// </summary>
    public static void updateOnline_ARENA_USER_BattleHistory(APIRequestResult result)
    {
        // PvPHistoryList is replaced as a whole with the parsed list.
        JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.ARENA_BATTLE_HISTORY);
        response_PVP_HISTORY_DATA history_data = new response_PVP_HISTORY_DATA(json);
        PvPSystem.Instance.PvPHistoryList = history_data.CreatePvPHistoryList();
    }
    /// <summary>
    ///  PvP フレンド用  ロビー情報を保存
    /// </summary>
    /// <param name="result"></param>
    public static void updateOnline_ARENA_FRIEND_ROOM_INFO(APIRequestResult result)
    {
        JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.ArenaFriendRoomInfo);
        response_PVP_FRIEND_ROOM_INFO history_data = new response_PVP_FRIEND_ROOM_INFO(json);
        // PvPFriendLobbyInfoList is replaced as a whole with the parsed room list.
        PvPSystem.Instance.PvPFriendLobbyInfoList = history_data.CreatePvPFriendRoomInfoList();
    }


    /// <summary>
    /// PvP バトル履歴　詳細データ​
    /// </summary>
    public static void setRequestOnline_ARENA_BATTLE_DETAIL_HISTORY(APIRequest request, APIAccessParameter param)
    {
        request.AddRequestParam("type", param.m_nPvpType);
        // The history ID travels in the parameter's m_nPvpUserId field.
        request.AddRequestParam("historyId", param.m_nPvpUserId);
        request.SetRequestId(APIRequest.REQUEST_ID.ARENA_BATTLE_DETAIL_HISTORY);
    }
    /// <summary>
    /// PvP 履歴用 詳細データ アップデート​
    /// </summary>
    public static void updateOnline_ARENA_BATTLE_DETAIL_HISTORY(APIRequestResult result)
    {
        JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.ARENA_BATTLE_DETAIL_HISTORY);
        response_PVP_DETAIL_HISTORY_DATA detail_history_data = new response_PVP_DETAIL_HISTORY_DATA(json);
        PvPSystem.Instance.PvPHistoryDeck = detail_history_data.m_deck;
        PvPSystem.Instance.PvPHistoryStatus = detail_history_data.m_statusData;
    }


    ///<summary>
    /// The lobby's battle start for the player: the party deckNum against the opponent userId; the
    /// reply is the player's side of the battle (response_PVP_START).
    /// </summary>
    public static void setRequestOnline_ARENA_LOBBY(APIRequest request, APIAccessParameter param)
    {
        request.AddRequestParam("deckNum", param.m_nPvpDeckNo);
        request.AddRequestParam("userId", param.m_nPvpUserId);
        request.SetRequestId(APIRequest.REQUEST_ID.ARENA_LOBBY);
    }

    ///<summary>
    /// PvP BattleResult 呼び出しセット
    /// </summary>
    public static void setRequestOnline_ARENA_BATTLE_RESULT(APIRequest request, APIAccessParameter param)
    {
        // Battle, room, result and counters are copied straight from the parameter into the
        // request.
        request.AddRequestParam("battleId", param.m_nPvpBattleId);
        request.AddRequestParam("roomId", param.m_nPvpRoomId);
        request.AddRequestParam("result", param.m_nPvpBattleResult);
        request.AddRequestParam("reasonType", (int)param.m_nPvpReasonType);
        request.AddRequestParam("clearTurn", param.m_nPvpBattleClearTurn);
        request.AddRequestParam("maxDamage", param.m_nPvpBattleMaxDamage);
        request.AddRequestParam("totalDamage", param.m_nPvpBattleTotalDamage);
        request.AddRequestParam("clearUserList", param.m_naPvpBattleClearUserList);


        request.AddRequestParam("skillCount",param.m_nPvpBattleSkillCount);          //味方スキル発動回数
        request.AddRequestParam("lastHpList",param.m_nPvpBattleLastHpList);           //戦闘終了時の味方パーティのHP
        request.AddRequestParam("lastAtkList",param.m_nPvpBattleLastAtkList);         //戦闘終了時の味方パーティの攻撃力


        request.SetRequestId(APIRequest.REQUEST_ID.ARENA_BATTLE_RESULT);
        // A result value of 1 asks for all common user data; any other value asks only for quest
        // flags and notifications.
        if (param.m_nPvpBattleResult == 1)
        {
            APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.ALL);
        }
        else
        {
            APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.QUEST_FLAG | APIAccessForSystem.COMMON_REQS.NOTIFCATION);
        }
        //行動毎報酬
        request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_MAP_ACTION_INFO);

    }
    /// <summary>
    /// PvP BattleResult アップデート
    /// </summary>
    public static void updateOnline_ARENA_BATTLE_RESULT(APIRequestResult result)
    {
        // The arena result is parsed with the dungeon end parsers into dungeonResultData and
        // eventRankingScore, and the solo tower score is then reset.
        JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.ARENA_BATTLE_RESULT);

        //戦闘結果
        masterDataManager.Instance.worldQuestData.dungeonResultData
            = DungeonResultData.response_WORLD_END_DUNGEON(json);
        masterDataManager.Instance.worldQuestData.eventRankingScore
            = EventRankingScore.response_WORLD_END_DUNGEON(json);

        //前回データをリセット
        masterDataManager.Instance.worldQuestData.soloTowerScoreData = new SoloTowerScoreData();


        // Asset bundles listed in the battle result response are fetched last.
        APIAgent.Instance.DownloadAssetBundleList(json);

    }

}

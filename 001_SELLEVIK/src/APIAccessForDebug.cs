/// <summary>
/// Builds debug-only requests that pair a debug operation ID with follow-up requests that refresh
/// the affected client data, such as user info, monsters or world map state. Most response handlers
/// do nothing; only the world reset acts on the result, tearing down the loaded world map data.
/// </summary>
public class APIAccessForDebug {
	//LIFE回復
	public static void setRequestOnline_DEBUG_LIFE_RECOVER(APIRequest request, APIAccessParameter param) {
		request.SetRequestId(APIRequest.REQUEST_ID.DEBUG_RECOVER_ALL_LIFE);
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_GET_USER_INFO);
	}

	//モンスター入手
	public static void setRequestOnline_DEBUG_MONSTER_AQUIRE(APIRequest request, APIAccessParameter param) {
		request.SetRequestId(APIRequest.REQUEST_ID.DEBUG_RECOVER_ALL_MONSTER);
	}

    //限界突破済みモンスター入手
    public static void setRequestOnline_DEBUG_MAX_STAT_MONSTER_ACQUIRE(APIRequest request, APIAccessParameter param) {
        request.SetRequestId(APIRequest.REQUEST_ID.DEBUG_RECOVER_ALL_MAX_STAT_MONSTER);
    }

	//ワールド進行度リセット
	public static void setRequestOnline_DEBUG_WORLD_CLEAR(APIRequest request, APIAccessParameter param) {
		request.SetRequestId(APIRequest.REQUEST_ID.DEBUG_RECOVER_ALL_STAGE);
		// The dungeon info request is added with -1 for both arguments, and the world ID comes
		// from the quest data's current world.
		APIAccessForWorld.setRequestOnline_COMMON_WORLD_GET_DUNGEON_INFO(request, -1, -1);
        request.AddRequestParam("worldId", masterDataManager.Instance.worldQuestData.GetCurrentWorld());
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_MAP_ACTION_INFO);
	}
	
	//888%スフィアモンスターの入手
	public static void setRequestOnline_DEBUG_SOUL_AQUIRE(APIRequest request, APIAccessParameter param) {
		// Target monster and sphere amount come from the typed parameter fields, not the
		// dictionary.
		request.AddRequestParam("monsterId", param.m_nMonsterTargetId);
		request.AddRequestParam("addSoul", param.m_nSphereId);
		request.SetRequestId(APIRequest.REQUEST_ID.DEBUG_RECOVER_ALL_SOUL);
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_GET_USER_MONSTER);
	}

	//LIFE回復
	public static void updateOnline_DEBUG_LIFE_RECOVER(APIRequestResult result) { }

	//モンスター入手
	public static void updateOnline_DEBUG_MONSTER_AQUIRE(APIRequestResult result) {
	}

	//ワールド進行度リセット
	public static void updateOnline_DEBUG_WORLD_CLEAR(APIRequestResult result) {
		// The world itself is destroyed before its data manager.
		WorldMapDataManager.Instance.DestroyWorld();
		WorldMapDataManager.Instance.DestroyDataManager();
	}

	//888%スフィアモンスターの入手
	public static void updateOnline_DEBUG_SOUL_AQUIRE(APIRequestResult result) {
	}

}

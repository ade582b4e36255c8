/*
 * Builds outgoing server requests and applies the server's responses for world dungeons, world
 * events, secret merchants, the tower map and underground gates. Each setRequestOnline_ method
 * adds named parameters to a shared APIRequest and calls SetRequestId one or more times, so one
 * request can carry several operations. Each updateOnline_ method reads the response for the same
 * REQUEST_ID from an APIRequestResult, and sometimes the request that was sent, then writes the
 * parsed data into masterDataManager singletons such as worldQuestData and userTemporary. Asset
 * bundle info from several responses is merged into userTemporary.m_oDictAssetBundleInfo, and
 * entries already there are kept.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every member is static and keeps no state of its own. Shared state lives in singletons such as
/// masterDataManager.Instance, WorldMapDataManager.Instance and TowerMapDataManager.Instance, so
/// the order of requests and updates decides what those singletons hold.
/// </summary>
public class APIAccessForWorld
{
	/// <summary>
	/// Queues a dungeon start together with several related reads: map save data, user info and
	/// items, story info, the Lobi recording setting and, for boss stages, completion data. It also
	/// writes local state before the server answers, namely the default party number and a recover
	/// value of 0.
	/// </summary>
	public static void setRequestOnline_DUNGEON_START(APIRequest request, APIAccessParameter param)
	{
		// The server takes a zero-based deck index and param holds a one-based deck number, so
		// deck 3 is sent as deckNum 2.
		int value = param.m_nWorldDeckNoForStart - 1;
		int nWorldDungeonIdForStart = param.m_nWorldDungeonIdForStart;
		request.AddRequestParam("dungeonId", nWorldDungeonIdForStart);
		request.AddRequestParam("deckNum", value);
		// An override of -1 or lower means no override, so overwriteStamina is sent only when a
		// value of 0 or more is set.
		if (param.m_nWorldOverrideNeedLife > -1)
		{
			request.AddRequestParam("overwriteStamina", param.m_nWorldOverrideNeedLife);
		}
		request.AddRequestParam("tutorialFlg", param.m_nTutorialStep);
		request.AddRequestParam("useItemList", param.m_nWorldUseItemList.ToArray());
		request.AddRequestParam("shopExchangeList", param.m_nWorldUseShopExchangeList.ToArray());
		// Campaign and deck monster lists are optional entries in m_parameterDictionary, and each
		// key is sent only when its list is present and not empty.
		List<int> data = UIUtil.GetData<List<int>>(param.m_parameterDictionary, "useCampaignList", null);
		if (data != null && data.Count > 0)
		{
			request.AddRequestParam("useCampaignList", data.ToArray());
		}

		List<int> data2 = UIUtil.GetData<List<int>>(param.m_parameterDictionary, "deckMonsterIds", null);
		if (data2 != null && data2.Count > 0)
		{
			request.AddRequestParam("deckMonsterIds", data2.ToArray());
		}

		// The parameters added above are followed by this id. The same pattern of parameters and
		// then an id repeats for each operation queued below.
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_START_DUNGEON);
		WorldMapDataManager.Instance.SaveData(true);
		// Unsaved world and tower map progress is sent in the same request as the start, through
		// the map-action helper.
		setRequestOnline_MAP_ACTION_RESULT(request, param);
		APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, (APIAccessForSystem.COMMON_REQS)129);
		UserTemporary userTemporary = masterDataManager.Instance.userTemporary;
		// The one-based deck number is kept here because updateOnline_DUNGEON_START copies it into
		// userMonster.monsterPartyDefaultNo once the start succeeds.
		userTemporary.m_nMonsterPartyDefaultNo = param.m_nWorldDeckNoForStart;
		// Story info reads m_nWorldDungeonIdForStart from param, which is the same stage id sent
		// as dungeonId above.
		setRequestOnline_WORLD_STORY_INFO(request, param);
		// Clears the recover value. updateOnline_DUNGEON_FILLING sets it again from the server's
		// answer.
		masterDataManager.Instance.worldQuestData.recover = 0;
		APIAccessForSocial.setRequestOnline_LOBI_SET_RECORDING(request, param);
		WorldStageMasterData worldStageMasterData = masterDataManager.Instance.getWorldStageMasterData(nWorldDungeonIdForStart);
		// The stage master is looked up by the same id as the start. Only a stage with Type 2 and
		// a positive bossMonsterID queues a completion-monster request for that boss.
		if (worldStageMasterData != null && worldStageMasterData.Type == 2 && worldStageMasterData.bossMonsterID > 0)
		{
			// This overwrites m_nMonsterId on the caller's param object, because the completion
			// request reads the monster id from param.
			param.m_nMonsterId = worldStageMasterData.bossMonsterID;
			APIAccessForSystem.setRequestOnline_GET_USER_COMPLETION_MONSTER(request, param);
		}
	}

	/// <summary>
	/// Queues the end-of-battle report and the follow-up reads that go with it: merchant checks,
	/// map save, user info, dungeon info, map action info, optional ranking and boss completion.
	/// The request id used depends on whether the battle was multiplayer.
	/// </summary>
	public static void setRequestOnline_DUNGEON_RESULT(APIRequest request, APIAccessParameter param)
	{
		UserTemporary userTemporary = masterDataManager.Instance.userTemporary;
		// isSingle is sent only when the guest single mode value is exactly 1. Any other value
		// leaves the key out.
		if (param.m_nWorldDungeonGuestSingleMode == 1)
		{
			request.AddRequestParam("isSingle", param.m_nWorldDungeonGuestSingleMode);
		}
		int num = param.m_nWorldDungeonBattleScore;
		int num2 = param.m_nWorldDungeonBattleMaxDamage;
		if (param.m_nWorldDungeonBattleResult == 1 && num <= 0)
		{
			num = 1;
		}
		// Battle statistics are copied from param as they are, with no range checks.
		request.AddRequestParam("waveNum", param.m_nWorldDungeonBattleFloorReached);
		request.AddRequestParam("clear", param.m_nWorldDungeonBattleResult);
		request.AddRequestParam("damage", num2);
		request.AddRequestParam("stageId", param.m_nWorldDungeonIdForResult);
		request.AddRequestParam("clearBorderTurnFlg", param.m_nWorldDungeonClearBorderTurnFlg);
		request.AddRequestParam("noContinueFlg", param.m_nWorldDungeonNoContinueFlg);
		request.AddRequestParam("unhurtFlg", param.m_nWorldDungeonUnhurtFlg);
		request.AddRequestParam("poisonNum", param.m_nWorldDungeonPoisonPieceNum);
		request.AddRequestParam("paralysisNum", param.m_nWorldDungeonParalysisPieceNum);
		request.AddRequestParam("confusionNum", param.m_nWorldDungeonConfusionPieceNum);
		request.AddRequestParam("finalWaveTurn", param.m_nWorldDungeonFinalWaveTurnCount);
		request.AddRequestParam("playerTotalDamage", param.m_nWorldDungeonUnitTotalDamage);
		request.AddRequestParam("recoverSkillCount", param.m_nWorldDungeonRecoverSkillCount);
		request.AddRequestParam("allCoreBreakPieceCount", param.m_nWorldDungeonAllCoreBreakPieceCount);
		request.AddRequestParam("allRefreshPieceCount", param.m_nWorldDungeonAllRefreshPieceCount);
		// Builds per-unit totals from the per-unit, per-skill counts. For example {5: {1: 2, 3:
		// 4}} becomes {5: 6}. Both the totals and the full detail are sent.
		if (param.m_nWorldDungeonSkillCount != null)
		{
			Dictionary<int, int> dictionary = new Dictionary<int, int>();
			foreach (KeyValuePair<int, Dictionary<int, int>> worldDungeonSkillCount in param.m_nWorldDungeonSkillCount)
			{
				// Each outer key is seeded with 0 so the += below has an entry to add to. Keys
				// come from a dictionary, so they are unique and Add cannot collide.
				dictionary.Add(worldDungeonSkillCount.Key, 0);
				foreach (KeyValuePair<int, int> item in worldDungeonSkillCount.Value)
				{
					Dictionary<int, int> num3 = dictionary;
					int key = worldDungeonSkillCount.Key;
					num3[key] += item.Value;
				}
			}
			request.AddRequestParam("skillCount", dictionary);
			request.AddRequestParam("skillCountDetail", param.m_nWorldDungeonSkillCount);
		}
		request.AddRequestParam("unlockSecretAbility", param.m_nWorldDungeonUnlockSecretAbility);
		request.AddRequestParam("unlockSecretAbilityStepLog", param.m_nWorldDungeonUnlockSecretAbilityStepLog);
		request.AddRequestParam("unitHpList", param.m_nWorldDungeonUnitHp);
		request.AddRequestParam("unitMaxHpList", param.m_nWorldDungeonUnitMaxHp);
		request.AddRequestParam("skillEventBonusPointDetail", param.m_nWorldDungeonSkillEventBonusPointDetail);
		// Party, enemy, stone-move, clear-turn and seed data go into the request only when the
		// current battle's info has SendLog set.
		if (masterDataManager.Instance.battleData.battleInfo.SendLog)
		{
			if (param.m_nWorldDungeonPartyInfo != null)
			{
				request.AddRequestParam("partyInfo", param.m_nWorldDungeonPartyInfo);
			}
			if (param.m_nWorldDungeonEnemyInfo != null)
			{
				request.AddRequestParam("enemyInfo", param.m_nWorldDungeonEnemyInfo);
			}
			request.AddRequestParam("stoneMove", param.m_nWorldDungeonStoneMoveFlg);
			request.AddRequestParam("clearTurn", param.m_nWorldDungeonClearTurnNum);
			request.AddRequestParam("randSeed", param.m_nWorldDungeonSeed);
		}
		request.AddRequestParam("continueList", param.m_nWorldDungeonContinueList);
		request.AddRequestParam("autoFlg", param.m_nWorldDungeonAutoFlg);
		request.AddRequestParam("resumeCnt", param.m_nWorldDungeonLoadCount);
		request.AddRequestParam("maxCombo", param.m_nWorldDungeonBattleMaxCombo);
		// Reads dungeonStartData stored by updateOnline_DUNGEON_START, so the start response must
		// have been applied before this result request is built. The floor reached decides which
		// discovered monsters are listed.
		int[] discoveryMonsterIds = masterDataManager.Instance.worldQuestData.dungeonStartData.GetDiscoveryMonsterIds(param.m_nWorldDungeonBattleFloorReached);
		request.AddRequestParam("collectionMonsterList", discoveryMonsterIds);
		request.AddRequestParam("nervous", param.m_naWorldDungeonNervous);
		// The whole m_parameterDictionary is sent as bossScore whenever it is not null.
		if (param.m_parameterDictionary != null)
		{
			request.AddRequestParam("bossScore", param.m_parameterDictionary);
		}
		// Each entry in m_nWorldScoreData becomes its own top-level parameter, using the entry's
		// key as the parameter name.
		if (param.m_nWorldScoreData != null)
		{
			foreach (KeyValuePair<string, int> worldScoreDatum in param.m_nWorldScoreData)
			{
				request.AddRequestParam(worldScoreDatum.Key, worldScoreDatum.Value);
			}
		}

		// Solo tower results are sent as one entry per cleared floor, keyed by the floor number as
		// a string. If no floors are cleared, the loop does not run, but sumDeckHp and an empty
		// floorData are still sent.
		if (masterDataManager.Instance.worldQuestData.soloTowerScoreData != null)
		{
			Dictionary<string, Dictionary<string, int>> dictionary2 = new Dictionary<string, Dictionary<string, int>>();
			SoloTowerScoreData soloTowerScoreData = masterDataManager.Instance.worldQuestData.soloTowerScoreData;
			// Floors are read from 1 up to ClearFloorNum() inclusive. The dictionary key comes
			// from battleScore.FloorNumber, not from i, and Add throws if two floors report the
			// same number.
			for (int i = 1; i <= soloTowerScoreData.ClearFloorNum(); i++)
			{
				BattleScoreData battleScore = soloTowerScoreData.getBattleScore(i);
				Dictionary<string, int> dictionary3 = new Dictionary<string, int>();
				dictionary3.Add("turn", battleScore.TurnNum);
				dictionary3.Add("damage", battleScore.DamagePoint);
				dictionary3.Add("combo", battleScore.ComboNum);
				dictionary3.Add("overKill", battleScore.OverKillPoint);
				dictionary3.Add("bossMaxHp", battleScore.OverKillEnemyHp);
				// Operation time is sent in tenths and the fraction is cut off, so 2.37 gives
				// (int)23.7, which is 23.
				int value = (int)(battleScore.PieceOperationTime * 10f);
				dictionary3.Add("moveTime", value);
				dictionary3.Add("moveNum", battleScore.PieceMoveCount);
				dictionary2.Add(battleScore.FloorNumber.ToString(), dictionary3);
			}
			request.AddRequestParam("sumDeckHp", soloTowerScoreData.PartyHPSUM);
			request.AddRequestParam("floorData", dictionary2);
		}
		// When stage save sending is on, stageSaveData is always present. A null save info is sent
		// as an empty dictionary. bossHp goes with it.
		if (param.m_nWorldDungeonStageSaveSend)
		{
			if (param.m_nWorldDungeonStageSaveInfo != null)
			{
				request.AddRequestParam("stageSaveData", param.m_nWorldDungeonStageSaveInfo);
			}
			else
			{
				request.AddRequestParam("stageSaveData", new Dictionary<string, object>());
			}
			request.AddRequestParam("bossHp", param.m_nWorldDungeonStageSaveBossHp);
		}
		request.AddRequestParam("playExtraEpisodeMonsterCategoryId", param.m_nWorldDungeonPlayExtraEpisodeMonsterCategoryId);
		// Multiplayer results add the room and the clearing users and use MULTI_DUNGEON_RESULT.
		// Solo results use WORLD_END_DUNGEON. updateOnline_DUNGEON_RESULT checks for both ids in
		// that order.
		if (param.m_bWorldDungeonMultiFlg)
		{
			request.AddRequestParam("roomId", param.m_nWorldDungeonRoomID);
			request.AddRequestParam("clearUserList", param.m_naWorldDungeonClearUserList);
			request.SetRequestId(APIRequest.REQUEST_ID.MULTI_DUNGEON_RESULT);
		}
		else
		{
			request.SetRequestId(APIRequest.REQUEST_ID.WORLD_END_DUNGEON);
		}
		// stageId is added again before each of the three merchant ids, so each merchant operation
		// carries its own copy of the stage.
		request.AddRequestParam("stageId", param.m_nWorldDungeonIdForResult);
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_REQUEST_FOR_SECRET_MERCHANT);
		request.AddRequestParam("stageId", param.m_nWorldDungeonIdForResult);
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_REQUEST_FOR_SECRET_GACHA_MERCHANT);
		request.AddRequestParam("stageId", param.m_nWorldDungeonIdForResult);
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_REQUEST_FOR_SECRET_CRYSTAL_MERCHANT);
		// Stores the floor reached in userTemporary for use after the request has been built.
		userTemporary.m_nWorldDungeonBattleFloorReached = param.m_nWorldDungeonBattleFloorReached;
		setRequestOnline_MAP_ACTION_RESULT(request, param);
		// A cleared battle, a multiplayer battle or a solo-flagged battle asks for
		// COMMON_REQS.ALL. Any other result uses the same narrower value as the dungeon start.
		if (param.m_nWorldDungeonBattleResult == 1 || param.m_bWorldDungeonMultiFlg || param.m_nWorldDungeonSoloFlag)
		{
			APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.ALL);
		}
		else
		{
			APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, (APIAccessForSystem.COMMON_REQS)129);
		}
		int nWorldDungeonIdForResult = param.m_nWorldDungeonIdForResult;
		// The -1 world id makes the helper fall back to the current world, and only this stage's
		// dungeon info is requested.
		setRequestOnline_COMMON_WORLD_GET_DUNGEON_INFO(request, -1, nWorldDungeonIdForResult);
		// worldId is added just before the map action info id, so that operation reads the current
		// world.
		request.AddRequestParam("worldId", masterDataManager.Instance.worldQuestData.GetCurrentWorld());
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_MAP_ACTION_INFO);
		if (param.m_RankingRequestData != null)
		{
			APIAccessForRanking.setRequestOnline_GET_EVENT_RANKING(request, param);
		}
		// Completion data is reset whenever a result request is built, before the boss check below
		// may queue a fresh completion request.
		masterDataManager.Instance.userCompletionData.Reset();
		WorldStageMasterData worldStageMasterData = masterDataManager.Instance.getWorldStageMasterData(param.m_nWorldDungeonIdForResult);
		if (worldStageMasterData != null && worldStageMasterData.Type == 2 && worldStageMasterData.bossMonsterID > 0)
		{
			param.m_nMonsterId = worldStageMasterData.bossMonsterID;
			APIAccessForSystem.setRequestOnline_GET_USER_COMPLETION_MONSTER(request, param);
		}
		// The same boss-stage test is repeated, but the defeated boss is saved to client data only
		// when clear is 1. ClientDataMgr.SaveAll writes it right away.
		if (worldStageMasterData != null && worldStageMasterData.Type == 2 && worldStageMasterData.bossMonsterID > 0 && param.m_nWorldDungeonBattleResult == 1)
		{
			ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.PREVIOUS_DEFEATED_BOSS, worldStageMasterData.bossMonsterID);
			ClientDataMgr.SaveAll();
		}
	}

	/// <summary>
	/// A retire sends clear as 3 under the single-player end id, with no battle statistics, and
	/// asks only for user info.
	/// </summary>
	public static void setRequestOnline_DUNGEON_RESULT_RETIRE(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("clear", 3);
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_END_DUNGEON);
		APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.INFO);
	}

	/// <summary>
	/// Queues both the event schedule and its push info with no parameters.
	/// updateOnline_COMMON_WORLD_GET_EVENT_SCHEDULE_INFO and the push-info update each handle one
	/// of them.
	/// </summary>
	public static void setRequestOnline_WORLD_GET_SUCHEDULE_EVENT_INFO(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_SCHEDULE_INFO);
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_SCHEDULE_PUSH_INFO);
	}

	public static void setRequestOnline_GET_WORLD_STAGE_HINT(APIRequest request, APIAccessParameter param)
	{
		// The value sent as stageId comes from m_nWorldDeckNoForHint.
		request.AddRequestParam("stageId", param.m_nWorldDeckNoForHint);
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_STAGE_HINT);
	}

	/// <summary>
	/// Prize id, category and stage are sent as they are. updateOnline_WORLD_DROP_ITEM_PRIZE_INFO
	/// reads them back from the response.
	/// </summary>
	public static void setRequestOnline_WORLD_DROP_ITEM_PRIZE_INFO(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("prizeId", param.m_prizeId);
		request.AddRequestParam("prizeType", param.m_prizeCategory);
		request.AddRequestParam("stageId", param.m_stageId);
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_DROP_ITEM_PRIZE_INFO);
	}

	public static void setRequestOnline_WORLD_ACTIVITY_LOG(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("category", param.m_nActivityLogCategory);
		request.AddRequestParam("type", param.m_nActivityLogType);
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_ACTIVITY_LOG);
	}

	public static void setRequestOnline_WORLD_SOLO_TOWER_INFO(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_SOLO_TOWER_INFO);
	}

	/// <summary>
	/// After the purchase, user info and items are queued with a numeric COMMON_REQS value, and the
	/// party is requested again. The extra true argument is passed only to that SetRequestId.
	/// </summary>
	public static void setRequestOnline_WORLD_SECRET_SHOP_PURCHASE(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("shopExchangeId", param.m_nItemId);
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_SECRET_SHOP_PURCHASE);
		APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, (APIAccessForSystem.COMMON_REQS)59);
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_GET_USER_PARTY, true);
	}

	/// <summary>
	/// Unlocks a single event by id and then queues user info and the full world event info, so the
	/// event list is refreshed in the same round trip.
	/// </summary>
	public static void setRequestOnline_WORLD_UNLOCK_SOLO_EVENT(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("worldSingleEventId", param.m_nWorldEventId);
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_UNLOCK_SOLO_EVENT);
		APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.INFO);
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_INFO);
	}

	/// <summary>
	/// The underground needs no request of its own. It asks for the general world event info, and
	/// that response carries the ugInfo block.
	/// </summary>
	public static void setRequestOnline_UNDERGROUND_INFO(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_INFO);
	}

	public static void updateOnline_UNDERGROUND_INFO(APIRequestResult result)
    {
        var json = result.GetActivityResponse(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_INFO);
        if (json == null)
            return;
        // The underground's gates, layers and stages ("ugInfo") are read with the world's events.
        updateOnline_COMMON_WORLD_GET_EVENT_INFO(result);
    }

    /// <summary>
    /// Every gate parameter comes from m_parameterDictionary. If that dictionary is null, only the
    /// unlock, campaign list and user info operations are queued, with no parameters.
    /// </summary>
    public static void setRequestOnline_WORLD_UNLOCK_GATE(APIRequest request, APIAccessParameter param)
    {
        if (param.m_parameterDictionary != null)
        {
            // A positive monsterId also queues a monster asset bundle download for that one
            // monster. updateOnline_WORLD_UNLOCK_GATE applies it for event gates.
            int monsterId = UIUtil.GetData<int>(param.m_parameterDictionary, "monsterId", 0);
            if (monsterId > 0)
            {
                request.AddRequestParam("monsterIds", new int[] { monsterId });
                request.SetRequestId(APIRequest.REQUEST_ID.MONSTER_ASSETBUNDLE);
            }

            // Missing areaId, subId and useAssetNum are sent as -1. worldStageId is sent only when
            // its key exists, so a missing stage is left out rather than sent as -1.
            request.AddRequestParam("areaId", UIUtil.GetData<int>(param.m_parameterDictionary, "areaId", -1));
            if (param.m_parameterDictionary.ContainsKey("worldStageId"))
            {
                request.AddRequestParam("worldStageId", UIUtil.GetData<int>(param.m_parameterDictionary, "worldStageId", -1));
            }
            request.AddRequestParam("subId", UIUtil.GetData<int>(param.m_parameterDictionary, "subId", -1));
            request.AddRequestParam("useAssetNum", UIUtil.GetData<int>(param.m_parameterDictionary, "useAssetNum", -1));
        }
        // The campaign list is queued along with every gate unlock, and
        // updateOnline_WORLD_UNLOCK_GATE always applies it after the switch.
        request.SetRequestId(APIRequest.REQUEST_ID.WORLD_UNLOCK_GATE);
        request.SetRequestId(APIRequest.REQUEST_ID.GET_CAMPAIGN_LIST);
        APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, (APIAccessForSystem.COMMON_REQS)129);
    }

	/// <summary>
	/// Daily event info is requested together with the schedule and push info that the schedule
	/// request also queues.
	/// </summary>
	public static void setRequestOnline_WORLD_GET_DAILY_EVENT_INFO(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_GET_DAILY_EVENT_INFO);
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_SCHEDULE_INFO);
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_SCHEDULE_PUSH_INFO);
	}

	/// <summary>
	/// Asks the server to refill and queues a user info refresh. updateOnline_DUNGEON_FILLING
	/// stores the returned recover value.
	/// </summary>
	public static void setRequestOnline_DUNGEON_FILLING(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_FILLING);
		APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.INFO);
	}

	/// <summary>
	/// Continuing a dungeon sends no parameters. The matching update does nothing, so only the user
	/// info refresh has an effect.
	/// </summary>
	public static void setRequestOnline_DUNGEON_CONTINUE(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_CONTINUE_DUNGEON);
		APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.INFO);
	}

	public static void setRequestOnline_WORLD_STORY_INFO(APIRequest request, APIAccessParameter param)
	{
		// Uses the dungeon start id, so story info is for the stage about to be started.
		request.AddRequestParam("stageId", param.m_nWorldDungeonIdForStart);
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_STORY_INFO);
	}

	public static void setRequestOnline_WORLD_RESUME_INFO(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_RESUME_INFO);
	}

	/// <summary>
	/// The gacha merchant is asked about param.m_nWorldDungeonId, not the start or result id.
	/// </summary>
	public static void setRequestOnline_WORLD_GET_GACHA_MERCHANT_INFO(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("stageId", param.m_nWorldDungeonId);
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_REQUEST_FOR_SECRET_GACHA_MERCHANT);
	}

	/// <summary>
	/// Both ids default to -1. A worldId of 0 or less is replaced with the current world, and a
	/// stageId of 0 or less is left out, which asks for the whole world.
	/// </summary>
	public static void setRequestOnline_COMMON_WORLD_GET_DUNGEON_INFO(APIRequest request, int worldId = -1, int stageId = -1)
	{
		if (worldId > 0)
		{
			request.AddRequestParam("worldId", worldId);
		}
		else
		{
			request.AddRequestParam("worldId", masterDataManager.Instance.worldQuestData.GetCurrentWorld());
		}
		if (stageId > 0)
		{
			request.AddRequestParam("stageId", stageId);
		}
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_GET_DUNGEON_INFO);
	}

	/// <summary>
	/// Builds a large refresh for world 2: dungeon info, map action info, login, missions,
	/// information list, gacha list, events, campaigns, an optional guild recruit read and a
	/// compact profile. updateOnline_WORLD_GET_TOWER_MAP_INFO applies most of them.
	/// </summary>
	public static void setRequestOnline_WORLD_GET_TOWER_MAP_INFO(APIRequest request, APIAccessParameter param)
	{
		// The argument 0 is passed to SetUseDownloadBarAtCount before any operation is queued.
		request.SetUseDownloadBarAtCount(0);
		setRequestOnline_COMMON_WORLD_GET_DUNGEON_INFO(request, 2);
		request.AddRequestParam("worldId", 2);
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_MAP_ACTION_INFO);
		APIAccessParameter apiAccessParameter = new APIAccessParameter();
		// Login is queued with a new empty parameter object, so nothing from the caller's param
		// reaches it.
		APIAccessForSystem.setRequestOnline_LOGIN(request, apiAccessParameter);
		request.SetRequestId(APIRequest.REQUEST_ID.MISSION_LIST);
		request.SetRequestId(APIRequest.REQUEST_ID.GET_INFORMATION_LIST);
		APIAccessForGacha.setRequestOnline_GET_LIST(request, param);
		request.SetRequestId(APIRequest.REQUEST_ID.GET_EVENT_LIST);
		request.SetRequestId(APIRequest.REQUEST_ID.GET_CAMPAIGN_LIST);
		// The guild recruit read is queued only when param is not null and its dictionary has
		// needGuild set to true. It gets its own parameter object with addCReq set to true.
		if (param != null && UIUtil.GetData(param.m_parameterDictionary, "needGuild", false))
		{
			APIAccessParameter apiAccessParameter2 = new APIAccessParameter();
			apiAccessParameter2.m_parameterDictionary = new Dictionary<string, object>();
			apiAccessParameter2.m_parameterDictionary.Add("addCReq", true);
			APIAccessForGuild.setRequestOnline_GUILD_USER_RECRUIT(request, apiAccessParameter2);
		}
		APIAccessParameter apiAccessParameter3 = new APIAccessParameter();
		apiAccessParameter3.m_parameterDictionary = new Dictionary<string, object>();
		// The profile request uses a fresh parameter object with compactFlg set to 1, not the
		// caller's param.
		apiAccessParameter3.m_parameterDictionary["compactFlg"] = 1;
		APIAccessForSystem.setRequestOnline_GET_USER_PROFILE_INFO(request, apiAccessParameter3);
	}

	/// <summary>
	/// Mirrors the stamina override and campaign list handling of the dungeon start, for a
	/// multiplayer guest paying stamina.
	/// </summary>
	public static void setRequestOnline_DUNGEON_GUEST_FILL_LIFE(APIRequest request, APIAccessParameter param)
	{
		if (param.m_nWorldOverrideNeedLife > -1)
		{
			request.AddRequestParam("overwriteStamina", param.m_nWorldOverrideNeedLife);
		}
		List<int> data = UIUtil.GetData<List<int>>(param.m_parameterDictionary, "useCampaignList", null);
		if (data != null && data.Count > 0)
		{
			request.AddRequestParam("useCampaignList", data.ToArray());
		}
		request.SetRequestId(APIRequest.REQUEST_ID.MULTI_GEUST_PAY_LIFE);
	}

	/// <summary>
	/// Queues world map and tower map saves only when their managers report updated data. The flag
	/// is reset between the two, so each save id is set only for its own map.
	/// </summary>
	public static void setRequestOnline_MAP_ACTION_RESULT(APIRequest request, APIAccessParameter param)
	{
		bool flag = false;
		if (WorldMapDataManager.Instance.HasUpdatedPathData())
		{
			// Path data and action data are checked separately. Either one alone is enough to
			// queue COMMON_WORLD_MAP_ACTION_INFO_SAVE.
			request.AddRequestParam("MapData", WorldMapDataManager.Instance.SavePathData);
			flag = true;
		}
		if (WorldMapDataManager.Instance.HasUpdatedActionData())
		{
			request.AddRequestParam("ActionData", WorldMapDataManager.Instance.SaveActionData);
			flag = true;
		}
		if (flag)
		{
			request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_MAP_ACTION_INFO_SAVE);
		}

		flag = false;
		// The tower save uses the same MapData parameter name as the world save, but under its own
		// TOWER_MAP_ACTION_RESULT id.
		if (TowerMapDataManager.Instance.HasUpdatedPathData())
		{
			request.AddRequestParam("MapData", TowerMapDataManager.Instance.SavePathData);
			flag = true;
		}
		if (flag)
		{
			request.SetRequestId(APIRequest.REQUEST_ID.TOWER_MAP_ACTION_RESULT);
		}
	}

	public static void setRequestOnline_WORLD_EVENT_SCHEDULE_PUSH_RESERVATION(APIRequest request, APIAccessParameter param)
	{
		// ExData must exist and be a List<Dictionary<string, long>>. The direct index and cast
		// throw otherwise.
		request.AddRequestParam("awsPushReservationList", (List<Dictionary<string, long>>)param.m_parameterDictionary["ExData"]);
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_EVENT_SCHEDULE_PUSH_RESERVATION);
		// When reservationType is present it is sent with a default of 1. When it is absent, the
		// event schedule is requested again. The push info is requested in both cases.
		if (param.m_parameterDictionary.ContainsKey("reservationType"))
		{
			request.AddRequestParam("reservationType", UIUtil.GetData(param.m_parameterDictionary, "reservationType", 1));
		}
		else
		{
			request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_SCHEDULE_INFO);
		}
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_SCHEDULE_PUSH_INFO);
	}

    public static void setRequestOnline_WORLD_UNDERGROUND_STAGE_INFO(APIRequest request, APIAccessParameter param)
	{
		// Event, layer and stage ids are sent only when m_stageId is positive. Without them,
		// updateOnline_WORLD_UNDERGROUND_STAGE_INFO reads event and layer as 0.
		if (param.m_stageId > 0)
		{
			request.AddRequestParam("eventId", param.m_nWorldEventId);
			request.AddRequestParam("layerId", param.m_layerId);
			request.AddRequestParam("stageId", param.m_stageId);
		}
		request.SetRequestId(APIRequest.REQUEST_ID.WORLD_UNDERGROUND_STAGE_INFO);
	}

	/// <summary>
	/// Applies the dungeon start response. It saves the raw response locally, builds
	/// dungeonStartData, sets the default party from the deck number stored when the request was
	/// built, merges asset bundle info, and then applies story and completion responses from the
	/// same batch.
	/// </summary>
	public static void updateOnline_DUNGEON_START(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_START_DUNGEON);

		// The raw response is saved through LocalQuestMgr before parsing.
		// updateOnline_WORLD_RESUME_INFO saves resume data through the same call.
		LocalQuestMgr.Save_WORLD_START_DUNGEON(activityResponse);
		response_WORLD_START_DUNGEON response_WORLD_START_DUNGEON = new response_WORLD_START_DUNGEON(activityResponse);
		WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
		worldQuestData.dungeonStartData = response_WORLD_START_DUNGEON.CreateDungeonStartData();
		UserTemporary userTemporary = masterDataManager.Instance.userTemporary;
		UserMonster userMonster = masterDataManager.Instance.userMonster;
		// Copies the one-based deck number that setRequestOnline_DUNGEON_START put in
		// userTemporary.
		userMonster.monsterPartyDefaultNo = userTemporary.m_nMonsterPartyDefaultNo;
		Dictionary<string, AssetBundleVersionInfo> dictionary = response_WORLD_START_DUNGEON.CreateAssetBundleVersionInfoDict();
		// When the shared asset bundle table already has entries, only names not yet present are
		// added, so existing versions win. When it is null or empty, the new dictionary object
		// becomes the table itself.
		if (userTemporary.m_oDictAssetBundleInfo != null && userTemporary.m_oDictAssetBundleInfo.Count > 0)
		{
			foreach (string key in dictionary.Keys)
			{
				if (!userTemporary.m_oDictAssetBundleInfo.ContainsKey(key))
				{
					userTemporary.m_oDictAssetBundleInfo.Add(key, dictionary[key]);
				}
			}
		}
		else
		{
			userTemporary.m_oDictAssetBundleInfo = dictionary;
		}

		updateOnline_WORLD_STORY_INFO(result);
		APIAccessForSystem.updateOnline_GET_USER_COMPLETION_MONSTER(result);
	}

	private static void dump_battle_rewards(DungeonStartData data)
	{
	}

	/// <summary>
	/// num tags the result for analytics: 1 for the solo end id and 2 for the multiplayer id. If
	/// neither response exists, nothing is updated.
	/// </summary>
	public static void updateOnline_DUNGEON_RESULT(APIRequestResult result)
	{
		int num = 1;
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_END_DUNGEON);
		JSONObject activityResponse2;
		if (activityResponse != null)
		{
			// activityResponse2 is the request that was sent, not a response. Later it supplies
			// the clear flag and stage id for achievements.
			activityResponse2 = result.GetActivityRequest(APIRequest.REQUEST_ID.WORLD_END_DUNGEON);
		}
		else
		{
			activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.MULTI_DUNGEON_RESULT);
			num = 2;
			if (activityResponse == null)
			{
				return;
			}
			activityResponse2 = result.GetActivityRequest(APIRequest.REQUEST_ID.MULTI_DUNGEON_RESULT);
		}
		WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
		// Result data and event ranking score are both parsed from the same end-of-dungeon
		// response.
		worldQuestData.dungeonResultData = DungeonResultData.response_WORLD_END_DUNGEON(activityResponse);
		worldQuestData.eventRankingScore = EventRankingScore.response_WORLD_END_DUNGEON(activityResponse);
		APIAgent.Instance.DownloadAssetBundleList(activityResponse);
		masterDataManager.Instance.worldQuestData.FixForAreaClearScreen();
		// The analytics value joins the selected dungeon id and the tag, so dungeon 1001 played in
		// multiplayer is written as "1001_2".
		AnalyzeQueue.GetInstance().Write("QuestResult", GameManager.instance.SelectDungeonId.ToString() + "_" + num.ToString());
		// The three merchant updates match the three merchant ids queued by
		// setRequestOnline_DUNGEON_RESULT.
		updateOnline_GET_WORLD_REQUEST_SECRET_MERCHANT(result);
		updateOnline_GET_WORLD_REQUEST_SECRET_GACHA_MERCHANT(result);
		updateOnline_GET_WORLD_REQUEST_SECRET_CRYSTAL_MERCHANT(result);
		APIAccessForRanking.updateOnline_GET_EVENT_RANKING(result);
	    // Stage-clear achievements are reported only when achievements are enabled and the sent
	    // request had clear equal to 1. A missing stageId is reported as 0.
	    if (activityResponse2 != null && masterDataManager.Instance.useAchievementFlg)
	    {
	        int clear = activityResponse2.GetInt("clear", 0);
	        if (clear == 1)
	        {
	            int stageId = activityResponse2.GetInt("stageId", 0);
                AchievementManager.Instance.StageClear(stageId);
	        }
	    }

		APIAccessForSystem.updateOnline_GET_USER_COMPLETION_MONSTER(result);
	}

	/// <summary>
	/// A retire only reads the refund. It checks the solo end id first, then the multiplayer id,
	/// and stores refundStamina in QuestManager.
	/// </summary>
	public static void updateOnline_DUNGEON_RESULT_RETIRE(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_END_DUNGEON);
		if (activityResponse == null)
		{
			activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.MULTI_DUNGEON_RESULT);
			if (activityResponse == null)
			{
				return;
			}
		}
		DungeonResultData dungeonResultData = DungeonResultData.response_WORLD_END_DUNGEON(activityResponse);
		QuestManager.Instance.StaminaRefundNum = dungeonResultData.refundStamina;
	}

	/// <summary>
	/// A status of 0 leaves any earlier merchant info in place, because only a non-zero status
	/// replaces it. A missing response changes nothing.
	/// </summary>
	public static void updateOnline_GET_WORLD_REQUEST_SECRET_MERCHANT(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_REQUEST_FOR_SECRET_MERCHANT);
		if (activityResponse == null)
		{
			return;
		}

		SecretMerchantInfo secretMerchantInfo = new SecretMerchantInfo(activityResponse);
		if (secretMerchantInfo.MerchantShopStatus != 0)
		{
			masterDataManager.Instance.secretMerchantInfo = secretMerchantInfo;
		}
	}

	public static void updateOnline_GET_WORLD_REQUEST_SECRET_GACHA_MERCHANT(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_REQUEST_FOR_SECRET_GACHA_MERCHANT);
		// The gacha merchant is cleared to null before anything else, so a missing response or a
		// status of 0 leaves no gacha merchant.
		masterDataManager.Instance.secretGachaMerchantInfo = null;
		if (activityResponse == null)
		{
			return;
		}
		SecretGachaMerchantInfo secretGachaMerchantInfo = new SecretGachaMerchantInfo(activityResponse);
		if (secretGachaMerchantInfo.MerchantShopStatus != 0)
		{
			masterDataManager.Instance.secretGachaMerchantInfo = secretGachaMerchantInfo;
			UserTemporary userTemporary = masterDataManager.Instance.userTemporary;
			// Asset bundles are merged by the same rule as elsewhere. The return after the merge
			// skips the replace below, which runs only when the table was null or empty.
			if (userTemporary.m_oDictAssetBundleInfo != null && userTemporary.m_oDictAssetBundleInfo.Count > 0)
			{
				Dictionary<string, AssetBundleVersionInfo> dictionary = secretGachaMerchantInfo.CreateAssetBundleVersionInfoDict();
				{
					foreach (string key in dictionary.Keys)
					{
						if (!userTemporary.m_oDictAssetBundleInfo.ContainsKey(key))
						{
							userTemporary.m_oDictAssetBundleInfo.Add(key, dictionary[key]);
						}
					}
					return;
				}
			}
			userTemporary.m_oDictAssetBundleInfo = secretGachaMerchantInfo.CreateAssetBundleVersionInfoDict();
		}
	}

	/// <summary>
	/// Applies the tower refresh queued by setRequestOnline_WORLD_GET_TOWER_MAP_INFO. Map action
	/// data goes to TowerMapDataManager, and login, information, profile, campaign and event list
	/// responses are applied in turn.
	/// </summary>
	public static void updateOnline_WORLD_GET_TOWER_MAP_INFO(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.COMMON_WORLD_MAP_ACTION_INFO);
		if (activityResponse != null)
		{
			TowerMapDataManager.Instance.LoadMapDataFromJson(activityResponse);
		}

		APIAccessForSystem.updateOnline_LOGIN(result);
		APIAccessForSystem.updateOnline_GET_INFORMATION_LIST(result);
		APIAccessForSystem.updateOnline_GET_USER_PROFILE_INFO(result);
		APIAccessForSystem.updateOnline_GET_CAMPAIGN_LIST(result);
		updateOnline_GET_EVENT_LIST(result);
	}

	/// <summary>
	/// Replaces the stored event list only when its response exists, then calls SetBnrChangeFlg on
	/// the parsed list.
	/// </summary>
	public static void updateOnline_GET_EVENT_LIST(APIRequestResult result)
	{
		JSONObject activityResponse2 = result.GetActivityResponse(APIRequest.REQUEST_ID.GET_EVENT_LIST);
		if (activityResponse2 != null)
		{
			response_GET_EVENT_LIST eventList = new response_GET_EVENT_LIST(activityResponse2);
			UserEtcData userEtcData = masterDataManager.Instance.userEtcData;
			userEtcData.eventList = eventList.GetEventList();
			eventList.SetBnrChangeFlg();
		}
	}

	public static void updateOnline_GET_WORLD_REQUEST_SECRET_CRYSTAL_MERCHANT(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_REQUEST_FOR_SECRET_CRYSTAL_MERCHANT);
		// Crystal merchant info is cleared first, like the gacha merchant, so only a response with
		// a non-zero status leaves info stored.
		masterDataManager.Instance.clearSecretCrystalInfo();
		if (activityResponse == null)
		{
			return;
		}
		SecretCrystalMerchantInfo secretCrystalMerchantInfo = new SecretCrystalMerchantInfo(activityResponse);
		if (secretCrystalMerchantInfo.MerchantShopStatus != 0)
		{
			masterDataManager.Instance.secretCrystalMerchantInfo = secretCrystalMerchantInfo;
		}
	}

	public static void updateOnline_GET_WORLD_STAGE_HINT(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_STAGE_HINT);
		if (activityResponse == null)
		{
			return;
		}
		AdventHintData adventhintdata = masterDataManager.Instance.adventhintdata;
		// Hint data is cleared before the advice is set. The lists below are added to, so they
		// start from whatever hintDataClear leaves.
		masterDataManager.Instance.adventhintdata.hintDataClear();
		JSONObject jSONObject = activityResponse.GetJSONObject("advice");
		masterDataManager.Instance.adventhintdata.AdventhintSetAdvice(jSONObject);
		JSONObject jSONObject2 = activityResponse.GetJSONObject("deckList");
		// Single and multi party lists are optional and are each filled in response order.
		if (jSONObject2 != null)
		{
			JSONObject jSONObject3 = jSONObject2.GetJSONObject("single");
			if (jSONObject3 != null)
			{
				for (int i = 0; i < jSONObject3.Count; i++)
				{
					adventhintdata.singlePartyList.Add(adventhintdata.setMonsterData(jSONObject3[i]));
				}
			}
			JSONObject jSONObject4 = jSONObject2.GetJSONObject("multi");
			if (jSONObject4 != null)
			{
				for (int j = 0; j < jSONObject4.Count; j++)
				{
					adventhintdata.multiPartyList.Add(adventhintdata.setMonsterData(jSONObject4[j]));
				}
			}
		}
	}

	/// <summary>
	/// The message changes only when the message id is new. The same id shows tipsText, or an empty
	/// string if there is none. A missing messageText empties the message. messageText present
	/// without a message id leaves the message unchanged.
	/// </summary>
	public static void updateOnline_WORLD_ACTIVITY_LOG(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_ACTIVITY_LOG);
		if (activityResponse == null)
		{
			return;
		}
		if (activityResponse.HasField("messageText"))
		{
			if (activityResponse.HasField("worldActivityMessageId"))
			{
				int @int = activityResponse.GetInt("worldActivityMessageId", 0);

				if (masterDataManager.Instance.worldQuestData.activityLogMessageId != @int)
				{
					masterDataManager.Instance.worldQuestData.activityLogMessageId = @int;
					masterDataManager.Instance.worldQuestData.activityLogMessage = activityResponse.GetString("messageText", string.Empty);
				}
				else if (activityResponse.HasField("tipsText"))
				{
					masterDataManager.Instance.worldQuestData.activityLogMessage = activityResponse.GetString("tipsText", string.Empty);
				}
				else
				{
					masterDataManager.Instance.worldQuestData.activityLogMessage = string.Empty;
				}
			}
		}
		else
		{
			masterDataManager.Instance.worldQuestData.activityLogMessage = string.Empty;
		}
	}

	/// <summary>
	/// Merges tower entries into the existing list by worldScoreEventId. A matching entry is
	/// updated in place and an unmatched one is added. If the stored list is null, nothing happens.
	/// </summary>
	public static void updateOnline_WORLD_SOLO_TOWER_INFO(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_SOLO_TOWER_INFO);
		if (activityResponse == null)
		{
			return;
		}
		JSONObject jSONObject = activityResponse.GetJSONObject("scoreEventDetail");
		if (masterDataManager.Instance.worldQuestData.soloTowerInfoList != null)
		{
			List<SoloTowerInfo> list = masterDataManager.Instance.worldQuestData.soloTowerInfoList;
			for (int i = 0; i < jSONObject.Count; i++)
			{
				bool flag = false;
				JSONObject json = jSONObject[i];
				for (int j = 0; j < list.Count; j++)
				{
					// The inner loop does not stop at the first match, so every list entry with
					// the same id is updated.
					if (list[j].worldScoreEventId == json.GetInt("worldScoreEventId", 0))
					{
						list[j].UpdateData(json);
						flag = true;
					}
				}
				if (!flag)
				{
					SoloTowerInfo item = new SoloTowerInfo(json);
					list.Add(item);
				}
			}
		}
	}

	public static void updateOnline_WORLD_DROP_ITEM_PRIZE_INFO(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_DROP_ITEM_PRIZE_INFO);
		if (activityResponse == null)
		{
			return;
		}
		// Missing fields fall back to an empty message, type 0, id 0, stage 0, and whatever
		// GetIntArray returns for monsterList.
		string @string = activityResponse.GetString("message", string.Empty);
		int @int = activityResponse.GetInt("prizeType", 0);
		int int2 = activityResponse.GetInt("prizeId", 0);
		int int3 = activityResponse.GetInt("stageId", 0);
		int[] intArray = activityResponse.GetIntArray("monsterList");
		QuestManager.Instance.setPrizeInfo(int2, @int, int3, @string, intArray);
	}

	public static void updateOnline_DUNGEON_FILLING(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_FILLING);
		WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
		// Stores the returned recover value, or 0 if the field is missing.
		// setRequestOnline_DUNGEON_START resets this value to 0.
		worldQuestData.recover = activityResponse.GetInt("recover", 0);
	}

	public static void updateOnline_DUNGEON_CONTINUE(APIRequestResult result)
	{
	}

	public static void updateOnline_COMMON_WORLD_GET_DUNGEON_INFO(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.COMMON_WORLD_GET_DUNGEON_INFO);
		if (activityResponse == null)
		{
			return;
		}
		// A missing worldId is treated as world 1. Requirement lists and user stage data are both
		// stored under that world.
		int @int = activityResponse.GetInt("worldId", 1);
		JSONObject jSONObject = activityResponse.GetJSONObject("stageList");
		if (jSONObject != null && jSONObject.Count > 0)
		{
			Dictionary<int, List<WorldStageRequirementItem>> dictionary = new Dictionary<int, List<WorldStageRequirementItem>>();
			// Stage keys must parse as integers. Others are logged and skipped, and stages without
			// requirementList are left out of the dictionary passed to SetWorldStageReItemList.
			foreach (string @object in jSONObject.keys)
			{
				int result2 = 0;
				if (int.TryParse(@object, out result2))
				{
					JSONObject jSONObject2 = jSONObject.GetJSONObject(@object);
					if (jSONObject2 != null && jSONObject2.HasField("requirementList"))
					{
						List<WorldStageRequirementItem> value = WorldStageRequirementItem.ConvertJSONtoReItemList(jSONObject2);
						dictionary.Add(result2, value);
					}
				}
				else
				{

					Debug.LogError("Error parsing stage drop data for stage id : " + @object);
				}
			}
			masterDataManager.Instance.worldQuestData.SetWorldStageReItemList(@int, dictionary);
		}
		JSONObject jSONObject3 = activityResponse.GetJSONObject("seasonalList");
		// The seasonal table is cleared and rebuilt only when seasonalList has content. An empty
		// or missing list keeps the old table.
		if (jSONObject3 != null && !jSONObject3.IsEmpty)
		{
			Dictionary<int, int[][]> seasonalItemDic = masterDataManager.Instance.worldQuestData.SeasonalItemDic;
			seasonalItemDic.Clear();
			foreach (string object2 in jSONObject3.keys)
			{
				int result3 = -1;
				// When parsing fails, int.TryParse sets result3 to 0, so a non-numeric key is
				// stored under 0 rather than -1.
				int.TryParse(object2, out result3);
				seasonalItemDic[result3] = jSONObject3.GetIntArray2D(object2);
			}
		}

		response_WORLD_GET_DUNGEON_INFO response_WORLD_GET_DUNGEON_INFO = new response_WORLD_GET_DUNGEON_INFO(activityResponse);
		WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
		// User stage data and the status arrays are built from the same response and inserted
		// together for the world read above.
		Dictionary<int, UserStageData> userStages = response_WORLD_GET_DUNGEON_INFO.CreateUserDungeonDataDictionary();
		Dictionary<int, int[]> aclTimeMaps = response_WORLD_GET_DUNGEON_INFO.CreateUserDungeonStatusDataDictionary();
		worldQuestData.InsertUserStageData(@int, userStages, aclTimeMaps);
	}

	public static void updateOnline_WORLD_STORY_INFO(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_STORY_INFO);
		// Reads the story response with no null check, so this must run in a batch that queued
		// WORLD_STORY_INFO, as the dungeon start does.
		response_WORLD_STORY_INFO response_WORLD_STORY_INFO = new response_WORLD_STORY_INFO(activityResponse);
		WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
		worldQuestData.worldStoryInfo = response_WORLD_STORY_INFO.GetWorldStoryInfo();
		worldQuestData.worldStoryFlg = response_WORLD_STORY_INFO.worldStoryFlg;
		UserTemporary userTemporary = masterDataManager.Instance.userTemporary;
		Dictionary<string, AssetBundleVersionInfo> dictionary = response_WORLD_STORY_INFO.GetAssetBundleVersionInfoDict();
		// Story asset bundles are merged by the same add-missing-or-replace rule as the start
		// response.
		if (userTemporary.m_oDictAssetBundleInfo != null && userTemporary.m_oDictAssetBundleInfo.Count > 0)
		{

            foreach (string key in dictionary.Keys)
			{
				if (!userTemporary.m_oDictAssetBundleInfo.ContainsKey(key))
				{
					userTemporary.m_oDictAssetBundleInfo.Add(key, dictionary[key]);
				}
			}
		}
		else
		{

            userTemporary.m_oDictAssetBundleInfo = dictionary;
		}
	}

	public static void updateOnline_WORLD_RESUME_INFO(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_RESUME_INFO);
		if (activityResponse != null)
		{
			LocalQuestMgr.Save_WORLD_START_DUNGEON(activityResponse);
		}
	}

	/// <summary>
	/// The response is parsed only when present. The parsed object is not stored anywhere here.
	/// </summary>
	public static void updateOnline_COMMON_WORLD_MAP_ACTION_INFO(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.COMMON_WORLD_MAP_ACTION_INFO);
		if (activityResponse == null)
		{
			return;
		}
		response_WORLD_MAP_ACTION_INFO response_WORLD_MAP_ACTION_INFO = new response_WORLD_MAP_ACTION_INFO(activityResponse);
	}

	public static void updateOnline_COMMON_WORLD_MAP_ACTION_INFO_SAVE(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.COMMON_WORLD_MAP_ACTION_INFO_SAVE);
		if (activityResponse == null)
		{
			return;
		}
		// Saved map action and map data lists from the response replace the ones held in
		// worldQuestData.
		response_WORLD_MAP_ACTION_INFO response_WORLD_MAP_ACTION_INFO = new response_WORLD_MAP_ACTION_INFO(activityResponse);
		WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
		worldQuestData.mapActionInfo = response_WORLD_MAP_ACTION_INFO.worldActionDataList;
		worldQuestData.mapDataInfo = response_WORLD_MAP_ACTION_INFO.worldMapDataList;
	}

	public static void updateOnline_COMMON_WORLD_GET_EVENT_SCHEDULE_INFO(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_SCHEDULE_INFO);
		if (activityResponse == null)
		{
			return;
		}
		// Single event schedules are parsed by GetWorldSingleEventInfo, then world, treasure, seed
		// and tower schedules from the same response. SetScheduleBaseTime runs last, after every
		// schedule field is set.
		Dictionary<int, WorldSingleEventInfo> worldSingleEventInfo = GetWorldSingleEventInfo(activityResponse);
		WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
		worldQuestData.worldSingleEventScheduleInfo = worldSingleEventInfo;
		response_WORLD_GET_SCHEDULE_INFO response_WORLD_GET_SCHEDULE_INFO = new response_WORLD_GET_SCHEDULE_INFO(activityResponse);
		worldQuestData.worldEventScheduleInfo = response_WORLD_GET_SCHEDULE_INFO.CreateWorldEventScheduleInfo();
		worldQuestData.treasureScheduleEventInfo = response_WORLD_GET_SCHEDULE_INFO.CreateWorldTreasureEventInfo();
		worldQuestData.worldSeedScheduleEventInfo = response_WORLD_GET_SCHEDULE_INFO.CreateWorldSeedEventInfo();
		worldQuestData.m_worldSeedScheduleHeader.WebviewFlg = response_WORLD_GET_SCHEDULE_INFO.m_soulgateWebViewFlg;
		worldQuestData.towerScheduleEventInfo = response_WORLD_GET_SCHEDULE_INFO.CreateWorldTowerEventInfo();
		worldQuestData.SetScheduleBaseTime();
	}

	public static void updateOnline_COMMON_WORLD_GET_EVENT_SCHEDULE_PUSH_INFO(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_SCHEDULE_PUSH_INFO);
		if (activityResponse == null)
		{
			return;
		}
		// The sent request decides where push info goes. reservationType 2 goes to the
		// championship manager, and any other value or a missing request goes to the world
		// schedule data.
		JSONObject activityRequest = result.GetActivityRequest(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_SCHEDULE_PUSH_INFO);
		WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
		JSONObject jSONObject = activityResponse.GetJSONObject("registList");
		if (activityRequest != null && activityRequest.GetInt("reservationType", 1) == 2)
		{
			List<EventScheulePushInfo> list = new List<EventScheulePushInfo>();
			if (jSONObject != null)
			{
				for (int i = 0; i < jSONObject.Count; i++)
				{
					list.Add(new EventScheulePushInfo(jSONObject[i]));
				}
			}
			// In the championship path the list is set even when registList is missing, as an
			// empty list, and only the PvP registration count is updated.
			Singleton<ChampionshipDataManager>.Instance.SetData(APIAccessForChampionship.ManagementKey.SCHEDULE_PUSH_INFO, list);
			worldQuestData.EventScheulePushRegistPvPNum = activityResponse.GetInt("registCount", 0);
			return;
		}
		// In the world path a missing registList clears the existing push list instead of
		// replacing it.
		worldQuestData.EventScheulePushRegistNum = activityResponse.GetInt("registCount", 0);
		if (jSONObject != null)
		{
			List<EventScheulePushInfo> list2 = new List<EventScheulePushInfo>();
			for (int j = 0; j < jSONObject.Count; j++)
			{
				list2.Add(new EventScheulePushInfo(jSONObject[j]));
			}
			worldQuestData.worldEventSchedulePushInfo = list2;
		}
		else
		{
			worldQuestData.worldEventSchedulePushInfo.Clear();
		}
	}

	/// <summary>
	/// Applies the full world event response: the single event header and list, world, treasure,
	/// tower, seed and weekly events, asset bundles, descent, the exp stage, the divine palace,
	/// mini gacha, and finally underground and collabo gates through SetAdditionalWorldInfo.
	/// </summary>
	public static void updateOnline_COMMON_WORLD_GET_EVENT_INFO(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_INFO);
		if (activityResponse == null)
		{
			return;
		}
		WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
		JSONObject jSONObject = activityResponse.GetJSONObject("singleEventCommonInfo");
		// The header is replaced only when the common info exists, is not JSON null and has an
		// assetbundle field. Otherwise the old header stays.
		if (jSONObject != null && !jSONObject.IsNull && jSONObject.HasField("assetbundle"))
		{
			WorldSingleEventInfoHeader worldSingleEventInfoHeader = new WorldSingleEventInfoHeader(jSONObject);
			worldQuestData.worldSingleEventInfoHeader = worldSingleEventInfoHeader;
		}
		Dictionary<int, WorldSingleEventInfo> worldSingleEventInfo = GetWorldSingleEventInfo(activityResponse);
		// Single events go through UpdateWorldSingleEventInfo rather than a direct assignment like
		// the schedule path uses.
		worldQuestData.UpdateWorldSingleEventInfo(worldSingleEventInfo);
		response_WORLD_GET_EVENT_INFO response_WORLD_GET_EVENT_INFO = new response_WORLD_GET_EVENT_INFO(activityResponse);
		worldQuestData.worldEventInfo = response_WORLD_GET_EVENT_INFO.CreateWorldEventInfo();
		// IsDescentEventOpened is first taken from the parsed response and is forced to true below
		// when descentEventInfo is present.
		worldQuestData.IsDescentEventOpened = response_WORLD_GET_EVENT_INFO.IsDescentEventOpened;
		worldQuestData.treasureEventInfo = response_WORLD_GET_EVENT_INFO.CreateWorldTreasureEventInfo();
		worldQuestData.towerEventInfo = response_WORLD_GET_EVENT_INFO.CreateWorldTowerEventInfo();
		worldQuestData.m_worldSeedInfoHeader.WebviewFlg = response_WORLD_GET_EVENT_INFO.m_soulgateWebViewFlg;
		worldQuestData.worldSeedEventInfo = response_WORLD_GET_EVENT_INFO.WorldSeedEventList;
		worldQuestData.borgRibbonFlg = response_WORLD_GET_EVENT_INFO.borgRibbonFlg;
		worldQuestData.worldWeeklyEventInfo = response_WORLD_GET_EVENT_INFO.CreateWorldWeeklyEventInfo();
		UserTemporary userTemporary = masterDataManager.Instance.userTemporary;
		if (userTemporary.m_oDictAssetBundleInfo != null && userTemporary.m_oDictAssetBundleInfo.Count > 0)
		{
			Dictionary<string, AssetBundleVersionInfo> dictionary = response_WORLD_GET_EVENT_INFO.CreateAssetBundleVersionInfoDict();
			foreach (string key in dictionary.Keys)
			{
				if (!userTemporary.m_oDictAssetBundleInfo.ContainsKey(key))
				{
					userTemporary.m_oDictAssetBundleInfo.Add(key, dictionary[key]);
				}
			}
		}
		else
		{
			userTemporary.m_oDictAssetBundleInfo = response_WORLD_GET_EVENT_INFO.CreateAssetBundleVersionInfoDict();
		}
		worldQuestData.RemarkEventMonster();
		// The same jSONObject variable is reused for descent and exp stage info, and each block
		// checks for null and JSON null before use.
		jSONObject = activityResponse.GetJSONObject("descentEventInfo");
		if (jSONObject != null && !jSONObject.IsNull)
		{
			WorldDesentEventInfo info = new WorldDesentEventInfo(jSONObject);
			worldQuestData.AddDesentEventInfo(info);
			worldQuestData.IsDescentEventOpened = true;
		}
		jSONObject = null;
		jSONObject = activityResponse.GetJSONObject("expStageInfo");
		if (jSONObject != null && !jSONObject.IsNull)
		{
			// Builds the exp stage event by hand. A missing stageId is -1 and is then taken from
			// the first difficulty entry with a positive id. With ids 501 and 502 it becomes 501.
			WorldEventInfo worldEventInfo = new WorldEventInfo();
			worldEventInfo.WorldStageId = jSONObject.GetInt("stageId", -1);
			worldEventInfo.Message = jSONObject.GetString("message", string.Empty);
			worldEventInfo.RemainingSecond = jSONObject.GetInt("remainingSecond", 0);
			JSONObject jSONObject2 = jSONObject.GetJSONObject("stageList");
			// Difficulty entries are read only when IsProperArray reports difficulty in stageList.
			// needItemNum is stored as NeedStamina.
			if (jSONObject2 != null && jSONObject2.IsProperArray("difficulty"))
			{
				for (int i = 0; i < jSONObject2.Count; i++)
				{
					WorldEventDifficultyInfo item = new WorldEventDifficultyInfo();
					item.WorldStageId = jSONObject2[i].GetInt("stageId", 0);
					if (worldEventInfo.WorldStageId <= 0)
					{
						worldEventInfo.WorldStageId = item.WorldStageId;
					}
					item.Difficulty = jSONObject2[i].GetInt("difficulty", 0);
					item.NeedStamina = jSONObject2[i].GetInt("needItemNum", 0);
					item.Message = jSONObject2[i].GetString("message", string.Empty);
					worldEventInfo.AddDifficultyInfo(item);
				}
			}
			jSONObject2 = jSONObject.GetJSONObject("assetbundle");
			if (jSONObject2 != null && !jSONObject2.IsNull)
			{
				worldEventInfo.FilePath = jSONObject2.GetString("assetbundlePath", string.Empty);
				worldEventInfo.ImageDownLoadUrl = jSONObject2.GetString("accessPath", string.Empty);
				// ImageSaveId joins the asset path and slot index with an underscore. A path "a/b"
				// with slot 3 gives "a/b_3", and a missing slot gives "a/b_0".
				worldEventInfo.ImageSaveId = worldEventInfo.FilePath + "_" + jSONObject2.GetInt("slotIndex", 0);
			}
			worldQuestData.m_borgIslandInfo = worldEventInfo;
		}
		JSONObject jSONObject3 = activityResponse.GetJSONObject("divinePalaceEventInfo");
		if (jSONObject3 != null)
		{
			// openFlg above 0 means the event exists. rewardFlg is cast straight to
			// EventCompletion.RewardStatus without a range check.
			bool isEventExist = jSONObject3.GetInt("openFlg", 0) > 0;
			int rewardFlg = jSONObject3.GetInt("rewardFlg", 0);
			int rewardValue = jSONObject3.GetInt("rewardValue", 0);
			masterDataManager.Instance.userCompletionData.SetEventInfo(isEventExist, (EventCompletion.RewardStatus)rewardFlg, rewardValue);
		}
		// The mini gacha info is built from the whole response, but only when miniGachaStageIdList
		// is present. Otherwise the old info stays.
		JSONObject jSONObject4 = activityResponse.GetJSONObject("miniGachaStageIdList");
		if (jSONObject4 != null)
		{
			masterDataManager.Instance.worldminigachaInfo = new WorldMinigachaInfo(activityResponse);
		}

		// Underground (ugInfo) and collabo (ugSpInfo) data use the same parser with different
		// types. A missing block clears that family's gate, layer and stage tables.
		SetAdditionalWorldInfo<UndergroundGateInfo, UndergroundLayerInfo, UndergroundStageInfo>(
            activityResponse.GetJSONObject("ugInfo"),
            worldQuestData.UndergroundGateDic,
            worldQuestData.UndergroundLayerDic,
            worldQuestData.UndergroundStageDic,
            (json) => new UndergroundGateInfo(json),
            (json, i) => new UndergroundLayerInfo(json, i),
            (json, i) => new UndergroundStageInfo(json, i)
        );

        SetAdditionalWorldInfo<CollaboGateInfo, CollaboLayerInfo, CollaboStageInfo>(
            activityResponse.GetJSONObject("ugSpInfo"),
            worldQuestData.CollaboGateDic,
            worldQuestData.CollaboLayerDic,
            worldQuestData.CollaboStageDic,
            (json) => new CollaboGateInfo(json),
            (json, i) => new CollaboLayerInfo(json, i),
            (json, i) => new CollaboStageInfo(json, i)
        );
    }

    // 地下ダンジョン系は, 通常マップ info とは独立した構成に.
    // だが, WORLD_GET_EVENT_INFO に含まれるので解析だけしている.
    private static void SetAdditionalWorldInfo<G, L, S>(
        JSONObject json,
        Dictionary<int, G> gDic,
        Dictionary<int, Dictionary<int, L>> lDic,
        Dictionary<int, Dictionary<int, List<S>>> sDic,
        System.Func<JSONObject, G> createG,
        System.Func<JSONObject, int, L> createL,
        System.Func<JSONObject, int, S> createS
    )
        where G : AdditionalWorldGateInfo
        where L : AdditionalWorldLayerInfo
        where S : AdditionalWorldStageInfo
	{
        // Rebuilds three tables from one block: gates by id, layers by gate then layer, and stage
        // lists by gate then layer. A null or empty block clears all three and adds no asset
        // bundles.
        if (json == null || json.IsEmpty)
        {
            gDic.Clear();
            lDic.Clear();
            sDic.Clear();
            return;
        }

        // Asset bundles from assetList and the optional BGM bundle are collected first, keyed by
        // file name, and the first entry for each name is kept.
        Dictionary<string, AssetBundleVersionInfo> aab_dic = new Dictionary<string, AssetBundleVersionInfo>();

        JSONObject assetBundleJson = json.GetJSONObject("assetList");
        if (assetBundleJson != null && !assetBundleJson.IsEmpty)
        {
            for (int i = 0; i < assetBundleJson.keys.Count; i++)
            {
                string key = assetBundleJson.keys[i];
                int num;
                // Only entries with an integer key are used. The key value is passed to the item
                // parser along with true, while the BGM bundle passes false and 0.
                if (int.TryParse(key, out num))
                {
                    JSONObject _json = assetBundleJson.GetJSONObject(key);
                    if (_json != null)
                    {
                        var j = new response_GET_ASSET_BUNDLE_INFO_ITEM(assetBundleJson[i], true, num);
                        AssetBundleVersionInfo aab = j.CreateAssetBundleVersionInfo();
                        if (!aab_dic.ContainsKey(aab.FileName))
                        {
                            aab_dic.Add(aab.FileName, aab);
                        }
                    }
                }
            }
        }

        JSONObject bgmBundleJson = json.GetJSONObject("assetbundleBgm");
        if (bgmBundleJson != null && !bgmBundleJson.IsNull)
        {
            var j = new response_GET_ASSET_BUNDLE_INFO_ITEM(bgmBundleJson, false, 0);
            AssetBundleVersionInfo aab = j.CreateAssetBundleVersionInfo();
            if (!aab_dic.ContainsKey(aab.FileName))
            {
                aab_dic.Add(aab.FileName, aab);
            }
        }

        // The collected bundles are merged into the shared table only if at least one was found.
        // Existing names win, and an empty table is replaced by aab_dic itself.
        if (aab_dic.Count > 0)
        {
            UserTemporary ut = masterDataManager.Instance.userTemporary;
            if (ut.m_oDictAssetBundleInfo != null && ut.m_oDictAssetBundleInfo.Count > 0)
            {
                foreach (string key in aab_dic.Keys)
                {
                    if (!ut.m_oDictAssetBundleInfo.ContainsKey(key))
                    {
                        ut.m_oDictAssetBundleInfo.Add(key, aab_dic[key]);
                    }
                }
            }
            else
            {
                ut.m_oDictAssetBundleInfo = aab_dic;
            }
        }

        // Gates are cleared and refilled before layers, and layers before stages, because the
        // stage pass looks up each layer in lDic.
        gDic.Clear();

        JSONObject gateListJson = json.GetJSONObject("gateList");
        if (gateListJson != null && !gateListJson.IsEmpty)
        {
            foreach (string key1 in gateListJson.keys)
            {
                int key1_i;
                if (!int.TryParse(key1, out key1_i))
                    continue;

                JSONObject _json = gateListJson.GetJSONObject(key1);
                if (_json == null || _json.IsEmpty)
                    continue;

                // Keys that are not integers and empty entries are skipped. With no factory, a
                // null is stored under the key.
                G g = createG != null ? createG(_json) : null;
                gDic.Add(key1_i, g);
            }
        }

        lDic.Clear();

        JSONObject layerListJson = json.GetJSONObject("layerList");
        if (layerListJson != null && !layerListJson.IsEmpty)
        {
            foreach (string key1 in layerListJson.keys)
            {
                int key1_i;
                if (!int.TryParse(key1, out key1_i))
                    continue;

                JSONObject _json1 = layerListJson.GetJSONObject(key1);
                if (_json1 == null || _json1.IsEmpty)
                    continue;

                // Each gate gets its own inner dictionary of layers keyed by layer id. The layer
                // id is also passed to createL.
                Dictionary<int, L> dic1 = new Dictionary<int, L>();
                foreach (string key2 in _json1.keys)
                {
                    int key2_i;
                    if (!int.TryParse(key2, out key2_i))
                        continue;

                    JSONObject _json2 = _json1.GetJSONObject(key2);
                    if (_json2 == null || _json2.IsEmpty)
                        continue;

                    L l = createL != null ? createL(_json2, key2_i) : null;
                    dic1.Add(key2_i, l);
                }

                lDic.Add(key1_i, dic1);
            }
        }

        sDic.Clear();

        JSONObject stageListJson = json.GetJSONObject("stageList");
        if (stageListJson != null && !stageListJson.IsEmpty)
        {
            foreach (string key1 in stageListJson.keys)
            {
                int key1_i;
                if (!int.TryParse(key1, out key1_i))
                    continue;

                JSONObject _json1 = stageListJson.GetJSONObject(key1);
                if (_json1 == null || _json1.IsEmpty)
                    continue;

                // Stages are grouped by gate and layer like layers. Each stage JSON array becomes
                // a list in array order.
                Dictionary<int, List<S>> dic1 = new Dictionary<int, List<S>>();
                foreach (string key2 in _json1.keys)
                {
                    int key2_i;
                    if (!int.TryParse(key2, out key2_i))
                        continue;

                    JSONObject _json2 = _json1.GetJSONObject(key2);
                    if (_json1 == null || _json1.IsEmpty)
                        continue;

                    List<S> ls = new List<S>();
                    // Stage positions passed to createS start at 1 for each layer, so the third
                    // stage in a layer gets 3.
                    int key3 = 1;

                    // Requires layerList to hold the same gate and layer ids as stageList.
                    // Otherwise this indexer throws KeyNotFoundException.
                    L ls_l = lDic[key1_i][key2_i];

                    foreach (JSONObject _json3 in _json2.list)
                    {
                        S ls_i = createS != null ? createS(_json3, key3) : null;
                        ls.Add(ls_i);
                        ++key3;

                        // When the layer's current stage is this stage and it names a positive
                        // boss, that boss id is copied onto the stage.
                        if (ls_l != null && ls_l.NowStageId == ls_i.WorldStageId
                            && ls_l.NowBossMonsterId > 0)
                        {
                            ls_i.BossMonsterId = ls_l.NowBossMonsterId;
                        }
                    }

                    dic1.Add(key2_i, ls);
                }

                sDic.Add(key1_i, dic1);
            }
        }
    }

	/// <summary>
	/// Uses the sent areaId to decide how to read the unlock response. Event gates add or replace
	/// one event, daily gates change nothing, and soul gates merge dungeons. Campaign list data is
	/// applied in every case.
	/// </summary>
	public static void updateOnline_WORLD_UNLOCK_GATE(APIRequestResult result)
	{
		JSONObject activityRequest = result.GetActivityRequest(APIRequest.REQUEST_ID.WORLD_UNLOCK_GATE);
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_UNLOCK_GATE);
		if (activityRequest == null || activityResponse == null)
		{
			return;
		}
		WorldQuestData.WORLD_AREA @int = (WorldQuestData.WORLD_AREA)activityRequest.GetInt("areaId", 0);
		switch (@int)
		{
		case WorldQuestData.WORLD_AREA.EVENT:
			// The event branch applies the monster asset bundle response first. It is queued only
			// when the request had a positive monsterId.
			APIAccessForMonster.updateOnline_ASSETBUNDLE(result);
			response_WORLD_GET_EVENTN_DATA response_WORLD_GET_EVENTN_DATA = new response_WORLD_GET_EVENTN_DATA(activityResponse[0]);
			// The old banner index is passed in and the counter is raised, so with 4 stored, 4 is
			// used and 5 remains.
			int shirenBannerLastIndex = masterDataManager.Instance.shirenBannerLastIndex;
			masterDataManager.Instance.shirenBannerLastIndex++;
			WorldEventInfo worldEventInfo = response_WORLD_GET_EVENTN_DATA.CreateWorldEventData(shirenBannerLastIndex);
			if (worldEventInfo != null)
			{
				// Events are keyed by WorldPositionId, so unlocking a position that already holds
				// an event replaces it.
				if (masterDataManager.Instance.worldQuestData.worldEventInfo.ContainsKey(worldEventInfo.WorldPositionId))
				{
					masterDataManager.Instance.worldQuestData.worldEventInfo[worldEventInfo.WorldPositionId] = worldEventInfo;
				}
				else
				{
					masterDataManager.Instance.worldQuestData.worldEventInfo.Add(worldEventInfo.WorldPositionId, worldEventInfo);
				}
			}
			break;
		case WorldQuestData.WORLD_AREA.DAILY:
			break;
		case WorldQuestData.WORLD_AREA.SOUL_GATE:
		{
			JSONObject jSONObject = activityResponse.GetJSONObject("dungeonList");
			WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
			Dictionary<int, WorldSeedEventInfo> dictionary = worldQuestData.worldSeedEventInfo;
			if (jSONObject != null && jSONObject.IsProperArray("worldDailyDungeonId"))
			{
				// For subId 2, every stored seed event with SubId 2 is removed before the new list
				// is added. The ids are collected first because a Dictionary cannot be changed
				// while it is being enumerated.
				if (activityRequest.GetInt("subId", 0) == 2)
				{
					List<int> list = new List<int>();
					foreach (KeyValuePair<int, WorldSeedEventInfo> current in dictionary)
					{
						if (current.Value.SubId == 2)
						{
							list.Add(current.Key);
						}
					}
					foreach (int current2 in list)
					{
						dictionary.Remove(current2);
					}
				}
				for (int i = 0; i < jSONObject.Count; i++)
				{
					WorldSeedEventInfo value = new WorldSeedEventInfo(jSONObject[i]);
					// Seed events are written by WorldSeedEventId, so a new entry replaces an
					// existing one with the same id.
					dictionary[value.WorldSeedEventId] = value;
				}
			}
			worldQuestData.worldSeedEventInfo = dictionary;
			// The force-open flag is set for every soul gate unlock, even when the dungeon list is
			// missing.
			masterDataManager.Instance.worldQuestData.m_isForceOpenGateFlg = true;
			jSONObject = activityResponse.GetJSONObject("dungeonData");
			if (jSONObject != null)
			{
				worldQuestData.m_worldSeedInfoHeader.WebviewFlg = jSONObject.GetInt("webviewFlg", 0) > 0;
			}
			break;
		}
		}
		APIAccessForSystem.updateOnline_GET_CAMPAIGN_LIST(result);
	}

	public static void updateOnline_WORLD_GET_DAILY_EVENT_INFO(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_GET_DAILY_EVENT_INFO);
		if (activityResponse == null)
		{
			return;
		}
		WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
		// The daily event info is replaced as a whole whenever its response exists.
		worldQuestData.m_worldDailyEventInfo = new WorldDailyEventInfo(activityResponse);
	}

	public static void updateOnline_WORLD_EVENT_SCHEDULE_PUSH_RESERVATION(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_EVENT_SCHEDULE_PUSH_RESERVATION);
		if (activityResponse == null)
		{
			return;
		}
		WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
		JSONObject jSONObject = activityResponse.GetJSONObject("awsPushReservationDecisionList");
		// The decision list is always replaced. A missing or empty decision list stores an empty
		// list.
		List<EventSchedulePushResult> list = new List<EventSchedulePushResult>();
		if (jSONObject != null && jSONObject.Count > 0)
		{
			for (int i = 0; i < jSONObject.Count; i++)
			{
				list.Add(new EventSchedulePushResult(jSONObject[i]));
			}
		}
		worldQuestData.worldEventSchedulePushResult = list;
	}

	/// <summary>
	/// Shared by the schedule and event info updates. Only entries with worldSingleEventId are
	/// kept, keyed by that id, and a repeated id makes Dictionary.Add throw.
	/// </summary>
	private static Dictionary<int, WorldSingleEventInfo> GetWorldSingleEventInfo(JSONObject json)
	{
		Dictionary<int, WorldSingleEventInfo> dictionary = new Dictionary<int, WorldSingleEventInfo>();
		JSONObject jSONObject = json.GetJSONObject("singleEventInfo");
		if (jSONObject != null && jSONObject.IsProperArray("worldStageId"))
		{
			for (int i = 0; i < jSONObject.Count; i++)
			{
				if (jSONObject[i] != null && jSONObject[i].HasField("worldSingleEventId"))
				{
					WorldSingleEventInfo worldSingleEventInfo = new WorldSingleEventInfo(jSONObject[i]);
					dictionary.Add(worldSingleEventInfo.WorldSingleEventId, worldSingleEventInfo);
				}
			}
		}
		return dictionary;
	}

	public static void setRequestOnline_WORLD_EVENT_SINGLE_DETAIL(APIRequest request, APIAccessParameter param)
	{
		// Missing singleEventId or worldStageId in the dictionary are sent as 0.
		request.AddRequestParam("worldSingleEventId", UIUtil.GetData(param.m_parameterDictionary, "singleEventId", 0));
		request.AddRequestParam("worldStageId", UIUtil.GetData(param.m_parameterDictionary, "worldStageId", 0));
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_SINGLE_DETAIL);
	}

	public static void updateOnline_WORLD_EVENT_SINGLE_DETAIL(APIRequestResult result)
	{
		JSONObject activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_SINGLE_DETAIL);
		if (activityResponse == null)
		{
			return;
		}
		WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
		// Collects monster asset bundles from each detail's monsterList, first file name wins, and
		// hands them to UpdateAssetBundleInfo in one call, even when the collection is empty.
		Dictionary<string, AssetBundleVersionInfo> dictionary = new Dictionary<string, AssetBundleVersionInfo>();
		JSONObject jSONObject = activityResponse.GetJSONObject("singleEventDetail");
		if (jSONObject != null && jSONObject.IsProperArray("worldStageId"))
		{
			for (int i = 0; i < jSONObject.Count; i++)
			{
				if (jSONObject[i] != null)
				{
					worldQuestData.UpdateWorldSingleEventDetail(new WorldSingleEventInfoDetail(jSONObject[i]));
					JSONObject jSONObject2 = jSONObject[i].GetJSONObject("monsterList");
					if (jSONObject2 != null)
					{
                        if (!jSONObject2.IsNull && jSONObject2.keys != null)
                        {
                            foreach (string @object in jSONObject2.keys)
                            {
                                JSONObject jSONObject3 = jSONObject2.GetJSONObject(@object);
                                // Each monster entry must hold an assetbundle object, which is
                                // parsed with false and 0 like the BGM bundle in
                                // SetAdditionalWorldInfo.
                                response_GET_ASSET_BUNDLE_INFO_ITEM response_GET_ASSET_BUNDLE_INFO_ITEM = new response_GET_ASSET_BUNDLE_INFO_ITEM(jSONObject3.GetJSONObject("assetbundle"), false, 0);
                                AssetBundleVersionInfo assetBundleVersionInfo = response_GET_ASSET_BUNDLE_INFO_ITEM.CreateAssetBundleVersionInfo();
                                if (!dictionary.ContainsKey(assetBundleVersionInfo.FileName))
                                {
                                    dictionary.Add(assetBundleVersionInfo.FileName, assetBundleVersionInfo);
                                }
                            }
                        }
					}
				}
			}
		}
		masterDataManager.Instance.UpdateAssetBundleInfo(dictionary);
		// Walks every stored single event detail, not only those in this response. For each detail
		// it builds a UserStageData carrying that detail's drop list and inserts it under the
		// stage's map type with an empty status map.
		Dictionary<int, WorldSingleEventInfoDetail> worldSingleEventDetailAll = worldQuestData.GetWorldSingleEventDetailAll();
		foreach (int current in worldSingleEventDetailAll.Keys)
		{
			int worldStageId = worldSingleEventDetailAll[current].WorldStageId;
			WorldStageMasterData worldStageMasterData = masterDataManager.Instance.getWorldStageMasterData(worldStageId);
			if (worldStageMasterData != null)
			{
				UserStageData userStageData = new UserStageData(worldStageMasterData);
				userStageData.m_dropItemList = worldSingleEventDetailAll[current].SingleEventDropItemList;
				Dictionary<int, UserStageData> dictionary2 = new Dictionary<int, UserStageData>();
				dictionary2.Add(worldStageId, userStageData);
				int mapTypeFromStage = WorldQuestData.getMapTypeFromStage(worldStageId);
				masterDataManager.Instance.worldQuestData.InsertUserStageData(mapTypeFromStage, dictionary2, new Dictionary<int, int[]>());
			}
		}
	}

    /// <summary>
    /// Fills AdviceSkillIcon for the stages of one event and layer. The ids come from the sent
    /// request, and the icons come from undergroundDetail keyed by stage id.
    /// </summary>
    public static void updateOnline_WORLD_UNDERGROUND_STAGE_INFO(APIRequestResult result)
	{
		var activityRequest = result.GetActivityRequest(APIRequest.REQUEST_ID.WORLD_UNDERGROUND_STAGE_INFO);
		if (activityRequest == null)
		{
            DebugEx.LogLime("request is null");
			return;
		}

		var activityResponse = result.GetActivityResponse(APIRequest.REQUEST_ID.WORLD_UNDERGROUND_STAGE_INFO);
		if (activityResponse == null)
		{
            DebugEx.LogLime("WORLD_UNDERGROUND_STAGE_INFO is null");
            return;
		}

		var eventId = activityRequest.GetInt("eventId", 0);
		var layerId = activityRequest.GetInt("layerId", 0);
		// stageId is read with a default of 1 but is not used below. Only eventId and layerId pick
		// the stage list.
		var stageId = activityRequest.GetInt("stageId", 1);

		var undergroundDetail = activityResponse.GetJSONObject("undergroundDetail");
		if (undergroundDetail == null)
		{
            DebugEx.LogLime("WORLD_UNDERGROUND_STAGE_INFO is null");
            return;
		}

		var worldQuestData = masterDataManager.Instance.worldQuestData;

		if (worldQuestData.UndergroundStageDic.ContainsKey(eventId))
		{
			// The event id is checked, but the layer index is not. A layer missing from that event
			// throws KeyNotFoundException.
			var list = worldQuestData.UndergroundStageDic[eventId][layerId];
			if (list != null)
			{
				foreach(var s in list)
				{
					var detail = undergroundDetail.GetJSONObject(s.WorldStageId.ToString());
					if (detail != null)
					{
						s.AdviceSkillIcon = detail.GetIntArray("abiIcon");
					}
				}
			}
		}

        // The same icons are applied to collabo stages when the event id is found there. An id
        // present in both tables updates both.
        if (worldQuestData.CollaboStageDic.ContainsKey(eventId))
        {
            var list = worldQuestData.CollaboStageDic[eventId][layerId];
            if (list != null)
            {
                foreach (var s in list)
                {
                    var detail = undergroundDetail.GetJSONObject(s.WorldStageId.ToString());
                    if (detail != null)
                    {
                        s.AdviceSkillIcon = detail.GetIntArray("abiIcon");
                    }
                }
            }
        }
    }
}

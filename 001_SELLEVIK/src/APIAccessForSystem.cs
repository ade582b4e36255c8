using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// The system activities: sign-in and start of the game, the server's settings, the user's
/// data, the tutorial steps, notices, account transfer and reports. Each setRequestOnline_ adds
/// its activity with the parameters the caller set; each updateOnline_ reads the activity's
/// reply (APIRequestResult.GetActivityResponse) into the game's data.
/// </summary>
public class APIAccessForSystem
{
	/// <summary>
	/// The parts of the user's data that an access asks to have sent back with it (the
	/// COMMON_GET_USER_INFO activity's "reqs").
	/// </summary>
	[Flags]
	public enum COMMON_REQS
	{
		INFO = 1 << 0,
		RESOURCE_GOLD = 1 << 1,
		RESOURCE_FRIENDPOINT = 1 << 2,
		MONSTER = 1 << 3,
		MONSTER_CHUNK = 1 << 4,
		MATERIAL = 1 << 5,
		MATERIAL_STONES = 1 << 6,
		QUEST_FLAG = 1 << 7,
		SOUL_SEEDS = 1 << 8,
		SOUL_BERRYS = 1 << 9,
		ARTIFACTS = 1 << 10,
		WEAPONS = 1 << 11,
		NOTIFCATION = 1 << 12,
		GAMESTART = 1 << 13,
		NEW_MISSION = 1 << 14,
		GACHA_LIST = 1 << 15,
		ALL = (1 << 16) - 1,
	}

	//--------------------------------------------------------------------------------
	// requests
	//--------------------------------------------------------------------------------

	/// <summary>
	/// Adds the caller's named parameters (m_parameterDictionary) to the next activity.
	/// </summary>
	private static void AddParameters(APIRequest request, APIAccessParameter param)
	{
		if (param == null || param.m_parameterDictionary == null)
		{
			return;
		}
		foreach (KeyValuePair<string, object> pair in param.m_parameterDictionary)
		{
			request.AddRequestParam(pair.Key, pair.Value);
		}
	}

	/// <summary>
	/// The user's data parts that flags name come back with the access.
	/// </summary>
	public static void setRequestOnline_GET_USER_INFO_AND_ITEMS(APIRequest request, APIAccessParameter param, COMMON_REQS flags)
	{
		request.AddRequestParam("reqs", (int)flags);
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_GET_USER_INFO);
		if ((flags & COMMON_REQS.ARTIFACTS) != 0)
		{
			APIAccessForArtifact.setRequestOnline_COMMON_GET_USER_ARTIFACTS(request, param);
		}
		if ((flags & COMMON_REQS.GACHA_LIST) != 0)
		{
			APIAccessForGacha.setRequestOnline_GET_LIST(request, param);
		}
		if ((flags & COMMON_REQS.NEW_MISSION) != 0)
		{
			APIAccessForMission.setRequestOnline_MISSION_LIST(request, param);
		}
	}

	public static void setRequestOnline_START(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("appVersion", APIAgent.APP_VERSION);
		request.SetRequestId(APIRequest.REQUEST_ID.START);
		setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, COMMON_REQS.ALL);
		// The world map the start opens reads the world's stages and the progress on its paths.
		APIAccessForWorld.setRequestOnline_COMMON_WORLD_GET_DUNGEON_INFO(request, 1);
		request.AddRequestParam("worldId", 1);
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_MAP_ACTION_INFO);
	}

	public static void setRequestOnline_LOGIN(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("appVersion", APIAgent.APP_VERSION);
		request.AddRequestParam("masterDataVersion", VersionDataMgr.MasterDataVersion);
		request.AddRequestParam("assetBundleVersion", VersionDataMgr.AssetBundleVersion);
		request.SetRequestId(APIRequest.REQUEST_ID.LOGIN);
	}

	public static void setRequestOnline_GET_FASTEST_CONF(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("appVersion", APIAgent.APP_VERSION);
		request.SetRequestId(APIRequest.REQUEST_ID.GET_FASTEST_CONF);
	}

	public static void setRequestOnline_GET_SYSTEM_CONF(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.GET_SYSTEM_CONF);
	}

	public static void setRequestOnline_GET_MASTER_DATA_INFO(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("masterDataVersion", VersionDataMgr.MasterDataVersion);
		request.SetRequestId(APIRequest.REQUEST_ID.GET_MASTER_DATA_INFO);
	}

	public static void setRequestOnline_GET_ASSET_BUNDLE_INFO(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("assetBundleVersion", VersionDataMgr.AssetBundleVersion);
		request.SetRequestId(APIRequest.REQUEST_ID.GET_ASSET_BUNDLE_INFO);
	}

	/// <summary>
	/// The player a profile shows ("targetUserId"; 0: the signed-in player), with their profile
	/// top and play data (APIAccessForProfile).
	/// </summary>
	public static void setRequestOnline_GET_USER_PROFILE_INFO(APIRequest request, APIAccessParameter param)
	{
		AddParameters(request, param);
		request.SetRequestId(APIRequest.REQUEST_ID.GET_USER_PROFILE_INFO);
		int targetUserId = (param != null) ? UIUtil.GetData(param.m_parameterDictionary, "targetUserId", 0) : 0;
		if (targetUserId == 0 || targetUserId == APIAgent.Instance.userId)
		{
			APIAccessForProfile.setRequestOnline_GET_TOP(request, param);
		}
		else
		{
			APIAccessParameter target = new APIAccessParameter();
			target.m_nProfileTargetUserId = targetUserId;
			APIAccessForProfile.setRequestOnline_GET_DETAIL(request, target);
		}
	}

	public static void setRequestOnline_SET_OPTION(APIRequest request, APIAccessParameter param)
	{
		AddParameters(request, param);
		// The option flags the options popups (PopupOptionsPush, PopupOptionsGuild) have just written, by their names.
		ClientDataMgr.DATA_ID[] options = { ClientDataMgr.DATA_ID.PUSH_LIFE, ClientDataMgr.DATA_ID.PUSH_MANA_WELL, ClientDataMgr.DATA_ID.PUSH_BROTHER_MULTI_CALL, ClientDataMgr.DATA_ID.OTHER_GUILD_INVITE };
		foreach (ClientDataMgr.DATA_ID option in options)
		{
			request.AddRequestParam(option.ToString(), ClientDataMgr.GetClientData(option, 0));
		}
		request.SetRequestId(APIRequest.REQUEST_ID.SET_OPTION);
	}

	public static void setRequestOnline_SET_USER_NAME(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("nickname", param.m_oStrNewPlayerName);
		request.SetRequestId(APIRequest.REQUEST_ID.SET_USER_NAME);
		setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, COMMON_REQS.INFO);
	}

	public static void setRequestOnline_SET_USER_PROFILE(APIRequest request, APIAccessParameter param)
	{
		AddParameters(request, param);
		request.SetRequestId(APIRequest.REQUEST_ID.SET_USER_PROFILE);
		setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, COMMON_REQS.INFO);
	}

	public static void setRequestOnline_GET_GLOBAL_ANNOUNCEMENT(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.GET_GLOBAL_ANNOUNCEMENT);
	}

	public static void setRequestOnline_ACCEPT_GLOBAL_ANNOUNCEMENT(APIRequest request, APIAccessParameter param)
	{
		AddParameters(request, param);
		request.SetRequestId(APIRequest.REQUEST_ID.ACCEPT_GLOBAL_ANNOUNCEMENT);
	}

	public static void setRequestOnline_RESERVE_USER_REPAYMENT(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.RESERVE_USER_REPAYMENT);
		setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, COMMON_REQS.ALL);
	}

	public static void setRequestOnline_GET_INFORMATION_LIST(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.GET_INFORMATION_LIST);
		// The world map's first request: its events and the event list come with the notices
		// (ScreenWorldMap.GetInformatinSuccess rechecks the map's event spots).
		request.SetRequestId(APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_INFO);
		request.SetRequestId(APIRequest.REQUEST_ID.GET_EVENT_LIST);
		// The world map's community button reads the community list.
		APIAccessForSocial.setRequestOnline_COMMUNITY_INFO(request, param);
	}

	/// <summary>
	/// Receives the prizes of the notices named (m_naPresentRecieveIds; with none, and type 1, all
	/// of them), then reads the notices again.
	/// </summary>
	public static void setRequestOnline_INFORMATION_GET_PRESENT(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("type", param.m_nPresentRecieveType);
		request.AddRequestParam("informationIds", param.m_naPresentRecieveIds ?? new int[0]);
		if (param.m_nInformationId > 0)
		{
			request.AddRequestParam("informationId", param.m_nInformationId);
		}
		request.SetRequestId(APIRequest.REQUEST_ID.INFORMATION_GET_PRESENT);
		request.SetRequestId(APIRequest.REQUEST_ID.GET_INFORMATION_LIST);
		setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, COMMON_REQS.ALL);
	}

	public static void setRequestOnline_PRESENT_INFO_ITEM_RECEIVE(APIRequest request, APIAccessParameter param)
	{
		AddParameters(request, param);
		request.AddRequestParam("presentIds", param.m_naPresentRecieveIds ?? new int[0]);
		request.SetRequestId(APIRequest.REQUEST_ID.PRESENT_INFO_ITEM_RECEIVE);
		setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, COMMON_REQS.ALL);
	}

	/// <summary>
	/// Receives the campaign's presents (ModalPresentCampaign: its "campaignId" when it has one).
	/// </summary>
	public static void setRequestOnline_PRESENT_CAMPAIGN_RECEIVE(APIRequest request, APIAccessParameter param)
	{
		AddParameters(request, param);
		request.SetRequestId(APIRequest.REQUEST_ID.PRESENT_CAMPAIGN_RECEIVE);
		setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, COMMON_REQS.ALL);
	}

	public static void setRequestOnline_RECOVER_STAMINA_ALL(APIRequest request, APIAccessParameter param)
	{
		AddParameters(request, param);
		request.SetRequestId(APIRequest.REQUEST_ID.RECOVER_STAMINA_ALL);
		setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, COMMON_REQS.INFO);
	}

	public static void setRequestOnline_GET_TRANSFER_CODE(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.GET_TRANSFER_CODE);
	}

	public static void setRequestOnline_SEND_TRANSFER_CODE(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("userCode", param.m_oStrTransferUserCode);
		request.AddRequestParam("transferCode", param.m_oStrTransferCode);
		request.SetRequestId(APIRequest.REQUEST_ID.SEND_TRANSFER_CODE);
	}

	/// <summary>
	/// The mail address to back the account up to (m_oStrNewPlayerName); m_nBoostFlg 1 replaces an
	/// address already set.
	/// </summary>
	public static void setRequestOnline_SAVE_USER_MAIL_ADDRESS(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("mailAddress", param.m_oStrNewPlayerName);
		request.AddRequestParam("forceFlg", param.m_nBoostFlg);
		request.SetRequestId(APIRequest.REQUEST_ID.SAVE_USER_MAIL_ADDRESS);
	}

	/// <summary>
	/// The code that the backup mail gave (m_oStrNewPlayerName).
	/// </summary>
	public static void setRequestOnline_SEND_ADDRESS_TRANSFER_CODE(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("transferCode", param.m_oStrNewPlayerName);
		request.SetRequestId(APIRequest.REQUEST_ID.SEND_ADDRESS_TRANSFER_CODE);
	}

	public static void setRequestOnline_SAVE_LATEST_USER_DEVICE(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("oldUserId", Singleton<CloudDataManager>.Instance.oldUserId);
		request.SetRequestId(APIRequest.REQUEST_ID.SAVE_LATEST_USER_DEVICE);
	}

	public static void setRequestOnline_SAVE_ONCE_STATUS(APIRequest request, APIAccessParameter param)
	{
		AddParameters(request, param);
		request.SetRequestId(APIRequest.REQUEST_ID.SAVE_ONCE_STATUS);
	}

	public static void setRequestOnline_GET_COMPASS_SUPPORT_URL(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.GET_COMPASS_SUPPORT_URL);
	}

	public static void setRequestOnline_GET_TRANSFER_DESCRIPTION_URL(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.GET_TRANSFER_DESCRIPTION_URL);
	}

	public static void setRequestOnline_GET_SOKET_SERVER_URL(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.GET_SOKET_SERVER_URL);
	}

	public static void setRequestOnline_GET_RECORD_INFO(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.GET_RECORD_INFO);
	}

	public static void setRequestOnline_REPORT_GENERAL_LOG(APIRequest request, APIAccessParameter param)
	{
		AddParameters(request, param);
		request.SetRequestId(APIRequest.REQUEST_ID.REPORT_GENERAL_LOG);
	}

	/// <summary>
	/// The device's memory as the title read it (UIUtil.AvailableMemoryMB, WarnedLowMemoryCnt).
	/// </summary>
	public static void setRequestOnline_REPORT_SYSTEM_INFO(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("availableMemoryMB", UIUtil.AvailableMemoryMB);
		request.AddRequestParam("warnedLowMemoryCnt", UIUtil.WarnedLowMemoryCnt);
		request.AddRequestParam("deviceModel", SystemInfo.deviceModel);
		request.AddRequestParam("osVersion", NpDeviceInfoController.GetOSVersion());
		request.SetRequestId(APIRequest.REQUEST_ID.REPORT_SYSTEM_INFO);
	}

	public static void setRequestOnline_GET_USER_COMPLETION_DATA(APIRequest request, APIAccessParameter param)
	{
		AddParameters(request, param);
		request.SetRequestId(APIRequest.REQUEST_ID.GET_USER_COMPLETION_DATA);
	}

	/// <summary>
	/// The trophies of one boss monster (m_nMonsterId).
	/// </summary>
	public static void setRequestOnline_GET_USER_COMPLETION_MONSTER(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("monsterId", param.m_nMonsterId);
		request.SetRequestId(APIRequest.REQUEST_ID.GET_USER_COMPLETION_MONSTER);
	}

	public static void setRequestOnline_GET_USER_COMPLETION_REWARD(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("rewardIds", param.m_naPresentRecieveIds ?? new int[0]);
		request.SetRequestId(APIRequest.REQUEST_ID.GET_USER_COMPLETION_REWARD);
		setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, COMMON_REQS.ALL);
	}

	public static void setRequestOnline_GET_USER_COMPLETION_SERIES_REWARD(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("rewardIds", param.m_naPresentRecieveIds ?? new int[0]);
		request.SetRequestId(APIRequest.REQUEST_ID.GET_USER_COMPLETION_SERIES_REWARD);
		setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, COMMON_REQS.ALL);
	}

	public static void setRequestOnline_SCHEME_REFERER(APIRequest request, APIAccessParameter param)
	{
		AddParameters(request, param);
		request.SetRequestId(APIRequest.REQUEST_ID.SCHEME_REFERER);
	}

	public static void setRequestOnline_TUTORIAL_SET_STEP(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("tutorialStep", param.m_nTutorialStep);
		request.SetRequestId(APIRequest.REQUEST_ID.TUTORIAL_SET_STEP);
	}

	public static void setRequestOnline_ADDITIONAL_TUTORIAL_SET_STEP(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("step", param.m_nAdditionalTutorialStep);
		request.SetRequestId(APIRequest.REQUEST_ID.ADDITIONAL_TUTORIAL_SET_STEP);
	}

	public static void setRequestOnline_TUTORIAL_END(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.TUTORIAL_END);
		setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, COMMON_REQS.ALL);
	}

	/// <summary>
	/// A trouble report on a player of a multi play: m_oDictRequest holds, under the activity's
	/// name, the report's fields as the members of a JSON object ("coreDamage":{...}, ...).
	/// </summary>
	public static void setRequestOnline_MULTI_PLAY_USER_BLOCK(APIRequest request, APIAccessParameter param)
	{
		string fields;
		if (param.m_oDictRequest != null && param.m_oDictRequest.TryGetValue(APIRequest.REQUEST_ID.MULTI_PLAY_USER_BLOCK.ToString(), out fields))
		{
			foreach (KeyValuePair<string, object> pair in JsonReader.Deserialize<Dictionary<string, object>>("{" + fields + "}"))
			{
				request.AddRequestParam(pair.Key, pair.Value);
			}
		}
		request.SetRequestId(APIRequest.REQUEST_ID.MULTI_PLAY_USER_BLOCK);
	}

	//--------------------------------------------------------------------------------
	// replies
	//--------------------------------------------------------------------------------

	/// <summary>
	/// The user's data parts that came back: {"user":{the user, with "addDeckNum", the decks past
	/// the first party group}, "vipTicket"/"vipTicketData": the user's VIP card (response_VIP_DATA),
	/// "monsters":[user monsters], "parties":[{"deckId", "userMonsterIds"}], "userWeaponList":{the
	/// user's weapons}, "materials":[user materials], "stones":[{"stoneId", "stoneNum"}], "seeds":[{"seedId",
	/// "seedNum"}], "berries":[{"berryId", "berryNum"}], "chunks":[{"monsterChunkId", "monsterId", "sortId",
	/// "chunkNum"}]}; a part that is missing stays as it was.
	/// </summary>
	public static void updateOnline_COMMON_GET_USER_INFO(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.COMMON_GET_USER_INFO);
		if (json == null)
		{
			return;
		}
		masterDataManager mdm = masterDataManager.Instance;
		JSONObject user = json.GetJSONObject("user");
		if (user != null && user.HasField("userId"))
		{
			mdm.userDataInfo = new response_USER_DATA(user).CreateUserData();
			mdm.userDataInfo.AddDeckNum = user.GetInt("addDeckNum");
			APIAgent.Instance.SetUserId(mdm.userDataInfo.UserId);
		}
		if (json.HasField("vipTicket"))
		{
			mdm.userDataInfo.Vip = new response_VIP_DATA(json).CreateVipData();
		}
		JSONObject monsters = json.GetJSONObject("monsters");
		if (monsters != null)
		{
			mdm.userMonster.clearMonsterList();
			for (int i = 0; i < monsters.Count; i++)
			{
				mdm.userMonster.addMonsterData(new response_MONSTER_DATA(monsters[i]).CreateUserMonsterData());
			}
		}
		JSONObject parties = json.GetJSONObject("parties");
		if (parties != null)
		{
			mdm.userMonster.clearMonsterPartyList();
			for (int i = 0; i < parties.Count; i++)
			{
				userMonsterPartyData party = new userMonsterPartyData();
				party.DeckId = parties[i].GetInt("deckId");
				party.SetParty(parties[i].GetIntArray("userMonsterIds"));
				mdm.userMonster.addMonsterPartyData(party);
			}
		}
		if (json.HasField("userWeaponList"))
		{
			Singleton<WeaponManager>.Instance.SetUserWeaponDataList(UserWeaponData.CreateListByJson(json), true);
		}
		ReadList(json, "materials", mdm.userMonster.materialDataList, item => new response_MATERIAL_DATA(item).CreateUserMaterialData());
		ReadList(json, "stones", mdm.userMonster.stoneDataList, item => new userStoneData(item.GetInt("stoneId"), item.GetInt("stoneNum")));
		ReadList(json, "seeds", mdm.userMonster.seedDataList, item => new userSeedData(item.GetInt("seedId"), item.GetInt("seedNum")));
		ReadList(json, "berries", mdm.userMonster.berryDataList, item => new userBerryData(item.GetInt("berryId"), item.GetInt("berryNum")));
		JSONObject chunks = json.GetJSONObject("chunks");
		if (chunks != null)
		{
			mdm.userMonster.monsterChunkDataList.Clear();
			for (int i = 0; i < chunks.Count; i++)
			{
				UserMonster.ChunkData chunk = new UserMonster.ChunkData();
				chunk.chunkId = chunks[i].GetInt("monsterChunkId");
				chunk.monsterId = chunks[i].GetInt("monsterId");
				chunk.sortId = chunks[i].GetInt("sortId");
				chunk.num = chunks[i].GetInt("chunkNum");
				if (!mdm.userMonster.monsterChunkDataList.ContainsKey(chunk.monsterId))
				{
					mdm.userMonster.monsterChunkDataList.Add(chunk.monsterId, new List<UserMonster.ChunkData>());
				}
				mdm.userMonster.monsterChunkDataList[chunk.monsterId].Add(chunk);
			}
		}
	}

	/// <summary>
	/// The user's list under key, where the reply has it: read anew, an entry each.
	/// </summary>
	private static void ReadList<T>(JSONObject json, string key, List<T> list, Func<JSONObject, T> read)
	{
		JSONObject items = json.GetJSONObject(key);
		if (items == null)
		{
			return;
		}
		list.Clear();
		for (int i = 0; i < items.Count; i++)
		{
			list.Add(read(items[i]));
		}
	}

	/// <summary>
	/// {"tutorial":{"status", "step", "gachaThemeId"}, "loginBonus", "needWorldPopInformation"}:
	/// where the player is in the tutorial, the notice of today's login bonus (its information id)
	/// and whether the world map shows the new notices; and the gacha list and the mission list
	/// that came with the user's data.
	/// </summary>
	public static void updateOnline_START(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.START);
		if (json == null)
		{
			return;
		}
		ReadTutorial(json.GetJSONObject("tutorial"));
		APIAccessForGacha.updateOnline_GET_LIST(result);
		APIAccessForMission.updateOnline_MISSION_LIST(result);
		masterDataManager mdm = masterDataManager.Instance;
		mdm.loginBonus = json.GetInt("loginBonus", mdm.loginBonus);
		mdm.needWorldPopInformation = ReadFlag(json, "needWorldPopInformation", mdm.needWorldPopInformation);
	}

	private static void ReadTutorial(JSONObject json)
	{
		if (json == null || json.IsNull)
		{
			return;
		}
		TutorialData tutorial = masterDataManager.Instance.tutorialData;
		tutorial.Status = (TutorialData.STATUS)json.GetInt("status", (int)tutorial.Status);
		tutorial.Step = json.GetInt("step", tutorial.Step);
		tutorial.GachaThemeId = json.GetInt("gachaThemeId", tutorial.GachaThemeId);
		masterDataManager.Instance.userTemporary.m_nTutorialStep = tutorial.Step;
	}

	/// <summary>
	/// {"assetbundleList":[bundles], "assetBundleVersion", "friendReferalUrl", and the server's
	/// settings as GET_FASTEST_CONF sends them}: the bundles join the download list.
	/// </summary>
	public static void updateOnline_LOGIN(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.LOGIN);
		if (json == null)
		{
			return;
		}
		UserTemporary temporary = masterDataManager.Instance.userTemporary;
		if (temporary.m_oDictAssetBundleInfo == null)
		{
			temporary.m_oDictAssetBundleInfo = new Dictionary<string, AssetBundleVersionInfo>();
		}
		APIAgent.Instance.DownloadAssetBundleList(json);
		temporary.m_nAssetBundleVersion = json.GetInt("assetBundleVersion", temporary.m_nAssetBundleVersion);
		UserEtcData etc = masterDataManager.Instance.userEtcData;
		etc.friendReferalUrl = json.GetString("friendReferalUrl", etc.friendReferalUrl);
		ReadSettings(json);
	}

	public static void updateOnline_GET_FASTEST_CONF(APIRequestResult result)
	{
		ReadSettings(result.GetActivityResponse(APIRequest.REQUEST_ID.GET_FASTEST_CONF));
	}

	public static void updateOnline_GET_SYSTEM_CONF(APIRequestResult result)
	{
		ReadSettings(result.GetActivityResponse(APIRequest.REQUEST_ID.GET_SYSTEM_CONF));
	}

	/// <summary>
	/// The server's settings, each under the name masterDataManager keeps it by; a setting the
	/// reply does not name keeps its value.
	/// </summary>
	private static void ReadSettings(JSONObject json)
	{
		if (json == null)
		{
			return;
		}
		masterDataManager mdm = masterDataManager.Instance;
		mdm.ctrlGuildBf = json.GetInt("ctrlGuildBf", mdm.ctrlGuildBf);
		mdm.ctrlWeaponBf = json.GetInt("ctrlWeaponBf", mdm.ctrlWeaponBf);
		mdm.ctrlArtifactBf = json.GetInt("ctrlArtifactBf", mdm.ctrlArtifactBf);
		mdm.ctrlStageSettingBf = json.GetInt("ctrlStageSettingBf", mdm.ctrlStageSettingBf);
		mdm.ctrlBossSettingBf = json.GetInt("ctrlBossSettingBf", mdm.ctrlBossSettingBf);
		mdm.ctrlSmartBeatBf = json.GetInt("ctrlSmartBeatBf", mdm.ctrlSmartBeatBf);
		mdm.fcCloudBackupBf = json.GetInt("fcCloudBackupBf", mdm.fcCloudBackupBf);
		mdm.fcFlexibleBf = json.GetInt("fcFlexibleBf", mdm.fcFlexibleBf);
		mdm.fcSbReportBf = json.GetInt("fcSbReportBf", mdm.fcSbReportBf);
		mdm.reportNetErrorBf = json.GetInt("reportNetErrorBf", mdm.reportNetErrorBf);
		mdm.reportSystemInfo = json.GetInt("reportSystemInfo", mdm.reportSystemInfo);
		mdm.alertMemory = json.GetInt("alertMemory", mdm.alertMemory);
		mdm.safeModeFlg = json.GetInt("safeModeFlg", mdm.safeModeFlg);
		mdm.useLuaFlg = ReadFlag(json, "useLuaFlg", mdm.useLuaFlg);
		mdm.lobiUseFlg = ReadFlag(json, "lobiUseFlg", mdm.lobiUseFlg);
		mdm.useAchievementFlg = ReadFlag(json, "useAchievementFlg", mdm.useAchievementFlg);
		mdm.useCampaignCodeFlg = ReadFlag(json, "useCampaignCodeFlg", mdm.useCampaignCodeFlg);
		mdm.useCreditFlg = ReadFlag(json, "useCreditFlg", mdm.useCreditFlg);
		mdm.friendInviteFlg = ReadFlag(json, "friendInviteFlg", mdm.friendInviteFlg);
		mdm.isEnableCloudBackup = ReadFlag(json, "isEnableCloudBackup", mdm.isEnableCloudBackup);
		mdm.mailBkupFlg = ReadFlag(json, "mailBkupFlg", mdm.mailBkupFlg);
		mdm.fastConfIsReleaseBundlesAtTitle = ReadFlag(json, "fastConfIsReleaseBundlesAtTitle", mdm.fastConfIsReleaseBundlesAtTitle);
		mdm.fastConfCloudSignOutDelaySec = json.GetFloat("fastConfCloudSignOutDelaySec", mdm.fastConfCloudSignOutDelaySec);
		mdm.transferDescSiteUrl = json.GetString("transferDescSiteUrl", mdm.transferDescSiteUrl);
		mdm.gpsDescSiteUrl = json.GetString("gpsDescSiteUrl", mdm.gpsDescSiteUrl);
		mdm.icloudDescSiteUrl = json.GetString("icloudDescSiteUrl", mdm.icloudDescSiteUrl);
		mdm.campaignSiteUrl = json.GetString("campaignSiteUrl", mdm.campaignSiteUrl);
		mdm.UpdateInfoId = json.GetInt("updateInfoId", mdm.UpdateInfoId);
		// An update notice other than the one the player has seen (kept when its banner is tapped or closed) is new.
		mdm.UpdateInfoIsNew = mdm.HasUpdateInfo && mdm.UpdateInfoId != ElestPrefs.GetInt(ElestPrefs.GKEY_UPDATE_INFO_ID);
		mdm.UpdateInfoUrl = json.GetString("updateInfoUrl", mdm.UpdateInfoUrl);
		// The force-open prices and times, {areaId: {subId: item}} (the soul gate's key and crystal).
		JSONObject force = json.GetJSONObject("forceStageInfo");
		if (force != null && force.keys != null)
		{
			mdm.forceStageInfo.Clear();
			foreach (string area in force.keys)
			{
				JSONObject subs = force.GetJSONObject(area);
				foreach (string sub in subs.keys)
				{
					mdm.forceStageInfo.Add(int.Parse(area), int.Parse(sub), subs.GetJSONObject(sub));
				}
			}
		}
	}

	private static bool ReadFlag(JSONObject json, string key, bool current)
	{
		return json.HasField(key) ? json.GetInt(key, 0) != 0 : current;
	}

	/// <summary>
	/// {"masterDataVersion"}: the version of the master data to read next.
	/// </summary>
	public static void updateOnline_GET_MASTER_DATA_INFO(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GET_MASTER_DATA_INFO);
		if (json == null)
		{
			return;
		}
		UserTemporary temporary = masterDataManager.Instance.userTemporary;
		temporary.m_nMasterDataVersion = json.GetInt("masterDataVersion", temporary.m_nMasterDataVersion);
	}

	/// <summary>
	/// {"assetbundleList":[bundles], "assetBundleVersion"}, as the login sends them.
	/// </summary>
	public static void updateOnline_GET_ASSET_BUNDLE_INFO(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GET_ASSET_BUNDLE_INFO);
		if (json == null)
		{
			return;
		}
		UserTemporary temporary = masterDataManager.Instance.userTemporary;
		if (temporary.m_oDictAssetBundleInfo == null)
		{
			temporary.m_oDictAssetBundleInfo = new Dictionary<string, AssetBundleVersionInfo>();
		}
		APIAgent.Instance.DownloadAssetBundleList(json);
		temporary.m_nAssetBundleVersion = json.GetInt("assetBundleVersion", temporary.m_nAssetBundleVersion);
	}

	/// <summary>
	/// {"user":{a player, with their profile extras (userData.AddExtraInfo)}}: the player the
	/// profile shows (the signed-in player's own extras pass on to their data); with it the profile
	/// top and play data.
	/// </summary>
	public static void updateOnline_GET_USER_PROFILE_INFO(APIRequestResult result)
	{
		APIAccessForProfile.updateOnline_GET_DETAIL(result);
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GET_USER_PROFILE_INFO);
		if (json == null)
		{
			return;
		}
		JSONObject user = json.GetJSONObject("user");
		if (user != null && user.HasField("userId"))
		{
			userData other = new response_USER_DATA(user).CreateUserData();
			other.AddExtraInfo(user, true);
			masterDataManager.Instance.otherUserDataInfo = other;
		}
	}

	public static void updateOnline_SET_USER_NAME(APIRequestResult result)
	{
		JSONObject json = result.GetActivityRequest(APIRequest.REQUEST_ID.SET_USER_NAME);
		userData user = masterDataManager.Instance.userDataInfo;
		if (json != null && user != null)
		{
			user.Name = json.GetString("nickname", user.Name);
		}
	}

	/// <summary>
	/// {"announcements":[{announcement}]}: each is shown over the screen in turn.
	/// </summary>
	public static void updateOnline_GET_GLOBAL_ANNOUNCEMENT(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GET_GLOBAL_ANNOUNCEMENT);
		if (json == null)
		{
			return;
		}
		JSONObject list = json.GetJSONObject("announcements");
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			UIManager.AddGlobalAnnouncement(new UIGlobalAnnouncement(list[i]));
		}
	}

	/// <summary>
	/// {"informationList":[notices], and the present information list as PresentInfoList reads it,
	/// "presentCampaign":{as PresentCampaign reads it}}: the notices the news windows list, the
	/// present entries the event list and world map show, the campaign's presents a campaign entry
	/// opens (ModalPresentCampaign); with it the community list.
	/// </summary>
	public static void updateOnline_GET_INFORMATION_LIST(APIRequestResult result)
	{
		APIAccessForSocial.updateOnline_COMMUNITY_INFO(result);
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GET_INFORMATION_LIST);
		if (json == null)
		{
			return;
		}
		masterDataManager.Instance.presentInfoList = new PresentInfoList(json);
		masterDataManager.Instance.presentCampaign = new PresentCampaign(json.GetJSONObject("presentCampaign"));
		JSONObject list = json.GetJSONObject("informationList");
		if (list == null)
		{
			return;
		}
		UserEtcData etc = masterDataManager.Instance.userEtcData;
		informationListItem[] items = new informationListItem[list.Count];
		etc.InformationIndexList.Clear();
		for (int i = 0; i < list.Count; i++)
		{
			items[i] = new informationListItem(list[i]);
			etc.InformationIndexList[items[i].InformationId] = i;
		}
		etc.informationListItems = items;
		etc.ResetUnConfirmCnt();
	}

	/// <summary>
	/// {"campaignList":[campaigns]}: the campaigns running now.
	/// </summary>
	public static void updateOnline_GET_CAMPAIGN_LIST(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GET_CAMPAIGN_LIST);
		if (json == null)
		{
			return;
		}
		JSONObject list = json.GetJSONObject("campaignList");
		if (list == null)
		{
			return;
		}
		UserEtcData etc = masterDataManager.Instance.userEtcData;
		Dictionary<int, CampaignListItem> campaigns = new Dictionary<int, CampaignListItem>();
		for (int i = 0; i < list.Count; i++)
		{
			campaigns[list[i].GetInt("campaignId", i)] = new CampaignListItem(list[i]);
		}
		etc.campaignList = campaigns;
		etc.campaignDataGetTime = DateTime.Now;
	}

	/// <summary>
	/// {"informationDetailList":[{"assetCategoryId", "assetValue", "assetNum", "assetAction",
	/// "message", "updateTime", "itemId", "itemName"}], "prizeMonster":[{"informationId",
	/// "unlockAbility", and the monsters as a draw's reply has them}], and the artifacts' and weapons'
	/// extras}: what the receive got, which PopupNewsPresent shows (a reply without the list, as to
	/// a notice only opened, keeps the last); then the notices again.
	/// </summary>
	public static void updateOnline_INFORMATION_GET_PRESENT(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.INFORMATION_GET_PRESENT);
		JSONObject list = json != null ? json.GetJSONObject("informationDetailList") : null;
		if (list != null)
		{
			UserEtcData etc = masterDataManager.Instance.userEtcData;
			etc.informationDetailListItems.Clear();
			for (int i = 0; i < list.Count; i++)
			{
				JSONObject item = list[i];
				etc.informationDetailListItems.Add(new informationDetailItem(item.GetInt("assetCategoryId", 0), item.GetInt("assetNum", 0), item.GetInt("assetValue", 0),
					item.GetString("assetAction", string.Empty), item.GetString("message", string.Empty), item.GetString("updateTime", string.Empty),
					item.GetInt("itemId", 0), item.GetString("itemName", string.Empty)));
			}
			etc.prizeMonster.Clear();
			JSONObject monsters = json.GetJSONObject("prizeMonster");
			for (int i = 0; monsters != null && i < monsters.Count; i++)
			{
				response_GACHA_PLAY drop = new response_GACHA_PLAY(monsters[i]);
				etc.prizeMonster.Add(new PrizeMonster(monsters[i].GetIntArray("unlockAbility"), monsters[i].GetInt("informationId", 0), drop.CreateGachaResultData(),
					drop.CreateGachaLimiteBreakData(), new GachaMonster[0], new GachaLimiteBreakData[0], new List<DungeonDropChunkData>()));
			}
			ExtraRewardOverall extra = ExtraRewardOverall.CreateExtraRewardsByJson(json);
			etc.infoPrizeExtraOverallList = extra != null ? new List<ExtraRewardOverall> { extra } : null;
		}
		updateOnline_GET_INFORMATION_LIST(result);
	}

	/// <summary>
	/// What the receive got, and the present entries again (PresentInfoList.SetReceivedPresents).
	/// </summary>
	public static void updateOnline_PRESENT_INFO_ITEM_RECEIVE(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.PRESENT_INFO_ITEM_RECEIVE);
		if (json != null && masterDataManager.Instance.presentInfoList != null)
		{
			masterDataManager.Instance.presentInfoList.SetReceivedPresents(json);
		}
	}

	/// <summary>
	/// The campaign's presents left ("presentList") and what the receive got ("receivedList"), as
	/// PresentInfoList shows it.
	/// </summary>
	public static void updateOnline_PRESENT_CAMPAIGN_RECEIVE(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.PRESENT_CAMPAIGN_RECEIVE);
		if (json == null)
		{
			return;
		}
		masterDataManager.Instance.presentCampaign = new PresentCampaign(json);
		if (masterDataManager.Instance.presentInfoList != null)
		{
			masterDataManager.Instance.presentInfoList.SetReceivedPresents(json);
		}
	}

	/// <summary>
	/// {"transferCode", "expireTime"}: the code another device takes this account over with.
	/// </summary>
	public static void updateOnline_GET_TRANSFER_CODE(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GET_TRANSFER_CODE);
		if (json == null)
		{
			return;
		}
		TransferData transfer = masterDataManager.Instance.userEtcData.transferData;
		transfer.TransferCode = json.GetString("transferCode", string.Empty);
		transfer.ExpireTime = json.GetString("expireTime", string.Empty);
	}

	/// <summary>
	/// {"uuid", "userId"}: the account taken over; this device signs in as it from now on.
	/// </summary>
	public static void updateOnline_SEND_TRANSFER_CODE(APIRequestResult result)
	{
		TakeOverAccount(result.GetActivityResponse(APIRequest.REQUEST_ID.SEND_TRANSFER_CODE));
	}

	public static void updateOnline_SEND_ADDRESS_TRANSFER_CODE(APIRequestResult result)
	{
		TakeOverAccount(result.GetActivityResponse(APIRequest.REQUEST_ID.SEND_ADDRESS_TRANSFER_CODE));
	}

	/// <summary>
	/// Keeps the account's id where the launch reads it (encrypted, as NpLaunchProcess keeps it)
	/// and drops the sign-in of the old one.
	/// </summary>
	private static void TakeOverAccount(JSONObject json)
	{
		if (json == null)
		{
			return;
		}
		string uuid = json.GetString("uuid", string.Empty);
		if (string.IsNullOrEmpty(uuid))
		{
			return;
		}
		PlayerPrefs.SetString("uuid", NpAesController.EncryptRJ256(uuid));
		PlayerPrefs.SetString("userId", NpAesController.EncryptRJ256(json.GetInt("userId", 0).ToString()));
		PlayerPrefs.Save();
		NpOAuthController.clearInitialized();
	}

	/// <summary>
	/// {"result"}: how the backup address was taken (PopupAccountEntry reads it).
	/// </summary>
	public static void updateOnline_SAVE_USER_MAIL_ADDRESS(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.SAVE_USER_MAIL_ADDRESS);
		if (json == null)
		{
			return;
		}
		masterDataManager.Instance.userTemporary.m_saveMailAddressResult = json.GetInt("result", 0);
	}

	/// <summary>
	/// {"result"}: 1 to 3, how the account was moved to this device.
	/// </summary>
	public static void updateOnline_SAVE_LATEST_USER_DEVICE(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.SAVE_LATEST_USER_DEVICE);
		if (json == null)
		{
			return;
		}
		Singleton<CloudDataManager>.Instance.resultUpdateLatestDevice = json.GetInt("result", 0);
	}

	/// <summary>
	/// {"gachaHistoryList":[as GACHA_GET_HISTORY_LIST], "artifactGachaHistoryList":[as
	/// AFGACHA_GET_HISTORY_LIST], "presentList":[{"assetCategoryId", "assetValue", "assetNum",
	/// "title", "assetTitle", "message", "updateTime"}], "cry", "cryFree", "mana", "manaFree"}: the
	/// summons, the ability card summons, the presents received and the crystals and mana held, paid
	/// and free, which the history's panels list (HistoryDialogManager).
	/// </summary>
	public static void updateOnline_GET_RECORD_INFO(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GET_RECORD_INFO);
		if (json == null)
		{
			return;
		}
		masterDataManager.Instance.gachaData.gachaHistoryListItemsForRare = new response_GACHA_GET_HISTORY_LIST(json.GetJSONObject("gachaHistoryList")).CreateGachaHistoryListItemForRare();
		Singleton<ArtifactManager>.Instance.SetAfGachaHistoryByJson(json.GetJSONObject("artifactGachaHistoryList"));
		masterDataManager.Instance.userEtcData.PurchaseAssetInfo = new PurchaseAssetInfo(json);
		JSONObject list = json.GetJSONObject("presentList");
		if (list == null)
		{
			return;
		}
		PresentListItem[] items = new PresentListItem[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			items[i] = new PresentListItem();
			items[i].AssetCategory = list[i].GetInt("assetCategoryId", 0);
			items[i].AssetValue = list[i].GetInt("assetValue", 0);
			items[i].AssetNum = list[i].GetInt("assetNum", 0);
			items[i].Title = list[i].GetString("title", string.Empty);
			items[i].AssetTitle = list[i].GetString("assetTitle", string.Empty);
			items[i].Message = list[i].GetString("message", string.Empty);
			items[i].UpdateTime = list[i].GetString("updateTime", string.Empty);
		}
		masterDataManager.Instance.userPresent.presentListItems = items;
	}

	public static void updateOnline_GET_COMPASS_SUPPORT_URL(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GET_COMPASS_SUPPORT_URL);
		if (json == null)
		{
			return;
		}
		masterDataManager.Instance.userTemporary.m_oStrCompassSupoortUrl = json.GetString("url", string.Empty);
	}

	public static void updateOnline_GET_TRANSFER_DESCRIPTION_URL(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GET_TRANSFER_DESCRIPTION_URL);
		if (json == null)
		{
			return;
		}
		masterDataManager.Instance.transferDescSiteUrl = json.GetString("url", string.Empty);
	}

	public static void updateOnline_GET_SOKET_SERVER_URL(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GET_SOKET_SERVER_URL);
		if (json == null)
		{
			return;
		}
		response_GET_SOKET_SERVER_URL data = new response_GET_SOKET_SERVER_URL(json);
		UserTemporary temporary = masterDataManager.Instance.userTemporary;
		temporary.m_sSocketUrl = data.url;
		temporary.m_SocketTimeData = data.CreateSocketTimeData();
	}

	/// <summary>
	/// A boss monster's trophies, as the completion data reads them.
	/// </summary>
	public static void updateOnline_GET_USER_COMPLETION_MONSTER(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GET_USER_COMPLETION_MONSTER);
		if (json == null)
		{
			return;
		}
		masterDataManager.Instance.userCompletionData.LoadMonsterData(json);
	}

	/// <summary>
	/// The player's trophies and rewards of the completion events, as the completion data reads
	/// them.
	/// </summary>
	public static void updateOnline_GET_USER_COMPLETION_DATA(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GET_USER_COMPLETION_DATA);
		if (json == null)
		{
			return;
		}
		masterDataManager.Instance.userCompletionData.LoadData(json);
	}

	/// <summary>
	/// {"status", "step"}: the tutorial as the server keeps it after the step.
	/// </summary>
	public static void updateOnline_TUTORIAL_SET_STEP(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.TUTORIAL_SET_STEP);
		if (json == null)
		{
			return;
		}
		ReadTutorial(json);
	}

	public static void updateOnline_TUTORIAL_END(APIRequestResult result)
	{
		masterDataManager.Instance.tutorialData.Status = TutorialData.STATUS.FINISH;
		ReadTutorial(result.GetActivityResponse(APIRequest.REQUEST_ID.TUTORIAL_END));
	}
}

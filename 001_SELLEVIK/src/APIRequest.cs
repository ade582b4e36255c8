using System;
using System.Collections.Generic;
using JsonFx.Json;

// One round trip to the game server's activity controller: the activities (REQUEST_ID) that an
// access sets, each with the parameters added before it, sent together as one signed POST.
// The body is {"reqData":{<activity>:{params}}, "noVersionCheck":b, "noAssetVersionCheck":b,
// "noLatestGuidCheck":b}; an activity is named by its REQUEST_ID name (the server's own activity
// codes are not in the files). APIRequestResult reads the answer.
public class APIRequest
{
	// The server activities that the access classes ask for.
	public enum REQUEST_ID
	{
		ACCEPT_GLOBAL_ANNOUNCEMENT,
		ADDITIONAL_TUTORIAL_SET_STEP,
		AFGACHA_GET_ARTIFACT_LIST,
		AFGACHA_GET_HISTORY_LIST,
		AFGACHA_GET_LIST,
		AFGACHA_PLAY,
		ANARIZE_FRIEND_INVITE,
		ARENA_BATTLE_DETAIL_HISTORY,
		ARENA_BATTLE_HISTORY,
		ARENA_BATTLE_RESULT,
		ARENA_LOBBY,
		ARENA_TOP,
		ARENA_USER_INFO,
		ArenaFriendRoomInfo,
		BROTHER_APPLY,
		BROTHER_APPROVE,
		BROTHER_DENY,
		BROTHER_DEVIATE,
		BROTHER_GET_MULTI_CALLER,
		BROTHER_LIST,
		BROTHER_PUSH_MULTI_CALL,
		BROTHER_UPDATE_MARK,
		CHAMPIONSHIP_ADVICE,
		CHAMPIONSHIP_BATTLE_HISTORY,
		CHAMPIONSHIP_BATTLE_RESULT,
		CHAMPIONSHIP_MATCH_ENTRY,
		CHAMPIONSHIP_MATCH_STATUS,
		CHAMPIONSHIP_ROUND_CONFIRM,
		CHAMPIONSHIP_SCHEDULE,
		CHAMPIONSHIP_TOP,
		CHAT_LOG_LIST,
		CHAT_ROOM_LIST,
		CHAT_SEND_MESAGE,
		COMMON_GET_USER_ARTIFACTS,
		COMMON_GET_USER_INFO,
		COMMON_GET_USER_MONSTER,
		COMMON_GET_USER_PARTY,
		COMMON_WORLD_GET_DUNGEON_INFO,
		COMMON_WORLD_GET_EVENT_INFO,
		COMMON_WORLD_GET_EVENT_SCHEDULE_INFO,
		COMMON_WORLD_GET_EVENT_SCHEDULE_PUSH_INFO,
		COMMON_WORLD_GET_EVENT_SINGLE_DETAIL,
		COMMON_WORLD_MAP_ACTION_INFO,
		COMMON_WORLD_MAP_ACTION_INFO_SAVE,
		DEBUG_RECOVER_ALL_LIFE,
		DEBUG_RECOVER_ALL_MAX_STAT_MONSTER,
		DEBUG_RECOVER_ALL_MONSTER,
		DEBUG_RECOVER_ALL_SOUL,
		DEBUG_RECOVER_ALL_STAGE,
		EXCHANGE_REWARD,
		EXCHANGE_TOP,
		GACHA_FORCE_INFO_OPEN,
		GACHA_FUJIWARA_MERCHANT_SECOND_CHECK,
		GACHA_GET_ARCHIVE_GACHA_INFO,
		GACHA_GET_ARCHIVE_LIST,
		GACHA_GET_HISTORY_LIST,
		GACHA_GET_LIST,
		GACHA_GET_MONSTER_LIST,
		GACHA_PLAY,
		GET_ASSET_BUNDLE_INFO,
		GET_CAMPAIGN_LIST,
		GET_COMPASS_SUPPORT_URL,
		GET_EVENT_LIST,
		GET_FASTEST_CONF,
		GET_GLOBAL_ANNOUNCEMENT,
		GET_INFORMATION_LIST,
		GET_MASTER_DATA_INFO,
		GET_RECORD_INFO,
		GET_SOKET_SERVER_URL,
		GET_SYSTEM_CONF,
		GET_TRANSFER_CODE,
		GET_TRANSFER_DESCRIPTION_URL,
		GET_USER_COMPLETION_DATA,
		GET_USER_COMPLETION_MONSTER,
		GET_USER_COMPLETION_REWARD,
		GET_USER_COMPLETION_SERIES_REWARD,
		GET_USER_PROFILE_INFO,
		GUILD_BREAK_UP,
		GUILD_CREATE,
		GUILD_EXPEL,
		GUILD_INFO,
		GUILD_INVITE_CANCEL,
		GUILD_INVITE_REPLY,
		GUILD_JOIN_REPLY,
		GUILD_JOIN_REQUEST,
		GUILD_LEAVE,
		GUILD_MEMBER_LIST,
		GUILD_SEARCH_MEMBER_CANDIDATE,
		GUILD_UPDATE_MEMBER_ROLE,
		GUILD_USER_INVITE_LIST,
		GUILD_USER_RECRUIT,
		INFORMATION_GET_PRESENT,
		LOGIN,
		MISSION_CLEAR,
		MISSION_LIST,
		MISSION_LIST_WINDOW_NEW_READ,
		MISSION_NEW_RESERVED,
		MISSION_NOT_RECEIVE_LIST_COUNT,
		MISSION_PRIZE_RECEIVE,
		MISSION_REWARD_SELECT_LIST,
		MISSION_REWARD_SELECT_SUBMIT,
		MISSION_TUTORIAL_CHECK,
		MONSTER_ASSETBUNDLE,
		MONSTER_EVOLUTION,
		MONSTER_POWER_UP,
		MONSTER_SET_PARTY_ALL,
		MONSTER_SYNERGY_MONSTER_PARTY_LIST,
		MULTI_DUNGEON_RESULT,
		MULTI_GEUST_PAY_LIFE,
		MULTI_PLAY_USER_BLOCK,
		PRESENT_CAMPAIGN_RECEIVE,
		PRESENT_INFO_ITEM_RECEIVE,
		PROFILE_GET_PLAY_DATA,
		PROFILE_GET_TOP,
		PROFILE_SET_LEADER_MONSTER,
		PROFILE_SET_MESSAGE,
		RANKING_LIST,
		RECOVER_STAMINA_ALL,
		REPORT_GENERAL_LOG,
		REPORT_SYSTEM_INFO,
		RESERVE_USER_REPAYMENT,
		SAVE_LATEST_USER_DEVICE,
		SAVE_ONCE_STATUS,
		SAVE_USER_MAIL_ADDRESS,
		SCHEME_REFERER,
		SEASONAL_EVENT_LIST,
		SEASONAL_MONSTER_LIST_EX,
		SEND_ADDRESS_TRANSFER_CODE,
		SEND_TRANSFER_CODE,
		SET_OPTION,
		SET_USER_ARTIFACT_DECK,
		SET_USER_NAME,
		SET_USER_PROFILE,
		SHOP_CHECK_AGE,
		SHOP_EXCHANGE,
		SHOP_FORCING_EXCHANGE,
		SHOP_GET_BONUS_CRYSTAL,
		SHOP_GET_LIST,
		SHOP_GET_VIPCARD_MERCHANT_INFO,
		SHOP_MERCHANT_POPUP_VIEW,
		SHOP_PURCHASE_AU,
		SHOP_PURCHASE_CHECK,
		SHOP_PURCHASE_FOR_DEBUG,
		SHOP_RECOMMEND_NOTICE,
		SHOP_RESERVE_ITEM,
		SHOP_STAGE_INFO,
		SOCIAL_CAMPAIGN_CODE,
		SOCIAL_COMMUNITY_INFO,
		SOCIAL_FRIEND_INVITE,
		SOCIAL_FRIEND_INVITE_TOP,
		SOCIAL_INVITE_REGIST,
		SOCIAL_LINE_URLSCHEME_INFO,
		SOCIAL_LOBI_LOGIN_GET,
		SOCIAL_LOBI_SET_RECORDING,
		SOCIAL_LOBI_SET_SHARE,
		START,
		TOWER_MAP_ACTION_RESULT,
		TUTORIAL_END,
		TUTORIAL_SET_STEP,
		WEAPON_EQUIP,
		WORLD_ACTIVITY_LOG,
		WORLD_CONTINUE_DUNGEON,
		WORLD_DROP_ITEM_PRIZE_INFO,
		WORLD_END_DUNGEON,
		WORLD_EVENT_SCHEDULE_PUSH_RESERVATION,
		WORLD_FILLING,
		WORLD_GET_DAILY_EVENT_INFO,
		WORLD_REQUEST_FOR_SECRET_CRYSTAL_MERCHANT,
		WORLD_REQUEST_FOR_SECRET_GACHA_MERCHANT,
		WORLD_REQUEST_FOR_SECRET_MERCHANT,
		WORLD_RESUME_INFO,
		WORLD_SECRET_SHOP_PURCHASE,
		WORLD_SOLO_TOWER_INFO,
		WORLD_STAGE_HINT,
		WORLD_START_DUNGEON,
		WORLD_STORY_INFO,
		WORLD_UNDERGROUND_STAGE_INFO,
		WORLD_UNLOCK_GATE,
		WORLD_UNLOCK_SOLO_EVENT,
	}

	private enum STATE
	{
		NONE,
		READY,
		LOCAL,
		SENDING,
		SUCCESS,
		FAILED,
		PRECHECK_ERROR,
	}

	private STATE m_eState;
	private List<REQUEST_ID> m_oListId = new List<REQUEST_ID>();
	private Dictionary<string, object> m_oDictActivity = new Dictionary<string, object>();
	private Dictionary<string, object> m_oDictParam = new Dictionary<string, object>();
	private int m_nUseDownloadBarAtCount;
	private NpWWWPlus m_oWWW;
	private string m_strResponse;
	private bool m_bIsTimeOut;

	public APIRequest()
	{
		Reset();
	}

	public void Reset()
	{
		m_eState = STATE.NONE;
		m_oListId.Clear();
		m_oDictActivity.Clear();
		m_oDictParam = new Dictionary<string, object>();
		m_nUseDownloadBarAtCount = -1;
		m_oWWW = null;
		m_strResponse = null;
		m_bIsTimeOut = false;
	}

	// A request holds its access's slot from the first activity set until Reset.
	public bool IsValid()
	{
		return m_eState != STATE.NONE;
	}

	// Parameters go to the next activity that is set.
	public void AddRequestParam(string key, object value)
	{
		m_oDictParam[key] = value;
	}

	// Adds the activity with the parameters added since the last one. An activity already in the
	// request takes the new parameters when isReplace is set, else keeps its first ones.
	public void SetRequestId(REQUEST_ID id, bool isReplace = true)
	{
		if (!m_oListId.Contains(id))
		{
			m_oListId.Add(id);
			m_oDictActivity[id.ToString()] = m_oDictParam;
		}
		else if (isReplace)
		{
			m_oDictActivity[id.ToString()] = m_oDictParam;
		}
		m_oDictParam = new Dictionary<string, object>();
		if (m_eState == STATE.NONE)
		{
			m_eState = STATE.READY;
		}
	}

	// The number of downloads from which the download bar is shown (-1: not set by the access).
	public void SetUseDownloadBarAtCount(int count)
	{
		m_nUseDownloadBarAtCount = count;
	}

	public int UseDownloadBarIfCount()
	{
		return m_nUseDownloadBarAtCount;
	}

	// Answered here, with no server.
	public void SetLocal()
	{
		m_eState = STATE.LOCAL;
	}

	public void SetSuccessForLocal()
	{
		m_eState = STATE.SUCCESS;
	}

	public void SetErrorForPrecheck()
	{
		m_eState = STATE.PRECHECK_ERROR;
	}

	// The activity names of this request, for error reports ("" when none is set).
	public string GetRequestIds()
	{
		return string.Join(",", m_oListId.ConvertAll(id => id.ToString()).ToArray());
	}

	// Builds the signed POST to the activity controller, or null when the request has no activity.
	public NpWWWPlus CheckThenStartRequest(bool isNoVersionCheck, bool isNoAssetVersionCheck, bool isNoLatestGuidCheck)
	{
		if (m_eState != STATE.READY || m_oListId.Count == 0)
		{
			return null;
		}
		Dictionary<string, object> body = new Dictionary<string, object>();
		body["reqData"] = m_oDictActivity;
		body["noVersionCheck"] = isNoVersionCheck;
		body["noAssetVersionCheck"] = isNoAssetVersionCheck;
		body["noLatestGuidCheck"] = isNoLatestGuidCheck;
		m_oWWW = NpOAuthController.WWWPlusThroughOAuth(NpAddrController.GetActiveControllerUrl(), JsonWriter.Serialize(body));
		m_eState = STATE.SENDING;
		return m_oWWW;
	}

	// Takes the answer of the sent request.
	public void FinishRequest()
	{
		if (m_oWWW == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(m_oWWW.error))
		{
			m_strResponse = m_oWWW.text;
			m_eState = STATE.SUCCESS;
		}
		else
		{
			m_bIsTimeOut = m_oWWW.error.IndexOf("time", StringComparison.OrdinalIgnoreCase) >= 0;
			m_eState = STATE.FAILED;
		}
		m_oWWW = null;
	}

	public bool IsSuccess()
	{
		return m_eState == STATE.SUCCESS;
	}

	public bool IsTimeOut()
	{
		return m_bIsTimeOut;
	}

	public string GetResponseText()
	{
		return m_strResponse;
	}
}

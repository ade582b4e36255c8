/*
 * Routes one access id through two switches that only forward calls and keep no state of their
 * own: SetAccessRequest picks the request builder, and UpdateResult picks the readers of the
 * reply. Most ids pair one to one across the two switches. Several share a builder or reader, and
 * some of those pass a flag or the id itself so that one handler serves a group. Some ids appear
 * only in the request switch, so their replies get nothing beyond the common reads. Only the
 * request switch has a default branch, so an access with no case there logs an error and adds no
 * activity.
 */
using UnityEngine;

/// <summary>
/// The online dispatch of an access: SetAccessRequest hands the access id to the
/// setRequestOnline_ method of its APIAccessFor* class, which adds the activities to the
/// request; UpdateResult hands the answer to the updateOnline_ methods, which read the
/// activities' replies into the game's data. The user info that any access asks for
/// (APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS), with its artifacts, and the
/// world's stage and map data that accesses ask with it are read first, for every id.
/// </summary>
public class APIAccessOnline
{
	/// <summary>
	/// Builds the request for one access by handing request and param to the builder its case
	/// names. The switch writes nothing into the request itself and returns nothing, so whatever
	/// the request carries afterwards comes from the builder that was called.
	/// </summary>
	public static void SetAccessRequest(APIRequest request, APIAccessId.ID id, APIAccessParameter param)
	{
		// Callers that need no parameter pass none.
		if (param == null)
		{
			// Replacing null with a fresh parameter set lets the cases below dereference param
			// directly. The BROTHER_APPLY case does this when it reads
			// param.m_parameterDictionary, and without the replacement a null param would throw
			// there.
			param = new APIAccessParameter();
		}
		// Cases are grouped under short feature labels, but these are only comments and the target
		// class does not always follow them. The comment and leader setters go to
		// APIAccessForProfile, and the multi play block goes to APIAccessForSystem.
		switch (id)
		{
		// system
		case APIAccessId.ID.SYSTEM_START:							APIAccessForSystem.setRequestOnline_START(request, param); break;
		case APIAccessId.ID.SYSTEM_LOGIN:							APIAccessForSystem.setRequestOnline_LOGIN(request, param); break;
		case APIAccessId.ID.SYSTEM_GET_FASTEST_CONF:				APIAccessForSystem.setRequestOnline_GET_FASTEST_CONF(request, param); break;
		case APIAccessId.ID.GET_SYSTEM_CONF:						APIAccessForSystem.setRequestOnline_GET_SYSTEM_CONF(request, param); break;
		case APIAccessId.ID.SYSTEM_GET_MASTER_DATA_INFO:			APIAccessForSystem.setRequestOnline_GET_MASTER_DATA_INFO(request, param); break;
		case APIAccessId.ID.SYSTEM_GET_ASSET_BUNDLE_INFO:			APIAccessForSystem.setRequestOnline_GET_ASSET_BUNDLE_INFO(request, param); break;
		case APIAccessId.ID.SYSTEM_GET_USER_PROFILE_INFO:			APIAccessForSystem.setRequestOnline_GET_USER_PROFILE_INFO(request, param); break;
		// SYSTEM_GET_MONSTER_INFO and the two ids below share one builder and differ only by the
		// COMMON_REQS value: MONSTER here, INFO for both GET_USER_ITEM_DATA and
		// SYSTEM_GET_STAR_PIECE_INFO. None of the three has a case in UpdateResult, so their
		// replies reach only the common reads that run before its switch.
		case APIAccessId.ID.SYSTEM_GET_MONSTER_INFO:				APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.MONSTER); break;
		case APIAccessId.ID.GET_USER_ITEM_DATA:						APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.INFO); break;
		// Same builder and same INFO value as GET_USER_ITEM_DATA, so given the same param these
		// two ids build identical requests. Setting them apart would need a distinct COMMON_REQS
		// value or a builder of their own.
		case APIAccessId.ID.SYSTEM_GET_STAR_PIECE_INFO:				APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.INFO); break;
		// UpdateResult has no case for this option setter. The same is true of the profile setter,
		// the announcement accept, the repayment reservation, the stamina recovery, the once
		// status save, both reports, the scheme referer and the additional tutorial step further
		// down. Each of these builds a request whose reply only the common reads see.
		case APIAccessId.ID.SYSTEM_SET_OPTION:						APIAccessForSystem.setRequestOnline_SET_OPTION(request, param); break;
		case APIAccessId.ID.SYSTEM_SET_USER_NAME:					APIAccessForSystem.setRequestOnline_SET_USER_NAME(request, param); break;
		// The comment and leader setters are built by APIAccessForProfile, not APIAccessForSystem,
		// although their ids carry the SYSTEM_ prefix. UpdateResult also sends their replies to
		// APIAccessForProfile, so both halves of each change live in that class.
		case APIAccessId.ID.SYSTEM_SET_USER_COMMENT:				APIAccessForProfile.setRequestOnline_SET_MESSAGE(request, param); break;
		case APIAccessId.ID.SYSTEM_SET_USER_LEADER:					APIAccessForProfile.setRequestOnline_SET_LEADER_MONSTER(request, param); break;
		case APIAccessId.ID.SYSTEM_SET_USER_PROFILE:				APIAccessForSystem.setRequestOnline_SET_USER_PROFILE(request, param); break;
		case APIAccessId.ID.SYSTEM_GET_GLOBAL_ANNOUNCEMENT:			APIAccessForSystem.setRequestOnline_GET_GLOBAL_ANNOUNCEMENT(request, param); break;
		case APIAccessId.ID.SYSTEM_ACCEPT_GLOBAL_ANNOUNCEMENT:		APIAccessForSystem.setRequestOnline_ACCEPT_GLOBAL_ANNOUNCEMENT(request, param); break;
		case APIAccessId.ID.SYSTEM_RESERVE_USER_REPAYMENT:			APIAccessForSystem.setRequestOnline_RESERVE_USER_REPAYMENT(request, param); break;
		// UpdateResult reads this one reply three times, in this order: with the information list
		// reader, then the common event info reader, then the event list reader. A change to what
		// this request asks for therefore reaches the event readers too.
		case APIAccessId.ID.SYSTEM_GET_INFORMATION_LIST:			APIAccessForSystem.setRequestOnline_GET_INFORMATION_LIST(request, param); break;
		case APIAccessId.ID.INFORMATION_GET_PRESENT:				APIAccessForSystem.setRequestOnline_INFORMATION_GET_PRESENT(request, param); break;
		case APIAccessId.ID.SYSTEM_PRESENT_INFO_ITEM_RECEIVE:		APIAccessForSystem.setRequestOnline_PRESENT_INFO_ITEM_RECEIVE(request, param); break;
		case APIAccessId.ID.SYSTEM_PRESENT_CAMPAIGN_RECEIVE:		APIAccessForSystem.setRequestOnline_PRESENT_CAMPAIGN_RECEIVE(request, param); break;
		case APIAccessId.ID.SYSTEM_RECOVER_STAMINA_ALL:				APIAccessForSystem.setRequestOnline_RECOVER_STAMINA_ALL(request, param); break;
		case APIAccessId.ID.SYSTEM_GET_TRANSFER_CODE:				APIAccessForSystem.setRequestOnline_GET_TRANSFER_CODE(request, param); break;
		case APIAccessId.ID.SYSTEM_SEND_TRANSFER_CODE:				APIAccessForSystem.setRequestOnline_SEND_TRANSFER_CODE(request, param); break;
		case APIAccessId.ID.SAVE_USER_MAIL_ADDRESS:					APIAccessForSystem.setRequestOnline_SAVE_USER_MAIL_ADDRESS(request, param); break;
		case APIAccessId.ID.SEND_ADDRESS_TRANSFER_CODE:				APIAccessForSystem.setRequestOnline_SEND_ADDRESS_TRANSFER_CODE(request, param); break;
		// GET_ANY_USERINFO reuses the profile info builder of SYSTEM_GET_USER_PROFILE_INFO. No id
		// is passed, so only param can make the two requests differ, and UpdateResult sends both
		// replies to one reader.
		case APIAccessId.ID.GET_ANY_USERINFO:						APIAccessForSystem.setRequestOnline_GET_USER_PROFILE_INFO(request, param); break;
		case APIAccessId.ID.SAVE_LATEST_USER_DEVICE:				APIAccessForSystem.setRequestOnline_SAVE_LATEST_USER_DEVICE(request, param); break;
		case APIAccessId.ID.SAVE_ONCE_STATUS:						APIAccessForSystem.setRequestOnline_SAVE_ONCE_STATUS(request, param); break;
		case APIAccessId.ID.SYSTEM_GET_COMPASS_SUPPORT_URL:			APIAccessForSystem.setRequestOnline_GET_COMPASS_SUPPORT_URL(request, param); break;
		case APIAccessId.ID.SYSTEM_GET_TRANSFER_DESCRIPTION_URL:	APIAccessForSystem.setRequestOnline_GET_TRANSFER_DESCRIPTION_URL(request, param); break;
		case APIAccessId.ID.SYSTEM_GET_SOKET_SERVER_URL:			APIAccessForSystem.setRequestOnline_GET_SOKET_SERVER_URL(request, param); break;
		case APIAccessId.ID.SYSTEM_GET_RECORD_INFO:					APIAccessForSystem.setRequestOnline_GET_RECORD_INFO(request, param); break;
		case APIAccessId.ID.SYSTEM_REPORT_GENERAL_LOG:				APIAccessForSystem.setRequestOnline_REPORT_GENERAL_LOG(request, param); break;
		case APIAccessId.ID.SYSTEM_REPORT_SYSTEM_INFO:				APIAccessForSystem.setRequestOnline_REPORT_SYSTEM_INFO(request, param); break;
		case APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_DATA:		APIAccessForSystem.setRequestOnline_GET_USER_COMPLETION_DATA(request, param); break;
		// The reward data id reuses the completion data builder, and UpdateResult reads both
		// replies with one reader. Nothing but param separates the two ids anywhere in this class.
		case APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_REWARD_DATA:	APIAccessForSystem.setRequestOnline_GET_USER_COMPLETION_DATA(request, param); break;
		case APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_MONSTER:		APIAccessForSystem.setRequestOnline_GET_USER_COMPLETION_MONSTER(request, param); break;
		// The completion reward and series reward ids have builders of their own but no
		// UpdateResult case. Unlike the two completion data ids above them, their replies reach
		// only the common reads.
		case APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_REWARD:		APIAccessForSystem.setRequestOnline_GET_USER_COMPLETION_REWARD(request, param); break;
		case APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_SERIES_REWARD:	APIAccessForSystem.setRequestOnline_GET_USER_COMPLETION_SERIES_REWARD(request, param); break;
		case APIAccessId.ID.SCHEME_REFERER:							APIAccessForSystem.setRequestOnline_SCHEME_REFERER(request, param); break;
		case APIAccessId.ID.TUTORIAL_SET_STEP:						APIAccessForSystem.setRequestOnline_TUTORIAL_SET_STEP(request, param); break;
		// Unlike TUTORIAL_SET_STEP above it, this step id has no reader in UpdateResult. Adding
		// one needs a case there, since without it nothing specific to this access runs on its
		// reply.
		case APIAccessId.ID.ADDITIONAL_TUTORIAL_SET_STEP:			APIAccessForSystem.setRequestOnline_ADDITIONAL_TUTORIAL_SET_STEP(request, param); break;
		case APIAccessId.ID.TUTORIAL_END:							APIAccessForSystem.setRequestOnline_TUTORIAL_END(request, param); break;

		// monster
		case APIAccessId.ID.MONSTER_ASSETBUNDLE:					APIAccessForMonster.setRequestOnline_ASSETBUNDLE(request, param); break;
		case APIAccessId.ID.MONSTER_POWER_UP:						APIAccessForMonster.setRequestOnline_POWER_UP(request, param); break;
		case APIAccessId.ID.MONSTER_EVOLUTION:						APIAccessForMonster.setRequestOnline_EVOLUTION(request, param); break;
		// The party, seasonal monster list and seasonal event list requests have no UpdateResult
		// case. POWER_UP, EVOLUTION and the synergy party list each do.
		case APIAccessId.ID.MONSTER_SET_PARTY_ALL:					APIAccessForMonster.setRequestOnline_SET_PARTY_ALL(request, param); break;
		case APIAccessId.ID.MONSTER_SYNERGY_MONSTER_PARTY_LIST:		APIAccessForMonster.setRequestOnline_SYNERGY_MONSTER_PARTY_LIST(request, param); break;
		case APIAccessId.ID.SEASONAL_MONSTER_LIST_EX:				APIAccessForMonster.setRequestOnline_SEASONAL_MONSTER_LIST_EX(request, param); break;
		case APIAccessId.ID.SEASONAL_EVENT_LIST:					APIAccessForMonster.setRequestOnline_SEASONAL_EVENT_LIST(request, param); break;
		// WEAPON_ASSETBUNDLE is built and read by the monster asset bundle methods, not by
		// APIAccessForWeapon. Both asset bundle ids thus share one builder and one reader, and
		// only param tells their requests apart.
		case APIAccessId.ID.WEAPON_ASSETBUNDLE:						APIAccessForMonster.setRequestOnline_ASSETBUNDLE(request, param); break;

		// world
		case APIAccessId.ID.WORLD_DUNGEON_START:					APIAccessForWorld.setRequestOnline_DUNGEON_START(request, param); break;
		// Dungeon start, result, retire and continue pair one to one with readers that carry the
		// same suffix in UpdateResult.
		case APIAccessId.ID.WORLD_DUNGEON_RESULT:					APIAccessForWorld.setRequestOnline_DUNGEON_RESULT(request, param); break;
		case APIAccessId.ID.WORLD_DUNGEON_RESULT_RETIRE:			APIAccessForWorld.setRequestOnline_DUNGEON_RESULT_RETIRE(request, param); break;
		// WORLD_FILLING is built by setRequestOnline_DUNGEON_FILLING, and several world cases
		// below also use builders whose names differ from their ids. Tracing an access therefore
		// means searching by the case, not by matching names.
		case APIAccessId.ID.WORLD_FILLING:							APIAccessForWorld.setRequestOnline_DUNGEON_FILLING(request, param); break;
		case APIAccessId.ID.WORLD_DUNGEON_CONTINUE:					APIAccessForWorld.setRequestOnline_DUNGEON_CONTINUE(request, param); break;
		// The map action update is built by setRequestOnline_MAP_ACTION_RESULT. In UpdateResult
		// its reply first passes through the common map action read made for every id, then
		// through the _SAVE reader in its own case.
		case APIAccessId.ID.WORLD_MAP_ACTION_UPDATE:				APIAccessForWorld.setRequestOnline_MAP_ACTION_RESULT(request, param); break;
		case APIAccessId.ID.WORLD_GET_SUCHEDULE_EVENT_INFO:			APIAccessForWorld.setRequestOnline_WORLD_GET_SUCHEDULE_EVENT_INFO(request, param); break;
		case APIAccessId.ID.WORLD_GET_STAGE_HINT:					APIAccessForWorld.setRequestOnline_GET_WORLD_STAGE_HINT(request, param); break;
		case APIAccessId.ID.WORLD_UNLOCK_SOLO_EVENT:				APIAccessForWorld.setRequestOnline_WORLD_UNLOCK_SOLO_EVENT(request, param); break;
		// The secret shop purchase has no UpdateResult case, and neither does GUEST_PAY_LIFE at
		// the end of this group. Their replies reach only the common reads.
		case APIAccessId.ID.WORLD_SECRET_SHOP_PURCHASE:				APIAccessForWorld.setRequestOnline_WORLD_SECRET_SHOP_PURCHASE(request, param); break;
		case APIAccessId.ID.WORLD_GET_RESUME_INFO:					APIAccessForWorld.setRequestOnline_WORLD_RESUME_INFO(request, param); break;
		// The merchant info built here is read back by
		// updateOnline_GET_WORLD_REQUEST_SECRET_GACHA_MERCHANT, a reader whose name shares little
		// with the id.
		case APIAccessId.ID.WORLD_GET_GACHA_MERCHANT_INFO:			APIAccessForWorld.setRequestOnline_WORLD_GET_GACHA_MERCHANT_INFO(request, param); break;
		case APIAccessId.ID.WORLD_GET_TOWER_MAP_INFO:				APIAccessForWorld.setRequestOnline_WORLD_GET_TOWER_MAP_INFO(request, param); break;
		case APIAccessId.ID.WORLD_UNLOCK_GATE:						APIAccessForWorld.setRequestOnline_WORLD_UNLOCK_GATE(request, param); break;
		// UpdateResult reads this reply with the daily event reader and then with both schedule
		// readers that WORLD_GET_SUCHEDULE_EVENT_INFO uses.
		case APIAccessId.ID.WORLD_GET_DAILY_EVENT_INFO:				APIAccessForWorld.setRequestOnline_WORLD_GET_DAILY_EVENT_INFO(request, param); break;
		case APIAccessId.ID.WORLD_DROP_ITEM_PRIZE_INFO:				APIAccessForWorld.setRequestOnline_WORLD_DROP_ITEM_PRIZE_INFO(request, param); break;
		case APIAccessId.ID.WORLD_ACTIVITY_LOG:						APIAccessForWorld.setRequestOnline_WORLD_ACTIVITY_LOG(request, param); break;
		case APIAccessId.ID.WORLD_SOLO_TOWER_INFO:					APIAccessForWorld.setRequestOnline_WORLD_SOLO_TOWER_INFO(request, param); break;
		case APIAccessId.ID.WORLD_EVENT_SCHEDULE_PUSH_RESERVATION:	APIAccessForWorld.setRequestOnline_WORLD_EVENT_SCHEDULE_PUSH_RESERVATION(request, param); break;
		case APIAccessId.ID.WORLD_GET_EVENT_SINGLE_DETAIL:			APIAccessForWorld.setRequestOnline_WORLD_EVENT_SINGLE_DETAIL(request, param); break;
		case APIAccessId.ID.WORLD_UNDERGROUND_STAGE_INFO:			APIAccessForWorld.setRequestOnline_WORLD_UNDERGROUND_STAGE_INFO(request, param); break;
		case APIAccessId.ID.UNDERGROUND_INFO:						APIAccessForWorld.setRequestOnline_UNDERGROUND_INFO(request, param); break;
		case APIAccessId.ID.GUEST_PAY_LIFE:							APIAccessForWorld.setRequestOnline_DUNGEON_GUEST_FILL_LIFE(request, param); break;

		// gacha
		case APIAccessId.ID.GACHA_GET_LIST:							APIAccessForGacha.setRequestOnline_GET_LIST(request, param); break;
		// GACHA_PLAY and GACHA_REPLAY share one builder and one reader, with the last argument
		// false for GACHA_PLAY and true for GACHA_REPLAY. The same value goes to both the builder
		// and the reader of each id, so a new play variant needs its flag set in both switches.
		case APIAccessId.ID.GACHA_PLAY:								APIAccessForGacha.setRequestOnline_PLAY(request, param, false); break;
		case APIAccessId.ID.GACHA_REPLAY:							APIAccessForGacha.setRequestOnline_PLAY(request, param, true); break;
		case APIAccessId.ID.GACHA_GET_MONSTER_LIST:					APIAccessForGacha.setRequestOnline_GET_MONSTER_LIST(request, param); break;
		case APIAccessId.ID.GACHA_GET_HISTORY_LIST:					APIAccessForGacha.setRequestOnline_GET_HISTORY_LIST(request, param); break;
		case APIAccessId.ID.GACHA_GET_ARCHIVE_LIST:					APIAccessForGacha.setRequestOnline_GET_ARCHIVE_LIST(request, param); break;
		case APIAccessId.ID.GACHA_GET_ARCHIVE_GACHA_INFO:			APIAccessForGacha.setRequestOnline_GET_ARCHIVE_GACHA_INFO(request, param); break;
		// The forced info open and the merchant second check below it have no UpdateResult case.
		case APIAccessId.ID.GACHA_FORCE_INFO_OPEN:					APIAccessForGacha.setRequestOnline_FORCE_INFO_OPEN(request, param); break;
		case APIAccessId.ID.GACHA_FUJIWARA_MERCHANT_SECOND_CHECK:	APIAccessForGacha.setRequestOnline_FUJIWARA_MERCHANT_SECOND_CHECK(request, param); break;
		// USER_GACHA_DATA is built by APIAccessForGacha, but its reply is read by
		// APIAccessForShop.updateOnline_UPDATE_USER_GACHA_DATA. A change to this access therefore
		// touches two classes.
		case APIAccessId.ID.USER_GACHA_DATA:						APIAccessForGacha.setRequestOnline_USER_GACHA_DATA(request, param); break;
		// The four AFGACHA_ ids and the deck edit go to APIAccessForArtifact, and each of the five
		// has a reader in the same class in UpdateResult.
		case APIAccessId.ID.AFGACHA_GET_LIST:						APIAccessForArtifact.setRequestOnline_GET_LIST(request, param); break;
		case APIAccessId.ID.AFGACHA_PLAY:							APIAccessForArtifact.setRequestOnline_PLAY(request, param); break;
		case APIAccessId.ID.AFGACHA_GET_HISTORY_LIST:				APIAccessForArtifact.setRequestOnline_GET_HISTORY_LIST(request, param); break;
		case APIAccessId.ID.AFGACHA_GET_ARTIFACT_LIST:				APIAccessForArtifact.setRequestOnline_GET_ARTIFACT_LIST(request, param); break;
		case APIAccessId.ID.ARTIFACT_DECK_EDIT:						APIAccessForArtifact.setRequestOnline_ARTIFACT_DECK_EDIT(request, param); break;

		// shop
		case APIAccessId.ID.SHOP_GET_LIST:							APIAccessForShop.setRequestOnline_GET_LIST(request, param); break;
		// All fifteen shop ids in this group also have an UpdateResult case, so every shop reply
		// reaches a shop reader after the common reads.
		case APIAccessId.ID.SHOP_DUMMY_PURCHASE:					APIAccessForShop.setRequestOnline_DUMMY_PURCHASE(request, param); break;
		case APIAccessId.ID.SHOP_EXCHANGE:							APIAccessForShop.setRequestOnline_EXCHANGE(request, param); break;
		case APIAccessId.ID.SHOP_FORCING_EXCHANGE:					APIAccessForShop.setRequestOnline_FORCING_EXCHANGE(request, param); break;
		case APIAccessId.ID.SHOP_GACHA_EXCHANGE:					APIAccessForShop.setRequestOnline_GACHA_EXCHANGE(request, param); break;
		case APIAccessId.ID.SHOP_GET_BONUS_CRYSTAL:					APIAccessForShop.setRequestOnline_GET_BONUS_CRYSTAL(request, param); break;
		case APIAccessId.ID.SHOP_RESERVE_ITEM:						APIAccessForShop.setRequestOnline_RESERVE_ITEM(request, param); break;
		// The reader names differ from the builder names for two shop ids. The VIP card builder is
		// VIPCARD_MERCHANT_INFO and its reader GET_SHOP_VIPCARD_MERCHANT; the popup builder is
		// SET_MERCHANT_POPUP_VIEW and its reader GET_MERCHANT_POPUP_VIEW.
		case APIAccessId.ID.SHOP_VIPCARD_MERCHANT:					APIAccessForShop.setRequestOnline_VIPCARD_MERCHANT_INFO(request, param); break;
		case APIAccessId.ID.SHOP_MERCHANT_POPUP_VIEW:				APIAccessForShop.setRequestOnline_SET_MERCHANT_POPUP_VIEW(request, param); break;
		case APIAccessId.ID.SHOP_PURCHASE_AU:						APIAccessForShop.setRequestOnline_SHOP_PURCHASE_AU(request, param); break;
		case APIAccessId.ID.SHOP_RECOMMEND_NOTICE:					APIAccessForShop.setRequestOnline_SHOP_RECOMMEND_NOTICE(request, param); break;
		case APIAccessId.ID.SHOP_PURCHASE_CHECK:					APIAccessForShop.setRequestOnline_SHOP_PURCHASE_CHECK(request, param); break;
		case APIAccessId.ID.GET_PURCHASE_CARD_INFO:					APIAccessForShop.setRequestOnline_GET_PURCHASE_CARD_INFO(request, param); break;
		case APIAccessId.ID.SHOP_CHECK_AGE:							APIAccessForShop.setRequestOnline_CHECK_AGE(request, param); break;
		case APIAccessId.ID.SHOP_STAGE_INFO:						APIAccessForShop.setRequestOnline_SHOP_STAGE_INFO(request, param); break;

		// mission
		case APIAccessId.ID.MISSION_LIST:							APIAccessForMission.setRequestOnline_MISSION_LIST(request, param); break;
		// All nine mission ids pair one to one with readers of the same suffix in UpdateResult.
		case APIAccessId.ID.MISSION_PRIZE_RECEIVE:					APIAccessForMission.setRequestOnline_MISSION_PRIZE_RECEIVE(request, param); break;
		case APIAccessId.ID.MISSION_NEW_RESERVED:					APIAccessForMission.setRequestOnline_MISSION_NEW_RESERVED(request, param); break;
		case APIAccessId.ID.MISSION_LIST_WINDOW_NEW_READ:			APIAccessForMission.setRequestOnline_MISSION_LIST_WINDOW_NEW_READ(request, param); break;
		case APIAccessId.ID.MISSION_CLEAR:							APIAccessForMission.setRequestOnline_MISSION_CLEAR(request, param); break;
		case APIAccessId.ID.MISSION_TUTORIAL_CHECK:					APIAccessForMission.setRequestOnline_MISSION_TUTORIAL_CHECK(request, param); break;
		case APIAccessId.ID.MISSION_REWARD_SELECT_LIST:				APIAccessForMission.setRequestOnline_MISSION_REWARD_SELECT_LIST(request, param); break;
		case APIAccessId.ID.MISSION_REWARD_SELECT_SUBMIT:			APIAccessForMission.setRequestOnline_MISSION_REWARD_SELECT_SUBMIT(request, param); break;
		case APIAccessId.ID.MISSION_LIST_AND_RESULT:				APIAccessForMission.setRequestOnline_MISSION_LIST_AND_RESULT(request, param); break;

		// exchange
		case APIAccessId.ID.EXCHANGE_TOP:							APIAccessForExchange.setRequestOnline_EXCHANGE_TOP(request, param); break;
		// Both exchange ids pair one to one with readers of the same suffix.
		case APIAccessId.ID.EXCHANGE_REWARD:						APIAccessForExchange.setRequestOnline_EXCHANGE_REWARD(request, param); break;

		// social
		case APIAccessId.ID.SOCIAL_FACEBOOK_FRIEND_LIST:			APIAccessForSocial.setRequestOnline_FACEBOOK_FRIEND_LIST(request, param); break;
		case APIAccessId.ID.SOCIAL_FACEBOOK_FRIEND_FETCH:			APIAccessForSocial.setRequestOnline_FACEBOOK_FRIEND_FETCH(request, param); break;
		case APIAccessId.ID.SOCIAL_INVITE_REGIST:					APIAccessForSocial.setRequestOnline_INVITE_REGIST(request, param); break;
		case APIAccessId.ID.SOCIAL_INVITE_COMPLETE:					APIAccessForSocial.setRequestOnline_INVITE_COMPLETE(request, param); break;
		case APIAccessId.ID.SOCIAL_FRIEND_INVITE:					APIAccessForSocial.setRequestOnline_FRIEND_INVITE(request, param); break;
		case APIAccessId.ID.SOCIAL_FRIEND_INVITE_TOP:				APIAccessForSocial.setRequestOnline_FRIEND_INVITE_TOP(request, param); break;
		case APIAccessId.ID.SOCIAL_SEND_CAMPAIGN_CODE:				APIAccessForSocial.setRequestOnline_SEND_CAMPAIGN_CODE(request, param); break;
		case APIAccessId.ID.SOCIAL_REWARD_CODE_REGIST:				APIAccessForSocial.setRequestOnline_REWARD_CODE_REGIST(request, param); break;
		case APIAccessId.ID.SOCIAL_LOBI_LOGIN_GET:					APIAccessForSocial.setRequestOnline_LOBI_LOGIN_GET(request, param); break;
		case APIAccessId.ID.SOCIAL_LOBI_SET_RECORDING:				APIAccessForSocial.setRequestOnline_LOBI_SET_RECORDING(request, param); break;
		case APIAccessId.ID.SOCIAL_LOBI_SET_SHARE:					APIAccessForSocial.setRequestOnline_LOBI_SET_SHARE(request, param); break;
		case APIAccessId.ID.SOCIAL_LINE_URLSCHEME_INFO:				APIAccessForSocial.setRequestOnline_LINE_URLSCHEME_INFO(request, param); break;
		case APIAccessId.ID.SOCIAL_COMMUNITY_INFO:					APIAccessForSocial.setRequestOnline_COMMUNITY_INFO(request, param); break;
		// ANARIZE_FRIEND_INVITE is built by APIAccessForAnarize, not APIAccessForSocial. It is the
		// one id in this group with no UpdateResult case.
		case APIAccessId.ID.ANARIZE_FRIEND_INVITE:					APIAccessForAnarize.setRequestOnline_FRIEND_INVITE(request, param); break;

		// arena, ranking, championship
		case APIAccessId.ID.API_ArenaTop:							APIAccessForArena.setRequestOnline_ARENA_TOP(request, param); break;
		case APIAccessId.ID.API_ArenaUserInfo:						APIAccessForArena.setRequestOnline_ARENA_USER_INFO(request, param); break;
		case APIAccessId.ID.ARENA_USER_BATTLE_HISTORY:				APIAccessForArena.setRequestOnline_ARENA_USER_BattleHistory(request, param); break;
		case APIAccessId.ID.ARENA_BATTLE_DETAIL_HISTORY:			APIAccessForArena.setRequestOnline_ARENA_BATTLE_DETAIL_HISTORY(request, param); break;
		case APIAccessId.ID.API_ArenaFriendRoomInfo:				APIAccessForArena.setRequestOnline_ARENA_FRIEND_ROOM_INFO(request, param); break;
		case APIAccessId.ID.ARENA_BATTLE_RESULT:					APIAccessForArena.setRequestOnline_ARENA_BATTLE_RESULT(request, param); break;
		// ARENA_LOBBY is the only arena id with no reader in UpdateResult.
		case APIAccessId.ID.ARENA_LOBBY:							APIAccessForArena.setRequestOnline_ARENA_LOBBY(request, param); break;
		// The three ranking ids call the same builder, and no id argument is passed, so this
		// switch does not tell them apart; only param can. UpdateResult likewise reads all three
		// replies with one reader.
		case APIAccessId.ID.API_RANKING_LIST:						APIAccessForRanking.setRequestOnline_GET_EVENT_RANKING(request, param); break;
		case APIAccessId.ID.API_RANKING_RATE_LIST:					APIAccessForRanking.setRequestOnline_GET_EVENT_RANKING(request, param); break;
		case APIAccessId.ID.API_RANKING_BORDER_LIST:				APIAccessForRanking.setRequestOnline_GET_EVENT_RANKING(request, param); break;
		// The eight championship ids pair one to one with readers of the same suffix.
		case APIAccessId.ID.CHAMPIONSHIP_TOP:						APIAccessForChampionship.setRequestOnline_CHAMPIONSHIP_TOP(request, param); break;
		case APIAccessId.ID.CHAMPIONSHIP_MATCH_ENTRY:				APIAccessForChampionship.setRequestOnline_CHAMPIONSHIP_MATCH_ENTRY(request, param); break;
		case APIAccessId.ID.CHAMPIONSHIP_MATCH_STATUS:				APIAccessForChampionship.setRequestOnline_CHAMPIONSHIP_MATCH_STATUS(request, param); break;
		case APIAccessId.ID.CHAMPIONSHIP_ROUND_CONFIRM:				APIAccessForChampionship.setRequestOnline_CHAMPIONSHIP_ROUND_CONFIRM(request, param); break;
		case APIAccessId.ID.CHAMPIONSHIP_BATTLE_RESULT:				APIAccessForChampionship.setRequestOnline_CHAMPIONSHIP_BATTLE_RESULT(request, param); break;
		case APIAccessId.ID.CHAMPIONSHIP_BATTLE_HISTORY:			APIAccessForChampionship.setRequestOnline_CHAMPIONSHIP_BATTLE_HISTORY(request, param); break;
		case APIAccessId.ID.CHAMPIONSHIP_SCHEDULE:					APIAccessForChampionship.setRequestOnline_CHAMPIONSHIP_SCHEDULE(request, param); break;
		case APIAccessId.ID.CHAMPIONSHIP_ADVICE:					APIAccessForChampionship.setRequestOnline_CHAMPIONSHIP_ADVICE(request, param); break;

		// weapon
		case APIAccessId.ID.WEAPON_EQUIP:							APIAccessForWeapon.setRequestOnline_WEAPON_EQUIP(request, param); break;

		// chat
		case APIAccessId.ID.CHAT_GET_LIST:							APIAccessForChat.setRequestOnline_GET_LOG_LIST(request, param); break;
		// CHAT_GET_LIST uses the GET_LOG_LIST builder and reader, and all three chat ids pair one
		// to one across the two switches.
		case APIAccessId.ID.CHAT_SEND_MESSAGE:						APIAccessForChat.setRequestOnline_SEND_MESSAGE(request, param); break;
		case APIAccessId.ID.CHAT_ROOM_LIST:							APIAccessForChat.setRequestOnline_ROOM_LIST(request, param); break;

		// multi play
		case APIAccessId.ID.MULTI_PLAY_USER_BLOCK:					APIAccessForSystem.setRequestOnline_MULTI_PLAY_USER_BLOCK(request, param); break;

		// guild, brother
		case APIAccessId.ID.GUILD_INFO:
		case APIAccessId.ID.GUILD_MEMBER_LIST:
		case APIAccessId.ID.GUILD_USER_INVITE_LIST:
		case APIAccessId.ID.GUILD_BREAK_UP:
		case APIAccessId.ID.GUILD_LEAVE:
		case APIAccessId.ID.GUILD_CREATE:
		case APIAccessId.ID.GUILD_JOIN_REQUEST:
		case APIAccessId.ID.GUILD_JOIN_REPLY:
		case APIAccessId.ID.GUILD_INVITE_REPLY:
		case APIAccessId.ID.GUILD_INVITE_CANCEL:
		case APIAccessId.ID.GUILD_EXPEL:
		case APIAccessId.ID.GUILD_SEARCH_MEMBER_CANDIDATE:
		// Thirteen guild ids fall through to one builder that receives the id itself. Which fields
		// each of them sends is therefore decided inside APIAccessForGuild, not by this switch.
		case APIAccessId.ID.GUILD_UPDATE_MEMBER_ROLE:				APIAccessForGuild.setRequestOnline_GUILD(request, id, param); break;
		// GUILD_USER_RECRUIT has a builder of its own and gets no id, yet in UpdateResult it joins
		// the thirteen ids above in updateOnline_GUILD.
		case APIAccessId.ID.GUILD_USER_RECRUIT:						APIAccessForGuild.setRequestOnline_GUILD_USER_RECRUIT(request, param); break;
		case APIAccessId.ID.BROTHER_LIST:
		case APIAccessId.ID.BROTHER_APPROVE:
		case APIAccessId.ID.BROTHER_DENY:
		case APIAccessId.ID.BROTHER_DEVIATE:
		case APIAccessId.ID.BROTHER_UPDATE_MARK:
		case APIAccessId.ID.BROTHER_PUSH_MULTI_CALL:
		// Seven brother ids fall through to one builder that receives the id, in the same way as
		// the guild group.
		case APIAccessId.ID.BROTHER_GET_MULTI_CALLER:				APIAccessForBrother.setRequestOnline_BROTHER(request, id, param); break;
		// BROTHER_APPLY alone has its argument pulled out of param here. It gets the value under
		// "code", or string.Empty, the fallback given to UIUtil.GetData when that key is missing.
		// In UpdateResult it rejoins the other seven brother ids.
		case APIAccessId.ID.BROTHER_APPLY:							APIAccessForBrother.setRequestOnline_BROTHER_APPLY(request, param, UIUtil.GetData(param.m_parameterDictionary, "code", string.Empty)); break;

		// debug
		case APIAccessId.ID.DEBUG_API_LIFE:							APIAccessForDebug.setRequestOnline_DEBUG_LIFE_RECOVER(request, param); break;
		case APIAccessId.ID.DEBUG_API_MONSTER:						APIAccessForDebug.setRequestOnline_DEBUG_MONSTER_AQUIRE(request, param); break;
		// The plain and max stat monster debug ids have separate builders but share
		// updateOnline_DEBUG_MONSTER_AQUIRE for their replies.
		case APIAccessId.ID.DEBUG_API_MAX_STAT_MONSTER:				APIAccessForDebug.setRequestOnline_DEBUG_MAX_STAT_MONSTER_ACQUIRE(request, param); break;
		case APIAccessId.ID.DEBUG_API_WORLD:						APIAccessForDebug.setRequestOnline_DEBUG_WORLD_CLEAR(request, param); break;
		case APIAccessId.ID.DEBUG_API_SOUL:							APIAccessForDebug.setRequestOnline_DEBUG_SOUL_AQUIRE(request, param); break;

		// An id with no case above lands here. The error names the id, and the method returns
		// without any builder having touched the request.
		default:
			Debug.LogError("APIAccessOnline: no activity for the access " + id);
			break;
		}
	}

	/// <summary>
	/// Reads one reply into game data: the common reads first, then the readers in this id's case.
	/// This switch has no default branch, so an id without a case, such as MULTI_PLAY_USER_BLOCK,
	/// stops after the common reads and logs nothing.
	/// </summary>
	public static void UpdateResult(APIAccessId.ID id, APIRequestResult result)
	{
		// These four calls come before the switch, so every per-id reader below runs on a result
		// the common readers have already been given. Moving them after the switch would change
		// that order for every access.
		APIAccessForSystem.updateOnline_COMMON_GET_USER_INFO(result);
		APIAccessForArtifact.updateOnline_COMMON_GET_USER_ARTIFACTS(result);
		APIAccessForWorld.updateOnline_COMMON_WORLD_GET_DUNGEON_INFO(result);
		// For WORLD_MAP_ACTION_UPDATE this common map action read runs first, and the _SAVE reader
		// in that id's case runs afterwards on the same result.
		APIAccessForWorld.updateOnline_COMMON_WORLD_MAP_ACTION_INFO(result);
		switch (id)
		{
		// system
		case APIAccessId.ID.SYSTEM_START:							APIAccessForSystem.updateOnline_START(result); break;
		case APIAccessId.ID.SYSTEM_LOGIN:							APIAccessForSystem.updateOnline_LOGIN(result); break;
		case APIAccessId.ID.SYSTEM_GET_FASTEST_CONF:				APIAccessForSystem.updateOnline_GET_FASTEST_CONF(result); break;
		case APIAccessId.ID.GET_SYSTEM_CONF:						APIAccessForSystem.updateOnline_GET_SYSTEM_CONF(result); break;
		case APIAccessId.ID.SYSTEM_GET_MASTER_DATA_INFO:			APIAccessForSystem.updateOnline_GET_MASTER_DATA_INFO(result); break;
		case APIAccessId.ID.SYSTEM_GET_ASSET_BUNDLE_INFO:			APIAccessForSystem.updateOnline_GET_ASSET_BUNDLE_INFO(result); break;
		// SYSTEM_GET_USER_PROFILE_INFO falls through to the reader it shares with
		// GET_ANY_USERINFO, which matches the builder the two ids share.
		case APIAccessId.ID.SYSTEM_GET_USER_PROFILE_INFO:
		case APIAccessId.ID.GET_ANY_USERINFO:						APIAccessForSystem.updateOnline_GET_USER_PROFILE_INFO(result); break;
		case APIAccessId.ID.SYSTEM_SET_USER_NAME:					APIAccessForSystem.updateOnline_SET_USER_NAME(result); break;
		// The comment and leader replies are read by APIAccessForProfile, the same class that
		// built their requests.
		case APIAccessId.ID.SYSTEM_SET_USER_COMMENT:				APIAccessForProfile.updateOnline_SET_MESSAGE(result); break;
		case APIAccessId.ID.SYSTEM_SET_USER_LEADER:					APIAccessForProfile.updateOnline_SET_LEADER_MONSTER(result); break;
		case APIAccessId.ID.SYSTEM_GET_GLOBAL_ANNOUNCEMENT:			APIAccessForSystem.updateOnline_GET_GLOBAL_ANNOUNCEMENT(result); break;
		// This one reply is read three times, in order: information list, common event info, then
		// event list.
		case APIAccessId.ID.SYSTEM_GET_INFORMATION_LIST:
			APIAccessForSystem.updateOnline_GET_INFORMATION_LIST(result);
			APIAccessForWorld.updateOnline_COMMON_WORLD_GET_EVENT_INFO(result);
			APIAccessForWorld.updateOnline_GET_EVENT_LIST(result);
			break;
		case APIAccessId.ID.SYSTEM_PRESENT_INFO_ITEM_RECEIVE:		APIAccessForSystem.updateOnline_PRESENT_INFO_ITEM_RECEIVE(result); break;
		case APIAccessId.ID.SYSTEM_PRESENT_CAMPAIGN_RECEIVE:		APIAccessForSystem.updateOnline_PRESENT_CAMPAIGN_RECEIVE(result); break;
		case APIAccessId.ID.INFORMATION_GET_PRESENT:				APIAccessForSystem.updateOnline_INFORMATION_GET_PRESENT(result); break;
		case APIAccessId.ID.SYSTEM_GET_TRANSFER_CODE:				APIAccessForSystem.updateOnline_GET_TRANSFER_CODE(result); break;
		case APIAccessId.ID.SYSTEM_SEND_TRANSFER_CODE:				APIAccessForSystem.updateOnline_SEND_TRANSFER_CODE(result); break;
		case APIAccessId.ID.SAVE_USER_MAIL_ADDRESS:					APIAccessForSystem.updateOnline_SAVE_USER_MAIL_ADDRESS(result); break;
		case APIAccessId.ID.SEND_ADDRESS_TRANSFER_CODE:				APIAccessForSystem.updateOnline_SEND_ADDRESS_TRANSFER_CODE(result); break;
		case APIAccessId.ID.SAVE_LATEST_USER_DEVICE:				APIAccessForSystem.updateOnline_SAVE_LATEST_USER_DEVICE(result); break;
		case APIAccessId.ID.SYSTEM_GET_RECORD_INFO:					APIAccessForSystem.updateOnline_GET_RECORD_INFO(result); break;
		case APIAccessId.ID.SYSTEM_GET_COMPASS_SUPPORT_URL:			APIAccessForSystem.updateOnline_GET_COMPASS_SUPPORT_URL(result); break;
		case APIAccessId.ID.SYSTEM_GET_TRANSFER_DESCRIPTION_URL:	APIAccessForSystem.updateOnline_GET_TRANSFER_DESCRIPTION_URL(result); break;
		case APIAccessId.ID.SYSTEM_GET_SOKET_SERVER_URL:			APIAccessForSystem.updateOnline_GET_SOKET_SERVER_URL(result); break;
		case APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_MONSTER:		APIAccessForSystem.updateOnline_GET_USER_COMPLETION_MONSTER(result); break;
		// The two completion data ids fall through to one reader. The completion reward and series
		// reward ids have no case here at all.
		case APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_DATA:
		case APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_REWARD_DATA:	APIAccessForSystem.updateOnline_GET_USER_COMPLETION_DATA(result); break;
		// TUTORIAL_SET_STEP and TUTORIAL_END have readers, but ADDITIONAL_TUTORIAL_SET_STEP does
		// not.
		case APIAccessId.ID.TUTORIAL_SET_STEP:						APIAccessForSystem.updateOnline_TUTORIAL_SET_STEP(result); break;
		case APIAccessId.ID.TUTORIAL_END:							APIAccessForSystem.updateOnline_TUTORIAL_END(result); break;

		// monster
		case APIAccessId.ID.MONSTER_ASSETBUNDLE:
		// The weapon asset bundle falls through to the monster asset bundle reader, just as its
		// request uses the monster builder.
		case APIAccessId.ID.WEAPON_ASSETBUNDLE:						APIAccessForMonster.updateOnline_ASSETBUNDLE(result); break;
		case APIAccessId.ID.MONSTER_POWER_UP:						APIAccessForMonster.updateOnline_POWER_UP(result); break;
		case APIAccessId.ID.MONSTER_EVOLUTION:						APIAccessForMonster.updateOnline_EVOLUTION(result); break;
		case APIAccessId.ID.MONSTER_SYNERGY_MONSTER_PARTY_LIST:		APIAccessForMonster.updateOnline_SYNERGY_MONSTER_PARTY_LIST(result); break;

		// world
		case APIAccessId.ID.WORLD_DUNGEON_START:					APIAccessForWorld.updateOnline_DUNGEON_START(result); break;
		case APIAccessId.ID.WORLD_DUNGEON_RESULT:					APIAccessForWorld.updateOnline_DUNGEON_RESULT(result); break;
		case APIAccessId.ID.WORLD_DUNGEON_RESULT_RETIRE:			APIAccessForWorld.updateOnline_DUNGEON_RESULT_RETIRE(result); break;
		case APIAccessId.ID.WORLD_FILLING:							APIAccessForWorld.updateOnline_DUNGEON_FILLING(result); break;
		case APIAccessId.ID.WORLD_DUNGEON_CONTINUE:					APIAccessForWorld.updateOnline_DUNGEON_CONTINUE(result); break;
		// Only this case uses the _SAVE map action reader. It runs after the common map action
		// read that the method makes before the switch.
		case APIAccessId.ID.WORLD_MAP_ACTION_UPDATE:				APIAccessForWorld.updateOnline_COMMON_WORLD_MAP_ACTION_INFO_SAVE(result); break;
		// The schedule id reads its reply twice, once with the schedule reader and once with the
		// push info reader. WORLD_GET_DAILY_EVENT_INFO ends with the same two calls in the same
		// order.
		case APIAccessId.ID.WORLD_GET_SUCHEDULE_EVENT_INFO:
			APIAccessForWorld.updateOnline_COMMON_WORLD_GET_EVENT_SCHEDULE_INFO(result);
			APIAccessForWorld.updateOnline_COMMON_WORLD_GET_EVENT_SCHEDULE_PUSH_INFO(result);
			break;
		case APIAccessId.ID.WORLD_GET_STAGE_HINT:					APIAccessForWorld.updateOnline_GET_WORLD_STAGE_HINT(result); break;
		// The solo event unlock has no reader of its own. Its reply goes through the event info
		// reader that SYSTEM_GET_INFORMATION_LIST also calls.
		case APIAccessId.ID.WORLD_UNLOCK_SOLO_EVENT:				APIAccessForWorld.updateOnline_COMMON_WORLD_GET_EVENT_INFO(result); break;
		case APIAccessId.ID.WORLD_GET_RESUME_INFO:					APIAccessForWorld.updateOnline_WORLD_RESUME_INFO(result); break;
		// This reader pairs with the merchant info builder in SetAccessRequest, despite the
		// difference in names.
		case APIAccessId.ID.WORLD_GET_GACHA_MERCHANT_INFO:			APIAccessForWorld.updateOnline_GET_WORLD_REQUEST_SECRET_GACHA_MERCHANT(result); break;
		case APIAccessId.ID.WORLD_GET_TOWER_MAP_INFO:				APIAccessForWorld.updateOnline_WORLD_GET_TOWER_MAP_INFO(result); break;
		case APIAccessId.ID.WORLD_UNLOCK_GATE:						APIAccessForWorld.updateOnline_WORLD_UNLOCK_GATE(result); break;
		// The daily event reader runs before the two schedule readers, so these three calls in one
		// case read a single reply.
		case APIAccessId.ID.WORLD_GET_DAILY_EVENT_INFO:
			APIAccessForWorld.updateOnline_WORLD_GET_DAILY_EVENT_INFO(result);
			// The schedule asked with it: the soul gate's window shows the daily dungeons to come.
			APIAccessForWorld.updateOnline_COMMON_WORLD_GET_EVENT_SCHEDULE_INFO(result);
			APIAccessForWorld.updateOnline_COMMON_WORLD_GET_EVENT_SCHEDULE_PUSH_INFO(result);
			break;
		case APIAccessId.ID.WORLD_DROP_ITEM_PRIZE_INFO:				APIAccessForWorld.updateOnline_WORLD_DROP_ITEM_PRIZE_INFO(result); break;
		case APIAccessId.ID.WORLD_ACTIVITY_LOG:						APIAccessForWorld.updateOnline_WORLD_ACTIVITY_LOG(result); break;
		case APIAccessId.ID.WORLD_SOLO_TOWER_INFO:					APIAccessForWorld.updateOnline_WORLD_SOLO_TOWER_INFO(result); break;
		case APIAccessId.ID.WORLD_EVENT_SCHEDULE_PUSH_RESERVATION:	APIAccessForWorld.updateOnline_WORLD_EVENT_SCHEDULE_PUSH_RESERVATION(result); break;
		case APIAccessId.ID.WORLD_GET_EVENT_SINGLE_DETAIL:			APIAccessForWorld.updateOnline_WORLD_EVENT_SINGLE_DETAIL(result); break;
		case APIAccessId.ID.WORLD_UNDERGROUND_STAGE_INFO:			APIAccessForWorld.updateOnline_WORLD_UNDERGROUND_STAGE_INFO(result); break;
		case APIAccessId.ID.UNDERGROUND_INFO:						APIAccessForWorld.updateOnline_UNDERGROUND_INFO(result); break;

		// gacha
		case APIAccessId.ID.GACHA_GET_LIST:							APIAccessForGacha.updateOnline_GET_LIST(result); break;
		// The false and true values here match the ones given to the builder for the same two ids.
		case APIAccessId.ID.GACHA_PLAY:								APIAccessForGacha.updateOnline_PLAY(result, false); break;
		case APIAccessId.ID.GACHA_REPLAY:							APIAccessForGacha.updateOnline_PLAY(result, true); break;
		case APIAccessId.ID.GACHA_GET_MONSTER_LIST:					APIAccessForGacha.updateOnline_GET_MONSTER_LIST(result); break;
		case APIAccessId.ID.GACHA_GET_HISTORY_LIST:					APIAccessForGacha.updateOnline_GET_HISTORY_LIST(result); break;
		case APIAccessId.ID.GACHA_GET_ARCHIVE_LIST:					APIAccessForGacha.updateOnline_GET_ARCHIVE_LIST(result); break;
		case APIAccessId.ID.GACHA_GET_ARCHIVE_GACHA_INFO:			APIAccessForGacha.updateOnline_GET_ARCHIVE_GACHA_INFO(result); break;
		// The artifact gacha and deck edit readers live in APIAccessForArtifact, the class that
		// builds their requests.
		case APIAccessId.ID.AFGACHA_GET_LIST:						APIAccessForArtifact.updateOnline_GET_LIST(result); break;
		case APIAccessId.ID.AFGACHA_PLAY:							APIAccessForArtifact.updateOnline_PLAY(result); break;
		case APIAccessId.ID.AFGACHA_GET_HISTORY_LIST:				APIAccessForArtifact.updateOnline_GET_HISTORY_LIST(result); break;
		case APIAccessId.ID.AFGACHA_GET_ARTIFACT_LIST:				APIAccessForArtifact.updateOnline_GET_ARTIFACT_LIST(result); break;
		case APIAccessId.ID.ARTIFACT_DECK_EDIT:						APIAccessForArtifact.updateOnline_ARTIFACT_DECK_EDIT(result); break;

		// shop
		case APIAccessId.ID.SHOP_GET_LIST:							APIAccessForShop.updateOnline_GET_LIST(result); break;
		case APIAccessId.ID.SHOP_DUMMY_PURCHASE:					APIAccessForShop.updateOnline_DUMMY_PURCHASE(result); break;
		case APIAccessId.ID.SHOP_EXCHANGE:							APIAccessForShop.updateOnline_EXCHANGE(result); break;
		case APIAccessId.ID.SHOP_FORCING_EXCHANGE:					APIAccessForShop.updateOnline_FORCING_EXCHANGE(result); break;
		case APIAccessId.ID.SHOP_GACHA_EXCHANGE:					APIAccessForShop.updateOnline_GACHA_EXCHANGE(result); break;
		case APIAccessId.ID.SHOP_GET_BONUS_CRYSTAL:					APIAccessForShop.updateOnline_GET_BONUS_CRYSTAL(result); break;
		case APIAccessId.ID.SHOP_RESERVE_ITEM:						APIAccessForShop.updateOnline_RESERVE_ITEM(result); break;
		// Two shop readers are named apart from their builders: GET_SHOP_VIPCARD_MERCHANT reads
		// the VIP card reply, and GET_MERCHANT_POPUP_VIEW reads the reply of
		// SET_MERCHANT_POPUP_VIEW.
		case APIAccessId.ID.SHOP_VIPCARD_MERCHANT:					APIAccessForShop.updateOnline_GET_SHOP_VIPCARD_MERCHANT(result); break;
		case APIAccessId.ID.SHOP_MERCHANT_POPUP_VIEW:				APIAccessForShop.updateOnline_GET_MERCHANT_POPUP_VIEW(result); break;
		case APIAccessId.ID.SHOP_PURCHASE_AU:						APIAccessForShop.updateOnline_GET_SHOP_PURCHASE_AU(result); break;
		case APIAccessId.ID.SHOP_RECOMMEND_NOTICE:					APIAccessForShop.updateOnline_SHOP_RECOMMEND_NOTICE(result); break;
		case APIAccessId.ID.SHOP_PURCHASE_CHECK:					APIAccessForShop.updateOnline_SHOP_PURCHASE_CHECK(result); break;
		case APIAccessId.ID.GET_PURCHASE_CARD_INFO:					APIAccessForShop.updateOnline_GET_PURCHASE_CARD_INFO(result); break;
		case APIAccessId.ID.SHOP_CHECK_AGE:							APIAccessForShop.updateOnline_CHECK_AGE(result); break;
		case APIAccessId.ID.SHOP_STAGE_INFO:						APIAccessForShop.updateOnline_SHOP_STAGE_INFO(result); break;
		// USER_GACHA_DATA sits in the shop group here because its reader is in APIAccessForShop,
		// even though its builder is in APIAccessForGacha.
		case APIAccessId.ID.USER_GACHA_DATA:						APIAccessForShop.updateOnline_UPDATE_USER_GACHA_DATA(result); break;

		// mission
		case APIAccessId.ID.MISSION_LIST:							APIAccessForMission.updateOnline_MISSION_LIST(result); break;
		case APIAccessId.ID.MISSION_PRIZE_RECEIVE:					APIAccessForMission.updateOnline_MISSION_PRIZE_RECEIVE(result); break;
		case APIAccessId.ID.MISSION_NEW_RESERVED:					APIAccessForMission.updateOnline_MISSION_NEW_RESERVED(result); break;
		case APIAccessId.ID.MISSION_LIST_WINDOW_NEW_READ:			APIAccessForMission.updateOnline_MISSION_LIST_WINDOW_NEW_READ(result); break;
		case APIAccessId.ID.MISSION_CLEAR:							APIAccessForMission.updateOnline_MISSION_CLEAR(result); break;
		case APIAccessId.ID.MISSION_TUTORIAL_CHECK:					APIAccessForMission.updateOnline_MISSION_TUTORIAL_CHECK(result); break;
		case APIAccessId.ID.MISSION_REWARD_SELECT_LIST:				APIAccessForMission.updateOnline_MISSION_REWARD_SELECT_LIST(result); break;
		case APIAccessId.ID.MISSION_REWARD_SELECT_SUBMIT:			APIAccessForMission.updateOnline_MISSION_REWARD_SELECT_SUBMIT(result); break;
		case APIAccessId.ID.MISSION_LIST_AND_RESULT:				APIAccessForMission.updateOnline_MISSION_LIST_AND_RESULT(result); break;

		// exchange
		case APIAccessId.ID.EXCHANGE_TOP:							APIAccessForExchange.updateOnline_EXCHANGE_TOP(result); break;
		// Both exchange readers match their builders one to one.
		case APIAccessId.ID.EXCHANGE_REWARD:						APIAccessForExchange.updateOnline_EXCHANGE_REWARD(result); break;

		// social
		case APIAccessId.ID.SOCIAL_FACEBOOK_FRIEND_LIST:			APIAccessForSocial.updateOnline_FACEBOOK_FRIEND_LIST(result); break;
		// The social readers mirror the social builders, with no case for ANARIZE_FRIEND_INVITE.
		case APIAccessId.ID.SOCIAL_FACEBOOK_FRIEND_FETCH:			APIAccessForSocial.updateOnline_FACEBOOK_FRIEND_FETCH(result); break;
		case APIAccessId.ID.SOCIAL_INVITE_REGIST:					APIAccessForSocial.updateOnline_INVITE_REGIST(result); break;
		case APIAccessId.ID.SOCIAL_INVITE_COMPLETE:					APIAccessForSocial.updateOnline_INVITE_COMPLETE(result); break;
		case APIAccessId.ID.SOCIAL_FRIEND_INVITE:					APIAccessForSocial.updateOnline_FRIEND_INVITE(result); break;
		case APIAccessId.ID.SOCIAL_FRIEND_INVITE_TOP:				APIAccessForSocial.updateOnline_FRIEND_INVITE_TOP(result); break;
		case APIAccessId.ID.SOCIAL_SEND_CAMPAIGN_CODE:				APIAccessForSocial.updateOnline_SEND_CAMPAIGN_CODE(result); break;
		case APIAccessId.ID.SOCIAL_REWARD_CODE_REGIST:				APIAccessForSocial.updateOnline_REWARD_CODE_REGIST(result); break;
		case APIAccessId.ID.SOCIAL_LOBI_LOGIN_GET:					APIAccessForSocial.updateOnline_LOBI_LOGIN_GET(result); break;
		case APIAccessId.ID.SOCIAL_LOBI_SET_RECORDING:				APIAccessForSocial.updateOnline_LOBI_SET_RECORDING(result); break;
		case APIAccessId.ID.SOCIAL_LOBI_SET_SHARE:					APIAccessForSocial.updateOnline_LOBI_SET_SHARE(result); break;
		case APIAccessId.ID.SOCIAL_LINE_URLSCHEME_INFO:				APIAccessForSocial.updateOnline_LINE_URLSCHEME_INFO(result); break;
		case APIAccessId.ID.SOCIAL_COMMUNITY_INFO:					APIAccessForSocial.updateOnline_COMMUNITY_INFO(result); break;

		// arena, ranking, championship
		case APIAccessId.ID.API_ArenaTop:							APIAccessForArena.updateOnline_ARENA_TOP(result); break;
		case APIAccessId.ID.API_ArenaUserInfo:						APIAccessForArena.updateOnline_ARENA_USER_INFO(result); break;
		case APIAccessId.ID.ARENA_USER_BATTLE_HISTORY:				APIAccessForArena.updateOnline_ARENA_USER_BattleHistory(result); break;
		case APIAccessId.ID.ARENA_BATTLE_DETAIL_HISTORY:			APIAccessForArena.updateOnline_ARENA_BATTLE_DETAIL_HISTORY(result); break;
		case APIAccessId.ID.API_ArenaFriendRoomInfo:				APIAccessForArena.updateOnline_ARENA_FRIEND_ROOM_INFO(result); break;
		case APIAccessId.ID.ARENA_BATTLE_RESULT:					APIAccessForArena.updateOnline_ARENA_BATTLE_RESULT(result); break;
		// The three ranking ids fall through to one reader, as they shared one builder.
		case APIAccessId.ID.API_RANKING_LIST:
		case APIAccessId.ID.API_RANKING_RATE_LIST:
		case APIAccessId.ID.API_RANKING_BORDER_LIST:				APIAccessForRanking.updateOnline_GET_EVENT_RANKING(result); break;
		// The championship readers match their builders one to one.
		case APIAccessId.ID.CHAMPIONSHIP_TOP:						APIAccessForChampionship.updateOnline_CHAMPIONSHIP_TOP(result); break;
		case APIAccessId.ID.CHAMPIONSHIP_MATCH_ENTRY:				APIAccessForChampionship.updateOnline_CHAMPIONSHIP_MATCH_ENTRY(result); break;
		case APIAccessId.ID.CHAMPIONSHIP_MATCH_STATUS:				APIAccessForChampionship.updateOnline_CHAMPIONSHIP_MATCH_STATUS(result); break;
		case APIAccessId.ID.CHAMPIONSHIP_ROUND_CONFIRM:				APIAccessForChampionship.updateOnline_CHAMPIONSHIP_ROUND_CONFIRM(result); break;
		case APIAccessId.ID.CHAMPIONSHIP_BATTLE_RESULT:				APIAccessForChampionship.updateOnline_CHAMPIONSHIP_BATTLE_RESULT(result); break;
		case APIAccessId.ID.CHAMPIONSHIP_BATTLE_HISTORY:			APIAccessForChampionship.updateOnline_CHAMPIONSHIP_BATTLE_HISTORY(result); break;
		case APIAccessId.ID.CHAMPIONSHIP_SCHEDULE:					APIAccessForChampionship.updateOnline_CHAMPIONSHIP_SCHEDULE(result); break;
		case APIAccessId.ID.CHAMPIONSHIP_ADVICE:					APIAccessForChampionship.updateOnline_CHAMPIONSHIP_ADVICE(result); break;

		// weapon
		case APIAccessId.ID.WEAPON_EQUIP:							APIAccessForWeapon.updateOnline_WEAPON_EQUIP(result); break;

		// chat
		case APIAccessId.ID.CHAT_GET_LIST:							APIAccessForChat.updateOnline_GET_LOG_LIST(result); break;
		// Each chat reader matches its builder.
		case APIAccessId.ID.CHAT_SEND_MESSAGE:						APIAccessForChat.updateOnline_SEND_MESSAGE(result); break;
		case APIAccessId.ID.CHAT_ROOM_LIST:							APIAccessForChat.updateOnline_ROOM_LIST(result); break;

		// guild, brother
		case APIAccessId.ID.GUILD_INFO:
		case APIAccessId.ID.GUILD_MEMBER_LIST:
		case APIAccessId.ID.GUILD_USER_INVITE_LIST:
		case APIAccessId.ID.GUILD_BREAK_UP:
		case APIAccessId.ID.GUILD_LEAVE:
		case APIAccessId.ID.GUILD_CREATE:
		case APIAccessId.ID.GUILD_JOIN_REQUEST:
		case APIAccessId.ID.GUILD_JOIN_REPLY:
		case APIAccessId.ID.GUILD_INVITE_REPLY:
		case APIAccessId.ID.GUILD_INVITE_CANCEL:
		case APIAccessId.ID.GUILD_EXPEL:
		case APIAccessId.ID.GUILD_SEARCH_MEMBER_CANDIDATE:
		case APIAccessId.ID.GUILD_UPDATE_MEMBER_ROLE:
		// With GUILD_USER_RECRUIT added, fourteen ids reach updateOnline_GUILD, which is given the
		// id alongside the result.
		case APIAccessId.ID.GUILD_USER_RECRUIT:						APIAccessForGuild.updateOnline_GUILD(result, id); break;
		case APIAccessId.ID.BROTHER_LIST:
		// BROTHER_APPLY, built separately from its code value, shares the brother reader with the
		// other seven ids, and that reader is given the id.
		case APIAccessId.ID.BROTHER_APPLY:
		case APIAccessId.ID.BROTHER_APPROVE:
		case APIAccessId.ID.BROTHER_DENY:
		case APIAccessId.ID.BROTHER_DEVIATE:
		case APIAccessId.ID.BROTHER_UPDATE_MARK:
		case APIAccessId.ID.BROTHER_PUSH_MULTI_CALL:
		case APIAccessId.ID.BROTHER_GET_MULTI_CALLER:				APIAccessForBrother.updateOnline_BROTHER(result, id); break;

		// debug
		case APIAccessId.ID.DEBUG_API_LIFE:							APIAccessForDebug.updateOnline_DEBUG_LIFE_RECOVER(result); break;
		case APIAccessId.ID.DEBUG_API_MONSTER:
		// The two monster debug ids fall through to one reader, while the life, world and soul
		// debug ids each keep their own.
		case APIAccessId.ID.DEBUG_API_MAX_STAT_MONSTER:				APIAccessForDebug.updateOnline_DEBUG_MONSTER_AQUIRE(result); break;
		case APIAccessId.ID.DEBUG_API_WORLD:						APIAccessForDebug.updateOnline_DEBUG_WORLD_CLEAR(result); break;
		case APIAccessId.ID.DEBUG_API_SOUL:							APIAccessForDebug.updateOnline_DEBUG_SOUL_AQUIRE(result); break;
		}
	}
}

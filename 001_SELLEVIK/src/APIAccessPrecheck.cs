/*
 * Routes a request's precheck to a per-category handler chosen by its API access ID. System,
 * monster, world, gacha, shop, profile, social and tutorial IDs go to APIAccessForSystem,
 * APIAccessForMonster, APIAccessForWorld, APIAccessForGacha, APIAccessForShop,
 * APIAccessForProfile, APIAccessForSocial and APIAccessForTutorial. Precheck is the only entry
 * point and keeps no state, so calls may come in any order. Whatever the chosen handler returns is
 * passed back unchanged, and an ID with no case yields null.
 */
using UnityEngine;

public class APIAccessPrecheck {
	
	/// <summary>
	/// Each case passes request and param unchanged to exactly one static handler and then breaks,
	/// so this method adds no checks of its own. The result is the CheckDataErrorItem that handler
	/// produced, or null.
	/// </summary>
	public static CheckDataErrorItem Precheck( APIRequest request , APIAccessId.ID id , APIAccessParameter param ) {
		// Starts as null and is overwritten only inside a matched case, so an ID missing from the
		// switch returns null without any handler having run.
		CheckDataErrorItem ret = null;

		// There is no default branch, so a new APIAccessId.ID value needs a matching case here or
		// its requests get the null result described above.
		switch( id ) {
		//!< システム関連のチェック
		case APIAccessId.ID.SYSTEM_START :				{ ret = APIAccessForSystem.precheck_START( request , param ); break; }
		// The SYSTEM_ cases all call APIAccessForSystem, using precheck_ plus the part of the ID
		// after SYSTEM_; for example, SYSTEM_GET_PLAYER_INFO maps to precheck_GET_PLAYER_INFO.
		case APIAccessId.ID.SYSTEM_GET_PLAYER_INFO :	{ ret = APIAccessForSystem.precheck_GET_PLAYER_INFO(request , param ); break; }
		case APIAccessId.ID.SYSTEM_GET_MONSTER_INFO : 	{ ret = APIAccessForSystem.precheck_GET_MONSTER_INFO(request, param); break; }
		case APIAccessId.ID.SYSTEM_GET_PLAYER_AND_MONSTER_INFO : 	{ ret = APIAccessForSystem.precheck_GET_PLAYER_AND_MONSTER_INFO(request, param); break; }
		case APIAccessId.ID.SYSTEM_SET_OPTION :			{ ret = APIAccessForSystem.precheck_SET_OPTION(request, param); break; }
		case APIAccessId.ID.SYSTEM_SET_USER_NAME :		{ ret = APIAccessForSystem.precheck_SET_USER_NAME(request , param ); break; }
		case APIAccessId.ID.SYSTEM_SET_DEVICE :			{ ret = APIAccessForSystem.precheck_SET_DEVICE( request, param); break; }
		case APIAccessId.ID.SYSTEM_LOGIN :				{ ret = APIAccessForSystem.precheck_LOGIN(request, param); break; }
		case APIAccessId.ID.SYSTEM_GET_MY_PAGE_STATUS :	{ ret = APIAccessForSystem.precheck_GET_MY_PAGE_STATUS(request, param); break; }
		case APIAccessId.ID.SYSTEM_GET_INFORMATION_LIST :	{ ret = APIAccessForSystem.precheck_GET_INFORMATION_LIST(request, param); break; }
		case APIAccessId.ID.SYSTEM_GET_PRESENT_LIST :	{ ret = APIAccessForSystem.precheck_GET_PRESENT_LIST(request, param); break; }
		case APIAccessId.ID.SYSTEM_RECIEVE_PRESENT :	{ ret = APIAccessForSystem.precheck_RECIEVE_PRESENT(request, param); break; }
		case APIAccessId.ID.SYSTEM_GET_MASTER_DATA_INFO:	{ ret = APIAccessForSystem.precheck_GET_MASTER_DATA_INFO(request, param); break; }
		case APIAccessId.ID.SYSTEM_GET_ASSET_BUNDLE_INFO:	{ ret = APIAccessForSystem.precheck_GET_ASSET_BUNDLE_INFO(request, param); break; }
		case APIAccessId.ID.SYSTEM_GET_ASSET_BUNDLE_INFO_FOR_TUTORIAL:	{ ret = APIAccessForSystem.precheck_GET_ASSET_BUNDLE_INFO_FOR_TUTORIAL(request, param); break; }
		case APIAccessId.ID.SYSTEM_RECOVER_STAMINA_ALL:		{ ret = APIAccessForSystem.precheck_RECOVER_STAMINA_ALL(request, param); break; }
		case APIAccessId.ID.SYSTEM_GET_TRANSFER_CODE:	{ ret = APIAccessForSystem.precheck_GET_TRANSFER_CODE(request, param); break; }
		case APIAccessId.ID.SYSTEM_SEND_TRANSFER_CODE:	{ ret = APIAccessForSystem.precheck_SEND_TRANSFER_CODE(request, param); break; }
		case APIAccessId.ID.SYSTEM_GET_STAR_PIECE_INFO:	{ ret = APIAccessForSystem.precheck_GET_STAR_PIECE_INFO(request, param); break; }
		case APIAccessId.ID.SYSTEM_GET_COMPASS_SUPPORT_URL: { ret = APIAccessForSystem.precheck_GET_COMPASS_SUPPORT_URL(request, param); break; }
		case APIAccessId.ID.SYSTEM_GET_SOKET_SERVER_URL: { ret = APIAccessForSystem.precheck_GET_SOKET_SERVER_URL(request, param); break; }
        // INFORMATION_GET_PRESENT lacks the SYSTEM_ prefix but is still handled by
        // APIAccessForSystem. Its method keeps the whole ID name rather than a stripped suffix.
        case APIAccessId.ID.INFORMATION_GET_PRESENT:
            { ret = APIAccessForSystem.precheck_INFORMATION_GET_PRESENT(request, param); break; }
        case APIAccessId.ID.SYSTEM_GET_RECORD_INFO:
            { ret = APIAccessForSystem.precheck_GET_RECORD_INFO(request, param); break; }
        case APIAccessId.ID.SYSTEM_GET_PRESENT_RECORD  :
            { ret = APIAccessForSystem.precheck_GET_PRESENT_RECORD (request, param); break; }
        
		//!< モンスター関連のチェック
		case APIAccessId.ID.MONSTER_POWER_UP:		
			{ ret = APIAccessForMonster.precheck_POWER_UP(request, param); break; }
		// Monster cases map onto APIAccessForMonster by dropping the MONSTER_ prefix, so
		// MONSTER_EVOLUTION goes to precheck_EVOLUTION.
		case APIAccessId.ID.MONSTER_EVOLUTION:		
			{ ret = APIAccessForMonster.precheck_EVOLUTION(request, param); break; }
		case APIAccessId.ID.MONSTER_SET_PARTY_ALL:	
			{ ret = APIAccessForMonster.precheck_SET_PARTY_ALL(request, param); break; }
		case APIAccessId.ID.MONSTER_GET_ALBUM:	
			{ ret = APIAccessForMonster.precheck_GET_ALBUM(request, param); break; }
		case APIAccessId.ID.MONSTER_GET_ALBUM_FOR_OTHER:	
			{ ret = APIAccessForMonster.precheck_GET_ALBUM_FOR_OTHER(request, param); break; }
		case APIAccessId.ID.MONSTER_EVOLUTION_INFO:	
			{ ret = APIAccessForMonster.precheck_EVOLUTION_INFO(request, param); break; }
		case APIAccessId.ID.MONSTER_ASSETBUNDLE:	
			{ ret = APIAccessForMonster.precheck_ASSETBUNDLE(request, param); break; }

		//!< ワールド関連のチェック
		case APIAccessId.ID.WORLD_DUNGEON_START:		
			{ ret = APIAccessForWorld.precheck_DUNGEON_START(request, param); break; }
		// World cases follow the same prefix-dropping pattern on APIAccessForWorld. Dungeon start,
		// result and continue, and the advent and guerrilla variants, each have a handler of their
		// own.
		case APIAccessId.ID.WORLD_DUNGEON_RESULT:		
			{ ret = APIAccessForWorld.precheck_DUNGEON_RESULT(request, param); break; }
		case APIAccessId.ID.WORLD_GET_MONSTER_RANKING_LIST:	
			{ ret = APIAccessForWorld.precheck_GET_MONSTER_RANKING_LIST(request, param); break; }
		case APIAccessId.ID.WORLD_GET_DUNGEON_INFO:		
			{ ret = APIAccessForWorld.precheck_GET_DUNGEON_INFO(request, param); break; }
		case APIAccessId.ID.WORLD_DUNGEON_CONTINUE:		
			{ ret = APIAccessForWorld.precheck_DUNGEON_CONTINUE(request, param); break; }
		case APIAccessId.ID.WORLD_DUNGEON_ADVENT_START:		
			{ ret = APIAccessForWorld.precheck_DUNGEON_ADVENT_START(request, param); break; }
		case APIAccessId.ID.WORLD_DUNGEON_ADVENT_RESULT:	
			{ ret = APIAccessForWorld.precheck_DUNGEON_ADVENT_RESULT(request, param); break; }
		case APIAccessId.ID.WORLD_GET_GUERRILLA_DUNGEON_INFO:	
			{ ret = APIAccessForWorld.precheck_GET_GUERRILLA_DUNGEON_INFO(request, param); break; }
		case APIAccessId.ID.WORLD_GUERRILLA_DUNGEON_START:	
			{ ret = APIAccessForWorld.precheck_GUERRILLA_DUNGEON_START(request, param); break; }
		case APIAccessId.ID.WORLD_GUERRILLA_DUNGEON_RESULT:	
			{ ret = APIAccessForWorld.precheck_GUERRILLA_DUNGEON_RESULT(request, param); break; }

		//!< ガチャ関連のチェック
		case APIAccessId.ID.GACHA_GET_LIST:			
			{ ret = APIAccessForGacha.precheck_GET_LIST(request, param); break; }
		// GACHA_GET_LIST above and SHOP_GET_LIST further down both call a method named
		// precheck_GET_LIST. Only the owning class tells them apart, so keep the class matched to
		// the ID prefix when editing.
		case APIAccessId.ID.GACHA_PLAY:				
			{ ret = APIAccessForGacha.precheck_PLAY(request, param); break; }
		case APIAccessId.ID.GACHA_GET_HISTORY_LIST:	
			{ ret = APIAccessForGacha.precheck_GET_HISTORY_LIST(request, param); break; }
		case APIAccessId.ID.GACHA_GET_MONSTER_LIST:	
			{ ret = APIAccessForGacha.precheck_GET_MONSTER_LIST(request, param); break; }

		//!< ショップ関連のチェック
		case APIAccessId.ID.SHOP_GET_LIST:			
			{ ret = APIAccessForShop.precheck_GET_LIST(request, param); break; }
		// Shop cases, including the exchange variants and CHECK_AGE, go to APIAccessForShop with
		// the SHOP_ prefix removed.
		case APIAccessId.ID.SHOP_DUMMY_PURCHASE:	
			{ ret = APIAccessForShop.precheck_DUMMY_PURCHASE(request, param); break; }
		case APIAccessId.ID.SHOP_EXCHANGE:	
			{ ret = APIAccessForShop.precheck_EXCHANGE(request, param); break; }
		case APIAccessId.ID.SHOP_FORCING_EXCHANGE:	
			{ ret = APIAccessForShop.precheck_FORCING_EXCHANGE(request, param); break; }
		case APIAccessId.ID.SHOP_GACHA_EXCHANGE:	
			{ ret = APIAccessForShop.precheck_GACHA_EXCHANGE(request, param); break; }
		case APIAccessId.ID.SHOP_CHECK_AGE:	
			{ ret = APIAccessForShop.precheck_CHECK_AGE(request, param); break; }
		//!< プロフィール情報関連のチェック
		case APIAccessId.ID.PROFILE_GET_TOP:	
			{ ret = APIAccessForProfile.precheck_GET_TOP(request, param); break; }
		// Profile IDs map onto APIAccessForProfile the same way, so PROFILE_GET_DETAIL becomes
		// precheck_GET_DETAIL.
		case APIAccessId.ID.PROFILE_GET_DETAIL:	
			{ ret = APIAccessForProfile.precheck_GET_DETAIL(request, param); break; }
		case APIAccessId.ID.PROFILE_SET_MESSAGE:	
			{ ret = APIAccessForProfile.precheck_SET_MESSAGE(request, param); break; }
		case APIAccessId.ID.PROFILE_SET_LEADER_MONSTER:	
			{ ret = APIAccessForProfile.precheck_SET_LEADER_MONSTER(request, param); break; }
		case APIAccessId.ID.PROFILE_GET_PLAY_DATA:	
			{ ret = APIAccessForProfile.precheck_GET_PLAY_DATA(request, param); break; }

			
		//!< ソーシャル情報関連のチェック
		case APIAccessId.ID.SOCIAL_FACEBOOK_FRIEND_LIST:	
			{ ret = APIAccessForSocial.precheck_FACEBOOK_FRIEND_LIST(request, param); break; }
		// Social IDs go to APIAccessForSocial with SOCIAL_ removed, covering the Facebook friend
		// calls and the invite flow.
		case APIAccessId.ID.SOCIAL_FACEBOOK_FRIEND_FETCH:	
			{ ret = APIAccessForSocial.precheck_FACEBOOK_FRIEND_FETCH(request, param); break; }
		case APIAccessId.ID.SOCIAL_INVITE_REGIST:	
			{ ret = APIAccessForSocial.precheck_INVITE_REGIST(request, param); break; }
		case APIAccessId.ID.SOCIAL_INVITE_COMPLETE:	
			{ ret = APIAccessForSocial.precheck_INVITE_COMPLETE(request, param); break; }
		case APIAccessId.ID.SOCIAL_FRIEND_INVITE_TOP:	
			{ ret = APIAccessForSocial.precheck_FRIEND_INVITE_TOP(request, param); break; }
		//!< チュートリアル関連のチェック
		case APIAccessId.ID.TUTORIAL_SET_STEP:	
			{ ret = APIAccessForTutorial.precheck_SET_STEP(request, param); break; }
		// Tutorial step and end are the last routed group; TUTORIAL_END reaches precheck_END on
		// APIAccessForTutorial.
		case APIAccessId.ID.TUTORIAL_END:	
			{ ret = APIAccessForTutorial.precheck_END(request, param); break; }
		}

		// Returns the handler's result as is. This method neither inspects nor logs it.
		return ret;
	}
}

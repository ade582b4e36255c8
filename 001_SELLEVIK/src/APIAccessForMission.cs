/*
 * Builds the mission-related API requests and writes their responses into the shared mission data
 * at masterDataManager.Instance.missionData. Each setRequestOnline_ method adds parameters to the
 * APIRequest it is given and registers one or more request IDs on it, so one request can carry
 * several activities, such as a prize receive together with user resources and a fresh mission
 * list. Each matching updateOnline_ method looks up one activity's JSON in an APIRequestResult by
 * request ID and stores what it finds. Several updaters first call updateOnline_MISSION_LIST,
 * which refreshes the list that their request builder bundled in. The reserved and new-read
 * builders drain notification lists from the shared mission data, so they must run after those
 * lists are filled.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * ミッションAPI呼び出し定義.
 */
public class APIAccessForMission
{
	/**
	 * ミッションリクエストを発行する.
	 */
	public static void setRequestOnline_MISSION_LIST( APIRequest request, APIAccessParameter param )
	{
		// リクエストの発行指定
		request.SetRequestId( APIRequest.REQUEST_ID.MISSION_LIST, false );
	}

	/**
	 * ミッション報酬受け取りリクエストを発行
	 */
	public static void setRequestOnline_MISSION_PRIZE_RECEIVE( APIRequest request, APIAccessParameter param )
	{
		// If ClearedMissionData is missing from the parameters, the method logs and returns before
		// registering any request ID, so it adds nothing to the request.
		List<MissionListData> clearedMissionList = UIUtil.GetData<List<MissionListData>>( param.m_parameterDictionary, "ClearedMissionData" );
		if( clearedMissionList == null )
		{
			Debug.LogError( "setRequestOnline_MISSION_PRIZE_RECEIVE is invalid param" );
			return;
		}

		// Used as a set of distinct prize categories across all cleared missions. If two missions
		// both award category 12, there is one key, so the switch below handles each category
		// once.
		Dictionary<int, bool> prizeTypeDictionary = new Dictionary<int, bool>();

		// One entry per cleared mission, in list order. An empty list still produces an empty
		// array, and the request is still issued.
		APIRequestItem_MISSION_INFO_LIST[] missionInfoList = new APIRequestItem_MISSION_INFO_LIST[clearedMissionList.Count];
		for( int i = 0; i < clearedMissionList.Count; ++i )
		{
			missionInfoList[i] = new APIRequestItem_MISSION_INFO_LIST();
			missionInfoList[i].eventType = clearedMissionList[i].eventType;
			missionInfoList[i].missionId = clearedMissionList[i].missionId;

			// Only the category of each prize is collected here; everything else about the prize
			// is ignored when building the request.
			foreach( MissionPrizeData prizeData in clearedMissionList[i].missionPrizeList )
			{
				prizeTypeDictionary[prizeData.prizeCategory] = true;
			}
		}
		request.AddRequestParam( "missionInfoList", missionInfoList );
		request.SetRequestId( APIRequest.REQUEST_ID.MISSION_PRIZE_RECEIVE, false );

		// Gold and friend points are always requested. The switch below can only OR more bits into
		// this flag, never clear one.
		APIAccessForSystem.COMMON_REQS flag = APIAccessForSystem.COMMON_REQS.RESOURCE_GOLD | APIAccessForSystem.COMMON_REQS.RESOURCE_FRIENDPOINT;

		foreach( KeyValuePair<int, bool> prizeType in prizeTypeDictionary )
		{
			// 検索するアイテム取得用API要求
			switch( prizeType.Key )
			{

			// Categories 1 and 6 both map to the MONSTER bit. Since flag is a bit set, having both
			// in the dictionary still sets the bit once.
			case MissionPrizeData.PRIZE_CATEGORY_MONSTER://1
				if( (flag & APIAccessForSystem.COMMON_REQS.MONSTER) == 0x00 )
				{
						flag |= APIAccessForSystem.COMMON_REQS.MONSTER;
				}
				break;

			case 7:
				if( (flag & APIAccessForSystem.COMMON_REQS.MONSTER_CHUNK) == 0x00 )
				{
					flag |= APIAccessForSystem.COMMON_REQS.MONSTER_CHUNK;
				}
				break;

			// This category also bundles dungeon-info and event-info activities into the same
			// request, besides adding the MATERIAL bit.
			case MissionPrizeData.PRIZE_CATEGORY_MATERIAL://12
				if( (flag & APIAccessForSystem.COMMON_REQS.MATERIAL) == 0x00 )
				{
					flag |= APIAccessForSystem.COMMON_REQS.MATERIAL;
				}

				//イベント記念　南方限定探索エンチャントアイテムのためにGetEventInfo
				//ダンジョンが必要
				APIAccessForWorld.setRequestOnline_COMMON_WORLD_GET_DUNGEON_INFO( request, -1, -1 );
				request.SetRequestId( APIRequest.REQUEST_ID.COMMON_WORLD_GET_EVENT_INFO, false );
				break;

			case 13:
				if( (flag & APIAccessForSystem.COMMON_REQS.MATERIAL_STONES) == 0x00 )
				{
					flag |= APIAccessForSystem.COMMON_REQS.MATERIAL_STONES;
				}
				break;

			case MissionPrizeData.PRIZE_CATEGORY_SEED://14
				if( (flag & APIAccessForSystem.COMMON_REQS.SOUL_SEEDS) == 0x00 )
				{
					flag |= APIAccessForSystem.COMMON_REQS.SOUL_SEEDS;
				}
				break;

			case MissionPrizeData.PRIZE_CATEGORY_SOUL://20
				if( (flag & APIAccessForSystem.COMMON_REQS.SOUL_BERRYS) == 0x00 )
				{
					flag |= APIAccessForSystem.COMMON_REQS.SOUL_BERRYS;
				}
				break;


			case MissionPrizeData.PRIZE_CATEGORY_EGG://6
				if( (flag & APIAccessForSystem.COMMON_REQS.MONSTER) == 0x00 )
				{
					flag |= APIAccessForSystem.COMMON_REQS.MONSTER;
				}
				break;

			// This category adds a profile-info activity rather than a resource bit. It is built
			// from a fresh parameter object, so nothing from the caller's param reaches it.
			case MissionPrizeData.PRIZE_CATEGORY_USER_STATUS://23
				{
					// プロフィール情報取得用リクエスト.
					APIAccessParameter prizeUserRentalListParam = new APIAccessParameter();
					prizeUserRentalListParam.m_parameterDictionary = new Dictionary<string, object>();
					// compactFlg 1 selects the compact form, as the inline note says.
					prizeUserRentalListParam.m_parameterDictionary["compactFlg"] = 1;//Compact
					APIAccessForSystem.setRequestOnline_GET_USER_PROFILE_INFO( request, prizeUserRentalListParam );
				}
				break;
			case MissionPrizeData.PRIZE_CATEGORY_ARTIFACT://24
				if( (flag & APIAccessForSystem.COMMON_REQS.ARTIFACTS) == 0x00 )
				{
					flag |= APIAccessForSystem.COMMON_REQS.ARTIFACTS;
				}
				break;
			
			case MissionPrizeData.PRIZE_CATEGORY_USER_WEAPON://27
				if( (flag & APIAccessForSystem.COMMON_REQS.WEAPONS) == 0x00 )
				{
					flag |= APIAccessForSystem.COMMON_REQS.WEAPONS;
				}
				break;
			// Any category not listed adds nothing beyond the gold and friend-point resources
			// already in flag.
			default:
				break;
			}

		}

		//Enom付与時の対応としてすべてのリソースを取得.
		APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS( request, param, flag );

		//上記，アリーナの時はミッションの再取得をしない
		if( !UIUtil.GetData<bool>( param.m_parameterDictionary, "IsArena" ) )
		{
			// The mission list is re-requested unless the caller set IsArena.
			// updateOnline_MISSION_PRIZE_RECEIVE always calls updateOnline_MISSION_LIST, which
			// returns early when no list response is present.
			request.SetRequestId( APIRequest.REQUEST_ID.MISSION_LIST, false );
		}
	}

	/**
	 * ミッション完了予約表示登録リクエストを発行
	 */
	public static void setRequestOnline_MISSION_NEW_RESERVED( APIRequest request, APIAccessParameter param )
	{
		// Snapshots the pending reserved notifications into request items. If the list is empty,
		// an empty array is still sent.
		List<APIRequestItem_MISSION_NEW_RESERVED> requestItemList = new List<APIRequestItem_MISSION_NEW_RESERVED>();

		foreach( MissionNotification noti in masterDataManager.Instance.missionData.missionNewReservedList )
		{
			APIRequestItem_MISSION_NEW_RESERVED requestItem = new APIRequestItem_MISSION_NEW_RESERVED();
			requestItem.eventType = noti.eventType;
			requestItem.missionId = noti.missionId;

			requestItemList.Add( requestItem );
		}
		// The shared list is cleared as soon as the request is built, before any response arrives,
		// so the same notifications are not queued twice. Nothing here puts them back if the
		// request fails.
		masterDataManager.Instance.missionData.missionNewReservedList.Clear();

		request.AddRequestParam( "missionNewReserved", requestItemList.ToArray() );
		request.SetRequestId( APIRequest.REQUEST_ID.MISSION_NEW_RESERVED, false );
	}

	/**
	 * ミッションウィンドウ表示登録リクエストを発行
	 */
	public static void setRequestOnline_MISSION_LIST_WINDOW_NEW_READ( APIRequest request, APIAccessParameter param )
	{
		// Same drain-and-clear pattern as the reserved notifications, but on the mission-window
		// list, sent under the key missionNewRead.
		List<APIRequestItem_MISSION_LIST_WINDOW_NEW_READ> requestItemList = new List<APIRequestItem_MISSION_LIST_WINDOW_NEW_READ>();

		foreach( MissionNotification noti in masterDataManager.Instance.missionData.missionListWindowNewReadList )
		{
			APIRequestItem_MISSION_LIST_WINDOW_NEW_READ requestItem = new APIRequestItem_MISSION_LIST_WINDOW_NEW_READ();
			requestItem.eventType = noti.eventType;
			requestItem.missionId = noti.missionId;

			requestItemList.Add( requestItem );
		}
		// Cleared at build time, as with the reserved list.
		masterDataManager.Instance.missionData.missionListWindowNewReadList.Clear();

		request.AddRequestParam( "missionNewRead", requestItemList.ToArray() );
		request.SetRequestId( APIRequest.REQUEST_ID.MISSION_LIST_WINDOW_NEW_READ, false );
	}

	/**
	 * ミッション受注ミッション登録リクエストを発行
	 */
	public static void setRequestOnline_MISSION_CLEAR( APIRequest request, APIAccessParameter param )
	{
		//ミッションID
		request.AddRequestParam( "missionId", param.m_nInformationId );
		// MISSION_CLEAR is paired with MISSION_LIST on the next line, so
		// updateOnline_MISSION_CLEAR can refresh the list from the same result.
		request.SetRequestId( APIRequest.REQUEST_ID.MISSION_CLEAR, false );

		request.SetRequestId( APIRequest.REQUEST_ID.MISSION_LIST, false );
	}

	/**
	 * ミッション報酬選択リストリクエスト
	 */
	public static void setRequestOnline_MISSION_REWARD_SELECT_LIST( APIRequest request, APIAccessParameter param )
	{
		// The generic parameter fields carry mission values here: m_nInformationId holds the
		// mission ID and m_nPresentRecieveType holds the event type. Callers must fill them that
		// way.
		request.AddRequestParam( "missionId", param.m_nInformationId );
		request.AddRequestParam( "eventType", param.m_nPresentRecieveType );
		request.SetRequestId( APIRequest.REQUEST_ID.MISSION_REWARD_SELECT_LIST, false );
	}

	/**
	 * ミッション報酬選択項目登録リクエスト
	 */
	public static void setRequestOnline_MISSION_REWARD_SELECT_SUBMIT( APIRequest request, APIAccessParameter param )
	{
		request.AddRequestParam( "missionId", param.m_nInformationId );
		request.AddRequestParam( "eventType", param.m_nPresentRecieveType );
		// m_nProfileTargetUserMonsterId carries the chosen reward's unique ID, matching the
		// rewardUniqueId values stored by updateOnline_MISSION_REWARD_SELECT_LIST.
		request.AddRequestParam( "rewardUniqueId", param.m_nProfileTargetUserMonsterId );
		request.SetRequestId( APIRequest.REQUEST_ID.MISSION_REWARD_SELECT_SUBMIT, false );
	}

	/**
	 * チュートリアルミッション情報取得（存在するかどうかの確認用）リクエストを発行する.
	 */
	public static void setRequestOnline_MISSION_TUTORIAL_CHECK( APIRequest request, APIAccessParameter param )
	{
		// リクエストの発行指定
		request.SetRequestId( APIRequest.REQUEST_ID.MISSION_TUTORIAL_CHECK, false );
	}

	/**
	 * ミッションリストを発行する.
	 */
	public static void setRequestOnline_MISSION_LIST_AND_RESULT( APIRequest request, APIAccessParameter param )
	{
		// リクエストの発行指定
		request.SetRequestId( APIRequest.REQUEST_ID.MISSION_LIST, false );
	}

	// ======================================
	// Setterのみ
	// ======================================

	/**
	 * ミッションレスポンスを反映させる.
	 */
	public static void updateOnline_MISSION_LIST( APIRequestResult result )
	{
		// レスポンスの取得
		JSONObject responseJsonObject = result.GetActivityResponse( APIRequest.REQUEST_ID.MISSION_LIST );

		// レスポンスが空だったら何もしない
		if( responseJsonObject == null )
		{
			// With no list response, the stored mission data is left exactly as it was.
			return;
		}

		// Order matters below: the list fetch time is set before SetLimitationTimeList, and the
		// data fetch time is applied after missionList is replaced.
		response_MISSION_LIST responseData = new response_MISSION_LIST( responseJsonObject );


		//リスト取得時間
		responseData.SetMissionListGetTime();

		//リスト取得時間をセットする前にminimumCommonGetTimeを使って0にするかどうかの処置をする
		masterDataManager.Instance.missionData.SetLimitationTimeList( responseData.missionListGetTime );

		//ミッション一覧
		masterDataManager.Instance.missionData.missionList = responseData.CreateMissionListData();

		//データ取得時間
		responseData.SetMissionDataGetTime();
		// Must run after missionList is assigned above, since it is the second of the two time
		// settings.
		masterDataManager.Instance.missionData.SetLimitationTimeWorld( responseData.missionDataGetTime );

		//本日の受注可能数
		masterDataManager.Instance.missionData.SetMissionNum( responseData.missionNum );

		//制限時間摘出用情報
		masterDataManager.Instance.missionData.limitationMission = responseData.limitationList;

		//Notification
		masterDataManager.Instance.missionData.missionNotificationList = responseData.notificationList;

		//New Notification
		masterDataManager.Instance.missionData.missionNewNotificationList = responseData.newNotificationList;

		//マイモンスターのミッションボタン情報
		masterDataManager.Instance.missionData.myMonsterMissionBtn = responseData.MyMonsterMissionBtn;

		// Filtering runs only after newNotificationList has been stored on the line above. Marking
		// the badge dirty afterward means the badge is recomputed from the updated data.
		masterDataManager.Instance.missionData.FilteringMissionNewNotificationList();

		masterDataManager.Instance.missionData.SetBadgeDirty();
	}

	/**
	 * ミッション報酬受け取りレスポンスを反映
	 */
	public static void updateOnline_MISSION_PRIZE_RECEIVE( APIRequestResult result )
	{
		// The list is refreshed first. RewardMonsterList is cleared even when no prize response
		// exists, so rewards from an earlier receive never carry over.
		updateOnline_MISSION_LIST( result );
		masterDataManager.Instance.missionData.RewardMonsterList.Clear();

		// レスポンスの取得
		JSONObject responseJsonObject = result.GetActivityResponse( APIRequest.REQUEST_ID.MISSION_PRIZE_RECEIVE );

		// レスポンスが空だったら何もしない
		if( responseJsonObject == null )
		{
			return;
		}

		response_MISSION_PRIZE_RECEIVE responseData = new response_MISSION_PRIZE_RECEIVE( responseJsonObject );
		// The remaining steps run only when the prize response is present.
		masterDataManager.Instance.missionData.SetCurrentCount( responseData.currentCount );

		//プレゼントの付与.
		masterDataManager.Instance.missionData.RewardMonsterList.AddRange( responseData.monsterDrop.CreateRewardMonsterList() );
		masterDataManager.Instance.missionData.SetPrizeMonster( responseData.monsterDrop );

		//Enom付与時の対応->IDが取得されるリソースを　DictAssetBundleInfo など
		UserTemporary userTemporary = masterDataManager.Instance.userTemporary;

		foreach( string key in responseData.assetInfo.Keys )
		{
			// Asset info is merged key by key: keys from the response overwrite existing entries,
			// and all other keys are kept.
			userTemporary.m_oDictAssetBundleInfo[key] = responseData.assetInfo[key];
		}

		// Runs only when the prize response was present, because the earlier return skips it. It
		// handles the profile activity that category 23 may have bundled in.
		APIAccessForSystem.updateOnline_GET_USER_PROFILE_INFO( result );
	}

	/**
	 * ミッション受注ミッション登録レスポンスを反映
	 */
	public static void updateOnline_MISSION_CLEAR( APIRequestResult result )
	{
		updateOnline_MISSION_LIST( result );

		// レスポンスの取得
		JSONObject responseJsonObject = result.GetActivityResponse( APIRequest.REQUEST_ID.MISSION_CLEAR );

		if( responseJsonObject != null )
		{
			// The server status is stored as the registration status. When the MISSION_CLEAR
			// response is absent, 0 is recorded instead.
			int status = responseJsonObject.GetInt( "status" );

			// ミッション選択リクエストを飛ばしたときにクライアントタイミングズレを起したとき
			masterDataManager.Instance.missionData.SetRegistStatus( status );
		}
		else
		{
			// ミッション選択リクエストを飛ばしたときにクライアントタイミングズレを起したとき
			masterDataManager.Instance.missionData.SetRegistStatus( 0 );
		}
	}

	/**
	 * ミッション報酬選択リストレスポンスを反映
	 */
	public static void updateOnline_MISSION_REWARD_SELECT_LIST( APIRequestResult result )
	{
		// レスポンスの取得
		JSONObject responseJsonObject = result.GetActivityResponse( APIRequest.REQUEST_ID.MISSION_REWARD_SELECT_LIST );

		if( responseJsonObject != null )
		{
			// The list is replaced only when a response exists; otherwise the previous selection
			// list stays. The response is read as an array, and each element supplies a monsterId
			// and a rewardUniqueId.
			masterDataManager.Instance.missionData.missionRewardSelectDataList = new List<MissionRewardSelectData>();
			MissionRewardSelectData sData = null;
			int monsterId = 0;
			int rewardUniqueId = 0;

			for( int i = 0; i < responseJsonObject.Count; i++ )
			{
				monsterId = responseJsonObject[i].GetInt( "monsterId" );
				rewardUniqueId = responseJsonObject[i].GetInt( "rewardUniqueId" );

				sData = new MissionRewardSelectData( monsterId, rewardUniqueId );
				masterDataManager.Instance.missionData.missionRewardSelectDataList.Add( sData );
			}
		}
	}

	/**
	 * ミッション報酬選択項目登録レスポンスを反映
	 */
	public static void updateOnline_MISSION_REWARD_SELECT_SUBMIT( APIRequestResult result )
	{
	}

	/**
	 * チュートリアルミッション情報取得レスポンスを反映する.
	 */
	public static void updateOnline_MISSION_TUTORIAL_CHECK( APIRequestResult result )
	{
	}

	/**
	 * ミッション完了予約表示登録レスポンスを反映
	 */
	public static void updateOnline_MISSION_NEW_RESERVED( APIRequestResult result )
	{
	}

	/**
	 * ミッションウィンドウ表示登録レスポンスを反映
	 */
	public static void updateOnline_MISSION_LIST_WINDOW_NEW_READ( APIRequestResult result )
	{
	}


	/**
	 * ミッションレスポンスを反映させる.
	 */
	public static void updateOnline_MISSION_LIST_AND_RESULT( APIRequestResult result )
	{
		// Delegates entirely to the mission-list update, matching
		// setRequestOnline_MISSION_LIST_AND_RESULT, which registers only MISSION_LIST.
		updateOnline_MISSION_LIST( result );
	}

	#region アリーナミッション/未受取報酬アラート

	/// <summary> 未受取報酬一覧取得リクエスト </summary>
	public static void setRequestOnline_MISSION_NOT_RECEIVE_LIST_COUNT( APIRequest request, APIAccessParameter param )
	{
		// アリーナ
		request.AddRequestParam( "eventType", 9 );
		// The event type is fixed at 9, noted as arena, with target event 0. This request never
		// reads param.
		request.AddRequestParam( "targetEventId", 0 );
		// The matching update reads notReceiveCnt into ArenaMissionRewardCount. A null or empty
		// response leaves the previous count in place.
		request.SetRequestId( APIRequest.REQUEST_ID.MISSION_NOT_RECEIVE_LIST_COUNT, false );
	}

	/// <summary> 未受取報酬一覧取得レスポンス </summary>
	public static void updateOnline_MISSION_NOT_RECEIVE_LIST_COUNT( APIRequestResult result )
	{
		// レスポンスの取得
		JSONObject responseJsonObject = result.GetActivityResponse( APIRequest.REQUEST_ID.MISSION_NOT_RECEIVE_LIST_COUNT );

		// レスポンスが空だったら何もしない
		if( responseJsonObject == null || responseJsonObject.IsEmpty ) { return; }

		// アリーナミッション報酬件数
		masterDataManager.Instance.missionData.ArenaMissionRewardCount = responseJsonObject.GetInt( "notReceiveCnt" );
	}

	#endregion
}

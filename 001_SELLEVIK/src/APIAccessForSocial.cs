using UnityEngine;
#if UNITY_IPHONE
#endif


/*
=========================================================================
    概要：APIAccess関数
=========================================================================
*/
public class APIAccessForSocial
{


	/*
	-------------------------------------------------------------------------
        概要：リクエスト作成処理（オンライン）
	-------------------------------------------------------------------------
	*/

	// Facebookフレンドリストの取得
	public static void setRequestOnline_FACEBOOK_FRIEND_LIST(APIRequest request, APIAccessParameter param)
    {
		// 廃止
    }

	// Facebookフレンドリストの取得
	public static void setRequestOnline_FACEBOOK_FRIEND_FETCH(APIRequest request, APIAccessParameter param)
    {
		// 廃止
    }

	// Callフレンド
	public static void setRequestOnline_FRIEND_INVITE(APIRequest request, APIAccessParameter param)
	{
		if (masterDataManager.Instance.tutorialData.IsTutorial == true) {
			request.AddRequestParam("messageType"	, 2				);		// ダミーフレンド案内
		}
		request.SetRequestId(APIRequest.REQUEST_ID.SOCIAL_FRIEND_INVITE	);
    }

	// Inviteの確定
	public static void setRequestOnline_INVITE_REGIST(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("friendInviteCode", param.m_oStrTransferCode	);
		request.SetRequestId(APIRequest.REQUEST_ID.SOCIAL_INVITE_REGIST			);
		SocialData socialData				= masterDataManager.Instance.socialData;
		socialData.SetInviteRegistStatus(0									);
    }

	// Inviteの完了
	public static void setRequestOnline_INVITE_COMPLETE(APIRequest request, APIAccessParameter param)
    {
    }

	public static void setRequestOnline_FRIEND_INVITE_TOP(APIRequest request, APIAccessParameter param)
	{
		if(param != null){
			request.AddRequestParam("type"	, param.m_inviteType			);		// インビテーションタイプ
			request.AddRequestParam("bgType", param.m_inviteDialogBgId		);		// ダイアログ背景タイプ
		}
		request.SetRequestId(APIRequest.REQUEST_ID.SOCIAL_FRIEND_INVITE_TOP	);
		request.SetRequestId(APIRequest.REQUEST_ID.SOCIAL_FRIEND_INVITE		);		// Friendアプローチ用インビテーション取得
    }
	
	//キャンペーンコード送信処理
	public static void setRequestOnline_SEND_CAMPAIGN_CODE(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("campaignCode" , param.m_oStrCampaignCode		);//キャンペーンコード
		request.SetRequestId(APIRequest.REQUEST_ID.SOCIAL_CAMPAIGN_CODE			);
    }	

	// リワードコード判定（1最初の1回）
	public static void setRequestOnline_REWARD_CODE_REGIST(APIRequest request, APIAccessParameter param)
	{
		RewardCodeSchemeData rcsData =  Singleton<FirstExecManager>.Instance.rewardCodeSchemeData;
		if (rcsData == null || string.IsNullOrEmpty(rcsData.Code) || rcsData.RewardCodeType == RewardCodeSchemeData.REWARD_CODE_TYPE.NONE) {
			Debug.LogError("# INVALID PARAM:REWARD_CODE_REGIST rcsData=" + (rcsData != null));
		}
		request.AddRequestParam("scheme", 1);
		if (rcsData.RewardCodeType == RewardCodeSchemeData.REWARD_CODE_TYPE.FRIEND_INVITED) {
			// ショートコードでモーダルが出現しているケース(=招待)
			request.AddRequestParam("friendInviteCode", rcsData.Code);
			request.SetRequestId(APIRequest.REQUEST_ID.SOCIAL_INVITE_REGIST);
		}
		else if (rcsData.RewardCodeType == RewardCodeSchemeData.REWARD_CODE_TYPE.CAMPAIGN) {
			// ショートコードでモーダルが出現しているケース(=キャンペーン)
			request.AddRequestParam("campaignCode", rcsData.Code);			// キャンペーンコード
			request.SetRequestId(APIRequest.REQUEST_ID.SOCIAL_CAMPAIGN_CODE);
		}
		else if (rcsData.RewardCodeType == RewardCodeSchemeData.REWARD_CODE_TYPE.BROTHER_APPLY) {
			Singleton<BrotherManager>.Instance.requestTargetUserId = NpOAuthController.getUserId();	// Link後も無引数でOKにする為
			APIAccessForBrother.setRequestOnline_BROTHER_APPLY(request, param, rcsData.Code);
		}
    }	
	
	// Lobiログイン取得
	public static void setRequestOnline_LOBI_LOGIN_GET(APIRequest request, APIAccessParameter param)
    {
		request.SetRequestId(APIRequest.REQUEST_ID.SOCIAL_LOBI_LOGIN_GET);
    }	

	// Lobiプレイ録画有効化設定
	public static void setRequestOnline_LOBI_SET_RECORDING(APIRequest request, APIAccessParameter param)
    {
		if(param.m_nLobiRecStatus > 0){
			request.AddRequestParam("playType", param.m_nPlayType);
			request.AddRequestParam("worldStageId", param.m_nWorldDungeonIdForStart);
			request.AddRequestParam("lobiRecStatus", param.m_nLobiRecStatus);	
			request.SetRequestId(APIRequest.REQUEST_ID.SOCIAL_LOBI_SET_RECORDING);
		}
    }	

	// Lobiプレイ総合配信
	public static void setRequestOnline_LOBI_SET_SHARE(APIRequest request, APIAccessParameter param)
    {
		request.AddRequestParam("playType", param.m_nPlayType);
		request.AddRequestParam("worldStageId", param.m_nWorldDungeonIdForStart);
		request.AddRequestParam("lobiRecStatus", param.m_nLobiRecStatus);	
		request.AddRequestParam("message", param.m_oStrLobiMessage);	
		request.SetRequestId(APIRequest.REQUEST_ID.SOCIAL_LOBI_SET_SHARE);
    }	

	// LINE URLScheme情報取得
	public static void setRequestOnline_LINE_URLSCHEME_INFO(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.SOCIAL_LINE_URLSCHEME_INFO);
	}

	// コミュニティ情報取得
	public static void setRequestOnline_COMMUNITY_INFO(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.SOCIAL_COMMUNITY_INFO);
	}

	/*
	-------------------------------------------------------------------------
        概要：レスポンス解析、格納処理（オンライン）
	-------------------------------------------------------------------------
	*/

	// Facebookフレンドリストの取得
	public static void updateOnline_FACEBOOK_FRIEND_LIST(APIRequestResult result)
    {
		// 廃止
    }

	// Facebookフレンドリストの取得
	public static void updateOnline_FACEBOOK_FRIEND_FETCH(APIRequestResult result)
	{
		// 廃止
    }
	
	// Callフレンド
	public static void updateOnline_FRIEND_INVITE(APIRequestResult result)
    {
		JSONObject response = result.GetActivityResponse(APIRequest.REQUEST_ID.SOCIAL_FRIEND_INVITE);
		response_SOCIAL_FRIEND_INVITE res = new response_SOCIAL_FRIEND_INVITE(response);
        SocialData socialData = masterDataManager.Instance.socialData;
		socialData.friendInviteData				= res.CreateSocialFacebookFriendFetch();
    }

	// Inviteの確定
	public static void updateOnline_INVITE_REGIST(APIRequestResult result)
    {
		JSONObject response		= result.GetActivityResponse(APIRequest.REQUEST_ID.SOCIAL_INVITE_REGIST);
		if (response != null) {
			int status				= response.GetInt("status", 0);
			SocialData socialData	= masterDataManager.Instance.socialData;
			socialData.SetInviteRegistStatus(status);
		}
    }

	// Inviteの完了
	public static void updateOnline_INVITE_COMPLETE(APIRequestResult result)
    {
    }
	
	//フレンドインビテーション情報取得
	public static void updateOnline_FRIEND_INVITE_TOP(APIRequestResult result)
	{
		//センド起動用インビテーション
		APIAccessForSocial.updateOnline_FRIEND_INVITE(result);
		
		JSONObject response				= result.GetActivityResponse(APIRequest.REQUEST_ID.SOCIAL_FRIEND_INVITE_TOP);
		response_SOCIAL_FRIEND_INVITE_TOP res		= new response_SOCIAL_FRIEND_INVITE_TOP(response);
        SocialData socialData			= masterDataManager.Instance.socialData;
		socialData.friendInviteTopData	= res.CreateSocialFriendInviteTopData();
    }
	
	// キャンペーンコード
	public static void updateOnline_SEND_CAMPAIGN_CODE(APIRequestResult result)
    {
		JSONObject response		= result.GetActivityResponse(APIRequest.REQUEST_ID.SOCIAL_CAMPAIGN_CODE);
		SocialData socialData	= masterDataManager.Instance.socialData;
		socialData.SocialCampaignCodeData.campaignStatus = 0;	
		socialData.SocialCampaignCodeData.campaignMessage = "CAMPAIGN_FREQUENT";	
		if (response != null) {
			int status				= response.GetInt("status", 0);
			string message			= response.GetString("message", string.Empty);
			socialData.SocialCampaignCodeData.campaignStatus = status;	
			socialData.SocialCampaignCodeData.campaignMessage = message;	
		}
	}

	// リワードコード判定（1最初の1回）
	public static void updateOnline_REWARD_CODE_REGIST(APIRequestResult result)
	{
		JSONObject response = result.GetActivityResponse(APIRequest.REQUEST_ID.SOCIAL_CAMPAIGN_CODE);
		if (response == null) {
			response = result.GetActivityResponse(APIRequest.REQUEST_ID.SOCIAL_INVITE_REGIST);
		}
		if (response == null) {
			response = result.GetActivityResponse(APIRequest.REQUEST_ID.BROTHER_APPLY);
		}
		if (response != null) {
			int status		= response.GetInt("status", 0);
			string title	= response.GetString("title", string.Empty);
			string messege	= response.GetString("message", string.Empty);
			if (Singleton<FirstExecManager>.Instance.rewardCodeSchemeData != null) {
				Singleton<FirstExecManager>.Instance.rewardCodeSchemeData.setResponseData(status, title, messege);
			}
		}
	}

	// Lobiログイン取得
	public static void updateOnline_LOBI_LOGIN_GET(APIRequestResult result)
    {
		JSONObject response = result.GetActivityResponse(APIRequest.REQUEST_ID.SOCIAL_LOBI_LOGIN_GET);
		if (response == null) {
            return;
        }
		string iv		= response.GetString("iv",						string.Empty);
		string enPid	= response.GetString("encryptedExternalId",		string.Empty);
		if (iv != string.Empty && enPid != string.Empty) {
			CoreWrapper.PrepareExternalId(enPid, iv, masterDataManager.Instance.userDataInfo.Name);
		}
		masterDataManager.Instance.socialData.SetLobiBannerUrl(response.GetString("bannerUrl",	string.Empty));
		masterDataManager.Instance.socialData.SetLobiBannerPass(response.GetString("filePass",	string.Empty));

    }	

	// Lobiプレイ録画有効化設定
	public static void updateOnline_LOBI_SET_RECORDING(APIRequestResult result)
    {
    }	

	// Lobiプレイ総合配信
	public static void updateOnline_LOBI_SET_SHARE(APIRequestResult result)
    {
    }	

	// LINE URLScheme情報取得
	public static void updateOnline_LINE_URLSCHEME_INFO(APIRequestResult result)
	{
		JSONObject response = result.GetActivityResponse(APIRequest.REQUEST_ID.SOCIAL_LINE_URLSCHEME_INFO);
		if (response == null) {
			return;
		}
		masterDataManager.Instance.socialData.lineUrlschemeInfo = new response_SOCIAL_LINE_URLSCHEME_INFO(response);
	}

	// コミュニティ情報取得
	public static void updateOnline_COMMUNITY_INFO(APIRequestResult result)
	{
		JSONObject response = result.GetActivityResponse(APIRequest.REQUEST_ID.SOCIAL_COMMUNITY_INFO);
		if (response == null) {
			return;
		}
		JSONObject jso = response.GetJSONObject("communityList");
		if (jso == null || ! jso.IsProperArray("url")) {
			return;
		}
		masterDataManager.Instance.socialData.ClearCommunityList();
		for (int i = 0; i < jso.Count; i++) {
			response_SOCIAL_COMMUNITY_INFO res = new response_SOCIAL_COMMUNITY_INFO(jso[i]);
			CommunityData data = new CommunityData();
			data.LinkUrl = res.GetLinkUrl();
			data.BannerUrl = res.GetBammerUrl();
			data.FilePath = res.GetFilePath();
			data.SetExtraType(res.GetExtraType());
			masterDataManager.Instance.socialData.AddCommunityList(data);
		}
	}
}

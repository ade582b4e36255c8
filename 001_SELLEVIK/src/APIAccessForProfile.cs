///<summary>
/// プロフィールの API アクセス処理.
///</summary>
public class APIAccessForProfile
{
    //-------------------------------.
    // 「事前チェック」メソッド.

    /// <summary>
    /// プロフィールトップのデータを取得する場合の事前チェック.
    /// </summary>
    public static CheckDataErrorItem precheck_GET_TOP(APIRequest request, APIAccessParameter param)
    {
        // Always passes, because setRequestOnline_GET_TOP builds its own parameter from the
        // current user id and never reads param, so a null param is accepted here.
        return null;
    }

    /// <summary>
    /// 他人のプロフィールデータを取得する場合の事前チェック.
    /// </summary>
    public static CheckDataErrorItem precheck_GET_DETAIL(APIRequest request, APIAccessParameter param)
    {
        // A null result from a precheck means the request may go ahead; a null param is rejected
        // because setRequestOnline_GET_DETAIL reads m_nProfileTargetUserId from it.
        if (param == null)
        {
            return new CheckDataErrorItem(CheckData.ERROR.INVALID_PARAM);
        }
        return null;
    }

    /// <summary>
    /// メッセージを設定する場合の事前チェック.
    /// </summary>
    public static CheckDataErrorItem precheck_SET_MESSAGE(APIRequest request, APIAccessParameter param)
    {
        // Both the parameter and the message must be present; an empty string is not null, so it
        // passes and is sent as the description.
        if (param == null || param.m_oStrProfileMessage == null)
        {
            return new CheckDataErrorItem(CheckData.ERROR.INVALID_PARAM);
        }
        return null;
    }
    
    /// <summary>
    /// お気に入りモンスターを設定する場合の事前チェック.
    /// </summary>
    public static CheckDataErrorItem precheck_SET_LEADER_MONSTER(APIRequest request, APIAccessParameter param)
    {
        if (param == null)
        {
            return new CheckDataErrorItem(CheckData.ERROR.INVALID_PARAM);
        }

        CheckDataErrorItem errorItem = null;

        // 指定のUserMonsterIdのモンスターがユーザーが所持するモンスターかチェックする
        errorItem = CheckData.CheckValidMonster(param.m_nProfileTargetMonsterId);
        // The monster check's error item is returned unchanged, so its error code reaches the
        // caller; null means the id passed the check.
        if (errorItem != null)
        {
            return errorItem;
        }

        return null;
    }

    /// <summary>
    /// プレイ回数等のデータを取得する場合の事前チェック.
    /// </summary>
    public static CheckDataErrorItem precheck_GET_PLAY_DATA(APIRequest request, APIAccessParameter param)
    {
        // Only a null param is rejected; the target user id itself is not range checked before
        // setRequestOnline_GET_PLAY_DATA sends it.
        if (param == null)
        {
            return new CheckDataErrorItem(CheckData.ERROR.INVALID_PARAM);
        }
        return null;
    }

    //-------------------------------.
    // 「通信リクエスト設定」メソッド.

    /// <summary>
    /// プロフィールトップのデータを取得する場合の通信リクエスト設定.
    /// </summary>
    public static void setRequestOnline_GET_TOP(APIRequest request, APIAccessParameter param)
    {
        // プロフィールトップは自分が対象
        masterDataManager.Instance.userTemporary.m_bProfilePlayerAsOther = false;
        // A fresh parameter carries the logged-in user's id, so the shared routine always targets
        // the player whatever the caller passed.
        APIAccessParameter param2 = new APIAccessParameter();
        param2.m_nProfileTargetUserId = APIAgent.Instance.userId;
        setRequestOnline_GET_DETAIL_COMMON(request, param2);
    }

    /// <summary>
    /// 他人のプロフィールデータを取得する場合の通信リクエスト設定.
    /// </summary>
    public static void setRequestOnline_GET_DETAIL(APIRequest request, APIAccessParameter param)
    {
        // プロフィールトップは他人が対象
        masterDataManager.Instance.userTemporary.m_bProfilePlayerAsOther = true;
        // The flag is set before the shared routine so that updateOnline_GET_TOP, run later on the
        // response, also fills detailDataForOther even when the target id equals the player's own.
        setRequestOnline_GET_DETAIL_COMMON(request, param);
    }
    /// <summary>
    /// Queues the profile top request and the play-data request in one call, so a single response
    /// batch feeds both updateOnline_GET_TOP and updateOnline_GET_PLAY_DATA.
    /// </summary>
    private static void setRequestOnline_GET_DETAIL_COMMON(APIRequest request, APIAccessParameter param)
    {
        int targetUserId = param.m_nProfileTargetUserId;
        request.AddRequestParam("targetUserId", targetUserId);
        request.SetRequestId(APIRequest.REQUEST_ID.PROFILE_GET_TOP, false);

        // The target id is added again before the play-data request id, in the same add-then-set
        // order as the first request.
        request.AddRequestParam("targetUserId", targetUserId);
        request.SetRequestId(APIRequest.REQUEST_ID.PROFILE_GET_PLAY_DATA, false);

        // Recorded here because the response handlers receive no param; updateOnline_GET_TOP
        // compares this id with the player's to choose detailData or detailDataForOther.
        UserTemporary temporary = masterDataManager.Instance.userTemporary;
        temporary.m_nProfileTargetUserId = targetUserId;
    }

    /// <summary>
    /// メッセージを設定する場合の通信リクエスト設定.
    /// </summary>
    public static void setRequestOnline_SET_MESSAGE(APIRequest request, APIAccessParameter param)
    {
        // パラメータ設定.
        request.AddRequestParam("description", param.m_oStrProfileMessage);

        // リクエストID
        request.SetRequestId(APIRequest.REQUEST_ID.PROFILE_SET_MESSAGE, false);

        // プロフィール表示。
        request.AddRequestParam("targetUserId", APIAgent.Instance.userId);      // 自分。
        // A profile top request for the player follows the message update, so
        // updateOnline_SET_MESSAGE can refresh the profile from the same result.
        request.SetRequestId(APIRequest.REQUEST_ID.PROFILE_GET_TOP, false);

        // 対象ユーザー。プロフに飛ぶとき用.
        UserTemporary temporary = masterDataManager.Instance.userTemporary;
        // m_bProfilePlayerAsOther is not changed here, so the value left by the last top or detail
        // request still decides whether updateOnline_GET_TOP also writes detailDataForOther.
        temporary.m_nProfileTargetUserId = APIAgent.Instance.userId;            // 自分。
    }

    /// <summary>
    /// お気に入りモンスターを設定する場合の通信リクエスト設定.
    /// </summary>
    public static void setRequestOnline_SET_LEADER_MONSTER(APIRequest request, APIAccessParameter param)
    {
        // パラメータ設定.
        request.AddRequestParam("userMonsterId", param.m_nProfileTargetMonsterId);

        // リクエストID
        request.SetRequestId(APIRequest.REQUEST_ID.PROFILE_SET_LEADER_MONSTER, false);

        // プロフィール表示。
        request.AddRequestParam("targetUserId", APIAgent.Instance.userId);      // 自分。
        request.SetRequestId(APIRequest.REQUEST_ID.PROFILE_GET_TOP, false);

        // 対象ユーザー。プロフに飛ぶとき用.
        UserTemporary temporary = masterDataManager.Instance.userTemporary;
        temporary.m_nProfileTargetUserId = APIAgent.Instance.userId;            // 自分。
        // Stored for updateOnline_SET_LEADER_MONSTER, which copies it into the local user data
        // when the response arrives; it has to be set before that handler runs.
        temporary.m_nProfileFavoriteMonsterId = param.m_nProfileTargetMonsterId;
    }

    /// <summary>
    /// プレイ回数等のデータを取得する場合の通信リクエスト設定.
    /// </summary>
    public static void setRequestOnline_GET_PLAY_DATA(APIRequest request, APIAccessParameter param)
    {
        int targetUserId = param.m_nProfileTargetUserId;
        request.AddRequestParam("targetUserId", targetUserId);
        request.SetRequestId(APIRequest.REQUEST_ID.PROFILE_GET_PLAY_DATA, false);
    }

    //-------------------------------.
    // 「通信内容反映」メソッド.

    /// <summary>
    /// プロフィールトップのデータを取得する場合の通信内容反映.
    /// </summary>
    public static void updateOnline_GET_TOP(APIRequestResult result)
    {
        // The response is looked up by request id, so any batch that queued PROFILE_GET_TOP can
        // use this handler; the detail, message and leader-monster flows all call it.
        JSONObject res = result.GetActivityResponse(APIRequest.REQUEST_ID.PROFILE_GET_TOP);
        // 写し.

        response_PROFILE_GET_TOP data = new response_PROFILE_GET_TOP(res);

        UserTemporary temporary = masterDataManager.Instance.userTemporary;
        int targetUserId = temporary.m_nProfileTargetUserId;

        ProfileData profileData = masterDataManager.Instance.profileData;
        // Both branches can run: with the target equal to the player and m_bProfilePlayerAsOther
        // true, detailData and detailDataForOther each get the result of their own
        // CreateProfileDetailData call.
        if (targetUserId == APIAgent.Instance.userId)
        {
            // 自分.
            profileData.detailData = data.CreateProfileDetailData();
            // コメント未読.
            UserEtcData userEtcData = masterDataManager.Instance.userEtcData;
            // The unread comment count is refreshed only when the player's own profile is fetched.
            userEtcData.myPageStatus.NumProfileComment = data.GetNotificationComment();
        }
        // targetUserId(コールバック時)が自分でもプロフページが他人だった場合があるのでorで判定
        if (targetUserId != APIAgent.Instance.userId || masterDataManager.Instance.userTemporary.m_bProfilePlayerAsOther)
        {
            // 他人.
            profileData.detailDataForOther = data.CreateProfileDetailData();
        }

        // プレイデータは一緒に取得しているものとして連続で更新する.
        updateOnline_GET_PLAY_DATA(result);

        // Play data is attached after updateOnline_GET_PLAY_DATA has run; if that response was
        // missing, profileData.playData keeps its earlier value and that value is attached.
        if (temporary.m_nProfileTargetUserId == APIAgent.Instance.userId)
        {
            // 自分.
            profileData.detailData.SetPlayData(profileData.playData);
        }

        // targetUserId(コールバック時)が自分でもプロフページが他人だった場合があるのでorで判定
        if (targetUserId != APIAgent.Instance.userId || masterDataManager.Instance.userTemporary.m_bProfilePlayerAsOther)
        {
            // 他人.
            profileData.detailDataForOther.SetPlayData(profileData.playData);
        }
    }

    /// <summary>
    /// 他人のプロフィールデータを取得する場合の通信内容反映.
    /// </summary>
    public static void updateOnline_GET_DETAIL(APIRequestResult result)
    {
        // Reuses the top handler; the target id and the other-player flag set during request setup
        // decide where the data goes.
        updateOnline_GET_TOP(result);
    }

    /// <summary>
    /// メッセージを設定する場合の通信内容反映.
    /// </summary>
    public static void updateOnline_SET_MESSAGE(APIRequestResult result)
    {
        updateOnline_GET_TOP(result);

        // The completion flag is set only after the profile refresh, and SaveAll is called right
        // after it.
        ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.API_PROFILE_COMMENT_DONE, true);
        ClientDataMgr.SaveAll();
    }

    /// <summary>
    /// お気に入りモンスターを設定する場合の通信内容反映.
    /// </summary>
    public static void updateOnline_SET_LEADER_MONSTER(APIRequestResult result)
    {
        // The local leader id is updated before the refresh, from the id stored by
        // setRequestOnline_SET_LEADER_MONSTER rather than from the response.
        UserTemporary temporary = masterDataManager.Instance.userTemporary;
        userData clientUserData = masterDataManager.Instance.userDataInfo;

        //  設定完了したのでクライアントでデータ更新しておく
        clientUserData.LeaderUserMonsterId = temporary.m_nProfileFavoriteMonsterId;

        updateOnline_GET_TOP(result);

        // Same completion pattern as the message handler: set the flag, then save everything.
        ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.API_LEADER_MONSTER_DONE, true);
        ClientDataMgr.SaveAll();
    }

    /// <summary>
    /// プレイ回数等のデータを取得する場合の通信内容反映.
    /// </summary>
    public static void updateOnline_GET_PLAY_DATA(APIRequestResult result)
    {
        JSONObject res = result.GetActivityResponse(APIRequest.REQUEST_ID.PROFILE_GET_PLAY_DATA);

        // A batch without the play-data request leaves playData untouched instead of clearing it.
        if (res == null)
            return;

        response_PROFILE_GET_PLAY_DATA data = new response_PROFILE_GET_PLAY_DATA(res);

        ProfileData profileData = masterDataManager.Instance.profileData;

        profileData.playData = data.CreateProfilePlayData();
    }
}

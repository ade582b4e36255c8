/*
 * Builds and applies artifact requests: the user's artifacts and decks, deck saving, and the
 * artifact gacha's theme list, play, history and obtainable list. Request builders read their
 * inputs from APIAccessParameter.m_parameterDictionary through the PKEY_ constants. The update
 * handlers pass each response to the ArtifactManager singleton. A gacha play also asks for the
 * theme list and common user data in the same batch, and updateOnline_PLAY applies the list before
 * the play result.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// アーティファクト関連
/// </summary>
public class APIAccessForArtifact
{
    /// <summary>
    /// Keys that callers put into m_parameterDictionary. Play reads the theme, count and resume
    /// keys; the obtainable list reads its own theme key.
    /// </summary>
    public const string PKEY_GACHAPLAY_THEME_ID = "gpThemeId";
    public const string PKEY_GACHAPLAY_PLAY_CNT = "gpPlayCnt";
    public const string PKEY_GACHAPLAY_IS_RESUME = "gpIsResu";
    public const string PKEY_GACHAGETABLE_THEME_ID = "ggThemeId";

    /// <summary>
    /// 0:すべて
    /// </summary>
    public const int PVAL_GACHAGETABLE_ALL = 0;

    public APIAccessForArtifact()
    {
    }

    /// <summary>
    /// refreshFlg is sent only when isRefresh is true, and the update handler reads it back from
    /// the request.
    /// </summary>
    public static void setRequestOnline_COMMON_GET_USER_ARTIFACTS(APIRequest request, APIAccessParameter param, bool isRefresh = false)
    {
        if (isRefresh)
        {
            request.AddRequestParam("refreshFlg", 1);
        }
        request.SetRequestId(APIRequest.REQUEST_ID.COMMON_GET_USER_ARTIFACTS, true);
    }

    public static void updateOnline_COMMON_GET_USER_ARTIFACTS(APIRequestResult result)
    {
        JSONObject jOnRes = result.GetActivityResponse(APIRequest.REQUEST_ID.COMMON_GET_USER_ARTIFACTS);
        if (jOnRes == null) { return; }

        // The refresh flag is recovered from this call's own request JSON, so the handler needs no
        // stored state. A missing request or a missing flag counts as false.
        JSONObject jOnReq = result.GetActivityRequest(APIRequest.REQUEST_ID.COMMON_GET_USER_ARTIFACTS);
        bool isRefresh = false;
        if (jOnReq != null)
        {
            isRefresh = (jOnReq.GetInt("refreshFlg", 0) != 0);
        }
        else
        {
            UnityEngine.Debug.LogError("jsonRequest is null");
        }
        List<UserArtifactData> userArtifacts = UserArtifactData.CreateListByJson(jOnRes);
        Singleton<ArtifactManager>.Instance.SetUserArtifactDataList(userArtifacts, isRefresh);
        Singleton<ArtifactManager>.Instance.SetUserArtifactDeckDataList(UserArtifactDeckData.CreateListByJson(jOnRes));
    }

    public static void setRequestOnline_ARTIFACT_DECK_EDIT(APIRequest request, APIAccessParameter param)
    {
        // The deck array has one slot per edited deck and is filled by index from 0 to Count-1. A
        // missing key leaves its slot null and is logged.
        var edits = Singleton<ArtifactManager>.Instance.GetEditableUserArtifactDecks();
        int totalDeckCount = edits.Count;
        int[][] artifactDeckArray = new int[edits.Count][];
        for (int deckIdx = 0; deckIdx < totalDeckCount; deckIdx++)
        {
            if (! edits.ContainsKey(deckIdx))
            {
                UnityEngine.Debug.LogError("editDecks null index " + deckIdx);
                continue;
            }
            var deck = edits[deckIdx];
            int count = deck.UserArtifactIds.Length;
            artifactDeckArray[deckIdx] = new int[count];

            // Each deck's IDs are copied into a fresh array, so the request holds its own copy.
            deck.UserArtifactIds.CopyTo(artifactDeckArray[deckIdx], 0);
        }

        request.AddRequestParam("artifactDeckData", artifactDeckArray);
        
        request.SetRequestId(APIRequest.REQUEST_ID.SET_USER_ARTIFACT_DECK);
    }

    
    public static void updateOnline_ARTIFACT_DECK_EDIT(APIRequestResult result)
    {
        // The response body isn't read; this only makes ArtifactManager sync its editable deck
        // data.
        Singleton<ArtifactManager>.Instance.SyncEditableUserArtifactDeckData();
    }

    #region ガチャ
    public static void setRequestOnline_GET_LIST(APIRequest request, APIAccessParameter param)
    {
        request.SetRequestId(APIRequest.REQUEST_ID.AFGACHA_GET_LIST);
    }

    public static void updateOnline_GET_LIST(APIRequestResult result)
    {
        JSONObject jOnRes = result.GetActivityResponse(APIRequest.REQUEST_ID.AFGACHA_GET_LIST);
        if (jOnRes == null) { return; }
        Singleton<ArtifactManager>.Instance.SetAfGachaListByJson(jOnRes);
    }
    public static void setRequestOnline_PLAY(APIRequest request, APIAccessParameter param, bool replay = false)
    {
        if (param == null || param.m_parameterDictionary == null)
        {
            UnityEngine.Debug.LogError("AF setRequestOnline_PLAY param null");
        }
        // Theme and play count default to 0 when missing. The theme is marked as played in
        // ArtifactManager before the request goes out.
        int themeId = UIUtil.GetData(param.m_parameterDictionary, PKEY_GACHAPLAY_THEME_ID, 0);
        Singleton<ArtifactManager>.Instance.SetAfGachaPlayed(themeId);

        request.AddRequestParam("gachaThemeId", themeId);
        request.AddRequestParam("playCount", UIUtil.GetData(param.m_parameterDictionary, PKEY_GACHAPLAY_PLAY_CNT, 0));
        // resume is sent, as 1, only when the resume flag is true.
        if (UIUtil.GetData(param.m_parameterDictionary, PKEY_GACHAPLAY_IS_RESUME, false))
        {
            request.AddRequestParam("resume", 1);
        }
        // Replay only logs an error, so no play ID is added, while the theme list and common data
        // still are.
        if (replay)
        {
            UnityEngine.Debug.LogError("AF Not Support Replay");
        }
        else
        {
            request.SetRequestId(APIRequest.REQUEST_ID.AFGACHA_PLAY);
        }
        // The theme list is always re-requested with a play, so updateOnline_PLAY can refresh it.
        request.SetRequestId(APIRequest.REQUEST_ID.AFGACHA_GET_LIST);

        //実リソースの反映
        APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param
            , APIAccessForSystem.COMMON_REQS.GAMESTART
            | APIAccessForSystem.COMMON_REQS.NOTIFCATION
            | APIAccessForSystem.COMMON_REQS.NEW_MISSION
            );
    }

    public static void updateOnline_PLAY(APIRequestResult result, bool replay = false)
    {
        // The list is applied first and then the result; with replay, the result handler is given
        // null.
        updateOnline_GET_LIST(result);

        JSONObject jOnRes = null;
        if (replay)
        {
            UnityEngine.Debug.LogError("AF Not Support Replay");
        }
        else
        {
            jOnRes = result.GetActivityResponse(APIRequest.REQUEST_ID.AFGACHA_PLAY);
        }
        Singleton<ArtifactManager>.Instance.SetAfGachaResultByJson(jOnRes);
    }

    public static void setRequestOnline_GET_HISTORY_LIST(APIRequest request, APIAccessParameter param)
    {
        request.SetRequestId(APIRequest.REQUEST_ID.AFGACHA_GET_HISTORY_LIST);
    }

    public static void updateOnline_GET_HISTORY_LIST(APIRequestResult result)
    {
        JSONObject jOnRes = result.GetActivityResponse(APIRequest.REQUEST_ID.AFGACHA_GET_HISTORY_LIST);
        Singleton<ArtifactManager>.Instance.SetAfGachaHistoryByJson(jOnRes);
    }

    public static void setRequestOnline_GET_ARTIFACT_LIST(APIRequest request, APIAccessParameter param)
    {
        if (param == null || param.m_parameterDictionary == null)
        {
            UnityEngine.Debug.LogError("AF setRequestOnline_GET_ARTIFACT_LIST param null");
        }
        // When no theme key is given, theme 0 (PVAL_GACHAGETABLE_ALL) asks for all themes.
        request.AddRequestParam("gachaThemeId", UIUtil.GetData(param.m_parameterDictionary, PKEY_GACHAGETABLE_THEME_ID, PVAL_GACHAGETABLE_ALL));
        request.SetRequestId(APIRequest.REQUEST_ID.AFGACHA_GET_ARTIFACT_LIST);
    }

    public static void updateOnline_GET_ARTIFACT_LIST(APIRequestResult result)
    {
        JSONObject jOnRes = result.GetActivityResponse(APIRequest.REQUEST_ID.AFGACHA_GET_ARTIFACT_LIST);
        Singleton<ArtifactManager>.Instance.SetAfGachaGetableByJson(jOnRes);
    }
    #endregion

    /// <summary>ARTIFACT_DECK_EDIT用ログ</summary>
    [Conditional("DEBUG_ARTIFACT_API")]
    private static void _DebugLog(object message)
    {
        // Calls to this method are compiled only when DEBUG_ARTIFACT_API is defined.
        UnityEngine.Debug.Log("<color=lightblue>[ArtifactAPI]" + message + "</color>");
    }
}

using System.Collections.Generic;

/// <summary>
/// The gacha activities: the list of gachas and a draw.
/// </summary>
public class APIAccessForGacha
{
	public static void setRequestOnline_GET_LIST(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.GACHA_GET_LIST);
	}

	/// <summary>
	/// The gachas and their events; their bundles join the download list.
	/// </summary>
	public static void updateOnline_GET_LIST(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GACHA_GET_LIST);
		if (json == null)
		{
			return;
		}
		response_GACHA_GET_LIST list = new response_GACHA_GET_LIST(json);
		GachaData gachaData = masterDataManager.Instance.gachaData;
		gachaData.gachaLists = list.CreateGachaLists();
		gachaData.gachaEventData = list.CreateGachaEventData();
		MergeAssetBundleInfo(list.CreateAssetBundleVersionInfoDict());
	}

	/// <summary>
	/// A draw of the gacha m_nGachaId (theme m_nGachaThemeId, m_nGachaPlayNum times, free when
	/// m_bFree); replay draws the last draw again, m_bResume takes up a draw that was cut off.
	/// </summary>
	public static void setRequestOnline_PLAY(APIRequest request, APIAccessParameter param, bool replay)
	{
		request.AddRequestParam("gachaId", param.m_nGachaId);
		request.AddRequestParam("themeId", param.m_nGachaThemeId);
		request.AddRequestParam("playNum", param.m_nGachaPlayNum);
		request.AddRequestParam("free", param.m_bFree ? 1 : 0);
		request.AddRequestParam("resume", param.m_bResume ? 1 : 0);
		request.AddRequestParam("replay", replay ? 1 : 0);
		request.SetRequestId(APIRequest.REQUEST_ID.GACHA_PLAY);
		APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.ALL);
	}

	/// <summary>
	/// The draw's results, which the gacha screens show; their bundles join the download list.
	/// </summary>
	public static void updateOnline_PLAY(APIRequestResult result, bool replay)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GACHA_PLAY);
		if (json == null)
		{
			return;
		}
		response_GACHA_PLAY play = new response_GACHA_PLAY(json);
		masterDataManager.Instance.gachaData.m_gachaResultList = play.m_gachaResultList;
		MergeAssetBundleInfo(play.assetInfo);
	}

	private static void MergeAssetBundleInfo(Dictionary<string, AssetBundleVersionInfo> dictionary)
	{
		UserTemporary temporary = masterDataManager.Instance.userTemporary;
		if (temporary.m_oDictAssetBundleInfo == null)
		{
			temporary.m_oDictAssetBundleInfo = new Dictionary<string, AssetBundleVersionInfo>();
		}
		foreach (KeyValuePair<string, AssetBundleVersionInfo> pair in dictionary)
		{
			if (!temporary.m_oDictAssetBundleInfo.ContainsKey(pair.Key))
			{
				temporary.m_oDictAssetBundleInfo.Add(pair.Key, pair.Value);
			}
		}
	}
}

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
		gachaData.gcachaTopMonsterListOrigin = list.gcachaTopMonsterList;
		gachaData.SortGachaTopMonster();
		MergeAssetBundleInfo(list.CreateAssetBundleVersionInfoDict());
	}

	/// <summary>
	/// A draw of the gacha theme m_nGachaId (m_nGachaPlayNum times, free when m_bFree); replay
	/// draws the last draw again, m_bResume takes up a draw that was cut off. The theme is the
	/// one played (gachaPlayThemeId), which the machine's result reads.
	/// </summary>
	public static void setRequestOnline_PLAY(APIRequest request, APIAccessParameter param, bool replay)
	{
		request.AddRequestParam("themeId", param.m_nGachaId);
		masterDataManager.Instance.gachaData.gachaPlayThemeId = param.m_nGachaId;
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

	/// <summary>
	/// The monsters a gacha theme (m_nGachaThemeId) gives.
	/// </summary>
	public static void setRequestOnline_GET_MONSTER_LIST(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("themeId", param.m_nGachaThemeId);
		request.SetRequestId(APIRequest.REQUEST_ID.GACHA_GET_MONSTER_LIST);
	}

	public static void updateOnline_GET_MONSTER_LIST(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GACHA_GET_MONSTER_LIST);
		if (json == null)
		{
			return;
		}
		masterDataManager.Instance.gachaData.gachaMonsterList = new respones_GACHA_GET_MONSTER_LIST(json).gachaMonsterList;
	}

	public static void setRequestOnline_GET_HISTORY_LIST(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.GACHA_GET_HISTORY_LIST);
	}

	public static void updateOnline_GET_HISTORY_LIST(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GACHA_GET_HISTORY_LIST);
		if (json == null)
		{
			return;
		}
		masterDataManager.Instance.gachaData.gachaHistoryListItemsForRare = new response_GACHA_GET_HISTORY_LIST(json).CreateGachaHistoryListItemForRare();
	}

	public static void setRequestOnline_GET_ARCHIVE_LIST(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.GACHA_GET_ARCHIVE_LIST);
	}

	public static void updateOnline_GET_ARCHIVE_LIST(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GACHA_GET_ARCHIVE_LIST);
		if (json == null)
		{
			return;
		}
		response_GACHA_GET_ARCHIVE_LIST archive = new response_GACHA_GET_ARCHIVE_LIST(json);
		GachaData gachaData = masterDataManager.Instance.gachaData;
		gachaData.gachaArchiveList = archive.archiveListData;
		gachaData.gachaRecommendArchiveList = archive.archiveRecommendListData;
		gachaData.archiveNewPopList = archive.newPopList;
	}

	/// <summary>
	/// The gacha of an archived theme (m_nGachaThemeId), joined to the gacha list.
	/// </summary>
	public static void setRequestOnline_GET_ARCHIVE_GACHA_INFO(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("themeId", param.m_nGachaThemeId);
		request.SetRequestId(APIRequest.REQUEST_ID.GACHA_GET_ARCHIVE_GACHA_INFO);
	}

	public static void updateOnline_GET_ARCHIVE_GACHA_INFO(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.GACHA_GET_ARCHIVE_GACHA_INFO);
		if (json == null)
		{
			return;
		}
		response_GACHA_GET_ARCHIVE_GACHA_INFO info = new response_GACHA_GET_ARCHIVE_GACHA_INFO(json);
		GachaData gachaData = masterDataManager.Instance.gachaData;
		if (gachaData.gachaLists == null)
		{
			gachaData.gachaLists = new Dictionary<int, GachaList>();
		}
		foreach (KeyValuePair<int, GachaList> pair in info.CreateGachaLists())
		{
			gachaData.gachaLists[pair.Key] = pair.Value;
		}
		MergeAssetBundleInfo(info.CreateAssetBundleVersionInfoDict());
	}

	/// <summary>
	/// Marks the gacha's notice (m_nInformationId, theme m_nGachaThemeId) as shown.
	/// </summary>
	public static void setRequestOnline_FORCE_INFO_OPEN(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("informationId", param.m_nInformationId);
		request.AddRequestParam("themeId", param.m_nGachaThemeId);
		request.SetRequestId(APIRequest.REQUEST_ID.GACHA_FORCE_INFO_OPEN);
	}

	/// <summary>
	/// Whether the merchant's gacha that was cut off can be taken up again; its state comes back
	/// with the user's data.
	/// </summary>
	public static void setRequestOnline_FUJIWARA_MERCHANT_SECOND_CHECK(APIRequest request, APIAccessParameter param)
	{
		request.SetRequestId(APIRequest.REQUEST_ID.GACHA_FUJIWARA_MERCHANT_SECOND_CHECK);
		APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.INFO);
	}

	/// <summary>
	/// The gacha list again, after a ticket (item m_nItemId) changed what can be drawn.
	/// </summary>
	public static void setRequestOnline_USER_GACHA_DATA(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("itemId", param.m_nItemId);
		setRequestOnline_GET_LIST(request, param);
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

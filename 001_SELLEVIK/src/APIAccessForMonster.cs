/*
 * Builds the monster activities onto a shared APIRequest and reads their replies into
 * masterDataManager's user data. Power up and evolution also chain the common user info activity,
 * so their results come with refreshed user data. Both of those replies then put the changed
 * monster back through updateOnline_USER_MONSTER. Evolution also passes its reply to the bundle
 * reader, updateOnline_ASSETBUNDLE(JSONObject), the one method here that adds entries to the
 * download dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// The monster activities: the asset bundles of monsters and weapons to download, power up,
/// evolution, the parties, the synergy list and the seasonal lists.
/// </summary>
public class APIAccessForMonster
{
	/// <summary>
	/// The bundles of the monsters m_naMonsterIdsForConsume names, or of the weapon "abWpnId".
	/// </summary>
	public static void setRequestOnline_ASSETBUNDLE(APIRequest request, APIAccessParameter param)
	{
		// Monster ids are sent only for a non-empty array, so an empty one sends no "monsterIds"
		// field at all.
		if (param.m_naMonsterIdsForConsume != null && param.m_naMonsterIdsForConsume.Length > 0)
		{
			request.AddRequestParam("monsterIds", param.m_naMonsterIdsForConsume);
		}
		// An absent "abWpnId" reads as the default 0. Only a positive id is sent, wrapped as a
		// one-element "weaponIds" array.
		int weaponId = UIUtil.GetData<int>(param.m_parameterDictionary, "abWpnId", 0);
		if (weaponId > 0)
		{
			request.AddRequestParam("weaponIds", new int[] { weaponId });
		}
		request.SetRequestId(APIRequest.REQUEST_ID.MONSTER_ASSETBUNDLE);
	}

	public static void updateOnline_ASSETBUNDLE(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.MONSTER_ASSETBUNDLE);
		if (json != null)
		{
			updateOnline_ASSETBUNDLE(json);
		}
	}

	/// <summary>
	/// A reply's bundles join the download list: "assetbundleList" ([bundles]) and "assetList"
	/// ({monster id: the monster's compact bundle}).
	/// </summary>
	public static void updateOnline_ASSETBUNDLE(JSONObject json)
	{
		UserTemporary temporary = masterDataManager.Instance.userTemporary;
		// The download dictionary is created on first use, so the Add calls below always have one.
		if (temporary.m_oDictAssetBundleInfo == null)
		{
			temporary.m_oDictAssetBundleInfo = new Dictionary<string, AssetBundleVersionInfo>();
		}
		APIAgent.Instance.DownloadAssetBundleList(json);
		JSONObject assets = json.GetJSONObject("assetList");
		if (assets == null || assets.keys == null)
		{
			return;
		}
		// keys[i] and assets[i] share one index, which pairs each monster id with its entry. A key
		// that is not an integer, e.g. "abc", is skipped, while "101" yields monster 101.
		for (int i = 0; i < assets.keys.Count; i++)
		{
			int monsterId;
			if (!int.TryParse(assets.keys[i], out monsterId))
			{
				continue;
			}
			AssetBundleVersionInfo info = new response_GET_ASSET_BUNDLE_INFO_ITEM(assets[i], true, monsterId).CreateAssetBundleVersionInfo();
			// A file name already listed keeps its first entry; a null info is dropped.
			if (info != null && !temporary.m_oDictAssetBundleInfo.ContainsKey(info.FileName))
			{
				temporary.m_oDictAssetBundleInfo.Add(info.FileName, info);
			}
		}
	}

	public static void setRequestOnline_POWER_UP(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("userMonsterId", param.m_nMonsterTargetId);
		request.AddRequestParam("addExp", param.m_nKyoukaAddMonsterExp);
		request.SetRequestId(APIRequest.REQUEST_ID.MONSTER_POWER_UP);
		// INFO | MONSTER sends reqs 9 (1 + 8), so only the user info and the monsters come back
		// with the power up.
		APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.INFO | APIAccessForSystem.COMMON_REQS.MONSTER);
	}

	public static void updateOnline_POWER_UP(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.MONSTER_POWER_UP);
		if (json == null)
		{
			return;
		}
		// The whole power-up reply is kept in m_nPowerUpResult, then its "userMonster" updates the
		// held monster.
		masterDataManager.Instance.userTemporary.m_nPowerUpResult = new response_MONSTER_POWER_UP(json);
		updateOnline_USER_MONSTER(json);
	}

	/// <summary>
	/// The monster as the activity left it ("userMonster"), in place of the one held.
	/// </summary>
	private static void updateOnline_USER_MONSTER(JSONObject json)
	{
		JSONObject monster = json.GetJSONObject("userMonster");
		if (monster != null)
		{
			masterDataManager.Instance.userMonster.addMonsterData(new response_MONSTER_DATA(monster).CreateUserMonsterData());
		}
	}

	/// <summary>
	/// Evolves the user's monster m_nMonsterTargetId (master id m_nMonsterId); the reply's
	/// "userMonsterId" is the monster it became.
	/// </summary>
	public static void setRequestOnline_EVOLUTION(APIRequest request, APIAccessParameter param)
	{
		request.AddRequestParam("userMonsterId", param.m_nMonsterTargetId);
		request.AddRequestParam("monsterId", param.m_nMonsterId);
		request.SetRequestId(APIRequest.REQUEST_ID.MONSTER_EVOLUTION);
		// ALL (65535) asks back every user data part, plus the artifact, gacha and mission
		// activities its flags chain.
		APIAccessForSystem.setRequestOnline_GET_USER_INFO_AND_ITEMS(request, param, APIAccessForSystem.COMMON_REQS.ALL);
	}

	public static void updateOnline_EVOLUTION(APIRequestResult result)
	{
		JSONObject json = result.GetActivityResponse(APIRequest.REQUEST_ID.MONSTER_EVOLUTION);
		if (json == null)
		{
			return;
		}
		// A reply without "userMonsterId" leaves 0 as the evolved monster's id.
		masterDataManager.Instance.userTemporary.m_nUserMonsterIdAfterEvolution = json.GetInt("userMonsterId", 0);
		updateOnline_USER_MONSTER(json);
		// The evolution reply's bundle lists join the download list after the monster is stored.
		updateOnline_ASSETBUNDLE(json);
	}

	/// <summary>
	/// The parties as the caller named them ("m_naMonsterPartyNos", "m_naaMonsterIdsForPartys").
	/// </summary>
	public static void setRequestOnline_SET_PARTY_ALL(APIRequest request, APIAccessParameter param)
	{
		// m_parameterDictionary must be set for this access, because it is iterated with no null
		// test; the two seasonal lists below do the same.
		foreach (KeyValuePair<string, object> pair in param.m_parameterDictionary)
		{
			request.AddRequestParam(pair.Key, pair.Value);
		}
		request.SetRequestId(APIRequest.REQUEST_ID.MONSTER_SET_PARTY_ALL);
	}

	public static void setRequestOnline_SYNERGY_MONSTER_PARTY_LIST(APIRequest request, APIAccessParameter param)
	{
		// A null id list is sent as an empty array rather than left out.
		request.AddRequestParam("monsterIds", param.m_naMonsterIdsForSynergyMonster ?? new int[0]);
		request.SetRequestId(APIRequest.REQUEST_ID.MONSTER_SYNERGY_MONSTER_PARTY_LIST);
	}

	public static void updateOnline_SYNERGY_MONSTER_PARTY_LIST(APIRequestResult result)
	{
		// The response object is built and not kept, so any effect of this reply comes from its
		// constructor.
		new response_SYNERGY_MONSTER_PARTY_LIST(result.GetActivityResponse(APIRequest.REQUEST_ID.MONSTER_SYNERGY_MONSTER_PARTY_LIST));
	}

	public static void setRequestOnline_SEASONAL_MONSTER_LIST_EX(APIRequest request, APIAccessParameter param)
	{
		foreach (KeyValuePair<string, object> pair in param.m_parameterDictionary)
		{
			request.AddRequestParam(pair.Key, pair.Value);
		}
		request.SetRequestId(APIRequest.REQUEST_ID.SEASONAL_MONSTER_LIST_EX);
	}

	public static void setRequestOnline_SEASONAL_EVENT_LIST(APIRequest request, APIAccessParameter param)
	{
		foreach (KeyValuePair<string, object> pair in param.m_parameterDictionary)
		{
			request.AddRequestParam(pair.Key, pair.Value);
		}
		request.SetRequestId(APIRequest.REQUEST_ID.SEASONAL_EVENT_LIST);
	}
}

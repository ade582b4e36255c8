using System.Collections.Generic;

/// <summary>
/// The outcome of a draw (also the monster a dungeon chunk completes): {"gachaResultList":[one
/// GachaResult each], "orbList":[ints], "assetbundleList":[bundles]}. Each result adds its own
/// downloads when it is read; the listed bundles go to assetInfo by file name.
/// </summary>
public class response_GACHA_PLAY : responseBase
{
	public List<GachaResult> m_gachaResultList = new List<GachaResult>();
	public Dictionary<string, AssetBundleVersionInfo> assetInfo = new Dictionary<string, AssetBundleVersionInfo>();
	private int[] m_orbList = new int[0];

	public response_GACHA_PLAY(JSONObject json)
	{
		if (json == null || json.IsNull)
		{
			return;
		}
		JSONObject list = json.GetJSONObject("gachaResultList");
		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				m_gachaResultList.Add(new GachaResult(list[i]));
			}
		}
		if (json.HasField("orbList"))
		{
			m_orbList = json.GetIntArray("orbList");
		}
		JSONObject bundles = json.GetJSONObject("assetbundleList");
		if (bundles != null)
		{
			for (int i = 0; i < bundles.Count; i++)
			{
				AssetBundleVersionInfo info = new response_GET_ASSET_BUNDLE_INFO_ITEM(bundles[i], false, 0).CreateAssetBundleVersionInfo();
				if (info != null)
				{
					assetInfo[info.FileName] = info;
				}
			}
		}
	}

	/// <summary>
	/// The monsters drawn new, one result each.
	/// </summary>
	public GachaResultData[] CreateGachaResultData()
	{
		List<GachaResultData> list = new List<GachaResultData>();
		foreach (GachaResult result in m_gachaResultList)
		{
			if (result.m_actionType != (int)GachaResult.MonsterActionType.kNew)
			{
				continue;
			}
			GachaResultItem item = new GachaResultItem();
			item.UserMonsterId = result.m_userMonsterId;
			item.MonsterMasterId = result.m_hitMonsterId;
			item.AssetCategory = result.m_hitAssetCategory;
			item.Souls = result.m_hitMonsterSoul;
			item.Feint = result.m_feint;
			GachaResultData data = new GachaResultData();
			data.GachaResultItems = new GachaResultItem[] { item };
			list.Add(data);
		}
		return list.ToArray();
	}

	/// <summary>
	/// The monsters drawn again, whose souls went to the monster already owned.
	/// </summary>
	public GachaLimiteBreakData[] CreateGachaLimiteBreakData()
	{
		List<GachaLimiteBreakData> list = new List<GachaLimiteBreakData>();
		foreach (GachaResult result in m_gachaResultList)
		{
			if (result.m_actionType == (int)GachaResult.MonsterActionType.kSoul || result.m_actionType == (int)GachaResult.MonsterActionType.kSoulMax)
			{
				list.Add(CreateLimiteBreakData(result));
			}
		}
		return list.ToArray();
	}

	private static GachaLimiteBreakData CreateLimiteBreakData(GachaResult result)
	{
		GachaLimiteBreakData data = new GachaLimiteBreakData();
		data.BaseMonster = masterDataManager.Instance.userMonster.getMonsterData(result.m_userMonsterId);
		data.HitMonsterId = result.m_hitMonsterId;
		data.AssetCategory = result.m_hitAssetCategory;
		data.HitSouls = result.m_hitMonsterSoul;
		data.Feint = result.m_feint;
		data.SoulOverItems = result.SoulOverItems;
		return data;
	}

	public int[] CreateGachaOrbData()
	{
		return m_orbList;
	}

	/// <summary>
	/// The monsters a mission prize gave, as the mission result shows them.
	/// </summary>
	public List<IMissionRewardMonster> CreateRewardMonsterList()
	{
		List<IMissionRewardMonster> list = new List<IMissionRewardMonster>();
		foreach (GachaResult result in m_gachaResultList)
		{
			list.Add(CreateLimiteBreakData(result));
		}
		return list;
	}
}

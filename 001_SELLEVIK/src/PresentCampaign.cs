using System.Collections.Generic;

/// <summary>
/// A campaign's daily presents waiting to be received (masterDataManager.presentCampaign for the
/// shared one, arenaPresentCampaign for the arena's): {"presentList":[{"assetCategoryId",
/// "assetValue","assetNum"}]}.
/// </summary>
public class PresentCampaign
{
	private List<AssetData> m_presents = new List<AssetData>();

	public PresentCampaign(JSONObject json)
	{
		JSONObject list = json != null ? json.GetJSONObject("presentList") : null;
		for (int i = 0; list != null && i < list.Count; i++)
		{
			m_presents.Add(new AssetData((AssetData.CATEGORY)list[i].GetInt("assetCategoryId", 0), list[i].GetInt("assetValue", 0), list[i].GetInt("assetNum", 0)));
		}
	}

	public int GetPresentCount()
	{
		return m_presents.Count;
	}

	public List<AssetData> GetPresentList()
	{
		return m_presents;
	}
}

using System.Collections.Generic;

/// <summary>
/// What an exchange gave: {"assetList":[{"assetCategoryId", "assetValue", "assetNum"}]} and the
/// extra rewards of the exchange.
/// </summary>
public class response_EXCHANGE_REWARD : responseBase
{
	public List<AssetData> assetList = new List<AssetData>();
	public ExtraRewardOverall extraRewardOverall;

	public response_EXCHANGE_REWARD(JSONObject json)
	{
		JSONObject assets = json.GetJSONObject("assetList");
		if (assets != null)
		{
			for (int i = 0; i < assets.Count; i++)
			{
				assetList.Add(new response_ASSET_DATA(assets[i]).CreateAssetData());
			}
		}
		extraRewardOverall = ExtraRewardOverall.CreateExtraRewardsByJson(json);
	}
}

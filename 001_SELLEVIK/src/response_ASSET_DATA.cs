/// <summary>
/// Reads three integer asset fields only when assetCategoryId is present, otherwise leaving all
/// three zero. CreateAssetData copies them into an AssetData, casting the category id to
/// AssetData.CATEGORY.
/// </summary>
public class response_ASSET_DATA : responseBase
{
	public int assetCategoryId;
	public int assetValue;
	public int assetNum;
	
	public response_ASSET_DATA(JSONObject json)
	{
		if (json != null && json.HasField ("assetCategoryId"))
		{
			this.assetCategoryId = json.GetInt ("assetCategoryId");
			this.assetValue 		= json.GetInt ("assetValue");
			this.assetNum 			= json.GetInt ("assetNum");
		}
	}
	
	public AssetData CreateAssetData()
	{
		return new AssetData()
		{
			AssetCategoryId = (AssetData.CATEGORY)assetCategoryId,
			AssetValue = assetValue,
			AssetNum = assetNum,
		};
	}
}

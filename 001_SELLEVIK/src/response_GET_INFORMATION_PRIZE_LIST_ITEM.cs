
/// <summary>
/// One prize of a notice ("prizeList" of a notice in the information list): the prize id that is
/// received with INFORMATION_GET_PRESENT and the category of the asset it gives.
/// </summary>
public class response_GET_INFORMATION_PRIZE_LIST_ITEM : responseBase
{
	public int informationId;
	public int assetCategoryId;

	public response_GET_INFORMATION_PRIZE_LIST_ITEM(JSONObject json)
	{
		informationId = json.GetInt("informationId", 0);
		assetCategoryId = json.GetInt("assetCategoryId", 0);
	}
}

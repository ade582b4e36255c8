/// <summary>
/// An exchange of the shop: the asset given up (category, value, count) for the asset got, the
/// shop it is in, what it is called, the shop tab it is on and whether it is new.
/// </summary>
public class ShopExchangeUserData
{
	public int ShopAssetId { get; set; }
	public string ShopName { get; set; }
	public string ProductName { get; set; }
	public int NeedCategoryId { get; set; }
	public int NeedAssetValue { get; set; }
	public int NeedAssetNum { get; set; }
	public int AquireCategoryId { get; set; }
	public int AquireAssetValue { get; set; }
	public int AquireAssetNum { get; set; }
	public ShopData.SHOP_TAB_TYPE TabType { get; set; }
	public bool NewFlg { get; set; }

	public ShopExchangeUserData()
	{
		ShopName = string.Empty;
		ProductName = string.Empty;
	}

	/// <summary>
	/// Whether the exchange can be offered: it has an id and both sides name an asset and a count.
	/// </summary>
	public bool IsExchangable()
	{
		return ShopAssetId != 0 && NeedCategoryId != 0 && NeedAssetNum > 0 && AquireCategoryId != 0 && AquireAssetNum > 0;
	}

	/// <summary>
	/// デバッグ用：ログ出力
	/// </summary>
	public void DumpLog(int i)
	{
		UnityEngine.Debug.Log("ShopExchangeUserData[" + i + "] id:" + ShopAssetId + " " + NeedCategoryId + "/" + NeedAssetValue + "x" + NeedAssetNum + " -> " + AquireCategoryId + "/" + AquireAssetValue + "x" + AquireAssetNum);
	}
}

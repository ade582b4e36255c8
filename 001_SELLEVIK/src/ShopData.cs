/// <summary>
/// The shop as the shop list reply gives it: the crystal packs on sale (the first-purchase offer
/// apart), the mana exchanges and the other exchanges; needRequestShopList asks for the list
/// again before the shop next opens.
/// </summary>
public class ShopData
{
	/// <summary>
	/// The shop's tabs.
	/// </summary>
	public enum SHOP_TAB_TYPE
	{
		NORMAL,
		RECOMMEND,
	}

	/// <summary>
	/// Products whose bonus the profile can show, as their asset category (AssetData.CATEGORY).
	/// </summary>
	public enum SHOP_ITEM
	{
		ELEMENTAL_CARD = (int)AssetData.CATEGORY.ELEMENTAL_CARD,
		ARENA_FREE_PASS = (int)AssetData.CATEGORY.ARENA_FREE_PASS,
	}

	public ShopStarPieceUserData shopStarPieceUserDataForFirst;
	public ShopStarPieceUserData[] ShopPurchaseItemList = new ShopStarPieceUserData[0];
	public ShopGameMoneyUserData[] shopGameMoneyUserDataArray = new ShopGameMoneyUserData[0];
	public ShopExchangeUserData[] shopExchangeUserDataArray = new ShopExchangeUserData[0];
	public bool needRequestShopList = true;

	/// <summary>
	/// Whether the first-purchase offer is on sale.
	/// </summary>
	public bool IsFirstSaleValid
	{
		get { return shopStarPieceUserDataForFirst != null && shopStarPieceUserDataForFirst.IsSellable(); }
	}

	/// <summary>
	/// The product of the store product id (the first-purchase offer included), or null.
	/// </summary>
	public ShopStarPieceUserData GetProduct(string productId)
	{
		if (string.IsNullOrEmpty(productId))
		{
			return null;
		}
		if (IsFirstSaleValid && shopStarPieceUserDataForFirst.ProductId == productId)
		{
			return shopStarPieceUserDataForFirst;
		}
		foreach (ShopStarPieceUserData item in ShopPurchaseItemList)
		{
			if (item != null && item.ProductId == productId)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// The store product id of the product of the purchase id, or empty.
	/// </summary>
	public string getPruductId(int purchaseId)
	{
		foreach (ShopStarPieceUserData item in ShopPurchaseItemList)
		{
			if (item != null && item.PurchaseId == purchaseId)
			{
				return item.ProductId;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// The first product on sale of the category, or null.
	/// </summary>
	public ShopStarPieceUserData GetProductByCategory(AssetData.CATEGORY category)
	{
		foreach (ShopStarPieceUserData item in ShopPurchaseItemList)
		{
			if (item != null && item.ProductCategoryId == (int)category && item.IsSellable())
			{
				return item;
			}
		}
		return null;
	}
}

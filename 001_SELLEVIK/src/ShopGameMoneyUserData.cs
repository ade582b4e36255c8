/// <summary>
/// An exchange of the shop that gives mana (game money) for crystals: what it is called, how much
/// mana it gives, its price in crystals, the shop tab it is on and whether it is new.
/// </summary>
public class ShopGameMoneyUserData
{
	public int ShopAssetId { get; set; }
	public string ProductName { get; set; }
	public int GameMoneyNum { get; set; }
	public int Price { get; set; }
	public ShopData.SHOP_TAB_TYPE TabType { get; set; }
	public bool NewFlg { get; set; }

	public ShopGameMoneyUserData()
	{
		ProductName = string.Empty;
	}

	/// <summary>
	/// Whether the exchange can be offered: it has an id, gives some mana and has a price.
	/// </summary>
	public bool IsExchangable()
	{
		return ShopAssetId != 0 && GameMoneyNum > 0 && Price > 0;
	}
}

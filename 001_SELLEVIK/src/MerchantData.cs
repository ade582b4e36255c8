/// <summary>
/// Numbers of the merchants: the kind of shop a secret gacha merchant keeps (its
/// MerchantShopType), and the merchant the merchant popup ("PopupMerchant", its "MerchantType")
/// shows. The popup's numbers follow those the world map opens it with: 0 the secret crystal
/// shop, 1 its campaign, 4 a secret gacha merchant's single offer, 5 and 6 the poor and the rich
/// crystal merchant's campaign, 7 the VIP card merchant, 8 the monthly crystal shop, 9 the
/// arena's merchant.
/// </summary>
public class MerchantData
{
	/// <summary>
	/// A secret gacha merchant's kind of shop.
	/// </summary>
	public static class MERCHANT_TYPE
	{
		public const int FUJIWARA_NORMAL_MERCHANT = 1;
		public const int FUJIWARA_SP_MERCHANT = 2;
	}

	/// <summary>
	/// What the merchant popup shows.
	/// </summary>
	public static class POPUP_MERCHANT_TYPE
	{
		public const int SECRET_CRYSTAL_FUJIWARA_POOR_MERCHANT = 2;
		public const int SECRET_CRYSTAL_FUJIWARA_RICH_MERCHANT = 3;
		public const int FUJIWARA_NORMAL_MERCHANT = 4;
		public const int FUJIWARA_SP_MERCHANT = 10;
	}
}

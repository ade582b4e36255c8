// Stands in for the billing plug-in's cached store product: the store's and the game's facts about one product.
public class CacheProductInfo
{
	public string ProductId { get; set; }
	public string Title { get; set; }
	public string Description { get; set; }
	public string Price { get; set; }
	public string PriceNumber { get; set; }
	public string CurrencyCode { get; set; }
	public string Type { get; set; }
	public int ShopPurchaseIdInGame { get; set; }
	public string TitleInGame { get; set; }
	public int NumInGame { get; set; }
}

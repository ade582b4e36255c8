// Stands in for the billing plug-in's product cache: keeps the store products the game pushed, by product id.
using System.Collections.Generic;

public static class CacheProductMgr
{
	private static readonly Dictionary<string, CacheProductInfo> infos = new Dictionary<string, CacheProductInfo>();

	/// <summary>A product pushed again replaces the earlier entry.</summary>
	public static void PushInfo(CacheProductInfo info)
	{
		infos[info.ProductId] = info;
	}

	/// <summary>Null when the product was never pushed.</summary>
	public static CacheProductInfo SearchInfo(string productId)
	{
		CacheProductInfo info;
		return productId != null && infos.TryGetValue(productId, out info) ? info : null;
	}
}

/*
 * Builds SecretMerchantInfo from a canned reply wrapped in JSONObject, then checks the status, the
 * item count and the fields read for each item.
 */
using Xunit;

public class DataTests
{
	[Fact]
	public void SecretShopReplyIsParsedThroughTheGameParser()
	{
		string reply = "{\"status\":1,\"errorCode\":0,\"shopInfo\":{"
			+ "\"7\":{\"shopItemId\":7,\"itemId\":37,\"itemType\":0,\"paymentType\":1,\"itemCost\":30,\"itemCount\":10},"
			+ "\"2\":{\"shopItemId\":2,\"itemId\":175,\"itemType\":0,\"paymentType\":0,\"itemCost\":55000,\"itemCount\":2}}}";

		SecretMerchantInfo info = new SecretMerchantInfo(new JSONObject(reply));

		Assert.Equal(1, info.MerchantShopStatus);
		Assert.Equal(2, info.ItemList.Count);
		// Items keep the key order of "shopInfo".
		Assert.Equal(7, info.ItemList[0].ShopItemId);
		// The reply's paymentType 1 for item 7 must come back as CRYSTALS.
		Assert.Equal(SecretMerchantItem.PAYMENT_TYPE.CRYSTALS, info.ItemList[0].PaymentType);
		Assert.Equal(30, info.ItemList[0].ItemCost);
		Assert.Equal(55000, info.ItemList[1].ItemCost);
		Assert.Equal(2, info.ItemList[1].ItemCount);
	}
}

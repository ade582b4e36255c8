// Stands in for the platform store's billing plug-in: a plain stand-in with no store, so nothing is ever bought or paid.
public static class NpPurchaseController
{
	public static void PurchaseInit(string publicKey, NpPurchaseParentController.RetryTransactionSuccessCallback successCall, NpPurchaseParentController.RetryTransactionErrorCallback errorCall)
	{
	}

	/// <summary>The store knows none of the products: it lists none (an empty list), so the game keeps the prices its server gave.</summary>
	public static void RequestProducts(NpPurchaseParentController.requestCallback method, NpPurchaseParentController.requestErrorCallback errorMethod, string[] productList)
	{
		if (method != null)
		{
			method("[]");
		}
	}

	/// <summary>No purchase was ever made, so no transaction waits to be retried.</summary>
	public static void RetryTransaction(NpPurchaseParentController.RetryTransactionSuccessCallback successCall, NpPurchaseParentController.RetryTransactionErrorCallback errorCall)
	{
	}
}

// Stands in for the platform store's billing plug-in: a plain stand-in with no store, so nothing is ever bought or paid.
public static class NpPurchaseController
{
	/// <summary>The state and code the callers' own store failure uses.</summary>
	private const int STORE_ERROR_STATE = 2;
	private const string STORE_ERROR_CODE = "999";

	public static void PurchaseInit(string publicKey, NpPurchaseParentController.RetryTransactionSuccessCallback successCall, NpPurchaseParentController.RetryTransactionErrorCallback errorCall)
	{
	}

	/// <summary>There is no store to list products from: the error callback answers.</summary>
	public static void RequestProducts(NpPurchaseParentController.requestCallback method, NpPurchaseParentController.requestErrorCallback errorMethod, string[] productList)
	{
		if (errorMethod != null)
		{
			errorMethod(STORE_ERROR_STATE, STORE_ERROR_CODE);
		}
	}

	/// <summary>No purchase was ever made, so no transaction waits to be retried.</summary>
	public static void RetryTransaction(NpPurchaseParentController.RetryTransactionSuccessCallback successCall, NpPurchaseParentController.RetryTransactionErrorCallback errorCall)
	{
	}
}

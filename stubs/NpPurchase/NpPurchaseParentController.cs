// Stands in for the platform billing plug-in's shared part (its callback types and purchase id): a plain stand-in, nothing is ever paid.
public class NpPurchaseParentController
{
	public delegate void requestCallback(string response);

	public delegate void requestErrorCallback(int state, string errCode);

	public delegate void RetryTransactionSuccessCallback(int retryState, string responseSt);

	public delegate void RetryTransactionErrorCallback(int retryState, string responseSt, string errorCode);

	private static string purchaseId = string.Empty;

	public static void SetPurchaseId(string id)
	{
		purchaseId = id;
	}
}

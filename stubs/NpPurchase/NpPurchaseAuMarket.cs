// Stands in for the au Market billing plug-in: a plain stand-in, every purchase answers unpaid.
using System;

public class NpPurchaseAuMarket
{
	/// <summary>The code the callers' own store failure uses (not the cancel code).</summary>
	private const string ERROR_CODE_UNPAID = "999";

	public void Init(Action onSuccess)
	{
		if (onSuccess != null)
		{
			onSuccess();
		}
	}

	public void Purchase(string productId, Action<NpAuMarketReceiptData> onSuccess, Action<string> onError)
	{
		if (onError != null)
		{
			onError(ERROR_CODE_UNPAID);
		}
	}

	/// <summary>No purchase was ever made, so no receipt is left over.</summary>
	public void RetryTransaction(Action<bool, NpAuMarketReceiptData> onResult, Action<string> onError)
	{
		if (onResult != null)
		{
			onResult(false, null);
		}
	}

	public void SuccessPurchase(Action onSuccess, Action<string> onError)
	{
		if (onError != null)
		{
			onError(ERROR_CODE_UNPAID);
		}
	}
}

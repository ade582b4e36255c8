// Stands in for the Partytrack install/event tracking SDK: a plain stand-in, every call goes nowhere.
public static class Partytrack
{
	public const int EVENT_LOGIN = 1;
	public const int STATUS_POINT_AGREEMENT = 2;

	public static void start(int appId, string appKey)
	{
	}

	public static void sendEvent(int eventId)
	{
	}

	public static void sendPayment(string itemName, int quantity, string currency, double amount)
	{
	}
}

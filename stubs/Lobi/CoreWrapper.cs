// Stands in for the Lobi core SDK wrapper (Lobi account sign-in): a plain stand-in, sign-in never happens.
public static class CoreWrapper
{
	public static void SetAccountName(string name)
	{
	}

	public static void PrepareExternalId(string encryptedExternalId, string iv, string accountName)
	{
	}
}

// Stands in for the Lobi community SDK bridge: a plain stand-in, opening the community goes nowhere.
public static class CommunityBridge
{
	public static void OfficialCommunityHandler()
	{
	}
}

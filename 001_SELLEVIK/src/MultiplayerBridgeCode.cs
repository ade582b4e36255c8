/// <summary>
/// What the multiplayer (socket) code needs from the rest of the game: the player's user id, and
/// the name an API activity goes by in a request (its REQUEST_ID name).
/// </summary>
public static class MultiplayerBridgeCode
{
	public static int GetUserIDFromGame()
	{
		return masterDataManager.Instance.userDataInfo.UserId;
	}

	public static string RequestID2String(APIRequest.REQUEST_ID id)
	{
		return id.ToString();
	}
}

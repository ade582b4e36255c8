/// <summary>
/// The details of a multiplayer room shown to those looking for rooms
/// (MultiplayerLobbySystem.SetRoomDetail).
/// </summary>
public static class MultiRoomMask
{
	/// <summary>
	/// The room's label: who it is open to.
	/// </summary>
	public enum LabelTag
	{
		Public,
		Guild,
		Private,
	}
}

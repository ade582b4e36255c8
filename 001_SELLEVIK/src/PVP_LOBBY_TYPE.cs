/// <summary>
/// The kind of a PvP lobby (PvPInfomation.LobbyInfo.LobbyType): a normal one, or one without a
/// limit on the matches played.
/// </summary>
public enum PVP_LOBBY_TYPE
{
	NORMAL = 0,
	UNLIMITED,
}

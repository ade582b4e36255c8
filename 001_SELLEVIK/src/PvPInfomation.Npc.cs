/// <summary>
/// The rest of PvPInfomation: the PvP battle being set up and its lobby (the room the two players
/// meet in), which waits on the knot's PvP lobby type.
/// </summary>
public partial class PvPInfomation
{
	private LobbyInfo m_lobby = new LobbyInfo();

	/// <summary>
	/// What the battle being set up is for (set by the screen that starts it).
	/// </summary>
	public PvPType CurrentPvPType { get; set; }

	/// <summary>
	/// The lobby of the match being set up or played.
	/// </summary>
	public LobbyInfo Lobby
	{
		get { return this.m_lobby; }
	}

	/// <summary>
	/// True when the opponent of the match is played by the server (an NPC).
	/// </summary>
	public bool IsNPCBattle()
	{
		return this.m_lobby.EnemyState != null && this.m_lobby.EnemyState.IsNPC;
	}

	/// <summary>
	/// The room two players meet in: its kind, the pass key of a private room, the bet of a
	/// championship match and the opponent.
	/// </summary>
	public class LobbyInfo
	{
		public PVP_LOBBY_TYPE LobbyType;
		public string LobbyPassKey = string.Empty;
		public int BetNum;
		public UserState EnemyState;

		/// <summary>
		/// A friend's open room, as the friend room list lists it.
		/// </summary>
		public class FriendLobbyInfo
		{
			public int ArenaRoomID;
			public int LeaderUserID;
			public int MonsterID;
			public string NickName;
			public int Level;
			public int RoomUserCount;
			public int wsNum;
		}

		/// <summary>
		/// One monster of the opponent's party.
		/// </summary>
		public class PvPEnemyMonsterData
		{
			public int MonsterID;
			public int Lv;
			public int Soul;
			public bool IsArousal;
		}
	}
}

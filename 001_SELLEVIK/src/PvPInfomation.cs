/// <summary>
/// The arena (PvP) and championship's information: the kinds of battle, rounds and leagues, and the
/// state of a user in a match (the rest, the match's lobby, is in PvPInfomation.Npc.cs).
/// </summary>
public partial class PvPInfomation
{
	// 大会のラウンド（予選、準決勝、決勝）, as the server numbers them (0: no round)
	public enum RoundType
	{
		NONE,
		QUALIFYING,
		SEMIFINALS,
		FINAL,
	}

	/// <summary>
	/// The championship league a user plays in, as the server numbers it.
	/// </summary>
	public enum LeagueLevelType
	{
		NONE,
		ROOKIE,
		VETERAN,
		MASTER,
	}

	/// <summary>
	/// What the PvP battle being set up is for.
	/// </summary>
	public enum PvPType
	{
		NONE,
		BATTLE_ARENA,
		CHAMPIONSHIP,
	}

	/// <summary>
	/// How the player enters a match: a random match, or a private room made or joined by its code.
	/// </summary>
	public enum JOIN_TYPE
	{
		RANDOM_CREATE_ROOM,
		PRIVATE_CREATE_ROOM,
		PRIVATE_JOIN,
	}

	/// <summary>
	/// One player of a match, as the game server describes them.
	/// </summary>
	public class UserState
	{
		public int PlayerID { get; private set; }
		public int MyLobbyID;
		public string NickName;
		public int DeckNum;
		public int StraightWinCnt;
		public int UserRank;
		public int ArenaClassID;
		public int frameId;
		public int TitleID;
		public int WeekWinPoint;
		public LeagueLevelType LeagueLvType;
		public bool IsNPC;
		public int NpcAIType;
		public int NpcAISkillPriorityIndex;

		public void SetPlayerID(int playerId)
		{
			this.PlayerID = playerId;
		}
	}
}

/*
 * Reads one PvP participant from a server JSON object into private fields, and CreatePvPUserState
 * copies them into a new PvPInfomation.UserState. The participant counts as an NPC when the JSON
 * carries an npcData field; in that case the AI pattern and skill priority index are read from
 * that nested object as well.
 */
using UnityEngine;

public class response_PVP_GAME_USER_DATA
{
	private string m_NickName;
	private int m_UserID;
	private int m_RoomID;
	private int m_DeckNum;
	private int m_StraightWinCnt;
	private int m_UserRank;
	private int m_ArenaClassID;
	private int m_frameId;
	private int m_titleId;
	private int m_WeeklyWinPoint;
	
	private bool m_isNPC;
	private int m_NpcAIType;
	private int m_NpcAISkillPriorityIndex;

	private PvPInfomation.LeagueLevelType m_levelType;

	public response_PVP_GAME_USER_DATA( JSONObject json )
	{
		m_NickName = json.GetString( "nickName", string.Empty );
		m_UserID = json.GetInt( "userId", 0 );
		m_RoomID = json.GetInt( "roomId", 0 );
		m_DeckNum = json.GetInt( "deckNum", 0 );
		m_StraightWinCnt = json.GetInt( "straightWinCnt", 0 );
		m_UserRank = json.GetInt( "userRank", 0 );
		m_ArenaClassID = json.GetInt( "arenaClassId", 0 );
		m_frameId = json.GetInt( "frameId", 0 );
		m_titleId = json.GetInt( "titleId", 0 );
		m_WeeklyWinPoint = json.GetInt( "weeklyWinPt", 0 );
		// The integer is cast straight to the enum, so a missing field gives the enum value 0.
		m_levelType = (PvPInfomation.LeagueLevelType)json.GetInt( "leagueLevelType", 0 );
		// The presence of the key alone marks an NPC. If the key exists but GetJSONObject returns
		// null, m_isNPC stays true while both AI values remain 0.
		m_isNPC = json.HasField( "npcData" );
		if( m_isNPC ) {
			JSONObject npc = json.GetJSONObject( "npcData" );
			if ( npc != null ) {
				// A missing AI pattern defaults to 1, unlike the 0 default used for every other
				// number here.
				m_NpcAIType = npc.GetInt( "aiPatternType", 1 );
				m_NpcAISkillPriorityIndex = npc.GetInt( "priorityIdx", 0 );
			}
		}
	}
	
	public int UserID
	{
		get
		{
			return m_UserID;
		}
	}

	public PvPInfomation.UserState CreatePvPUserState()
	{
		PvPInfomation.UserState _ret = new PvPInfomation.UserState();
		
		_ret.SetPlayerID( m_UserID );
		_ret.MyLobbyID = m_RoomID;
		_ret.NickName = m_NickName;
		_ret.DeckNum = m_DeckNum;
		_ret.StraightWinCnt = m_StraightWinCnt;
		_ret.UserRank = m_UserRank;
		_ret.ArenaClassID = m_ArenaClassID;
		_ret.frameId = m_frameId;
		_ret.TitleID = m_titleId;
		_ret.WeekWinPoint = m_WeeklyWinPoint;

		_ret.LeagueLvType = m_levelType;

		_ret.IsNPC = m_isNPC;
		// For players who are not NPCs, these two values are always 0.
		_ret.NpcAIType = m_NpcAIType;
		_ret.NpcAISkillPriorityIndex = m_NpcAISkillPriorityIndex;
		return _ret;
	}
}

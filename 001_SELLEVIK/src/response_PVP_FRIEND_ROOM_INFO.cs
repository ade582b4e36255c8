/*
 * Parses the server's list of friend PvP rooms into FriendLobbyInfo entries in the constructor,
 * and CreatePvPFriendRoomInfoList hands that list out.
 */
using UnityEngine;
using System.Collections.Generic;

public class response_PVP_FRIEND_ROOM_INFO : responseBase
{
	private List< PvPInfomation.LobbyInfo.FriendLobbyInfo > m_lobbyInfoList;
	
	public response_PVP_FRIEND_ROOM_INFO( JSONObject json )
	{
		m_lobbyInfoList = new List< PvPInfomation.LobbyInfo.FriendLobbyInfo >();

		JSONObject roomListJO = json.GetJSONObject( "roomList" );
		// The list is filled only when roomList exists, is non-empty and is accepted by
		// IsProperArray with key wsNo; otherwise it stays empty but never null.
		if ( roomListJO != null && roomListJO.Count > 0 && roomListJO.IsProperArray( "wsNo" ))
		{
			for( int i = 0, max = roomListJO.Count ; i < max ; i++ )
			{
				PvPInfomation.LobbyInfo.FriendLobbyInfo info = new PvPInfomation.LobbyInfo.FriendLobbyInfo();
				
				// Missing numeric fields default to 0, and a missing nickname defaults to an empty
				// string.
				info.ArenaRoomID 		= roomListJO[ i ].GetInt( "arenaRoomId", 0 ); 
				info.LeaderUserID 		= roomListJO[ i ].GetInt( "leaderUserId", 0 ); 
				info.MonsterID 			= roomListJO[ i ].GetInt( "monsterId", 0 );
				info.NickName 			= roomListJO[ i ].GetString( "nickname", string.Empty ); 
				info.Level 				= roomListJO[ i ].GetInt( "level", 0 );
				info.RoomUserCount 		= roomListJO[ i ].GetInt( "roomUserCnt", 0 );
				info.wsNum 				= roomListJO[ i ].GetInt( "wsNo", 0 );
				
				m_lobbyInfoList.Add( info );
			}
		}
	}

	public List< PvPInfomation.LobbyInfo.FriendLobbyInfo > CreatePvPFriendRoomInfoList()
	{
		// Returns the stored list itself rather than a new one, so changes made by the caller are
		// seen by this response.
		return m_lobbyInfoList;
	}
}

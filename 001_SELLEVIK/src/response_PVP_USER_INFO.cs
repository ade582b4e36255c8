/*
 * Parses a PvP user info reply, and UpdatePVPUserInfo writes its arenaData into the local player's
 * or another player's PvPUserData in PvPSystem.
 */
using UnityEngine;

public class response_PVP_USER_INFO : responseBase
{
	bool	self;
	response_PVP_USER_DATA 	user_data;

	public response_PVP_USER_INFO( JSONObject json )
	{
		Debug.Log( "<color=lime>"+json.ToString()+"</color>" );

		if( json != null && !json.IsNull ) {
			// Only a self value of exactly 1 selects the local player; any other value, or a
			// missing field, selects the other player.
			self 		= json.GetInt( "self", 0 ) == 1;
			user_data	= new response_PVP_USER_DATA( json.GetJSONObject( "arenaData" ) );
		}
	}

	public void UpdatePVPUserInfo()
	{
		PvPUserData insPlayerData = self ? PvPSystem.Instance.PvPPlayerData : PvPSystem.Instance.PvPOtherPlayerData;
		user_data.UpdatePvPUserData( insPlayerData );
	}
}

/*
 * Turns the battleHistoryList array of a server reply into PvPHistory objects, one per element,
 * kept in a list that CreatePvPHistoryList returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class response_PVP_HISTORY_DATA : responseBase
{
	List<PvPHistory> m_pvpList = new List<PvPHistory>();
	
	public response_PVP_HISTORY_DATA( JSONObject json )
	{
		JSONObject PvPListJO = json.GetJSONObject( "battleHistoryList" );
		// Entries are read only when the array passes IsProperArray with key targetName.
		if( PvPListJO.Count > 0 && PvPListJO.IsProperArray( "targetName" )) {
			for( int i = 0 ; i < PvPListJO.Count ; i++ ) {
				m_pvpList.Add(
					new PvPHistory( PvPListJO[i] )
				);
			}
		}
	}
	
	public List<PvPHistory> CreatePvPHistoryList()
	{
		return m_pvpList;
	}
}

/*
 * Parses a player's arena data into battle info, class info, coin count and ranking data, and
 * UpdatePvPUserData assigns all four to the PvPUserData it is given.
 */
using UnityEngine;

public class response_PVP_USER_DATA
{
	private PvPUserBattleInfo			userBattleInfo;
	private PvPUserClassInfo			userClassInfo;
	private int							arenaCoin;
	private RankingData					rankingData;

	public response_PVP_USER_DATA( JSONObject json )
	{
		// If json is null or a JSON null, all four fields keep their defaults, and
		// UpdatePvPUserData then writes those defaults.
		if( json != null && !json.IsNull ) {
			Debug.Log( "<color=red>"+json.ToString()+"</color>" );

			userBattleInfo		= new PvPUserBattleInfo( json );
			userClassInfo 		= new PvPUserClassInfo( json );
			arenaCoin			= json.GetInt( "arenaCoin", 0 );

			JSONObject rankingDataJO = json.GetJSONObject( "rankingData" );
			// When rankingData is missing or null, a default RankingData is stored instead, so a
			// valid reply never leaves this field null.
			if ( rankingDataJO != null && !rankingDataJO.IsNull ) {
				rankingData		= RankingInfo.CreateRankingData( json.GetJSONObject( "rankingData" ) );
			} else {
				Debug.Log( "<color=red>API側がrankingDataの用意出来てないため、デフォルトデータをセット</color>" );
				rankingData = new RankingData();
			}
		}
	}

	public void UpdatePvPUserData( PvPUserData Source )
	{
		PvPUserData insPlayerData = Source;
		insPlayerData.BattleInfo	= userBattleInfo;
		insPlayerData.ClassInfo		= userClassInfo;
		insPlayerData.ArenaCoin		= arenaCoin;
		insPlayerData.RankingData	= rankingData;
	}
}

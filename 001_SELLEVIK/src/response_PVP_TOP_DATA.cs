/*
 * Parses the PvP top screen reply into private fields in the constructor, then pushes them into
 * the PvPSystem singleton through four separate Update methods. Each method writes its own group:
 * class status with coins and exchange text, stage data, mode settings, and event data. The
 * constructor logs the raw JSON first. When json is null or a JSON null, every field keeps its
 * default, so the Update methods then write zeros, false and nulls.
 */
using UnityEngine;

public class response_PVP_TOP_DATA : responseBase
{
	private int classChangeType;
	private int lastClass;
	private int startUxTime;
	private int endUxTime;
	private int forceInfoId;
	private bool isBeta;
	private bool isUseExchange;
	private PvPStageData stageData;
	private int[] classIds;
	private string historyPeriod;
	private int recommendMonsterId;
	private int seasonalId;
	private PvPEventData eventData;
	private int itemNum;
	private string exchangeText;
	private int winCount;
	private int needWinCount;

	public response_PVP_TOP_DATA( JSONObject json )
	{
		Debug.Log( "<color=red>"+( json != null ? json.ToString() : "null" )+"</color>" );

		if( json != null && !json.IsNull ) {
			classChangeType	= json.GetInt		("classChangeType", 0 );
			lastClass 		= json.GetInt		("lastClass", 0 );
			startUxTime 	= json.GetInt		("startUxTime", 0 );
			endUxTime 		= json.GetInt		("endUxTime", 0 );
			forceInfoId 	= json.GetInt		("forceInfoId", 0 );
			stageData 		= new PvPStageData( json );
			// Only exactly 1 counts as true; 2 or any other value gives false.
			isBeta 			= json.GetInt		("isBetaMode", 0 ) == 1;
			isUseExchange 	= json.GetInt		("isUseExchange", 0 ) == 1;
			JSONObject classIdsJO = json.GetJSONObject( "classIds" );
			// When historyPeriod is missing, the localized text for key PVP_HISTORY_LOG is used
			// instead.
			historyPeriod   = json.GetString	("historyPeriod", UIManager.LocalizeKey("PVP_HISTORY_LOG", null) );
			recommendMonsterId = json.GetInt	("recoMonsterId", 0 );
			seasonalId		= json.GetInt		("seasonalId" , 0 );
			itemNum			= json.GetInt		("itemNum" , 0 );
			exchangeText	= json.GetString	("exchangeText", string.Empty );
			eventData		= new PvPEventData( json.GetJSONObject( "arenaEventData" ) );

			// classIds stays null unless the field exists and is not a JSON null, and
			// UpdatePvPMode then writes null to ClassList.
			if( classIdsJO != null && !classIdsJO.IsNull ) {
				classIds = json.GetIntArray( "classIds" );
			}
		}
	}
	
	public void UpdateUserClassStatus()
	{
		PvPUserData userData = PvPSystem.Instance.PvPPlayerData;
		// Integer codes from the reply are cast straight to the enums without range checks.
		userData.ClassChangeStatus = (PvPUserData.PvPUserClassStatus)classChangeType;
		userData.LastClass = (PvPUserData.PvPClass)lastClass;
		userData.ArenaCoin = itemNum;
		PvPSystem.Instance.pvpCoinExchangePopStr = exchangeText;
	}

	public void UpdatePvPStageData()
	{
		PvPSystem.Instance.PvPStageDataObject = stageData;
	}

	public void UpdatePvPMode()
	{
		PvPSystem.Instance.IsBeta 				= isBeta;
		PvPSystem.Instance.IsExchangeable 		= isUseExchange;
		PvPSystem.Instance.ClassList 			= classIds;
		PvPSystem.Instance.ForceInfoId 			= forceInfoId;
		PvPSystem.Instance.HistoryPeriod 		= historyPeriod;
		PvPSystem.Instance.RecommendMonsterId	= recommendMonsterId;
		PvPSystem.Instance.SeasonalId			= seasonalId;
	}

	public void UpdatePvPEventData()
	{
		PvPSystem.Instance.PvPEventData = null;
		PvPSystem.Instance.PvPEventData = eventData;
	}
}

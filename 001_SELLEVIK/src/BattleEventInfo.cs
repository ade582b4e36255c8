/*
 * Carries the event quest's skill pattern list, event id and event settings for a battle;
 * BattleData.UpdateForEvent fills all three from the dungeon start data.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// バトルにおいて必要となるイベントクエスト単位の情報
/// </summary>
public class BattleEventInfo
{

	System.Collections.Generic.List<EventSkillPatternData> eventSkillPatternList;

	int 				eventId;
	EventSettingInfoData eventSettingInfoData;

	public BattleEventInfo()
	{
		// Starts as an empty list so the getter returns non-null until UpdateForEvent replaces it.
		eventSkillPatternList = new List<EventSkillPatternData>();
	}

	public System.Collections.Generic.List<EventSkillPatternData> EventSkillPatternList
	{
		get{ return eventSkillPatternList; }
		set{ eventSkillPatternList = value; }
	}

	public int EventId
	{
		get{ return eventId; }
		set{ eventId = value; }
	}
	
	public EventSettingInfoData EventSettingData
	{
		get{ return eventSettingInfoData; }
		set{ eventSettingInfoData = value; }
	}
}

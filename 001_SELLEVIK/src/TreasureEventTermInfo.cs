/*
 * Parses one time-limited term from JSON. It reads an id, a description, and start and end times
 * that IsValid compares with seconds since 1970 in UTC. It also builds a list of
 * EventSkillPatternData from the "eventSkillPointInfo" array and an EventSettingInfoData from the
 * same whole JSON object. A null json only logs an error and leaves the defaults.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// コラボガチャ/宝集めイベント期間限定情報
public class TreasureEventTermInfo
{
    public int TermId { get; private set; }
    public string Description { get; private set; }
    public int StartTime { get; private set; }
    public int EndTime { get; private set; }

    public List<EventSkillPatternData> SkillPatternDataList {get; private set; }
    /// <summary>
    /// Stays null when json is null; it is assigned only at the end of parsing.
    /// </summary>
    public EventSettingInfoData EventSettingInfo { get; private set; }


    string title = null;

    public TreasureEventTermInfo(JSONObject json)
    {
        this.TermId = 0;
        this.Description = String.Empty;
        this.StartTime = 0;
        this.EndTime = 0;

        this.SkillPatternDataList = new List<EventSkillPatternData>();

        if ( json != null ) {
            TermId = json.GetInt("treasureEventTermId", 0 );
            Description = json.GetString("description", String.Empty );
            StartTime = json.GetInt("eventTermStartTime", 0 );
            EndTime = json.GetInt("eventTermEndTime", 0 );

            JSONObject eventSkillPoint = json.GetJSONObject("eventSkillPointInfo");
            // Replaces the list created above, so it is empty rather than null when the skill
            // array is missing or IsProperArray rejects it.
            SkillPatternDataList = new List<EventSkillPatternData>();
            if (eventSkillPoint != null && eventSkillPoint.IsProperArray("puzzleParam")) {
                for ( int i = 0; i < eventSkillPoint.Count; i++ ) {   
                    EventSkillPatternData data = new EventSkillPatternData(eventSkillPoint[i]);
                    SkillPatternDataList.Add(data);
                }
            }

            EventSettingInfo = new EventSettingInfoData( json );
        } else {
            Debug.LogError("invalid json");
        }
    }
    

    // 有効な期間か
    public bool IsValid
    {
        get {
            //一度UT基準で取得してAPIで送られてきた時間とあわせて判定を行う。
            TimeSpan t = DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1);
            int currentTimeStamp = (int)t.TotalSeconds;
            // Both bounds are exclusive. With start 1000 and end 2000, a current time of 1500 is
            // valid, but exactly 1000 or 2000 is not.
            if ( StartTime < currentTimeStamp && EndTime > currentTimeStamp ) {
                return true;
            }
            return false;
        }
    }

}

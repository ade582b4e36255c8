/*
 * Turns one day's schedule JSON into a record: each header field is read once with a default for a
 * missing key, and each timeList entry becomes a ChampionshipMatchInfo in the order received.
 */
using System.Collections.Generic;

public class ChampionshipScheduleRecord
{
    public double CreateTime { get; private set; }
    public string SegmentId { get; private set; }
    public PvPInfomation.RoundType RoundType { get; private set; }
    public int BlockCount { get; private set; }

    public int MonsterId { get; private set; }
    public int Attribute { get; private set; }
    public string Name { get; private set; }
    public string LeagueName { get; private set; }
    public int Date { get; private set; }
    public int TypeCnt { get; private set; }
    public bool IsLogin { get; private set; }
    public List<ChampionshipMatchInfo> MatchInfoList { get; private set; }

    public int CloseTime
    {
        get
        {
            // Returns the EndTime of the last list entry, so it depends on list order; a null or
            // empty list or a null last entry gives 0.
            if (MatchInfoList == null) return 0;
            if (MatchInfoList.Count == 0) return 0;
            var lastMatchInfo = MatchInfoList[MatchInfoList.Count - 1];
            if (lastMatchInfo == null) return 0;
            return lastMatchInfo.EndTime;
        }
    }

    public ChampionshipScheduleRecord(JSONObject json, double createTime)
    {
        // A null json returns before any field is set, leaving MatchInfoList null, which CloseTime
        // guards against.
        if (json == null) return;

        CreateTime = createTime;
        SegmentId = json.GetString("segmentId", string.Empty);
        RoundType = (PvPInfomation.RoundType)json.GetInt("roundType", 0);
        BlockCount = json.GetInt("seedGroupCnt", 1);
        // The shared value field becomes MonsterId in qualifying and Attribute in semifinals;
        // other round types leave both at 0.
        switch (RoundType)
        {
            case PvPInfomation.RoundType.QUALIFYING:
                MonsterId = json.GetInt("value", 0);
                break;
            case PvPInfomation.RoundType.SEMIFINALS:
                Attribute = json.GetInt("value", 0);
                break;
        }
        Name = json.GetString("name", string.Empty);
        LeagueName = json.GetString("leagueName", string.Empty);
        Date = json.GetInt("date", 0);
        TypeCnt = json.GetInt("typeCnt", 0);
        // Any positive login value counts as logged in.
        IsLogin = json.GetInt("login", 0) > 0;
        MatchInfoList = new List<ChampionshipMatchInfo>();
        var scheduleJson = json.GetJSONObject("timeList");
        // A missing timeList leaves an empty list, and null items are skipped.
        if (scheduleJson == null || scheduleJson.list == null) return;
        foreach (var item in scheduleJson.list)
        {
            if (item == null) continue;
            MatchInfoList.Add(new ChampionshipMatchInfo(item));
        }
    }
}

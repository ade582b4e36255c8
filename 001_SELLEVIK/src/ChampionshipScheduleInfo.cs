/*
 * Keeps a championship schedule built from a server response and answers time questions about it.
 * The constructor stores the server time next to the device clock, so NowTime keeps advancing from
 * the server's value as the device clock moves. It parses each schedule entry into a
 * ChampionshipScheduleRecord, files it in a day-keyed dictionary, and picks today's and tomorrow's
 * records when they are fresh. The match queries then scan today's MatchInfoList against NowTime,
 * and tomorrow's list is also searched for the next match. The dictionary and both day records are
 * static, so all instances share them.
 */
using System;
using System.Collections.Generic;

public class ChampionshipScheduleInfo
{
    /// <summary>
    /// Static and assigned only by the constructor when HasSchedule passes, so when a newer
    /// response has no fresh record for a day, the record set by an earlier instance stays in
    /// place.
    /// </summary>
    private static ChampionshipScheduleRecord _TodaySchedule;
    private static ChampionshipScheduleRecord _TomorrowSchedule;

    public double ServerTime { get; private set; }
    private double DeviceTime { get; set; }

    /// <summary>
    /// Server time shifted by how far the device clock has moved since construction. Example:
    /// ServerTime 1000, DeviceTime 500 and a device clock now at 530 give 1030.
    /// </summary>
    public double NowTime {
        get {
            var duration = UIUtil.GetDoubleUtcNowTime() - DeviceTime;
            return ServerTime + duration;
        }
    }

    /// <summary>
    /// いずれかの開催時間帯
    /// </summary>
    public bool IsOpen {
        // Each match counts as a half-open span: with StartTime 100 and EndTime 200, NowTime 100
        // is open and 200 is not.
        get {
            if (TodaySchedule == null) return false;
            foreach (var match in TodaySchedule.MatchInfoList)
            {
                if (match == null) continue;
                if (match.StartTime <= NowTime && NowTime < match.EndTime)
                {
                    return true;
                }
            }
            return false;
        }
    }

    private static ScheduleDictionary ScheduleDic = new ScheduleDictionary();

    /// <summary>
    /// 今日のチャンネル情報
    /// </summary>
    public ChampionshipScheduleRecord TodaySchedule
    {
        get
        {
            return _TodaySchedule;
        }
    }

    /// <summary>
    /// 明日のチャンネル情報
    /// </summary>
    public ChampionshipScheduleRecord TomorrowSchedule
    {
        get
        {
            return _TomorrowSchedule;
        }
    }

    /// <summary>
    /// 今回のスケジュールの残り時間
    /// </summary>
    public double NowMatchRemainSec
    {
        get
        {
            // Clamped at zero, so an expired or missing match reads as no time left rather than a
            // negative count.
            if (NowMatchInfo == null) return 0;
            var endTime = NowMatchInfo.EndTime;
            var time = endTime - NowTime;
            return time <= 0 ? 0 : time;
        }
    }

    /// <summary>
    /// 今回のスケジュールのログインカットオフの残り時間
    /// </summary>
    public double NowMatchCutoffRemainSec
    {
        get
        {
            if (NowMatchInfo == null) return 0;
            // Measured to CutBackTime rather than EndTime, so if CutBackTime lies before EndTime
            // this reaches zero while the match is still current.
            var endTime = NowMatchInfo.CutBackTime;
            var time = endTime - NowTime;
            return time <= 0 ? 0 : time;
        }
    }

    /// <summary>
    /// 今回のスケジュール
    /// </summary>
    public ChampionshipMatchInfo NowMatchInfo
    {
        get
        {
            if (TodaySchedule == null) return null;
            // Returns the first non-null match in list order whose half-open span holds NowTime,
            // the same test IsOpen uses.
            foreach (var match in TodaySchedule.MatchInfoList)
            {
                if (match == null) continue;
                if (match.StartTime <= NowTime && NowTime < match.EndTime)
                {
                    return match;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 今回のスケジュール、もしくは前回のスケジュール
    /// </summary>
    public ChampionshipMatchInfo NowOrBeforeMatchInfo
    {
        get
        {
            var now = NowMatchInfo;
            if (now != null) return now;
            return BeforeMatchInfo;
        }
    }

    /// <summary>
    /// 今回のスケジュール、もしくは次回のスケジュール
    /// </summary>
    public ChampionshipMatchInfo NowOrAfterMatchInfo
    {
        get
        {
            var now = NowMatchInfo;
            if (now != null) return now;
            return AfterMatchInfo;
        }
    }

    /// <summary>
    /// 前回のスケジュール
    /// </summary>
    public ChampionshipMatchInfo BeforeMatchInfo
    {
        get
        {
            if (TodaySchedule == null) return null;
            // Walks today's list in order, keeping the latest match whose EndTime has passed, and
            // stops at the first match not yet started. Example: matches [0,10), [20,30), [40,50)
            // with NowTime 35 keep the second and return it on reaching the third. A running match
            // neither updates nor ends the walk, and the result is the latest ended match only if
            // the list is in time order.
            ChampionshipMatchInfo beforeMatch = null;
            foreach (var match in TodaySchedule.MatchInfoList)
            {
                if (match == null)
                {
                    continue;
                }
                if (NowTime >= match.EndTime)
                {
                    beforeMatch = match;
                }
                if (NowTime < match.StartTime)
                {
                    return beforeMatch;
                }
            }
            return beforeMatch;
        }
    }

    /// <summary>
    /// 次回のスケジュール
    /// </summary>
    public ChampionshipMatchInfo AfterMatchInfo
    {
        get
        {
            if (TodaySchedule == null) return null;
            // Only a match not yet started is returned, never the running one; tomorrow's list is
            // searched only when nothing remains today.
            foreach (var match in TodaySchedule.MatchInfoList)
            {
                if (match == null) continue;
                if (NowTime < match.StartTime)
                {
                    return match;
                }
            }

            if (TomorrowSchedule == null) return null;
            foreach (var match in TomorrowSchedule.MatchInfoList)
            {
                if (match == null) continue;
                if (NowTime < match.StartTime)
                {
                    return match;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 本日内の次回のスケジュールがあるか
    /// </summary>
    public bool HasTodayNextMatchInfo
    {
        get
        {
            if (TodaySchedule == null) return false;
            foreach (var match in TodaySchedule.MatchInfoList)
            {
                if (match == null) continue;
                if (NowTime < match.StartTime)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public ChampionshipScheduleInfo(JSONObject json)
    {
        // A missing serverUxTime gives 0, so NowTime then counts up from zero.
        ServerTime = json.GetDouble("serverUxTime", 0);
        DeviceTime = UIUtil.GetDoubleUtcNowTime();

        var scheduleJson = json.GetJSONObject("schedule");
        for (var i = 0; i < scheduleJson.Count; i++)
        {
            // Every record of this parse gets the same NowTime as its CreateTime, which
            // HasSchedule later compares against.
            var scheduleRecord = new ChampionshipScheduleRecord(scheduleJson.list[i], NowTime);
            // Stored under the record's own segment id, so the DateTime lookups below find it only
            // when that id equals the date written as yyyyMMdd; an existing id is overwritten.
            ScheduleDic[scheduleRecord.SegmentId] = scheduleRecord;
        }

        // Today comes from the server-based NowTime, not the device's date.
        var today = UIUtil.ConvertUnixTimeToDateTime(NowTime);
        var tomorrow = today.AddDays(1);

        if (HasSchedule(today))
        {
            _TodaySchedule = ScheduleDic[today];
        }
        if (HasSchedule(tomorrow))
        {
            _TomorrowSchedule = ScheduleDic[tomorrow];
        }
    }

    /// <summary>
    ///     指定日のスケジュールが存在するか
    /// </summary>
    /// <param name="targetDate">
    ///     指定日付
    /// </param>
    /// <returns>
    ///     指定日のスケジュールが存在すればtrue、存在しなければfalse
    /// </returns>
    public bool HasSchedule(DateTime targetDate)
    {
        if (!ScheduleDic.ContainsKey(targetDate)) return false;

        var scheduleRecord = ScheduleDic[targetDate];
        // A record counts only while NowTime is less than 300 past its CreateTime, so every stored
        // record, this instance's included, stops counting once that much time has passed.
        return NowTime - scheduleRecord.CreateTime < 300;
    }

    /// <summary>
    ///     指定期間のスケジュールが全て存在するか
    /// </summary>
    /// <param name="startDate">
    ///     期間開始日付
    /// </param>
    /// <param name="endDate">
    ///     期間終了日付
    /// </param>
    /// <returns>
    ///     指定期間のスケジュールが全て存在すればtrue、存在しない日があればfalse
    /// </returns>
    public bool HasSchedule(DateTime startDate, DateTime endDate)
    {
        if (endDate < startDate) return false;
        // Checks each day from startDate to endDate inclusive, stepping whole days and keeping
        // startDate's time of day; a reversed range gives false and one missing or stale day ends
        // the check.
        for (var targetDate = startDate; targetDate <= endDate; targetDate = targetDate.AddDays(1))
        {
            if (!HasSchedule(targetDate)) return false;
        }
        return true;
    }

    /// <summary>
    ///     指定期間のログインスタンプ数を取得
    /// </summary>
    /// <param name="startDate">
    ///     期間開始日付
    /// </param>
    /// <param name="endDate">
    ///     期間終了日付
    /// </param>
    /// <returns>
    ///     指定期間のログインスタンプ数
    /// </returns>
    public int GetLoginStampNum(DateTime startDate, DateTime endDate)
    {
        if (endDate < startDate) return 0;
        var loginNum = 0;
        // Goes through GetSchedule, so unlike HasSchedule it ignores the 300 freshness limit; a
        // reversed range gives 0.
        for (var targetDate = startDate; targetDate <= endDate; targetDate = targetDate.AddDays(1))
        {
            var scheduleRecord = GetSchedule(targetDate);
            if (scheduleRecord != null && scheduleRecord.IsLogin) loginNum++;
        }
        return loginNum;
    }

    /// <summary>
    ///     指定日のスケジュールを取得
    /// </summary>
    /// <param name="targetDate">
    ///     指定日付
    /// </param>
    public ChampionshipScheduleRecord GetSchedule(DateTime targetDate)
    {
        // Checked first because the dictionary indexer throws on a missing key; a missing day
        // gives null.
        if (!ScheduleDic.ContainsKey(targetDate)) return null;
        return ScheduleDic[targetDate];
    }

    /// <summary>
    /// 開催ロビーが決勝か
    /// </summary>
    public static bool IsFinal(PvPInfomation.RoundType roundType, int roundId)
    {
        // Only SEMIFINALS and FINAL can be final, and then only with roundId 4.
        switch (roundType)
        {
            case PvPInfomation.RoundType.QUALIFYING:
                return false;
            case PvPInfomation.RoundType.SEMIFINALS:
                return roundId == 4;
            case PvPInfomation.RoundType.FINAL:
                return roundId == 4;
            default:
                return false;
        }
    }

    /// <summary>
    /// Lets callers read and store by DateTime or int unix time, both turned into the same yyyyMMdd
    /// string key.
    /// </summary>
    private class ScheduleDictionary : Dictionary<string, ChampionshipScheduleRecord>
    {
        public ChampionshipScheduleRecord this[DateTime date]
        {
            get
            {
                var key = ConvertToSegmentId(date);
                // key is a string, so this resolves to the base string indexer instead of
                // recursing.
                return this[key];
            }
            set
            {
                var key = ConvertToSegmentId(date);
                this[key] = value;
            }
        }

        public ChampionshipScheduleRecord this[int unixTime]
        {
            get
            {
                var key = ConvertToSegmentId(unixTime);
                return this[key];
            }
            set
            {
                var key = ConvertToSegmentId(unixTime);
                this[key] = value;
            }
        }

        public bool ContainsKey(DateTime date)
        {
            var key = ConvertToSegmentId(date);
            return base.ContainsKey(key);
        }

        public bool ContainsKey(int unixTime)
        {
            var key = ConvertToSegmentId(unixTime);
            return base.ContainsKey(key);
        }

        private string ConvertToSegmentId(DateTime date)
        {
            return string.Format("{0:yyyyMMdd}", date);
        }

        private string ConvertToSegmentId(int unixTime)
        {
            return ConvertToSegmentId(UIUtil.ConvertUnixTimeToDateTime(unixTime));
        }
    }
}

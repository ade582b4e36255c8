/*
 * Holds one tournament history entry, built either from a schedule record or from a JSON entry.
 * Both paths derive Date by parsing SegmentID as an eight-digit year-month-day string, so a
 * missing or differently formatted id throws from DateTime.ParseExact. RoundID and SubSegmentID
 * are set only by the JSON constructor.
 */
using System;
using UnityEngine;

public class ChampionshipTournamentHistoryInfo
{
   public int RoundType
   {
      get;
      private set;
   }
   public int RoundID
   {
      get;
      private set;
   }
   public int ExValue
   {
      get;
      private set;
   }
   public string SegmentID
   {
      get;
      private set;
   }
   public string SubSegmentID
   {
      get;
      private set;
   }
   public string Name
   {
      get;
      private set;
   }
   public string LeagueName
   {
      get;
      private set;
   }
   public DateTime Date
   {
      get;
      private set;
   }
   public ChampionshipTournamentHistoryInfo(ChampionshipScheduleRecord _schedule)
   {
      if (_schedule == null)
      {
         return;
      }
      this.RoundType = (int)_schedule.RoundType;
      this.SegmentID = _schedule.SegmentId;
      this.Date = DateTime.ParseExact(this.SegmentID, "yyyyMMdd", null);
      this.LeagueName = _schedule.LeagueName;
      this.Name = _schedule.Name;
      // ExValue takes the monster id for qualifying rounds and the attribute for semifinals.
      // Finals and other round types leave it at 0.
      switch (_schedule.RoundType)
      {
      case PvPInfomation.RoundType.QUALIFYING:
         this.ExValue = _schedule.MonsterId;
         break;
      case PvPInfomation.RoundType.SEMIFINALS:
         this.ExValue = _schedule.Attribute;
         break;
      case PvPInfomation.RoundType.FINAL:
         break;
      default:
         break;
      }
   }
   public ChampionshipTournamentHistoryInfo(JSONObject _json)
   {
      if (_json == null)
      {
         return;
      }
      this.RoundType = _json.GetInt("roundType");
      this.RoundID = _json.GetInt("roundId");
      this.ExValue = _json.GetInt("value");
      this.SegmentID = _json.GetString("segmentId");
      this.SubSegmentID = _json.GetString("subSegmentId");
      this.Name = _json.GetString("name");
      this.LeagueName = _json.GetString("leagueName");
      // The null format provider makes ParseExact use the current culture.
      this.Date = DateTime.ParseExact(this.SegmentID, "yyyyMMdd", null);
   }
}

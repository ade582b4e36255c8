/*
 * Turns the championship top-screen JSON into one object graph. The constructor reads the
 * top-level flags, then passes the same JSON to nested parsers for round conditions, weekly and
 * monthly data, user stats, the last round, another user's result and a league box. The device
 * clock is sampled once at parse time and combined with the server timestamp, so NowTime keeps
 * advancing without a new request; the match and box countdowns compare against that value. The
 * schedule, match, other-user, final-winner and recommend members stay null when their JSON is
 * absent, while the other nested objects are always created unless the whole JSON is null.
 */
using System;
using System.Collections.Generic;

public class ChampionshipTopInfo
{
	/// <summary>
	/// Server timestamp taken from the response. NowTime adds the device time elapsed since parsing
	/// to it, so both clocks must share a unit. The setter is public, so reassigning it shifts
	/// every value derived from NowTime.
	/// </summary>
	public double ServerTime { get; set; }
	/// <summary>
	/// Device clock sampled in the constructor right after ServerTime is read. It is the baseline
	/// for elapsed time in NowTime and is also passed to the schedule parsers.
	/// </summary>
	private double DeviceTime
	{
		get;
		set;
	}
	public string ForceHelpType
	{
		get;
		private set;
	}
	public bool IsDisplaySlide
	{
		get;
		private set;
	}
	public string LeagueText
	{
		get;
		private set;
	}
	public string LeagueTarget
	{
		get;
		private set;
	}
	/// <summary>
	/// Kept as the raw integer flag, unlike IsDisplaySlide and IsBlockReady, which become true only
	/// for values above 0.
	/// </summary>
	public int IsShowRanking{
		get;
		private set;
	}
	public bool IsBlockReady
	{
		get;
		private set;
	}
	public string HistoryPeriod
	{
		get;
		private set;
	}
	public int SeasonalId
	{
		get;
		private set;
	}
	public ChampionshipTopInfo.ChampionshipRoundCondition RoundCondition
	{
		get;
		set;
	}
	public ChampionshipTopInfo.ChampionshipWeekData WeekData
	{
		get;
		set;
	}
	public ChampionshipTopInfo.ChampionshipMonthData MonthData
	{
		get;
		set;
	}
	public ChampionshipTopInfo.ChampionshipUserInfo UserInfo
	{
		get;
		set;
	}
	public ChampionshipScheduleRecord NextSchedule
	{
		get;
		set;
	}
	public ChampionshipMatchInfo NextMatch
	{
		get;
		set;
	}
	public ChampionshipTopInfo.ChampionshipRecentData RecentData
	{
		get;
		private set;
	}
	public ChampionshipTopInfo.ChampionshipResultOtherUserInfo ResultOtherUserInfo
	{
		get;
		private set;
	}
	public ChampionshipTopInfo.ChampionshipLeagueBoxInfo BoxInfo
	{
		get;
		private set;
	}
	public ChampionshipFinalWinnerInfo VeteranFinalWinnerInfo
	{
		get;
		private set;
	}
	public ChampionshipFinalWinnerInfo RookieFinalWinnerInfo
	{
		get;
		private set;
	}
	public int[] RecommendFreePassList
	{
		get;
		private set;
	}
	/// <summary>
	/// Returns the first recommended id, or 0 when the list is null or empty; for example [12, 40]
	/// gives 12.
	/// </summary>
	public int RecommendFreePassId
	{
		get
		{
			if (this.RecommendFreePassList == null)
			{
				return 0;
			}
			if (this.RecommendFreePassList.Length == 0)
			{
				return 0;
			}
			return this.RecommendFreePassList[0];
		}
	}
   /// <summary>
   /// Estimates the current server time by adding the device time elapsed since parsing. For
   /// example, with ServerTime 1000, DeviceTime 500 and a device clock now at 530, it returns 1030.
   /// </summary>
   public double NowTime
   {
      get
      {
         double time = UIUtil.GetDoubleUtcNowTime() - DeviceTime;
         return ServerTime + time;
      }
   }
   /// <summary>
   /// Time left until the first match of the next schedule starts, never negative. With StartTime
   /// 1100 and NowTime 1030 it returns 70; once NowTime passes 1100, or when no match was parsed,
   /// it returns 0.
   /// </summary>
   public double WaitTime
   {
      get
      {
       	if (this.NextMatch == null)
			{
				return 0.0;
			}
			return (this.NextMatch.StartTime > this.NowTime) ? (this.NextMatch.StartTime - this.NowTime) : 0.0;
      }
   }
	/// <summary>
	/// A null JSON leaves every member at its default. Both stored times are then 0, so NowTime
	/// returns the raw device clock.
	/// </summary>
	public ChampionshipTopInfo(JSONObject json)
   {
      if (json == null)
      {
         return;
      }
      this.ServerTime = json.GetDouble("serverUxTime");
      this.ForceHelpType = json.GetString("forceHelpType");
      this.IsDisplaySlide = (json.GetInt("isDisplaySeedScreen") > 0);
      this.LeagueText = json.GetString("leagueText");
      this.LeagueTarget = json.GetString("leagueTarget");
      this.IsShowRanking = json.GetInt("showRankingFlg");
      this.IsBlockReady = (json.GetInt("blockReadyFlg") > 0);
      // Falls back to localized text when the response has no period string.
      this.HistoryPeriod = json.GetString("historyPeriod", UIManager.LocalizeKey("PVP_HISTORY_LOG", null));
      this.SeasonalId = json.GetInt("seasonalId");
      // Must be set before the nested parsers below so that the weekly, monthly and next-round
      // schedules all share the same device baseline.
      this.DeviceTime = UIUtil.GetDoubleUtcNowTime();
      this.RoundCondition = new ChampionshipTopInfo.ChampionshipRoundCondition(json);
      this.WeekData = new ChampionshipTopInfo.ChampionshipWeekData(json, this.DeviceTime);
      this.MonthData = new ChampionshipTopInfo.ChampionshipMonthData(json, this.DeviceTime);
      this.UserInfo = new ChampionshipTopInfo.ChampionshipUserInfo(json);
      // The box keeps a reference to this instance and reads NowTime lazily in its WaitTime.
      // ServerTime and DeviceTime are already assigned at this point.
      this.BoxInfo = new ChampionshipTopInfo.ChampionshipLeagueBoxInfo(json, this);
      JSONObject nextScheduleData = json.GetJSONObject("nextRoundData");
      // A missing or empty next-round object leaves NextSchedule and NextMatch null. NextMatch is
      // the first entry of the match list, and it also stays null when that list is empty.
      if (nextScheduleData != null && !nextScheduleData.IsEmpty)
      {
         this.NextSchedule = new ChampionshipScheduleRecord(nextScheduleData, this.DeviceTime);
         if (this.NextSchedule.MatchInfoList != null && this.NextSchedule.MatchInfoList.Count > 0)
         {
            this.NextMatch = this.NextSchedule.MatchInfoList[0];
         }
      }
      this.RecentData = new ChampionshipTopInfo.ChampionshipRecentData(json);
      // Created only when the key exists; otherwise the property stays null and callers must check
      // it.
      if (json.HasField("otherUserInfo"))
      {
      	this.ResultOtherUserInfo = new ChampionshipTopInfo.ChampionshipResultOtherUserInfo(json);
      }
      JSONObject vfinalWinnerInfo = json.GetJSONObject("veteranFinalInfo");
      if (vfinalWinnerInfo != null)
      {
        this.VeteranFinalWinnerInfo = new ChampionshipFinalWinnerInfo(vfinalWinnerInfo);
      }
      JSONObject rfinalWinnerInfo = json.GetJSONObject("rookieFinalInfo");
      if (rfinalWinnerInfo != null)
      {
        this.RookieFinalWinnerInfo = new ChampionshipFinalWinnerInfo(rfinalWinnerInfo);
      }
      // The id list is read only when this key holds a non-null value; otherwise
      // RecommendFreePassList stays null and RecommendFreePassId yields 0.
      JSONObject recommendData = json.GetJSONObject("recommendShopPurchaseIdList");
      if (recommendData != null && !recommendData.IsNull)
      {
      	this.RecommendFreePassList = json.GetIntArray("recommendShopPurchaseIdList");
      }
   }
	/// <summary>
	/// Reads "roundConditionList", where group "1" fills the semifinal arrays and group "2" fills
	/// the final arrays, each group holding arrays keyed "1" and "2". A missing group leaves its
	/// two arrays null.
	/// </summary>
	public class ChampionshipRoundCondition
	{
		public int[] SemifinalClearUserCount
		{
			get;
			set;
		}
		public int[] SemifinalCutBackLine
		{
			get;
			set;
		}
		public int[] FinalClearUserCount
		{
			get;
			set;
		}
		public int[] FinalCutBackLine
		{
			get;
			set;
		}
		public ChampionshipRoundCondition(JSONObject json)
		{
			if (json == null)
			{
				return;
			}
			JSONObject jSONObject = json.GetJSONObject("roundConditionList");
			if (jSONObject == null)
			{
				return;
			}
			JSONObject jSONObject2 = jSONObject.GetJSONObject("1");
			if (jSONObject2 != null)
			{
				this.SemifinalClearUserCount = jSONObject2.GetIntArray("1");
				this.SemifinalCutBackLine = jSONObject2.GetIntArray("2");
			}
			JSONObject jSONObject3 = jSONObject.GetJSONObject("2");
			if (jSONObject3 != null)
			{
				this.FinalClearUserCount = jSONObject3.GetIntArray("1");
				this.FinalCutBackLine = jSONObject3.GetIntArray("2");
			}
		}
	}

	/// <summary>
	/// Common read-only shape over the weekly and monthly data, so callers can handle either one
	/// alike. The implementers differ in what PremiseWinCount maps to and in how SeedItemId is
	/// chosen.
	/// </summary>
	public interface IRoundData
	{
		int PremiseWinCount
		{
			get;
		}
		int SeedNum
		{
			get;
		}
		int RemainNeedWinCount
		{
			get;
		}
		string NextDate
		{
			get;
		}
		int NextRoundIndex
		{
			get;
		}
		ChampionshipMatchInfo NextMatch
		{
			get;
			set;
		}
		int SeedItemId
		{
			get;
		}
		int DefaultPoint
		{
			get;
		}
	}
	public class ChampionshipWeekData : ChampionshipTopInfo.IRoundData
	{
		/// <summary>
		/// Maps NextSchedule.Attribute to a seed item id. SeedItemId falls back to 30 for any
		/// attribute missing here.
		/// </summary>
		private static readonly Dictionary<int, int> SeedItemIdDic = new Dictionary<int, int>
		{
			{
				1,
				30
			},
			{
				2,
				31
			},
			{
				3,
				32
			},
			{
				4,
				33
			},
			{
				5,
				34
			},
			{
				7,
				64
			}
		};
		public int TotalEntryCount
		{
			get;
			private set;
		}
		public int TotalBattleCount
		{
			get;
			private set;
		}
		public int TotalWinPoint
		{
			get;
			private set;
		}
		public int QualifyingTopCount
		{
			get;
			private set;
		}
		public int PremiseWinCount
		{
			get
			{
				return this.QualifyingTopCount;
			}
		}
		public int SeedNum
		{
			get;
			private set;
		}
		public int RemainNeedWinCount
		{
			get;
			private set;
		}
		public string NextDate
		{
			get;
			private set;
		}
		public int NextRoundIndex
		{
			get;
			private set;
		}
		public ChampionshipScheduleRecord NextSchedule
		{
			get;
			set;
		}
		public ChampionshipMatchInfo NextMatch
		{
			get;
			set;
		}
		public int DefaultPoint
		{
			get;
			set;
		}
		/// <summary>
		/// Looks up the next schedule's attribute in the table. Attribute 3 gives 32; attribute 6
		/// is not a key, so it gives 30, as does a missing schedule.
		/// </summary>
		public int SeedItemId
		{
			get
			{
				if (this.NextSchedule == null)
				{
					return 30;
				}
				if (ChampionshipTopInfo.ChampionshipWeekData.SeedItemIdDic == null)
				{
					return 30;
				}
				if (!ChampionshipTopInfo.ChampionshipWeekData.SeedItemIdDic.ContainsKey(this.NextSchedule.Attribute))
				{
					return 30;
				}
				return ChampionshipTopInfo.ChampionshipWeekData.SeedItemIdDic[this.NextSchedule.Attribute];
			}
		}
		/// <summary>
		/// Reads "weekData", which has its own "nextRoundData" separate from the top-level one.
		/// When "weekData" is missing, the counts stay 0 and the strings and schedule stay null.
		/// </summary>
		public ChampionshipWeekData(JSONObject json, double deviceTime)
		{
			if (json == null)
			{
				return;
			}
			JSONObject jSONObject = json.GetJSONObject("weekData");
			if (jSONObject == null)
			{
				return;
			}
			this.TotalEntryCount = jSONObject.GetInt("totalEntryCnt");
			this.TotalBattleCount = jSONObject.GetInt("totalBattleCnt");
			this.TotalWinPoint = jSONObject.GetInt("totalWinPt");
			this.QualifyingTopCount = jSONObject.GetInt("qualifyingTopCnt");
			this.SeedNum = jSONObject.GetInt("seedNum");
			this.RemainNeedWinCount = jSONObject.GetInt("remainNeedWinCnt");
			this.NextDate = jSONObject.GetString("nextDate");
			this.NextRoundIndex = jSONObject.GetInt("nextRoundIdx");
			// Defaults to 10 when the key is absent.
			this.DefaultPoint = jSONObject.GetInt("defaultPt", 10);
			JSONObject jSONObject2 = jSONObject.GetJSONObject("nextRoundData");
			if (jSONObject2 != null && !jSONObject2.IsEmpty)
			{
				this.NextSchedule = new ChampionshipScheduleRecord(jSONObject2, deviceTime);
				if (this.NextSchedule.MatchInfoList != null && this.NextSchedule.MatchInfoList.Count > 0)
				{
					this.NextMatch = this.NextSchedule.MatchInfoList[0];
				}
			}
		}
	}
	/// <summary>
	/// Same layout as the weekly data but read from "monthlyData". PremiseWinCount returns the
	/// semifinal win count, and SeedItemId is the fixed 35 whatever the schedule.
	/// </summary>
	public class ChampionshipMonthData : ChampionshipTopInfo.IRoundData
	{
		public int QualifyingTopCount
		{
			get;
			private set;
		}
		public int SemifinalTopCount
		{
			get;
			private set;
		}
		public int SemifinalWinCount
		{
			get;
			private set;
		}
		public int PremiseWinCount
		{
			get
			{
				return this.SemifinalWinCount;
			}
		}
		public int SeedNum
		{
			get;
			private set;
		}
		public int RemainNeedWinCount
		{
			get;
			private set;
		}
		public string NextDate
		{
			get;
			private set;
		}
		public int NextRoundIndex
		{
			get;
			private set;
		}
		public ChampionshipScheduleRecord NextSchedule
		{
			get;
			set;
		}
		public ChampionshipMatchInfo NextMatch
		{
			get;
			set;
		}
		public int DefaultPoint
		{
			get;
			set;
		}
		public int SeedItemId
		{
			get
			{
				return 35;
			}
		}
		public ChampionshipMonthData(JSONObject json, double deviceTime)
		{
			if (json == null)
			{
				return;
			}
			JSONObject jSONObject = json.GetJSONObject("monthlyData");
			if (jSONObject == null)
			{
				return;
			}
			this.QualifyingTopCount = jSONObject.GetInt("qualifyingTopCnt");
			this.SemifinalTopCount = jSONObject.GetInt("semiFinalTopCnt");
			this.SemifinalWinCount = jSONObject.GetInt("semiFinalWinCnt");
			this.SeedNum = jSONObject.GetInt("seedNum");
			this.RemainNeedWinCount = jSONObject.GetInt("remainNeedWinCnt");
			this.NextDate = jSONObject.GetString("nextDate");
			this.NextRoundIndex = jSONObject.GetInt("nextRoundIdx");
			this.DefaultPoint = jSONObject.GetInt("defaultPt", 10);
			JSONObject jSONObject2 = jSONObject.GetJSONObject("nextRoundData");
			if (jSONObject2 != null && !jSONObject2.IsEmpty)
			{
				this.NextSchedule = new ChampionshipScheduleRecord(jSONObject2, deviceTime);
				if (this.NextSchedule.MatchInfoList != null && this.NextSchedule.MatchInfoList.Count > 0)
				{
					this.NextMatch = this.NextSchedule.MatchInfoList[0];
				}
			}
		}
	}
	/// <summary>
	/// Tries "userInfo" first and falls back to "championshipData". When either is found, all three
	/// round objects are created, each holding zeros if its own key is missing.
	/// </summary>
	public class ChampionshipUserInfo
	{
		public int TotalEntryCount
		{
			get;
			private set;
		}
		public int TotalBattleCount
		{
			get;
			private set;
		}
		public int TotalWinPoint
		{
			get;
			private set;
		}
		public float AverageBetCoinNum
		{
			get;
			private set;
		}
		public float AverageGetCoinNum
		{
			get;
			private set;
		}
		public ChampionshipTopInfo.ChampionshipUserInfo.ChampionshipRoundData Qualifying
		{
			get;
			private set;
		}
		public ChampionshipTopInfo.ChampionshipUserInfo.ChampionshipRoundData Semifinal
		{
			get;
			private set;
		}
		public ChampionshipTopInfo.ChampionshipUserInfo.ChampionshipRoundData Final
		{
			get;
			private set;
		}
		public ChampionshipUserInfo(JSONObject json)
		{
			if (json == null)
			{
				return;
			}
			JSONObject jSONObject = json.GetJSONObject("userInfo");
			if (jSONObject == null)
			{
				jSONObject = json.GetJSONObject("championshipData");
			}
			if (jSONObject == null)
			{
				return;
			}
			this.TotalEntryCount = jSONObject.GetInt("totalEntryCnt");
			this.TotalBattleCount = jSONObject.GetInt("totalBattleCnt");
			this.TotalWinPoint = jSONObject.GetInt("totalWinPt");
			this.AverageBetCoinNum = jSONObject.GetFloat("avgBetCoin");
			this.AverageGetCoinNum = jSONObject.GetFloat("avgGetCoin");
			this.Qualifying = new ChampionshipTopInfo.ChampionshipUserInfo.ChampionshipRoundData(jSONObject, "qualifying");
			this.Semifinal = new ChampionshipTopInfo.ChampionshipUserInfo.ChampionshipRoundData(jSONObject, "semiFinal");
			this.Final = new ChampionshipTopInfo.ChampionshipUserInfo.ChampionshipRoundData(jSONObject, "final");
		}
		/// <summary>
		/// Stats for one round, read from the sub-object under the given key. A missing key leaves
		/// every value at 0.
		/// </summary>
		public class ChampionshipRoundData
		{
			public int WinCount
			{
				get;
				private set;
			}
			public int EntryCount
			{
				get;
				private set;
			}
			public int TopCount
			{
				get;
				private set;
			}
			public int Top2Count
			{
				get;
				private set;
			}
			public int BestRank
			{
				get;
				private set;
			}
			public float AverageRank
			{
				get;
				private set;
			}
			public int BestPt
			{
				get;
				private set;
			}
			public ChampionshipRoundData(JSONObject json, string key)
			{
				if (json == null)
				{
					return;
				}
				JSONObject jSONObject = json.GetJSONObject(key);
				if (jSONObject == null)
				{
					return;
				}
				this.WinCount = jSONObject.GetInt("winCnt");
				this.EntryCount = jSONObject.GetInt("entryCnt");
				this.TopCount = jSONObject.GetInt("topCnt");
				this.Top2Count = jSONObject.GetInt("top2Cnt");
				this.BestRank = jSONObject.GetInt("bestRank");
				this.AverageRank = jSONObject.GetFloat("avgRank");
				this.BestPt = jSONObject.GetInt("bestPt");
			}
		}
	}
	/// <summary>
	/// Parsed from "lastRoundData". The top-level constructor always creates this object, so it is
	/// non-null even when the key is missing, with zero counts and null strings.
	/// </summary>
	public class ChampionshipRecentData
	{
		public string GroupId
		{
			get;
			private set;
		}
		public int RoundType
		{
			get;
			private set;
		}
		public int RoundId
		{
			get;
			private set;
		}
		public int RoundValue
		{
			get;
			private set;
		}
		public string RoundName
		{
			get;
			private set;
		}
		public string RoundTitle
		{
			get;
			private set;
		}
		public int Ranking
		{
			get;
			private set;
		}
		public int BattleCount
		{
			get;
			private set;
		}
		public int WinPoint
		{
			get;
			private set;
		}
		public int WinCount
		{
			get;
			private set;
		}
		public int LoseCount
		{
			get;
			private set;
		}
		public int StartTime
		{
			get;
			private set;
		}
		public int EndTime
		{
			get;
			private set;
		}
		public int CrushNum
		{
			get;
			private set;
		}
		public ChampionshipRecentData(JSONObject json)
		{
			if (json == null)
			{
				return;
			}
			JSONObject jSONObject = json.GetJSONObject("lastRoundData");
			if (jSONObject == null)
			{
				return;
			}
			// The group id falls back to the string "0" rather than null.
			this.GroupId = jSONObject.GetString("groupId", "0");
			this.RoundType = jSONObject.GetInt("roundType");
			this.RoundId = jSONObject.GetInt("roundId");
			this.RoundValue = jSONObject.GetInt("value");
			this.RoundName = jSONObject.GetString("roundName");
			this.RoundTitle = jSONObject.GetString("roundTitle");
			this.Ranking = jSONObject.GetInt("rank");
			this.BattleCount = jSONObject.GetInt("battleCnt");
			this.WinPoint = jSONObject.GetInt("winPt");
			this.WinCount = jSONObject.GetInt("winCnt");
			this.LoseCount = jSONObject.GetInt("loseCnt");
			// The start and end times are read as int values from the unix-time keys.
			this.StartTime = jSONObject.GetInt("startUxTime");
			this.EndTime = jSONObject.GetInt("endUxTime");
			this.CrushNum = jSONObject.GetInt("knockDownNum");
		}
	}
	/// <summary>
	/// Reads "otherUserInfo". Score comes from the "value" key, and the monster detail is built
	/// from the "monsterIcon" sub-object.
	/// </summary>
	public class ChampionshipResultOtherUserInfo
	{
		public int UserId
		{
			get;
			private set;
		}
		public int Rank
		{
			get;
			private set;
		}
		public string NickName
		{
			get;
			private set;
		}
		public int TitleId
		{
			get;
			private set;
		}
		public int FrameId
		{
			get;
			private set;
		}
		public int Score
		{
			get;
			private set;
		}
		public RankingUserMonsterDetail monster;
		public ChampionshipResultOtherUserInfo(JSONObject json)
		{
			if (json == null)
			{
				return;
			}
			JSONObject jSONObject = json.GetJSONObject("otherUserInfo");
			if (jSONObject == null)
			{
				return;
			}
			this.UserId = jSONObject.GetInt("userId");
			this.Rank = jSONObject.GetInt("rank");
			this.NickName = jSONObject.GetString("nickName");
			this.TitleId = jSONObject.GetInt("titleId");
			this.FrameId = jSONObject.GetInt("frameId");
			this.Score = jSONObject.GetInt("value");
			this.monster = new RankingUserMonsterDetail(jSONObject.GetJSONObject("monsterIcon"));
		}
	}

	/// <summary>
	/// Holds the league box state and the countdown to opening. It keeps a reference to the parent
	/// info to read NowTime, and the state can move from WAIT_TIME to WAIT_OPEN when the countdown
	/// runs out.
	/// </summary>
	public class ChampionshipLeagueBoxInfo
	{
		public enum EBoxState
		{
			NONE,
			WAIT_OPEN,
			WAIT_TIME
		}
		/// <summary>
		/// The state last reported through IsChangedStatus. It starts as NONE, so the first check
		/// after parsing reports any non-NONE state as changed.
		/// </summary>
		private ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState m_BeforeBoxState;
		private bool m_CanDisplay;
		private bool m_isFinished;
		private ChampionshipTopInfo m_topInfo;
    /// <summary>
    /// Returns 0 when no box was parsed or the box is already waiting to open; otherwise it returns
    /// the time left until NeedOpenSec. Reading it can change BoxState.
    /// </summary>
    public double WaitTime
    {
       get
       {
          if (this.m_topInfo == null)
          {
             return 0.0;
          }
          if (this.BoxState == ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState.WAIT_OPEN)
          {
             return 0.0;
          }
          // NeedOpenSec is compared against NowTime as an absolute time. With NeedOpenSec 2000 and
          // NowTime 1950, the result is 50.
          double waitTime = this.NeedOpenSec - this.m_topInfo.NowTime;
          // After the deadline passes, this switches from WAIT_TIME to WAIT_OPEN and returns 0. It
          // stores WAIT_TIME as the previous state, so the next IsChangedStatus call returns true.
          // In the NONE state the difference is returned as is and can be negative.
          if (this.BoxState == ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState.WAIT_TIME && waitTime < 0.0)
          {
             this.m_BeforeBoxState = this.BoxState;
             this.BoxState = ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState.WAIT_OPEN;
             waitTime = 0.0;
          }
          return waitTime;
       }
    }
		public int AlreadyInNum
		{
			get;
			private set;
		}
		public int NeedOpenNum
		{
			get;
			private set;
		}
		public double NeedOpenSec
		{
			get;
			private set;
		}
		public ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState BoxState
		{
			get;
			private set;
		}
		public int GetArtifactNum
		{
			get;
			private set;
		}
		public int AddArtifactNumByClassUp
		{
			get;
			private set;
		}
		/// <summary>
		/// True only when "leagueBoxInfo" was present and parsed to the end.
		/// </summary>
		public bool CanDisplay
		{
			get
			{
				return this.m_CanDisplay;
			}
		}
		/// <summary>
		/// A flag for callers to set. Parsing resets it to false, and nothing in this class reads
		/// it.
		/// </summary>
		public bool IsFinishedSetUp
		{
			get
			{
				return this.m_isFinished;
			}
			set
			{
				this.m_isFinished = value;
			}
		}
		public string DevideFormat
		{
			get;
			private set;
		}
		/// <summary>
		/// Reports each state change once. If the parsed state is WAIT_TIME, the first call returns
		/// true and syncs the stored state, and a second call returns false.
		/// </summary>
		public bool IsChangedStatus()
		{
			bool result = this.BoxState != this.m_BeforeBoxState;
			if (result)
			{
				this.m_BeforeBoxState = this.BoxState;
			}
			return result;
		}
		public ChampionshipLeagueBoxInfo(JSONObject json, ChampionshipTopInfo _topInfo)
		{
			// Cleared first so that the early returns leave the box hidden. In those cases
			// m_topInfo also stays null, which makes WaitTime return 0.
			this.m_CanDisplay = false;
			if (json == null)
			{
				return;
			}
			JSONObject jSONObject = json.GetJSONObject("leagueBoxInfo");
			if (jSONObject == null)
			{
				return;
			}
			this.DevideFormat = UIManager.LocalizeKey("DEVIDE_2_VALUES", null);
			this.m_topInfo = _topInfo;
			this.m_isFinished = false;
			int num = jSONObject.GetInt("state");
			this.BoxState = ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState.NONE;
			this.m_BeforeBoxState = this.BoxState;
			// Matches the integer against each enum member's value. Any unlisted value, such as 5,
			// leaves the state at NONE.
			ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState[] array = (ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState[])System.Enum.GetValues(typeof(ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState));
			for (int i = 0; i < array.Length; i++)
			{
				ChampionshipTopInfo.ChampionshipLeagueBoxInfo.EBoxState eBoxState = array[i];
				if ((int)eBoxState == num)
				{
					this.BoxState = eBoxState;
				}
			}
			this.AlreadyInNum = jSONObject.GetInt("alreadyNum");
			this.NeedOpenNum = jSONObject.GetInt("openBoxNum");
			this.NeedOpenSec = jSONObject.GetDouble("openSec");
			this.GetArtifactNum = jSONObject.GetInt("getArtifactNum");
			this.AddArtifactNumByClassUp = jSONObject.GetInt("addArtifactClassUp");
			this.m_CanDisplay = true;
		}
	}
}

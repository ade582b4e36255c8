/*
 * Parses the loading-screen JSON into four things: timed event items from numeric keys, overwrite
 * rules grouped by priority, a lot table indexed from 1, and the starting screen index. Each
 * LoadingInfoItem judges its own state against the current UTC clock in whole Unix seconds and
 * formats its start and end for display. LoadingInfo filters the items into open and scheduled
 * lists and sorts each list with its own comparer. All parsing happens in the JSON constructor;
 * the parameterless constructor leaves every collection null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

public class LoadingInfoItem
{
	public string Name;
	public int StartTime;
	public int EndTime;
	public int MonsterId;
	public int ScheduleIcon;
	public int BackgroundId;
	public string Message;
	public int MessagePriority;
	public int DisplayPosition;
	public string Format;
	public string FormatTomorrow;

	public LoadingInfoItem()
	{
	}

	/// <summary>
	/// Both bounds are inclusive. With StartTime 100 and EndTime 200, a now of 100 or of 200 gives
	/// OPEN, 99 gives SCHEDULED and 201 gives CLOSED.
	/// </summary>
	public LoadingInfo.EventState GetState()
	{
		TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
		int unix_ts = (int)ts.TotalSeconds;
		if (unix_ts < StartTime)
		{
			return LoadingInfo.EventState.SCHEDULED;
		}
		else
		{
			if (unix_ts > EndTime)
			{
				return LoadingInfo.EventState.CLOSED;
			}
			return LoadingInfo.EventState.OPEN;
		}
	}

	public bool StartsToday()
	{
		// Compares only the local day-of-month numbers of the current time and of the start time
		// after it is converted to local time.
		int datetoday = DateTime.Now.Day;
		DateTime targetDateTime = new DateTime(1970,1,1,0,0,0,0);
		targetDateTime = targetDateTime.AddSeconds(StartTime);
		targetDateTime = targetDateTime.ToLocalTime();
		int targetDate = targetDateTime.Day;
		return (datetoday == targetDate);
	}

	/// <summary>
	/// Comparer for scheduled items: the earlier start comes first. On equal starts the larger
	/// DisplayPosition comes first, so UP (1) goes before DOWN (0).
	/// </summary>
	public static int CompareStartTo(LoadingInfoItem item, LoadingInfoItem other)
	{
		int result = item.StartTime.CompareTo(other.StartTime);
		if (result == 0)
		{
			result = other.DisplayPosition.CompareTo(item.DisplayPosition);
		}
		return result;
	}

	/// <summary>
	/// Comparer for open items. Items without messagePriority were parsed as -1, so they sort after
	/// any non-negative priority.
	/// </summary>
	public static int CompareEndTo(LoadingInfoItem item, LoadingInfoItem other)
	{
		int result = other.MessagePriority.CompareTo(item.MessagePriority); // higher priority goes first
		if (result == 0)
		{
			return item.EndTime.CompareTo(other.EndTime); // earlier ending time goes first
		}
		return result;
	}

	public string StartTimeToString()
	{
		DateTime targetDateTime = new DateTime(1970,1,1,0,0,0,0);
		targetDateTime = targetDateTime.AddSeconds(StartTime);
		targetDateTime = targetDateTime.ToLocalTime();
		
		// Uses the same-day Format when the start falls on today and FormatTomorrow otherwise,
		// then places the time into the localized template.
		return string.Format(UIManager.LocalizeKey("SCHEDULE_ITEM_RESERVED", "{0}から"), targetDateTime.ToString(this.StartsToday()? Format : this.FormatTomorrow));
	}
	
	public string EndTimeToString()
	{
		DateTime targetDateTime = new DateTime(1970,1,1,0,0,0,0);
		targetDateTime = targetDateTime.AddSeconds(EndTime);
		
		TimeSpan timeMinusNow = targetDateTime - DateTime.UtcNow;
		
		// Days counts whole days only, so 1 day 23 hours shows as 1 day. Anything under 24 hours,
		// or already past, falls through to a clock time instead.
		if (timeMinusNow.Days > 0)
		{
			return String.Format(UIManager.LocalizeKey("SCHEDULE_ITEM_OPEN_DAYS", "あと{0}日"), timeMinusNow.Days);
		}
		
		// Converted to local time only for the clock display; the day count above compares UTC
		// with UTC.
		targetDateTime = targetDateTime.ToLocalTime();
		
		return String.Format(UIManager.LocalizeKey("SCHEDULE_ITEM_OPEN", "{0}まで"), targetDateTime.ToString(this.Format));
	}

	public override string ToString ()
	{
		DateTime targetDateTime = new DateTime(1970,1,1,0,0,0,0);
		targetDateTime = targetDateTime.AddSeconds(StartTime);
		// Formatted without ToLocalTime, so this part of the dump shows the UTC clock.
		string targetDateTimeString = targetDateTime.ToString(Format);
		return "timestamp:" + StartTime
			+ "   Start Time: " + StartTimeToString()
			+ "  UTC start: " + targetDateTimeString
			+ "  End Time: " + EndTimeToString()
			+ "  MonsterId: " + MonsterId
			+ "   Message: " + Message
			+ "    MessagePriority: " + MessagePriority
			+ "  BackgroundId: " + BackgroundId
			+ "   ScheduleIcon: " + ScheduleIcon;
	}

}

public class LoadingInfo
{
	/// <summary>
	/// Filled only by the JSON constructor; it stays null after the parameterless one.
	/// </summary>
	private List <LoadingInfoItem> m_loadingItems;

	/// <summary>
	/// Keys are priorities. Each list holds the overwrite rules sharing that priority, in the order
	/// they appear in the JSON.
	/// </summary>
	private Dictionary<int, List<LoadingOverwriteItem>> m_loadingOverwriteItems;

	/// <summary>
	/// Maps a 1-based position to the lot value parsed from the comma-separated lot string.
	/// </summary>
	private Dictionary<int, int> m_loadingGachaRarityLot;

	/// <summary>
	/// Stays -1 when the JSON has no firstScreen, or when no JSON was parsed.
	/// </summary>
	private int m_startingScreen = -1;

	public enum DisplayPosition
	{
		DOWN = 0,
		UP = 1,
	}

	//--------------------------------------------------------------------------------
	// イベント状態
	//--------------------------------------------------------------------------------
	public enum EventState
	{
		OPEN,			// 期限
		SCHEDULED,		// 予約
		CLOSED,			// 終了
	}

	//--------------------------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public LoadingInfo() {}

	//--------------------------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public LoadingInfo(JSONObject json)
	{
		m_loadingItems = new List<LoadingInfoItem>();
		m_loadingOverwriteItems = new Dictionary<int, List<LoadingOverwriteItem>>();
		// With null JSON or no keys, only the item list and the overwrite map are created. The lot
		// table then stays null and the starting screen stays -1.
		if (json != null && json.keys != null)
		{
			// ローディングページに入る時の初期位置
			m_startingScreen = json.GetInt("firstScreen", -1);

			m_loadingGachaRarityLot = new Dictionary<int, int>();
			string strLot = json.GetString("lot", string.Empty);
			// Positions count from 1 even when an earlier piece fails to parse. For example
			// "10,x,30" gives {1:10, 3:30}, and an empty string adds no entry.
			string[] arrayLot = strLot.Split(new char[]{ ',' });
			for (int index = 0; index < arrayLot.Length; ++index)
			{
				int lot = 0;
				if (int.TryParse(arrayLot[index], out lot))
				{
					m_loadingGachaRarityLot[index + 1] = lot;
				}
			}

			// 上書き情報
			JSONObject jsonRewriteItems = json.GetJSONObject ("loadingScreenList");
			if( jsonRewriteItems != null ){
				var priorityList 				= new List<int>();
				var loadingOverwriteItemList 	= new List<LoadingOverwriteItem>();
				// Rules are read only when the value is an array whose first element is present
				// and not JSON null; otherwise no rules are kept.
				if (jsonRewriteItems.IsArray ) {
					if( jsonRewriteItems [0] != null ){
						if( !jsonRewriteItems [0].IsNull ){
							for (int i = 0; i < jsonRewriteItems.Count; ++i) {
								int key		= jsonRewriteItems [i].GetInt ("priority", -1);
								// Entries whose priority is missing or negative are dropped
								// completely.
								if (key >= 0) {
									if (!priorityList.Contains (key)) {
										priorityList.Add (key);
									}
									var v 							= new LoadingOverwriteItem();
									v.BeforeTypes 							= jsonRewriteItems[i].GetInt ("beforeType", 0);	
									v.AfterType 							= jsonRewriteItems[i].GetInt ("afterType", 0);
									v.StartTime 							= jsonRewriteItems[i].GetInt ("startTime", 0);		
									v.EndTime 								= jsonRewriteItems[i].GetInt ("endTime", 0);		
									v.LogicContinue 						= jsonRewriteItems[i].GetInt ("logicContinue", 0) > 0 ? true : false;		
									// A missing overWriteType defaults to 1 and is cast straight
									// to the enum.
									v.AdditionalBeforeType 					= (UITransitionComponent.TRANSITION_ADDITIONAL_BEFORE_TYPE)jsonRewriteItems[i].GetInt ("overWriteType", 1);
									v.GachaThemeId 							= jsonRewriteItems[i].GetInt ("gachaThemeId", 0);
									v.Lot 									= jsonRewriteItems[i].GetInt ("lot", 0);	
									v.Priority 								= jsonRewriteItems[i].GetInt ("priority", 0);
									v.Text 									= jsonRewriteItems[i].GetString ("text",string.Empty); 
									loadingOverwriteItemList.Add (v);
								}
							}
						}
					}
				}
				// Sort followed by Reverse puts the priorities in descending order, so the map
				// keys are inserted from the highest priority down.
				priorityList.Sort ();
				priorityList.Reverse ();
				for (int i = 0; i < priorityList.Count; ++i) {
					m_loadingOverwriteItems [priorityList [i]] = new List<LoadingOverwriteItem> ();
				}
				for( int i = 0; i < loadingOverwriteItemList.Count; ++i ){
					// Every kept rule passed the priority >= 0 test, and that same priority was
					// added to priorityList, so its key exists here.
					if( m_loadingOverwriteItems.ContainsKey ( loadingOverwriteItemList[i].Priority ) ){
						m_loadingOverwriteItems [ loadingOverwriteItemList[i].Priority ].Add (loadingOverwriteItemList [i]);
					} else {
						Debug.LogError ("priority " + loadingOverwriteItemList [i].Priority + " is not found.");
					}
				}
			}

			// イベント情報
			string format = UIManager.LocalizeKey("SCHEDULE_ITEM_FORMAT", "HH:mm");
			string formatTomorrow = UIManager.LocalizeTitleKey("SCHEDULE_ITEM_FORMAT", "明日のHH:mm");
			foreach (string key in json.keys)
			{
				int eventId = 0;
				// Only numeric top-level keys are event entries; keys such as firstScreen, lot and
				// loadingScreenList are skipped here.
				if (!int.TryParse(key , out eventId))
				{
					continue;
				}

				// A failure while reading one event is logged and skipped, so the remaining events
				// still load.
				try
				{
					JSONObject eventObj = json.GetJSONObject(key);
					if( eventObj != null ){
						LoadingInfoItem item = new LoadingInfoItem();						
						item.StartTime = eventObj.GetInt("startTime", 0);
						item.EndTime = eventObj.GetInt("endTime", 0);
						item.MonsterId = eventObj.GetInt("monsterId", -1);
						item.ScheduleIcon = eventObj.GetInt("scheduleIcon", -1);
						item.BackgroundId = eventObj.GetInt("backgroundId", 0);
						item.DisplayPosition = eventObj.GetInt("displayPosition", 0);
						item.Name = eventObj.GetString("name", string.Empty);
						item.Format = format;
						item.FormatTomorrow = formatTomorrow;
						// Defaults to null, not an empty string, when the event has no message.
						item.Message = eventObj.GetString("message", null);
						// A missing messagePriority becomes -1, the lowest rank for CompareEndTo.
						item.MessagePriority = eventObj.GetInt("messagePriority", -1);
						m_loadingItems.Add(item);
					}
				}
				catch( Exception ex)
				{
					Debug.LogWarning(ex.Message);
				}
			}
		}
	}

	public int GetStartingScreen() {
		return m_startingScreen;
	}

	public List <LoadingInfoItem> GetAllLoadingItems()
	{
		return m_loadingItems;
	}

	/// <summary>
	/// 上書く条件リストの取得（priority毎）
	/// </summary>
	public Dictionary<int, List<LoadingOverwriteItem>> GetAllLoadingOverwriteItems()
	{
		return m_loadingOverwriteItems;
	}
	public Dictionary<int, int> GetloadingGachaRarityLot()
	{
		return m_loadingGachaRarityLot;
	}

	//--------------------------------------------------------------------------------
	// 期限内イベントを取ってくる
	//--------------------------------------------------------------------------------
	public List <LoadingInfoItem> GetAllOpenItems()
	{
		List <LoadingInfoItem> filtered = new List <LoadingInfoItem>();
		foreach(LoadingInfoItem item in m_loadingItems)
		{
			if (item.GetState() == EventState.OPEN)
			{
				filtered.Add(item);
			}
		}
		// The state of each item is judged at the moment of the call, so the result changes as the
		// clock moves.
		filtered.Sort(LoadingInfoItem.CompareEndTo);
		return filtered;
	}

	//--------------------------------------------------------------------------------
	//  予約イベントを取ってくる
	//--------------------------------------------------------------------------------
	public List <LoadingInfoItem> GetAllScheduledItems()
	{
		List <LoadingInfoItem> filtered = new List <LoadingInfoItem>();
		foreach(LoadingInfoItem item in m_loadingItems)
		{
			if (item.GetState() == EventState.SCHEDULED)
			{
				filtered.Add(item);
			}
		}
		filtered.Sort(LoadingInfoItem.CompareStartTo);
		return filtered;
	}

	/// <summary>
	/// Builds a report of the current time, the starting screen, and the open and scheduled items,
	/// then writes it as one warning.
	/// </summary>
	private void DumpLog() {
		StringBuilder sb = new StringBuilder();
		sb.Append("-----Loading Info Dump------\n");
		if (m_loadingItems == null)
		{
			sb.Append("loading items NULL");
			return;
		}
		TimeSpan timeSinceEpoch = DateTime.UtcNow - new DateTime(1970, 1, 1);

		int now = (int)timeSinceEpoch.TotalSeconds;

		var nowDateTime = new DateTime(1970,1,1,0,0,0,0);
		nowDateTime = nowDateTime.AddSeconds(now);
		nowDateTime = nowDateTime.ToLocalTime();

		sb.Append("-----Time now: " + now + "\n" + nowDateTime.ToString("MM/dd HH:mm")
		          + "\nStarting screen: " + m_startingScreen + "\n");

		sb.Append("-----Open Items------\n");
		List <LoadingInfoItem> open = GetAllOpenItems();
		foreach (LoadingInfoItem item in open)
		{
			sb.Append(item.ToString() + "\n");
		}

		sb.Append("-----Scheduled Items------\n");
		List <LoadingInfoItem> sched = GetAllScheduledItems();
		foreach (LoadingInfoItem item in sched)
		{
			sb.Append(item.ToString() + "\n");
		}

		Debug.LogWarning(sb.ToString());
	}
};

/*
 * Reads the mission count, the limitation ribbons, both notification lists and the my-monster
 * button when it is built, but keeps the raw reply so that the mission entries are made only when
 * CreateMissionListData is called, each tagged with its category number. Reading sets neither get
 * time. The caller stamps them with the two Set methods, which use the device's local clock. A
 * missing array leaves its list empty, and a missing button leaves MyMonsterMissionBtn null.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The mission list: {"normal":[missions], "limit":[missions], "world":[missions], "missionNum",
/// "limitation":[{"ribbon", "remainingSecond"}], "notification":[{"eventType", "missionId"}],
/// "newNotification":[...], "myMonsterMissionBtn":{"eventType", "missionId"}}. The get times are
/// the moments the list and the data were read, which the remaining seconds count from.
/// </summary>
public class response_MISSION_LIST : responseBase
{
	/// <summary>
	/// The category number each MissionListData gets, in the order CreateMissionListData adds the
	/// three arrays.
	/// </summary>
	private const int CATEGORY_NORMAL = 0;
	private const int CATEGORY_LIMIT = 1;
	private const int CATEGORY_WORLD = 2;

	/// <summary>
	/// Stays DateTime.MinValue, the default, until SetMissionListGetTime is called.
	/// </summary>
	public DateTime missionListGetTime { get; private set; }
	public DateTime missionDataGetTime { get; private set; }
	public int missionNum;
	public List<LimitationMission> limitationList = new List<LimitationMission>();
	public List<MissionNotification> notificationList = new List<MissionNotification>();
	public List<MissionNotification> newNotificationList = new List<MissionNotification>();
	/// <summary>
	/// Stays null when the reply has no button block or the block is a JSON null.
	/// </summary>
	public MissionNotification MyMonsterMissionBtn;

	/// <summary>
	/// Kept so that CreateMissionListData can read the three arrays later; each call makes new
	/// entries.
	/// </summary>
	private JSONObject m_json;

	public response_MISSION_LIST(JSONObject json)
	{
		m_json = json;
		missionNum = json.GetInt("missionNum", 0);
		JSONObject limitation = json.GetJSONObject("limitation");
		if (limitation != null)
		{
			for (int i = 0; i < limitation.Count; i++)
			{
				// An entry without "ribbon" gets an empty string, and one without
				// "remainingSecond" gets 0.
				limitationList.Add(new LimitationMission(limitation[i].GetString("ribbon", string.Empty), limitation[i].GetInt("remainingSecond", 0)));
			}
		}
		ReadNotifications(json.GetJSONObject("notification"), notificationList);
		ReadNotifications(json.GetJSONObject("newNotification"), newNotificationList);
		JSONObject button = json.GetJSONObject("myMonsterMissionBtn");
		if (button != null && !button.IsNull)
		{
			MyMonsterMissionBtn = new MissionNotification(button.GetInt("eventType", 0), button.GetInt("missionId", 0));
		}
	}

	/// <summary>
	/// Used for both notification arrays: it appends to the list it is given, and a missing array
	/// adds nothing.
	/// </summary>
	private static void ReadNotifications(JSONObject json, List<MissionNotification> list)
	{
		if (json == null)
		{
			return;
		}
		for (int i = 0; i < json.Count; i++)
		{
			list.Add(new MissionNotification(json[i].GetInt("eventType", 0), json[i].GetInt("missionId", 0)));
		}
	}

	/// <summary>
	/// DateTime.Now is local time, so the remaining seconds are counted against the device clock.
	/// </summary>
	public void SetMissionListGetTime()
	{
		missionListGetTime = DateTime.Now;
	}

	public void SetMissionDataGetTime()
	{
		missionDataGetTime = DateTime.Now;
	}

	/// <summary>
	/// The missions of the three categories, normal first.
	/// </summary>
	public List<MissionListData> CreateMissionListData()
	{
		List<MissionListData> list = new List<MissionListData>();
		// The arrays are appended one after another. For example, 2 normal, 1 limit and 0 world
		// missions give a list of 3: indices 0–1 with category 0 and index 2 with category 1.
		AddMissions(list, m_json.GetJSONObject("normal"), CATEGORY_NORMAL);
		AddMissions(list, m_json.GetJSONObject("limit"), CATEGORY_LIMIT);
		AddMissions(list, m_json.GetJSONObject("world"), CATEGORY_WORLD);
		return list;
	}

	private static void AddMissions(List<MissionListData> list, JSONObject json, int category)
	{
		if (json == null)
		{
			return;
		}
		for (int i = 0; i < json.Count; i++)
		{
			list.Add(new MissionListData(json[i], category));
		}
	}
}

using System.Collections.Generic;

/// <summary>
/// The events running now: {"eventList":[events], "chgInviteBnrFlg", "comeBackBnrFlg"}, the two
/// flags choosing the invite banners the world map shows.
/// </summary>
public class response_GET_EVENT_LIST : responseBase
{
	private JSONObject m_json;

	public response_GET_EVENT_LIST(JSONObject json)
	{
		m_json = json;
	}

	/// <summary>
	/// The events by id.
	/// </summary>
	public Dictionary<int, EventListItem> GetEventList()
	{
		Dictionary<int, EventListItem> events = new Dictionary<int, EventListItem>();
		JSONObject list = m_json.GetJSONObject("eventList");
		if (list != null)
		{
			for (int i = 0; i < list.Count; i++)
			{
				EventListItem item = new EventListItem(list[i]);
				events[item.eventId] = item;
			}
		}
		return events;
	}

	public void SetBnrChangeFlg()
	{
		UserEtcData etc = masterDataManager.Instance.userEtcData;
		etc.IsChgInviteBnr = m_json.GetInt("chgInviteBnrFlg", 0) != 0;
		etc.IsDisplayComeBackBnr = m_json.GetInt("comeBackBnrFlg", 0) != 0;
	}
}

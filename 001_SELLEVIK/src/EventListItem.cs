using System.Collections.Generic;

/// <summary>
/// One event of the event list reply: its id and kind (EventData.EVENT_TYPE; typeCnt tells apart
/// events of one kind held side by side), when it runs (date text) and its settings (text by key).
/// </summary>
public class EventListItem
{
	public int eventId;
	public int type;
	public int typeCnt;
	public string startDateTime;
	public string endDateTime;
	public Dictionary<string, string> setting;

	public EventListItem(JSONObject json)
	{
		eventId = json.GetInt("eventId", 0);
		type = json.GetInt("type", 0);
		typeCnt = json.GetInt("typeCnt", 0);
		startDateTime = json.GetString("startDateTime", string.Empty);
		endDateTime = json.GetString("endDateTime", string.Empty);
		setting = new Dictionary<string, string>();
		JSONObject settingJson = json.GetJSONObject("setting");
		if (settingJson != null && !settingJson.IsNull && settingJson.keys != null)
		{
			foreach (string key in settingJson.keys)
			{
				setting[key] = settingJson.GetString(key, string.Empty);
			}
		}
	}
}

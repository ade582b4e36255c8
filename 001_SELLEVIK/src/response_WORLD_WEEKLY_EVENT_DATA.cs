/// <summary>
/// Reads the current and next weekly event blocks and an information id from a reply. Each call of
/// its factory method copies them into a new WorldWeeklyEventInfo. A missing or null now or next
/// block leaves that side's id, remaining seconds and color at 0 and its text null. A block that is
/// present but has no text gives an empty string. The now remaining seconds map to RemainingSecond
/// and the next ones to NextRemainingSecond.
/// </summary>
public class response_WORLD_WEEKLY_EVENT_DATA
{
    public int now_id = 0;
    public int next_id = 0;
    public string now_text;
    public string next_text;
    public int now_remaining = 0;
    public int next_remaining = 0;
    public int now_color = 0;
    public int next_color = 0;
    public int info_id = 0;
    public response_WORLD_WEEKLY_EVENT_DATA(JSONObject json)
    {
        JSONObject nowInfo = json.GetJSONObject("now");

        if (nowInfo != null && !nowInfo.IsNull)
        {
            now_id = nowInfo.GetInt("weekId", 0);
            now_text = nowInfo.GetString("text", string.Empty);
            now_remaining = nowInfo.GetInt("remainSec", 0);
            now_color = nowInfo.GetInt("color", 0);
        }

        JSONObject nextInfo = json.GetJSONObject("next");
        if (nextInfo != null && !nextInfo.IsNull)
        {
            next_id = nextInfo.GetInt("weekId", 0);
            next_text = nextInfo.GetString("text", string.Empty);
            next_remaining = nextInfo.GetInt("remainSec", 0);
            next_color = nextInfo.GetInt("color", 0);
        }

        info_id = json.GetInt("informationId", 0);
    }

    public WorldWeeklyEventInfo CreateWorldWeeklyEventData()
    {
        WorldWeeklyEventInfo info = new WorldWeeklyEventInfo();
        info.NowWeekId = now_id;
        info.NowText = now_text;
        info.RemainingSecond = now_remaining;
        info.NowColor = now_color;
        info.NextWeekId = next_id;
        info.NextText = next_text;
        info.NextRemainingSecond = next_remaining;
        info.NextColor = next_color;
        info.InformationID = info_id;

        return info;
    }
}

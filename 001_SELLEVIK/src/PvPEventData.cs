
/// <summary>
/// The arena event of the arena top ("arenaEventData": {"open", "ribbonText", "eventText"}); a
/// missing block is an event that is not open.
/// </summary>
public class PvPEventData
{
	public bool Open { get; private set; }
	public string RibbonText { get; private set; }
	public string EventText { get; private set; }

	public PvPEventData(JSONObject json)
	{
		RibbonText = string.Empty;
		EventText = string.Empty;
		if (json == null || json.IsNull)
		{
			return;
		}
		Open = json.GetInt("open", 0) != 0;
		RibbonText = json.GetString("ribbonText", string.Empty);
		EventText = json.GetString("eventText", string.Empty);
	}
}

/// <summary>
/// One layer of the underground, read from WORLD_GET_EVENT_INFO's "ugInfo".
/// </summary>
public class UndergroundLayerInfo : AdditionalWorldLayerInfo
{
	public UndergroundLayerInfo(JSONObject json, int layerId)
		: base(json, layerId)
	{
	}

	public override AdditionalWorldUtil.EventType EventType { get { return AdditionalWorldUtil.EventType.Underground; } }
}

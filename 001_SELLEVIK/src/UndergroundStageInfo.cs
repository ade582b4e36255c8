/// <summary>
/// One stage of an underground layer, read from WORLD_GET_EVENT_INFO's "ugInfo".
/// </summary>
public class UndergroundStageInfo : AdditionalWorldStageInfo
{
	public UndergroundStageInfo(JSONObject json, int stageNumber)
		: base(json, stageNumber)
	{
	}

	public override AdditionalWorldUtil.EventType EventType { get { return AdditionalWorldUtil.EventType.Underground; } }
}

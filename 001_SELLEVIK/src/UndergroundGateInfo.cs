/*
 * Gate info that reuses the base class's JSON parsing and only reports its event type as
 * Underground.
 */
using UnityEngine;

public class UndergroundGateInfo : AdditionalWorldGateInfo
{
    public UndergroundGateInfo(JSONObject json)
        : base(json)
    {
    }

    public override AdditionalWorldUtil.EventType EventType {
        get { return AdditionalWorldUtil.EventType.Underground; }
    }
}

using System.Collections.Generic;

/// <summary>
/// One mirage (single event, WORLD_GET_EVENT_INFO's "singleEventInfo"): its attribute, map
/// position, period and layers.
/// </summary>
public class WorldSingleEventInfo
{
	// RemainingSecond counts from the moment this info was read.
	private int m_creationTime;

	public WorldSingleEventInfo(JSONObject json)
	{
		m_creationTime = UIUtil.GetNowTime();
		WorldSingleEventId = json.GetInt("worldSingleEventId", 0);
		WorldPositionId = json.GetInt("worldPositionId", 0);
		Attribute = json.GetInt("attribute", 0);
		RemainingSecond = json.GetInt("remainingSecond", 0);
		PushBaseSecond = json.GetInt("basePushSecond", 0);
		LayerInfo = new List<WorldSingleEventLayerInfo>();
		JSONObject layers = json.GetJSONObject("layerList");
		if (layers != null && layers.IsProperArray("layerNumber"))
		{
			for (int i = 0; i < layers.Count; i++)
			{
				LayerInfo.Add(new WorldSingleEventLayerInfo(layers[i]));
			}
		}
	}

	public int WorldSingleEventId { get; private set; }
	public int WorldPositionId { get; private set; }
	public int Attribute { get; private set; }
	public int RemainingSecond { get; private set; }
	public int PushBaseSecond { get; private set; }
	public List<WorldSingleEventLayerInfo> LayerInfo { get; private set; }

	/// <summary>
	/// True while fewer than RemainingSecond seconds have passed since the info was read.
	/// </summary>
	public bool IsValid
	{
		get { return UIUtil.GetNowTime() - m_creationTime < RemainingSecond; }
	}
}

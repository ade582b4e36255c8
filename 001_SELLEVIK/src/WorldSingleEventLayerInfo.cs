/// <summary>
/// One layer of a mirage (single event): its stage and the user's state on it.
/// </summary>
public class WorldSingleEventLayerInfo
{
	public WorldSingleEventLayerInfo(JSONObject json)
	{
		LayerNumber = json.GetInt("layerNumber", 0);
		WorldStageId = json.GetInt("worldStageId", 0);
		Title = json.GetString("title", string.Empty);
		NewFlg = json.GetInt("newFlg", 0) > 0;
		IsClear = json.GetInt("clearFlg", 0) > 0;
		IsLocked = json.GetInt("lockFlg", 0) > 0;
	}

	public int LayerNumber { get; private set; }
	public int WorldStageId { get; private set; }
	public string Title { get; private set; }
	public bool NewFlg { get; private set; }
	public bool IsClear { get; private set; }
	public bool IsLocked { get; private set; }
}

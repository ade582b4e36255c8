/// <summary>
/// One way of force-opening stages (an area and a sub id): what it costs, how long it lasts and
/// who may use it.
/// </summary>
public class ForceStageInfoItem
{
	/// <summary>
	/// The areas whose stages can be force-opened (areaId).
	/// </summary>
	public enum OPEN_TYPE
	{
		ORDEAL_COMPLETE = 7,		// 試練の強制開放
		SOUL_GATE = 10,				// ソウルゲート
	}

	public ForceStageInfoItem(int _areaId, int _subId, JSONObject _json)
	{
		areaId = _areaId;
		subId = _subId;
		assetNum = _json.GetInt("assetNum", 0);
		effectMin = _json.GetInt("effectMin", 0);
		campaignFlg = _json.GetInt("campaignFlg", 0) > 0;
		playableUserLevel = _json.GetInt("playableUserLevel", 0);
		assetOverwriteKey = _json.GetString("assetOverwriteKey", string.Empty);
	}

	public int areaId;
	public int subId;
	/// <summary>
	/// What one opening costs.
	/// </summary>
	public int assetNum;
	/// <summary>
	/// How many minutes the stage stays open.
	/// </summary>
	public int effectMin;
	public bool campaignFlg;
	public int playableUserLevel;
	/// <summary>
	/// The campaign setting that overrides the cost while a force-open campaign runs.
	/// </summary>
	public string assetOverwriteKey;
}

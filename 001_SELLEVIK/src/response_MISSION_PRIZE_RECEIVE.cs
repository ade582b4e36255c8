using System.Collections.Generic;

/// <summary>
/// The prizes of the missions received: {"currentCount", "monsterDrop":{the draw of the monsters
/// given, as response_GACHA_PLAY reads it}}; the bundles to download are the draw's.
/// </summary>
public class response_MISSION_PRIZE_RECEIVE : responseBase
{
	public int currentCount;
	public response_GACHA_PLAY monsterDrop;
	public Dictionary<string, AssetBundleVersionInfo> assetInfo;

	public response_MISSION_PRIZE_RECEIVE(JSONObject json)
	{
		currentCount = json.GetInt("currentCount", 0);
		monsterDrop = new response_GACHA_PLAY(json.GetJSONObject("monsterDrop"));
		assetInfo = monsterDrop.assetInfo;
	}
}

/// <summary>
/// Holds one BGM track's id and its start, end and loop times. The parameterless constructor sets
/// all four to -1 and adds no bundle; the JSON constructor reads them and adds one bundle item
/// built from assetbundle. CreateDungeonBgmData passes the four values on.
/// </summary>
public class response_WORLD_START_MULTI_DUNGEON_BGM : responseBase
{
	int bgmId;
	
	float start;
	float end;
	float loop;
	
	public System.Collections.Generic.List<response_GET_ASSET_BUNDLE_INFO_ITEM> assetBundle = new System.Collections.Generic.List<response_GET_ASSET_BUNDLE_INFO_ITEM>();
	
	public response_WORLD_START_MULTI_DUNGEON_BGM()
	{
		bgmId = -1;
		
		start = -1;
		end = -1;
		loop = -1;
	}	
	
	public response_WORLD_START_MULTI_DUNGEON_BGM (JSONObject json)
	{
		bgmId = json.GetInt ("bgmId");
		
		start = json.GetFloat ("start");
		end = json.GetFloat ("end");
		loop = json.GetFloat ("loop");
		

		JSONObject assetBundleObj = json.GetJSONObject("assetbundle");
		assetBundle.Add (new response_GET_ASSET_BUNDLE_INFO_ITEM (assetBundleObj, false, 0));
	}

	public DungeonBgmData CreateDungeonBgmData()
	{
		return new DungeonBgmData (bgmId, start, end, loop);
	}	
}

/*
 * Read-only record of an action's asset type, ID and value, built only through makeInstance from a
 * JSONObject. isFromServer chooses camelCase server keys or snake_case local keys.
 */
using UnityEngine;

public class WorldAreaActionMasterData
{
	/// <summary>
	/// Private, so makeInstance is the only way to create one, and the fields have no setters.
	/// </summary>
	private WorldAreaActionMasterData(){}

	private int world_area_action_id;
	public int WorldAreaActionId{ // (PK)
		get { return world_area_action_id; }
	}
	
	private int asset_type;
	public int AssetType{
		get { return asset_type; }
	}
	
	private int asset_id;
	public int AssetId{
		get { return asset_id; }
	}
	
	private int asset_value;
	public int AssetValue{
		get { return asset_value; }	
	}
	
	public static WorldAreaActionMasterData makeInstance(JSONObject json, bool isFromServer, int i)
	{
		WorldAreaActionMasterData m = new WorldAreaActionMasterData();
				
		if(isFromServer){
			m.world_area_action_id = json.GetInt("worldAreaActionId");
			m.asset_type = json.GetInt("assetType");
			m.asset_id = json.GetInt("assetId");
			m.asset_value = json.GetInt("assetCategoryId");
		}else{
			m.world_area_action_id = json.GetInt("world_area_action_id");
			m.asset_type = json.GetInt("asset_type");
			m.asset_id = json.GetInt("asset_id");
			m.asset_value = json.GetInt("asset_value");
		}
		return m;
	}
	
	public void DumpLog(int i)
	{
	}
	
}

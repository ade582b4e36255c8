/*
 * Read-only reward row keyed by its reward ID, linking a dungeon and floor number to an asset
 * category, value and count. makeInstance fills it from a JSONObject using camelCase keys when
 * isFromServer is true and snake_case keys otherwise.
 */
using UnityEngine;

public class WorldEndlessDungeonRewardMasterData
{
	#region フィールド
	/// <summary>
	/// Private constructor, so makeInstance is the only source of instances.
	/// </summary>
	private WorldEndlessDungeonRewardMasterData() {
	}

	private int world_endless_dungeon_reward_id;
	public int WorldEndlessDungeonRewardId{ // (PK)
		get { return world_endless_dungeon_reward_id; }
	}
	
	private int world_dungeon_id;
	public int WorldDungeonId{
		get { return world_dungeon_id; }
	}
	
	private int floor_num;
	public int FloorNum{
		get { return floor_num; }
	}
	
	private int asset_category_id;
	public int AssetCategoryId{
		get { return asset_category_id; }
	}
	
	private int asset_value;
	public int AssetValue{
		get { return asset_value; }	
	}

	private int asset_num;
	public int AssetNum{
		get { return asset_num; }	
	}
	#endregion
	
	public static WorldEndlessDungeonRewardMasterData makeInstance(JSONObject json, bool isFromServer, int i)
	{
		WorldEndlessDungeonRewardMasterData m = new WorldEndlessDungeonRewardMasterData();
		
		// Example: server JSON with "floorNum": 10 and local JSON with "floor_num": 10 both give
		// FloorNum 10. Each branch reads all six fields.
		if(isFromServer){
			m.world_endless_dungeon_reward_id = json.GetInt("worldEndlessDungeonRewardId");
			m.world_dungeon_id = json.GetInt("worldDungeonId");
			m.floor_num = json.GetInt("floorNum");
			m.asset_category_id = json.GetInt("assetCategoryId");
			m.asset_value = json.GetInt("assetValue");
			m.asset_num = json.GetInt("assetNum");
		}else{
			m.world_endless_dungeon_reward_id = json.GetInt("world_endless_dungeon_reward_id");
			m.world_dungeon_id = json.GetInt("world_dungeon_id");
			m.floor_num = json.GetInt("floor_num");
			m.asset_category_id = json.GetInt("asset_category_id");
			m.asset_value = json.GetInt("asset_value");
			m.asset_num = json.GetInt("asset_num");
		}
		return m;
	}


	public void DumpLog(int i)
	{
	}

}

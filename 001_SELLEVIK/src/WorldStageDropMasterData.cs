/*
 * Read-only drop row tying a stage ID to an asset category and value. It is built by three
 * makeInstance overloads: from a JSONObject, a string-keyed dictionary or a WorldStageDropTable
 * row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WorldStageDropMasterData
{
	private WorldStageDropMasterData() {}
	
	public int worldStageDropId{
		get;
		private set;
	}
	
	public int worldStageId{
		get;
		private set;
	}
	
	public int assetCategory{
		get;
		private set;
	}
	
	public int assetValue{
		get;
		private set;
	}
	
	public static WorldStageDropMasterData makeInstance(JSONObject json)
	{
        return new WorldStageDropMasterData()
        {
            worldStageDropId = json.GetInt("worldStageDropId"),
            worldStageId = json.GetInt("worldStageId"),
            assetCategory  = json.GetInt("assetCategory"),
            assetValue = json.GetInt("assetValue"),
        };
	}

	public static WorldStageDropMasterData makeInstance(Dictionary<string,object>json)
	{
		WorldStageDropMasterData data = new WorldStageDropMasterData();
		object tmp;
		// Each key is optional, and an absent one leaves that property at 0. Values go through
		// Convert.ToInt32, so boxed longs and numeric strings are accepted, while other strings
		// throw FormatException.
		if(json.TryGetValue("worldStageDropId", out tmp)){
			data.worldStageDropId = Convert.ToInt32(tmp);
		}
		if(json.TryGetValue("worldStageId", out tmp)){
			data.worldStageId = Convert.ToInt32(tmp);
		}
		if(json.TryGetValue("assetCategory", out tmp)){
			data.assetCategory = Convert.ToInt32(tmp);
		}
		if(json.TryGetValue("assetValue", out tmp)){
			data.assetValue = Convert.ToInt32(tmp);
		}
		
		return data;
	}

	public static WorldStageDropMasterData makeInstance(WorldStageDropTable.WorldStageDropData data)
	{
		// Copies all four fields from the table row, so all three overloads fill the same set.
		return new WorldStageDropMasterData ()
		{
			worldStageDropId = data.WorldStageDropId,
			worldStageId = data.WorldStageId,
			assetCategory = data.AssetCategory,
			assetValue = data.AssetValue,
		};
	}
}

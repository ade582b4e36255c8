/*
 * Read-only area record whose auto-properties have private setters. It is filled by three
 * makeInstance overloads: from a JSONObject, from a string-keyed dictionary where every key is
 * optional, and from a WorldAreaTable row.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WorldAreaMasterData
{
	private WorldAreaMasterData() {}
	
	public int worldAreaId{
		get;
		private set;
	}
	
	public int type{
		get;
		private set;
	}
	
	public int priority{
		get;
		private set;
	}
	
	public string name{
		get;
		private set;
	}
	
	public static WorldAreaMasterData makeInstance(JSONObject json)
	{
        // Priority is set by both JSON overloads; the table-row factory method leaves it at
        // zero.
        return new WorldAreaMasterData()
        {
            worldAreaId = json.GetInt("worldAreaId"),
            priority = json.GetInt("priority"),
            name  = json.GetString("name"),
            type = json.GetInt("type"),
        };
	}

	public static WorldAreaMasterData makeInstance(Dictionary<string,object>json)
	{
		WorldAreaMasterData data = new WorldAreaMasterData();
		object tmp;
		// A missing key leaves the property at 0, or name at null. Convert.ToInt32 accepts boxed
		// long, double or numeric strings, so 12L or "12" both give 12.
		if(json.TryGetValue("worldAreaId", out tmp)){
			data.worldAreaId = Convert.ToInt32(tmp);
		}
		if(json.TryGetValue("type", out tmp)){
			data.type = Convert.ToInt32(tmp);
		}
		if(json.TryGetValue("name", out tmp)){
			// Convert.ToString turns a present but null value into an empty string, whereas an
			// absent key leaves name null.
			data.name = Convert.ToString(tmp);
		}
		// "priority" is read last and stays zero when absent.
		if(json.TryGetValue("priority", out tmp)){
			data.priority = Convert.ToInt32(tmp);
		}
		
		
		return data;
	}

	public static WorldAreaMasterData makeInstance(WorldAreaTable.WorldAreaData data)
	{
		return new WorldAreaMasterData()
		{
			worldAreaId = data.WorldAreaId,
			type = data.Type,
			name = data.Name,
		};
	}
	
	public void DumpLog(int i)
	{
	}
}

/*
 * Read-only star record with an ID and a name, created only through makeInstance from a
 * JSONObject.
 */
using UnityEngine;

public class WorldStarMasterData
{
	private WorldStarMasterData(){}
	private int world_star_id;
	public int WorldStarId{ // (PK)
			get { return world_star_id; }
	}
	
	private string name;
	public string Name{
			get { return name; }
	}
	
	public static WorldStarMasterData makeInstance(JSONObject json, bool isFromServer, int i)
	{
			WorldStarMasterData m = new WorldStarMasterData();
			// Only the ID key differs between server and local JSON; both branches read the name
			// from "name".
			if (isFromServer)
			{
					m.world_star_id = json.GetInt("worldStarId");
					m.name = json.GetString("name");
			}
			else
			{
					m.world_star_id = json.GetInt("world_star_id");
					m.name = json.GetString("name");
			}
			return m;
	}
	
	public void DumpLog(int i)
	{
	}
}

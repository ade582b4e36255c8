using UnityEngine;

/// <summary>
/// A message shown on a dungeon floor: its floor and whether it is shown when the floor starts
/// (Type 1) or ends (Type 2).
/// </summary>
public class WorldDungeonFloorMessageMasterData
{
	private WorldDungeonFloorMessageMasterData(){}

	private int world_dungeon_floor_message_id;
	public int WorldDungeonFloorMessageId{ // (PK)
			get { return world_dungeon_floor_message_id; }
	}

	private int world_dungeon_floor_id;
	public int WorldDungeonFloorId{
			get { return world_dungeon_floor_id; }
	}

	private int type;
	public int Type{
			get { return type; }
	}

	/// <summary>
	/// Server JSON uses camel case ("worldDungeonFloorMessageId") and local JSON snake case
	/// ("world_dungeon_floor_message_id"). The index i is not read.
	/// </summary>
	public static WorldDungeonFloorMessageMasterData makeInstance(JSONObject json, bool isFromServer, int i)
	{
			WorldDungeonFloorMessageMasterData m = new WorldDungeonFloorMessageMasterData();
			if (isFromServer)
			{
					m.world_dungeon_floor_message_id = json.GetInt("worldDungeonFloorMessageId");
					m.world_dungeon_floor_id = json.GetInt("worldDungeonFloorId");
					m.type = json.GetInt("type");
			}
			else
			{
					m.world_dungeon_floor_message_id = json.GetInt("world_dungeon_floor_message_id");
					m.world_dungeon_floor_id = json.GetInt("world_dungeon_floor_id");
					m.type = json.GetInt("type");
			}
			return m;
	}
}

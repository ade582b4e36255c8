/// <summary>
/// Holds one read-only requirement record that belongs to a sub-story detail through
/// WorldSubstoryDetailId, created only by the static makeInstance factory. It reads eight integers
/// from a JSON object, using camelCase keys when isFromServer is true and snake_case keys
/// otherwise. Every field is an int read with GetInt, so each value in the record comes straight
/// from its JSON key. All properties are getters only, so an instance does not change after the
/// factory returns it.
/// </summary>
public class WorldSubStoryRequirementMasterData
{
	private int world_substory_requirement_id;
	private int world_substory_detail_id;
	private int type;
	private int dungeon_type;
	private int dungeon_id;
	private int requirement_category;
	private int requirement_value;
	private int requirement_num;

	/// <summary>
	/// A private constructor makes makeInstance the only way to build an instance, so every record
	/// passes through one of the two key layouts below.
	/// </summary>
	private WorldSubStoryRequirementMasterData() { }

	public int WorldSubstoryRequirementId { get { return this.world_substory_requirement_id; } }
	public int WorldSubstoryDetailId { get { return this.world_substory_detail_id; } }
	public int Type { get { return this.type; } }
	public int DungeonType { get { return this.dungeon_type; } }
	public int DungeonId { get { return this.dungeon_id; } }
	public int RequirementCategory { get { return this.requirement_category; } }
	public int RequirementValue { get { return this.requirement_value; } }
	public int RequirementNum { get { return this.requirement_num; } }

	public static WorldSubStoryRequirementMasterData makeInstance(JSONObject json, bool isFromServer, int i)
	{
		WorldSubStoryRequirementMasterData _instance;
		// Server payloads name keys in camelCase, for example "worldSubstoryDetailId", whereas the
		// other source uses "world_substory_detail_id"; "type" is the same in both.
		if (isFromServer)
		{
			_instance = new WorldSubStoryRequirementMasterData
			{
				world_substory_requirement_id = json.GetInt("worldSubstoryRequirementId"),
				world_substory_detail_id = json.GetInt("worldSubstoryDetailId"),
				type = json.GetInt("type"),
				dungeon_type = json.GetInt("dungeonType"),
				dungeon_id = json.GetInt("dungeonId"),
				requirement_category = json.GetInt("requirementCategory"),
				requirement_value = json.GetInt("requirementValue"),
				requirement_num = json.GetInt("requirementNum")
			};
		}
		else
		{
			// This branch must stay in step with the server branch, since any key left out here
			// leaves its field at 0 for non-server data.
			_instance = new WorldSubStoryRequirementMasterData
			{
				world_substory_requirement_id = json.GetInt("world_substory_requirement_id"),
				world_substory_detail_id = json.GetInt("world_substory_detail_id"),
				type = json.GetInt("type"),
				dungeon_type = json.GetInt("dungeon_type"),
				dungeon_id = json.GetInt("dungeon_id"),
				requirement_category = json.GetInt("requirement_category"),
				requirement_value = json.GetInt("requirement_value"),
				requirement_num = json.GetInt("requirement_num")
			};
		}
		return _instance;
	}

	public void DumpLog(int i)
	{

	}
}

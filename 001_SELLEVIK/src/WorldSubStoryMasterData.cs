/// <summary>
/// Holds one read-only sub-story master record, built only through makeInstance because the
/// constructor is private. The factory fills the same five fields from either of two key spellings:
/// camelCase keys when isFromServer is true, snake_case keys otherwise. Name and description are
/// read with string.Empty passed as the fallback argument, while the numeric fields use GetInt with
/// no fallback.
/// </summary>
public class WorldSubStoryMasterData
{
	private int world_substory_id;
	private int priority;
	private string name;
	private string description;
	private int prerequisite_world_substory_id;

	private WorldSubStoryMasterData() { }

	public int WorldSubstoryId { get { return this.world_substory_id; } }
	public int Priority { get { return this.priority; } }
	public string Name { get { return this.name; } }
	public string Description { get { return this.description; } }
	public int PrerequisiteWorldSubstoryId { get { return this.prerequisite_world_substory_id; } }

	public static WorldSubStoryMasterData makeInstance(JSONObject json, bool isFromServer, int i)
	{
		WorldSubStoryMasterData _instance;
		// The server spelling and the other spelling differ only in key names, so both branches
		// must list the same fields; adding a field means adding it to both.
		if (isFromServer)
		{
			_instance = new WorldSubStoryMasterData
			{
				world_substory_id= json.GetInt("worldSubstoryId"),
				priority = json.GetInt("priority"),
				name =json.GetString("name", string.Empty),
				description = json.GetString("description", string.Empty),
				prerequisite_world_substory_id = json.GetInt("prerequisiteWorldSubstoryId")
			};
		}
		else
		{
			_instance = new WorldSubStoryMasterData
			{
				world_substory_id = json.GetInt("world_substory_id"),
				priority = json.GetInt("priority"),
				name = json.GetString("name", string.Empty),
				description = json.GetString("description", string.Empty),
				prerequisite_world_substory_id = json.GetInt("prerequisite_world_substory_id")
			};
		}
		// The new object is returned as is, with no check that the ID or prerequisite ID refer to
		// existing records.
		return _instance;
	}

	public void DumpLog(int i)
	{

	}
}

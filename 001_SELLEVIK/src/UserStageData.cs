using System.Collections.Generic;

/// <summary>
/// A stage of an area as the user has it: the stage's id and name from its master record,
/// whether it is cleared, and what drops in it (the drop list, with the evolution stones and
/// monsters among the drops keyed by id).
/// </summary>
public class UserStageData
{
	public UserStageData(WorldStageMasterData master)
	{
		StageId = master.WorldStageID;
		StageName = master.Name;
		m_dropItemList = new List<DropItem>();
		material = new Dictionary<int, int>();
		monster = new Dictionary<int, int>();
	}

	public int StageId { get; private set; }
	public string StageName { get; private set; }
	public bool IsClear { get; set; }

	/// <summary>
	/// What drops in the stage.
	/// </summary>
	public List<DropItem> m_dropItemList;

	/// <summary>
	/// The evolution stones that drop (stone id to its drop value) and the monsters that drop
	/// (monster id to its rarity).
	/// </summary>
	public Dictionary<int, int> material;
	public Dictionary<int, int> monster;
}

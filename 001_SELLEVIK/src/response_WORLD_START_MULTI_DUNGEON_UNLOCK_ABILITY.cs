/// <summary>
/// Reads an ability id and a rate from JSON, and CreateDungeonBgmData wraps them in a
/// DungeonUnlockAbilityData.
/// </summary>
public class response_WORLD_START_MULTI_DUNGEON_UNLOCK_ABILITY : responseBase
{
	int abilityId;
	
	int rate;
	
	public response_WORLD_START_MULTI_DUNGEON_UNLOCK_ABILITY (JSONObject json)
	{
		abilityId = json.GetInt ("abilityId");
		
		rate = json.GetInt ("rate");
	}
	
	public DungeonUnlockAbilityData CreateDungeonBgmData()
	{
		return new DungeonUnlockAbilityData (abilityId, rate);
	}
}

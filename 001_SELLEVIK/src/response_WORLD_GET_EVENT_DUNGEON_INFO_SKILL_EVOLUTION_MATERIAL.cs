/// <summary>
/// Reads worldDungeonId and the dropMonster int array from the response;
/// CreateDungeonEvolutionMaterial puts them into a DungeonEvolutionMaterial, assigning that same
/// array instance as MaterialMonsterIds.
/// </summary>
public class response_WORLD_GET_EVENT_DUNGEON_INFO_SKILL_EVOLUTION_MATERIAL : responseBase
{
    public int worldDungeonId;
    public int[] dropEvolutionMaterial;

    public response_WORLD_GET_EVENT_DUNGEON_INFO_SKILL_EVOLUTION_MATERIAL(JSONObject json)
    {
        this.worldDungeonId = json.GetInt("worldDungeonId");
        this.dropEvolutionMaterial = json.GetIntArray("dropMonster");
    }

    public DungeonEvolutionMaterial CreateDungeonEvolutionMaterial()
    {
        return new DungeonEvolutionMaterial
        {
            DungeonId = this.worldDungeonId,
            MaterialMonsterIds = this.dropEvolutionMaterial
        };
    }
}

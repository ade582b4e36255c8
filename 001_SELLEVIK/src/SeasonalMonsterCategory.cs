/// <summary>
/// A monster category that appears as a seasonal monster in a term (SeasonalTerm).
/// </summary>
public class SeasonalMonsterCategory
{
	public int MonsterCategoryId { get; private set; }

	public SeasonalMonsterCategory(int monsterCategoryId)
	{
		MonsterCategoryId = monsterCategoryId;
	}
}

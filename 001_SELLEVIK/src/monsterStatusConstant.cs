/// <summary>
/// Constants of an owned monster's state.
/// </summary>
public class monsterStatusConstant
{
	/// <summary>
	/// Whether a monster can be reborn (userMonsterData.IsRebirthable caches it as an int).
	/// </summary>
	public enum REBIRTHABLE_STATUS
	{
		NOT_REBIRTABLE = 0,
		REBIRTHABLE = 1,
	}
}

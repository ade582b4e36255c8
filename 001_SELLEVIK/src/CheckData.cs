
/// <summary>
/// Checks of an access's parameters before it is sent; a failed check gives the error item the
/// access shows instead of sending.
/// </summary>
public class CheckData
{
	public enum ERROR
	{
		INVALID_PARAM = 1,
		INVALID_MONSTER,
	}

	/// <summary>
	/// Null when the user owns the monster userMonsterId, else the error.
	/// </summary>
	public static CheckDataErrorItem CheckValidMonster(int userMonsterId)
	{
		if (masterDataManager.Instance.userMonster.getMonsterData(userMonsterId) == null)
		{
			return new CheckDataErrorItem(ERROR.INVALID_MONSTER);
		}
		return null;
	}
}

/// <summary>
/// The battle's skill target kinds, as an action skill's target type holds them.
/// </summary>
public static class battleEnumeratorData
{
	public enum _SKILL_TAGET_TYPE
	{
		_ENEMY_ALL = 5,		// 全体
	};
}

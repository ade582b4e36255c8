/// <summary>
/// The kinds of title a battle result can award (a title record's Type), numbered as the title
/// master's kinds: monster, attribute and national (world) titles, then the designated ones.
/// </summary>
public static class ResultData
{
	public enum TITLE_TYPE
	{
		MONSTER = 0,		// モンスター
		ATTRIBUTE,			// 属性
		WORLD,				// 全国
		MONSTER_ATTR,		// 指定モンスター属性
		ATTR,				// 指定属性
	};
}

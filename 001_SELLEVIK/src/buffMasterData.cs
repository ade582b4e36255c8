/// <summary>
/// The buff master's kinds of piece state a skill cures (its condition type).
/// </summary>
public class buffMasterData
{
	public enum BUFF_TYPE
	{
		CONDITION_POISON = 1,			// 毒
		CONDITION_BRAINWASHING,		// 混乱
		CONDITION_PARALYSIS,		// 麻痺
		CONDITION_BADSTATUS_ALL,	// 状態異常すべて
	};
}

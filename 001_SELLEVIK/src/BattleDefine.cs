/// <summary>
/// The battle's fixed sizes and kinds: the board is puzzleNumberX pieces wide and puzzleNumberY
/// high; a floor's type as the floor list holds it.
/// </summary>
public static class BattleDefine
{
	public const int puzzleNumberX = 6;
	public const int puzzleNumberY = 5;

	public enum _BATTLE_FLOOR_TYPE
	{
		_BATTLE_FLOOR_TYPE_BOSS = 3,		// ボスフロア
		_BATTLE_FLOOR_TYPE_BOSSRAID = 4,	// 覚醒ボスフロア
	};
}

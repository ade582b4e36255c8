/// <summary>
/// The piece colours an equipped weapon's effect names, numbered as the monster attributes.
/// </summary>
public static class BattleEquipWeaponEffectCalc
{
	public enum PieceType
	{
		PIECE_FIRE = 1,		// 火
		PIECE_WATER,	// 水
		PIECE_WOOD,		// 風
		PIECE_LIGHT,	// 光
		PIECE_DARK,		// 闇
	};
}

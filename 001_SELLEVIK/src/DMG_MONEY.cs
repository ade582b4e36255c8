/// <summary>
/// Item ids (UserItemData's itemId) of the currencies the fixed-currency trades (EXCHANGE_ITEMID)
/// are paid with: mana and evolution stones.
/// </summary>
public static class DMG_MONEY
{
	public const int MANA = 7;
	public const int MATERIAL_MONSTER_STONE = 8;
}

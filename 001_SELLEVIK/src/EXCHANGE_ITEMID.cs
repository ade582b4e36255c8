/// <summary>
/// The trades (ListPartTrade's "Type") paid for with a fixed currency rather than with an item of
/// the reward's cost group: mana ("magic") and evolution stones. Their numbers lie past the
/// exchange types (ExchangeData.EXCHANGE_TYPE).
/// </summary>
public enum EXCHANGE_ITEMID
{
	MAGIC = 100,
	MATERIAL_MONSTER_STONE = 101,
}

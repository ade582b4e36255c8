/// <summary>
/// The prize kinds of a mission reward (MissionData's prizeCategory), named as the mission screens
/// name them; each is an asset category.
/// </summary>
public static class omukaebiDropTable
{
	public enum DropType
	{
		MONSTER = (int)AssetData.CATEGORY.MONSTER,
		SOULGEM = (int)AssetData.CATEGORY.STAR_PIECE,			// ネオストーン
		GOLD = (int)AssetData.CATEGORY.GAME_MONEY,				// ゴールド
		ENERGY = (int)AssetData.CATEGORY.MANA,					// MP
		ITEM = (int)AssetData.CATEGORY.ITEM,
		EVENT_COIN = (int)AssetData.CATEGORY.TREASURE_EVENT,	// イベントコイン
		EVOLVE_ICON = (int)AssetData.CATEGORY.MATERIAL,			// 進化素材
		EVOLVE_CHUNK = (int)AssetData.CATEGORY.MONSTER_CHUNK,	// 進化素材欠片
		MATERIAL_CHUNK = (int)AssetData.CATEGORY.MATERIAL_CHUNK,// 進化素材合成用欠片
		SOUL_CHUNK = (int)AssetData.CATEGORY.SOUL_CHUNK,		// 継承ボーナス変更用欠片
		SOUL_BERRY = (int)AssetData.CATEGORY.SOUL_BERRY,		// 継承ボーナス変更果実
		INHERITANCE_SOUL = (int)AssetData.CATEGORY.ABILITY,		// ナカマスキル上昇素材
	}
}

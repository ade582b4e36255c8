/// <summary>
/// Constants of the friend invite screens: the asset categories of their rewards (the server's
/// asset categories, AssetData.CATEGORY) and their localization keys.
/// </summary>
public static class Const
{
	public enum AssetCategory
	{
		/// <summary>
		/// More invites (the invite count goes up); no asset of its own.
		/// </summary>
		FRIEND = -1,
		MONSTER = (int)AssetData.CATEGORY.MONSTER,
		ITEM = (int)AssetData.CATEGORY.ITEM,
		CRYSTAL = (int)AssetData.CATEGORY.CRYSTAL,
		MANA = (int)AssetData.CATEGORY.MANA,
		TREASURE = (int)AssetData.CATEGORY.TREASURE_EVENT,
		MONSTER_EXCHANGE_POINT = (int)AssetData.CATEGORY.EVOLVE_MATERIAL,
	}

	/// <summary>
	/// Localization keys (UIManager.LocalizeKey).
	/// </summary>
	public static class TransKey
	{
		public const string CLIPBOARD_COPY = "CLIPBOARD_COPY";
		public const string FRIENDHELP_TITLE = "FRIENDHELP_TITLE";
		public const string INVITE_CMCP_LIMIT = "INVITE_CMCP_LIMIT";
		public const string INVITE_COMEBACK_LIMIT = "INVITE_COMEBACK_LIMIT";
		public const string INVITE_FRIEND_NOTICE = "INVITE_FRIEND_NOTICE";
	}
}

/// <summary>
/// Localization keys of the UI texts (UIManager.LocalizeKey), by screen.
/// </summary>
public static class UIStrings
{
	public static class InfoStrings
	{
		public static class IDS
		{
			public const string INFO_TO_GACHA_BUTTON_TEXT = "INFO_TO_GACHA_BUTTON_TEXT";
			public const string MONSTER_PIECE_INFO_TITLE = "MONSTER_PIECE_INFO_TITLE";
			public const string RESULT_ITEM_CRYSTAL = "RESULT_ITEM_CRYSTAL";
			public const string GACHA_MANA = "GACHA_MANA";
		}
	}
}

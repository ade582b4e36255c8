/// <summary>
/// Constants of the news (information) items.
/// </summary>
public static class InformationConst
{
	/// <summary>
	/// The categories the news detail acts on, in the server's category numbers
	/// (informationListItem.CategoryType, as informationListItem.CATEGORY_TYPE numbers them).
	/// </summary>
	public enum ET_CATEGORY
	{
		EVENT = 2,
		GACHA = 3,
		LOGIN_BONUS = 4,
		PRESENT_IMPLEMENTED = 7,
		PVP_ROOM = 8,
		GACHA_PICKUP = 12,
	}
}

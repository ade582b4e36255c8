/// <summary>
/// The presents the player has received (the gift history), as the present record reply lists
/// them.
/// </summary>
public class UserPresent
{
	public PresentListItem[] presentListItems = new PresentListItem[0];
}

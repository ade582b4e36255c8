/// <summary>
/// The story (ADV) player's ids of its sound players; the result screens play their sounds on
/// the option sound player.
/// </summary>
public class ADVLoader
{
	public static class PLY_ID
	{
		public const int _PLY_ID_OPTION_SE = 3;
	}
}

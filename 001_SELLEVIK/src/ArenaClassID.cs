/// <summary>
/// The arena classes' ids (a user's arenaClassId).
/// </summary>
public static class ArenaClassID
{
	/// <summary>
	/// No class (the user has not played the arena).
	/// </summary>
	public const int NONE = 0;
}

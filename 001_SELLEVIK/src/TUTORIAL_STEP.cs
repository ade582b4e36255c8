/// <summary>
/// Tutorial steps the screens report to the server by number (TutorialManager.UpdateTutorialStep).
/// </summary>
public static class TUTORIAL_STEP
{
	/// <summary>
	/// The tutorial's gacha was drawn again.
	/// </summary>
	public const int STEP_37_GACHA = 37;
}

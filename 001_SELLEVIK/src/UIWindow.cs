using UnityEngine;

/// <summary>
/// A window, modal or popup over the screen: hiding it has UIManager close it.
/// </summary>
public class UIWindow : UIBase
{
	/// <summary>
	/// Whether a touch outside the window closes it.
	/// </summary>
	public bool CloseOnOutsideTouch = true;

	public override void HideImmediately()
	{
		UIManager.Internal.CloseWindow(this);
	}
}

using UnityEngine;

/// <summary>
/// A window, modal or popup over the screen: hiding it has UIManager close it.
/// </summary>
public class UIWindow : UIBase
{
	public override void HideImmediately()
	{
		UIManager.Internal.CloseWindow(this);
	}
}

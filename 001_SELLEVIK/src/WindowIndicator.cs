using UnityEngine;

/// <summary>
/// The common window with the header and footer bars over the screens.
/// </summary>
public class WindowIndicator : UIWindow
{
	public Header header;
}

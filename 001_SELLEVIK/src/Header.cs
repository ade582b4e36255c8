using UnityEngine;

/// <summary>
/// The header bar at the top of the screens (shown by WindowIndicator).
/// </summary>
public class Header : MonoBehaviour
{
	/// <summary>
	/// Puts the header on the blurred layer, or above the blur while a window that uses the
	/// header is open.
	/// </summary>
	public void ToggleBlur(bool blur)
	{
		UIUtil.RecursiveLayerChange(transform, blur ? UIManager.LayerBlur : UIManager.LayerNoBlur);
	}
}

using UnityEngine;

/// <summary>
/// One group of items in a UIWrapContentMulti list (UIWrapContentMulti.RegisterGroup).
/// </summary>
public class ContentGroup
{
	/// <summary>
	/// Fills the list item gobj, the group's item index, for the item realIndex of the data.
	/// </summary>
	public delegate void OnInitializeItem(GameObject gobj, int index, int realIndex);
}

/// <summary>
/// Abstract list item widget with two index fields; subclasses report their height and width.
/// </summary>
public abstract class UIDynamicListPart : UICommonWidget
{
	public int CurrentIndex;
	public int TransformIndex;

	public abstract int GetHeight();
	public abstract int GetWidth();
}

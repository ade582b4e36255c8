
/// <summary>
/// A point of the screen, in pixels.
/// </summary>
public struct Point
{
	public int x;
	public int y;
}

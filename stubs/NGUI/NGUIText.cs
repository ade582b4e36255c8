// Stands in for NGUI's NGUIText: the text settings the labels share.
public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}
}

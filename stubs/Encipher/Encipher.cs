// Stands in for the string-hiding library's Encipher: decodes nothing, so every hidden string reads as empty.
public static class Encipher
{
	public static string Decrypt(string hidden)
	{
		return string.Empty;
	}
}

using System;

/// <summary>
/// Small helpers of the game's data.
/// </summary>
public static class Misc
{
	/// <summary>
	/// A number's text with commas between the thousands ("1234567" gives "1,234,567"); text that
	/// is no whole number (a price with its currency, or empty) is returned as it is.
	/// </summary>
	public static string AdjustCommaForNumberString(string number)
	{
		long value;
		if (string.IsNullOrEmpty(number) || !long.TryParse(number.Replace(",", string.Empty), out value))
		{
			return number;
		}
		return value.ToString("#,##0");
	}

	/// <summary>
	/// A copy of the array (null stays null).
	/// </summary>
	public static T[] DuplicateData<T>(T[] data)
	{
		if (data == null)
		{
			return null;
		}
		T[] copy = new T[data.Length];
		Array.Copy(data, copy, data.Length);
		return copy;
	}
}

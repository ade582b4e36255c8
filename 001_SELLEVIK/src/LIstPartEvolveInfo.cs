/// <summary>
/// Time text of the evolve info list rows.
/// </summary>
public static class LIstPartEvolveInfo
{
	/// <summary>
	/// Seconds as hours, minutes and seconds (none left shows zero).
	/// </summary>
	public static string GetTimeString(int second)
	{
		return CalcTimeString.GetTimeStringFromSecond(second);
	}
}

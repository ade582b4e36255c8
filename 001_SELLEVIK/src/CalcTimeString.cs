using System;
using System.Globalization;

/// <summary>
/// Date and time text of the screens: the device's now, server times turned into local ones, and
/// countdowns.
/// </summary>
public static class CalcTimeString
{
	private const string FORMAT = "yyyy/MM/dd HH:mm:ss";

	/// <summary>
	/// Now, as the device's local time.
	/// </summary>
	public static string GetTimeString()
	{
		return DateTime.Now.ToString(FORMAT, CultureInfo.InvariantCulture);
	}

	public static int GetYear(string time)
	{
		return Parse(time).Year;
	}

	public static int GetMonth(string time)
	{
		return Parse(time).Month;
	}

	public static int GetDay(string time)
	{
		return Parse(time).Day;
	}

	/// <summary>
	/// A server time (Unix seconds, or a UTC date) as the device's local time.
	/// </summary>
	public static string GetLocalTime(string time)
	{
		double unixTime;
		if (double.TryParse(time, NumberStyles.Float, CultureInfo.InvariantCulture, out unixTime))
		{
			return UIUtil.ConvertUnixTimeToDateTime(unixTime).ToString(FORMAT, CultureInfo.InvariantCulture);
		}
		DateTime date;
		if (DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out date))
		{
			return date.ToLocalTime().ToString(FORMAT, CultureInfo.InvariantCulture);
		}
		return time;
	}

	/// <summary>
	/// When an event ends (Unix seconds), as local month, day and time.
	/// </summary>
	public static string GetTimeStringForEventEnd(int unixTime)
	{
		return UIUtil.ConvertUnixTimeToDateTime(unixTime).ToString("MM/dd HH:mm", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A countdown: hours, minutes and seconds (hours may pass 24).
	/// </summary>
	public static string GetTimeStringFromSecond(int second)
	{
		if (second < 0)
		{
			second = 0;
		}
		return string.Format("{0:D2}:{1:D2}:{2:D2}", second / 3600, second / 60 % 60, second % 60);
	}

	private static DateTime Parse(string time)
	{
		DateTime date;
		DateTime.TryParseExact(time, FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
		return date;
	}
}

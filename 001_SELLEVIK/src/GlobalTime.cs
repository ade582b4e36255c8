using System;

/// <summary>
/// The server's times are unix timestamps (seconds, UTC); screens show them in local time.
/// </summary>
public static class GlobalTime
{
	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static DateTime GetLocalDateFromUnixTimestamp(long timestamp)
	{
		return UnixEpoch.AddSeconds(timestamp).ToLocalTime();
	}
}

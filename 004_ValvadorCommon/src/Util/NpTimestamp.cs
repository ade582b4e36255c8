using System;

namespace Valvador.Common.Util
{
  /// <summary>
  /// タイムスタンプ操作クラス
  /// </summary>
  public class NpTimestamp
  {
    /// <summary>
    /// UNIX_EPOCH（1970年1月1日0時0分0秒を表す）
    /// </summary>
    private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// ミリ秒UNIX時間をDateTimeに変換
    /// </summary>
    /// <param name="timestamp">毎秒1000カウントで増えていくタイムスタンプ</param>
    /// <returns>timestamp（毎秒1000カウントで増えていくタイムスタンプ）が表す日時</returns>
    public static DateTime MsTimestampToDateTime(long timestamp)
    {
      // AddMilliseconds throws ArgumentOutOfRangeException if the result falls outside the
      // DateTime range. The result is local time, so 0 gives the epoch shifted by the local
      // offset.
      return UNIX_EPOCH.AddMilliseconds(timestamp).ToLocalTime();
    }

    /// <summary>
    /// UNIXエポック開始からの経過時間を返却
    /// </summary>
    /// <returns>UNIXエポック開始からの経過時間</returns>
    public static long Now()
    {
      // Milliseconds since the epoch in UTC, for example 1000 one second after it.
      return FromDateTime(DateTime.UtcNow);
    }

    /// <summary>
    /// DataTimeをにUNIX時間に変換
    /// </summary>
    /// <param name="dateTime">変換するDateTime</param>
    /// <returns>UNIX時間</returns>
    public static long FromDateTime(DateTime dateTime)
    {
      // A DateTime of Unspecified kind is treated as local by ToUniversalTime. Fractions are
      // truncated, so 1.9 ms gives 1, and times before the epoch give negative values.
      var totalMilliseconds = (dateTime.ToUniversalTime() - UNIX_EPOCH).TotalMilliseconds;
      return (long)totalMilliseconds;
    }
  }
}

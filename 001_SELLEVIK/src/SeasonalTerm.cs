/// <summary>
/// A term in which seasonal monsters appear, from its start to its end (Unix times); two terms
/// with the same start and end are the same term.
/// </summary>
public class SeasonalTerm
{
	public int StartTime { get; private set; }
	public int EndTime { get; private set; }

	public SeasonalTerm(int startTime, int endTime)
	{
		StartTime = startTime;
		EndTime = endTime;
	}

	/// <summary>
	/// The start in local time, in the format given.
	/// </summary>
	public string GetStartTimeString(string format)
	{
		return UIUtil.ConvertUnixTimeToDateTime(StartTime).ToString(format);
	}

	public string GetEndTimeString(string format)
	{
		return UIUtil.ConvertUnixTimeToDateTime(EndTime).ToString(format);
	}

	public override bool Equals(object obj)
	{
		SeasonalTerm other = obj as SeasonalTerm;
		return other != null && other.StartTime == StartTime && other.EndTime == EndTime;
	}

	public override int GetHashCode()
	{
		return StartTime * 31 + EndTime;
	}
}

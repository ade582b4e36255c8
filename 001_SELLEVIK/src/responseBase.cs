/// <summary>
/// Empty common base from which these JSON response parsers derive.
/// </summary>
public class responseBase
{
	public responseBase()
	{
	}
}

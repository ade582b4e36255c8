
/// <summary>
/// The daily events' data as the exchange names it: the value of the asset (a box's content) that
/// opens a daily event.
/// </summary>
public class DailyEventData
{
	public enum ASSET_VALUE
	{
		TTF_TICKET = 1,
	}
}

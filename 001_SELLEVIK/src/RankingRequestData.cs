/// <summary>
/// What the next ranking request asks for (RankingManager.SetupRequestData): the event, the
/// ranking types, the view (own rank, top, border ...), and the page (limit, offset, ranks above
/// and below the player).
/// </summary>
public class RankingRequestData
{
	public int EventId;
	public int EventType;
	public int[] RankingType = new int[] { (int)RankingManager.RankingType.DEFAULT };
	public int ViewType = (int)RankingManager.ViewType.SELFRANK;
	public int Limit = 10;
	public int Offset = 1;
	public int Upper = 5;
	public int Lower = 5;
	public object Option;
}

/// <summary>
/// One heading of the championship's past rankings: the league's title and name, its date text,
/// its round (the round's attribute, 99 or more: none) and segment. {title, name, strdate,
/// roundType, roundValue, segmentId}.
/// </summary>
public class ChampionshipRankingHeadingListData
{
	public string title = string.Empty;
	public string name = string.Empty;
	public string strdate = string.Empty;
	public int roundType;
	public int roundValue;
	public string segmentId = string.Empty;

	public ChampionshipRankingHeadingListData()
	{
	}

	public ChampionshipRankingHeadingListData(JSONObject json)
	{
		title = json.GetString("title", string.Empty);
		name = json.GetString("name", string.Empty);
		strdate = json.GetString("strdate", string.Empty);
		roundType = json.GetInt("roundType", 0);
		roundValue = json.GetInt("roundValue", 0);
		segmentId = json.GetString("segmentId", string.Empty);
	}
}

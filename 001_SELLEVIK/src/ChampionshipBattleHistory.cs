/// <summary>
/// One recent championship battle: the arena battle record, the round it was fought in, the coin
/// it was fought for and the points won or lost ({roundType, coinId, addPt} besides the record).
/// </summary>
public class ChampionshipBattleHistory : PvPHistory
{
	public int RoundType { get; private set; }
	public int m_CoinId { get; private set; }
	public int AddPt { get; private set; }

	public ChampionshipBattleHistory(JSONObject json) : base(json)
	{
		if (json == null || json.IsNull)
		{
			return;
		}
		RoundType = json.GetInt("roundType", 0);
		m_CoinId = json.GetInt("coinId", 0);
		AddPt = json.GetInt("addPt", 0);
	}
}

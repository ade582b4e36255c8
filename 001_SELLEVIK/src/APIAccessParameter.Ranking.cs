
// The rest of APIAccessParameter: the ranking page that RankingManager asks for (API_RANKING_LIST
// and the accesses that carry a ranking with them).
public partial class APIAccessParameter
{
	public RankingRequestData m_RankingRequestData;
}

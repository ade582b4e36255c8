/// <summary>
/// The opponent's arena record in a past battle (the battle detail reply's status): their class
/// and best class, battles, wins and longest winning streak.
/// </summary>
public class PvPHistoryEnemyStatus
{
	public int m_classId;
	public int m_maxClassId;
	public int m_battleCnt;
	public int m_totalWinCnt;
	public int m_maxStraightWinCnt;

	public PvPHistoryEnemyStatus(JSONObject json)
	{
		if (json == null || json.IsNull)
		{
			return;
		}
		m_classId = json.GetInt("classId", 0);
		m_maxClassId = json.GetInt("maxClassId", 0);
		m_battleCnt = json.GetInt("battleCnt", 0);
		m_totalWinCnt = json.GetInt("totalWinCnt", 0);
		m_maxStraightWinCnt = json.GetInt("maxStraightWinCnt", 0);
	}
}

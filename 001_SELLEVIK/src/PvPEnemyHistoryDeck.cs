/// <summary>
/// One monster of the opponent's party in a past arena battle (the battle detail reply's deck):
/// its slot, monster, level, souls and whether its awakening was unlocked (1).
/// </summary>
public class PvPEnemyHistoryDeck
{
	public int m_deckIdx;
	public int m_monsterId;
	public int m_level;
	public int m_souls;
	public int m_unlockFlg;

	public PvPEnemyHistoryDeck(JSONObject json)
	{
		if (json == null || json.IsNull)
		{
			return;
		}
		m_deckIdx = json.GetInt("deckIdx", 0);
		m_monsterId = json.GetInt("monsterId", 0);
		m_level = json.GetInt("level", 0);
		m_souls = json.GetInt("souls", 0);
		m_unlockFlg = json.GetInt("unlockFlg", 0);
	}
}

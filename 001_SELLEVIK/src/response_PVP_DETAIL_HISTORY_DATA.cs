using System.Collections.Generic;

/// <summary>
/// One arena battle of the history in detail: {"deck":[the opponent's monsters], "status":{the
/// opponent's state}}.
/// </summary>
public class response_PVP_DETAIL_HISTORY_DATA : responseBase
{
	public List<PvPEnemyHistoryDeck> m_deck = new List<PvPEnemyHistoryDeck>();
	public PvPHistoryEnemyStatus m_statusData;

	public response_PVP_DETAIL_HISTORY_DATA(JSONObject json)
	{
		if (json == null || json.IsNull)
		{
			return;
		}
		JSONObject deck = json.GetJSONObject("deck");
		if (deck != null)
		{
			for (int i = 0; i < deck.Count; i++)
			{
				m_deck.Add(new PvPEnemyHistoryDeck(deck[i]));
			}
		}
		m_statusData = new PvPHistoryEnemyStatus(json.GetJSONObject("status"));
	}
}

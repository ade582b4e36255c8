/*
 * Parses an arena free pass payload into the pass id, expire and resale times, plus a dictionary
 * of card entries keyed by each card's own pass id. CreateUserArenaFreePassData then copies these
 * four values into a UserArenaFreePassData.
 */
using System.Collections.Generic;

public class response_ARENA_FREE_PASS_DATA : responseBase
{
	public int m_arenaFreePassId;
	public int m_expireTime;
	public int m_resaleTime;
	public Dictionary<int, ArenaFreePass> m_cardData;
	
	public response_ARENA_FREE_PASS_DATA(JSONObject json)
	{
		// With null json every field keeps its default and m_cardData stays null, so
		// CreateUserArenaFreePassData hands over a null CardData.
		if(json != null)
		{
			m_cardData = new Dictionary<int, ArenaFreePass>();
			JSONObject arenaFreePassInfostJson = json.GetJSONObject ("arenaFreePass");
			this.m_arenaFreePassId = arenaFreePassInfostJson.GetInt ("arenaFreePassId");
			this.m_expireTime = arenaFreePassInfostJson.GetInt ("expireTime");
			this.m_resaleTime = arenaFreePassInfostJson.GetInt ("resaleTime");
			
			if(json.HasField("arenaFreePassData"))
			{
				JSONObject arenaFreePassDataJson = json.GetJSONObject ("arenaFreePassData");
				if (arenaFreePassDataJson != null && arenaFreePassDataJson.keys != null)
				{
					foreach (string key in arenaFreePassDataJson.keys)
					{
						ArenaFreePass card = new ArenaFreePass();
						card.ArenaFreePassId = arenaFreePassDataJson[key].GetInt("arenaFreePassId");
						card.Name = arenaFreePassDataJson[key].GetString("name");
						card.Expire = arenaFreePassDataJson[key].GetInt("expire");
						card.Description = arenaFreePassDataJson[key].GetString("description");

						// ribbonColor is optional; when it is absent, RibbonColor keeps whatever
						// value a new ArenaFreePass starts with.
						if (arenaFreePassDataJson[key].HasField("ribbonColor"))
						{
							card.RibbonColor = arenaFreePassDataJson[key].GetInt("ribbonColor");
						}

						// The dictionary key is the arenaFreePassId read from the entry, not the
						// entry's JSON key, and Dictionary.Add throws if two entries share an id.
						m_cardData.Add(card.ArenaFreePassId, card);
					}
				}
			}
		}
	}
	
	public UserArenaFreePassData CreateUserArenaFreePassData()
	{
		return new UserArenaFreePassData()
		{
			ArenaFreePassId		= m_arenaFreePassId,
			ExpireTime		= m_expireTime,
			ResaleTime		= m_resaleTime,
			CardData		= m_cardData,
		};
	}
}

using System.Collections.Generic;

/// <summary>
/// The trophies' texts and icons, as the completion replies list them:
/// "trophyMaster": [{"trophyId", "description", "subDescription", "iconId"}].
/// </summary>
public class EventCompletionTrophyMasterData
{
	private class TrophyMaster
	{
		public string Description;
		public string SubDescription;
		public int IconId;
	}

	private Dictionary<int, TrophyMaster> m_trophies = new Dictionary<int, TrophyMaster>();

	public void Load(JSONObject list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			JSONObject json = list[i];
			TrophyMaster master = new TrophyMaster();
			master.Description = json.GetString("description", string.Empty);
			master.SubDescription = json.GetString("subDescription", string.Empty);
			master.IconId = json.GetInt("iconId", 0);
			m_trophies[json.GetInt("trophyId", 0)] = master;
		}
	}

	public string GetTrophyDescription(int trophyId)
	{
		TrophyMaster master;
		return m_trophies.TryGetValue(trophyId, out master) ? master.Description : string.Empty;
	}

	/// <summary>
	/// A format with the trophy's status value at {0}.
	/// </summary>
	public string GetTrophySubDescription(int trophyId)
	{
		TrophyMaster master;
		return m_trophies.TryGetValue(trophyId, out master) ? master.SubDescription : string.Empty;
	}

	/// <summary>
	/// The icon id, 0 (no icon) for a trophy not listed.
	/// </summary>
	public int GetTrophyIconId(int trophyId)
	{
		TrophyMaster master;
		return m_trophies.TryGetValue(trophyId, out master) ? master.IconId : 0;
	}
}

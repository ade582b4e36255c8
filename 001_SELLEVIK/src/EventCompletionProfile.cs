using System.Collections.Generic;

/// <summary>
/// The player's trophy profile: {"mainMonsterId", "trophyNum", "trophyMax", "clearCount": [...],
/// "clearMax": [...], "groups": [...]}. The clear counts are by rarity slot, as the trophy popup
/// reads them.
/// </summary>
public class EventCompletionProfile
{
	public int MainMonsterId { get; private set; }

	public int CurrentTrophies { get; private set; }

	public int MaxTrophies { get; private set; }

	public int[] ClearedEventCount { get; private set; }

	public int[] ClearedEventMax { get; private set; }

	public List<EventCompletionProfileGroup> ProfileGroups { get; private set; }

	public EventCompletionProfile(JSONObject json)
	{
		MainMonsterId = json.GetInt("mainMonsterId", 0);
		CurrentTrophies = json.GetInt("trophyNum", 0);
		MaxTrophies = json.GetInt("trophyMax", 0);
		ClearedEventCount = json.GetIntArray("clearCount") ?? new int[0];
		ClearedEventMax = json.GetIntArray("clearMax") ?? new int[0];
		ProfileGroups = new List<EventCompletionProfileGroup>();
		JSONObject groups = json.GetJSONObject("groups");
		if (groups != null)
		{
			for (int i = 0; i < groups.Count; i++)
			{
				ProfileGroups.Add(new EventCompletionProfileGroup(groups[i]));
			}
		}
	}

	/// <summary>
	/// Follows the main monster to the form the player now holds, after it evolved.
	/// </summary>
	public void UpdateMainMonsterId()
	{
		UserMonster userMonster = masterDataManager.Instance.userMonster;
		while (MainMonsterId > 0 && userMonster.GetUserMonsterData(MainMonsterId) == null)
		{
			monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData(MainMonsterId);
			if (mmd == null || mmd.NextEvolveMonster == null || mmd.NextEvolveMonster.MonsterId == MainMonsterId)
			{
				return;
			}
			MainMonsterId = mmd.NextEvolveMonster.MonsterId;
		}
	}
}

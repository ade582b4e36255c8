using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Album list of the monsters an event names (for one skill pattern): each monster's icon, in
/// the owned album state when the player has it and in the plain album state when not. Its rows
/// are DRVRowEventMonster.
/// </summary>
public class DrumRollViewEventMonster : DrumRollView
{
	/// <summary>
	/// The list is built by LoadMonsterData, not at start.
	/// </summary>
	protected override void Start()
	{
	}

	public void LoadMonsterData(List<int> monsterIdList)
	{
		List<UIMonsterData> monsters = new List<UIMonsterData>();
		foreach (int monsterId in monsterIdList)
		{
			UIMonsterData owned = MonsterManager.GetMonsterDataByMonsterID(monsterId);
			UIMonsterData entry;
			if (owned != null && owned.data != null)
			{
				entry = new UIMonsterData(owned.data);
				entry.IconState = UIMonsterData.ICON_STATE.ALBUM_OWN_MONSTER;
			}
			else
			{
				entry = new UIMonsterData(0, monsterId);
				entry.IconState = UIMonsterData.ICON_STATE.ALBUM;
			}
			monsters.Add(entry);
		}

		ResetData();
		Data.AddRange(monsters.ConvertAll<object>(m => m));
		PassingParameter = new Dictionary<string, object>();
		PassingParameter.Add("Data", monsters);
		LoadData = null;
		base.Start();
	}
}

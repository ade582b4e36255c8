/*
 * Holds one floor's boss monster ID and its ability list, filled from JSON by
 * SoloTowerInfo.UpdateData.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// フロアごとのデータ
/// </summary>
public class DungeonFloorData
{
    private int bossMonsterId;
	private int floorNum;

	public List<AbilityData> abilityDataList = new List<AbilityData>();

    public DungeonFloorData()
    {

    }

	public int BossMonsterId
	{
		get{ return bossMonsterId; }
		set{ bossMonsterId = value; }
	}

	public int FloorNum
	{
		get{ return floorNum; }
		set{ floorNum = value; }
	}

	/// <summary>
	/// A null argument keeps the current list. Otherwise the list is replaced with one entry per
	/// array element, with missing strings read as "" and a missing iconId as 0.
	/// </summary>
	public void UpdateAbilityData (JSONObject json) {
		if (json == null) return;

		this.abilityDataList = new List<AbilityData>();
		for (int i = 0; i < json.Count; i++) {
			AbilityData data;

			data

				= new AbilityData ();
			data.name = json[i].GetString("name", "");
			data.description = json[i].GetString("description", "");
			data.iconId = json[i].GetInt("iconId", 0);
			data.monsterIds = json[i].GetIntArray("monsterIds");

			this.abilityDataList.Add(data);
		}
	}

	/// <summary>
	/// A struct, so an entry read from abilityDataList is a copy, and changing it leaves the list
	/// as it was.
	/// </summary>
	public struct AbilityData {
		public string name;
		public string description;
		public int iconId;
		public int[] monsterIds;
	}
}

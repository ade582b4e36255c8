/*
 * Keeps a Unity asset's serialized list of six-field growth rows, one of them a string name; rows
 * are appended one at a time and read back as the stored array. Dump formats the rows of the table
 * passed to it as comma-separated lines, logs them and returns them.
 */
using System;
using System.Linq;

using UnityEngine;

using SELLEVIK.Chopin.Script;

public class WeaponGrowthTable : ScriptableObject
{
	[SerializeField]
	protected WeaponGrowthData[] data_list = new WeaponGrowthData[]{};

	public virtual string GetMasterTableName()
	{
		return "weapon_growth_m.csv";
	}

	/// <summary>
	/// Returns the live array. A caller sees rows added later only if it fetches the array again,
	/// because AddData replaces it.
	/// </summary>
	public WeaponGrowthData[] GetAllData { get { return this.data_list; } }
	public void AddData(WeaponGrowthData item)
	{
		Array.Resize(ref data_list, data_list.Length + 1);
		data_list[data_list.Length - 1] = item;
	}

	public string Dump(WeaponGrowthTable table)
	{
		var query = table.GetAllData.Select(x => x);
		string str = string.Empty;
		foreach(var v in query)
		{
			str = str + v.WeaponGrowthId + ",";
			str = str + v.WeaponId + ",";
			str = str + v.Soul + ",";
			// WeaponName is written unquoted, so a comma in it shifts the later columns.
			str = str + v.WeaponName + ",";
			str = str + v.WeaponSkillId + ",";
			str = str + v.Version + "\n";
		}
		str += "\n";
		Debug.Log(str);
		return str;
	}
	[System.Serializable]
	[CpLuaClass("WeaponGrowthData")]
	public class WeaponGrowthData
	{
		public int weapon_growth_id_ = 0;		// WeaponGrowthId
		public int weapon_id_ = 0;		// WeaponId
		public int soul_ = 0;		// Soul
		public string weapon_name_ = string.Empty;		// WeaponName
		public int weapon_skill_id_ = 0;		// WeaponSkillId
		public int version_ = 0;		// Version

		public int WeaponGrowthId { get { return this.weapon_growth_id_; } }
		public int WeaponId { get { return this.weapon_id_; } }
		public int Soul { get { return this.soul_; } }
		public string WeaponName { get { return this.weapon_name_; } }
		public int WeaponSkillId { get { return this.weapon_skill_id_; } }
		public int Version { get { return this.version_; } }
	}
}

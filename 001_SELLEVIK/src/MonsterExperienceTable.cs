/*
 * Keeps monster experience records in a Unity asset: AddData appends to the serialized array,
 * GetAllData returns it, and Dump writes each record's five int fields as a comma-separated line,
 * then a blank line, logs the text and returns it.
 */
using UnityEngine;
using System.Linq;
using SELLEVIK.Chopin.Script;

public class MonsterExperienceTable : ScriptableObject
{
	[SerializeField]
	protected MonsterExperienceData[] data_list = new MonsterExperienceData[0];

	public virtual string GetMasterTableName() { return "monster_experience_m.csv"; }

	public MonsterExperienceData[] GetAllData { get { return this.data_list; } }

	public void AddData(MonsterExperienceData item)
	{
		System.Array.Resize(ref this.data_list, this.data_list.Length + 1);
		this.data_list[ this.data_list.Length - 1 ] = item;
	}

	public string Dump(MonsterExperienceTable table)
	{
		// Dumps the table given as argument, which need not be this instance.
		var list_all_data = from x in table.GetAllData select x;

		string result = string.Empty;

		foreach (var _data in list_all_data)
		{
			// For a record with id 1, type 1, level 2, experience 100 and version 1 the row is
			// 1,1,2,100,1 followed by a newline.
			result += _data.MonsterExperienceId + ",";
			result += _data.ExperienceType + ",";
			result += _data.Level + ",";
			result += _data.ExperienceNum + ",";
			result += _data.Version + "\n";
		}

		result += "\n";

		Debug.Log(result);

		return result;

	}
	[CpLuaClass("MonsterExperienceData")]

	[System.Serializable]
	public class MonsterExperienceData
	{
		public int monster_experience_id_;
		public int experience_type_;
		public int level_;
		public int experience_num_;
		public int version_;

		public int MonsterExperienceId { get { return this.monster_experience_id_; } }
		public int ExperienceType { get { return this.experience_type_; } }
		public int Level { get { return this.level_; } }
		public int ExperienceNum { get { return this.experience_num_; } }
		public int Version { get { return this.version_; } }
	}

}

/*
 * Keeps one Unity asset's list of experience records, each four integers, and grows it one record
 * at a time. Dump turns any table's records into comma-separated lines, logs that text and returns
 * it.
 */
using System;
using System.Linq;

using UnityEngine;

using SELLEVIK.Chopin.Script;

public class UserExperienceTable : ScriptableObject
{
	[SerializeField]
	protected UserExperienceData[] data_list = new UserExperienceData[]{};

	public virtual string GetMasterTableName()
	{
		return "user_experience_m.csv";
	}

	public UserExperienceData[] GetAllData { get { return this.data_list; } }
	public void AddData(UserExperienceData item)
	{
		// Each call copies every existing reference into a new array one slot longer, so the item
		// always lands at the last index.
		Array.Resize(ref data_list, data_list.Length + 1);
		data_list[data_list.Length - 1] = item;
	}

	public string Dump(UserExperienceTable table)
	{
		var query = table.GetAllData.Select(x => x);
		string str = string.Empty;
		foreach(var v in query)
		{
			str = str + v.UserExperienceId + ",";
			str = str + v.Level + ",";
			str = str + v.ExperienceNum + ",";
			str = str + v.Version + "\n";
		}
		str += "\n";
		Debug.Log(str);
		return str;
	}
	[System.Serializable]
	[CpLuaClass("UserExperienceData")]
	public class UserExperienceData
	{
		public int user_experience_id_ = 0;		// UserExperienceId
		public int level_ = 0;		// Level
		public int experience_num_ = 0;		// ExperienceNum
		public int version_ = 0;		// Version

		public int UserExperienceId { get { return this.user_experience_id_; } }
		public int Level { get { return this.level_; } }
		public int ExperienceNum { get { return this.experience_num_; } }
		public int Version { get { return this.version_; } }
	}
}

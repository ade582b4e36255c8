/*
 * Holds the same five columns as the ability-genre table, for skill genres. Rows sit in a
 * serialized array on a Unity asset, are appended one by one and come back as the live array. Dump
 * writes any table's rows as comma-separated lines, logs the text and returns it.
 */
using System;
using System.Linq;

using UnityEngine;

using SELLEVIK.Chopin.Script;

public class WikiSkillGenreTable : ScriptableObject
{
	[SerializeField]
	protected WikiSkillGenreData[] data_list = new WikiSkillGenreData[]{};

	public virtual string GetMasterTableName()
	{
		return "wiki_skill_genre_m.csv";
	}

	public WikiSkillGenreData[] GetAllData { get { return this.data_list; } }
	public void AddData(WikiSkillGenreData item)
	{
		// Array.Resize gives data_list a new array, so an array fetched earlier through GetAllData
		// no longer sees appended rows.
		Array.Resize(ref data_list, data_list.Length + 1);
		data_list[data_list.Length - 1] = item;
	}

	public string Dump(WikiSkillGenreTable table)
	{
		var query = table.GetAllData.Select(x => x);
		string str = string.Empty;
		foreach(var v in query)
		{
			str = str + v.WikiSkillGenreId + ",";
			str = str + v.Name + ",";
			str = str + v.ParentId + ",";
			str = str + v.Priority + ",";
			str = str + v.RelationFlg + "\n";
		}
		// An empty table returns just a newline.
		str += "\n";
		Debug.Log(str);
		return str;
	}
	[System.Serializable]
	[CpLuaClass("WikiSkillGenreData")]
	public class WikiSkillGenreData
	{
		public int wiki_skill_genre_id_ = 0;		// WikiSkillGenreId
		public string name_ = string.Empty;		// Name
		public int parent_id_ = 0;		// ParentId
		public int priority_ = 0;		// Priority
		public int relation_flg_ = 0;		// RelationFlg

		public int WikiSkillGenreId { get { return this.wiki_skill_genre_id_; } }
		public string Name { get { return this.name_; } }
		public int ParentId { get { return this.parent_id_; } }
		public int Priority { get { return this.priority_; } }
		public int RelationFlg { get { return this.relation_flg_; } }
	}
}

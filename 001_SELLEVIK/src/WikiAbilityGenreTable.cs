/*
 * Keeps a Unity asset's serialized array of five-field genre rows, one of them a string name,
 * appended one at a time. Dump lists any table's rows as comma-separated lines, logs them and
 * returns them.
 */
using System;
using System.Linq;

using UnityEngine;

using SELLEVIK.Chopin.Script;

public class WikiAbilityGenreTable : ScriptableObject
{
	[SerializeField]
	protected WikiAbilityGenreData[] data_list = new WikiAbilityGenreData[]{};

	public virtual string GetMasterTableName()
	{
		return "wiki_ability_genre_m.csv";
	}

	public WikiAbilityGenreData[] GetAllData { get { return this.data_list; } }
	public void AddData(WikiAbilityGenreData item)
	{
		Array.Resize(ref data_list, data_list.Length + 1);
		data_list[data_list.Length - 1] = item;
	}

	public string Dump(WikiAbilityGenreTable table)
	{
		// Dump reads its argument, so calling it on one table with another table prints the
		// other's rows.
		var query = table.GetAllData.Select(x => x);
		string str = string.Empty;
		foreach(var v in query)
		{
			str = str + v.WikiAbilityGenreId + ",";
			str = str + v.Name + ",";
			str = str + v.ParentId + ",";
			str = str + v.Priority + ",";
			str = str + v.RelationFlg + "\n";
		}
		str += "\n";
		Debug.Log(str);
		return str;
	}
	[System.Serializable]
	[CpLuaClass("WikiAbilityGenreData")]
	public class WikiAbilityGenreData
	{
		public int wiki_ability_genre_id_ = 0;		// WikiAbilityGenreId
		public string name_ = string.Empty;		// Name
		public int parent_id_ = 0;		// ParentId
		public int priority_ = 0;		// Priority
		public int relation_flg_ = 0;		// RelationFlg

		public int WikiAbilityGenreId { get { return this.wiki_ability_genre_id_; } }
		public string Name { get { return this.name_; } }
		public int ParentId { get { return this.parent_id_; } }
		public int Priority { get { return this.priority_; } }
		public int RelationFlg { get { return this.relation_flg_; } }
	}
}

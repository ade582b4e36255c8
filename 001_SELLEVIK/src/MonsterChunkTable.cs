/*
 * Keeps monster chunk records in a Unity asset: AddData appends to the serialized array,
 * GetAllData returns it, and Dump renders each record as seven comma-separated values per line,
 * adds a blank line, logs the result and returns it.
 */
using UnityEngine;
using System.Linq;
using SELLEVIK.Chopin.Script;

public class MonsterChunkTable : ScriptableObject
{
	[SerializeField]
	protected MonsterChunkData[] data_list = new MonsterChunkData[0];

	public virtual string GetMasterTableName() { return "monster_chunk_m.csv"; }

	public MonsterChunkData[] GetAllData { get { return this.data_list; } }

	public void AddData(MonsterChunkData item)
	{
		// The array is reallocated on every add, so a reference obtained from GetAllData before
		// the call keeps the old contents.
		System.Array.Resize(ref this.data_list, this.data_list.Length + 1);
		this.data_list[ this.data_list.Length - 1 ] = item;
	}

	public string Dump(MonsterChunkTable table)
	{
		var list_all_data = from x in table.GetAllData select x;

		string result = string.Empty;

		foreach (var _data in list_all_data)
		{
			result += _data.MonsterChunkId + ",";
			result += _data.SortId + ",";
			result += _data.Name + ",";
			result += _data.Description + ",";
			result += _data.MonsterId + ",";
			result += _data.NeedNum + ",";
			// A chunk with id 2, sort 10, name A, empty description, monster 7, need 5 and version
			// 1 prints 2,10,A,,7,5,1 and then the newline.
			result += _data.Version;
			result += "\n";
		}

		result += "\n";

		Debug.Log(result);

		return result;

	}
	[CpLuaClass("MonsterChunkData")]

	[System.Serializable]
	public class MonsterChunkData
	{
		public int monster_chunk_id_;
		public int sort_id_;
		public string name_ = string.Empty;
		public string description_ = string.Empty;
		public int monster_id_;
		public int need_num_;
		public int version_;

		public int MonsterChunkId { get { return this.monster_chunk_id_; } }
		public int SortId { get { return this.sort_id_; } }
		public string Name { get { return this.name_; } }
		public string Description { get { return this.description_; } }
		public int MonsterId { get { return this.monster_id_; } }
		public int NeedNum { get { return this.need_num_; } }
		public int Version { get { return this.version_; } }
	}

}

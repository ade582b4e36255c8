/*
 * Keeps genre grep records in a Unity asset: AddData appends to the serialized data_list,
 * GetAllData hands the array out, and Dump renders one comma-separated row per record in field
 * order, logs it and returns it.
 */
using UnityEngine;
using System.Linq;
using SELLEVIK.Chopin.Script;

public class GenreGrepTable : ScriptableObject
{
	[SerializeField]
	protected GenreGrepData[] data_list = new GenreGrepData[0];

	public virtual string GetMasterTableName() { return "genre_grep_m.csv"; }

	/// <summary>
	/// Returns the stored array itself, so changing a record through it changes the table.
	/// </summary>
	public GenreGrepData[] GetAllData { get { return this.data_list; } }

	public void AddData(GenreGrepData item)
	{
		// Every call allocates an array one longer and copies the records over, so an array taken
		// earlier from GetAllData will not see the new item.
		System.Array.Resize(ref this.data_list, this.data_list.Length + 1);
		this.data_list[ this.data_list.Length - 1 ] = item;
	}

	public string Dump(GenreGrepTable table)
	{
		var list_all_data = from x in table.GetAllData select x;

		string result = string.Empty;

		foreach (var _data in list_all_data)
		{
			result += _data.GenreGrepId + ",";
			result += _data.Type + ",";
			result += _data.ArvalBytype + ",";
			result += _data.Name + ",";
			result += _data.Sort + "\n";
		}

		result += "\n";

		Debug.Log(result);

		return result;

	}
	[CpLuaClass("GenreGrepData")]

	[System.Serializable]
	public class GenreGrepData
	{
		public int genre_grep_id_;
		public int type_;
		public string arval_bytype_ = string.Empty;
		public string name_ = string.Empty;
		public int sort_;

		public int GenreGrepId { get { return this.genre_grep_id_; } }
		public int Type { get { return this.type_; } }
		public string ArvalBytype { get { return this.arval_bytype_; } }
		public string Name { get { return this.name_; } }
		public int Sort { get { return this.sort_; } }
	}

}

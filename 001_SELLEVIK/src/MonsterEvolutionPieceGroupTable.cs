/*
 * Keeps monster evolution piece group records in a Unity asset, five int columns each. AddData
 * extends the serialized array by one, GetAllData returns it, and Dump logs and returns one
 * comma-separated row per record followed by a blank line.
 */
using UnityEngine;
using System.Linq;
using SELLEVIK.Chopin.Script;

public class MonsterEvolutionPieceGroupTable : ScriptableObject
{
	[SerializeField]
	protected MonsterEvolutionPieceGroupData[] data_list = new MonsterEvolutionPieceGroupData[0];

	public virtual string GetMasterTableName() { return "monster_evolution_piece_group_m.csv"; }

	public MonsterEvolutionPieceGroupData[] GetAllData { get { return this.data_list; } }

	public void AddData(MonsterEvolutionPieceGroupData item)
	{
		System.Array.Resize(ref this.data_list, this.data_list.Length + 1);
		this.data_list[ this.data_list.Length - 1 ] = item;
	}

	public string Dump(MonsterEvolutionPieceGroupTable table)
	{
		// Rows appear in array order. A record with values 1, 3, 20, 2 and version 1 produces
		// 1,3,20,2,1 plus a newline; an empty table produces only a newline.
		var list_all_data = from x in table.GetAllData select x;

		string result = string.Empty;

		foreach (var _data in list_all_data)
		{
			result += _data.MonsterEvolutionPieceGroupId + ",";
			result += _data.GroupId + ",";
			result += _data.MonsterEvolutionPieceId + ",";
			result += _data.Num + ",";
			result += _data.Version + "\n";
		}

		result += "\n";

		Debug.Log(result);

		return result;

	}
	[CpLuaClass("MonsterEvolutionPieceGroupData")]

	[System.Serializable]
	public class MonsterEvolutionPieceGroupData
	{
		/// <summary>
		/// Every field is an int, so a fresh record dumps as 0,0,0,0,0.
		/// </summary>
		public int monster_evolution_piece_group_id_;
		public int group_id_;
		public int monster_evolution_piece_id_;
		public int num_;
		public int version_;

		public int MonsterEvolutionPieceGroupId { get { return this.monster_evolution_piece_group_id_; } }
		public int GroupId { get { return this.group_id_; } }
		public int MonsterEvolutionPieceId { get { return this.monster_evolution_piece_id_; } }
		public int Num { get { return this.num_; } }
		public int Version { get { return this.version_; } }
	}

}

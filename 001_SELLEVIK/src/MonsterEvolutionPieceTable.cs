/*
 * Keeps monster evolution piece records in a Unity asset. AddData copies the serialized array into
 * one a slot longer and fills the last slot, GetAllData returns that array, and Dump writes each
 * record's seven fields as a comma-separated line, ends with a blank line, logs it and returns it.
 */
using UnityEngine;
using System.Linq;
using SELLEVIK.Chopin.Script;

public class MonsterEvolutionPieceTable : ScriptableObject
{
	[SerializeField]
	protected MonsterEvolutionPieceData[] data_list = new MonsterEvolutionPieceData[0];

	public virtual string GetMasterTableName() { return "monster_evolution_piece_m.csv"; }

	public MonsterEvolutionPieceData[] GetAllData { get { return this.data_list; } }

	public void AddData(MonsterEvolutionPieceData item)
	{
		System.Array.Resize(ref this.data_list, this.data_list.Length + 1);
		this.data_list[ this.data_list.Length - 1 ] = item;
	}

	public string Dump(MonsterEvolutionPieceTable table)
	{
		var list_all_data = from x in table.GetAllData select x;

		string result = string.Empty;

		foreach (var _data in list_all_data)
		{
			// A piece with id 8, name P, rank 2, attribute 1, tribe 3, crystal count 50 and
			// version 1 dumps as 8,P,2,1,3,50,1 and a newline.
			result += _data.MonsterEvolutionPieceId + ",";
			result += _data.Name + ",";
			result += _data.Rank + ",";
			result += _data.Attribute + ",";
			result += _data.Tribe + ",";
			result += _data.ExchangeCrystalNum + ",";
			result += _data.Version + "\n";
		}

		result += "\n";

		Debug.Log(result);

		return result;

	}
	[CpLuaClass("MonsterEvolutionPieceData")]

	[System.Serializable]
	public class MonsterEvolutionPieceData
	{
		public int monster_evolution_piece_id_;
		/// <summary>
		/// Name starts empty, so an unfilled record prints nothing between the first two commas.
		/// </summary>
		public string name_ = string.Empty;
		public int rank_;
		public int attribute_;
		public int tribe_;
		public int exchange_crystal_num_;
		public int version_;

		public int MonsterEvolutionPieceId { get { return this.monster_evolution_piece_id_; } }
		public string Name { get { return this.name_; } }
		public int Rank { get { return this.rank_; } }
		public int Attribute { get { return this.attribute_; } }
		public int Tribe { get { return this.tribe_; } }
		public int ExchangeCrystalNum { get { return this.exchange_crystal_num_; } }
		public int Version { get { return this.version_; } }
	}

}

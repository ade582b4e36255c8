/*
 * Keeps material records in a Unity asset, appended by AddData to the serialized array that
 * GetAllData returns. Dump writes each record as nine comma-separated values in field order, one
 * line per record, then logs and returns the text.
 */
using UnityEngine;
using System.Linq;
using SELLEVIK.Chopin.Script;

public class MaterialTable : ScriptableObject
{
	[SerializeField]
	protected MaterialData[] data_list = new MaterialData[0];

	public virtual string GetMasterTableName() { return "material_m.csv"; }

	public MaterialData[] GetAllData { get { return this.data_list; } }

	public void AddData(MaterialData item)
	{
		// Resizing copies the records into a new array, so earlier results of GetAllData stay at
		// the old length.
		System.Array.Resize(ref this.data_list, this.data_list.Length + 1);
		this.data_list[ this.data_list.Length - 1 ] = item;
	}

	public string Dump(MaterialTable table)
	{
		var list_all_data = from x in table.GetAllData select x;

		string result = string.Empty;

		// Rows follow array order, which is the order AddData was called. A record with id 5, type
		// 2, name Ore, rank 1, attribute 3, tribe 0, empty description, group 12 and version 1
		// becomes 5,2,Ore,1,3,0,,12,1 followed by a newline.
		foreach (var _data in list_all_data)
		{
			result += _data.MaterialId + ",";
			result += _data.Type + ",";
			result += _data.Name + ",";
			result += _data.Rank + ",";
			result += _data.Attribute + ",";
			result += _data.Tribe + ",";
			result += _data.Description + ",";
			result += _data.EvolutionPieceGroupId + ",";
			result += _data.Version + "\n";
		}

		result += "\n";

		Debug.Log(result);

		return result;

	}
	[CpLuaClass("MaterialData")]

	[System.Serializable]
	public class MaterialData
	{
		public int material_id_;
		public int type_;
		public string name_ = string.Empty;
		public int rank_;
		public int attribute_;
		public int tribe_;
		public string description_ = string.Empty;
		public int evolution_piece_group_id_;
		public int version_;

		public int MaterialId { get { return this.material_id_; } }
		public int Type { get { return this.type_; } }
		public string Name { get { return this.name_; } }
		public int Rank { get { return this.rank_; } }
		public int Attribute { get { return this.attribute_; } }
		public int Tribe { get { return this.tribe_; } }
		public string Description { get { return this.description_; } }
		public int EvolutionPieceGroupId { get { return this.evolution_piece_group_id_; } }
		public int Version { get { return this.version_; } }
	}

}

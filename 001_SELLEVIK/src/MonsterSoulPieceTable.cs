/*
 * Keeps the soul piece rows in a serialized array. GetAllData returns that array, and AddData
 * appends rows in call order, growing the array by one each time.
 */
using UnityEngine;
using SELLEVIK.Chopin.Script;

/// <summary>
/// Table asset of the monster soul pieces (seeds): name, rank, attribute, tribe and the world they
/// drop in.
/// </summary>
public class MonsterSoulPieceTable : ScriptableObject
{
	[SerializeField]
	protected MonsterSoulPieceData[] data_list = new MonsterSoulPieceData[0];

	public MonsterSoulPieceData[] GetAllData { get { return this.data_list; } }

	[CpLuaClass("MonsterSoulPieceData")]
	[System.Serializable]
	public class MonsterSoulPieceData
	{
		public int monster_soul_piece_id_;
		public string name_ = string.Empty;
		public int rank_;
		public int attribute_;
		public int tribe_;
		public int world_id_;
		public int version_;

		public int MonsterSoulPieceId { get { return this.monster_soul_piece_id_; } }
		public string Name { get { return this.name_; } }
		public int Rank { get { return this.rank_; } }
		public int Attribute { get { return this.attribute_; } }
		public int Tribe { get { return this.tribe_; } }
		public int WorldId { get { return this.world_id_; } }
		public int Version { get { return this.version_; } }
	}

	/// <summary>
	/// Returns a fixed CSV name, and being virtual, a subclass may override it.
	/// </summary>
	public virtual string GetMasterTableName()
	{
		return "monster_soul_piece_m.csv";
	}

	public void AddData(MonsterSoulPieceData item)
	{
		// Each call copies every row into a new array, so adding n rows one at a time copies about
		// n*n/2 rows in all. Callers holding the old array keep its old length.
		System.Array.Resize(ref this.data_list, this.data_list.Length + 1);
		this.data_list[this.data_list.Length - 1] = item;
	}
}

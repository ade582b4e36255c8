/*
 * Keeps the soul berry rows in a serialized array that starts empty. GetAllData returns that array
 * itself, and AddData appends one row per call, so rows stay in the order they were added.
 */
using UnityEngine;
using SELLEVIK.Chopin.Script;

/// <summary>
/// Table asset of the monster soul berries: name, description, rank, the souls one berry gives,
/// attribute and tribe.
/// </summary>
public class MonsterSoulBerryTable : ScriptableObject
{
	[SerializeField]
	protected MonsterSoulBerryData[] data_list = new MonsterSoulBerryData[0];

	public MonsterSoulBerryData[] GetAllData { get { return this.data_list; } }

	[CpLuaClass("MonsterSoulBerryData")]
	[System.Serializable]
	public class MonsterSoulBerryData
	{
		public int monster_soul_berry_id_;
		public string name_ = string.Empty;
		public string description_ = string.Empty;
		public int rank_;
		public int soul_;
		public int attribute_;
		public int tribe_;
		public int version_;

		public int MonsterSoulBerryId { get { return this.monster_soul_berry_id_; } }
		public string Name { get { return this.name_; } }
		public string Description { get { return this.description_; } }
		public int Rank { get { return this.rank_; } }
		public int Soul { get { return this.soul_; } }
		public int Attribute { get { return this.attribute_; } }
		public int Tribe { get { return this.tribe_; } }
		public int Version { get { return this.version_; } }
	}

	/// <summary>
	/// Virtual, so a subclass can return another file name. Here it is a fixed CSV name.
	/// </summary>
	public virtual string GetMasterTableName()
	{
		return "monster_soul_berry_m.csv";
	}

	public void AddData(MonsterSoulBerryData item)
	{
		// Array.Resize builds a new array one longer and copies the rows into it. An array got
		// earlier from GetAllData therefore does not see the new row. A null item is stored as
		// given.
		System.Array.Resize(ref this.data_list, this.data_list.Length + 1);
		this.data_list[this.data_list.Length - 1] = item;
	}
}

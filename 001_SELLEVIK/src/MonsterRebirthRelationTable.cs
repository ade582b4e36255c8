using UnityEngine;
using SELLEVIK.Chopin.Script;

/// <summary>
/// Table asset of what a monster category needs before it can be reborn: for a base category,
/// each needed category with the kind of need (NeedType) and the amount (NeedValue).
/// </summary>
public class MonsterRebirthRelationTable : ScriptableObject
{
	/// <summary>
	/// What a record's NeedValue counts: souls, level, or evolution step of the needed monster.
	/// </summary>
	public enum NeedType
	{
		SOULS = 1,
		LEVEL = 2,
		EVOLUTION = 3,
	}

	[SerializeField]
	protected MonsterRebirthRelationData[] data_list = new MonsterRebirthRelationData[0];

	public MonsterRebirthRelationData[] GetAllData { get { return this.data_list; } }

	[CpLuaClass("MonsterRebirthRelationData")]

	[System.Serializable]
	public class MonsterRebirthRelationData
	{
		public int monster_rebirth_relation_id_;
		public int base_monster_category_id_;
		public int target_type_;
		public int need_monster_category_id_;
		public int idx_;
		public string relation_ = string.Empty;
		public int need_type_;
		public int need_value_;
		public int version_;

		public int MonsterRebirthRelationId { get { return this.monster_rebirth_relation_id_; } }
		public int BaseMonsterCategoryId { get { return this.base_monster_category_id_; } }
		public int TargetType { get { return this.target_type_; } }
		public int NeedMonsterCategoryId { get { return this.need_monster_category_id_; } }
		public int Idx { get { return this.idx_; } }
		public string Relation { get { return this.relation_; } }
		public int NeedType { get { return this.need_type_; } }
		public int NeedValue { get { return this.need_value_; } }
		public int Version { get { return this.version_; } }
	}

}

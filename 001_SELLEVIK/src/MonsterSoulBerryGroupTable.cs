using UnityEngine;
using SELLEVIK.Chopin.Script;

/// <summary>
/// Table asset of the soul berry groups: each row puts one soul berry in a group.
/// </summary>
public class MonsterSoulBerryGroupTable : ScriptableObject
{
	[SerializeField]
	protected MonsterSoulBerryGroupData[] data_list = new MonsterSoulBerryGroupData[0];

	public MonsterSoulBerryGroupData[] GetAllData { get { return this.data_list; } }

	[CpLuaClass("MonsterSoulBerryGroupData")]

	[System.Serializable]
	public class MonsterSoulBerryGroupData
	{
		public int monster_soul_berry_group_id_;
		public int group_id_;
		public int monster_soul_berry_id_;
		public int version_;

		public int MonsterSoulBerryGroupId { get { return this.monster_soul_berry_group_id_; } }
		public int GroupId { get { return this.group_id_; } }
		public int MonsterSoulBerryId { get { return this.monster_soul_berry_id_; } }
		public int Version { get { return this.version_; } }
	}

}

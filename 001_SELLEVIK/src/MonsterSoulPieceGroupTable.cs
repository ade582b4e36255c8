using UnityEngine;
using SELLEVIK.Chopin.Script;

/// <summary>
/// Table asset of the soul piece groups: each row puts a number (Num) of one soul piece, worth
/// Souls souls, in a group.
/// </summary>
public class MonsterSoulPieceGroupTable : ScriptableObject
{
	[SerializeField]
	protected MonsterSoulPieceGroupData[] data_list = new MonsterSoulPieceGroupData[0];

	public MonsterSoulPieceGroupData[] GetAllData { get { return this.data_list; } }

	[CpLuaClass("MonsterSoulPieceGroupData")]

	[System.Serializable]
	public class MonsterSoulPieceGroupData
	{
		public int monster_soul_piece_group_id_;
		public int group_id_;
		public int souls_;
		public int monster_soul_piece_id_;
		public int num_;
		public int version_;

		public int MonsterSoulPieceGroupId { get { return this.monster_soul_piece_group_id_; } }
		public int GroupId { get { return this.group_id_; } }
		public int Souls { get { return this.souls_; } }
		public int MonsterSoulPieceId { get { return this.monster_soul_piece_id_; } }
		public int Num { get { return this.num_; } }
		public int Version { get { return this.version_; } }
	}

}

/*
 * Holds the rows of the monster evolution master table inside a Unity asset. Each row gives a
 * monster, up to five material id and count pairs, an orb cost and record metadata.
 * GetMasterTableName names the CSV the rows belong to, and AddData appends rows one at a time to
 * the serialized array that GetAllData exposes.
 */
using UnityEngine;



public class MonsterEvolutionTable : ScriptableObject {
	/// <summary>
	/// Serializable so that Unity stores the public fields in the asset; the properties are
	/// read-only views of them.
	/// </summary>
	[System.Serializable]
	public class MonsterEvolutionData {
		public int monster_evolution_id_;
		public int monster_id_;
		public int material_id1_;
		public int material_num1_;
		public int material_id2_;
		public int material_num2_;
		public int material_id3_;
		public int material_num3_;
		public int material_id4_;
		public int material_num4_;
		public int material_id5_;
		public int material_num5_;
		public int need_orb_;
        public string create_time_ = string.Empty;
        public int version_;
        public int create_user_id_;
        public string update_time_ = string.Empty;
        public int update_user_id_;
        public int delete_flg_;

		public int MonsterEvolutionId { get {return monster_evolution_id_;} }
		public int MonsterId { get {return monster_id_;} }
		public int MaterialId1 { get {return material_id1_;} }
		public int MaterialNum1 { get {return material_num1_;} }
		public int MaterialId2 { get {return material_id2_;} }
		public int MaterialNum2 { get {return material_num2_;} }
		public int MaterialId3 { get {return material_id3_;} }
		public int MaterialNum3 { get {return material_num3_;} }
		public int MaterialId4 { get {return material_id4_;} }
		public int MaterialNum4 { get {return material_num4_;} }
		public int MaterialId5 { get {return material_id5_;} }
		public int MaterialNum5 { get {return material_num5_;} }
		public int NeedOrb { get {return need_orb_;} }
		public int Version { get {return version_;} }
        public string CreateTime { get { return create_time_; } }
        public int CreateUserId { get { return create_user_id_; } }
        public string UpdateTime { get { return update_time_; } }
        public int UpdateUserId { get { return update_user_id_; } }
        public int DeleteFlg { get { return delete_flg_; } }
	}
	/// <summary>
	/// Starts as an empty array so that AddData can resize it from the first call.
	/// </summary>
	[SerializeField]
	protected MonsterEvolutionData[] data_list = new MonsterEvolutionData[0];

	/// <summary>
	/// Virtual, so a subclass can name another file.
	/// </summary>
	public virtual string GetMasterTableName() { return "monster_evolution_m.csv"; }
	/// <summary>
	/// Returns the live array, so any changes made through it change the asset's rows.
	/// </summary>
	public MonsterEvolutionData[] GetAllData { get { return data_list; } }

	/// <summary>
	/// Grows the array by one and stores item in the last slot. Every call copies all existing
	/// rows, so adding n rows costs on the order of n² copies; for example, 3 rows become 4 with
	/// item at index 3.
	/// </summary>
	public void AddData( MonsterEvolutionData item ) {
		System.Array.Resize( ref data_list, data_list.Length + 1 );
		data_list[data_list.Length - 1] = item;
	}


}

/*
 * Stores the rows of the world-stage drop master table in a Unity asset: stage, asset category,
 * value, count and lot, plus record metadata. AddData appends to the serialized array that
 * GetAllData returns.
 */
using UnityEngine;



public class WorldStageDropTable : ScriptableObject {
	[System.Serializable]
	public class WorldStageDropData {
		public int world_stage_drop_id_;
		public int world_stage_id_;
		public int asset_category_;
		public int asset_value_;
		public int asset_num_;
		public int lot_;
        public string create_time_ = string.Empty;
        public int version_;
        public int create_user_id_;
        public string update_time_ = string.Empty;
        public int update_user_id_;
        public int delete_flg_;

		public int WorldStageDropId { get {return world_stage_drop_id_;} }
		public int WorldStageId { get {return world_stage_id_;} }
		public int AssetCategory { get {return asset_category_;} }
		public int AssetValue { get {return asset_value_;} }
		public int AssetNum { get {return asset_num_;} }
		public int Lot { get {return lot_;} }
		public int Version { get {return version_;} }
        public string CreateTime { get { return create_time_; } }
        public int CreateUserId { get { return create_user_id_; } }
        public string UpdateTime { get { return update_time_; } }
        public int UpdateUserId { get { return update_user_id_; } }
        public int DeleteFlg { get { return delete_flg_; } }
	}
	/// <summary>
	/// Starts empty so that the first AddData can resize it.
	/// </summary>
	[SerializeField]
	protected WorldStageDropData[] data_list = new WorldStageDropData[0];

	public virtual string GetMasterTableName() { return "world_stage_drop_m.csv"; }
	/// <summary>
	/// Hands out the live array, not a copy.
	/// </summary>
	public WorldStageDropData[] GetAllData { get { return data_list; } }

	/// <summary>
	/// Each call copies every row into an array one longer and puts item last; for example, 2 rows
	/// become 3 with item at index 2.
	/// </summary>
	public void AddData( WorldStageDropData item ) {
		System.Array.Resize( ref data_list, data_list.Length + 1 );
		data_list[data_list.Length - 1] = item;
	}


}

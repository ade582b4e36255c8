using UnityEngine;

using SELLEVIK.Chopin.Script;

/// <summary>
/// Holds the stage chunk rows: the pieces a stage can drop, with their asset and lot.
/// </summary>
public class WorldStageChunkTable : ScriptableObject
{
	[SerializeField]
	protected WorldStageChunkData[] data_list = new WorldStageChunkData[]{};

	public WorldStageChunkData[] GetAllData { get { return this.data_list; } }

	[System.Serializable]
	[CpLuaClass("WorldStageChunkData")]
	public class WorldStageChunkData
	{
		public int world_stage_chunk_id_ = 0;		// WorldStageChunkId
		public int world_stage_id_ = 0;		// WorldStageId
		public int asset_category_ = 0;		// AssetCategory
		public int asset_value_ = 0;		// AssetValue
		public int asset_num_ = 0;		// AssetNum
		public int lot_ = 0;		// Lot
		public int version_ = 0;		// Version

		public int WorldStageChunkId { get { return this.world_stage_chunk_id_; } }
		public int WorldStageId { get { return this.world_stage_id_; } }
		public int AssetCategory { get { return this.asset_category_; } }
		public int AssetValue { get { return this.asset_value_; } }
		public int AssetNum { get { return this.asset_num_; } }
		public int Lot { get { return this.lot_; } }
		public int Version { get { return this.version_; } }
	}
}

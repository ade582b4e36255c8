using UnityEngine;
using SELLEVIK.Chopin.Script;

/// <summary>
/// Table asset of the player's upgrade levels: for each level, the asset (category, value, count)
/// it costs.
/// </summary>
public class UserEnhanceTable : ScriptableObject
{
	[SerializeField]
	protected UserEnhanceData[] data_list = new UserEnhanceData[0];

	public UserEnhanceData[] GetAllData { get { return this.data_list; } }

	[CpLuaClass("UserEnhanceData")]

	[System.Serializable]
	public class UserEnhanceData
	{
		public int user_enhance_id_;
		public int level_;
		public int asset_category_id_;
		public int asset_value_;
		public int asset_num_;
		public int version_;

		public int UserEnhanceId { get { return this.user_enhance_id_; } }
		public int Level { get { return this.level_; } }
		public int AssetCategoryId { get { return this.asset_category_id_; } }
		public int AssetValue { get { return this.asset_value_; } }
		public int AssetNum { get { return this.asset_num_; } }
		public int Version { get { return this.version_; } }
	}

}

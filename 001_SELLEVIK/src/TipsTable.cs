using UnityEngine;

using SELLEVIK.Chopin.Script;

/// <summary>
/// Holds the tips rows shown on loading screens, stage hints and gimmick icons.
/// </summary>
public class TipsTable : ScriptableObject
{
	[SerializeField]
	protected TipsData[] data_list = new TipsData[]{};

	public TipsData[] GetAllData { get { return this.data_list; } }

	/// <summary>
	/// Which screen a tip is shown on (the CategoryId column).
	/// </summary>
	public enum TipUIType
	{
		TuToWorld = 1,		// ワールドマップのチュートリアル
	}

	[System.Serializable]
	[CpLuaClass("TipsData")]
	public class TipsData
	{
		public int tips_id_ = 0;		// TipsId
		public int category_id_ = 0;		// CategoryId
		public int attribute_ = 0;		// Attribute
		public int world_stage_id_ = 0;		// WorldStageId
		public string search_key_ = string.Empty;		// SearchKey
		public string image_path_ = string.Empty;		// ImagePath
		public int icon_id_ = 0;		// IconId
		public int next_tips_id_ = 0;		// NextTipsId
		public int priority_ = 0;		// Priority
		public int skill_type_ = 0;		// SkillType
		public string description_ = string.Empty;		// Description
		public int hidden_ = 0;		// Hidden

		public int TipsId { get { return this.tips_id_; } }
		public int CategoryId { get { return this.category_id_; } }
		public int Attribute { get { return this.attribute_; } }
		public int WorldStageId { get { return this.world_stage_id_; } }
		public string SearchKey { get { return this.search_key_; } }
		public string ImagePath { get { return this.image_path_; } }
		public int IconId { get { return this.icon_id_; } }
		public int NextTipsId { get { return this.next_tips_id_; } }
		public int Priority { get { return this.priority_; } }
		public int SkillType { get { return this.skill_type_; } }
		public string Description { get { return this.description_; } }
		public int Hidden { get { return this.hidden_; } }
	}
}

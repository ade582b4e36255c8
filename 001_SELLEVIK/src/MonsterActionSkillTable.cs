/*
 * Keeps monster action skill records, forty-six values each, in a Unity asset. AddData appends a
 * record to the serialized data_list, GetAllData returns that same array to callers, and Dump
 * walks it in array order. Dump writes every field of a record as one comma-separated line in
 * declaration order, then a blank line, before logging and returning the whole text.
 * GetMasterTableName returns the CSV file name for this table and can be overridden.
 */
using UnityEngine;
using System.Linq;
using SELLEVIK.Chopin.Script;

public class MonsterActionSkillTable : ScriptableObject
{
	/// <summary>
	/// Starts as an empty array, not null, so GetAllData, AddData and Dump work on a fresh asset
	/// without checks.
	/// </summary>
	[SerializeField]
	protected MonsterActionSkillData[] data_list = new MonsterActionSkillData[0];

	/// <summary>
	/// Virtual, so a subclass can return another file name; this class returns a fixed name.
	/// </summary>
	public virtual string GetMasterTableName() { return "monster_action_skill_m.csv"; }

	/// <summary>
	/// Hands out the stored array itself, not a copy; changing a record through it changes the
	/// table, and the array is replaced on the next AddData.
	/// </summary>
	public MonsterActionSkillData[] GetAllData { get { return this.data_list; } }

	public void AddData(MonsterActionSkillData item)
	{
		// Each call allocates an array one longer and copies every existing record, so adding
		// three records one by one copies 0, then 1, then 2 references; the new item lands in the
		// last slot.
		System.Array.Resize(ref this.data_list, this.data_list.Length + 1);
		this.data_list[ this.data_list.Length - 1 ] = item;
	}

	public string Dump(MonsterActionSkillTable table)
	{
		// The query selects each record unchanged, so rows come out in array order, which is the
		// order of AddData calls.
		var list_all_data = from x in table.GetAllData select x;

		// An empty table skips the loop and returns just the final newline.
		string result = string.Empty;

		foreach (var _data in list_all_data)
		{
			// Each row writes all forty-six fields in the order they are declared below, separated
			// by forty-five commas.
			result += _data.MonsterActionSkillId + ",";
			result += _data.Name + ",";
			result += _data.Description + ",";
			result += _data.SkillLargeGroupId + ",";
			result += _data.SkillGroupId + ",";
			result += _data.IconId + ",";
			result += _data.IconText + ",";
			result += _data.CutinType + ",";
			result += _data.AnimationId + ",";
			result += _data.AnimationLevel + ",";
			result += _data.Type + ",";
			result += _data.SkillAttribute + ",";
			result += _data.TargetType + ",";
			result += _data.Width + ",";
			result += _data.Height + ",";
			result += _data.PuzzleParam + ",";
			result += _data.ChargeTurn + ",";
			result += _data.LimitNum + ",";
			result += _data.Num + ",";
			result += _data.TargetAttribute + ",";
			result += _data.SubTargetAttribute + ",";
			result += _data.TargetTribe + ",";
			result += _data.ResultAttribute + ",";
			result += _data.ResultDetail + ",";
			result += _data.Turn + ",";
			result += _data.Rate + ",";
			result += _data.Point + ",";
			result += _data.ChainAddPoint + ",";
			result += _data.SpecialConditionType + ",";
			result += _data.SpecialConditionValue + ",";
			// The option, arena and search columns follow the target, result and point columns in
			// the same order as the fields.
			result += _data.OptionTargetType + ",";
			result += _data.OptionTargetAttribute + ",";
			result += _data.OptionTargetTribe + ",";
			result += _data.OptionResultAttribute + ",";
			result += _data.OptionTurn + ",";
			result += _data.OptionRate + ",";
			result += _data.OptionPoint + ",";
			result += _data.OptionChainAddPoint + ",";
			result += _data.ArenaPoint + ",";
			result += _data.ArenaChainAddPoint + ",";
			result += _data.ArenaOptionPoint + ",";
			result += _data.ArenaOptionChainAddPoint + ",";
			result += _data.SearchGroup1 + ",";
			result += _data.SearchGroup2 + ",";
			result += _data.MonsterActionSkillPuzzleParamGroupId + ",";
			// Version ends the row with a newline instead of a comma, so three records give three
			// lines plus the blank one added after the loop, four newlines in all.
			result += _data.Version + "\n";
		}

		result += "\n";

		// The text is logged in full before it is returned, so a large table produces one long log
		// entry.
		Debug.Log(result);

		return result;

	}
	[CpLuaClass("MonsterActionSkillData")]

	[System.Serializable]
	public class MonsterActionSkillData
	{
		/// <summary>
		/// Fields are public and serializable so the asset stores them; a record made with new has
		/// zero for every int and an empty string for name, description, icon_text and
		/// puzzle_param.
		/// </summary>
		public int monster_action_skill_id_;
		public string name_ = string.Empty;
		public string description_ = string.Empty;
		public int skill_large_group_id_;
		public int skill_group_id_;
		public int icon_id_;
		public string icon_text_ = string.Empty;
		public int cutin_type_;
		public int animation_id_;
		public int animation_level_;
		public int type_;
		public int skill_attribute_;
		public int target_type_;
		public int width_;
		public int height_;
		public string puzzle_param_ = string.Empty;
		public int charge_turn_;
		public int limit_num_;
		public int num_;
		public int target_attribute_;
		public int sub_target_attribute_;
		public int target_tribe_;
		public int result_attribute_;
		public int result_detail_;
		public int turn_;
		public int rate_;
		public int point_;
		public int chain_add_point_;
		public int special_condition_type_;
		public int special_condition_value_;
		public int option_target_type_;
		public int option_target_attribute_;
		public int option_target_tribe_;
		public int option_result_attribute_;
		public int option_turn_;
		public int option_rate_;
		public int option_point_;
		public int option_chain_add_point_;
		public int arena_point_;
		public int arena_chain_add_point_;
		public int arena_option_point_;
		public int arena_option_chain_add_point_;
		public int search_group1_;
		public int search_group2_;
		public int monster_action_skill_puzzle_param_group_id_;
		public int version_;

		/// <summary>
		/// Read-only properties return the fields directly; writing a value goes through the public
		/// fields.
		/// </summary>
		public int MonsterActionSkillId { get { return this.monster_action_skill_id_; } }
		public string Name { get { return this.name_; } }
		public string Description { get { return this.description_; } }
		public int SkillLargeGroupId { get { return this.skill_large_group_id_; } }
		public int SkillGroupId { get { return this.skill_group_id_; } }
		public int IconId { get { return this.icon_id_; } }
		public string IconText { get { return this.icon_text_; } }
		public int CutinType { get { return this.cutin_type_; } }
		public int AnimationId { get { return this.animation_id_; } }
		public int AnimationLevel { get { return this.animation_level_; } }
		public int Type { get { return this.type_; } }
		public int SkillAttribute { get { return this.skill_attribute_; } }
		public int TargetType { get { return this.target_type_; } }
		public int Width { get { return this.width_; } }
		public int Height { get { return this.height_; } }
		public string PuzzleParam { get { return this.puzzle_param_; } }
		public int ChargeTurn { get { return this.charge_turn_; } }
		public int LimitNum { get { return this.limit_num_; } }
		public int Num { get { return this.num_; } }
		public int TargetAttribute { get { return this.target_attribute_; } }
		public int SubTargetAttribute { get { return this.sub_target_attribute_; } }
		public int TargetTribe { get { return this.target_tribe_; } }
		public int ResultAttribute { get { return this.result_attribute_; } }
		public int ResultDetail { get { return this.result_detail_; } }
		public int Turn { get { return this.turn_; } }
		public int Rate { get { return this.rate_; } }
		public int Point { get { return this.point_; } }
		public int ChainAddPoint { get { return this.chain_add_point_; } }
		public int SpecialConditionType { get { return this.special_condition_type_; } }
		public int SpecialConditionValue { get { return this.special_condition_value_; } }
		public int OptionTargetType { get { return this.option_target_type_; } }
		public int OptionTargetAttribute { get { return this.option_target_attribute_; } }
		public int OptionTargetTribe { get { return this.option_target_tribe_; } }
		public int OptionResultAttribute { get { return this.option_result_attribute_; } }
		public int OptionTurn { get { return this.option_turn_; } }
		public int OptionRate { get { return this.option_rate_; } }
		public int OptionPoint { get { return this.option_point_; } }
		public int OptionChainAddPoint { get { return this.option_chain_add_point_; } }
		public int ArenaPoint { get { return this.arena_point_; } }
		public int ArenaChainAddPoint { get { return this.arena_chain_add_point_; } }
		public int ArenaOptionPoint { get { return this.arena_option_point_; } }
		public int ArenaOptionChainAddPoint { get { return this.arena_option_chain_add_point_; } }
		public int SearchGroup1 { get { return this.search_group1_; } }
		public int SearchGroup2 { get { return this.search_group2_; } }
		public int MonsterActionSkillPuzzleParamGroupId { get { return this.monster_action_skill_puzzle_param_group_id_; } }
		public int Version { get { return this.version_; } }
	}

}

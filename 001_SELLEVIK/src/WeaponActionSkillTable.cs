/*
 * Stores the rows of a 34-column skill table in a serialized array on a Unity asset; two columns
 * are strings and the rest are integers. Rows are only appended, through AddData, and are read
 * back as the live array. Dump prints the rows of the table it is given, not necessarily this one,
 * in the order the fields are declared, then logs and returns the text.
 */
using System;
using System.Linq;

using UnityEngine;

using SELLEVIK.Chopin.Script;

public class WeaponActionSkillTable : ScriptableObject
{
	/// <summary>
	/// Starts as an empty array rather than null, so AddData and Dump work on a fresh instance;
	/// Unity writes the serialized contents over it when the asset loads.
	/// </summary>
	[SerializeField]
	protected WeaponActionSkillData[] data_list = new WeaponActionSkillData[]{};

	/// <summary>
	/// Virtual so a subclass can name a different file; this class only returns the name and never
	/// opens it.
	/// </summary>
	public virtual string GetMasterTableName()
	{
		return "weapon_action_skill_m.csv";
	}

	/// <summary>
	/// Hands out the stored array itself, not a copy, so writing to its slots or to the rows
	/// changes this table.
	/// </summary>
	public WeaponActionSkillData[] GetAllData { get { return this.data_list; } }
	/// <summary>
	/// Stores the reference, so later changes to item show up in the table; each call reallocates
	/// the whole array.
	/// </summary>
	public void AddData(WeaponActionSkillData item)
	{
		Array.Resize(ref data_list, data_list.Length + 1);
		data_list[data_list.Length - 1] = item;
	}

	/// <summary>
	/// Reads only the table argument, and the instance it is called on plays no part. A null
	/// argument, or a null row, throws when its members are read.
	/// </summary>
	public string Dump(WeaponActionSkillTable table)
	{
		// Select with an identity lambda yields the same rows in the same order as the array.
		var query = table.GetAllData.Select(x => x);
		string str = string.Empty;
		foreach(var v in query)
		{
			str = str + v.WeaponActionSkillId + ",";
			// Strings are appended as stored, without quotes, so a comma inside Description or
			// PuzzleParam adds columns to the line; a null string appends nothing.
			str = str + v.Description + ",";
			str = str + v.SkillGroupId + ",";
			str = str + v.SkillAttribute + ",";
			str = str + v.Width + ",";
			str = str + v.Height + ",";
			str = str + v.PuzzleParam + ",";
			str = str + v.MonsterActionSkillPuzzleParamGroupId + ",";
			str = str + v.ProcType + ",";
			str = str + v.FastAttackFlag + ",";
			str = str + v.ChargeTurn + ",";
			str = str + v.Turn + ",";
			str = str + v.Rate + ",";
			str = str + v.LimitNum + ",";
			str = str + v.AddType + ",";
			str = str + v.AddPoint + ",";
			str = str + v.ArenaAddPoint + ",";
			str = str + v.IconType + ",";
			str = str + v.IconColor + ",";
			str = str + v.AnimationId + ",";
			str = str + v.SearchGroup1 + ",";
			str = str + v.SearchGroup2 + ",";
			str = str + v.TargetType + ",";
			str = str + v.TargetAttribute + ",";
			str = str + v.TargetTribe + ",";
			str = str + v.Value + ",";
			str = str + v.ConditionType + ",";
			str = str + v.ConditionValue + ",";
			str = str + v.OptionTargetType + ",";
			str = str + v.OptionTargetAttribute + ",";
			str = str + v.OptionTargetTribe + ",";
			str = str + v.OptionValue + ",";
			str = str + v.ArenaValue + ",";
			// The last column ends the line with a newline instead of a comma, so each line has 34
			// values and 33 commas.
			str = str + v.ArenaOptionValue + "\n";
		}
		// One extra newline follows the last row; with no rows the result is that single newline.
		str += "\n";
		Debug.Log(str);
		return str;
	}
	[System.Serializable]
	[CpLuaClass("WeaponActionSkillData")]
	public class WeaponActionSkillData
	{
		/// <summary>
		/// Every int starts at 0 and both strings start empty. A row built with new and added
		/// unchanged dumps as 0,,0,0,0,0,,0 followed by 26 more zeros.
		/// </summary>
		public int weapon_action_skill_id_ = 0;		// WeaponActionSkillId
		public string description_ = string.Empty;		// Description
		public int skill_group_id_ = 0;		// SkillGroupId
		public int skill_attribute_ = 0;		// SkillAttribute
		public int width_ = 0;		// Width
		public int height_ = 0;		// Height
		public string puzzle_param_ = string.Empty;		// PuzzleParam
		public int monster_action_skill_puzzle_param_group_id_ = 0;		// MonsterActionSkillPuzzleParamGroupId
		public int proc_type_ = 0;		// ProcType
		public int fast_attack_flag_ = 0;		// FastAttackFlag
		public int charge_turn_ = 0;		// ChargeTurn
		public int turn_ = 0;		// Turn
		public int rate_ = 0;		// Rate
		public int limit_num_ = 0;		// LimitNum
		public int add_type_ = 0;		// AddType
		public int add_point_ = 0;		// AddPoint
		public int arena_add_point_ = 0;		// ArenaAddPoint
		public int icon_type_ = 0;		// IconType
		public int icon_color_ = 0;		// IconColor
		public int animation_id_ = 0;		// AnimationId
		public int search_group1_ = 0;		// SearchGroup1
		public int search_group2_ = 0;		// SearchGroup2
		public int target_type_ = 0;		// TargetType
		public int target_attribute_ = 0;		// TargetAttribute
		public int target_tribe_ = 0;		// TargetTribe
		public int value_ = 0;		// Value
		public int condition_type_ = 0;		// ConditionType
		public int condition_value_ = 0;		// ConditionValue
		public int option_target_type_ = 0;		// OptionTargetType
		public int option_target_attribute_ = 0;		// OptionTargetAttribute
		public int option_target_tribe_ = 0;		// OptionTargetTribe
		public int option_value_ = 0;		// OptionValue
		public int arena_value_ = 0;		// ArenaValue
		public int arena_option_value_ = 0;		// ArenaOptionValue

		public int WeaponActionSkillId { get { return this.weapon_action_skill_id_; } }
		public string Description { get { return this.description_; } }
		public int SkillGroupId { get { return this.skill_group_id_; } }
		public int SkillAttribute { get { return this.skill_attribute_; } }
		public int Width { get { return this.width_; } }
		public int Height { get { return this.height_; } }
		public string PuzzleParam { get { return this.puzzle_param_; } }
		public int MonsterActionSkillPuzzleParamGroupId { get { return this.monster_action_skill_puzzle_param_group_id_; } }
		public int ProcType { get { return this.proc_type_; } }
		public int FastAttackFlag { get { return this.fast_attack_flag_; } }
		public int ChargeTurn { get { return this.charge_turn_; } }
		public int Turn { get { return this.turn_; } }
		public int Rate { get { return this.rate_; } }
		public int LimitNum { get { return this.limit_num_; } }
		public int AddType { get { return this.add_type_; } }
		public int AddPoint { get { return this.add_point_; } }
		public int ArenaAddPoint { get { return this.arena_add_point_; } }
		public int IconType { get { return this.icon_type_; } }
		public int IconColor { get { return this.icon_color_; } }
		public int AnimationId { get { return this.animation_id_; } }
		public int SearchGroup1 { get { return this.search_group1_; } }
		public int SearchGroup2 { get { return this.search_group2_; } }
		public int TargetType { get { return this.target_type_; } }
		public int TargetAttribute { get { return this.target_attribute_; } }
		public int TargetTribe { get { return this.target_tribe_; } }
		public int Value { get { return this.value_; } }
		public int ConditionType { get { return this.condition_type_; } }
		public int ConditionValue { get { return this.condition_value_; } }
		public int OptionTargetType { get { return this.option_target_type_; } }
		public int OptionTargetAttribute { get { return this.option_target_attribute_; } }
		public int OptionTargetTribe { get { return this.option_target_tribe_; } }
		public int OptionValue { get { return this.option_value_; } }
		public int ArenaValue { get { return this.arena_value_; } }
		public int ArenaOptionValue { get { return this.arena_option_value_; } }
	}
}

/*
 * Holds one action skill as a fixed set of values, built by one of two makeInstance factories. The
 * private constructor leaves the factories as the only way to get an instance. Each factory copies
 * every column into a private field, and the getters only read those fields, so a skill does not
 * change after it is made. One factory copies a MonsterActionSkillTable row. The other reads a
 * JSON row whose keys are the snake_case column names, which toCamelCase turns into camelCase when
 * the row came from the server.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// アクションスキルマスターデータ
/// One action skill of the monster action skill master, as the battle and the screens read it.
/// </summary>
public class actionSkillMasterData
{
	/// <summary>
	/// ダメージタイプ
	/// </summary>
	public enum DAME_TYPE
	{
		/// <summary>
		/// Starts at 1, so DAME_100_EXCEPT_TARGET_MONSTER is 2; nothing in this class reads the
		/// enum.
		/// </summary>
		DAME_100_TARGET_MONSTER = 1,		// 対象モンスターに100%
		DAME_100_EXCEPT_TARGET_MONSTER,		// 対象以外のモンスターに100%
	};

	/// <summary>
	/// Written only inside the makeInstance factories; with no setters, a skill's values stay as
	/// the factory left them.
	/// </summary>
	private int skill_id;
	/// <summary>
	/// Each factory overwrites these initial empty strings with whatever its source gives.
	/// </summary>
	private string skill_name = string.Empty;
	private string skill_description = string.Empty;
	private int skill_large_group_id;
	private int skill_group_id;
	private int icon_id;
	private int cutin_type;
	private int animation_id;
	private int animation_level;
	private int type;
	private int skill_attribute;
	private int target_type;
	private int puzzle_width;
	private int puzzle_height;
	private string puzzle_param = string.Empty;
	private int charge_turn;
	private int limit_num;
	private int num;
	private int target_attribute;
	private int sub_target_attribute;
	private int target_tribe;
	private int result_attribute;
	private int result_detail;
	private int turn;
	/// <summary>
	/// Holds the Rate column; the lower-case property rate reads it.
	/// </summary>
	private int rate_value;
	private int point;
	private int chain_add_point;
	private int special_condition_type;
	private int special_condition_value;
	private int option_target_type;
	private int option_target_attribute;
	private int option_target_tribe;
	private int option_result_attribute;
	private int option_turn;
	private int option_rate;
	private int option_point;
	private int option_chain_add_point;
	private int arena_point;
	private int arena_chain_add_point;
	private int arena_option_point;
	private int arena_option_chain_add_point;

	/// <summary>
	/// Private so that instances come only from makeInstance, which fills every field before it
	/// returns.
	/// </summary>
	private actionSkillMasterData() { }

	public int SkillID { get { return skill_id; } }							// スキルID
	public string SkillName { get { return skill_name; } }					// 名前
	public string SkillDescription { get { return skill_description; } }	// 説明
	public int SkillLargeGroupID { get { return skill_large_group_id; } }	// スキル大グループ
	public int SkillGroupID { get { return skill_group_id; } }				// スキルグループ
	public int IconId { get { return icon_id; } }
	public int CutinType { get { return cutin_type; } }
	public int AnimationId { get { return animation_id; } }
	public int AnimationLevel { get { return animation_level; } }
	public int Type { get { return type; } }								// スキル種類
	public int SkillAttribute { get { return skill_attribute; } }			// スキル属性
	public int Target_type { get { return target_type; } }					// 対象
	public int Puzzle_width { get { return puzzle_width; } }				// パズルの形（幅）
	public int Puzzle_height { get { return puzzle_height; } }				// パズルの形（高さ）
	public string PuzzleParam { get { return puzzle_param; } }				// パズルの形
	public int ChargeTurn { get { return charge_turn; } }					// チャージターン
	public int LimitNum { get { return limit_num; } }						// 使用回数
	public int Num { get { return num; } }
	public int Target_attribute { get { return target_attribute; } }		// 対象属性
	public int SubTargetAttribute { get { return sub_target_attribute; } }	// 対象サブ属性
	public int TargetTribe { get { return target_tribe; } }					// 対象種族
	public int Result_attribute { get { return result_attribute; } }		// 結果属性
	public int ResultDetail { get { return result_detail; } }				// 結果詳細
	public int Turn { get { return turn; } }								// 効果ターン
	/// <summary>
	/// Read through the lower-case name rate; it returns rate_value, which holds the Rate column.
	/// </summary>
	public int rate { get { return rate_value; } }								// 確率
	public int Point { get { return point; } }								// 効果値
	public int ChainAddPoint { get { return chain_add_point; } }			// 連鎖加算値
	public int SpecialConditionType { get { return special_condition_type; } }
	public int SpecialConditionValue { get { return special_condition_value; } }
	public int optionTargetType { get { return option_target_type; } }
	public int optionTargetAttribute { get { return option_target_attribute; } }
	public int optionTargetTribe { get { return option_target_tribe; } }
	public int optionResultAttribute { get { return option_result_attribute; } }
	public int optionTurn { get { return option_turn; } }
	public int optionRate { get { return option_rate; } }
	public int OptionPoint { get { return option_point; } }
	public int OptionChainAddPoint { get { return option_chain_add_point; } }
	public int ArenaPoint { get { return arena_point; } }
	public int ArenaChainAddPoint { get { return arena_chain_add_point; } }
	public int ArenaOptionPoint { get { return arena_option_point; } }
	public int ArenaOptionChainAddPoint { get { return arena_option_chain_add_point; } }

	/// <summary>
	/// インスタンス作成（マスターテーブルの行から）
	/// </summary>
	public static actionSkillMasterData makeInstance(MonsterActionSkillTable.MonsterActionSkillData record)
	{
		// Copies the row field by field. Most names match, but MonsterActionSkillId fills
		// skill_id, Width and Height fill puzzle_width and puzzle_height, and Rate fills
		// rate_value.
		actionSkillMasterData instance = new actionSkillMasterData();
		instance.skill_id = record.MonsterActionSkillId;
		instance.skill_name = record.Name;
		instance.skill_description = record.Description;
		instance.skill_large_group_id = record.SkillLargeGroupId;
		instance.skill_group_id = record.SkillGroupId;
		instance.icon_id = record.IconId;
		instance.cutin_type = record.CutinType;
		instance.animation_id = record.AnimationId;
		instance.animation_level = record.AnimationLevel;
		instance.type = record.Type;
		instance.skill_attribute = record.SkillAttribute;
		instance.target_type = record.TargetType;
		instance.puzzle_width = record.Width;
		instance.puzzle_height = record.Height;
		instance.puzzle_param = record.PuzzleParam;
		instance.charge_turn = record.ChargeTurn;
		instance.limit_num = record.LimitNum;
		instance.num = record.Num;
		instance.target_attribute = record.TargetAttribute;
		instance.sub_target_attribute = record.SubTargetAttribute;
		instance.target_tribe = record.TargetTribe;
		instance.result_attribute = record.ResultAttribute;
		instance.result_detail = record.ResultDetail;
		instance.turn = record.Turn;
		instance.rate_value = record.Rate;
		instance.point = record.Point;
		instance.chain_add_point = record.ChainAddPoint;
		instance.special_condition_type = record.SpecialConditionType;
		instance.special_condition_value = record.SpecialConditionValue;
		instance.option_target_type = record.OptionTargetType;
		instance.option_target_attribute = record.OptionTargetAttribute;
		instance.option_target_tribe = record.OptionTargetTribe;
		instance.option_result_attribute = record.OptionResultAttribute;
		instance.option_turn = record.OptionTurn;
		instance.option_rate = record.OptionRate;
		instance.option_point = record.OptionPoint;
		instance.option_chain_add_point = record.OptionChainAddPoint;
		instance.arena_point = record.ArenaPoint;
		instance.arena_chain_add_point = record.ArenaChainAddPoint;
		instance.arena_option_point = record.ArenaOptionPoint;
		instance.arena_option_chain_add_point = record.ArenaOptionChainAddPoint;
		// Returned with all 41 fields copied from the record.
		return instance;
	}

	/// <summary>
	/// インスタンス作成（JSONの行から）: local rows use the master table's snake_case column names
	/// (monster_action_skill_id ...), server rows the same names in camelCase (monsterActionSkillId ...).
	/// </summary>
	public static actionSkillMasterData makeInstance(JSONObject json, bool isFromServer, int i)
	{
		// The key lambda captures isFromServer once, so every lookup below uses the same naming.
		// With isFromServer true, "skill_large_group_id" is read as "skillLargeGroupId"; otherwise
		// it is read as written. One-word columns such as "name" read the same either way.
		Func<string, string> key = (string column) => isFromServer ? toCamelCase(column) : column;
		actionSkillMasterData instance = new actionSkillMasterData();
		// Each column is read by its master table name through key, so adding a column takes one
		// line here with the snake_case name, and the camelCase form follows from it.
		instance.skill_id = json.GetInt(key("monster_action_skill_id"));
		instance.skill_name = json.GetString(key("name"));
		instance.skill_description = json.GetString(key("description"));
		instance.skill_large_group_id = json.GetInt(key("skill_large_group_id"));
		instance.skill_group_id = json.GetInt(key("skill_group_id"));
		instance.icon_id = json.GetInt(key("icon_id"));
		instance.cutin_type = json.GetInt(key("cutin_type"));
		instance.animation_id = json.GetInt(key("animation_id"));
		instance.animation_level = json.GetInt(key("animation_level"));
		instance.type = json.GetInt(key("type"));
		instance.skill_attribute = json.GetInt(key("skill_attribute"));
		instance.target_type = json.GetInt(key("target_type"));
		// The JSON keys are "width" and "height", without a puzzle prefix, while the fields are
		// puzzle_width and puzzle_height.
		instance.puzzle_width = json.GetInt(key("width"));
		instance.puzzle_height = json.GetInt(key("height"));
		instance.puzzle_param = json.GetString(key("puzzle_param"));
		instance.charge_turn = json.GetInt(key("charge_turn"));
		instance.limit_num = json.GetInt(key("limit_num"));
		instance.num = json.GetInt(key("num"));
		instance.target_attribute = json.GetInt(key("target_attribute"));
		instance.sub_target_attribute = json.GetInt(key("sub_target_attribute"));
		instance.target_tribe = json.GetInt(key("target_tribe"));
		instance.result_attribute = json.GetInt(key("result_attribute"));
		instance.result_detail = json.GetInt(key("result_detail"));
		instance.turn = json.GetInt(key("turn"));
		// The "rate" key fills rate_value, which the rate property reads back.
		instance.rate_value = json.GetInt(key("rate"));
		instance.point = json.GetInt(key("point"));
		instance.chain_add_point = json.GetInt(key("chain_add_point"));
		instance.special_condition_type = json.GetInt(key("special_condition_type"));
		instance.special_condition_value = json.GetInt(key("special_condition_value"));
		instance.option_target_type = json.GetInt(key("option_target_type"));
		instance.option_target_attribute = json.GetInt(key("option_target_attribute"));
		instance.option_target_tribe = json.GetInt(key("option_target_tribe"));
		instance.option_result_attribute = json.GetInt(key("option_result_attribute"));
		instance.option_turn = json.GetInt(key("option_turn"));
		instance.option_rate = json.GetInt(key("option_rate"));
		instance.option_point = json.GetInt(key("option_point"));
		instance.option_chain_add_point = json.GetInt(key("option_chain_add_point"));
		instance.arena_point = json.GetInt(key("arena_point"));
		instance.arena_chain_add_point = json.GetInt(key("arena_chain_add_point"));
		instance.arena_option_point = json.GetInt(key("arena_option_point"));
		instance.arena_option_chain_add_point = json.GetInt(key("arena_option_chain_add_point"));
		// Returned with all 41 fields set from the JSON row.
		return instance;
	}

	/// <summary>
	/// Turns a snake_case column into camelCase: it splits on '_' and keeps the first part as it
	/// is. For each later part, it upper-cases the first letter with the invariant culture and
	/// appends the rest unchanged. "option_chain_add_point" becomes "optionChainAddPoint", and a
	/// name with no underscore comes back unchanged.
	/// </summary>
	private static string toCamelCase(string column)
	{
		string[] parts = column.Split('_');
		// The first part keeps its own case, so "monster_action_skill_id" starts with "monster"; a
		// leading underscore makes this part empty, so "_id" gives "Id".
		string ret = parts[0];
		for (int i = 1; i < parts.Length; i++)
		{
			// Skips the empty parts that doubled or trailing underscores leave, since they have no
			// character at index 0: "a__b" becomes "aB" and "a_" becomes "a".
			if (parts[i].Length > 0)
			{
				// ToUpperInvariant gives the same result under any device culture, so 'i' always
				// becomes 'I'.
				ret += char.ToUpperInvariant(parts[i][0]) + parts[i].Substring(1);
			}
		}
		return ret;
	}
}

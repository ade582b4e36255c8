/*
 * Holds one ability row with nine read-only values: id, name, description, type, attribute, tribe,
 * condition type, animation level and effect value. Three makeInstance overloads build it from a
 * JSONObject, from a string-keyed Dictionary, or from an AbilityTable.AbilityData row. In the two
 * JSON-style overloads, isFromServer picks camelCase key names when true and snake_case names when
 * false; only the four multi-word keys differ. The private constructor means every instance comes
 * from one of these factories.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 能力値マスターデータ
/// </summary>
public class abilityMasterData
{
    private int ability_id;
    private string name;
    private string description;
    private int type;
    private int attribute;
    private int tribe;
    private int condition_type;
    private int animation_level;
    private int effect_value;

    /// <summary>
    /// コンストラクタ（初期化に使用）
    /// </summary>
    private abilityMasterData() { }

    /// <summary>
    /// 能力値ID
    /// </summary>
    public int AbilityId
    {
        get { return ability_id; }
    }

    /// <summary>
    /// 名前
    /// </summary>
    public string Name
    {
        get { return name; }
    }

    /// <summary>
    /// 説明
    /// </summary>
    public string Description
    {
        get { return description; }
    }

    /// <summary>
    /// 受動スキルタイプ
    /// </summary>
    public int Type
    {
        get { return type; }
    }

    /// <summary>
    /// 属性
    /// </summary>
    public int Attribute
    {
        get { return attribute; }
    }

    /// <summary>
    /// 種族
    /// </summary>
    public int Tribe
    {
        get { return tribe; }
    }

    /// <summary>
    /// 発動条件タイプ
    /// </summary>
    public int ConditionType
    {
        get { return condition_type; }
    }

    /// <summary>
    /// アニメーションレベル
    /// </summary>
    public int AnimationLevel
    {
        get { return animation_level; }
    }

    /// <summary>
    /// 効果値
    /// </summary>
    public int EffectValue
    {
        get { return effect_value; }
    }

	/// <summary>
	/// インスタンス作成
	/// </summary>
	public static abilityMasterData makeInstance(JSONObject json,bool isFromServer,int i)
	{
		// Reads every key through JSONObject.GetInt and GetString without checking first; what a
		// missing key yields depends on JSONObject.
		abilityMasterData instance = new abilityMasterData();
		if(isFromServer ){
			instance.ability_id = json.GetInt("abilityId");
			instance.name = json.GetString("name");
			instance.description = json.GetString("description");
			instance.type = json.GetInt("type");
			instance.attribute = json.GetInt("attribute");
			instance.tribe = json.GetInt("tribe");
			instance.condition_type = json.GetInt("conditionType");
			instance.animation_level = json.GetInt("animationLevel");
			instance.effect_value = json.GetInt("effectValue");
			
		}else{
			// Local rows spell the id "ability_id" instead of "abilityId", and likewise use
			// condition_type, animation_level and effect_value.
			instance.ability_id = json.GetInt("ability_id");
			instance.name = json.GetString("name");
			instance.description = json.GetString("description");
			instance.type = json.GetInt("type");
			instance.attribute = json.GetInt("attribute");
			instance.tribe = json.GetInt("tribe");
			instance.condition_type = json.GetInt("condition_type");
			instance.animation_level = json.GetInt("animation_level");
			instance.effect_value = json.GetInt("effect_value");
			
		}
		
		return instance;
	}

    /// <summary>
    /// Sets a field only when its key is present, so a missing key leaves an int at 0 and a string
    /// at null.
    /// </summary>
    public static abilityMasterData makeInstance(Dictionary<string, object> json, bool isFromServer, int i)
    {
        abilityMasterData instance = new abilityMasterData();
        if (isFromServer)
        {
            object obj;
            // Convert.ToInt32 accepts boxed numbers and numeric strings: a long 12 or the string
            // "12" both give 12, a double 2.5 rounds to even and gives 2, and a null value gives
            // 0. A non-numeric string throws FormatException, and a value beyond the int range
            // throws OverflowException.
            if (json.TryGetValue("abilityId", out obj)) { instance.ability_id = Convert.ToInt32(obj); }
            // Convert.ToString turns a present but null value into an empty string, unlike a
            // missing key, which leaves null.
            if (json.TryGetValue("name", out obj)) { instance.name = Convert.ToString(obj); }
            if (json.TryGetValue("description", out obj)) { instance.description = Convert.ToString(obj); }
            if (json.TryGetValue("type", out obj)) { instance.type = Convert.ToInt32(obj); }
            if (json.TryGetValue("attribute", out obj)) { instance.attribute = Convert.ToInt32(obj); }
            if (json.TryGetValue("tribe", out obj)) { instance.tribe = Convert.ToInt32(obj); }
            if (json.TryGetValue("conditionType", out obj)) { instance.condition_type = Convert.ToInt32(obj); }
            if (json.TryGetValue("animationLevel", out obj)) { instance.animation_level = Convert.ToInt32(obj); }
            if (json.TryGetValue("effectValue", out obj)) { instance.effect_value = Convert.ToInt32(obj); }
        }
        else
        {
            // Same steps as the server branch, with snake_case names for the four multi-word keys.
            object obj;
            if (json.TryGetValue("ability_id", out obj)) { instance.ability_id = Convert.ToInt32(obj); }
            if (json.TryGetValue("name", out obj)) { instance.name = Convert.ToString(obj); }
            if (json.TryGetValue("description", out obj)) { instance.description = Convert.ToString(obj); }
            if (json.TryGetValue("type", out obj)) { instance.type = Convert.ToInt32(obj); }
            if (json.TryGetValue("attribute", out obj)) { instance.attribute = Convert.ToInt32(obj); }
            if (json.TryGetValue("tribe", out obj)) { instance.tribe = Convert.ToInt32(obj); }
            if (json.TryGetValue("condition_type", out obj)) { instance.condition_type = Convert.ToInt32(obj); }
            if (json.TryGetValue("animation_level", out obj)) { instance.animation_level = Convert.ToInt32(obj); }
            if (json.TryGetValue("effect_value", out obj)) { instance.effect_value = Convert.ToInt32(obj); }
        }
        return instance;
    }

    /// <summary>
    /// インスタンス作成
    /// </summary>
    public static abilityMasterData makeInstance(AbilityTable.AbilityData data)
    {
        // Copies all nine values straight from the table row; there is no key lookup, so there is
        // no server or local spelling to choose.
        abilityMasterData instance = new abilityMasterData()
        {
            ability_id = data.AbilityId,
            name = data.Name,
            description = data.Description,
            type = data.Type,
            attribute = data.Attribute,
            tribe = data.Tribe,
            condition_type = data.ConditionType,
            animation_level = data.AnimationLevel,
            effect_value = data.EffectValue
        };
        return instance;
    }
}

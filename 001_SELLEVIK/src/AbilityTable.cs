/*
 * Stores ability master rows on a Unity ScriptableObject, one AbilityData per row, in a serialized
 * array that starts empty. Rows enter through AddData, which grows the array by one slot on each
 * call. They are read back through GetAllData, or through Dump, which writes all seventeen fields
 * of every row as one comma-separated line and logs the text.
 */
using System.Linq;
using UnityEngine;

public class AbilityTable : ScriptableObject {

[System.Serializable]
[SELLEVIK.Chopin.Script.CpLuaClass("AbilityData")]
public class AbilityData
{
    public int AbilityId { get { return ability_id_; }}
    public string Name { get { return name_; }}
    public string Description { get { return description_; }}
    public int AbilityGroupId { get { return ability_group_id_; }}
    public int Rank { get { return rank_; }}
    public int Type { get { return type_; }}
    public int Attribute { get { return attribute_; }}
    public int Tribe { get { return tribe_; }}
    public int ConditionType { get { return condition_type_; }}
    public int IconId { get { return icon_id_; }}
    public int AnimationLevel { get { return animation_level_; }}
    public int EffectValue { get { return effect_value_; }}
    public int ArenaEffectValue { get { return arena_effect_value_; }}
    public int OptionValue { get { return option_value_; }}
    public int SearchGroup1 { get { return search_group1_; }}
    public int SearchGroup2 { get { return search_group2_; }}
    public int Version { get { return version_; }}

	public int ability_id_;
	/// <summary>
	/// String fields start as empty strings, so a row built in code holds no null text until
	/// something assigns one.
	/// </summary>
	public string name_ = string.Empty;
	public string description_ = string.Empty;
	public int ability_group_id_;
	public int rank_;
	public int type_;
	public int attribute_;
	public int tribe_;
	public int condition_type_;
	public int icon_id_;
	public int animation_level_;
	public int effect_value_;
	public int arena_effect_value_;
	public int option_value_;
	public int search_group1_;
	public int search_group2_;
	public int version_;
}

[SerializeField]
protected AbilityData[] data_list = new AbilityData[0];

public virtual string GetMasterTableName()
{
	return "ability_m.csv";
}

/// <summary>
/// Returns the live array, not a copy, so edits to its rows change the table. After the next
/// AddData the table holds a new array, and a reference taken earlier does not see the added row.
/// </summary>
public AbilityData[] GetAllData { get { return data_list; } }

public void AddData(AbilityData item)
{
	System.Array.Resize(ref data_list, data_list.Length + 1);
	data_list[data_list.Length - 1] = item;
}

public string Dump(AbilityTable table)
{
	var rows = from x in table.GetAllData
		select x;

	var sb = string.Empty;
	foreach (var row in rows)
	{
		sb += row.AbilityId + ",";
		// Name and Description go in unescaped, so a comma inside either one adds columns to that
		// line of output.
		sb += row.Name + ",";
		sb += row.Description + ",";
		sb += row.AbilityGroupId + ",";
		sb += row.Rank + ",";
		sb += row.Type + ",";
		sb += row.Attribute + ",";
		sb += row.Tribe + ",";
		sb += row.ConditionType + ",";
		sb += row.IconId + ",";
		sb += row.AnimationLevel + ",";
		sb += row.EffectValue + ",";
		sb += row.ArenaEffectValue + ",";
		sb += row.OptionValue + ",";
		sb += row.SearchGroup1 + ",";
		sb += row.SearchGroup2 + ",";
		sb += row.Version + "\n";
	}
	
	sb += "\n";
	
	Debug.Log(sb);
	return sb;
}	// メソッド終端

} // クラス終端

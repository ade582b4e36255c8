/*
 * Holds artifact master rows on a Unity ScriptableObject, with each ArtifactData mirroring one
 * line of the CSV named by GetMasterTableName, which subclasses may override. AddData appends rows
 * to the serialized array, and GetAllData exposes it. Dump writes seventeen comma-separated
 * columns per row, in the order the properties are declared.
 */
using System.Linq;
using UnityEngine;

public class ArtifactTable : ScriptableObject {

[System.Serializable]
[SELLEVIK.Chopin.Script.CpLuaClass("ArtifactData")]
public class ArtifactData
{
    public int ArtifactId { get { return artifact_id_; }}
    public string ArtifactName { get { return artifact_name_; }}
    public string ArtifactDescription { get { return artifact_description_; }}
    public string ArtifactSimpleDescription { get { return artifact_simple_description_; }}
    public int ArtifactCategory { get { return artifact_category_; }}
    public int Rarity { get { return rarity_; }}
    public int Type { get { return type_; }}
    public int Attribute { get { return attribute_; }}
    public int Tribe { get { return tribe_; }}
    public int ConditionType { get { return condition_type_; }}
    public int ArenaOnly { get { return arena_only_; }}
    public int EffectValueMin { get { return effect_value_min_; }}
    public int EffectValueMax { get { return effect_value_max_; }}
    public int OptionValue { get { return option_value_; }}
    public int MaxLevel { get { return max_level_; }}
    public int ArtifactExperienceType { get { return artifact_experience_type_; }}
    public int Version { get { return version_; }}

	public int artifact_id_;
	public string artifact_name_ = string.Empty;
	public string artifact_description_ = string.Empty;
	public string artifact_simple_description_ = string.Empty;
	public int artifact_category_;
	public int rarity_;
	public int type_;
	public int attribute_;
	public int tribe_;
	public int condition_type_;
	public int arena_only_;
	public int effect_value_min_;
	public int effect_value_max_;
	public int option_value_;
	public int max_level_;
	public int artifact_experience_type_;
	public int version_;
}

/// <summary>
/// Starts as an empty array rather than null, so GetAllData and Dump work on a new asset before any
/// row is added.
/// </summary>
[SerializeField]
protected ArtifactData[] data_list = new ArtifactData[0];

public virtual string GetMasterTableName()
{
	return "artifact_m.csv";
}

public ArtifactData[] GetAllData { get { return data_list; } }

public void AddData(ArtifactData item)
{
	System.Array.Resize(ref data_list, data_list.Length + 1);
	data_list[data_list.Length - 1] = item;
}

/// <summary>
/// Reads the rows of the table passed in, not of this instance, and a null table throws before any
/// text is built.
/// </summary>
public string Dump(ArtifactTable table)
{
	var rows = from x in table.GetAllData
		select x;

	var sb = string.Empty;
	foreach (var row in rows)
	{
		// A row with id 7, empty texts and every number zero gives 7, three empty columns and
		// thirteen zeros, all comma-separated, then a newline. The three string columns are copied
		// raw, so a comma inside one shifts every later column.
		sb += row.ArtifactId + ",";
		sb += row.ArtifactName + ",";
		sb += row.ArtifactDescription + ",";
		sb += row.ArtifactSimpleDescription + ",";
		sb += row.ArtifactCategory + ",";
		sb += row.Rarity + ",";
		sb += row.Type + ",";
		sb += row.Attribute + ",";
		sb += row.Tribe + ",";
		sb += row.ConditionType + ",";
		sb += row.ArenaOnly + ",";
		sb += row.EffectValueMin + ",";
		sb += row.EffectValueMax + ",";
		sb += row.OptionValue + ",";
		sb += row.MaxLevel + ",";
		sb += row.ArtifactExperienceType + ",";
		sb += row.Version + "\n";
	}
	
	// One extra newline closes the dump, so an empty table yields just a single newline.
	sb += "\n";
	
	Debug.Log(sb);
	return sb;
}	// メソッド終端

} // クラス終端

/*
 * Holds rows of ability growth master data on a Unity asset. AddData appends each row to a
 * serialized array, and GetAllData hands that array out. Dump turns a table's rows into
 * comma-separated text, logs it and returns it. GetMasterTableName supplies the CSV file name tied
 * to this table.
 */
using System.Linq;
using UnityEngine;

public class AbilityGrowthTable : ScriptableObject {

[System.Serializable]
[SELLEVIK.Chopin.Script.CpLuaClass("AbilityGrowthData")]
public class AbilityGrowthData
{
    public int AbilityGrowthId { get { return ability_growth_id_; }}
    public int AbilityGroupId { get { return ability_group_id_; }}
    public int MonsterId { get { return monster_id_; }}
    public int GrowthPoint { get { return growth_point_; }}
    public int AbilityId { get { return ability_id_; }}
    public int Version { get { return version_; }}

	/// <summary>
	/// Unity serializes these public fields. The properties above only read them back, so code can
	/// still write the fields directly.
	/// </summary>
	public int ability_growth_id_;
	public int ability_group_id_;
	public int monster_id_;
	public int growth_point_;
	public int ability_id_;
	public int version_;
}

[SerializeField]
protected AbilityGrowthData[] data_list = new AbilityGrowthData[0];

public virtual string GetMasterTableName()
{
	return "ability_growth_m.csv";
}

public AbilityGrowthData[] GetAllData { get { return data_list; } }

public void AddData(AbilityGrowthData item)
{
	System.Array.Resize(ref data_list, data_list.Length + 1);
	data_list[data_list.Length - 1] = item;
}

public string Dump(AbilityGrowthTable table)
{
	var rows = from x in table.GetAllData
		select x;

	var sb = string.Empty;
	foreach (var row in rows)
	{
		sb += row.AbilityGrowthId + ",";
		sb += row.AbilityGroupId + ",";
		sb += row.MonsterId + ",";
		sb += row.GrowthPoint + ",";
		sb += row.AbilityId + ",";
		sb += row.Version + "\n";
	}
	
	sb += "\n";
	
	Debug.Log(sb);
	return sb;
}	// メソッド終端

} // クラス終端

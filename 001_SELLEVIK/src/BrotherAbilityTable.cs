/*
 * Keeps brother ability master rows in a serialized array on a Unity asset, each row linking a
 * group id and a name to an ability id. AddData grows the array by one per row. Dump prints each
 * row as four comma-separated values with no version column, then logs the text and returns it.
 */
using System.Linq;
using UnityEngine;

public class BrotherAbilityTable : ScriptableObject {

[System.Serializable]
[SELLEVIK.Chopin.Script.CpLuaClass("BrotherAbilityData")]
public class BrotherAbilityData
{
    public int BrotherAbilityId { get { return brother_ability_id_; }}
    public int BrotherAbilityGroupId { get { return brother_ability_group_id_; }}
    public string Name { get { return name_; }}
    public int AbilityId { get { return ability_id_; }}

	public int brother_ability_id_;
	public int brother_ability_group_id_;
	public string name_ = string.Empty;
	public int ability_id_;
}

[SerializeField]
protected BrotherAbilityData[] data_list = new BrotherAbilityData[0];

public virtual string GetMasterTableName()
{
	return "brother_ability_m.csv";
}

public BrotherAbilityData[] GetAllData { get { return data_list; } }

public void AddData(BrotherAbilityData item)
{
	// A null item is stored as given, and Dump then throws when it reads that row's fields.
	System.Array.Resize(ref data_list, data_list.Length + 1);
	data_list[data_list.Length - 1] = item;
}

public string Dump(BrotherAbilityTable table)
{
	var rows = from x in table.GetAllData
		select x;

	var sb = string.Empty;
	foreach (var row in rows)
	{
		sb += row.BrotherAbilityId + ",";
		sb += row.BrotherAbilityGroupId + ",";
		sb += row.Name + ",";
		sb += row.AbilityId + "\n";
	}
	
	sb += "\n";
	
	Debug.Log(sb);
	return sb;
}	// メソッド終端

} // クラス終端

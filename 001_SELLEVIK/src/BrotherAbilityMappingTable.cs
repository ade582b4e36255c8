/*
 * Holds brother ability mapping master rows on a Unity asset, each row carrying a group id, three
 * counts and five attribute slots. AddData appends to the serialized array, and GetAllData returns
 * it. Dump writes ten comma-separated numbers per row, then logs the text and returns it.
 */
using System.Linq;
using UnityEngine;

public class BrotherAbilityMappingTable : ScriptableObject {

[System.Serializable]
[SELLEVIK.Chopin.Script.CpLuaClass("BrotherAbilityMappingData")]
public class BrotherAbilityMappingData
{
    public int BrotherAbilityMappingId { get { return brother_ability_mapping_id_; }}
    public int BrotherAbilityGroupId { get { return brother_ability_group_id_; }}
    public int BrotherNum { get { return brother_num_; }}
    public int GuestsNum { get { return guests_num_; }}
    public int KindNum { get { return kind_num_; }}
    public int Attribute1 { get { return attribute_1_; }}
    public int Attribute2 { get { return attribute_2_; }}
    public int Attribute3 { get { return attribute_3_; }}
    public int Attribute4 { get { return attribute_4_; }}
    public int Attribute5 { get { return attribute_5_; }}

	/// <summary>
	/// The row has no version field, so each dumped line ends with Attribute5 instead.
	/// </summary>
	public int brother_ability_mapping_id_;
	public int brother_ability_group_id_;
	public int brother_num_;
	public int guests_num_;
	public int kind_num_;
	public int attribute_1_;
	public int attribute_2_;
	public int attribute_3_;
	public int attribute_4_;
	public int attribute_5_;
}

[SerializeField]
protected BrotherAbilityMappingData[] data_list = new BrotherAbilityMappingData[0];

public virtual string GetMasterTableName()
{
	return "brother_ability_mapping_m.csv";
}

public BrotherAbilityMappingData[] GetAllData { get { return data_list; } }

public void AddData(BrotherAbilityMappingData item)
{
	System.Array.Resize(ref data_list, data_list.Length + 1);
	data_list[data_list.Length - 1] = item;
}

public string Dump(BrotherAbilityMappingTable table)
{
	var rows = from x in table.GetAllData
		select x;

	var sb = string.Empty;
	foreach (var row in rows)
	{
		sb += row.BrotherAbilityMappingId + ",";
		sb += row.BrotherAbilityGroupId + ",";
		sb += row.BrotherNum + ",";
		sb += row.GuestsNum + ",";
		sb += row.KindNum + ",";
		sb += row.Attribute1 + ",";
		sb += row.Attribute2 + ",";
		sb += row.Attribute3 + ",";
		sb += row.Attribute4 + ",";
		sb += row.Attribute5 + "\n";
	}
	
	sb += "\n";
	
	Debug.Log(sb);
	return sb;
}	// メソッド終端

} // クラス終端

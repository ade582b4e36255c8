/*
 * Holds constant number master rows in a serialized array on a Unity asset, each row a type, a
 * name and an integer value. Rows are appended with AddData and read with GetAllData. Dump writes
 * five comma-separated columns per row, then logs the text and returns it.
 */
using System.Linq;
using UnityEngine;

public class ConstantNumberTable : ScriptableObject {

[System.Serializable]
[SELLEVIK.Chopin.Script.CpLuaClass("ConstantNumberData")]
public class ConstantNumberData
{
    public int ConstantNumberId { get { return constant_number_id_; }}
    public int Type { get { return type_; }}
    public string Name { get { return name_; }}
    public int Value { get { return value_; }}
    public int Version { get { return version_; }}

	public int constant_number_id_;
	public int type_;
	public string name_ = string.Empty;
	public int value_;
	public int version_;
}

[SerializeField]
protected ConstantNumberData[] data_list = new ConstantNumberData[0];

public virtual string GetMasterTableName()
{
	return "constant_number_m.csv";
}

public ConstantNumberData[] GetAllData { get { return data_list; } }

public void AddData(ConstantNumberData item)
{
	System.Array.Resize(ref data_list, data_list.Length + 1);
	data_list[data_list.Length - 1] = item;
}

public string Dump(ConstantNumberTable table)
{
	var rows = from x in table.GetAllData
		select x;

	var sb = string.Empty;
	foreach (var row in rows)
	{
		sb += row.ConstantNumberId + ",";
		sb += row.Type + ",";
		sb += row.Name + ",";
		sb += row.Value + ",";
		// Version and the newline are appended in two steps, but the line comes out the same as if
		// joined in one. For example, id 3, type 1, name Max, value 100 and version 2 give
		// 3,1,Max,100,2 and a newline.
		sb += row.Version;
		sb += "\n";
	}
	
	sb += "\n";
	
	Debug.Log(sb);
	return sb;
}	// メソッド終端

} // クラス終端

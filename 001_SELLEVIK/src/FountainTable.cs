/*
 * Holds fountain master rows in a serialized array on a Unity asset, each row one grade with a
 * per-minute flow and a maximum flow. AddData appends rows, and GetAllData returns the live array.
 * Dump prints five comma-separated numbers per row and logs the result.
 */
using System.Linq;
using UnityEngine;

public class FountainTable : ScriptableObject {

[System.Serializable]
[SELLEVIK.Chopin.Script.CpLuaClass("FountainData")]
public class FountainData
{
    public int FountainId { get { return fountain_id_; }}
    public int Grade { get { return grade_; }}
    public int FlowPerMinutes { get { return flow_per_minutes_; }}
    public int MaxFlow { get { return max_flow_; }}
    public int Version { get { return version_; }}

	public int fountain_id_;
	public int grade_;
	public int flow_per_minutes_;
	public int max_flow_;
	public int version_;
}

[SerializeField]
protected FountainData[] data_list = new FountainData[0];

public virtual string GetMasterTableName()
{
	return "fountain_m.csv";
}

public FountainData[] GetAllData { get { return data_list; } }

public void AddData(FountainData item)
{
	System.Array.Resize(ref data_list, data_list.Length + 1);
	data_list[data_list.Length - 1] = item;
}

/// <summary>
/// An empty table gives a dump of a single newline, which is still logged.
/// </summary>
public string Dump(FountainTable table)
{
	var rows = from x in table.GetAllData
		select x;

	var sb = string.Empty;
	foreach (var row in rows)
	{
		sb += row.FountainId + ",";
		sb += row.Grade + ",";
		sb += row.FlowPerMinutes + ",";
		sb += row.MaxFlow + ",";
		sb += row.Version + "\n";
	}
	
	sb += "\n";
	
	Debug.Log(sb);
	return sb;
}	// メソッド終端

} // クラス終端

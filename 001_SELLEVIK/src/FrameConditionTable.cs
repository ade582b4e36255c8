/*
 * Stores frame condition master rows in a serialized array on a Unity asset, each row tying a
 * condition type, description, value and sort id to a frame id. AddData appends rows. Dump writes
 * six comma-separated columns per row in stored order, not by SortId, then logs and returns the
 * text.
 */
using System.Linq;
using UnityEngine;

public class FrameConditionTable : ScriptableObject {

[System.Serializable]
[SELLEVIK.Chopin.Script.CpLuaClass("FrameConditionData")]
public class FrameConditionData
{
    public int FrameConditionId { get { return frame_condition_id_; }}
    public int FrameId { get { return frame_id_; }}
    public int FrameConditionType { get { return frame_condition_type_; }}
    public string Description { get { return description_; }}
    public int ConditionValue { get { return condition_value_; }}
    public int SortId { get { return sort_id_; }}

	public int frame_condition_id_;
	public int frame_id_;
	public int frame_condition_type_;
	public string description_ = string.Empty;
	public int condition_value_;
	public int sort_id_;
}

[SerializeField]
protected FrameConditionData[] data_list = new FrameConditionData[0];

public virtual string GetMasterTableName()
{
	return "frame_condition_m.csv";
}

public FrameConditionData[] GetAllData { get { return data_list; } }

public void AddData(FrameConditionData item)
{
	System.Array.Resize(ref data_list, data_list.Length + 1);
	data_list[data_list.Length - 1] = item;
}

public string Dump(FrameConditionTable table)
{
	var rows = from x in table.GetAllData
		select x;

	var sb = string.Empty;
	foreach (var row in rows)
	{
		sb += row.FrameConditionId + ",";
		sb += row.FrameId + ",";
		sb += row.FrameConditionType + ",";
		// Description is copied unescaped, so a comma or newline inside it splits the row into
		// extra columns or lines.
		sb += row.Description + ",";
		sb += row.ConditionValue + ",";
		sb += row.SortId + "\n";
	}
	
	sb += "\n";
	
	Debug.Log(sb);
	return sb;
}	// メソッド終端

} // クラス終端

/*
 * Keeps frame master rows in a serialized array on a Unity asset, each row a frame id with a name,
 * icon id, detail text, grade name and clear count. AddData appends rows, and GetAllData returns
 * them. Dump writes six comma-separated columns per row, then logs the text and returns it.
 */
using System.Linq;
using UnityEngine;

public class FrameTable : ScriptableObject {

[System.Serializable]
[SELLEVIK.Chopin.Script.CpLuaClass("FrameData")]
public class FrameData
{
    public int FrameId { get { return frame_id_; }}
    public string FrameName { get { return frame_name_; }}
    public int FrameIconId { get { return frame_icon_id_; }}
    public string FrameDetail { get { return frame_detail_; }}
    public string FrameGradeName { get { return frame_grade_name_; }}
    public int ClearNum { get { return clear_num_; }}

	public int frame_id_;
	public string frame_name_ = string.Empty;
	public int frame_icon_id_;
	public string frame_detail_ = string.Empty;
	public string frame_grade_name_ = string.Empty;
	public int clear_num_;
}

[SerializeField]
protected FrameData[] data_list = new FrameData[0];

public virtual string GetMasterTableName()
{
	return "frame_m.csv";
}

public FrameData[] GetAllData { get { return data_list; } }

/// <summary>
/// Each call replaces the array with one a slot longer, so the array grows by exactly one per call
/// and keeps insertion order.
/// </summary>
public void AddData(FrameData item)
{
	System.Array.Resize(ref data_list, data_list.Length + 1);
	data_list[data_list.Length - 1] = item;
}

public string Dump(FrameTable table)
{
	var rows = from x in table.GetAllData
		select x;

	var sb = string.Empty;
	foreach (var row in rows)
	{
		sb += row.FrameId + ",";
		sb += row.FrameName + ",";
		sb += row.FrameIconId + ",";
		sb += row.FrameDetail + ",";
		sb += row.FrameGradeName + ",";
		sb += row.ClearNum + "\n";
	}
	
	sb += "\n";
	
	Debug.Log(sb);
	return sb;
}	// メソッド終端

} // クラス終端

/*
 * Stores banner master rows in a serialized array on a Unity asset, appended by AddData and read
 * through GetAllData. Dump turns each row into five comma-separated values, with DlPath copied as
 * written, then logs the whole text and returns it.
 */
using System.Linq;
using UnityEngine;

public class BannerTable : ScriptableObject {

[System.Serializable]
[SELLEVIK.Chopin.Script.CpLuaClass("BannerData")]
public class BannerData
{
    public int BannerId { get { return banner_id_; }}
    public int Type { get { return type_; }}
    public int ManageId { get { return manage_id_; }}
    public string DlPath { get { return dl_path_; }}
    public int Version { get { return version_; }}

	public int banner_id_;
	public int type_;
	public int manage_id_;
	public string dl_path_ = string.Empty;
	public int version_;
}

[SerializeField]
protected BannerData[] data_list = new BannerData[0];

public virtual string GetMasterTableName()
{
	return "banner_m.csv";
}

public BannerData[] GetAllData { get { return data_list; } }

public void AddData(BannerData item)
{
	System.Array.Resize(ref data_list, data_list.Length + 1);
	data_list[data_list.Length - 1] = item;
}

public string Dump(BannerTable table)
{
	// The query selects each row unchanged, so rows come out in the order AddData added them.
	var rows = from x in table.GetAllData
		select x;

	var sb = string.Empty;
	foreach (var row in rows)
	{
		sb += row.BannerId + ",";
		sb += row.Type + ",";
		sb += row.ManageId + ",";
		sb += row.DlPath + ",";
		sb += row.Version + "\n";
	}
	
	sb += "\n";
	
	Debug.Log(sb);
	return sb;
}	// メソッド終端

} // クラス終端

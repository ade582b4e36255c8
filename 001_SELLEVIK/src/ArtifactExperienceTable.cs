/*
 * Keeps artifact experience master rows in a serialized array on a Unity asset, filled one row at
 * a time by AddData and read back through GetAllData. Dump prints each row as five comma-separated
 * numbers, ends the text with a blank line and sends it to the Unity log.
 */
using System.Linq;
using UnityEngine;

public class ArtifactExperienceTable : ScriptableObject {

[System.Serializable]
[SELLEVIK.Chopin.Script.CpLuaClass("ArtifactExperienceData")]
public class ArtifactExperienceData
{
    public int ArtifactExperienceId { get { return artifact_experience_id_; }}
    public int ArtifactExperienceType { get { return artifact_experience_type_; }}
    public int Level { get { return level_; }}
    public int ExperienceNum { get { return experience_num_; }}
    public int Version { get { return version_; }}

	public int artifact_experience_id_;
	public int artifact_experience_type_;
	public int level_;
	public int experience_num_;
	public int version_;
}

[SerializeField]
protected ArtifactExperienceData[] data_list = new ArtifactExperienceData[0];

public virtual string GetMasterTableName()
{
	return "artifact_experience_m.csv";
}

public ArtifactExperienceData[] GetAllData { get { return data_list; } }

public void AddData(ArtifactExperienceData item)
{
	// Array.Resize copies every existing row into a new array one slot longer, so adding n rows
	// this way costs on the order of n squared copies.
	System.Array.Resize(ref data_list, data_list.Length + 1);
	data_list[data_list.Length - 1] = item;
}

public string Dump(ArtifactExperienceTable table)
{
	var rows = from x in table.GetAllData
		select x;

	var sb = string.Empty;
	foreach (var row in rows)
	{
		sb += row.ArtifactExperienceId + ",";
		sb += row.ArtifactExperienceType + ",";
		sb += row.Level + ",";
		sb += row.ExperienceNum + ",";
		sb += row.Version + "\n";
	}
	
	sb += "\n";
	
	Debug.Log(sb);
	return sb;
}	// メソッド終端

} // クラス終端

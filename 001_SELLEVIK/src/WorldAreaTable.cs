/*
 * Keeps a Unity asset's serialized array of nine-field area rows, appended one at a time through
 * AddData and read back as the live array. Dump writes the rows of the table given to it as
 * comma-separated lines in declaration order, logs the text and returns it.
 */
using System;
using System.Linq;

using UnityEngine;

using SELLEVIK.Chopin.Script;

public class WorldAreaTable : ScriptableObject
{
	[SerializeField]
	protected WorldAreaData[] data_list = new WorldAreaData[]{};

	public virtual string GetMasterTableName()
	{
		return "world_area_m.csv";
	}

	public WorldAreaData[] GetAllData { get { return this.data_list; } }
	public void AddData(WorldAreaData item)
	{
		Array.Resize(ref data_list, data_list.Length + 1);
		data_list[data_list.Length - 1] = item;
	}

	public string Dump(WorldAreaTable table)
	{
		var query = table.GetAllData.Select(x => x);
		string str = string.Empty;
		foreach(var v in query)
		{
			str = str + v.WorldAreaId + ",";
			str = str + v.Type + ",";
			str = str + v.Priority + ",";
			str = str + v.Name + ",";
			// OpenTime and CloseTime are strings and are written exactly as stored, with no
			// parsing or formatting.
			str = str + v.OpenTime + ",";
			str = str + v.CloseTime + ",";
			// Both stage id columns are single ints, so each prints as one number, such as 0,
			// rather than as a list.
			str = str + v.PrerequisiteStageIds + ",";
			str = str + v.ViewStageIds + ",";
			str = str + v.Version + "\n";
		}
		// Adds a trailing blank line; no rows gives a lone newline.
		str += "\n";
		Debug.Log(str);
		return str;
	}
	[System.Serializable]
	[CpLuaClass("WorldAreaData")]
	public class WorldAreaData
	{
		public int world_area_id_ = 0;		// WorldAreaId
		public int type_ = 0;		// Type
		public int priority_ = 0;		// Priority
		public string name_ = string.Empty;		// Name
		public string open_time_ = string.Empty;		// OpenTime
		public string close_time_ = string.Empty;		// CloseTime
		public int prerequisite_stage_ids_ = 0;		// PrerequisiteStageIds
		public int view_stage_ids_ = 0;		// ViewStageIds
		public int version_ = 0;		// Version

		public int WorldAreaId { get { return this.world_area_id_; } }
		public int Type { get { return this.type_; } }
		public int Priority { get { return this.priority_; } }
		public string Name { get { return this.name_; } }
		public string OpenTime { get { return this.open_time_; } }
		public string CloseTime { get { return this.close_time_; } }
		public int PrerequisiteStageIds { get { return this.prerequisite_stage_ids_; } }
		public int ViewStageIds { get { return this.view_stage_ids_; } }
		public int Version { get { return this.version_; } }
	}
}

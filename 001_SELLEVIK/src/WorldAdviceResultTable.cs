/*
 * Keeps a Unity asset's serialized list of advice rows, each with four integer and eight string
 * fields, appended one at a time and read back as the stored array. Dump writes the rows of the
 * table passed in as comma-separated lines, logs the text and returns it.
 */
using System;
using System.Linq;

using UnityEngine;

using SELLEVIK.Chopin.Script;

public class WorldAdviceResultTable : ScriptableObject
{
	[SerializeField]
	protected WorldAdviceResultData[] data_list = new WorldAdviceResultData[]{};

	public virtual string GetMasterTableName()
	{
		return "world_advice_result_m.csv";
	}

	public WorldAdviceResultData[] GetAllData { get { return this.data_list; } }
	public void AddData(WorldAdviceResultData item)
	{
		Array.Resize(ref data_list, data_list.Length + 1);
		data_list[data_list.Length - 1] = item;
	}

	public string Dump(WorldAdviceResultTable table)
	{
		var query = table.GetAllData.Select(x => x);
		string str = string.Empty;
		foreach(var v in query)
		{
			// Column order here differs from the field declaration order: LowLevel and HighLevel
			// are declared third and fourth but written last. Reordering the fields does not
			// change the dump, and reordering the dump does not change the fields.
			str = str + v.WorldAdviceResultId + ",";
			str = str + v.Type + ",";
			// The eight strings, including the id lists and URLs, are written unquoted, so a comma
			// inside one splits it across extra columns.
			str = str + v.Title + ",";
			str = str + v.SubTitle + ",";
			str = str + v.Description + ",";
			str = str + v.ButtonText + ",";
			str = str + v.RecommendMonsterIds + ",";
			str = str + v.AbilityIconIds + ",";
			str = str + v.MovieUrl + ",";
			str = str + v.WikiUrl + ",";
			str = str + v.LowLevel + ",";
			// Id 5, type 1, levels 10 to 20 and all strings empty give 5,1,,,,,,,,,10,20, with
			// nine commas between the 1 and the 10.
			str = str + v.HighLevel + "\n";
		}
		str += "\n";
		Debug.Log(str);
		return str;
	}
	[System.Serializable]
	[CpLuaClass("WorldAdviceResultData")]
	public class WorldAdviceResultData
	{
		public int world_advice_result_id_ = 0;		// WorldAdviceResultId
		public int type_ = 0;		// Type
		public int low_level_ = 0;		// LowLevel
		public int high_level_ = 0;		// HighLevel
		public string title_ = string.Empty;		// Title
		public string sub_title_ = string.Empty;		// SubTitle
		public string description_ = string.Empty;		// Description
		public string button_text_ = string.Empty;		// ButtonText
		public string recommend_monster_ids_ = string.Empty;		// RecommendMonsterIds
		public string ability_icon_ids_ = string.Empty;		// AbilityIconIds
		public string movie_url_ = string.Empty;		// MovieUrl
		public string wiki_url_ = string.Empty;		// WikiUrl

		public int WorldAdviceResultId { get { return this.world_advice_result_id_; } }
		public int Type { get { return this.type_; } }
		public string Title { get { return this.title_; } }
		public string SubTitle { get { return this.sub_title_; } }
		public string Description { get { return this.description_; } }
		public string ButtonText { get { return this.button_text_; } }
		public string RecommendMonsterIds { get { return this.recommend_monster_ids_; } }
		public string AbilityIconIds { get { return this.ability_icon_ids_; } }
		public string MovieUrl { get { return this.movie_url_; } }
		public string WikiUrl { get { return this.wiki_url_; } }
		public int LowLevel { get { return this.low_level_; } }
		public int HighLevel { get { return this.high_level_; } }
	}
}

/*
 * Keeps a Unity asset's serialized array of eight-field weapon rows, grows it by one row per
 * AddData call and exposes the array itself. Dump writes the rows of the given table as
 * comma-separated lines in declaration order, logs the text and returns it.
 */
using System;
using System.Linq;

using UnityEngine;

using SELLEVIK.Chopin.Script;

public class WeaponTable : ScriptableObject
{
	[SerializeField]
	protected WeaponData[] data_list = new WeaponData[]{};

	public virtual string GetMasterTableName()
	{
		return "weapon_m.csv";
	}

	public WeaponData[] GetAllData { get { return this.data_list; } }
	public void AddData(WeaponData item)
	{
		// A fresh table starts with length 0, so the first call resizes to 1 and stores the item
		// at index 0.
		Array.Resize(ref data_list, data_list.Length + 1);
		data_list[data_list.Length - 1] = item;
	}

	public string Dump(WeaponTable table)
	{
		var query = table.GetAllData.Select(x => x);
		string str = string.Empty;
		foreach(var v in query)
		{
			str = str + v.WeaponId + ",";
			str = str + v.CategoryId + ",";
			str = str + v.Rarity + ",";
			str = str + v.Attribute + ",";
			str = str + v.ExchangeTopazNum + ",";
			str = str + v.SoulItemGroupId + ",";
			// MovieUrl is the only string column and goes out unquoted; a null value appends
			// nothing.
			str = str + v.MovieUrl + ",";
			str = str + v.Version + "\n";
		}
		// Leaves a blank line after the last row; an empty table dumps a single newline.
		str += "\n";
		Debug.Log(str);
		return str;
	}
	[System.Serializable]
	[CpLuaClass("WeaponData")]
	public class WeaponData
	{
		public int weapon_id_ = 0;		// WeaponId
		public int category_id_ = 0;		// CategoryId
		public int rarity_ = 0;		// Rarity
		public int attribute_ = 0;		// Attribute
		public int exchange_topaz_num_ = 0;		// ExchangeTopazNum
		public int soul_item_group_id_ = 0;		// SoulItemGroupId
		public string movie_url_ = string.Empty;		// MovieUrl
		public int version_ = 0;		// Version

		public int WeaponId { get { return this.weapon_id_; } }
		public int CategoryId { get { return this.category_id_; } }
		public int Rarity { get { return this.rarity_; } }
		public int Attribute { get { return this.attribute_; } }
		public int ExchangeTopazNum { get { return this.exchange_topaz_num_; } }
		public int SoulItemGroupId { get { return this.soul_item_group_id_; } }
		public string MovieUrl { get { return this.movie_url_; } }
		public int Version { get { return this.version_; } }
	}
}

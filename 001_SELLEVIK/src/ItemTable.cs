/*
 * Keeps item master records in a Unity asset. AddData grows the serialized array by one per call,
 * GetAllData returns that array, and Dump turns each record into nine comma-separated values
 * ending in a newline, adds a blank line, logs the text and returns it.
 */
using UnityEngine;
using System.Linq;
using SELLEVIK.Chopin.Script;

public class ItemTable : ScriptableObject
{
	[SerializeField]
	protected ItemData[] data_list = new ItemData[0];

	public virtual string GetMasterTableName() { return "item_m.csv"; }

	public ItemData[] GetAllData { get { return this.data_list; } }

	public void AddData(ItemData item)
	{
		System.Array.Resize(ref this.data_list, this.data_list.Length + 1);
		this.data_list[ this.data_list.Length - 1 ] = item;
	}

	public string Dump(ItemTable table)
	{
		// Dumps the table passed in, which need not be this instance; for an empty table the
		// result is a single newline.
		var list_all_data = from x in table.GetAllData select x;

		string result = string.Empty;

		foreach (var _data in list_all_data)
		{
			result += _data.ItemId + ",";
			result += _data.Type + ",";
			result += _data.Name + ",";
			result += _data.Description + ",";
			result += _data.Price + ",";
			result += _data.Value + ",";
			result += _data.ExValue1 + ",";
			result += _data.MaxNum + ",";
			result += _data.Version + "\n";
		}

		result += "\n";

		Debug.Log(result);

		return result;

	}
	/// <summary>
	/// An item's kind, the item master's type column (ItemData.Type).
	/// </summary>
	public enum ITEM_TYPE
	{
		/// <summary>
		/// The values have gaps, so casting a Type such as 9 to ITEM_TYPE gives a value with no
		/// named member.
		/// </summary>
		GACHA_DRAW = 7,		// ガチャチケット
		SOUL = 8,			// 魂
		EVOLVE_PAPER = 10,	// 進化書
	}

	[CpLuaClass("ItemData")]

	[System.Serializable]
	public class ItemData
	{
		public int item_id_;
		public int type_;
		/// <summary>
		/// Strings start empty, so a record built in code reads as an empty string rather than null
		/// until filled.
		/// </summary>
		public string name_ = string.Empty;
		public string description_ = string.Empty;
		public int price_;
		public int value_;
		public int ex_value1_;
		public int max_num_;
		public int version_;

		public int ItemId { get { return this.item_id_; } }
		public int Type { get { return this.type_; } }
		public string Name { get { return this.name_; } }
		public string Description { get { return this.description_; } }
		public int Price { get { return this.price_; } }
		public int Value { get { return this.value_; } }
		public int ExValue1 { get { return this.ex_value1_; } }
		public int MaxNum { get { return this.max_num_; } }
		public int Version { get { return this.version_; } }
	}

}

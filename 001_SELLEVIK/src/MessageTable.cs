/*
 * Keeps message records in a Unity asset: AddData appends to the serialized array, GetAllData
 * returns it, and Dump logs and returns one comma-separated line per message with a blank line at
 * the end.
 */
using UnityEngine;
using System.Linq;
using SELLEVIK.Chopin.Script;

public class MessageTable : ScriptableObject
{
	[SerializeField]
	protected MessageData[] data_list = new MessageData[0];

	public virtual string GetMasterTableName() { return "message_m.csv"; }

	public MessageData[] GetAllData { get { return this.data_list; } }

	public void AddData(MessageData item)
	{
		System.Array.Resize(ref this.data_list, this.data_list.Length + 1);
		this.data_list[ this.data_list.Length - 1 ] = item;
	}

	public string Dump(MessageTable table)
	{
		var list_all_data = from x in table.GetAllData select x;

		string result = string.Empty;

		foreach (var _data in list_all_data)
		{
			result += _data.MessageId + ",";
			result += _data.SearchKey + ",";
			result += _data.MessageTitle + ",";
			result += _data.MessageText + ",";
			// Version closes the row with no trailing comma, so each line holds five values; a
			// message with id 4, key a, title T, empty text and version 1 prints 4,a,T,,1.
			result += _data.Version;
			result += "\n";
		}

		result += "\n";

		Debug.Log(result);

		return result;

	}
	[CpLuaClass("MessageData")]

	[System.Serializable]
	public class MessageData
	{
		public int message_id_;
		/// <summary>
		/// Strings default to empty, so an unfilled field prints as nothing between commas.
		/// </summary>
		public string search_key_ = string.Empty;
		public string message_title_ = string.Empty;
		public string message_text_ = string.Empty;
		public int version_;

		public int MessageId { get { return this.message_id_; } }
		public string SearchKey { get { return this.search_key_; } }
		public string MessageTitle { get { return this.message_title_; } }
		public string MessageText { get { return this.message_text_; } }
		public int Version { get { return this.version_; } }
	}

}

using System.Collections.Generic;
using System.IO;
using MiniJSON;
using Valvador.MessagePack;

/// <summary>
/// One message a player sends over the multiplayer socket (SocketSystem.AddMessage): how it is
/// sent, its command, the sender, the users it goes to, and its data. It is written as a map
/// {type, index, command, content: {from, to, msg}} in MessagePack (GetByte) or JSON (GetString),
/// as the socket was opened; the receivers are handed content.msg.
/// </summary>
public class Message
{
	private SendCategory m_category;
	private string m_command;
	private int m_from;
	private SOCKET_INDEX_TYPE m_index;
	private List<object> m_to = new List<object>();
	private Dictionary<string, object> m_data = new Dictionary<string, object>();

	public Message(SendCategory category, string command, Dictionary<string, object> data, int fromUserId, SOCKET_INDEX_TYPE index)
	{
		m_category = category;
		m_command = command ?? string.Empty;
		m_from = fromUserId;
		m_index = index;
		if (data != null)
		{
			foreach (KeyValuePair<string, object> entry in data)
			{
				m_data[entry.Key] = entry.Value;
			}
		}
	}

	/// <summary>
	/// Adds a user the message goes to (none: everyone in the sender's room).
	/// </summary>
	public void socketAddToList(string userId)
	{
		m_to.Add(userId);
	}

	public void socketAddDataList(string key, int value)
	{
		m_data[key] = value;
	}

	public byte[] GetByte()
	{
		MemoryStream stream = new MemoryStream();
		new NpMessagePack().Pack(this.ToMap(), stream);
		return stream.ToArray();
	}

	public string GetString()
	{
		return Json.Serialize(this.ToMap());
	}

	private Dictionary<string, object> ToMap()
	{
		Dictionary<string, object> content = new Dictionary<string, object>();
		content.Add("from", m_from);
		content.Add("to", m_to);
		content.Add("msg", m_data);
		Dictionary<string, object> map = new Dictionary<string, object>();
		map.Add("type", (int)m_category);
		map.Add("index", (int)m_index);
		map.Add("command", m_command);
		map.Add("content", content);
		return map;
	}
}

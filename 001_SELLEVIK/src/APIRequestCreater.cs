using System.Collections.Generic;
using System.Text;
using JsonFx.Json;

/// <summary>
/// Builds the fields of an activity's request, as APIAccessParameter.m_oDictRequest holds them
/// under the activity's name: the members of a JSON object, without its braces
/// ("key":value,...).
/// </summary>
public class APIRequestCreater
{
	private List<KeyValuePair<string, object>> m_fields = new List<KeyValuePair<string, object>>();

	public void Add(string key, object value)
	{
		m_fields.Add(new KeyValuePair<string, object>(key, value));
	}

	public string RequestValue()
	{
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, object> field in m_fields)
		{
			if (sb.Length > 0)
			{
				sb.Append(',');
			}
			sb.Append(JsonWriter.Serialize(field.Key));
			sb.Append(':');
			sb.Append(JsonWriter.Serialize(field.Value));
		}
		return sb.ToString();
	}
}

// Stands in for the JSONObject library (a JSON tree with typed Get* readers): reads real JSON through Newtonsoft.Json and writes it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public string str;
	public List<string> keys;
	public List<JSONObject> list;

	private string number = "0";
	private bool boolean;

	public JSONObject()
	{
	}

	public JSONObject(Type t)
	{
		this.type = t;
		if (t == Type.OBJECT)
		{
			this.keys = new List<string>();
			this.list = new List<JSONObject>();
		}
		else if (t == Type.ARRAY)
		{
			this.list = new List<JSONObject>();
		}
	}

	/// <summary>Text that is no JSON gives a NULL object.</summary>
	public JSONObject(string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			return;
		}
		JToken token;
		try
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(json));
			reader.DateParseHandling = DateParseHandling.None;
			token = JToken.ReadFrom(reader);
		}
		catch (JsonReaderException)
		{
			return;
		}
		this.CopyFrom(FromToken(token));
	}

	private static JSONObject FromToken(JToken token)
	{
		switch (token.Type)
		{
		case JTokenType.Object:
			JSONObject obj = new JSONObject(Type.OBJECT);
			foreach (JProperty property in ((JObject)token).Properties())
			{
				obj.SetField(property.Name, FromToken(property.Value));
			}
			return obj;
		case JTokenType.Array:
			JSONObject arr = new JSONObject(Type.ARRAY);
			foreach (JToken item in (JArray)token)
			{
				arr.list.Add(FromToken(item));
			}
			return arr;
		case JTokenType.Integer:
			return CreateNumber(Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture));
		case JTokenType.Float:
			return CreateNumber(token.Value<double>().ToString("R", CultureInfo.InvariantCulture));
		case JTokenType.Boolean:
			return CreateBool(token.Value<bool>());
		case JTokenType.Null:
		case JTokenType.Undefined:
			return new JSONObject();
		default:
			return new JSONObject(Type.STRING) { str = token.Value<string>() };
		}
	}

	private void CopyFrom(JSONObject o)
	{
		this.type = o.type;
		this.str = o.str;
		this.keys = o.keys;
		this.list = o.list;
		this.number = o.number;
		this.boolean = o.boolean;
	}

	private static JSONObject CreateNumber(string text)
	{
		return new JSONObject(Type.NUMBER) { number = text };
	}

	private static JSONObject CreateBool(bool value)
	{
		return new JSONObject(Type.BOOL) { boolean = value };
	}

	public bool IsNull
	{
		get { return this.type == Type.NULL; }
	}

	public bool IsArray
	{
		get { return this.type == Type.ARRAY; }
	}

	public bool IsString
	{
		get { return this.type == Type.STRING; }
	}

	public bool IsNumber
	{
		get { return this.type == Type.NUMBER; }
	}

	public double n
	{
		get
		{
			double value;
			return TryNumber(this, out value) ? value : 0.0;
		}
	}

	public bool IsEmpty
	{
		get
		{
			if (this.type == Type.NULL)
			{
				return true;
			}
			return (this.type == Type.OBJECT || this.type == Type.ARRAY) && this.Count == 0;
		}
	}

	public int Count
	{
		get { return this.list == null ? 0 : this.list.Count; }
	}

	public JSONObject this[string key]
	{
		get
		{
			if (this.keys == null || key == null)
			{
				return null;
			}
			int index = this.keys.IndexOf(key);
			return index < 0 ? null : this.list[index];
		}
	}

	public JSONObject this[int index]
	{
		get
		{
			if (this.list == null || index < 0 || index >= this.list.Count)
			{
				return null;
			}
			return this.list[index];
		}
	}

	public bool HasField(string key)
	{
		return this[key] != null;
	}

	/// <summary>An array whose elements are all objects that carry the given key.</summary>
	public bool IsProperArray(string key)
	{
		if (this.type != Type.ARRAY)
		{
			return false;
		}
		if (this.list == null)
		{
			return true;
		}
		foreach (JSONObject item in this.list)
		{
			if (item == null || !item.HasField(key))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>Appends obj to an array; on an object it is nested as a child keyed by its position.</summary>
	public void Add(JSONObject obj)
	{
		if (obj == null)
		{
			return;
		}
		if (this.type == Type.OBJECT)
		{
			this.AddField(this.Count.ToString(CultureInfo.InvariantCulture), obj);
			return;
		}
		if (this.type != Type.ARRAY)
		{
			this.type = Type.ARRAY;
			this.keys = null;
			this.list = null;
		}
		if (this.list == null)
		{
			this.list = new List<JSONObject>();
		}
		this.list.Add(obj);
	}

	public void AddField(string key, JSONObject obj)
	{
		if (this.type != Type.OBJECT || this.keys == null || this.list == null)
		{
			this.type = Type.OBJECT;
			this.keys = new List<string>();
			this.list = new List<JSONObject>();
		}
		this.keys.Add(key);
		this.list.Add(obj ?? new JSONObject());
	}

	public void AddField(string key, int value)
	{
		this.AddField(key, CreateNumber(value.ToString(CultureInfo.InvariantCulture)));
	}

	public void AddField(string key, string value)
	{
		this.AddField(key, value == null ? new JSONObject() : new JSONObject(Type.STRING) { str = value });
	}

	public void SetField(string key, JSONObject obj)
	{
		int index = this.keys == null ? -1 : this.keys.IndexOf(key);
		if (index < 0)
		{
			this.AddField(key, obj);
		}
		else
		{
			this.list[index] = obj ?? new JSONObject();
		}
	}

	public void SetField(string key, int value)
	{
		this.SetField(key, CreateNumber(value.ToString(CultureInfo.InvariantCulture)));
	}

	public void RemoveField(string key)
	{
		int index = this.keys == null ? -1 : this.keys.IndexOf(key);
		if (index >= 0)
		{
			this.keys.RemoveAt(index);
			this.list.RemoveAt(index);
		}
	}

	public JSONObject GetJSONObject(string key)
	{
		return this[key];
	}

	public int GetInt(string key, int defaultValue = 0)
	{
		double value;
		return TryNumber(this[key], out value) ? (int)value : defaultValue;
	}

	public float GetFloat(string key, float defaultValue = 0f)
	{
		double value;
		return TryNumber(this[key], out value) ? (float)value : defaultValue;
	}

	public double GetDouble(string key, double defaultValue = 0.0)
	{
		double value;
		return TryNumber(this[key], out value) ? value : defaultValue;
	}

	public string GetString(string key, string defaultValue = "")
	{
		JSONObject o = this[key];
		if (o == null || o.type == Type.NULL)
		{
			return defaultValue;
		}
		return o.type == Type.STRING ? o.str : o.ToString();
	}

	public int[] GetIntArray(string key)
	{
		return ToIntArray(this[key]);
	}

	public int[] GetIntArray(int index)
	{
		return ToIntArray(this[index]);
	}

	public string[] GetStringArray(string key)
	{
		JSONObject o = this[key];
		if (o == null || o.type != Type.ARRAY)
		{
			return new string[0];
		}
		string[] result = new string[o.Count];
		for (int i = 0; i < result.Length; i++)
		{
			JSONObject item = o.list[i];
			result[i] = item == null || item.type == Type.NULL ? null : (item.type == Type.STRING ? item.str : item.ToString());
		}
		return result;
	}

	public int[][] GetIntArray2D(string key)
	{
		JSONObject o = this[key];
		if (o == null || o.type != Type.ARRAY)
		{
			return new int[0][];
		}
		int[][] result = new int[o.Count][];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = ToIntArray(o.list[i]);
		}
		return result;
	}

	private static int[] ToIntArray(JSONObject o)
	{
		if (o == null || o.type != Type.ARRAY)
		{
			return new int[0];
		}
		int[] result = new int[o.Count];
		for (int i = 0; i < result.Length; i++)
		{
			double value;
			result[i] = TryNumber(o.list[i], out value) ? (int)value : 0;
		}
		return result;
	}

	private static bool TryNumber(JSONObject o, out double value)
	{
		value = 0.0;
		if (o == null)
		{
			return false;
		}
		switch (o.type)
		{
		case Type.NUMBER:
			return double.TryParse(o.number, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		case Type.STRING:
			return double.TryParse(o.str, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		case Type.BOOL:
			value = o.boolean ? 1.0 : 0.0;
			return true;
		default:
			return false;
		}
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		this.Write(sb);
		return sb.ToString();
	}

	private void Write(StringBuilder sb)
	{
		switch (this.type)
		{
		case Type.STRING:
			WriteString(sb, this.str ?? string.Empty);
			break;
		case Type.NUMBER:
			sb.Append(this.number);
			break;
		case Type.BOOL:
			sb.Append(this.boolean ? "true" : "false");
			break;
		case Type.OBJECT:
			sb.Append('{');
			for (int i = 0; i < this.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				WriteString(sb, this.keys[i]);
				sb.Append(':');
				this.list[i].Write(sb);
			}
			sb.Append('}');
			break;
		case Type.ARRAY:
			sb.Append('[');
			for (int i = 0; i < this.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				this.list[i].Write(sb);
			}
			sb.Append(']');
			break;
		default:
			sb.Append("null");
			break;
		}
	}

	private static void WriteString(StringBuilder sb, string s)
	{
		sb.Append(JsonConvert.ToString(s));
	}
}

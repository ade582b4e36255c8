// Stands in for MiniJSON's Json: writes dictionaries, lists and plain values as real JSON.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Newtonsoft.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>Values that are no string, number, bool, list or dictionary are written as their ToString() text.</summary>
		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		private static void Write(StringBuilder sb, object value)
		{
			if (value == null)
			{
				sb.Append("null");
			}
			else if (value is string || value is char)
			{
				WriteString(sb, value.ToString());
			}
			else if (value is bool)
			{
				sb.Append((bool)value ? "true" : "false");
			}
			else if (value is IDictionary)
			{
				IDictionary dict = (IDictionary)value;
				bool first = true;
				sb.Append('{');
				foreach (DictionaryEntry entry in dict)
				{
					if (!first)
					{
						sb.Append(',');
					}
					WriteString(sb, entry.Key.ToString());
					sb.Append(':');
					Write(sb, entry.Value);
					first = false;
				}
				sb.Append('}');
			}
			else if (value is IList)
			{
				bool first = true;
				sb.Append('[');
				foreach (object item in (IList)value)
				{
					if (!first)
					{
						sb.Append(',');
					}
					Write(sb, item);
					first = false;
				}
				sb.Append(']');
			}
			else if (value is float)
			{
				sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is double || value is decimal)
			{
				sb.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
			}
			else if (value is int || value is uint || value is long || value is ulong || value is short || value is ushort || value is byte || value is sbyte)
			{
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			}
			else
			{
				WriteString(sb, value.ToString());
			}
		}

		private static void WriteString(StringBuilder sb, string s)
		{
			sb.Append(JsonConvert.ToString(s));
		}
	}
}

// Stands in for JsonFx's JsonReader: reads real JSON through Newtonsoft.Json into JsonFx-shaped values.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
	public class JsonReader
	{
		/// <summary>
		/// Objects become Dictionary&lt;string, object&gt;, arrays become arrays typed by their
		/// elements when all share one type (else object[]), whole numbers int (long when larger).
		/// Any other target type is filled from its public fields and properties.
		/// </summary>
		public static T Deserialize<T>(string value)
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(value));
			reader.DateParseHandling = DateParseHandling.None;
			JToken token = JToken.ReadFrom(reader);
			object loose = ToLoose(token);
			if (loose == null || loose is T)
			{
				return (T)loose;
			}
			return token.ToObject<T>();
		}

		private static object ToLoose(JToken token)
		{
			switch (token.Type)
			{
			case JTokenType.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JProperty property in ((JObject)token).Properties())
				{
					dict[property.Name] = ToLoose(property.Value);
				}
				return dict;
			case JTokenType.Array:
				JArray array = (JArray)token;
				object[] items = new object[array.Count];
				Type elementType = null;
				for (int i = 0; i < items.Length; i++)
				{
					items[i] = ToLoose(array[i]);
					Type t = items[i] == null ? typeof(object) : items[i].GetType();
					elementType = elementType == null || elementType == t ? t : typeof(object);
				}
				if (elementType == null || elementType == typeof(object))
				{
					return items;
				}
				Array typed = Array.CreateInstance(elementType, items.Length);
				Array.Copy(items, typed, items.Length);
				return typed;
			case JTokenType.Integer:
				long l = token.Value<long>();
				if (l >= int.MinValue && l <= int.MaxValue)
				{
					return (int)l;
				}
				return l;
			case JTokenType.Float:
				return token.Value<double>();
			case JTokenType.Boolean:
				return token.Value<bool>();
			case JTokenType.Null:
			case JTokenType.Undefined:
				return null;
			default:
				return token.Value<string>();
			}
		}
	}
}

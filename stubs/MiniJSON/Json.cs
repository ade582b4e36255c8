// Stands in for MiniJSON's Json: writes dictionaries, lists and plain values as real JSON through Newtonsoft.Json.
using Newtonsoft.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>A System.Type value is written as its assembly-qualified name, which Type.GetType reads back.</summary>
		public static string Serialize(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}
	}
}

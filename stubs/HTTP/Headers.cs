// Stands in for the UniWeb HTTP library's request headers.
using System.Collections.Generic;
using System.Net.Http;

namespace HTTP
{
	public class Headers
	{
		private readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public void Set(string name, string value)
		{
			this.values[name] = value;
		}

		internal void ApplyTo(HttpRequestMessage message)
		{
			foreach (KeyValuePair<string, string> pair in this.values)
			{
				if (!message.Headers.TryAddWithoutValidation(pair.Key, pair.Value) && message.Content != null)
				{
					message.Content.Headers.Remove(pair.Key);
					message.Content.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
				}
			}
		}
	}
}

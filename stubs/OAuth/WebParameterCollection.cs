// Stand-in for the OAuth library's WebParameterCollection: the name/value pairs that an OAuth request signs.
using System.Collections.Generic;

namespace OAuth
{
	public class WebParameterCollection : List<KeyValuePair<string, string>>
	{
		public void Add(string name, string value)
		{
			Add(new KeyValuePair<string, string>(name, value));
		}
	}
}

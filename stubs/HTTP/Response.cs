// Stands in for the UniWeb HTTP library's HTTP.Response: the status and body of a finished request.
using System.Text;

namespace HTTP
{
	public class Response
	{
		public byte[] Bytes;

		public string Text
		{
			get { return this.Bytes == null ? null : Encoding.UTF8.GetString(this.Bytes); }
		}
	}
}

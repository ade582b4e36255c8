using System.IO;

namespace SELLEVIK.Chopin.Script
{
	/// <summary>
	/// Gives UniLua the script files it looks for by name; Readable tells whether OpenFile can.
	/// </summary>
	public interface ICpLuaFileLoader
	{
		Stream OpenFile(string file_name);

		bool Readable(string file_name);
	}
}

/*
 * Dump outcome codes: zero for success, one for error.
 */
namespace UniLua
{
	public enum DumpStatus
	{
		OK = 0,
		ERROR = 1
	}
}

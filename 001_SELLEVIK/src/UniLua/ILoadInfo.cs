/*
 * Byte source offering read and peek, both returning int rather than byte.
 */
namespace UniLua
{
	public interface ILoadInfo
	{
		int ReadByte();

		int PeekByte();
	}
}

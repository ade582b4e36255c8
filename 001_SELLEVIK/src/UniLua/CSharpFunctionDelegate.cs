/*
 * C# function signature taking a Lua state and returning its pushed-result count.
 */
namespace UniLua
{
	public delegate int CSharpFunctionDelegate(ILuaState state);
}

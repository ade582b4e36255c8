// Stands in for UniLua's ThreadStatus: the status of a load, a call or a coroutine (Lua 5.4's codes).
namespace UniLua
{
	public enum ThreadStatus
	{
		LUA_OK = 0,
		LUA_YIELD = 1,
		LUA_ERRRUN = 2,
		LUA_ERRSYNTAX = 3,
		LUA_ERRMEM = 4,
		LUA_ERRERR = 5,
		LUA_ERRFILE = 6,
	}
}

// Stands in for UniLua's LuaAPI: makes a new Lua state, here a real Lua 5.4 through KeraLua.
namespace UniLua
{
	public static class LuaAPI
	{
		public static ILuaState NewState()
		{
			return LuaState.Open();
		}
	}
}

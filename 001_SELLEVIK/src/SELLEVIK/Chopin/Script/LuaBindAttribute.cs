using System;

namespace SELLEVIK.Chopin.Script
{
	/// <summary>
	/// Marks a class that binds a game type to Lua as an ICpLuaModule.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class LuaBindAttribute : System.Attribute
	{
	}
}

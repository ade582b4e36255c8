/*
 * Binds ConstantNumberTable.ConstantNumberData to Lua as a read-only record. OpenLib returns a
 * library table that is its own __index, holding New and one getter per field. Each getter takes
 * the wrapped instance as argument 1, unwraps it with CpLuaStackControl.ToInstance and pushes a
 * single value. Type, Value and Version arrive in Lua as integers and Name as a string or nil.
 */
using SELLEVIK.Chopin.Script;
using System;
using UniLua;

public sealed class LuaBind_ConstantNumberData : SELLEVIK.Chopin.Script.ICpLuaModule
{
	public LuaBind_ConstantNumberData() {}

	public string Name
	{
		get{ return "ConstantNumberData"; }
	}

	public Type OriginalType
	{
		get{ return typeof(ConstantNumberTable.ConstantNumberData); }
	}

	/// <summary>
	/// The function table is duplicated and stored under its own "__index" key. The stack then
	/// holds just that table, matching the single result returned.
	/// </summary>
	public int OpenLib(ILuaState lua)
	{
		NameFuncPair[] funcs = {
		       new NameFuncPair("Get_ConstantNumberId", Get_ConstantNumberId),
		       new NameFuncPair("Get_Type", Get_Type),
		       new NameFuncPair("Get_Name", Get_Name),
		       new NameFuncPair("Get_Value", Get_Value),
		       new NameFuncPair("Get_Version", Get_Version),
		       new NameFuncPair("New", __New),
 		};
		lua.L_NewLib(funcs);
 		lua.PushValue(-1);
 		lua.SetField(-2, "__index");
		return 1;
	}

	/// <summary>
	/// Wraps an empty record under the name "ConstantNumberData", the same string Name reports.
	/// </summary>
	public static int __New(ILuaState lua)
	{
		CpLuaStackControl.PushInstance(lua, "ConstantNumberData", new ConstantNumberTable.ConstantNumberData());
		return 1;
	}

	private static int Get_ConstantNumberId(ILuaState lua)
	{
		// Calls that omit the instance argument fail here with a Lua error rather than reaching
		// ToInstance.
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_ConstantNumberId is function not static.");
			}

		ConstantNumberTable.ConstantNumberData _this = CpLuaStackControl.ToInstance(lua,1) as ConstantNumberTable.ConstantNumberData;

		lua.PushInteger(_this.ConstantNumberId);
		return 1;
	}
	private static int Get_Type(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_Type is function not static.");
			}

		ConstantNumberTable.ConstantNumberData _this = CpLuaStackControl.ToInstance(lua,1) as ConstantNumberTable.ConstantNumberData;

		lua.PushInteger(_this.Type);
		return 1;
	}
	private static int Get_Name(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_Name is function not static.");
			}

		ConstantNumberTable.ConstantNumberData _this = CpLuaStackControl.ToInstance(lua,1) as ConstantNumberTable.ConstantNumberData;

		// When Name is null, nil is pushed instead of a string, so scripts can test it directly.
		if (_this.Name == null)
		{
				lua.PushNil();
		}
		else
		{
				lua.PushString(_this.Name);
		}
		return 1;
	}
	private static int Get_Value(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_Value is function not static.");
			}

		ConstantNumberTable.ConstantNumberData _this = CpLuaStackControl.ToInstance(lua,1) as ConstantNumberTable.ConstantNumberData;

		// Value is pushed through PushInteger, so Lua sees an integer, not a float.
		lua.PushInteger(_this.Value);
		return 1;
	}
	private static int Get_Version(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_Version is function not static.");
			}

		ConstantNumberTable.ConstantNumberData _this = CpLuaStackControl.ToInstance(lua,1) as ConstantNumberTable.ConstantNumberData;

		lua.PushInteger(_this.Version);
		return 1;
	}
}

/*
 * Exposes the fields of BrotherAbilityTable.BrotherAbilityData to Lua as read-only getters through
 * the ICpLuaModule interface. OpenLib builds one library table that also serves as its own
 * __index. New wraps a fresh record with CpLuaStackControl.PushInstance. Each getter receives that
 * wrapped instance as argument 1, unwraps it and pushes one field back.
 */
using SELLEVIK.Chopin.Script;
using System;
using UniLua;

public sealed class LuaBind_BrotherAbilityData : SELLEVIK.Chopin.Script.ICpLuaModule
{
	public LuaBind_BrotherAbilityData() {}

	/// <summary>
	/// Matches the type name that __New passes to PushInstance.
	/// </summary>
	public string Name
	{
		get{ return "BrotherAbilityData"; }
	}

	public Type OriginalType
	{
		get{ return typeof(BrotherAbilityTable.BrotherAbilityData); }
	}

	/// <summary>
	/// L_NewLib leaves the function table on the stack. PushValue(-1) copies it, and SetField(-2,
	/// "__index") pops the copy into the table's own __index field, so the one returned value is
	/// the self-indexed table.
	/// </summary>
	public int OpenLib(ILuaState lua)
	{
		NameFuncPair[] funcs = {
		       new NameFuncPair("Get_BrotherAbilityId", Get_BrotherAbilityId),
		       new NameFuncPair("Get_BrotherAbilityGroupId", Get_BrotherAbilityGroupId),
		       new NameFuncPair("Get_Name", Get_Name),
		       new NameFuncPair("Get_AbilityId", Get_AbilityId),
		       new NameFuncPair("New", __New),
 		};
		lua.L_NewLib(funcs);
 		lua.PushValue(-1);
 		lua.SetField(-2, "__index");
		return 1;
	}

	public static int __New(ILuaState lua)
	{
		CpLuaStackControl.PushInstance(lua, "BrotherAbilityData", new BrotherAbilityTable.BrotherAbilityData());
		return 1;
	}

	private static int Get_BrotherAbilityId(ILuaState lua)
	{
		// The instance must arrive as argument 1, as colon syntax in Lua supplies it. A call
		// without it raises a Lua error through L_Error with this message instead of reading a
		// field.
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_BrotherAbilityId is function not static.");
			}

		BrotherAbilityTable.BrotherAbilityData _this = CpLuaStackControl.ToInstance(lua,1) as BrotherAbilityTable.BrotherAbilityData;

		lua.PushInteger(_this.BrotherAbilityId);
		return 1;
	}
	private static int Get_BrotherAbilityGroupId(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_BrotherAbilityGroupId is function not static.");
			}

		BrotherAbilityTable.BrotherAbilityData _this = CpLuaStackControl.ToInstance(lua,1) as BrotherAbilityTable.BrotherAbilityData;

		lua.PushInteger(_this.BrotherAbilityGroupId);
		return 1;
	}
	private static int Get_Name(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_Name is function not static.");
			}

		BrotherAbilityTable.BrotherAbilityData _this = CpLuaStackControl.ToInstance(lua,1) as BrotherAbilityTable.BrotherAbilityData;

		// A null Name reaches Lua as nil rather than as a string.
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
	private static int Get_AbilityId(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_AbilityId is function not static.");
			}

		BrotherAbilityTable.BrotherAbilityData _this = CpLuaStackControl.ToInstance(lua,1) as BrotherAbilityTable.BrotherAbilityData;

		lua.PushInteger(_this.AbilityId);
		return 1;
	}
}

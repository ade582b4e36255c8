/*
 * Lets Lua scripts read BrotherAbilityMappingTable.BrotherAbilityMappingData records. The records
 * are created through New and read through one getter per field. OpenLib registers the getters in
 * a table whose __index is the table itself, so wrapped instances resolve methods like Get_KindNum
 * from it. Every getter expects the instance as its first argument and returns exactly one
 * integer. Nothing here writes to a record, so values set on the C# side are only observed.
 */
using SELLEVIK.Chopin.Script;
using System;
using UniLua;

public sealed class LuaBind_BrotherAbilityMappingData : SELLEVIK.Chopin.Script.ICpLuaModule
{
	public LuaBind_BrotherAbilityMappingData() {}

	/// <summary>
	/// Module name, and the same string __New uses as the wrapped instance's type name, so both
	/// must stay in step.
	/// </summary>
	public string Name
	{
		get{ return "BrotherAbilityMappingData"; }
	}

	/// <summary>
	/// The C# type whose instances this module wraps and unwraps.
	/// </summary>
	public Type OriginalType
	{
		get{ return typeof(BrotherAbilityMappingTable.BrotherAbilityMappingData); }
	}

	/// <summary>
	/// After L_NewLib pushes the table, the copy from PushValue(-1) is consumed by SetField(-2,
	/// "__index"). That leaves only the library table, which the return value of 1 hands back.
	/// </summary>
	public int OpenLib(ILuaState lua)
	{
		NameFuncPair[] funcs = {
		       new NameFuncPair("Get_BrotherAbilityMappingId", Get_BrotherAbilityMappingId),
		       new NameFuncPair("Get_BrotherAbilityGroupId", Get_BrotherAbilityGroupId),
		       new NameFuncPair("Get_BrotherNum", Get_BrotherNum),
		       new NameFuncPair("Get_GuestsNum", Get_GuestsNum),
		       new NameFuncPair("Get_KindNum", Get_KindNum),
		       new NameFuncPair("Get_Attribute1", Get_Attribute1),
		       new NameFuncPair("Get_Attribute2", Get_Attribute2),
		       new NameFuncPair("Get_Attribute3", Get_Attribute3),
		       new NameFuncPair("Get_Attribute4", Get_Attribute4),
		       new NameFuncPair("Get_Attribute5", Get_Attribute5),
		       new NameFuncPair("New", __New),
 		};
		lua.L_NewLib(funcs);
 		lua.PushValue(-1);
 		lua.SetField(-2, "__index");
		return 1;
	}

	/// <summary>
	/// Pushes a default-constructed record with no fields filled in and returns it as the single
	/// result. Scripts normally read records that already carry table data rather than these
	/// blanks.
	/// </summary>
	public static int __New(ILuaState lua)
	{
		CpLuaStackControl.PushInstance(lua, "BrotherAbilityMappingData", new BrotherAbilityMappingTable.BrotherAbilityMappingData());
		return 1;
	}

	private static int Get_BrotherAbilityMappingId(ILuaState lua)
	{
		// Guards against calling the getter without its instance, for example with a dot instead
		// of a colon. L_Error raises a Lua error and does not return normally to this method.
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_BrotherAbilityMappingId is function not static.");
			}

		// The table at argument 1 is unwrapped back to the C# record by
		// CpLuaStackControl.ToInstance, and the as-cast types it for field access.
		BrotherAbilityMappingTable.BrotherAbilityMappingData _this = CpLuaStackControl.ToInstance(lua,1) as BrotherAbilityMappingTable.BrotherAbilityMappingData;

		lua.PushInteger(_this.BrotherAbilityMappingId);
		return 1;
	}
	private static int Get_BrotherAbilityGroupId(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_BrotherAbilityGroupId is function not static.");
			}

		BrotherAbilityMappingTable.BrotherAbilityMappingData _this = CpLuaStackControl.ToInstance(lua,1) as BrotherAbilityMappingTable.BrotherAbilityMappingData;

		lua.PushInteger(_this.BrotherAbilityGroupId);
		return 1;
	}
	/// <summary>
	/// This getter and every one after it follow the same steps: check argument 1 is a table,
	/// unwrap it, push one integer field, and return 1 so Lua receives that single value.
	/// </summary>
	private static int Get_BrotherNum(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_BrotherNum is function not static.");
			}

		BrotherAbilityMappingTable.BrotherAbilityMappingData _this = CpLuaStackControl.ToInstance(lua,1) as BrotherAbilityMappingTable.BrotherAbilityMappingData;

		lua.PushInteger(_this.BrotherNum);
		return 1;
	}
	private static int Get_GuestsNum(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_GuestsNum is function not static.");
			}

		BrotherAbilityMappingTable.BrotherAbilityMappingData _this = CpLuaStackControl.ToInstance(lua,1) as BrotherAbilityMappingTable.BrotherAbilityMappingData;

		lua.PushInteger(_this.GuestsNum);
		return 1;
	}
	private static int Get_KindNum(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_KindNum is function not static.");
			}

		BrotherAbilityMappingTable.BrotherAbilityMappingData _this = CpLuaStackControl.ToInstance(lua,1) as BrotherAbilityMappingTable.BrotherAbilityMappingData;

		lua.PushInteger(_this.KindNum);
		return 1;
	}
	/// <summary>
	/// Attribute1 through Attribute5 are exposed as five separate getters rather than one indexed
	/// call. A script wanting the third one calls Get_Attribute3 on the record.
	/// </summary>
	private static int Get_Attribute1(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_Attribute1 is function not static.");
			}

		BrotherAbilityMappingTable.BrotherAbilityMappingData _this = CpLuaStackControl.ToInstance(lua,1) as BrotherAbilityMappingTable.BrotherAbilityMappingData;

		lua.PushInteger(_this.Attribute1);
		return 1;
	}
	private static int Get_Attribute2(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_Attribute2 is function not static.");
			}

		BrotherAbilityMappingTable.BrotherAbilityMappingData _this = CpLuaStackControl.ToInstance(lua,1) as BrotherAbilityMappingTable.BrotherAbilityMappingData;

		lua.PushInteger(_this.Attribute2);
		return 1;
	}
	private static int Get_Attribute3(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_Attribute3 is function not static.");
			}

		BrotherAbilityMappingTable.BrotherAbilityMappingData _this = CpLuaStackControl.ToInstance(lua,1) as BrotherAbilityMappingTable.BrotherAbilityMappingData;

		lua.PushInteger(_this.Attribute3);
		return 1;
	}
	private static int Get_Attribute4(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_Attribute4 is function not static.");
			}

		BrotherAbilityMappingTable.BrotherAbilityMappingData _this = CpLuaStackControl.ToInstance(lua,1) as BrotherAbilityMappingTable.BrotherAbilityMappingData;

		lua.PushInteger(_this.Attribute4);
		return 1;
	}
	private static int Get_Attribute5(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("Get_Attribute5 is function not static.");
			}

		BrotherAbilityMappingTable.BrotherAbilityMappingData _this = CpLuaStackControl.ToInstance(lua,1) as BrotherAbilityMappingTable.BrotherAbilityMappingData;

		lua.PushInteger(_this.Attribute5);
		return 1;
	}
}

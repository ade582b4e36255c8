/*
 * Exposes a MonsterTable.MonsterChunkTable.MonsterChunkData record to UniLua scripts as a library
 * table with a New constructor and read-only getters. OpenLib builds that table and makes it its
 * own __index. __New pushes a fresh record through CpLuaStackControl. Each getter takes the
 * instance as argument 1, unwraps it with ToInstance and pushes one field back.
 */
using UnityEngine;
using System;
using SELLEVIK.Chopin.Script;
using UniLua;
using UnityEngine.UI;
using UnityEngine.UI;

public sealed class LuaBind_MonsterChunkData : ICpLuaModule
{
	public string Name
	{
		get { return "MonsterChunkData"; }
	}

	public System.Type	OriginalType
	{
		get { return typeof(MonsterChunkTable.MonsterChunkData); }
	}

	public int	OpenLib(ILuaState lua)
	{
		NameFuncPair[] funcs = {
			new NameFuncPair("Get_MonsterChunkId", Get_MonsterChunkId),
			new NameFuncPair("Get_SortId", Get_SortId),
			new NameFuncPair("Get_Name", Get_Name),
			new NameFuncPair("Get_Description", Get_Description),
			new NameFuncPair("Get_MonsterId", Get_MonsterId),
			new NameFuncPair("Get_NeedNum", Get_NeedNum),
			new NameFuncPair("Get_Version", Get_Version),
			new NameFuncPair("New", __New),
		};

		// L_NewLib leaves the new table on top of the stack. The copy pushed next is popped by
		// SetField, which stores it as the table's own __index, so lookups on a value using this
		// table as its metatable find the getters.
		lua.L_NewLib(funcs);
		lua.PushValue(-1);
		lua.SetField(-2, "__index");

		// One result: the library table left on the stack.
		return 1;
	}

	public static int	__New(ILuaState lua)
	{
		CpLuaStackControl.PushInstance(lua, "MonsterChunkData", new MonsterChunkTable.MonsterChunkData());
		return 1;
	}

	private static int Get_MonsterChunkId(ILuaState lua)
	{
		// A colon call, chunk:Get_MonsterChunkId(), passes the instance as argument 1. A dot call
		// without it leaves argument 1 empty, so this check raises the Lua error.
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_MonsterChunkId is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterChunkTable.MonsterChunkData;
		lua.PushInteger(val.MonsterChunkId);
		return 1;
	}

	private static int Get_SortId(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_SortId is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterChunkTable.MonsterChunkData;
		lua.PushInteger(val.SortId);
		return 1;
	}

	private static int Get_Name(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_Name is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterChunkTable.MonsterChunkData;
		// A null string is pushed as nil, not as an empty string, so Lua code can test the result
		// against nil.
		if(val.Name == null)
			{ lua.PushNil(); }
		else
			{ lua.PushString(val.Name); }
		return 1;
	}

	private static int Get_Description(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_Description is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterChunkTable.MonsterChunkData;
		if(val.Description == null)
			{ lua.PushNil(); }
		else
			{ lua.PushString(val.Description); }
		return 1;
	}

	private static int Get_MonsterId(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_MonsterId is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterChunkTable.MonsterChunkData;
		lua.PushInteger(val.MonsterId);
		return 1;
	}

	private static int Get_NeedNum(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_NeedNum is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterChunkTable.MonsterChunkData;
		lua.PushInteger(val.NeedNum);
		return 1;
	}

	private static int Get_Version(ILuaState lua)
	{
		if(!lua.IsTable(1))
		{
			return lua.L_Error("Get_Version is function not static.");
		}

		var val = CpLuaStackControl.ToInstance(lua, 1) as MonsterChunkTable.MonsterChunkData;
		lua.PushInteger(val.Version);
		return 1;
	}

}

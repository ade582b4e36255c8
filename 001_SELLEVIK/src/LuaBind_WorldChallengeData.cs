/*
 * Exposes WorldChallengeData objects to Lua scripts as a library containing a constructor and
 * read-only getters. OpenLib registers each getter under its Get_ name together with New, then
 * makes the library table its own __index, so the table can also serve as the lookup source for
 * instances. Lua code calls New to get a wrapped instance and then calls getters on it with colon
 * syntax. Each getter checks that a table sits at index 1, unwraps it through
 * CpLuaStackControl.ToInstance, and pushes a single field back as an integer, a string or nil.
 * None of the handlers write to the object.
 */
using System;
using UniLua;
using SELLEVIK.Chopin.Script;
using static WorldChallengeTable;

/// <summary>
/// Implements ICpLuaModule through Name, OriginalType and OpenLib, and holds no fields, so any
/// instance of this class behaves the same.
/// </summary>
public sealed class LuaBind_WorldChallengeData : ICpLuaModule
{
	public LuaBind_WorldChallengeData() {
	}

	/// <summary>
	/// The same literal is passed to PushInstance in __New, so a rename must change both places.
	/// </summary>
	public string Name {
		get {
			return "WorldChallengeData";
		}
	}

	/// <summary>
	/// Names the CLR type that every getter below casts the unwrapped object to.
	/// </summary>
	public Type OriginalType {
		get {
			return typeof(WorldChallengeData);
		}
	}

	public int OpenLib(ILuaState lua) {
		// Each Lua-visible name maps to one static handler. A field gets exposed only by writing a
		// getter and adding its pair here; otherwise the key is simply nil in Lua.
		NameFuncPair[] array = new NameFuncPair[]{
			new NameFuncPair("Get_WorldChallengeId", new CSharpFunctionDelegate(Get_WorldChallengeId)), 
			new NameFuncPair("Get_WorldStageId", new CSharpFunctionDelegate(Get_WorldStageId)), 
			new NameFuncPair("Get_WorldChallengePatternId1", new CSharpFunctionDelegate(Get_WorldChallengePatternId1)), 
			new NameFuncPair("Get_WorldChallengePatternName1", new CSharpFunctionDelegate(Get_WorldChallengePatternName1)), 
			new NameFuncPair("Get_WorldChallengePatternValue1", new CSharpFunctionDelegate(Get_WorldChallengePatternValue1)), 
			new NameFuncPair("Get_WorldChallengePatternId2", new CSharpFunctionDelegate(Get_WorldChallengePatternId2)), 
			new NameFuncPair("Get_WorldChallengePatternName2", new CSharpFunctionDelegate(Get_WorldChallengePatternName2)), 
			new NameFuncPair("Get_WorldChallengePatternValue2", new CSharpFunctionDelegate(Get_WorldChallengePatternValue2)), 
			new NameFuncPair("Get_WorldChallengePatternId3", new CSharpFunctionDelegate(Get_WorldChallengePatternId3)), 
			new NameFuncPair("Get_WorldChallengePatternName3", new CSharpFunctionDelegate(Get_WorldChallengePatternName3)), 
			new NameFuncPair("Get_WorldChallengePatternValue3", new CSharpFunctionDelegate(Get_WorldChallengePatternValue3)), 
			new NameFuncPair("Get_PrizeCategory1", new CSharpFunctionDelegate(Get_PrizeCategory1)), 
			new NameFuncPair("Get_PrizeValue1", new CSharpFunctionDelegate(Get_PrizeValue1)), 
			new NameFuncPair("Get_PrizeNum1", new CSharpFunctionDelegate(Get_PrizeNum1)), 
			new NameFuncPair("Get_PrizeCategory2", new CSharpFunctionDelegate(Get_PrizeCategory2)), 
			new NameFuncPair("Get_PrizeValue2", new CSharpFunctionDelegate(Get_PrizeValue2)), 
			new NameFuncPair("Get_PrizeNum2", new CSharpFunctionDelegate(Get_PrizeNum2)), 
			new NameFuncPair("Get_Version", new CSharpFunctionDelegate(Get_Version)), 
			new NameFuncPair("New", new CSharpFunctionDelegate(__New)), 
		};
		// Stack trace: L_NewLib leaves the new table T as [T]; PushValue(-1) copies it to [T, T];
		// SetField(-2, "__index") pops the copy and stores it as T.__index, leaving [T]. The copy
		// is needed because SetField consumes the top value.
		lua.L_NewLib(array);
		lua.PushValue(-1);
		lua.SetField(-2, "__index");
		// One return value: the library table still on the stack.
		return 1;
	}

	/// <summary>
	/// Pushes a default-constructed WorldChallengeData wrapped under the module name as New's
	/// single result. Any arguments given to New are not read.
	/// </summary>
	public static int __New(ILuaState lua) {
		CpLuaStackControl.PushInstance(lua, "WorldChallengeData", new WorldChallengeData());
		return 1;
	}

	private static int Get_WorldChallengeId(ILuaState lua) {
		// A colon call such as data:Get_WorldChallengeId() puts the instance at index 1. A dot
		// call without the receiver leaves index 1 empty or not a table, and the call ends here.
		if (!lua.IsTable(1)) {
			// L_Error raises a Lua error with this text, so no value reaches the caller.
			return lua.L_Error("Get_WorldChallengeId is function not static.");
		}
		// The table must wrap a WorldChallengeData. For any other type the as cast yields null,
		// and the property read on the next line would then throw NullReferenceException.
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		// Exactly one value is left on the stack, which is why the handler returns 1.
		lua.PushInteger(worldChallengeData.WorldChallengeId);
		return 1;
	}

	private static int Get_WorldStageId(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_WorldStageId is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		lua.PushInteger(worldChallengeData.WorldStageId);
		return 1;
	}

	private static int Get_WorldChallengePatternId1(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_WorldChallengePatternId1 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		lua.PushInteger(worldChallengeData.WorldChallengePatternId1);
		return 1;
	}

	private static int Get_WorldChallengePatternName1(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_WorldChallengePatternName1 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		// Only null maps to nil. An empty string is still pushed as "" through PushString.
		if (worldChallengeData.WorldChallengePatternName1 == null) {
			lua.PushNil();
		} else {
			lua.PushString(worldChallengeData.WorldChallengePatternName1);
		}
		return 1;
	}

	private static int Get_WorldChallengePatternValue1(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_WorldChallengePatternValue1 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		// Same null-to-nil rule as the name getter.
		if (worldChallengeData.WorldChallengePatternValue1 == null) {
			lua.PushNil();
		} else {
			lua.PushString(worldChallengeData.WorldChallengePatternValue1);
		}
		return 1;
	}

	/// <summary>
	/// Pattern slots 2 and 3 repeat slot 1: the Id is pushed as an integer, and Name and Value are
	/// pushed as a string or nil.
	/// </summary>
	private static int Get_WorldChallengePatternId2(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_WorldChallengePatternId2 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		lua.PushInteger(worldChallengeData.WorldChallengePatternId2);
		return 1;
	}

	private static int Get_WorldChallengePatternName2(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_WorldChallengePatternName2 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		if (worldChallengeData.WorldChallengePatternName2 == null) {
			lua.PushNil();
		} else {
			lua.PushString(worldChallengeData.WorldChallengePatternName2);
		}
		return 1;
	}

	private static int Get_WorldChallengePatternValue2(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_WorldChallengePatternValue2 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		// A null value becomes nil here too, so scripts must test for nil before using it as a
		// string.
		if (worldChallengeData.WorldChallengePatternValue2 == null) {
			lua.PushNil();
		} else {
			lua.PushString(worldChallengeData.WorldChallengePatternValue2);
		}
		return 1;
	}

	private static int Get_WorldChallengePatternId3(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_WorldChallengePatternId3 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		lua.PushInteger(worldChallengeData.WorldChallengePatternId3);
		return 1;
	}

	private static int Get_WorldChallengePatternName3(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_WorldChallengePatternName3 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		if (worldChallengeData.WorldChallengePatternName3 == null) {
			lua.PushNil();
		} else {
			lua.PushString(worldChallengeData.WorldChallengePatternName3);
		}
		return 1;
	}

	private static int Get_WorldChallengePatternValue3(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_WorldChallengePatternValue3 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		if (worldChallengeData.WorldChallengePatternValue3 == null) {
			lua.PushNil();
		} else {
			lua.PushString(worldChallengeData.WorldChallengePatternValue3);
		}
		return 1;
	}

	/// <summary>
	/// Prize slots 1 and 2 each expose three integer fields (category, value and count), pushed
	/// unchanged without any lookup.
	/// </summary>
	private static int Get_PrizeCategory1(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_PrizeCategory1 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		lua.PushInteger(worldChallengeData.PrizeCategory1);
		return 1;
	}

	private static int Get_PrizeValue1(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_PrizeValue1 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		lua.PushInteger(worldChallengeData.PrizeValue1);
		return 1;
	}

	private static int Get_PrizeNum1(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_PrizeNum1 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		// The count is pushed as stored; no range is checked here.
		lua.PushInteger(worldChallengeData.PrizeNum1);
		return 1;
	}

	private static int Get_PrizeCategory2(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_PrizeCategory2 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		lua.PushInteger(worldChallengeData.PrizeCategory2);
		return 1;
	}

	private static int Get_PrizeValue2(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_PrizeValue2 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		lua.PushInteger(worldChallengeData.PrizeValue2);
		return 1;
	}

	private static int Get_PrizeNum2(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_PrizeNum2 is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		lua.PushInteger(worldChallengeData.PrizeNum2);
		return 1;
	}

	/// <summary>
	/// Version goes through the same integer path as the other fields; nothing in this binding
	/// compares it.
	/// </summary>
	private static int Get_Version(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_Version is function not static.");
		}
		WorldChallengeData worldChallengeData = CpLuaStackControl.ToInstance(lua, 1) as WorldChallengeData;
		lua.PushInteger(worldChallengeData.Version);
		return 1;
	}
}

/*
 * Gives Lua scripts read access to WorldLectureData objects through New and eighteen getters:
 * WorldLectureId, StageId, and MonsterId and Level for each of eight numbered slots. OpenLib
 * registers them in a library table whose __index points back at itself. Scripts create an
 * instance with New and read it with colon calls. Each getter checks for a table at index 1,
 * unwraps it with CpLuaStackControl.ToInstance and pushes one integer. Unlike the challenge
 * binding there are no string fields and no Version getter, so every getter follows the same
 * integer-only path.
 */
using System;
using UniLua;
using SELLEVIK.Chopin.Script;
using static WorldLectureTable;

/// <summary>
/// Has no fields; all behaviour lives in the static handlers registered by OpenLib.
/// </summary>
public sealed class LuaBind_WorldLectureData : ICpLuaModule
{
	public LuaBind_WorldLectureData() {
	}

	/// <summary>
	/// Must match the literal used in __New, because both name the same wrapped type.
	/// </summary>
	public string Name {
		get {
			return "WorldLectureData";
		}
	}

	public Type OriginalType {
		get {
			return typeof(WorldLectureData);
		}
	}

	public int OpenLib(ILuaState lua) {
		// Monster and level getters are registered in numbered pairs from 1 to 8. A further slot
		// would need both getters written and both pairs added here.
		NameFuncPair[] array = new NameFuncPair[]{
			new NameFuncPair("Get_WorldLectureId", new CSharpFunctionDelegate(Get_WorldLectureId)), 
			new NameFuncPair("Get_StageId", new CSharpFunctionDelegate(Get_StageId)), 
			new NameFuncPair("Get_MonsterId1", new CSharpFunctionDelegate(Get_MonsterId1)), 
			new NameFuncPair("Get_Level1", new CSharpFunctionDelegate(Get_Level1)), 
			new NameFuncPair("Get_MonsterId2", new CSharpFunctionDelegate(Get_MonsterId2)), 
			new NameFuncPair("Get_Level2", new CSharpFunctionDelegate(Get_Level2)), 
			new NameFuncPair("Get_MonsterId3", new CSharpFunctionDelegate(Get_MonsterId3)), 
			new NameFuncPair("Get_Level3", new CSharpFunctionDelegate(Get_Level3)), 
			new NameFuncPair("Get_MonsterId4", new CSharpFunctionDelegate(Get_MonsterId4)), 
			new NameFuncPair("Get_Level4", new CSharpFunctionDelegate(Get_Level4)), 
			new NameFuncPair("Get_MonsterId5", new CSharpFunctionDelegate(Get_MonsterId5)), 
			new NameFuncPair("Get_Level5", new CSharpFunctionDelegate(Get_Level5)), 
			new NameFuncPair("Get_MonsterId6", new CSharpFunctionDelegate(Get_MonsterId6)), 
			new NameFuncPair("Get_Level6", new CSharpFunctionDelegate(Get_Level6)), 
			new NameFuncPair("Get_MonsterId7", new CSharpFunctionDelegate(Get_MonsterId7)), 
			new NameFuncPair("Get_Level7", new CSharpFunctionDelegate(Get_Level7)), 
			new NameFuncPair("Get_MonsterId8", new CSharpFunctionDelegate(Get_MonsterId8)), 
			new NameFuncPair("Get_Level8", new CSharpFunctionDelegate(Get_Level8)), 
			new NameFuncPair("New", new CSharpFunctionDelegate(__New)), 
		};
		// L_NewLib leaves [T]; PushValue copies it to [T, T]; SetField pops the copy into
		// T.__index, leaving [T] as the single result.
		lua.L_NewLib(array);
		lua.PushValue(-1);
		lua.SetField(-2, "__index");
		return 1;
	}

	/// <summary>
	/// Pushes a fresh default WorldLectureData wrapped under the module name and returns it as
	/// New's only result. Arguments are not read.
	/// </summary>
	public static int __New(ILuaState lua) {
		CpLuaStackControl.PushInstance(lua, "WorldLectureData", new WorldLectureData());
		return 1;
	}

	private static int Get_WorldLectureId(ILuaState lua) {
		// Rejects calls whose first argument is not a table, as happens when a getter is called
		// with a dot and no receiver.
		if (!lua.IsTable(1)) {
			// Raises a Lua error, so the handler pushes nothing.
			return lua.L_Error("Get_WorldLectureId is function not static.");
		}
		// Relies on the table wrapping a WorldLectureData. The as cast gives null for any other
		// type, and reading a property through null throws NullReferenceException.
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		// One integer is pushed, and returning 1 hands exactly that value to Lua.
		lua.PushInteger(worldLectureData.WorldLectureId);
		return 1;
	}

	private static int Get_StageId(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_StageId is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.StageId);
		return 1;
	}

	/// <summary>
	/// Slot 1 of eight. Each slot's getters read the matching numbered property, for example
	/// Get_Level3 reads Level3, and nothing here checks whether a slot is empty.
	/// </summary>
	private static int Get_MonsterId1(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_MonsterId1 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.MonsterId1);
		return 1;
	}

	private static int Get_Level1(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_Level1 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.Level1);
		return 1;
	}

	private static int Get_MonsterId2(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_MonsterId2 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.MonsterId2);
		return 1;
	}

	/// <summary>
	/// The level is pushed as stored and is not clamped or validated.
	/// </summary>
	private static int Get_Level2(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_Level2 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.Level2);
		return 1;
	}

	private static int Get_MonsterId3(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_MonsterId3 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.MonsterId3);
		return 1;
	}

	private static int Get_Level3(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_Level3 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.Level3);
		return 1;
	}

	private static int Get_MonsterId4(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_MonsterId4 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.MonsterId4);
		return 1;
	}

	private static int Get_Level4(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_Level4 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.Level4);
		return 1;
	}

	/// <summary>
	/// Slots 5 to 8 are built the same way as slot 1.
	/// </summary>
	private static int Get_MonsterId5(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_MonsterId5 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.MonsterId5);
		return 1;
	}

	private static int Get_Level5(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_Level5 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.Level5);
		return 1;
	}

	private static int Get_MonsterId6(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_MonsterId6 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.MonsterId6);
		return 1;
	}

	private static int Get_Level6(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_Level6 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.Level6);
		return 1;
	}

	private static int Get_MonsterId7(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_MonsterId7 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.MonsterId7);
		return 1;
	}

	private static int Get_Level7(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_Level7 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.Level7);
		return 1;
	}

	private static int Get_MonsterId8(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_MonsterId8 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.MonsterId8);
		return 1;
	}

	/// <summary>
	/// Last registered getter, for slot 8.
	/// </summary>
	private static int Get_Level8(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_Level8 is function not static.");
		}
		WorldLectureData worldLectureData = CpLuaStackControl.ToInstance(lua, 1) as WorldLectureData;
		lua.PushInteger(worldLectureData.Level8);
		return 1;
	}
}

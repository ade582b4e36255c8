/*
 * Binds WorldStageChunkData for Lua. OpenLib publishes New and seven integer getters in a library
 * table that indexes itself. New pushes a freshly constructed wrapped instance. Each getter takes
 * the instance at index 1, unwraps it through CpLuaStackControl.ToInstance and pushes one field.
 */
using System;
using UniLua;
using SELLEVIK.Chopin.Script;
using static WorldStageChunkTable;

/// <summary>
/// Holds no fields; Name and OriginalType only describe the binding.
/// </summary>
public sealed class LuaBind_WorldStageChunkData : ICpLuaModule
{
	public LuaBind_WorldStageChunkData() {
	}

	public string Name {
		get {
			return "WorldStageChunkData";
		}
	}

	public Type OriginalType {
		get {
			return typeof(WorldStageChunkData);
		}
	}

	public int OpenLib(ILuaState lua) {
		NameFuncPair[] array = new NameFuncPair[]{
			new NameFuncPair("Get_WorldStageChunkId", new CSharpFunctionDelegate(Get_WorldStageChunkId)), 
			new NameFuncPair("Get_WorldStageId", new CSharpFunctionDelegate(Get_WorldStageId)), 
			new NameFuncPair("Get_AssetCategory", new CSharpFunctionDelegate(Get_AssetCategory)), 
			new NameFuncPair("Get_AssetValue", new CSharpFunctionDelegate(Get_AssetValue)), 
			new NameFuncPair("Get_AssetNum", new CSharpFunctionDelegate(Get_AssetNum)), 
			new NameFuncPair("Get_Lot", new CSharpFunctionDelegate(Get_Lot)), 
			new NameFuncPair("Get_Version", new CSharpFunctionDelegate(Get_Version)), 
			new NameFuncPair("New", new CSharpFunctionDelegate(__New)), 
		};
		lua.L_NewLib(array);
		// Copying the table before SetField keeps one reference on the stack after __index is
		// stored, so OpenLib can return it.
		lua.PushValue(-1);
		lua.SetField(-2, "__index");
		return 1;
	}

	/// <summary>
	/// Any arguments passed to New are ignored; the result is always a default WorldStageChunkData.
	/// </summary>
	public static int __New(ILuaState lua) {
		CpLuaStackControl.PushInstance(lua, "WorldStageChunkData", new WorldStageChunkData());
		return 1;
	}

	private static int Get_WorldStageChunkId(ILuaState lua) {
		// The receiver must be a table at index 1, which colon syntax supplies.
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_WorldStageChunkId is function not static.");
		}
		// The as cast yields null if the wrapped object is another type, and the next property
		// read would then throw.
		WorldStageChunkData worldStageChunkData = CpLuaStackControl.ToInstance(lua, 1) as WorldStageChunkData;
		lua.PushInteger(worldStageChunkData.WorldStageChunkId);
		return 1;
	}

	private static int Get_WorldStageId(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_WorldStageId is function not static.");
		}
		WorldStageChunkData worldStageChunkData = CpLuaStackControl.ToInstance(lua, 1) as WorldStageChunkData;
		lua.PushInteger(worldStageChunkData.WorldStageId);
		return 1;
	}

	private static int Get_AssetCategory(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_AssetCategory is function not static.");
		}
		WorldStageChunkData worldStageChunkData = CpLuaStackControl.ToInstance(lua, 1) as WorldStageChunkData;
		lua.PushInteger(worldStageChunkData.AssetCategory);
		return 1;
	}

	private static int Get_AssetValue(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_AssetValue is function not static.");
		}
		WorldStageChunkData worldStageChunkData = CpLuaStackControl.ToInstance(lua, 1) as WorldStageChunkData;
		lua.PushInteger(worldStageChunkData.AssetValue);
		return 1;
	}

	private static int Get_AssetNum(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_AssetNum is function not static.");
		}
		WorldStageChunkData worldStageChunkData = CpLuaStackControl.ToInstance(lua, 1) as WorldStageChunkData;
		lua.PushInteger(worldStageChunkData.AssetNum);
		return 1;
	}

	/// <summary>
	/// Lot is pushed as stored, with no range or lookup applied in this binding.
	/// </summary>
	private static int Get_Lot(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_Lot is function not static.");
		}
		WorldStageChunkData worldStageChunkData = CpLuaStackControl.ToInstance(lua, 1) as WorldStageChunkData;
		lua.PushInteger(worldStageChunkData.Lot);
		return 1;
	}

	/// <summary>
	/// Version is pushed as a plain integer like the other fields.
	/// </summary>
	private static int Get_Version(ILuaState lua) {
		if (!lua.IsTable(1)) {
			return lua.L_Error("Get_Version is function not static.");
		}
		WorldStageChunkData worldStageChunkData = CpLuaStackControl.ToInstance(lua, 1) as WorldStageChunkData;
		lua.PushInteger(worldStageChunkData.Version);
		return 1;
	}
}

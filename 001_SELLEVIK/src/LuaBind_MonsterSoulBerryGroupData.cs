/*
 * Lets Lua scripts create MonsterSoulBerryGroupTable.MonsterSoulBerryGroupData records and read
 * their four fields, each returned as a Lua integer. OpenLib returns a function table that is its
 * own __index. New pushes a default record, and each getter reads the instance passed as argument
 * 1.
 */
using System;
using UniLua;
using static MonsterSoulBerryGroupTable;
using SELLEVIK.Chopin.Script;
public sealed class LuaBind_MonsterSoulBerryGroupData : ICpLuaModule {
public LuaBind_MonsterSoulBerryGroupData()
{
}
public string Name
{
	get
	{
		return "MonsterSoulBerryGroupData";
	}
}
public Type OriginalType
{
	get
	{
		return typeof(MonsterSoulBerryGroupTable.MonsterSoulBerryGroupData);
	}
}
/// <summary>
/// Returns 1 for the module table. SetField(-2) pops the copy made by PushValue(-1) as it becomes
/// the table's __index.
/// </summary>
public int OpenLib(ILuaState lua)
{
	NameFuncPair[] l = new NameFuncPair[]
	{
		new NameFuncPair("Get_MonsterSoulBerryGroupId", Get_MonsterSoulBerryGroupId)
	,
		new NameFuncPair("Get_GroupId", Get_GroupId)
	,
		new NameFuncPair("Get_MonsterSoulBerryId", Get_MonsterSoulBerryId)
	,
		new NameFuncPair("Get_Version", Get_Version)
	,
		new NameFuncPair("New", __New)
	};
	lua.L_NewLib(l);
	lua.PushValue(-1);
	lua.SetField(-2, "__index");

	return 1;
}
public static  int __New(ILuaState lua)
{
	// Arguments are ignored, and the record is pushed under the same string that Name returns.
	CpLuaStackControl.PushInstance(lua, "MonsterSoulBerryGroupData", new MonsterSoulBerryGroupTable.MonsterSoulBerryGroupData() );

	return 1;
}
static  int Get_MonsterSoulBerryGroupId(ILuaState lua)
{
	// Only instance calls such as grp:Get_MonsterSoulBerryGroupId() pass this check. Any non-table
	// first argument raises a Lua error.
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_MonsterSoulBerryGroupId is function not static." );
	}

	MonsterSoulBerryGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulBerryGroupData;

	lua.PushInteger(data.MonsterSoulBerryGroupId);

	return 1;
}
static  int Get_GroupId(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_GroupId is function not static." );
	}

	MonsterSoulBerryGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulBerryGroupData;

	lua.PushInteger(data.GroupId);

	return 1;
}
static  int Get_MonsterSoulBerryId(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_MonsterSoulBerryId is function not static." );
	}

	MonsterSoulBerryGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulBerryGroupData;

	lua.PushInteger(data.MonsterSoulBerryId);

	return 1;
}
static  int Get_Version(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Version is function not static." );
	}

	MonsterSoulBerryGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulBerryGroupData;

	lua.PushInteger(data.Version);

	return 1;
}
}

/*
 * Lets Lua scripts create MonsterEvolutionPieceGroupTable.MonsterEvolutionPieceGroupData records
 * and read their five fields, each pushed as a Lua integer. OpenLib returns a function table that
 * is also its own __index, so the getters resolve by name on tables that use it as a metatable.
 * Each getter requires the instance as argument 1 and returns one value.
 */
using System;
using UniLua;
using static MonsterEvolutionPieceGroupTable;
using SELLEVIK.Chopin.Script;
public sealed class LuaBind_MonsterEvolutionPieceGroupData : ICpLuaModule {
public LuaBind_MonsterEvolutionPieceGroupData()
{
}
public string Name
{
	get
	{
		return "MonsterEvolutionPieceGroupData";
	}
}
public Type OriginalType
{
	get
	{
		return typeof(MonsterEvolutionPieceGroupTable.MonsterEvolutionPieceGroupData);
	}
}
public int OpenLib(ILuaState lua)
{
	NameFuncPair[] l = new NameFuncPair[]
	{
		new NameFuncPair("Get_MonsterEvolutionPieceGroupId", Get_MonsterEvolutionPieceGroupId)
	,
		new NameFuncPair("Get_GroupId", Get_GroupId)
	,
		new NameFuncPair("Get_MonsterEvolutionPieceId", Get_MonsterEvolutionPieceId)
	,
		new NameFuncPair("Get_Num", Get_Num)
	,
		new NameFuncPair("Get_Version", Get_Version)
	,
		new NameFuncPair("New", __New)
	};
	// L_NewLib leaves the new table on top. SetField(-2, "__index") consumes the duplicate pushed
	// next, so exactly one table remains for the return 1.
	lua.L_NewLib(l);
	lua.PushValue(-1);
	lua.SetField(-2, "__index");

	return 1;
}
public static  int __New(ILuaState lua)
{
	// Arguments are not read. This returns one new default record, tagged with the module name.
	CpLuaStackControl.PushInstance(lua, "MonsterEvolutionPieceGroupData", new MonsterEvolutionPieceGroupTable.MonsterEvolutionPieceGroupData() );

	return 1;
}
static  int Get_MonsterEvolutionPieceGroupId(ILuaState lua)
{
	// Rejects calls whose first argument is not a table, such as
	// Module.Get_MonsterEvolutionPieceGroupId() without an instance. L_Error raises a Lua error
	// with this message.
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_MonsterEvolutionPieceGroupId is function not static." );
	}

	MonsterEvolutionPieceGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterEvolutionPieceGroupData;

	lua.PushInteger(data.MonsterEvolutionPieceGroupId);

	return 1;
}
static  int Get_GroupId(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_GroupId is function not static." );
	}

	MonsterEvolutionPieceGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterEvolutionPieceGroupData;

	lua.PushInteger(data.GroupId);

	return 1;
}
static  int Get_MonsterEvolutionPieceId(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_MonsterEvolutionPieceId is function not static." );
	}

	MonsterEvolutionPieceGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterEvolutionPieceGroupData;

	lua.PushInteger(data.MonsterEvolutionPieceId);

	return 1;
}
static  int Get_Num(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Num is function not static." );
	}

	MonsterEvolutionPieceGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterEvolutionPieceGroupData;

	lua.PushInteger(data.Num);

	return 1;
}
static  int Get_Version(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Version is function not static." );
	}

	MonsterEvolutionPieceGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterEvolutionPieceGroupData;

	lua.PushInteger(data.Version);

	return 1;
}
}

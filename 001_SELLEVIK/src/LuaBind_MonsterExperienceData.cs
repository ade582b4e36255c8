/*
 * Lets Lua scripts create MonsterExperienceTable.MonsterExperienceData records and read their
 * fields. The module table from OpenLib serves as its own __index, so the getters can be found by
 * name. New pushes a default record, and each getter pushes one field of the instance given as
 * argument 1 as a Lua integer.
 */
using System;
using UniLua;
using static MonsterExperienceTable;
using SELLEVIK.Chopin.Script;
public sealed class LuaBind_MonsterExperienceData : ICpLuaModule {
public LuaBind_MonsterExperienceData()
{
}
public string Name
{
	get
	{
		return "MonsterExperienceData";
	}
}
public Type OriginalType
{
	get
	{
		return typeof(MonsterExperienceTable.MonsterExperienceData);
	}
}
/// <summary>
/// Returns 1 for the library table that stays on the stack after PushValue(-1) pushes a copy and
/// SetField stores that copy into the table as __index.
/// </summary>
public int OpenLib(ILuaState lua)
{
	NameFuncPair[] l = new NameFuncPair[]
	{
		new NameFuncPair("Get_MonsterExperienceId", Get_MonsterExperienceId)
	,
		new NameFuncPair("Get_ExperienceType", Get_ExperienceType)
	,
		new NameFuncPair("Get_Level", Get_Level)
	,
		new NameFuncPair("Get_ExperienceNum", Get_ExperienceNum)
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
	// No arguments are read. The pushed record holds whatever its default constructor sets.
	CpLuaStackControl.PushInstance(lua, "MonsterExperienceData", new MonsterExperienceTable.MonsterExperienceData() );

	return 1;
}
static  int Get_MonsterExperienceId(ILuaState lua)
{
	// Colon-call guard: without a table in slot 1 there is no instance to read, so the call ends
	// in a Lua error with this message.
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_MonsterExperienceId is function not static." );
	}

	MonsterExperienceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterExperienceData;

	lua.PushInteger(data.MonsterExperienceId);

	return 1;
}
static  int Get_ExperienceType(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_ExperienceType is function not static." );
	}

	MonsterExperienceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterExperienceData;

	lua.PushInteger(data.ExperienceType);

	return 1;
}
static  int Get_Level(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Level is function not static." );
	}

	MonsterExperienceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterExperienceData;

	lua.PushInteger(data.Level);

	return 1;
}
static  int Get_ExperienceNum(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_ExperienceNum is function not static." );
	}

	MonsterExperienceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterExperienceData;

	lua.PushInteger(data.ExperienceNum);

	return 1;
}
static  int Get_Version(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Version is function not static." );
	}

	MonsterExperienceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterExperienceData;

	lua.PushInteger(data.Version);

	return 1;
}
}

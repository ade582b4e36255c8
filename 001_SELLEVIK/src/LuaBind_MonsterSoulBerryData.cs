/*
 * Lets Lua scripts create MonsterSoulBerryTable.MonsterSoulBerryData records and read their
 * fields. OpenLib returns a single function table that is its own __index, so tables using it as a
 * metatable find the getters by name. Every getter expects the instance as argument 1 and returns
 * one value. Name and Description come back as a string or nil, and the other fields as Lua
 * integers.
 */
using System;
using UniLua;
using static MonsterSoulBerryTable;
using SELLEVIK.Chopin.Script;
public sealed class LuaBind_MonsterSoulBerryData : ICpLuaModule {
public LuaBind_MonsterSoulBerryData()
{
}
public string Name
{
	get
	{
		return "MonsterSoulBerryData";
	}
}
public Type OriginalType
{
	get
	{
		return typeof(MonsterSoulBerryTable.MonsterSoulBerryData);
	}
}
/// <summary>
/// The 1 returned counts the library table. PushValue(-1) and SetField(-2) must run in that order,
/// so the copy becomes __index and is then popped.
/// </summary>
public int OpenLib(ILuaState lua)
{
	NameFuncPair[] l = new NameFuncPair[]
	{
		new NameFuncPair("Get_MonsterSoulBerryId", Get_MonsterSoulBerryId)
	,
		new NameFuncPair("Get_Name", Get_Name)
	,
		new NameFuncPair("Get_Description", Get_Description)
	,
		new NameFuncPair("Get_Rank", Get_Rank)
	,
		new NameFuncPair("Get_Soul", Get_Soul)
	,
		new NameFuncPair("Get_Attribute", Get_Attribute)
	,
		new NameFuncPair("Get_Tribe", Get_Tribe)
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
	// New reads no arguments and returns one default record under the Name string.
	CpLuaStackControl.PushInstance(lua, "MonsterSoulBerryData", new MonsterSoulBerryTable.MonsterSoulBerryData() );

	return 1;
}
static  int Get_MonsterSoulBerryId(ILuaState lua)
{
	// All getters share this guard: slot 1 must hold the instance table, as colon syntax supplies
	// it, or a Lua error is raised.
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_MonsterSoulBerryId is function not static." );
	}

	MonsterSoulBerryData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulBerryData;

	lua.PushInteger(data.MonsterSoulBerryId);

	return 1;
}
static  int Get_Name(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Name is function not static." );
	}

	MonsterSoulBerryData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulBerryData;

	// Null becomes nil, so PushString is only called with a non-null Name.
	if(data.Name == null)
	{
		lua.PushNil();
	}
	else
	{
		lua.PushString( data.Name );
	}

	return 1;
}
static  int Get_Description(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Description is function not static." );
	}

	MonsterSoulBerryData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulBerryData;

	// Description gets the same null-to-nil mapping as Name.
	if(data.Description == null)
	{
		lua.PushNil();
	}
	else
	{
		lua.PushString( data.Description );
	}

	return 1;
}
static  int Get_Rank(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Rank is function not static." );
	}

	MonsterSoulBerryData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulBerryData;

	lua.PushInteger(data.Rank);

	return 1;
}
static  int Get_Soul(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Soul is function not static." );
	}

	MonsterSoulBerryData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulBerryData;

	lua.PushInteger(data.Soul);

	return 1;
}
static  int Get_Attribute(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Attribute is function not static." );
	}

	MonsterSoulBerryData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulBerryData;

	lua.PushInteger(data.Attribute);

	return 1;
}
static  int Get_Tribe(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Tribe is function not static." );
	}

	MonsterSoulBerryData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulBerryData;

	lua.PushInteger(data.Tribe);

	return 1;
}
static  int Get_Version(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Version is function not static." );
	}

	MonsterSoulBerryData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulBerryData;

	lua.PushInteger(data.Version);

	return 1;
}
}

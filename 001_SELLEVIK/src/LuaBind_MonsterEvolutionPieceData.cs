/*
 * Lets Lua scripts create MonsterEvolutionPieceTable.MonsterEvolutionPieceData records and read
 * their fields. OpenLib builds one table of functions and makes it its own __index, so any table
 * that uses it as a metatable finds the getters by name. Each getter takes the instance as
 * argument 1, reads one field and returns it as a single Lua value. New pushes a fresh
 * default-constructed record.
 */
using System;
using UniLua;
using static MonsterEvolutionPieceTable;
using SELLEVIK.Chopin.Script;
public sealed class LuaBind_MonsterEvolutionPieceData : ICpLuaModule {
public LuaBind_MonsterEvolutionPieceData()
{
}
public string Name
{
	get
	{
		return "MonsterEvolutionPieceData";
	}
}
public Type OriginalType
{
	get
	{
		return typeof(MonsterEvolutionPieceTable.MonsterEvolutionPieceData);
	}
}
/// <summary>
/// Returns 1 because one value, the library table, is left on the stack. PushValue(-1) copies the
/// table so that SetField(-2) can store the copy as the table's own __index. SetField pops the
/// copy, which leaves the original table on top.
/// </summary>
public int OpenLib(ILuaState lua)
{
	NameFuncPair[] l = new NameFuncPair[]
	{
		new NameFuncPair("Get_MonsterEvolutionPieceId", Get_MonsterEvolutionPieceId)
	,
		new NameFuncPair("Get_Name", Get_Name)
	,
		new NameFuncPair("Get_Rank", Get_Rank)
	,
		new NameFuncPair("Get_Attribute", Get_Attribute)
	,
		new NameFuncPair("Get_Tribe", Get_Tribe)
	,
		new NameFuncPair("Get_ExchangeCrystalNum", Get_ExchangeCrystalNum)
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
/// <summary>
/// Ignores any arguments and pushes a default-constructed record, tagged with the same string that
/// Name returns. The 1 counts that one result.
/// </summary>
public static  int __New(ILuaState lua)
{
	CpLuaStackControl.PushInstance(lua, "MonsterEvolutionPieceData", new MonsterEvolutionPieceTable.MonsterEvolutionPieceData() );

	return 1;
}
static  int Get_MonsterEvolutionPieceId(ILuaState lua)
{
	// Argument 1 must be the instance table, as in obj:Get_MonsterEvolutionPieceId(). A call made
	// through the module without a table first raises a Lua error instead. Every getter here
	// repeats this check.
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_MonsterEvolutionPieceId is function not static." );
	}

	MonsterEvolutionPieceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterEvolutionPieceData;

	lua.PushInteger(data.MonsterEvolutionPieceId);

	return 1;
}
static  int Get_Name(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Name is function not static." );
	}

	MonsterEvolutionPieceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterEvolutionPieceData;

	// A null Name reaches Lua as nil instead of being handed to PushString.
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
static  int Get_Rank(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Rank is function not static." );
	}

	MonsterEvolutionPieceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterEvolutionPieceData;

	lua.PushInteger(data.Rank);

	return 1;
}
static  int Get_Attribute(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Attribute is function not static." );
	}

	MonsterEvolutionPieceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterEvolutionPieceData;

	lua.PushInteger(data.Attribute);

	return 1;
}
static  int Get_Tribe(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Tribe is function not static." );
	}

	MonsterEvolutionPieceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterEvolutionPieceData;

	lua.PushInteger(data.Tribe);

	return 1;
}
static  int Get_ExchangeCrystalNum(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_ExchangeCrystalNum is function not static." );
	}

	MonsterEvolutionPieceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterEvolutionPieceData;

	lua.PushInteger(data.ExchangeCrystalNum);

	return 1;
}
static  int Get_Version(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Version is function not static." );
	}

	MonsterEvolutionPieceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterEvolutionPieceData;

	lua.PushInteger(data.Version);

	return 1;
}
}

/*
 * Lets Lua scripts create MonsterRebirthRelationTable.MonsterRebirthRelationData records and read
 * their eight fields. OpenLib registers the eight getters and New in one table, makes that table
 * its own __index and returns it. Each getter checks that argument 1 is a table, resolves it to
 * the record and returns one value. Seven fields come back as Lua integers, and Relation comes
 * back as a string or nil.
 */
using System;
using UniLua;
using static MonsterRebirthRelationTable;
using SELLEVIK.Chopin.Script;
public sealed class LuaBind_MonsterRebirthRelationData : ICpLuaModule {
public LuaBind_MonsterRebirthRelationData()
{
}
public string Name
{
	get
	{
		return "MonsterRebirthRelationData";
	}
}
public Type OriginalType
{
	get
	{
		return typeof(MonsterRebirthRelationTable.MonsterRebirthRelationData);
	}
}
/// <summary>
/// The stack ends with one table. L_NewLib pushes it, PushValue(-1) pushes a second reference, and
/// SetField(-2, "__index") pops that reference into the table's __index field. Hence the return 1.
/// </summary>
public int OpenLib(ILuaState lua)
{
	NameFuncPair[] l = new NameFuncPair[]
	{
		new NameFuncPair("Get_MonsterRebirthRelationId", Get_MonsterRebirthRelationId)
	,
		new NameFuncPair("Get_BaseMonsterCategoryId", Get_BaseMonsterCategoryId)
	,
		new NameFuncPair("Get_TargetType", Get_TargetType)
	,
		new NameFuncPair("Get_NeedMonsterCategoryId", Get_NeedMonsterCategoryId)
	,
		new NameFuncPair("Get_Idx", Get_Idx)
	,
		new NameFuncPair("Get_Relation", Get_Relation)
	,
		new NameFuncPair("Get_NeedType", Get_NeedType)
	,
		new NameFuncPair("Get_NeedValue", Get_NeedValue)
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
	// Arguments are ignored. The new record is pushed under the string that Name returns.
	CpLuaStackControl.PushInstance(lua, "MonsterRebirthRelationData", new MonsterRebirthRelationTable.MonsterRebirthRelationData() );

	return 1;
}
static  int Get_MonsterRebirthRelationId(ILuaState lua)
{
	// Methods must be called on an instance, for example rel:Get_MonsterRebirthRelationId(). A
	// non-table first argument ends in a Lua error.
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_MonsterRebirthRelationId is function not static." );
	}

	// ToInstance recovers the object behind slot 1, and the as-cast types it as the record whose
	// fields are read.
	MonsterRebirthRelationData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterRebirthRelationData;

	lua.PushInteger(data.MonsterRebirthRelationId);

	return 1;
}
static  int Get_BaseMonsterCategoryId(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_BaseMonsterCategoryId is function not static." );
	}

	MonsterRebirthRelationData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterRebirthRelationData;

	lua.PushInteger(data.BaseMonsterCategoryId);

	return 1;
}
static  int Get_TargetType(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_TargetType is function not static." );
	}

	MonsterRebirthRelationData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterRebirthRelationData;

	lua.PushInteger(data.TargetType);

	return 1;
}
static  int Get_NeedMonsterCategoryId(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_NeedMonsterCategoryId is function not static." );
	}

	MonsterRebirthRelationData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterRebirthRelationData;

	lua.PushInteger(data.NeedMonsterCategoryId);

	return 1;
}
static  int Get_Idx(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Idx is function not static." );
	}

	MonsterRebirthRelationData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterRebirthRelationData;

	lua.PushInteger(data.Idx);

	return 1;
}
static  int Get_Relation(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_Relation is function not static." );
	}

	MonsterRebirthRelationData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterRebirthRelationData;

	// Relation is the only string field here, so it alone needs this check. Null turns into Lua
	// nil, and PushString never receives null.
	if(data.Relation == null)
	{
		lua.PushNil();
	}
	else
	{
		lua.PushString( data.Relation );
	}

	return 1;
}
static  int Get_NeedType(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_NeedType is function not static." );
	}

	MonsterRebirthRelationData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterRebirthRelationData;

	lua.PushInteger(data.NeedType);

	return 1;
}
static  int Get_NeedValue(ILuaState lua)
{
	if(lua.IsTable(1) == false)
	{
		return lua.L_Error("Get_NeedValue is function not static." );
	}

	MonsterRebirthRelationData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterRebirthRelationData;

	lua.PushInteger(data.NeedValue);

	return 1;
}
}

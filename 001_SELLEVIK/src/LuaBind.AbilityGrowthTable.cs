/*
 * Exposes AbilityGrowthTable.AbilityGrowthData records to UniLua scripts as a library of getters
 * plus a New constructor. OpenLib builds the library table, which also serves as its own __index.
 * Each getter takes the instance as its first argument, unwraps the C# object through
 * CpLuaStackControl.ToInstance and pushes one field as a Lua integer.
 */
using UnityEngine;
using UniLua;
using SELLEVIK.Chopin.Script;


public sealed class LuaBind_AbilityGrowthData : ICpLuaModule
{

    public LuaBind_AbilityGrowthData()
    {
    }
    public string Name
    {
        get
        {
            return "AbilityGrowthData";
        }
    }
    public System.Type OriginalType
    {
        get
        {
            return typeof(AbilityGrowthTable.AbilityGrowthData);
        }
    }
    public int OpenLib(ILuaState lua)
    {
        var nameFuncArray = new NameFuncPair[] {
			new NameFuncPair("Get_AbilityGrowthId", Get_AbilityGrowthId)
			, new NameFuncPair("Get_AbilityGroupId", Get_AbilityGroupId)
			, new NameFuncPair("Get_MonsterId", Get_MonsterId)
			, new NameFuncPair("Get_GrowthPoint", Get_GrowthPoint)
			, new NameFuncPair("Get_AbilityId", Get_AbilityId)
			, new NameFuncPair("Get_Version", Get_Version)
			, new NameFuncPair("New", __New)
		};
        lua.L_NewLib(nameFuncArray);
        // Stack trace: after L_NewLib the stack is [lib]. PushValue(-1) makes it [lib, lib], and
        // SetField(-2, "__index") pops the copy and stores lib.__index = lib. That leaves [lib] as
        // the single result the return reports.
        lua.PushValue(-1);
        lua.SetField(-2, "__index");
        return 1;
    }

    /// <summary>
    /// Pushes a newly constructed AbilityGrowthData, tagged with the same "AbilityGrowthData"
    /// string the Name property returns, and reports one result.
    /// </summary>
    static public int __New(ILuaState lua)
    {
        CpLuaStackControl.PushInstance(lua, "AbilityGrowthData", new AbilityGrowthTable.AbilityGrowthData());
        return 1;
    }

    static int Get_AbilityGrowthId(ILuaState lua)
    {
        // The instance must be at stack index 1, as it is when scripts use colon syntax such as
        // data:Get_AbilityGrowthId(). A dot call with no receiver fails here and raises a Lua
        // error instead of reading a field.
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_AbilityGrowthId is function not static.");
        }

        AbilityGrowthTable.AbilityGrowthData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as AbilityGrowthTable.AbilityGrowthData;
        lua.PushInteger(infoInstance.AbilityGrowthId);
        return 1;
    }
    static int Get_AbilityGroupId(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_AbilityGroupId is function not static.");
        }

        AbilityGrowthTable.AbilityGrowthData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as AbilityGrowthTable.AbilityGrowthData;
        lua.PushInteger(infoInstance.AbilityGroupId);
        return 1;
    }
    static int Get_MonsterId(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_MonsterId is function not static.");
        }

        AbilityGrowthTable.AbilityGrowthData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as AbilityGrowthTable.AbilityGrowthData;
        lua.PushInteger(infoInstance.MonsterId);
        return 1;
    }
    static int Get_GrowthPoint(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_GrowthPoint is function not static.");
        }

        AbilityGrowthTable.AbilityGrowthData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as AbilityGrowthTable.AbilityGrowthData;
        lua.PushInteger(infoInstance.GrowthPoint);
        return 1;
    }
    static int Get_AbilityId(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_AbilityId is function not static.");
        }

        AbilityGrowthTable.AbilityGrowthData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as AbilityGrowthTable.AbilityGrowthData;
        lua.PushInteger(infoInstance.AbilityId);
        return 1;
    }
    /// <summary>
    /// Like the other getters, this reads one field from the instance at index 1 and returns one
    /// integer result.
    /// </summary>
    static int Get_Version(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Version is function not static.");
        }

        AbilityGrowthTable.AbilityGrowthData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as AbilityGrowthTable.AbilityGrowthData;
        lua.PushInteger(infoInstance.Version);
        return 1;
    }
}

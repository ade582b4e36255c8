/*
 * Exposes FountainData to Lua scripts as a module of getter functions plus a constructor. OpenLib
 * registers the functions in one table that is also its own __index. New pushes a fresh
 * FountainData through CpLuaStackControl. Each getter reads argument 1 back into a FountainData
 * and pushes one integer field. The getters expect the instance as their first argument, as in
 * obj:Get_Grade(); a non-table first argument raises a Lua error.
 */
using System;
using UnityEngine;
using UniLua;
using SELLEVIK.Chopin.Script;
using static FountainTable;

public sealed class LuaBind_FountainData : ICpLuaModule
{
    public LuaBind_FountainData()
    {
    }

    /// <summary>
    /// Module name; __New passes this same string to PushInstance.
    /// </summary>
    public string Name { get { return "FountainData"; } }
    public Type OriginalType { get { return typeof(FountainData); } }

    public int OpenLib(ILuaState lua)
    {
        NameFuncPair[] _NameFuncs = new NameFuncPair[]
        {
            new NameFuncPair("Get_FountainId", new CSharpFunctionDelegate(Get_FountainId)),
            new NameFuncPair("Get_Grade", new CSharpFunctionDelegate(Get_Grade)),
            new NameFuncPair("Get_FlowPerMinutes", new CSharpFunctionDelegate(Get_FlowPerMinutes)),
            new NameFuncPair("Get_MaxFlow", new CSharpFunctionDelegate(Get_MaxFlow)),
            new NameFuncPair("Get_Version", new CSharpFunctionDelegate(Get_Version)),
            new NameFuncPair("New", new CSharpFunctionDelegate(__New)),
        };

        // Stack trace: L_NewLib leaves the function table at -1, and PushValue copies it so the
        // table sits at both -2 and -1. SetField(-2, "__index") then pops the copy into
        // table.__index, leaving one table, which the return value 1 reports.
        lua.L_NewLib(_NameFuncs);
        lua.PushValue(-1);
        // Making the table its own __index lets any table that has it as a metatable find these
        // functions by key lookup.
        lua.SetField(-2, "__index");
        return 1;
    }

    public static int __New(ILuaState lua)
    {
        CpLuaStackControl.PushInstance(lua, "FountainData", new FountainData());
        // One result: the new instance left on the stack.
        return 1;
    }

    // 获取属性FountainId.
    private static int Get_FountainId(ILuaState lua)
    {
        // Colon-call check: a missing or non-table first argument ends the call through L_Error
        // before any field is read.
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_FountainId is function not static.");
        }
        // ToInstance maps the Lua table at index 1 back to its C# object, and the as cast views it
        // as FountainData.
        FountainData _FountainData = CpLuaStackControl.ToInstance(lua, 1) as FountainData;
        lua.PushInteger(_FountainData.FountainId);
        return 1;
    }

    // 获取属性Grade.
    private static int Get_Grade(ILuaState lua)
    {
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_Grade is function not static.");
        }
        FountainData _FountainData = CpLuaStackControl.ToInstance(lua, 1) as FountainData;
        lua.PushInteger(_FountainData.Grade);
        return 1;
    }

    // 获取属性FlowPerMinutes.
    private static int Get_FlowPerMinutes(ILuaState lua)
    {
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_FlowPerMinutes is function not static.");
        }
        FountainData _FountainData = CpLuaStackControl.ToInstance(lua, 1) as FountainData;
        lua.PushInteger(_FountainData.FlowPerMinutes);
        return 1;
    }

    // 获取属性MaxFlow.
    private static int Get_MaxFlow(ILuaState lua)
    {
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_MaxFlow is function not static.");
        }
        FountainData _FountainData = CpLuaStackControl.ToInstance(lua, 1) as FountainData;
        lua.PushInteger(_FountainData.MaxFlow);
        return 1;
    }

    // 获取属性Version.
    private static int Get_Version(ILuaState lua)
    {
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_Version is function not static.");
        }
        FountainData _FountainData = CpLuaStackControl.ToInstance(lua, 1) as FountainData;
        lua.PushInteger(_FountainData.Version);
        return 1;
    }


}

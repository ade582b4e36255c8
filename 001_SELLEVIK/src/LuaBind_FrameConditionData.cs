/*
 * Exposes FrameConditionData to Lua as getter functions plus a New constructor, registered by
 * OpenLib in one table that serves as its own __index. Each getter checks that argument 1 is a
 * table, recovers the FrameConditionData from it through CpLuaStackControl.ToInstance, and pushes
 * one field. Numeric fields go out with PushInteger, and Description goes out as a string or nil.
 * Each of these C# functions returns 1, the count of values it leaves for the Lua caller.
 */
using System;
using UnityEngine;
using UniLua;
using SELLEVIK.Chopin.Script;
using static FrameConditionTable;

public sealed class LuaBind_FrameConditionData : ICpLuaModule
{
    public LuaBind_FrameConditionData()
    {
    }

    /// <summary>
    /// Library name; __New tags new instances with this same string.
    /// </summary>
    public string Name { get { return "FrameConditionData"; } }
    public Type OriginalType { get { return typeof(FrameConditionData); } }

    public int OpenLib(ILuaState lua)
    {
        NameFuncPair[] _NameFuncs = new NameFuncPair[]
        {
            new NameFuncPair("Get_FrameConditionId", new CSharpFunctionDelegate(Get_FrameConditionId)),
            new NameFuncPair("Get_FrameId", new CSharpFunctionDelegate(Get_FrameId)),
            new NameFuncPair("Get_FrameConditionType", new CSharpFunctionDelegate(Get_FrameConditionType)),
            new NameFuncPair("Get_Description", new CSharpFunctionDelegate(Get_Description)),
            new NameFuncPair("Get_ConditionValue", new CSharpFunctionDelegate(Get_ConditionValue)),
            new NameFuncPair("Get_SortId", new CSharpFunctionDelegate(Get_SortId)),
            new NameFuncPair("New", new CSharpFunctionDelegate(__New)),
        };

        // After this call the new library table is on top of the stack. The next two lines point
        // its __index at itself without leaving an extra value behind.
        lua.L_NewLib(_NameFuncs);
        lua.PushValue(-1);
        lua.SetField(-2, "__index");
        return 1;
    }

    /// <summary>
    /// Ignores any arguments passed from Lua and pushes a default-constructed FrameConditionData,
    /// reachable from scripts under the key New.
    /// </summary>
    public static int __New(ILuaState lua)
    {
        CpLuaStackControl.PushInstance(lua, "FrameConditionData", new FrameConditionData());
        return 1;
    }

    // 获取属性FrameConditionId.
    private static int Get_FrameConditionId(ILuaState lua)
    {
        // The first argument must be the instance table, as in a colon call; otherwise L_Error
        // raises a Lua error and no field is read.
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_FrameConditionId is function not static.");
        }
        // ToInstance maps the Lua table at index 1 back to its C# object, and the as cast gives
        // the FrameConditionData view of it.
        FrameConditionData _FrameConditionData = CpLuaStackControl.ToInstance(lua, 1) as FrameConditionData;
        lua.PushInteger(_FrameConditionData.FrameConditionId);
        return 1;
    }

    // 获取属性FrameId.
    private static int Get_FrameId(ILuaState lua)
    {
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_FrameId is function not static.");
        }
        FrameConditionData _FrameConditionData = CpLuaStackControl.ToInstance(lua, 1) as FrameConditionData;
        lua.PushInteger(_FrameConditionData.FrameId);
        return 1;
    }

    // 获取属性FrameConditionType.
    private static int Get_FrameConditionType(ILuaState lua)
    {
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_FrameConditionType is function not static.");
        }
        FrameConditionData _FrameConditionData = CpLuaStackControl.ToInstance(lua, 1) as FrameConditionData;
        lua.PushInteger(_FrameConditionData.FrameConditionType);
        return 1;
    }

    // 获取属性Description.
    private static int Get_Description(ILuaState lua)
    {
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_Description is function not static.");
        }
        FrameConditionData _FrameConditionData = CpLuaStackControl.ToInstance(lua, 1) as FrameConditionData;
        // A null Description becomes nil for Lua, so scripts see nil instead of a string; a
        // non-null value is pushed unchanged.
        if(_FrameConditionData.Description == null)
        {
            lua.PushNil();
        }
        else
        {
            lua.PushString(_FrameConditionData.Description);
        }
        return 1;
    }

    // 获取属性ConditionValue.
    private static int Get_ConditionValue(ILuaState lua)
    {
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_ConditionValue is function not static.");
        }
        FrameConditionData _FrameConditionData = CpLuaStackControl.ToInstance(lua, 1) as FrameConditionData;
        // ConditionValue goes out as a Lua integer, like the other numeric fields here.
        lua.PushInteger(_FrameConditionData.ConditionValue);
        return 1;
    }

    // 获取属性SortId.
    private static int Get_SortId(ILuaState lua)
    {
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_SortId is function not static.");
        }
        FrameConditionData _FrameConditionData = CpLuaStackControl.ToInstance(lua, 1) as FrameConditionData;
        lua.PushInteger(_FrameConditionData.SortId);
        return 1;
    }


}

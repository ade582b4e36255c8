/*
 * Exposes FrameData to Lua as getter functions plus a New constructor; OpenLib builds one table
 * holding them and sets it as its own __index. New gives an instance, and the getters are then
 * called on it with colon syntax. Each getter rejects a non-table first argument with a Lua error,
 * converts the table back to FrameData and pushes one field. The three text fields FrameName,
 * FrameDetail and FrameGradeName are pushed as nil when null, while FrameId, FrameIconId and
 * ClearNum are pushed as integers.
 */
using System;
using UnityEngine;
using UniLua;
using SELLEVIK.Chopin.Script;
using static FrameTable;

public sealed class LuaBind_FrameData : ICpLuaModule
{
    public LuaBind_FrameData()
    {
    }

    public string Name { get { return "FrameData"; } }
    /// <summary>
    /// The C# type whose fields the getters in this class read.
    /// </summary>
    public Type OriginalType { get { return typeof(FrameData); } }

    /// <summary>
    /// Returns 1 because exactly one value, the library table, remains on the stack when it
    /// finishes.
    /// </summary>
    public int OpenLib(ILuaState lua)
    {
        NameFuncPair[] _NameFuncs = new NameFuncPair[]
        {
            new NameFuncPair("Get_FrameId", new CSharpFunctionDelegate(Get_FrameId)),
            new NameFuncPair("Get_FrameName", new CSharpFunctionDelegate(Get_FrameName)),
            new NameFuncPair("Get_FrameIconId", new CSharpFunctionDelegate(Get_FrameIconId)),
            new NameFuncPair("Get_FrameDetail", new CSharpFunctionDelegate(Get_FrameDetail)),
            new NameFuncPair("Get_FrameGradeName", new CSharpFunctionDelegate(Get_FrameGradeName)),
            new NameFuncPair("Get_ClearNum", new CSharpFunctionDelegate(Get_ClearNum)),
            new NameFuncPair("New", new CSharpFunctionDelegate(__New)),
        };

        lua.L_NewLib(_NameFuncs);
        // Duplicate the table so SetField consumes the copy while the original stays on the stack
        // as the returned value.
        lua.PushValue(-1);
        lua.SetField(-2, "__index");
        return 1;
    }

    public static int __New(ILuaState lua)
    {
        // The name passed here matches Name above.
        CpLuaStackControl.PushInstance(lua, "FrameData", new FrameData());
        return 1;
    }

    // 获取属性FrameId.
    private static int Get_FrameId(ILuaState lua)
    {
        // The same guard as every getter here: a plain call without the instance fails before
        // ToInstance runs.
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_FrameId is function not static.");
        }
        FrameData _FrameData = CpLuaStackControl.ToInstance(lua, 1) as FrameData;
        lua.PushInteger(_FrameData.FrameId);
        return 1;
    }

    // 获取属性FrameName.
    private static int Get_FrameName(ILuaState lua)
    {
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_FrameName is function not static.");
        }
        FrameData _FrameData = CpLuaStackControl.ToInstance(lua, 1) as FrameData;
        // The null check before PushString turns a missing name into nil in Lua.
        if(_FrameData.FrameName == null)
        {
            lua.PushNil();
        }
        else
        {
            lua.PushString(_FrameData.FrameName);
        }
        return 1;
    }

    // 获取属性FrameIconId.
    private static int Get_FrameIconId(ILuaState lua)
    {
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_FrameIconId is function not static.");
        }
        FrameData _FrameData = CpLuaStackControl.ToInstance(lua, 1) as FrameData;
        lua.PushInteger(_FrameData.FrameIconId);
        return 1;
    }

    // 获取属性FrameDetail.
    private static int Get_FrameDetail(ILuaState lua)
    {
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_FrameDetail is function not static.");
        }
        FrameData _FrameData = CpLuaStackControl.ToInstance(lua, 1) as FrameData;
        // Same null-to-nil rule as FrameName.
        if(_FrameData.FrameDetail == null)
        {
            lua.PushNil();
        }
        else
        {
            lua.PushString(_FrameData.FrameDetail);
        }
        return 1;
    }

    // 获取属性FrameGradeName.
    private static int Get_FrameGradeName(ILuaState lua)
    {
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_FrameGradeName is function not static.");
        }
        FrameData _FrameData = CpLuaStackControl.ToInstance(lua, 1) as FrameData;
        // Same null-to-nil rule for the grade name.
        if(_FrameData.FrameGradeName == null)
        {
            lua.PushNil();
        }
        else
        {
            lua.PushString(_FrameData.FrameGradeName);
        }
        return 1;
    }

    // 获取属性ClearNum.
    private static int Get_ClearNum(ILuaState lua)
    {
        if(!lua.IsTable(1))
        {
            return lua.L_Error("Get_ClearNum is function not static.");
        }
        FrameData _FrameData = CpLuaStackControl.ToInstance(lua, 1) as FrameData;
        // ClearNum is pushed as an integer, and the return value 1 tells Lua that one result is on
        // the stack.
        lua.PushInteger(_FrameData.ClearNum);
        return 1;
    }


}

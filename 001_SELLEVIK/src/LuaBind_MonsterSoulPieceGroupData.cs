/*
 * Gives Lua read access to a MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData record under the
 * module name MonsterSoulPieceGroupData. The registration table doubles as its own __index, and
 * OpenLib returns it to the loader. New creates a blank record wrapped under that name. Each of
 * the six getters checks that slot 1 is the instance table, casts the unwrapped object and pushes
 * one integer field.
 */
using System;
using UniLua;
using UnityEngine;
using SELLEVIK.Chopin.Script;

public sealed class LuaBind_MonsterSoulPieceGroupData : ICpLuaModule
{
    /// <summary>
    /// Must match the string __New hands to PushInstance, since both identify the same Lua-side
    /// type.
    /// </summary>
    public string Name
    {
        get { return "MonsterSoulPieceGroupData"; }
    }
    public Type OriginalType
    {
        get { return typeof(MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData); }
    }
    public int OpenLib(ILuaState lua)
    {
        var reg = new NameFuncPair[]
        {
			new NameFuncPair("Get_MonsterSoulPieceGroupId", Get_MonsterSoulPieceGroupId),
			new NameFuncPair("Get_GroupId", Get_GroupId),
			new NameFuncPair("Get_Souls", Get_Souls),
			new NameFuncPair("Get_MonsterSoulPieceId", Get_MonsterSoulPieceId),
			new NameFuncPair("Get_Num", Get_Num),
			new NameFuncPair("Get_Version", Get_Version),
			new NameFuncPair("New", __New),
        };

        lua.L_NewLib(reg);
        
        // Self-referencing __index: after SetField pops the duplicate, the table is on top again
        // and is the single value OpenLib returns.
        lua.PushValue(-1);
        lua.SetField(-2, "__index");

        return 1;
    }
    
    /// <summary>
    /// Ignores any arguments. The wrapped default record is the one result.
    /// </summary>
    public static int __New(ILuaState lua) 
    {
        CpLuaStackControl.PushInstance(lua, "MonsterSoulPieceGroupData", new MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData());
        return 1;
    }
    /// <summary>
    /// Slot 1 must be the instance, so the function is used with colon syntax. Any other first
    /// argument raises the error below instead of reading a field.
    /// </summary>
    private static int Get_MonsterSoulPieceGroupId(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_MonsterSoulPieceGroupId is function not static.");
        }

        // The as-cast yields null when the table wraps some other type, so callers must pass a
        // MonsterSoulPieceGroupData instance.
        MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData;

        lua.PushInteger(data.MonsterSoulPieceGroupId);
      
        return 1;
    }
    private static int Get_GroupId(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_GroupId is function not static.");
        }

        MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData;

        lua.PushInteger(data.GroupId);
      
        return 1;
    }
    private static int Get_Souls(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Souls is function not static.");
        }

        MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData;

        // Souls goes through PushInteger like the other fields, so Lua receives it as an integer.
        lua.PushInteger(data.Souls);
      
        return 1;
    }
    private static int Get_MonsterSoulPieceId(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_MonsterSoulPieceId is function not static.");
        }

        MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData;

        lua.PushInteger(data.MonsterSoulPieceId);
      
        return 1;
    }
    private static int Get_Num(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Num is function not static.");
        }

        MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData;

        lua.PushInteger(data.Num);
      
        return 1;
    }
    private static int Get_Version(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Version is function not static.");
        }

        MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulPieceGroupTable.MonsterSoulPieceGroupData;

        // The return count of 1 selects just the pushed field, whatever else remains on the stack.
        lua.PushInteger(data.Version);
      
        return 1;
    }
    

	
}

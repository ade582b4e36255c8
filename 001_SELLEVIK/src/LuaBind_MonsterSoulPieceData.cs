/*
 * Exposes a MonsterSoulPieceTable.MonsterSoulPieceData record to Lua as a read-only module named
 * MonsterSoulPieceData. OpenLib registers seven getters and a constructor in one library table
 * whose __index points back at itself, and leaves that table on the stack as its only result. Each
 * getter takes the instance as its first argument, in method-call form, and unwraps it through
 * CpLuaStackControl.ToInstance. It then pushes a single field. New builds an empty record and
 * pushes it wrapped under the same module name.
 */
using System;
using UniLua;
using UnityEngine;
using SELLEVIK.Chopin.Script;

public sealed class LuaBind_MonsterSoulPieceData : ICpLuaModule
{
    /// <summary>
    /// Lua-side module name. __New passes the same string to PushInstance, so instances are tagged
    /// with this module.
    /// </summary>
    public string Name
    {
        get { return "MonsterSoulPieceData"; }
    }
    public Type OriginalType
    {
        get { return typeof(MonsterSoulPieceTable.MonsterSoulPieceData); }
    }
    public int OpenLib(ILuaState lua)
    {
        var reg = new NameFuncPair[]
        {
			new NameFuncPair("Get_MonsterSoulPieceId", Get_MonsterSoulPieceId),
			new NameFuncPair("Get_Name", Get_Name),
			new NameFuncPair("Get_Rank", Get_Rank),
			new NameFuncPair("Get_Attribute", Get_Attribute),
			new NameFuncPair("Get_Tribe", Get_Tribe),
			new NameFuncPair("Get_WorldId", Get_WorldId),
			new NameFuncPair("Get_Version", Get_Version),
			new NameFuncPair("New", __New),
        };

        // L_NewLib builds a table holding every pair in reg and pushes it onto the top of the
        // stack.
        lua.L_NewLib(reg);
        
        // Duplicate the library table and store the copy as its own __index field. SetField
        // consumes the copy, so the original stays on top for the return. When the table is used
        // as a metatable, lookups on an instance then fall through to these functions.
        lua.PushValue(-1);
        lua.SetField(-2, "__index");

        return 1;
    }
    
    /// <summary>
    /// Reads no arguments. The record keeps whatever defaults its parameterless constructor gives,
    /// and the one return value is the wrapped instance.
    /// </summary>
    public static int __New(ILuaState lua) 
    {
        CpLuaStackControl.PushInstance(lua, "MonsterSoulPieceData", new MonsterSoulPieceTable.MonsterSoulPieceData());
        return 1;
    }
    /// <summary>
    /// Meant to be called as obj:Get_MonsterSoulPieceId(), which puts the instance table in slot 1.
    /// A dot call without the table fails the check below.
    /// </summary>
    private static int Get_MonsterSoulPieceId(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            // L_Error raises a Lua error carrying this message, so the caller receives no value.
            return lua.L_Error("Get_MonsterSoulPieceId is function not static.");
        }

        // The table must wrap a MonsterSoulPieceData, because for any other wrapped type the
        // as-cast gives null before the field is read.
        MonsterSoulPieceTable.MonsterSoulPieceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulPieceTable.MonsterSoulPieceData;

        // Any extra arguments stay below on the stack. Returning 1 hands back only this topmost
        // value.
        lua.PushInteger(data.MonsterSoulPieceId);
      
        return 1;
    }
    private static int Get_Name(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Name is function not static.");
        }

        MonsterSoulPieceTable.MonsterSoulPieceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulPieceTable.MonsterSoulPieceData;

        // A null Name is turned into nil instead of being passed to PushString, so Lua sees nil
        // where C# has no string.
        if (data.Name == null) {
            lua.PushNil();
        } else {
            lua.PushString(data.Name);
        }
      
        return 1;
    }
    private static int Get_Rank(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Rank is function not static.");
        }

        MonsterSoulPieceTable.MonsterSoulPieceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulPieceTable.MonsterSoulPieceData;

        lua.PushInteger(data.Rank);
      
        return 1;
    }
    private static int Get_Attribute(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Attribute is function not static.");
        }

        MonsterSoulPieceTable.MonsterSoulPieceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulPieceTable.MonsterSoulPieceData;

        lua.PushInteger(data.Attribute);
      
        return 1;
    }
    private static int Get_Tribe(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Tribe is function not static.");
        }

        MonsterSoulPieceTable.MonsterSoulPieceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulPieceTable.MonsterSoulPieceData;

        lua.PushInteger(data.Tribe);
      
        return 1;
    }
    private static int Get_WorldId(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_WorldId is function not static.");
        }

        MonsterSoulPieceTable.MonsterSoulPieceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulPieceTable.MonsterSoulPieceData;

        lua.PushInteger(data.WorldId);
      
        return 1;
    }
    private static int Get_Version(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Version is function not static.");
        }

        MonsterSoulPieceTable.MonsterSoulPieceData data = CpLuaStackControl.ToInstance(lua, 1) as MonsterSoulPieceTable.MonsterSoulPieceData;

        lua.PushInteger(data.Version);
      
        return 1;
    }
    

	
}

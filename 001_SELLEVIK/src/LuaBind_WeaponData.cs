/*
 * Lets Lua scripts create and read WeaponTable.WeaponData records. OpenLib builds a self-indexed
 * library table of accessors plus New. Each Get_ accessor unwraps the instance passed as argument
 * 1 and pushes one field: integers directly, and MovieUrl as a string or nil.
 */
using System;
using AOT;
using UniLua;
using SELLEVIK.Chopin.Script;

/// <summary>
/// Stateless module. Its static callbacks are marked for AOT so UniLua can call them.
/// </summary>
public sealed class LuaBind_WeaponData : ICpLuaModule
{
    public LuaBind_WeaponData(){}
    /// <summary>
    /// __New pushes instances under this same literal, so the two strings should be changed
    /// together.
    /// </summary>
    public string Name
    {
        get
        {
            return "WeaponData";
        }
    }

    public Type OriginalType
    {
        get
        {
            return typeof(WeaponTable.WeaponData);
        }
    }

    public int OpenLib(ILuaState lua)
    {
        // The Lua names match the methods, with New bound to __New.
        NameFuncPair[] define_funcs = new NameFuncPair[]
        {
            new NameFuncPair("Get_WeaponId" , Get_WeaponId)
            , new NameFuncPair("Get_CategoryId" , Get_CategoryId)
            , new NameFuncPair("Get_Rarity" , Get_Rarity)
            , new NameFuncPair("Get_Attribute" , Get_Attribute)
            , new NameFuncPair("Get_ExchangeTopazNum" , Get_ExchangeTopazNum)
            , new NameFuncPair("Get_SoulItemGroupId" , Get_SoulItemGroupId)
            , new NameFuncPair("Get_MovieUrl" , Get_MovieUrl)
            , new NameFuncPair("Get_Version" , Get_Version)
            , new NameFuncPair("New" , __New)
        };

        // Leaves the new library table on top of the stack.
        lua.L_NewLib(define_funcs);
        // The duplicate is used up by SetField, so the stack goes from [lib, lib] back to [lib].
        lua.PushValue(-1);
        // Setting lib.__index = lib lets a table whose metatable is lib find the accessors by
        // method-call syntax.
        lua.SetField(-2, "__index");
            
        return 1;
    }
    /// <summary>
    /// Pushes a new WeaponData with default field values as the single result.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    public static int __New(ILuaState lua)
    {
        CpLuaStackControl.PushInstance(lua, "WeaponData", new WeaponTable.WeaponData());
        return 1;
    }
    
    /// <summary>
    /// Every accessor requires argument 1 to be a table holding a WeaponData. A dot call without
    /// the object fails the check and raises the Lua error.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_WeaponId(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_WeaponId is function not static.");
        }
        WeaponTable.WeaponData Get_WeaponId = CpLuaStackControl.ToInstance(lua, 1) as WeaponTable.WeaponData;
        lua.PushInteger(Get_WeaponId.WeaponId);
        return 1;
    }
    
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_CategoryId(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_CategoryId is function not static.");
        }
        WeaponTable.WeaponData Get_CategoryId = CpLuaStackControl.ToInstance(lua, 1) as WeaponTable.WeaponData;
        lua.PushInteger(Get_CategoryId.CategoryId);
        return 1;
    }
    
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_Rarity(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Rarity is function not static.");
        }
        WeaponTable.WeaponData Get_Rarity = CpLuaStackControl.ToInstance(lua, 1) as WeaponTable.WeaponData;
        lua.PushInteger(Get_Rarity.Rarity);
        return 1;
    }
    
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_Attribute(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Attribute is function not static.");
        }
        WeaponTable.WeaponData Get_Attribute = CpLuaStackControl.ToInstance(lua, 1) as WeaponTable.WeaponData;
        lua.PushInteger(Get_Attribute.Attribute);
        return 1;
    }
    
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_ExchangeTopazNum(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ExchangeTopazNum is function not static.");
        }
        WeaponTable.WeaponData Get_ExchangeTopazNum = CpLuaStackControl.ToInstance(lua, 1) as WeaponTable.WeaponData;
        lua.PushInteger(Get_ExchangeTopazNum.ExchangeTopazNum);
        return 1;
    }
    
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_SoulItemGroupId(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_SoulItemGroupId is function not static.");
        }
        WeaponTable.WeaponData Get_SoulItemGroupId = CpLuaStackControl.ToInstance(lua, 1) as WeaponTable.WeaponData;
        lua.PushInteger(Get_SoulItemGroupId.SoulItemGroupId);
        return 1;
    }
    
    /// <summary>
    /// The only string field in this record.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_MovieUrl(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_MovieUrl is function not static.");
        }
        WeaponTable.WeaponData Get_MovieUrl = CpLuaStackControl.ToInstance(lua, 1) as WeaponTable.WeaponData;
        // A null MovieUrl becomes Lua nil, so scripts check it with == nil.
        if( Get_MovieUrl.MovieUrl == null)
        {
            lua.PushNil();
        }
        else
        {
            lua.PushString(Get_MovieUrl.MovieUrl);
        }
        return 1;
    }
    
    /// <summary>
    /// Reads Version as an integer.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_Version(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Version is function not static.");
        }
        WeaponTable.WeaponData Get_Version = CpLuaStackControl.ToInstance(lua, 1) as WeaponTable.WeaponData;
        lua.PushInteger(Get_Version.Version);
        return 1;
    }
}

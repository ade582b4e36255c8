/*
 * Makes the ScreenSplash component usable from Lua as module ScreenSplash. New adds the component
 * to a GameObject passed in slot 1, and GetComponent looks it up, each pushing a wrapped instance.
 * OnBack and ShowNoPathModal only need that instance as their first argument. They clear the
 * stack, call the same-named method and return no values.
 */
using System;
using UniLua;
using UnityEngine;
using SELLEVIK.Chopin.Script;

public sealed class LuaBind_ScreenSplash : ICpLuaModule
{
    public string Name
    {
        get { return "ScreenSplash"; }
    }
    public Type OriginalType
    {
        get { return typeof(ScreenSplash); }
    }
    public int OpenLib(ILuaState lua)
    {
        var reg = new NameFuncPair[]
        {
			new NameFuncPair("OnBack", OnBack),
			new NameFuncPair("ShowNoPathModal", ShowNoPathModal),
			new NameFuncPair("New", __New),
			new NameFuncPair("GetComponent", __GetComponent),
        };

        lua.L_NewLib(reg);

        lua.PushValue(-1);
        lua.SetField(-2, "__index");

        return 1;
    }
    
    /// <summary>
    /// Slot 1 must be a GameObject. Each call attaches another ScreenSplash rather than reusing an
    /// existing one.
    /// </summary>
    private static int __New(ILuaState lua) 
    {
        // 有AddComponent的应该都是GameObject
        GameObject go = lua.ToObject(1) as GameObject;
        // 先new一个对象。
        ScreenSplash ss = go.AddComponent<ScreenSplash>();
        CpLuaStackControl.PushInstance(lua, "ScreenSplash", ss);
        return 1;
    }
    /// <summary>
    /// Adds nothing, and Unity's null for a missing component is pushed as-is.
    /// </summary>
    public static int __GetComponent(ILuaState lua)
    {
        GameObject go = lua.ToObject(1) as GameObject;

        ScreenSplash ss = go.GetComponent<ScreenSplash>();
        CpLuaStackControl.PushInstance(lua, "ScreenSplash", ss);
        return 1;
    }
    /// <summary>
    /// Colon syntax is required so the instance sits in slot 1. Any other arguments are dropped by
    /// SetTop(0).
    /// </summary>
    private static int OnBack(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("OnBack is function not static.");
        }

        ScreenSplash self = CpLuaStackControl.ToInstance(lua, 1) as ScreenSplash;

        lua.SetTop(0);

      self.OnBack();
        return 0;
    }
    private static int ShowNoPathModal(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("ShowNoPathModal is function not static.");
        }

        ScreenSplash self = CpLuaStackControl.ToInstance(lua, 1) as ScreenSplash;

        lua.SetTop(0);

      self.ShowNoPathModal();
        return 0;
    }
    

	
}

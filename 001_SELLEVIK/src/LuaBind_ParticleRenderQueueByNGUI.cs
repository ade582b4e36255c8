/*
 * Lets Lua scripts attach, look up and drive a ParticleRenderQueueByNGUI component under the
 * module name ParticleRenderQueueByNGUI. New and GetComponent take a raw GameObject and push the
 * wrapped component. The two instance methods then receive that wrapped table as slot 1, read
 * their remaining arguments and clear the stack. They call through to the component and return
 * nothing.
 */
using System;
using UniLua;
using UnityEngine;
using SELLEVIK.Chopin.Script;

public sealed class LuaBind_ParticleRenderQueueByNGUI : ICpLuaModule
{
    public string Name
    {
        get { return "ParticleRenderQueueByNGUI"; }
    }
    public Type OriginalType
    {
        get { return typeof(ParticleRenderQueueByNGUI); }
    }
    public int OpenLib(ILuaState lua)
    {
        var reg = new NameFuncPair[]
        {
			new NameFuncPair("SetBaseWidgetAndOffset", SetBaseWidgetAndOffset),
			new NameFuncPair("AddChild", AddChild),
			new NameFuncPair("New", __New),
			new NameFuncPair("GetComponent", __GetComponent),
        };

        lua.L_NewLib(reg);

        lua.PushValue(-1);
        lua.SetField(-2, "__index");

        return 1;
    }
    
    /// <summary>
    /// Needs a GameObject in slot 1. The component is added on every call, even if one already
    /// exists.
    /// </summary>
    private static int __New(ILuaState lua) 
    {
        // 有AddComponent的应该都是GameObject
        GameObject go = lua.ToObject(1) as GameObject;
        // 先new一个对象。
        ParticleRenderQueueByNGUI prqbn = go.AddComponent<ParticleRenderQueueByNGUI>();
        CpLuaStackControl.PushInstance(lua, "ParticleRenderQueueByNGUI", prqbn);
        return 1;
    }
    /// <summary>
    /// Returns the first attached component. When there is none, Unity yields null and that value
    /// is pushed.
    /// </summary>
    public static int __GetComponent(ILuaState lua)
    {
        GameObject go = lua.ToObject(1) as GameObject;

        ParticleRenderQueueByNGUI prqbn = go.GetComponent<ParticleRenderQueueByNGUI>();
        CpLuaStackControl.PushInstance(lua, "ParticleRenderQueueByNGUI", prqbn);
        return 1;
    }
    /// <summary>
    /// Arguments are the instance table, a UIWidget object and an integer offset, in that order.
    /// </summary>
    private static int SetBaseWidgetAndOffset(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("SetBaseWidgetAndOffset is function not static.");
        }

        ParticleRenderQueueByNGUI self = CpLuaStackControl.ToInstance(lua, 1) as ParticleRenderQueueByNGUI;

        // The hard cast throws if slot 2 holds a non-null object other than a UIWidget. An empty
        // slot passes null through.
        UIWidget widget = (UIWidget)lua.ToObject(2);
        // A missing or non-numeric offset reads as 0.
        int offset = lua.ToInteger(3);
        // The stack is cleared only after every argument has been copied into locals, and the
        // function returns 0 values.
        lua.SetTop(0);

      self.SetBaseWidgetAndOffset(widget, offset);
        return 0;
    }
    private static int AddChild(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("AddChild is function not static.");
        }

        ParticleRenderQueueByNGUI self = CpLuaStackControl.ToInstance(lua, 1) as ParticleRenderQueueByNGUI;

        // Slot 2 must be a GameObject or empty, because any other object makes the cast throw.
        GameObject child = (GameObject)lua.ToObject(2);
        lua.SetTop(0);

      self.AddChild(child);
        return 0;
    }
    

	
}

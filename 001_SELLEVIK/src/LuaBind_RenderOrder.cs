/*
 * Publishes the RenderOrder component to Lua as module RenderOrder. A raw GameObject goes to New,
 * which adds the component, or to GetComponent, which finds it. Each of the three instance methods
 * validates that slot 1 is the wrapped table and copies its arguments into locals. It then clears
 * the stack and forwards to the matching RenderOrder method with no return value.
 */
using System;
using UniLua;
using UnityEngine;
using SELLEVIK.Chopin.Script;

public sealed class LuaBind_RenderOrder : ICpLuaModule
{
    public string Name
    {
        get { return "RenderOrder"; }
    }
    public Type OriginalType
    {
        get { return typeof(RenderOrder); }
    }
    public int OpenLib(ILuaState lua)
    {
        var reg = new NameFuncPair[]
        {
			new NameFuncPair("UpdateRenderOrder", UpdateRenderOrder),
			new NameFuncPair("SetLayerAndOrder", SetLayerAndOrder),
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
    /// Expects the GameObject itself in slot 1, not a wrapped table. Every call adds one more
    /// RenderOrder.
    /// </summary>
    private static int __New(ILuaState lua) 
    {
        // 有AddComponent的应该都是GameObject
        GameObject go = lua.ToObject(1) as GameObject;
        // 先new一个对象。
        RenderOrder ro = go.AddComponent<RenderOrder>();
        CpLuaStackControl.PushInstance(lua, "RenderOrder", ro);
        return 1;
    }
    /// <summary>
    /// Returns the attached RenderOrder. Unity gives null when none is present.
    /// </summary>
    public static int __GetComponent(ILuaState lua)
    {
        GameObject go = lua.ToObject(1) as GameObject;

        RenderOrder ro = go.GetComponent<RenderOrder>();
        CpLuaStackControl.PushInstance(lua, "RenderOrder", ro);
        return 1;
    }
    private static int UpdateRenderOrder(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("UpdateRenderOrder is function not static.");
        }

        RenderOrder self = CpLuaStackControl.ToInstance(lua, 1) as RenderOrder;

        // Lua truthiness applies: only nil, false or a missing argument become false, while 0 and
        // empty strings become true.
        bool flag = lua.ToBoolean(2);
        lua.SetTop(0);

      self.UpdateRenderOrder(flag);
        return 0;
    }
    private static int SetLayerAndOrder(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("SetLayerAndOrder is function not static.");
        }

        RenderOrder self = CpLuaStackControl.ToInstance(lua, 1) as RenderOrder;

        // A layer name that is neither a string nor a number arrives as null. A non-numeric order
        // arrives as 0.
        string layerName = lua.ToString(2);
        int order = lua.ToInteger(3);
        lua.SetTop(0);

      self.SetLayerAndOrder(layerName, order);
        return 0;
    }
    private static int AddChild(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("AddChild is function not static.");
        }

        RenderOrder self = CpLuaStackControl.ToInstance(lua, 1) as RenderOrder;

        // The cast throws for a non-GameObject object in slot 2. Nil passes null to AddChild.
        GameObject child = (GameObject)lua.ToObject(2);
        lua.SetTop(0);

      self.AddChild(child);
        return 0;
    }
    

	
}

/*
 * Wraps the ParticleSortingOrder component for Lua as module ParticleSortingOrder.
 * GameObject-based New and GetComponent produce the wrapped instance. The instance methods take
 * that instance as slot 1 and forward to the component. UpdateSortingOrder takes nothing else, and
 * SetLayerAndOrder also reads a layer name and an order number. Both empty the stack and return no
 * values.
 */
using System;
using UniLua;
using UnityEngine;
using SELLEVIK.Chopin.Script;

public sealed class LuaBind_ParticleSortingOrder : ICpLuaModule
{
    public string Name
    {
        get { return "ParticleSortingOrder"; }
    }
    public Type OriginalType
    {
        get { return typeof(ParticleSortingOrder); }
    }
    public int OpenLib(ILuaState lua)
    {
        var reg = new NameFuncPair[]
        {
			new NameFuncPair("UpdateSortingOrder", UpdateSortingOrder),
			new NameFuncPair("SetLayerAndOrder", SetLayerAndOrder),
			new NameFuncPair("New", __New),
			new NameFuncPair("GetComponent", __GetComponent),
        };

        lua.L_NewLib(reg);

        lua.PushValue(-1);
        lua.SetField(-2, "__index");

        return 1;
    }
    
    /// <summary>
    /// Slot 1 holds the target GameObject directly. Calling New twice on it attaches two
    /// components.
    /// </summary>
    private static int __New(ILuaState lua) 
    {
        // 有AddComponent的应该都是GameObject
        GameObject go = lua.ToObject(1) as GameObject;
        // 先new一个对象。
        ParticleSortingOrder pso = go.AddComponent<ParticleSortingOrder>();
        CpLuaStackControl.PushInstance(lua, "ParticleSortingOrder", pso);
        return 1;
    }
    /// <summary>
    /// Unlike New, this adds nothing, and a GameObject without the component gives null.
    /// </summary>
    public static int __GetComponent(ILuaState lua)
    {
        GameObject go = lua.ToObject(1) as GameObject;

        ParticleSortingOrder pso = go.GetComponent<ParticleSortingOrder>();
        CpLuaStackControl.PushInstance(lua, "ParticleSortingOrder", pso);
        return 1;
    }
    private static int UpdateSortingOrder(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("UpdateSortingOrder is function not static.");
        }

        ParticleSortingOrder self = CpLuaStackControl.ToInstance(lua, 1) as ParticleSortingOrder;

        // No arguments beyond the instance are used, so the stack is emptied before the call.
        lua.SetTop(0);

      self.UpdateSortingOrder();
        return 0;
    }
    private static int SetLayerAndOrder(ILuaState lua)
    {
        //判断第一个参数是否是对象
        if (!lua.IsTable(1))
        {
            return lua.L_Error("SetLayerAndOrder is function not static.");
        }

        ParticleSortingOrder self = CpLuaStackControl.ToInstance(lua, 1) as ParticleSortingOrder;

        // ToString gives null for a slot that is neither a string nor a number. Order falls back
        // to 0 when slot 3 is missing or not numeric.
        string layerName = lua.ToString(2);
        int order = lua.ToInteger(3);
        lua.SetTop(0);

      self.SetLayerAndOrder(layerName, order);
        return 0;
    }
    

	
}

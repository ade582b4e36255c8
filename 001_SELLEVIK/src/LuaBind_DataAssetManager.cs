/*
 * Lets Lua attach, find and query a DataAssetManager component on a GameObject. New and
 * GetComponent take a GameObject as argument 1 and push a wrapped DataAssetManager. The instance
 * methods take that wrapper back as argument 1 and forward to the C# object. GetTable returns
 * ScriptableObject tables as light userdata, or nil when the lookup gives nothing.
 */
using SELLEVIK.Chopin.Script;
using System;
using UniLua;
using UnityEngine;

public sealed class LuaBind_DataAssetManager : SELLEVIK.Chopin.Script.ICpLuaModule
{
	public LuaBind_DataAssetManager() {}

	public string Name
	{
		get{ return "DataAssetManager"; }
	}

	public Type OriginalType
	{
		get{ return typeof(DataAssetManager); }
	}

	public int OpenLib(ILuaState lua)
	{
		NameFuncPair[] funcs = {
		       new NameFuncPair("GetInstance", GetInstance),
		       new NameFuncPair("GetTable", GetTable),
		       new NameFuncPair("AreTablesLoaded", AreTablesLoaded),
		       new NameFuncPair("New", __New),
		       new NameFuncPair("GetComponent",__GetComponent)
 		};
		lua.L_NewLib(funcs);
 		lua.PushValue(-1);
 		lua.SetField(-2, "__index");
		return 1;
	}

	/// <summary>
	/// Adds a new DataAssetManager component to the GameObject at argument 1 and returns it wrapped
	/// for Lua. Calling it twice on one object adds two components.
	/// </summary>
	private static int __New(ILuaState lua)
	{		UnityEngine.GameObject gameObject=(lua.ToObject(1)) as UnityEngine.GameObject;
		DataAssetManager _this = gameObject.AddComponent<DataAssetManager>();
		CpLuaStackControl.PushInstance(lua, "DataAssetManager", _this);
		return 1;
	}
	/// <summary>
	/// Looks up an existing component instead of adding one, so scripts can reach a manager created
	/// elsewhere.
	/// </summary>
	public static int __GetComponent(ILuaState lua)
	{		UnityEngine.GameObject gameObject=(lua.ToObject(1)) as UnityEngine.GameObject;	
		DataAssetManager _this = gameObject.GetComponent<DataAssetManager>();
		CpLuaStackControl.PushInstance(lua, "DataAssetManager", _this);		
		return 1;
	}

	private static int GetInstance(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("GetInstance is function not static.");
			}

		DataAssetManager _this = CpLuaStackControl.ToInstance(lua,1) as DataAssetManager;

		lua.SetTop(0);
		// The stack was cleared, so the wrapped result of _this.GetInstance() is the only value
		// returned.
		SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance(lua, "DataAssetManager", _this.GetInstance());
		return 1;
	}

	private static int GetTable(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("GetTable is function not static.");
			}

		DataAssetManager _this = CpLuaStackControl.ToInstance(lua,1) as DataAssetManager;
		// The table name is read from argument 2, after the instance at argument 1.
		System.String arg0 = lua.ToString(2);

		lua.SetTop(0);
		UnityEngine.ScriptableObject luaValue = _this.GetTable(arg0);

		// Unity's overloaded == also treats a destroyed ScriptableObject as null, so such a table
		// reaches Lua as nil. A live table is pushed as light userdata holding the object
		// reference.
		if (luaValue == null)
			lua.PushNil();
		else
			lua.PushLightUserData(luaValue);
		return 1;
	}

	private static int AreTablesLoaded(ILuaState lua)
	{
		if (!lua.IsTable(1))
			{
				return lua.L_Error("AreTablesLoaded is function not static.");
			}

		DataAssetManager _this = CpLuaStackControl.ToInstance(lua,1) as DataAssetManager;

		lua.SetTop(0);
		// The bool from the component is pushed as a Lua boolean and returned as the single
		// result.
		System.Boolean luaValue = _this.AreTablesLoaded();

		lua.PushBoolean(luaValue);
		return 1;
	}
}

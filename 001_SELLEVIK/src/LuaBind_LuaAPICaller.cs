/*
 * Gives Lua access to a LuaAPICaller component on a GameObject. New attaches a fresh component to
 * the GameObject in argument 1, and GetComponent wraps the one already attached. Access unpacks
 * six script arguments and forwards them to the component's own Access method, returning nothing
 * to Lua.
 */
using System;
using AOT;
using UniLua;
using SELLEVIK.Chopin.Script;
using UnityEngine;

//! Luaバインド LuaAPICaller
public sealed class LuaBind_LuaAPICaller : ICpLuaModule
{
	//! [Access]
	private static int Access(ILuaState lua)
	{
		if (lua.IsTable(1) == false)
		{
			return lua.L_Error("Access is function not static.");
		}
		LuaAPICaller self = CpLuaStackControl.ToInstance(lua, 1) as LuaAPICaller;
		// Arguments 2 to 7 map in order to the six parameters; slot 2 and slot 4 use direct casts,
		// so a value of the wrong type throws instead of becoming null.
		CpLuaSandbox argsArg0 = (CpLuaSandbox)lua.ToObject(2);
		int argsArg1 = lua.ToInteger(3);
		APIAccessParameter argsArg2 = (APIAccessParameter)CpLuaStackControl.ToInstance(lua, 4);
		DictionaryTable argsArg3 = CpLuaStackControl.ToTable(lua, 5);
		string argsArg4 = lua.ToString(6);
		string argsArg5 = lua.ToString(7);
		// The stack is emptied once all arguments are read, so the call below starts with a clean
		// stack, and returning 0 gives the script no results.
		lua.SetTop(0);
		self.Access(argsArg0, argsArg1, argsArg2, argsArg3, argsArg4, argsArg5);
		return 0;
	}

	/// <summary>
	///! ライブラリ登録メソッド
	/// </summary>
	/// <returns>メンバ関数情報の配列</returns>
	public int OpenLib(ILuaState lua)
	{
		NameFuncPair[] memberfuncs = new NameFuncPair[]
		{
			new NameFuncPair("Access", Access),
			new NameFuncPair("New", __New),
new NameFuncPair("GetComponent", __GetComponent)
		};
		lua.L_NewLib(memberfuncs);
		
		// インデックス参照を自身に変更
		lua.PushValue(-1);
		lua.SetField(-2, "__index");
		return 1;
	}
	//! モジュール名を取得
	public string Name
	{
		get
		{
			return "LuaAPICaller";
		}
	}
	//! バインド対象型を取得
	public Type OriginalType
	{
		get
		{
			return typeof(LuaAPICaller);
		}
	}
	
	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	private static int  __New(ILuaState lua)
	{
		GameObject gameObject = lua.ToObject(1) as GameObject;
		// Each New call adds another component, so calling it twice on one GameObject leaves two
		// LuaAPICaller instances attached.
		LuaAPICaller ret = gameObject.AddComponent<LuaAPICaller>();
		CpLuaStackControl.PushInstance(lua, "LuaAPICaller", ret);
		return 1;
	}

	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	public static int __GetComponent(ILuaState lua)
	{
		GameObject gameObject = lua.ToObject(1) as GameObject;
		// Unlike New, this does not add a component; it wraps whatever LuaAPICaller Unity finds
		// already attached to that GameObject.
		LuaAPICaller ret = gameObject.GetComponent<LuaAPICaller>();
		CpLuaStackControl.PushInstance(lua, "LuaAPICaller", ret);
		return 1;
	}

}

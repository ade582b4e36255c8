/*
 * Makes ItemData records readable from Lua through a module table of getters plus a New
 * constructor. OpenLib registers the functions and sets the table as its own __index, which lets a
 * wrapped ItemData call obj:Get_Price() and similar. Each getter checks that argument 1 is a table
 * and takes the ItemData from it. It then pushes one field and returns 1, so Lua receives exactly
 * one value. Integer fields are pushed with PushInteger, and the Name and Description strings
 * become nil when null. OriginalType and Name link this module to ItemTable.ItemData and to the
 * "ItemData" name that New uses when wrapping.
 */
using System;
using AOT;
using UniLua;
using SELLEVIK.Chopin.Script;

//! Luaバインド ItemData
public sealed class LuaBind_ItemData : ICpLuaModule
{
	/// <summary>
	///! ライブラリ登録メソッド
	/// </summary>
	/// <returns>メンバ関数情報の配列</returns>
	public int OpenLib(ILuaState lua)
	{
		// The order of the pairs has no effect; a Lua call only resolves by key, so a getter that
		// is missing from this array cannot be called from scripts even though its method exists.
		NameFuncPair[] memberfuncs = new NameFuncPair[]
		{
			new NameFuncPair("Get_ItemId", Get_ItemId),
			new NameFuncPair("Get_Type", Get_Type),
			new NameFuncPair("Get_Name", Get_Name),
			new NameFuncPair("Get_Description", Get_Description),
			new NameFuncPair("Get_Price", Get_Price),
			new NameFuncPair("Get_Value", Get_Value),
			new NameFuncPair("Get_ExValue1", Get_ExValue1),
			new NameFuncPair("Get_MaxNum", Get_MaxNum),
			new NameFuncPair("Get_Version", Get_Version),
			new NameFuncPair("New", __New)
		};
		lua.L_NewLib(memberfuncs);
		
		// インデックス参照を自身に変更
		lua.PushValue(-1);
		// Setting __index to the library itself means method lookups on wrapped items fall through
		// to these functions; after SetField pops the duplicate, the library is the one value
		// returned.
		lua.SetField(-2, "__index");
		return 1;
	}
	//! バインド対象型を取得
	public Type OriginalType
	{
		get
		{
			return typeof(ItemTable.ItemData);
		}
	}
	//! モジュール名を取得
	public string Name
	{
		get
		{
			return "ItemData";
		}
	}

	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	public static int __New(ILuaState lua)
	{
		// The wrapper uses the literal "ItemData", which matches the Name property, so the new
		// instance is tagged with this module's name.
		CpLuaStackControl.PushInstance(lua, "ItemData", new ItemTable.ItemData());
		return 1;
	}

	//! [Get ItemId]
	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	private static int Get_ItemId(ILuaState lua)
	{
		// Every getter shares this guard: a call such as ItemData.Get_ItemId() with no self, or
		// with a number or string as argument 1, ends in a Lua error naming the getter.
		if (lua.IsTable(1) == false)
		{
			return lua.L_Error("Get_ItemId is function not static.");
		}
		// The instance is taken from stack slot 1 and cast with as, so argument 1 must wrap an
		// ItemData for the field read below to work.
		ItemTable.ItemData self = CpLuaStackControl.ToInstance(lua, 1) as ItemTable.ItemData;
		lua.PushInteger(self.ItemId);
		return 1;
	}
	//! [Get Type]
	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	private static int Get_Type(ILuaState lua)
	{
		if (lua.IsTable(1) == false)
		{
			return lua.L_Error("Get_Type is function not static.");
		}
		ItemTable.ItemData self = CpLuaStackControl.ToInstance(lua, 1) as ItemTable.ItemData;
		lua.PushInteger(self.Type);
		return 1;
	}
	//! [Get Name]
	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	private static int Get_Name(ILuaState lua)
	{
		if (lua.IsTable(1) == false)
		{
			return lua.L_Error("Get_Name is function not static.");
		}
		ItemTable.ItemData self = CpLuaStackControl.ToInstance(lua, 1) as ItemTable.ItemData;
		// For a null Name the getter pushes nil instead of a string, and it still returns 1, so
		// the caller always gets exactly one value.
		if (self.Name == null)
		{
			lua.PushNil();
		}
		else
		{
			lua.PushString(self.Name);
		}
		return 1;
	}
	//! [Get Description]
	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	private static int Get_Description(ILuaState lua)
	{
		if (lua.IsTable(1) == false)
		{
			return lua.L_Error("Get_Description is function not static.");
		}
		ItemTable.ItemData self = CpLuaStackControl.ToInstance(lua, 1) as ItemTable.ItemData;
		// Description follows the same rule as Name: null becomes nil, and any other value,
		// including an empty string, is pushed unchanged.
		if (self.Description == null)
		{
			lua.PushNil();
		}
		else
		{
			lua.PushString(self.Description);
		}
		return 1;
	}
	//! [Get Price]
	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	private static int Get_Price(ILuaState lua)
	{
		if (lua.IsTable(1) == false)
		{
			return lua.L_Error("Get_Price is function not static.");
		}
		ItemTable.ItemData self = CpLuaStackControl.ToInstance(lua, 1) as ItemTable.ItemData;
		// The value is pushed as a Lua integer, so a Price of 500 reaches the script as 500
		// without any conversion to a float.
		lua.PushInteger(self.Price);
		return 1;
	}
	//! [Get Value]
	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	private static int Get_Value(ILuaState lua)
	{
		if (lua.IsTable(1) == false)
		{
			return lua.L_Error("Get_Value is function not static.");
		}
		ItemTable.ItemData self = CpLuaStackControl.ToInstance(lua, 1) as ItemTable.ItemData;
		lua.PushInteger(self.Value);
		return 1;
	}
	//! [Get ExValue1]
	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	private static int Get_ExValue1(ILuaState lua)
	{
		if (lua.IsTable(1) == false)
		{
			return lua.L_Error("Get_ExValue1 is function not static.");
		}
		ItemTable.ItemData self = CpLuaStackControl.ToInstance(lua, 1) as ItemTable.ItemData;
		lua.PushInteger(self.ExValue1);
		return 1;
	}
	//! [Get MaxNum]
	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	private static int Get_MaxNum(ILuaState lua)
	{
		if (lua.IsTable(1) == false)
		{
			return lua.L_Error("Get_MaxNum is function not static.");
		}
		ItemTable.ItemData self = CpLuaStackControl.ToInstance(lua, 1) as ItemTable.ItemData;
		lua.PushInteger(self.MaxNum);
		return 1;
	}
	//! [Get Version]
	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	private static int Get_Version(ILuaState lua)
	{
		if (lua.IsTable(1) == false)
		{
			return lua.L_Error("Get_Version is function not static.");
		}
		ItemTable.ItemData self = CpLuaStackControl.ToInstance(lua, 1) as ItemTable.ItemData;
		lua.PushInteger(self.Version);
		return 1;
	}
}

/*
 * Exposes GenreGrepData records to Lua as a module table that holds a constructor and one
 * read-only getter per field. OpenLib builds the table and makes it its own __index, so an
 * instance pushed under the module name finds the getters through colon calls. New wraps a fresh
 * GenreGrepData. Each getter takes that wrapped instance as argument 1, reads one field and
 * returns it as a single Lua value, with null strings turned into nil. Name returns the same
 * string that New passes to PushInstance.
 */
using System;
using AOT;
using UniLua;
using SELLEVIK.Chopin.Script;

//! Luaバインド GenreGrepData
public sealed class LuaBind_GenreGrepData : ICpLuaModule
{
	/// <summary>
	///! ライブラリ登録メソッド
	/// </summary>
	/// <returns>メンバ関数情報の配列</returns>
	public int OpenLib(ILuaState lua)
	{
		// Each pair binds a Lua-visible key to a callback, which is how the private getters become
		// reachable from scripts.
		NameFuncPair[] memberfuncs = new NameFuncPair[]
		{
			new NameFuncPair("Get_GenreGrepId", Get_GenreGrepId),
			new NameFuncPair("Get_Type", Get_Type),
			new NameFuncPair("Get_ArvalBytype", Get_ArvalBytype),
			new NameFuncPair("Get_Name", Get_Name),
			new NameFuncPair("Get_Sort", Get_Sort),
			new NameFuncPair("New", __New)
		};
		lua.L_NewLib(memberfuncs);
		
		// インデックス参照を自身に変更
		lua.PushValue(-1);
		// The table is duplicated and stored as its own __index field, so a table whose metatable
		// is this library resolves keys such as Get_Sort to these functions; SetField pops the
		// copy, leaving one library table for the return.
		lua.SetField(-2, "__index");
		return 1;
	}
	//! バインド対象型を取得
	public Type OriginalType
	{
		get
		{
			return typeof(GenreGrepTable.GenreGrepData);
		}
	}
	//! モジュール名を取得
	public string Name
	{
		get
		{
			return "GenreGrepData";
		}
	}

	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	public static int __New(ILuaState lua)
	{
		// The new object has default fields (zero integers, null strings), so Get_Name on it
		// yields nil until fields are set from C#.
		CpLuaStackControl.PushInstance(lua, "GenreGrepData", new GenreGrepTable.GenreGrepData());
		return 1;
	}

	//! [Get GenreGrepId]
	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	private static int Get_GenreGrepId(ILuaState lua)
	{
		// Argument 1 must be the self table that obj:Get_GenreGrepId() passes; a dot call without
		// it, or with a non-table, raises a Lua error before any field is read.
		if (lua.IsTable(1) == false)
		{
			return lua.L_Error("Get_GenreGrepId is function not static.");
		}
		GenreGrepTable.GenreGrepData self = CpLuaStackControl.ToInstance(lua, 1) as GenreGrepTable.GenreGrepData;
		lua.PushInteger(self.GenreGrepId);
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
		GenreGrepTable.GenreGrepData self = CpLuaStackControl.ToInstance(lua, 1) as GenreGrepTable.GenreGrepData;
		lua.PushInteger(self.Type);
		return 1;
	}
	//! [Get ArvalBytype]
	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	private static int Get_ArvalBytype(ILuaState lua)
	{
		if (lua.IsTable(1) == false)
		{
			return lua.L_Error("Get_ArvalBytype is function not static.");
		}
		GenreGrepTable.GenreGrepData self = CpLuaStackControl.ToInstance(lua, 1) as GenreGrepTable.GenreGrepData;
		// A null string is pushed as nil rather than as an empty string, so scripts can tell an
		// absent value apart with a plain nil check.
		if (self.ArvalBytype == null)
		{
			lua.PushNil();
		}
		else
		{
			lua.PushString(self.ArvalBytype);
		}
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
		GenreGrepTable.GenreGrepData self = CpLuaStackControl.ToInstance(lua, 1) as GenreGrepTable.GenreGrepData;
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
	//! [Get Sort]
	[MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
	private static int Get_Sort(ILuaState lua)
	{
		if (lua.IsTable(1) == false)
		{
			return lua.L_Error("Get_Sort is function not static.");
		}
		GenreGrepTable.GenreGrepData self = CpLuaStackControl.ToInstance(lua, 1) as GenreGrepTable.GenreGrepData;
		lua.PushInteger(self.Sort);
		return 1;
	}
}

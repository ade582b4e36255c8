/*
 * Wraps MessageTable.MessageData for Lua with a library table that is its own __index, a New
 * constructor and one getter per field. Getters take the wrapped instance as self. They push the
 * id and version as integers and the three text fields as strings, using nil where the text is
 * null.
 */
using UnityEngine;
using UniLua;
using SELLEVIK.Chopin.Script;
/// <summary>
/// MessageData
/// </summary>
[LuaBindAttribute]
public sealed class LuaBind_MessageData :ICpLuaModule
{
	public LuaBind_MessageData ()
	{
	
	}

	public string Name {
			get { return  "MessageData"; }
	}

	public System.Type OriginalType {
			get { return typeof(MessageTable.MessageData); }
	}

	public int OpenLib (ILuaState lua)
	{
		// Registers four getters plus New under the names scripts use.
		NameFuncPair[] define_funcs = {
			new NameFuncPair ("Get_MessageId", Get_MessageId),
			new NameFuncPair ("Get_SearchKey", Get_SearchKey),
			new NameFuncPair ("Get_MessageTitle", Get_MessageTitle),
			new NameFuncPair ("Get_MessageText", Get_MessageText),
			new NameFuncPair ("Get_Version", Get_Version),
			new NameFuncPair ("New", __New)
		};
		
		lua.L_NewLib (define_funcs);
		
		// Uses the same self-referencing __index setup as the other bindings, so pushed instances
		// resolve Get_ calls through this table.
		lua.PushValue (-1);
		lua.SetField (-2, "__index");
		return 1;
	}

	public static int __New (ILuaState lua)
	{
		// The tag "MessageData" matches this module's Name property.
		CpLuaStackControl.PushInstance (lua, "MessageData", new MessageTable.MessageData ());
		
		return 1;
	}

	private static int Get_MessageId (ILuaState lua)
	{
		// Colon-call check: without a table in slot 1 the call raises a Lua error and pushes no
		// result.
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Get_MessageId is function not static.");
		}
		MessageTable.MessageData instance = CpLuaStackControl.ToInstance (lua,1)as MessageTable.MessageData;

		lua.PushInteger (instance.MessageId);
		
		return 1;
	}

	private static int Get_SearchKey (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Get_SearchKey is function not static.");
		}
		MessageTable.MessageData instance = CpLuaStackControl.ToInstance (lua,1)as MessageTable.MessageData;

		// Each string getter pushes nil for a null field instead of calling PushString with null.
		if (instance.SearchKey == null) {
			lua.PushNil ();			
		} else {
			lua.PushString (instance.SearchKey);
		}	
		
		return 1;
	}

	private static int Get_MessageTitle (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Get_MessageTitle is function not static.");
		}
		MessageTable.MessageData instance = CpLuaStackControl.ToInstance (lua,1)as MessageTable.MessageData;

		if (instance.MessageTitle == null) {
			lua.PushNil ();			
		} else {
			lua.PushString (instance.MessageTitle);
		}	
		
		return 1;
	}

	private static int Get_MessageText (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Get_MessageText is function not static.");
		}
		MessageTable.MessageData instance = CpLuaStackControl.ToInstance (lua,1)as MessageTable.MessageData;

		if (instance.MessageText == null) {
			lua.PushNil ();			
		} else {
			lua.PushString (instance.MessageText);
		}	
		
		return 1;
	}

	private static int Get_Version (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Get_Version is function not static.");
		}
		MessageTable.MessageData instance = CpLuaStackControl.ToInstance (lua,1)as MessageTable.MessageData;

		// The version is returned as one integer result.
		lua.PushInteger (instance.Version);
		
		return 1;
	}
}

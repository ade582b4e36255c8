/*
 * Exposes the fields of MaterialTable.MaterialData to Lua scripts as read-only getter functions,
 * plus a constructor. OpenLib puts every function into one library table, and that table also
 * serves as its own __index. This lets instances pushed through CpLuaStackControl reach the
 * getters with colon syntax. Each getter takes the wrapped instance as its first argument, unwraps
 * it and pushes one field value back.
 */
using UnityEngine;
using UniLua;
using SELLEVIK.Chopin.Script;
/// <summary>
/// MaterialData
/// </summary>
[LuaBindAttribute]
public sealed class LuaBind_MaterialData :ICpLuaModule
{
	public LuaBind_MaterialData ()
	{
	
	}

	/// <summary>
	/// This string matches the name __New passes to PushInstance when wrapping a new instance.
	/// </summary>
	public string Name {
			get { return  "MaterialData"; }
	}

	public System.Type OriginalType {
			get { return typeof(MaterialTable.MaterialData); }
	}

	public int OpenLib (ILuaState lua)
	{
		// These are the names Lua scripts see: "New" maps to __New and every other entry maps to
		// the getter of the same name.
		NameFuncPair[] define_funcs = {
			new NameFuncPair ("Get_MaterialId", Get_MaterialId),
			new NameFuncPair ("Get_Type", Get_Type),
			new NameFuncPair ("Get_Name", Get_Name),
			new NameFuncPair ("Get_Rank", Get_Rank),
			new NameFuncPair ("Get_Attribute", Get_Attribute),
			new NameFuncPair ("Get_Tribe", Get_Tribe),
			new NameFuncPair ("Get_Description", Get_Description),
			new NameFuncPair ("Get_EvolutionPieceGroupId", Get_EvolutionPieceGroupId),
			new NameFuncPair ("Get_Version", Get_Version),
			new NameFuncPair ("New", __New)
		};
		
		// L_NewLib leaves the new library table on top of the stack.
		lua.L_NewLib (define_funcs);
		
		// The table is duplicated and the copy stored as its own "__index" field, so when the
		// table is used as a metatable, missing-key lookups fall back to these functions. The
		// original table stays on the stack as the single return value.
		lua.PushValue (-1);
		lua.SetField (-2, "__index");
		return 1;
	}

	public static int __New (ILuaState lua)
	{
		// A fresh MaterialData with default field values is wrapped and left on the stack as the
		// one result.
		CpLuaStackControl.PushInstance (lua, "MaterialData", new MaterialTable.MaterialData ());
		
		return 1;
	}

	private static int Get_MaterialId (ILuaState lua)
	{
		// Argument 1 must be the self table, so scripts call obj:Get_MaterialId() rather than
		// MaterialData.Get_MaterialId(). A dot call with no object raises this Lua error and
		// pushes nothing.
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Get_MaterialId is function not static.");
		}
		MaterialTable.MaterialData instance = CpLuaStackControl.ToInstance (lua,1)as MaterialTable.MaterialData;

		// Returning 1 tells Lua that exactly one value, this integer, was pushed.
		lua.PushInteger (instance.MaterialId);
		
		return 1;
	}

	private static int Get_Type (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Get_Type is function not static.");
		}
		MaterialTable.MaterialData instance = CpLuaStackControl.ToInstance (lua,1)as MaterialTable.MaterialData;

		lua.PushInteger (instance.Type);
		
		return 1;
	}

	private static int Get_Name (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Get_Name is function not static.");
		}
		MaterialTable.MaterialData instance = CpLuaStackControl.ToInstance (lua,1)as MaterialTable.MaterialData;

		// A null name is pushed as nil instead of being passed to PushString, so scripts can test
		// it against nil.
		if (instance.Name == null) {
			lua.PushNil ();			
		} else {
			lua.PushString (instance.Name);
		}	
		
		return 1;
	}

	private static int Get_Rank (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Get_Rank is function not static.");
		}
		MaterialTable.MaterialData instance = CpLuaStackControl.ToInstance (lua,1)as MaterialTable.MaterialData;

		// Rank, like the other numeric fields, is pushed as a Lua integer.
		lua.PushInteger (instance.Rank);
		
		return 1;
	}

	private static int Get_Attribute (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Get_Attribute is function not static.");
		}
		MaterialTable.MaterialData instance = CpLuaStackControl.ToInstance (lua,1)as MaterialTable.MaterialData;

		lua.PushInteger (instance.Attribute);
		
		return 1;
	}

	private static int Get_Tribe (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Get_Tribe is function not static.");
		}
		MaterialTable.MaterialData instance = CpLuaStackControl.ToInstance (lua,1)as MaterialTable.MaterialData;

		lua.PushInteger (instance.Tribe);
		
		return 1;
	}

	private static int Get_Description (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Get_Description is function not static.");
		}
		MaterialTable.MaterialData instance = CpLuaStackControl.ToInstance (lua,1)as MaterialTable.MaterialData;

		// Same null handling as Get_Name: a missing description reaches Lua as nil.
		if (instance.Description == null) {
			lua.PushNil ();			
		} else {
			lua.PushString (instance.Description);
		}	
		
		return 1;

	}

	private static int Get_EvolutionPieceGroupId (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Get_EvolutionPieceGroupId is function not static.");
		}
		MaterialTable.MaterialData instance = CpLuaStackControl.ToInstance (lua,1)as MaterialTable.MaterialData;

		lua.PushInteger (instance.EvolutionPieceGroupId);
		
		return 1;
	}

	private static int Get_Version (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Get_Version is function not static.");
		}
		MaterialTable.MaterialData instance = CpLuaStackControl.ToInstance (lua,1)as MaterialTable.MaterialData;

		// The version is read from the same unwrapped instance and returned as one integer.
		lua.PushInteger (instance.Version);
		
		return 1;
	}
}

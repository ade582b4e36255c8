/*
 * Gives Lua scripts read-only access to a WikiAbilityGenreTable.WikiAbilityGenreData record
 * through a library registered as "WikiAbilityGenreData". OpenLib registers one getter per field
 * plus New, then points the table's __index at itself. New wraps a default record with
 * CpLuaStackControl.PushInstance. The getters recover it from the first argument with ToInstance
 * and push one field each.
 */
using System;

using SELLEVIK.Chopin.Script;
using UniLua;

public sealed class LuaBind_WikiAbilityGenreData : ICpLuaModule {

    public LuaBind_WikiAbilityGenreData(){
    }

    /// <summary>
    /// This matches the name string used by __New when it pushes an instance.
    /// </summary>
    public string Name{
        get{ return "WikiAbilityGenreData";}
    }

    public Type OriginalType{
        get{ return typeof(WikiAbilityGenreTable.WikiAbilityGenreData);}
    }

    /// <summary>
    /// After L_NewLib, the copy pushed by PushValue(-1) is consumed by SetField(-2, ...), leaving
    /// the library table alone on the stack as the one returned value.
    /// </summary>
    public Int32 OpenLib(ILuaState lua) {

        var array = new NameFuncPair[] {

            new NameFuncPair("Get_WikiAbilityGenreId" , Get_WikiAbilityGenreId),
            new NameFuncPair("Get_Name" , Get_Name),
            new NameFuncPair("Get_ParentId" , Get_ParentId),
            new NameFuncPair("Get_Priority" , Get_Priority),
            new NameFuncPair("Get_RelationFlg" , Get_RelationFlg),

            new NameFuncPair("New", __New),
        };
        lua.L_NewLib(array);
        lua.PushValue(-1);  /* push metatable */
        lua.SetField(-2, "__index");  /* metatable.__index = metatable */
        return 1;
    }

    /// <summary>
    /// Each call builds a new record with default values. Nothing is read from the Lua arguments.
    /// </summary>
    public static Int32 __New(ILuaState lua) {

        CpLuaStackControl.PushInstance(lua, "WikiAbilityGenreData", new WikiAbilityGenreTable.WikiAbilityGenreData());

        return 1;
    }

    private static Int32 Get_WikiAbilityGenreId(ILuaState lua){

        // Getters are meant to be called with the object first, as in
        // obj:Get_WikiAbilityGenreId(). Any non-table in slot 1, including no argument at all,
        // makes L_Error raise this message.
        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_WikiAbilityGenreId is function not static.");
        }

        WikiAbilityGenreTable.WikiAbilityGenreData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WikiAbilityGenreTable.WikiAbilityGenreData;

        lua.PushInteger(self.WikiAbilityGenreId);
        return 1;
    }

    private static Int32 Get_Name(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_Name is function not static.");
        }

        WikiAbilityGenreTable.WikiAbilityGenreData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WikiAbilityGenreTable.WikiAbilityGenreData;

        // Null maps to nil, and any other string, including an empty one, is pushed as is.
        if (self.Name == null) {
            lua.PushNil();
        } else {
            lua.PushString(self.Name);
        }
        return 1;
    }

    private static Int32 Get_ParentId(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_ParentId is function not static.");
        }

        WikiAbilityGenreTable.WikiAbilityGenreData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WikiAbilityGenreTable.WikiAbilityGenreData;

        // ParentId is pushed as a bare integer, and no parent record is looked up here.
        lua.PushInteger(self.ParentId);
        return 1;
    }

    private static Int32 Get_Priority(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_Priority is function not static.");
        }

        WikiAbilityGenreTable.WikiAbilityGenreData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WikiAbilityGenreTable.WikiAbilityGenreData;

        lua.PushInteger(self.Priority);
        return 1;
    }

    private static Int32 Get_RelationFlg(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_RelationFlg is function not static.");
        }

        WikiAbilityGenreTable.WikiAbilityGenreData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WikiAbilityGenreTable.WikiAbilityGenreData;

        // RelationFlg is passed through as an integer with no interpretation of its value.
        lua.PushInteger(self.RelationFlg);
        return 1;
    }
}

/*
 * Binds a WikiSkillGenreTable.WikiSkillGenreData record to Lua as the read-only library
 * "WikiSkillGenreData". OpenLib registers New and five getters in a table whose __index refers to
 * itself. New pushes a default record through CpLuaStackControl.PushInstance. Each getter reads
 * the record from argument 1 via ToInstance and returns one field.
 */
using System;

using SELLEVIK.Chopin.Script;
using UniLua;

public sealed class LuaBind_WikiSkillGenreData : ICpLuaModule {

    public LuaBind_WikiSkillGenreData(){
    }

    /// <summary>
    /// This is the same string __New gives to PushInstance.
    /// </summary>
    public string Name{
        get{ return "WikiSkillGenreData";}
    }

    public Type OriginalType{
        get{ return typeof(WikiSkillGenreTable.WikiSkillGenreData);}
    }

    /// <summary>
    /// The table from L_NewLib is duplicated so SetField can assign it to its own __index. That
    /// consumes the duplicate and leaves one table to return.
    /// </summary>
    public Int32 OpenLib(ILuaState lua) {

        var array = new NameFuncPair[] {

            new NameFuncPair("Get_WikiSkillGenreId" , Get_WikiSkillGenreId),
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
    /// The result is always a new default record, one value on the stack.
    /// </summary>
    public static Int32 __New(ILuaState lua) {

        CpLuaStackControl.PushInstance(lua, "WikiSkillGenreData", new WikiSkillGenreTable.WikiSkillGenreData());

        return 1;
    }

    private static Int32 Get_WikiSkillGenreId(ILuaState lua){

        // Slot 1 must hold the object, as in obj:Get_WikiSkillGenreId(). Otherwise L_Error raises
        // this message and nothing is pushed.
        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_WikiSkillGenreId is function not static.");
        }

        WikiSkillGenreTable.WikiSkillGenreData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WikiSkillGenreTable.WikiSkillGenreData;

        lua.PushInteger(self.WikiSkillGenreId);
        return 1;
    }

    private static Int32 Get_Name(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_Name is function not static.");
        }

        WikiSkillGenreTable.WikiSkillGenreData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WikiSkillGenreTable.WikiSkillGenreData;

        // Lua gets nil for a null name and the string itself otherwise.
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

        WikiSkillGenreTable.WikiSkillGenreData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WikiSkillGenreTable.WikiSkillGenreData;

        // The parent id goes out as a raw integer, with no lookup of the parent entry.
        lua.PushInteger(self.ParentId);
        return 1;
    }

    private static Int32 Get_Priority(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_Priority is function not static.");
        }

        WikiSkillGenreTable.WikiSkillGenreData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WikiSkillGenreTable.WikiSkillGenreData;

        lua.PushInteger(self.Priority);
        return 1;
    }

    private static Int32 Get_RelationFlg(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_RelationFlg is function not static.");
        }

        WikiSkillGenreTable.WikiSkillGenreData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WikiSkillGenreTable.WikiSkillGenreData;

        // The flag is forwarded as an integer, and its meaning is left to the script.
        lua.PushInteger(self.RelationFlg);
        return 1;
    }
}

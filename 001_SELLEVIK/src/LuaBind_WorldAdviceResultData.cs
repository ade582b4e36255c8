/*
 * Makes a WorldAdviceResultTable.WorldAdviceResultData record readable from Lua through a library
 * named "WorldAdviceResultData". OpenLib registers New and twelve getters in one table and sets
 * that table's __index to itself. New pushes a default record through
 * CpLuaStackControl.PushInstance, and each getter recovers it from argument 1 with ToInstance.
 * Integer fields are pushed with PushInteger. Text fields go through PushString, with null mapped
 * to nil. Every getter returns exactly one value and leaves the record unchanged.
 */
using System;

using SELLEVIK.Chopin.Script;
using UniLua;

public sealed class LuaBind_WorldAdviceResultData : ICpLuaModule {

    public LuaBind_WorldAdviceResultData(){
    }

    /// <summary>
    /// The same string appears in the PushInstance call inside __New.
    /// </summary>
    public string Name{
        get{ return "WorldAdviceResultData";}
    }

    public Type OriginalType{
        get{ return typeof(WorldAdviceResultTable.WorldAdviceResultData);}
    }

    /// <summary>
    /// L_NewLib puts the function table on the stack. PushValue(-1) and SetField(-2, "__index")
    /// make it its own __index and leave only the table, which the 1 returned hands back to Lua.
    /// </summary>
    public Int32 OpenLib(ILuaState lua) {

        // Each name here is what a script calls. Dropping an entry hides that getter from Lua even
        // though its C# method stays.
        var array = new NameFuncPair[] {

            new NameFuncPair("Get_WorldAdviceResultId" , Get_WorldAdviceResultId),
            new NameFuncPair("Get_Type" , Get_Type),
            new NameFuncPair("Get_Title" , Get_Title),
            new NameFuncPair("Get_SubTitle" , Get_SubTitle),
            new NameFuncPair("Get_Description" , Get_Description),
            new NameFuncPair("Get_ButtonText" , Get_ButtonText),
            new NameFuncPair("Get_RecommendMonsterIds" , Get_RecommendMonsterIds),
            new NameFuncPair("Get_AbilityIconIds" , Get_AbilityIconIds),
            new NameFuncPair("Get_MovieUrl" , Get_MovieUrl),
            new NameFuncPair("Get_WikiUrl" , Get_WikiUrl),
            new NameFuncPair("Get_LowLevel" , Get_LowLevel),
            new NameFuncPair("Get_HighLevel" , Get_HighLevel),

            new NameFuncPair("New", __New),
        };
        lua.L_NewLib(array);
        lua.PushValue(-1);  /* push metatable */
        lua.SetField(-2, "__index");  /* metatable.__index = metatable */
        return 1;
    }

    /// <summary>
    /// Any arguments are ignored, and a fresh default record is pushed as the single result.
    /// </summary>
    public static Int32 __New(ILuaState lua) {

        CpLuaStackControl.PushInstance(lua, "WorldAdviceResultData", new WorldAdviceResultTable.WorldAdviceResultData());

        return 1;
    }

    private static Int32 Get_WorldAdviceResultId(ILuaState lua){

        // The object has to be in slot 1, as in obj:Get_WorldAdviceResultId(). If it is missing or
        // not a table, L_Error raises this message.
        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_WorldAdviceResultId is function not static.");
        }

        WorldAdviceResultTable.WorldAdviceResultData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAdviceResultTable.WorldAdviceResultData;

        lua.PushInteger(self.WorldAdviceResultId);
        return 1;
    }

    private static Int32 Get_Type(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_Type is function not static.");
        }

        WorldAdviceResultTable.WorldAdviceResultData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAdviceResultTable.WorldAdviceResultData;

        // Type is pushed as a plain integer, with no mapping to names.
        lua.PushInteger(self.Type);
        return 1;
    }

    private static Int32 Get_Title(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_Title is function not static.");
        }

        WorldAdviceResultTable.WorldAdviceResultData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAdviceResultTable.WorldAdviceResultData;

        // Null text becomes nil, and an empty string is still pushed as a string.
        if (self.Title == null) {
            lua.PushNil();
        } else {
            lua.PushString(self.Title);
        }
        return 1;
    }

    private static Int32 Get_SubTitle(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_SubTitle is function not static.");
        }

        WorldAdviceResultTable.WorldAdviceResultData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAdviceResultTable.WorldAdviceResultData;

        if (self.SubTitle == null) {
            lua.PushNil();
        } else {
            lua.PushString(self.SubTitle);
        }
        return 1;
    }

    private static Int32 Get_Description(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_Description is function not static.");
        }

        WorldAdviceResultTable.WorldAdviceResultData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAdviceResultTable.WorldAdviceResultData;

        if (self.Description == null) {
            lua.PushNil();
        } else {
            lua.PushString(self.Description);
        }
        return 1;
    }

    private static Int32 Get_ButtonText(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_ButtonText is function not static.");
        }

        WorldAdviceResultTable.WorldAdviceResultData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAdviceResultTable.WorldAdviceResultData;

        if (self.ButtonText == null) {
            lua.PushNil();
        } else {
            lua.PushString(self.ButtonText);
        }
        return 1;
    }

    private static Int32 Get_RecommendMonsterIds(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_RecommendMonsterIds is function not static.");
        }

        WorldAdviceResultTable.WorldAdviceResultData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAdviceResultTable.WorldAdviceResultData;

        // RecommendMonsterIds is pushed as one raw string, with no parsing into separate values
        // here.
        if (self.RecommendMonsterIds == null) {
            lua.PushNil();
        } else {
            lua.PushString(self.RecommendMonsterIds);
        }
        return 1;
    }

    private static Int32 Get_AbilityIconIds(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_AbilityIconIds is function not static.");
        }

        WorldAdviceResultTable.WorldAdviceResultData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAdviceResultTable.WorldAdviceResultData;

        // AbilityIconIds is likewise handed over as a single unparsed string, or nil when it is
        // null.
        if (self.AbilityIconIds == null) {
            lua.PushNil();
        } else {
            lua.PushString(self.AbilityIconIds);
        }
        return 1;
    }

    private static Int32 Get_MovieUrl(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_MovieUrl is function not static.");
        }

        WorldAdviceResultTable.WorldAdviceResultData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAdviceResultTable.WorldAdviceResultData;

        // The URL is passed as text without any checking or formatting.
        if (self.MovieUrl == null) {
            lua.PushNil();
        } else {
            lua.PushString(self.MovieUrl);
        }
        return 1;
    }

    private static Int32 Get_WikiUrl(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_WikiUrl is function not static.");
        }

        WorldAdviceResultTable.WorldAdviceResultData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAdviceResultTable.WorldAdviceResultData;

        if (self.WikiUrl == null) {
            lua.PushNil();
        } else {
            lua.PushString(self.WikiUrl);
        }
        return 1;
    }

    private static Int32 Get_LowLevel(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_LowLevel is function not static.");
        }

        WorldAdviceResultTable.WorldAdviceResultData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAdviceResultTable.WorldAdviceResultData;

        // LowLevel and HighLevel are read by separate calls, and nothing here compares the two
        // values.
        lua.PushInteger(self.LowLevel);
        return 1;
    }

    private static Int32 Get_HighLevel(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_HighLevel is function not static.");
        }

        WorldAdviceResultTable.WorldAdviceResultData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAdviceResultTable.WorldAdviceResultData;

        lua.PushInteger(self.HighLevel);
        return 1;
    }
}

/*
 * Exposes a WorldAreaTable.WorldAreaData record to Lua as the read-only library "WorldAreaData".
 * OpenLib fills one table with New and nine getters and sets its __index to itself. New pushes a
 * default record via CpLuaStackControl.PushInstance. The getters pull it from argument 1 with
 * ToInstance and push one field each: integers through PushInteger, and text through PushString,
 * with null turned into nil.
 */
using System;

using SELLEVIK.Chopin.Script;
using UniLua;

public sealed class LuaBind_WorldAreaData : ICpLuaModule {

    public LuaBind_WorldAreaData(){
    }

    /// <summary>
    /// This string is repeated in __New's PushInstance call.
    /// </summary>
    public string Name{
        get{ return "WorldAreaData";}
    }

    public Type OriginalType{
        get{ return typeof(WorldAreaTable.WorldAreaData);}
    }

    /// <summary>
    /// The duplicate pushed after L_NewLib is used up by SetField, so the single table left is what
    /// the 1 returned refers to.
    /// </summary>
    public Int32 OpenLib(ILuaState lua) {

        var array = new NameFuncPair[] {

            new NameFuncPair("Get_WorldAreaId" , Get_WorldAreaId),
            new NameFuncPair("Get_Type" , Get_Type),
            new NameFuncPair("Get_Priority" , Get_Priority),
            new NameFuncPair("Get_Name" , Get_Name),
            new NameFuncPair("Get_OpenTime" , Get_OpenTime),
            new NameFuncPair("Get_CloseTime" , Get_CloseTime),
            new NameFuncPair("Get_PrerequisiteStageIds" , Get_PrerequisiteStageIds),
            new NameFuncPair("Get_ViewStageIds" , Get_ViewStageIds),
            new NameFuncPair("Get_Version" , Get_Version),

            new NameFuncPair("New", __New),
        };
        lua.L_NewLib(array);
        lua.PushValue(-1);  /* push metatable */
        lua.SetField(-2, "__index");  /* metatable.__index = metatable */
        return 1;
    }

    /// <summary>
    /// Each call produces a new record with default values, regardless of arguments.
    /// </summary>
    public static Int32 __New(ILuaState lua) {

        CpLuaStackControl.PushInstance(lua, "WorldAreaData", new WorldAreaTable.WorldAreaData());

        return 1;
    }

    private static Int32 Get_WorldAreaId(ILuaState lua){

        // Call these getters with the object first, as in area:Get_WorldAreaId(). A non-table in
        // slot 1 makes L_Error raise this message.
        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_WorldAreaId is function not static.");
        }

        WorldAreaTable.WorldAreaData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAreaTable.WorldAreaData;

        lua.PushInteger(self.WorldAreaId);
        return 1;
    }

    private static Int32 Get_Type(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_Type is function not static.");
        }

        WorldAreaTable.WorldAreaData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAreaTable.WorldAreaData;

        lua.PushInteger(self.Type);
        return 1;
    }

    private static Int32 Get_Priority(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_Priority is function not static.");
        }

        WorldAreaTable.WorldAreaData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAreaTable.WorldAreaData;

        lua.PushInteger(self.Priority);
        return 1;
    }

    private static Int32 Get_Name(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_Name is function not static.");
        }

        WorldAreaTable.WorldAreaData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAreaTable.WorldAreaData;

        // A null name becomes nil, and any other value is pushed unchanged.
        if (self.Name == null) {
            lua.PushNil();
        } else {
            lua.PushString(self.Name);
        }
        return 1;
    }

    private static Int32 Get_OpenTime(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_OpenTime is function not static.");
        }

        WorldAreaTable.WorldAreaData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAreaTable.WorldAreaData;

        // OpenTime is pushed as text and is not converted to a time value here. It is nil when
        // null.
        if (self.OpenTime == null) {
            lua.PushNil();
        } else {
            lua.PushString(self.OpenTime);
        }
        return 1;
    }

    private static Int32 Get_CloseTime(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_CloseTime is function not static.");
        }

        WorldAreaTable.WorldAreaData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAreaTable.WorldAreaData;

        // CloseTime follows the same rule as OpenTime: raw text, or nil for null.
        if (self.CloseTime == null) {
            lua.PushNil();
        } else {
            lua.PushString(self.CloseTime);
        }
        return 1;
    }

    private static Int32 Get_PrerequisiteStageIds(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_PrerequisiteStageIds is function not static.");
        }

        WorldAreaTable.WorldAreaData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAreaTable.WorldAreaData;

        // PrerequisiteStageIds is pushed through PushInteger like the other integer fields.
        lua.PushInteger(self.PrerequisiteStageIds);
        return 1;
    }

    private static Int32 Get_ViewStageIds(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_ViewStageIds is function not static.");
        }

        WorldAreaTable.WorldAreaData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAreaTable.WorldAreaData;

        lua.PushInteger(self.ViewStageIds);
        return 1;
    }

    private static Int32 Get_Version(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_Version is function not static.");
        }

        WorldAreaTable.WorldAreaData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WorldAreaTable.WorldAreaData;

        // Version is read like every other integer field, and this getter makes no comparison
        // against it.
        lua.PushInteger(self.Version);
        return 1;
    }
}

/*
 * Exposes TipsTable.TipsData records to UniLua scripts as a read-only set of getters plus a
 * constructor. OpenLib registers the functions in one table that also serves as the metatable for
 * instances. Each getter takes the instance table as its first argument, resolves the wrapped C#
 * object through CpLuaStackControl.ToInstance and pushes one field as a single result. There are
 * no setters, so scripts cannot change field values through this module.
 */
using UnityEngine;
using System;
using UniLua;
using SELLEVIK.Chopin.Script;

public sealed class LuaBind_TipsData : ICpLuaModule {
    public LuaBind_TipsData( ) {}

    /// <summary>
    /// __New passes this same "TipsData" string to PushInstance, so a rename here has to be matched
    /// there.
    /// </summary>
    public string Name        { get{return "TipsData";} }
    public Type   OriginalType{ get{return typeof(TipsTable.TipsData);} }

    /// <summary>
    /// Returning 1 tells UniLua that one value, the library table left on the stack, is the result
    /// of opening the module.
    /// </summary>
    public int OpenLib( ILuaState lua ){
        NameFuncPair[] library = {
            new NameFuncPair("Get_TipsId", Get_TipsId)
            , new NameFuncPair("Get_CategoryId", Get_CategoryId)
            , new NameFuncPair("Get_Attribute", Get_Attribute)
            , new NameFuncPair("Get_WorldStageId", Get_WorldStageId)
            , new NameFuncPair("Get_SearchKey", Get_SearchKey)
            , new NameFuncPair("Get_ImagePath", Get_ImagePath)
            , new NameFuncPair("Get_IconId", Get_IconId)
            , new NameFuncPair("Get_NextTipsId", Get_NextTipsId)
            , new NameFuncPair("Get_Priority", Get_Priority)
            , new NameFuncPair("Get_SkillType", Get_SkillType)
            , new NameFuncPair("Get_Description", Get_Description)
            , new NameFuncPair("Get_Hidden", Get_Hidden)
            , new NameFuncPair("New",__New)
        };
        lua.L_NewLib(library);
        // After SetField pops the duplicate, the table's __index refers to itself, so lookups on
        // tables using it as a metatable find these getters.
        lua.PushValue(-1);  /* push metatable */
        lua.SetField(-2, "__index");  /* metatable.__index = metatable */
        return 1;
    }

    /// <summary>
    /// Reads no arguments from the stack, so anything passed to New is ignored and the object keeps
    /// its freshly constructed field values.
    /// </summary>
    public static int __New(ILuaState lua){
        CpLuaStackControl.PushInstance( lua, "TipsData", new TipsTable.TipsData() );
        return 1;
    }
    static int Get_TipsId(ILuaState lua)
    {
        // A call without the instance as first argument, such as TipsData.Get_TipsId() instead of
        // obj:Get_TipsId(), fails this check and raises a Lua error rather than reading a field.
        if(!lua.IsTable(1)){ return lua.L_Error("Get_TipsId is function not static."); }
        TipsTable.TipsData target = (CpLuaStackControl.ToInstance(lua, 1) as TipsTable.TipsData);
        lua.PushInteger(target.TipsId );
        return 1;
    }
    static int Get_CategoryId(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_CategoryId is function not static."); }
        TipsTable.TipsData target = (CpLuaStackControl.ToInstance(lua, 1) as TipsTable.TipsData);
        lua.PushInteger(target.CategoryId );
        return 1;
    }
    static int Get_Attribute(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_Attribute is function not static."); }
        TipsTable.TipsData target = (CpLuaStackControl.ToInstance(lua, 1) as TipsTable.TipsData);
        lua.PushInteger(target.Attribute );
        return 1;
    }
    static int Get_WorldStageId(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_WorldStageId is function not static."); }
        TipsTable.TipsData target = (CpLuaStackControl.ToInstance(lua, 1) as TipsTable.TipsData);
        lua.PushInteger(target.WorldStageId );
        return 1;
    }
    static int Get_SearchKey(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_SearchKey is function not static."); }
        TipsTable.TipsData target = (CpLuaStackControl.ToInstance(lua, 1) as TipsTable.TipsData);
        // A null C# string reaches Lua as nil, so scripts should test for nil before using the
        // value as a string.
        if(target.SearchKey == null){ lua.PushNil(); }else{ lua.PushString(target.SearchKey ); }
        return 1;
    }
    static int Get_ImagePath(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_ImagePath is function not static."); }
        TipsTable.TipsData target = (CpLuaStackControl.ToInstance(lua, 1) as TipsTable.TipsData);
        if(target.ImagePath == null){ lua.PushNil(); }else{ lua.PushString(target.ImagePath ); }
        return 1;
    }
    static int Get_IconId(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_IconId is function not static."); }
        TipsTable.TipsData target = (CpLuaStackControl.ToInstance(lua, 1) as TipsTable.TipsData);
        lua.PushInteger(target.IconId );
        return 1;
    }
    static int Get_NextTipsId(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_NextTipsId is function not static."); }
        TipsTable.TipsData target = (CpLuaStackControl.ToInstance(lua, 1) as TipsTable.TipsData);
        lua.PushInteger(target.NextTipsId );
        return 1;
    }
    static int Get_Priority(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_Priority is function not static."); }
        TipsTable.TipsData target = (CpLuaStackControl.ToInstance(lua, 1) as TipsTable.TipsData);
        lua.PushInteger(target.Priority );
        return 1;
    }
    static int Get_SkillType(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_SkillType is function not static."); }
        TipsTable.TipsData target = (CpLuaStackControl.ToInstance(lua, 1) as TipsTable.TipsData);
        lua.PushInteger(target.SkillType );
        return 1;
    }
    static int Get_Description(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_Description is function not static."); }
        TipsTable.TipsData target = (CpLuaStackControl.ToInstance(lua, 1) as TipsTable.TipsData);
        if(target.Description == null){ lua.PushNil(); }else{ lua.PushString(target.Description ); }
        return 1;
    }
    static int Get_Hidden(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_Hidden is function not static."); }
        TipsTable.TipsData target = (CpLuaStackControl.ToInstance(lua, 1) as TipsTable.TipsData);
        // Hidden arrives as a number, and Lua treats 0 as true in conditions, so scripts must
        // compare the value rather than test it directly.
        lua.PushInteger(target.Hidden );
        return 1;
    }
}

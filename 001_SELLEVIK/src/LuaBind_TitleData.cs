/*
 * Exposes TitleTable.TitleData records to UniLua scripts the same way: a self-indexing library
 * table of read-only getters plus a New constructor. Integer fields are pushed as Lua integers,
 * and string fields are pushed as strings or as nil when null.
 */
using UnityEngine;
using System;
using UniLua;
using SELLEVIK.Chopin.Script;

public sealed class LuaBind_TitleData : ICpLuaModule {
    public LuaBind_TitleData( ) {}

    /// <summary>
    /// Must stay equal to the name that __New passes to PushInstance.
    /// </summary>
    public string Name        { get{return "TitleData";} }
    public Type   OriginalType{ get{return typeof(TitleTable.TitleData);} }

    public int OpenLib( ILuaState lua ){
        NameFuncPair[] library = {
            new NameFuncPair("Get_TitleId", Get_TitleId)
            , new NameFuncPair("Get_Type", Get_Type)
            , new NameFuncPair("Get_Value", Get_Value)
            , new NameFuncPair("Get_Name", Get_Name)
            , new NameFuncPair("Get_SimpleName", Get_SimpleName)
            , new NameFuncPair("Get_Description", Get_Description)
            , new NameFuncPair("Get_BandId", Get_BandId)
            , new NameFuncPair("New",__New)
        };
        // SetField pops the duplicated table, so only the library table is left for the single
        // return value.
        lua.L_NewLib(library);
        lua.PushValue(-1);  /* push metatable */
        lua.SetField(-2, "__index");  /* metatable.__index = metatable */
        return 1;
    }

    /// <summary>
    /// Ignores its arguments, so scripts receive a fresh TitleData with whatever values its
    /// constructor gives.
    /// </summary>
    public static int __New(ILuaState lua){
        CpLuaStackControl.PushInstance( lua, "TitleData", new TitleTable.TitleData() );
        return 1;
    }
    static int Get_TitleId(ILuaState lua)
    {
        // Slot 1 must hold the instance table, which colon syntax supplies, otherwise the call
        // ends in a Lua error.
        if(!lua.IsTable(1)){ return lua.L_Error("Get_TitleId is function not static."); }
        TitleTable.TitleData target = (CpLuaStackControl.ToInstance(lua, 1) as TitleTable.TitleData);
        lua.PushInteger(target.TitleId );
        return 1;
    }
    static int Get_Type(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_Type is function not static."); }
        TitleTable.TitleData target = (CpLuaStackControl.ToInstance(lua, 1) as TitleTable.TitleData);
        lua.PushInteger(target.Type );
        return 1;
    }
    static int Get_Value(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_Value is function not static."); }
        TitleTable.TitleData target = (CpLuaStackControl.ToInstance(lua, 1) as TitleTable.TitleData);
        lua.PushInteger(target.Value );
        return 1;
    }
    static int Get_Name(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_Name is function not static."); }
        TitleTable.TitleData target = (CpLuaStackControl.ToInstance(lua, 1) as TitleTable.TitleData);
        // Mapping null to nil keeps Lua from receiving a null string.
        if(target.Name == null){ lua.PushNil(); }else{ lua.PushString(target.Name ); }
        return 1;
    }
    static int Get_SimpleName(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_SimpleName is function not static."); }
        TitleTable.TitleData target = (CpLuaStackControl.ToInstance(lua, 1) as TitleTable.TitleData);
        if(target.SimpleName == null){ lua.PushNil(); }else{ lua.PushString(target.SimpleName ); }
        return 1;
    }
    static int Get_Description(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_Description is function not static."); }
        TitleTable.TitleData target = (CpLuaStackControl.ToInstance(lua, 1) as TitleTable.TitleData);
        if(target.Description == null){ lua.PushNil(); }else{ lua.PushString(target.Description ); }
        return 1;
    }
    static int Get_BandId(ILuaState lua)
    {
        if(!lua.IsTable(1)){ return lua.L_Error("Get_BandId is function not static."); }
        TitleTable.TitleData target = (CpLuaStackControl.ToInstance(lua, 1) as TitleTable.TitleData);
        lua.PushInteger(target.BandId );
        return 1;
    }
}

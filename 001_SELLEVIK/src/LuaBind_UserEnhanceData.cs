/// <summary>
/// Exposes UserEnhanceTable.UserEnhanceData to Lua as the UserEnhanceData library. OpenLib
/// registers a New constructor and getters for six fields. New pushes a fresh instance tagged
/// "UserEnhanceData" through CpLuaStackControl.PushInstance. Each getter takes that instance from
/// slot 1, checks that it is a table, and pushes one field as a Lua integer. No handler here
/// assigns a field, so scripts can read records through this library but not change them.
/// </summary>
public sealed class LuaBind_UserEnhanceData : SELLEVIK.Chopin.Script.ICpLuaModule
{
    public string Name
    {
        get
        {
            return "UserEnhanceData";
        }
    }

    public System.Type OriginalType
    {
        get
        {
            return typeof(UserEnhanceTable.UserEnhanceData);
        }
    }

    public int OpenLib(UniLua.ILuaState lua)
    {
        var funcs = new UniLua.NameFuncPair[]
        {
            new UniLua.NameFuncPair( "Get_UserEnhanceId", Get_UserEnhanceId ),
            new UniLua.NameFuncPair( "Get_Level", Get_Level ),
            new UniLua.NameFuncPair( "Get_AssetCategoryId", Get_AssetCategoryId ),
            new UniLua.NameFuncPair( "Get_AssetValue", Get_AssetValue ),
            new UniLua.NameFuncPair( "Get_AssetNum", Get_AssetNum ),
            new UniLua.NameFuncPair( "Get_Version", Get_Version ),
            new UniLua.NameFuncPair( "New" , __New ),
        };

        lua.L_NewLib(funcs);
        // As with Vector2, the table becomes its own __index, so instance lookups such as
        // d:Get_Level() resolve to these getters.
        lua.PushValue(-1);
        lua.SetField(-2, "__index");
        return 1;
    }

    /// <summary>
    /// Public and registered under the key New. Any call arguments are ignored and left on the
    /// stack, and the new instance pushed on top is the single returned value.
    /// </summary>
    public static int __New(UniLua.ILuaState lua)
    {
        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "UserEnhanceData", new UserEnhanceTable.UserEnhanceData() );
        return 1;
    }

    /// <summary>
    /// Called with colon syntax, d:Get_UserEnhanceId(), so the record is in slot 1. The other five
    /// getters follow the same pattern for their fields.
    /// </summary>
    private static int Get_UserEnhanceId(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "Get_UserEnhanceId is function not static." );
        }
        // The as cast yields null for a non-matching instance, and reading UserEnhanceId then
        // throws. No SetTop(0) is needed, because only the topmost value is returned.
        var ret0 = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as UserEnhanceTable.UserEnhanceData;
        lua.PushInteger(ret0.UserEnhanceId);
        return 1;
    }

    private static int Get_Level(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "Get_Level is function not static." );
        }
        var ret0 = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as UserEnhanceTable.UserEnhanceData;
        lua.PushInteger(ret0.Level);
        return 1;
    }

    private static int Get_AssetCategoryId(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "Get_AssetCategoryId is function not static." );
        }
        var ret0 = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as UserEnhanceTable.UserEnhanceData;
        lua.PushInteger(ret0.AssetCategoryId);
        return 1;
    }

    private static int Get_AssetValue(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "Get_AssetValue is function not static." );
        }
        var ret0 = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as UserEnhanceTable.UserEnhanceData;
        lua.PushInteger(ret0.AssetValue);
        return 1;
    }

    private static int Get_AssetNum(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "Get_AssetNum is function not static." );
        }
        var ret0 = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as UserEnhanceTable.UserEnhanceData;
        lua.PushInteger(ret0.AssetNum);
        return 1;
    }

    private static int Get_Version(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "Get_Version is function not static." );
        }
        var ret0 = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as UserEnhanceTable.UserEnhanceData;
        lua.PushInteger(ret0.Version);
        return 1;
    }
}

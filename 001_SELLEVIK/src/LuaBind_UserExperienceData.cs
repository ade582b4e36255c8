/// <summary>
/// Exposes UserExperienceTable.UserExperienceData to Lua as the UserExperienceData library,
/// following the same pattern as the enhance-data binding. New pushes a fresh instance tagged
/// "UserExperienceData", and four getters each read the instance from slot 1, reject a non-table
/// receiver with a Lua error, and push one field as an integer. No handler here assigns a field.
/// </summary>
public sealed class LuaBind_UserExperienceData : SELLEVIK.Chopin.Script.ICpLuaModule
{
    public string Name
    {
        get
        {
            return "UserExperienceData";
        }
    }

    public System.Type OriginalType
    {
        get
        {
            return typeof(UserExperienceTable.UserExperienceData);
        }
    }

    public int OpenLib(UniLua.ILuaState lua)
    {
        var funcs = new UniLua.NameFuncPair[]
        {
            new UniLua.NameFuncPair( "Get_UserExperienceId", Get_UserExperienceId ),
            new UniLua.NameFuncPair( "Get_Level", Get_Level ),
            new UniLua.NameFuncPair( "Get_ExperienceNum", Get_ExperienceNum ),
            new UniLua.NameFuncPair( "Get_Version", Get_Version ),
            new UniLua.NameFuncPair( "New" , __New ),
        };

        lua.L_NewLib(funcs);
        lua.PushValue(-1);
        lua.SetField(-2, "__index");
        return 1;
    }

    /// <summary>
    /// Any arguments are ignored. The new instance is pushed on top and returned as the single
    /// value.
    /// </summary>
    public static int __New(UniLua.ILuaState lua)
    {
        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance( lua, "UserExperienceData", new UserExperienceTable.UserExperienceData() );
        return 1;
    }

    /// <summary>
    /// A receiver that is not a table raises a Lua error. A table whose instance is not a
    /// UserExperienceData makes the as cast yield null, and the field read then throws.
    /// </summary>
    private static int Get_UserExperienceId(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "Get_UserExperienceId is function not static." );
        }
        var ret0 = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as UserExperienceTable.UserExperienceData;
        lua.PushInteger(ret0.UserExperienceId);
        return 1;
    }

    private static int Get_Level(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "Get_Level is function not static." );
        }
        var ret0 = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as UserExperienceTable.UserExperienceData;
        lua.PushInteger(ret0.Level);
        return 1;
    }

    private static int Get_ExperienceNum(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "Get_ExperienceNum is function not static." );
        }
        var ret0 = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as UserExperienceTable.UserExperienceData;
        lua.PushInteger(ret0.ExperienceNum);
        return 1;
    }

    private static int Get_Version(UniLua.ILuaState lua)
    {
        if ( ! lua.IsTable(1) )
        {
            return lua.L_Error( "Get_Version is function not static." );
        }
        var ret0 = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance( lua, 1 ) as UserExperienceTable.UserExperienceData;
        lua.PushInteger(ret0.Version);
        return 1;
    }
}

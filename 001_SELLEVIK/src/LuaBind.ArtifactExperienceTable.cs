/*
 * Gives Lua scripts read access to ArtifactExperienceTable.ArtifactExperienceData rows. OpenLib
 * registers four field getters, Get_Version and New in a table whose __index points back to
 * itself, so the table can act as a shared method table for instances. Each getter checks for an
 * instance table at index 1, converts it back to the C# object with CpLuaStackControl.ToInstance
 * and pushes the field as an integer.
 */
using UnityEngine;
using UniLua;
using SELLEVIK.Chopin.Script;


public sealed class LuaBind_ArtifactExperienceData : ICpLuaModule
{

    public LuaBind_ArtifactExperienceData()
    {
    }
    public string Name
    {
        get
        {
            return "ArtifactExperienceData";
        }
    }
    public System.Type OriginalType
    {
        get
        {
            return typeof(ArtifactExperienceTable.ArtifactExperienceData);
        }
    }
    public int OpenLib(ILuaState lua)
    {
        var nameFuncArray = new NameFuncPair[] {
			new NameFuncPair("Get_ArtifactExperienceId", Get_ArtifactExperienceId)
			, new NameFuncPair("Get_ArtifactExperienceType", Get_ArtifactExperienceType)
			, new NameFuncPair("Get_Level", Get_Level)
			, new NameFuncPair("Get_ExperienceNum", Get_ExperienceNum)
			, new NameFuncPair("Get_Version", Get_Version)
			, new NameFuncPair("New", __New)
		};
        lua.L_NewLib(nameFuncArray);
        lua.PushValue(-1);
        // __index on the library table is set to the table itself, so a table that uses it as
        // metatable resolves method names such as Get_Level through it.
        lua.SetField(-2, "__index");
        return 1;
    }

    /// <summary>
    /// New takes no arguments. It pushes a freshly constructed ArtifactExperienceData under the
    /// "ArtifactExperienceData" tag, which equals Name.
    /// </summary>
    static public int __New(ILuaState lua)
    {
        CpLuaStackControl.PushInstance(lua, "ArtifactExperienceData", new ArtifactExperienceTable.ArtifactExperienceData());
        return 1;
    }

    static int Get_ArtifactExperienceId(ILuaState lua)
    {
        // Calls without a table receiver raise a Lua error whose text names the getter. For
        // example, ArtifactExperienceData.Get_Level() with no argument fails this check.
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ArtifactExperienceId is function not static.");
        }

        ArtifactExperienceTable.ArtifactExperienceData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactExperienceTable.ArtifactExperienceData;
        lua.PushInteger(infoInstance.ArtifactExperienceId);
        return 1;
    }
    static int Get_ArtifactExperienceType(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ArtifactExperienceType is function not static.");
        }

        ArtifactExperienceTable.ArtifactExperienceData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactExperienceTable.ArtifactExperienceData;
        lua.PushInteger(infoInstance.ArtifactExperienceType);
        return 1;
    }
    static int Get_Level(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Level is function not static.");
        }

        ArtifactExperienceTable.ArtifactExperienceData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactExperienceTable.ArtifactExperienceData;
        lua.PushInteger(infoInstance.Level);
        return 1;
    }
    /// <summary>
    /// Pushes the single integer ExperienceNum. The return value 1 is the count of results left on
    /// the Lua stack.
    /// </summary>
    static int Get_ExperienceNum(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ExperienceNum is function not static.");
        }

        ArtifactExperienceTable.ArtifactExperienceData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactExperienceTable.ArtifactExperienceData;
        lua.PushInteger(infoInstance.ExperienceNum);
        return 1;
    }
    static int Get_Version(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Version is function not static.");
        }

        ArtifactExperienceTable.ArtifactExperienceData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactExperienceTable.ArtifactExperienceData;
        lua.PushInteger(infoInstance.Version);
        return 1;
    }
}

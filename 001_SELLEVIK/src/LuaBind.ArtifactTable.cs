/*
 * Binds ArtifactTable.ArtifactData to UniLua so scripts can read an artifact's fields and create
 * new instances. OpenLib registers the getters and New in one library table that doubles as its
 * own __index. Every getter follows the same path: verify a table receiver at index 1, recover the
 * C# object with CpLuaStackControl.ToInstance, push one field and report one result. The three
 * text fields are pushed as strings or nil, while all other fields go out as Lua integers.
 */
using UnityEngine;
using UniLua;
using SELLEVIK.Chopin.Script;


public sealed class LuaBind_ArtifactData : ICpLuaModule
{

    public LuaBind_ArtifactData()
    {
    }
    /// <summary>
    /// Name and OriginalType link the Lua module name "ArtifactData" to the C#
    /// ArtifactTable.ArtifactData type.
    /// </summary>
    public string Name
    {
        get
        {
            return "ArtifactData";
        }
    }
    public System.Type OriginalType
    {
        get
        {
            return typeof(ArtifactTable.ArtifactData);
        }
    }
    public int OpenLib(ILuaState lua)
    {
        // Each pair maps a Lua-visible name to a static handler. "New" is the one entry whose Lua
        // name differs from its C# method name, __New.
        var nameFuncArray = new NameFuncPair[] {
			new NameFuncPair("Get_ArtifactId", Get_ArtifactId)
			, new NameFuncPair("Get_ArtifactName", Get_ArtifactName)
			, new NameFuncPair("Get_ArtifactDescription", Get_ArtifactDescription)
			, new NameFuncPair("Get_ArtifactSimpleDescription", Get_ArtifactSimpleDescription)
			, new NameFuncPair("Get_ArtifactCategory", Get_ArtifactCategory)
			, new NameFuncPair("Get_Rarity", Get_Rarity)
			, new NameFuncPair("Get_Type", Get_Type)
			, new NameFuncPair("Get_Attribute", Get_Attribute)
			, new NameFuncPair("Get_Tribe", Get_Tribe)
			, new NameFuncPair("Get_ConditionType", Get_ConditionType)
			, new NameFuncPair("Get_ArenaOnly", Get_ArenaOnly)
			, new NameFuncPair("Get_EffectValueMin", Get_EffectValueMin)
			, new NameFuncPair("Get_EffectValueMax", Get_EffectValueMax)
			, new NameFuncPair("Get_OptionValue", Get_OptionValue)
			, new NameFuncPair("Get_MaxLevel", Get_MaxLevel)
			, new NameFuncPair("Get_ArtifactExperienceType", Get_ArtifactExperienceType)
			, new NameFuncPair("Get_Version", Get_Version)
			, new NameFuncPair("New", __New)
		};
        lua.L_NewLib(nameFuncArray);
        // This sets lib.__index = lib. The duplicate pushed by PushValue(-1) is consumed by
        // SetField(-2, ...), so the original table is the one value returned.
        lua.PushValue(-1);
        lua.SetField(-2, "__index");
        return 1;
    }

    static public int __New(ILuaState lua)
    {
        // The tag string matches Name. No fields are assigned here, so the new object keeps
        // whatever its parameterless constructor gives it.
        CpLuaStackControl.PushInstance(lua, "ArtifactData", new ArtifactTable.ArtifactData());
        return 1;
    }

    static int Get_ArtifactId(ILuaState lua)
    {
        // Guard shared by every getter: arg 1 must be the instance table, supplied by colon calls
        // like art:Get_ArtifactId(). Otherwise a Lua error naming the getter is raised.
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ArtifactId is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        lua.PushInteger(infoInstance.ArtifactId);
        return 1;
    }
    static int Get_ArtifactName(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ArtifactName is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        // A null C# name is pushed as nil, so scripts see the missing value as nil. A non-null
        // name, including an empty one, is pushed as a Lua string.
        if (infoInstance.ArtifactName == null)
        {
            lua.PushNil();
        }
        else
        {
            lua.PushString(infoInstance.ArtifactName);
        }
        return 1;
    }
    static int Get_ArtifactDescription(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ArtifactDescription is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        // Same null-to-nil mapping as Get_ArtifactName, applied to ArtifactDescription.
        if (infoInstance.ArtifactDescription == null)
        {
            lua.PushNil();
        }
        else
        {
            lua.PushString(infoInstance.ArtifactDescription);
        }
        return 1;
    }
    static int Get_ArtifactSimpleDescription(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ArtifactSimpleDescription is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        // Same mapping for ArtifactSimpleDescription. These three string getters are the only ones
        // here that can return nil.
        if (infoInstance.ArtifactSimpleDescription == null)
        {
            lua.PushNil();
        }
        else
        {
            lua.PushString(infoInstance.ArtifactSimpleDescription);
        }
        return 1;
    }
    static int Get_ArtifactCategory(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ArtifactCategory is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        // Category, Rarity, Type, Attribute, Tribe and ConditionType all follow the integer
        // pattern. The field value is pushed unchanged, with no mapping to names on the Lua side.
        lua.PushInteger(infoInstance.ArtifactCategory);
        return 1;
    }
    static int Get_Rarity(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Rarity is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        lua.PushInteger(infoInstance.Rarity);
        return 1;
    }
    static int Get_Type(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Type is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        lua.PushInteger(infoInstance.Type);
        return 1;
    }
    static int Get_Attribute(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Attribute is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        lua.PushInteger(infoInstance.Attribute);
        return 1;
    }
    static int Get_Tribe(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Tribe is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        lua.PushInteger(infoInstance.Tribe);
        return 1;
    }
    static int Get_ConditionType(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ConditionType is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        lua.PushInteger(infoInstance.ConditionType);
        return 1;
    }
    static int Get_ArenaOnly(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ArenaOnly is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        // ArenaOnly is pushed as an integer like every other numeric field, so scripts compare it
        // numerically rather than as a Lua boolean.
        lua.PushInteger(infoInstance.ArenaOnly);
        return 1;
    }
    static int Get_EffectValueMin(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_EffectValueMin is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        // Min and max are exposed by separate getters. Nothing here checks that EffectValueMin
        // does not exceed EffectValueMax.
        lua.PushInteger(infoInstance.EffectValueMin);
        return 1;
    }
    static int Get_EffectValueMax(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_EffectValueMax is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        lua.PushInteger(infoInstance.EffectValueMax);
        return 1;
    }
    static int Get_OptionValue(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_OptionValue is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        lua.PushInteger(infoInstance.OptionValue);
        return 1;
    }
    static int Get_MaxLevel(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_MaxLevel is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        lua.PushInteger(infoInstance.MaxLevel);
        return 1;
    }
    static int Get_ArtifactExperienceType(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ArtifactExperienceType is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        // This uses the same Lua name as the ArtifactExperienceData binding's getter. The two
        // names live in separate library tables.
        lua.PushInteger(infoInstance.ArtifactExperienceType);
        return 1;
    }
    static int Get_Version(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Version is function not static.");
        }

        ArtifactTable.ArtifactData infoInstance = CpLuaStackControl.ToInstance(lua, 1) as ArtifactTable.ArtifactData;
        // Last getter. Like the rest, it leaves exactly one value on the stack, matching the
        // return of 1.
        lua.PushInteger(infoInstance.Version);
        return 1;
    }
}

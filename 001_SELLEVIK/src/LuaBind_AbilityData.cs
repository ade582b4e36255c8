/// <summary>
/// Makes AbilityTable.AbilityData available to Lua scripts as a read-only module named
/// "AbilityData". OpenLib builds one library table that holds a getter per field plus a New
/// constructor, then stores that table as its own __index so it can serve as a metatable that
/// forwards lookups to itself. New wraps a fresh default AbilityData with
/// CpLuaStackControl.PushInstance under the same name the Name property reports. Each getter checks
/// that argument 1 is a table, unwraps it to AbilityData and pushes one field. No setters are
/// registered, so scripts can read these fields through this module but cannot change them.
/// </summary>
public sealed class LuaBind_AbilityData : SELLEVIK.Chopin.Script.ICpLuaModule {
    public LuaBind_AbilityData() {
    }
    /// <summary>
    /// This string must match the name __New passes to PushInstance, because both identify the same
    /// module.
    /// </summary>
    public string Name {
        get {
            return "AbilityData";
        }
    }
    /// <summary>
    /// Ties this module to the C# type it wraps, which is the type __New creates and the getters
    /// cast to.
    /// </summary>
    public System.Type OriginalType {
        get {
            return typeof(AbilityTable.AbilityData);
        }
    }
    /// <summary>
    /// The registered names are the exact strings Lua scripts call. "New" is mapped to __New, and
    /// every other entry maps to the getter of the same name.
    /// </summary>
    public int OpenLib(UniLua.ILuaState lua) {
        UniLua.NameFuncPair[] functions = new UniLua.NameFuncPair[]{new UniLua.NameFuncPair("Get_AbilityId", new UniLua.CSharpFunctionDelegate(Get_AbilityId)), new UniLua.NameFuncPair("Get_Name", new UniLua.CSharpFunctionDelegate(Get_Name)), new UniLua.NameFuncPair("Get_Description", new UniLua.CSharpFunctionDelegate(Get_Description)), new UniLua.NameFuncPair("Get_AbilityGroupId", new UniLua.CSharpFunctionDelegate(Get_AbilityGroupId)), new UniLua.NameFuncPair("Get_Rank", new UniLua.CSharpFunctionDelegate(Get_Rank)), new UniLua.NameFuncPair("Get_Type", new UniLua.CSharpFunctionDelegate(Get_Type)), new UniLua.NameFuncPair("Get_Attribute", new UniLua.CSharpFunctionDelegate(Get_Attribute)), new UniLua.NameFuncPair("Get_Tribe", new UniLua.CSharpFunctionDelegate(Get_Tribe)), new UniLua.NameFuncPair("Get_ConditionType", new UniLua.CSharpFunctionDelegate(Get_ConditionType)), new UniLua.NameFuncPair("Get_IconId", new UniLua.CSharpFunctionDelegate(Get_IconId)), new UniLua.NameFuncPair("Get_AnimationLevel", new UniLua.CSharpFunctionDelegate(Get_AnimationLevel)), new UniLua.NameFuncPair("Get_EffectValue", new UniLua.CSharpFunctionDelegate(Get_EffectValue)), new UniLua.NameFuncPair("Get_ArenaEffectValue", new UniLua.CSharpFunctionDelegate(Get_ArenaEffectValue)), new UniLua.NameFuncPair("Get_OptionValue", new UniLua.CSharpFunctionDelegate(Get_OptionValue)), new UniLua.NameFuncPair("Get_SearchGroup1", new UniLua.CSharpFunctionDelegate(Get_SearchGroup1)), new UniLua.NameFuncPair("Get_SearchGroup2", new UniLua.CSharpFunctionDelegate(Get_SearchGroup2)), new UniLua.NameFuncPair("Get_Version", new UniLua.CSharpFunctionDelegate(Get_Version)), new UniLua.NameFuncPair("New", new UniLua.CSharpFunctionDelegate(__New))};
        // L_NewLib pushes a new table filled with the functions above, so that table is now at the
        // stack top (-1).
        lua.L_NewLib(functions);
        // Duplicates the table so that one copy remains after SetField pops the other. Stack: lib,
        // lib.
        lua.PushValue(-1);
        // Sets lib.__index = lib and pops the copy, leaving a single lib on top. Without this
        // step, lookups through the metatable would not find the getters.
        lua.SetField(-2, "__index");
        // Returns the library table as the module's single result.
        return 1;
    }
    /// <summary>
    /// Reads no arguments, so AbilityData.New() and AbilityData:New() both produce a new
    /// default-constructed instance, and the call returns 1 for that pushed object.
    /// </summary>
    public static int __New(UniLua.ILuaState lua) {
        SELLEVIK.Chopin.Script.CpLuaStackControl.PushInstance(lua, "AbilityData", new AbilityTable.AbilityData());
        return 1;
    }
    /// <summary>
    /// Getter for AbilityId. Argument 1 must be the wrapped object, as passed by a call such as
    /// data:Get_AbilityId().
    /// </summary>
    private static int Get_AbilityId(UniLua.ILuaState lua) {
        // Rejects calls where argument 1 is not a table, such as dot-syntax calls made without the
        // object.
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_AbilityId is function not static.", new object[0]);
        }
        // The as-cast gives null unless the wrapped instance is an AbilityData, so the table must
        // come from __New or another push of that type.
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.AbilityId);
        return 1;
    }
    /// <summary>
    /// String getter; unlike the integer getters, it has to handle a null field.
    /// </summary>
    private static int Get_Name(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_Name is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        // A null Name reaches Lua as nil rather than being passed to PushString.
        if (data.Name == null) {
            lua.PushNil();
        } else {
            lua.PushString(data.Name);
        }
        return 1;
    }
    /// <summary>
    /// String getter for Description; null becomes nil in the same way as Name.
    /// </summary>
    private static int Get_Description(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_Description is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        if (data.Description == null) {
            lua.PushNil();
        } else {
            lua.PushString(data.Description);
        }
        return 1;
    }
    /// <summary>
    /// Integer getter for AbilityGroupId, with the same guard, unwrap and single result as
    /// Get_AbilityId.
    /// </summary>
    private static int Get_AbilityGroupId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_AbilityGroupId is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.AbilityGroupId);
        return 1;
    }
    /// <summary>
    /// Integer getter for Rank.
    /// </summary>
    private static int Get_Rank(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_Rank is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.Rank);
        return 1;
    }
    /// <summary>
    /// Integer getter for the Type field, exposed as Get_Type.
    /// </summary>
    private static int Get_Type(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_Type is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.Type);
        return 1;
    }
    /// <summary>
    /// Integer getter for Attribute.
    /// </summary>
    private static int Get_Attribute(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_Attribute is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.Attribute);
        return 1;
    }
    /// <summary>
    /// Integer getter for Tribe.
    /// </summary>
    private static int Get_Tribe(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_Tribe is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.Tribe);
        return 1;
    }
    /// <summary>
    /// Integer getter for ConditionType.
    /// </summary>
    private static int Get_ConditionType(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_ConditionType is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.ConditionType);
        return 1;
    }
    /// <summary>
    /// Integer getter for IconId.
    /// </summary>
    private static int Get_IconId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_IconId is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.IconId);
        return 1;
    }
    /// <summary>
    /// Integer getter for AnimationLevel.
    /// </summary>
    private static int Get_AnimationLevel(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_AnimationLevel is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.AnimationLevel);
        return 1;
    }
    /// <summary>
    /// Integer getter for EffectValue.
    /// </summary>
    private static int Get_EffectValue(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_EffectValue is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.EffectValue);
        return 1;
    }
    /// <summary>
    /// Integer getter for ArenaEffectValue, a separate field from EffectValue.
    /// </summary>
    private static int Get_ArenaEffectValue(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_ArenaEffectValue is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.ArenaEffectValue);
        return 1;
    }
    /// <summary>
    /// Integer getter for OptionValue.
    /// </summary>
    private static int Get_OptionValue(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_OptionValue is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.OptionValue);
        return 1;
    }
    /// <summary>
    /// Integer getter for SearchGroup1.
    /// </summary>
    private static int Get_SearchGroup1(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_SearchGroup1 is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.SearchGroup1);
        return 1;
    }
    /// <summary>
    /// Integer getter for SearchGroup2.
    /// </summary>
    private static int Get_SearchGroup2(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_SearchGroup2 is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.SearchGroup2);
        return 1;
    }
    /// <summary>
    /// Integer getter for Version; like the other getters, it pushes one value and returns 1.
    /// </summary>
    private static int Get_Version(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_Version is function not static.", new object[0]);
        }
        AbilityTable.AbilityData data = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as AbilityTable.AbilityData;
        lua.PushInteger(data.Version);
        return 1;
    }
}

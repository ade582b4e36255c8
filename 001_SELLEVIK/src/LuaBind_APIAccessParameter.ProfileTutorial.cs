public sealed partial class LuaBind_APIAccessParameter : SELLEVIK.Chopin.Script.ICpLuaModule {
    /// <summary>
    /// Getter for Lua with the usual call shape: a method-style call such as
    /// obj:Get_m_nProfileFavoriteSetType() passes the wrapped APIAccessParameter as argument 1. The
    /// getter pushes the field as an integer and returns 1, the number of values it leaves on the
    /// stack for the caller.
    /// </summary>
    private static int Get_m_nProfileFavoriteSetType(UniLua.ILuaState lua) {
        // If argument 1 is not a table, the function was called without its object, for example
        // with dot syntax and no self. The call is then rejected through L_Error, and the message
        // names this function.
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_nProfileFavoriteSetType is function not static.", new object[0]);
        }
        // The wrapped object at index 1 must be an APIAccessParameter, because the as-cast yields
        // null for an instance of any other type.
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_nProfileFavoriteSetType);
        return 1;
    }
    /// <summary>
    /// Setter counterpart: argument 1 is the object and argument 2 is the new value. The value is
    /// read as an integer and assigned with no range or validity check here. The setter returns 0
    /// because it pushes nothing back to Lua.
    /// </summary>
    private static int Set_m_nProfileFavoriteSetType(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_nProfileFavoriteSetType is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        // Stack index 2 is the first argument after self, so obj:Set_m_nProfileFavoriteSetType(3)
        // stores 3.
        param.m_nProfileFavoriteSetType = lua.ToInteger(2);
        return 0;
    }
    /// <summary>
    /// Uses the same order as the getter above: table check, unwrap, push the field, return 1. Only
    /// the field read differs.
    /// </summary>
    private static int Get_m_nProfileFavoriteSetUpdateType(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_nProfileFavoriteSetUpdateType is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_nProfileFavoriteSetUpdateType);
        return 1;
    }
    /// <summary>
    /// Uses the same order as the setter above: table check, unwrap, assign from index 2, return 0.
    /// </summary>
    private static int Set_m_nProfileFavoriteSetUpdateType(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_nProfileFavoriteSetUpdateType is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        // The object is updated in place, so any C# code holding the same APIAccessParameter sees
        // the new value once this returns.
        param.m_nProfileFavoriteSetUpdateType = lua.ToInteger(2);
        return 0;
    }
    /// <summary>
    /// Exposes m_nProfileCommentId to Lua as an integer and returns one result.
    /// </summary>
    private static int Get_m_nProfileCommentId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_nProfileCommentId is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_nProfileCommentId);
        return 1;
    }
    /// <summary>
    /// Writes m_nProfileCommentId from argument 2; a call with one argument still reaches this line
    /// and reads whatever ToInteger gives for index 2.
    /// </summary>
    private static int Set_m_nProfileCommentId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_nProfileCommentId is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_nProfileCommentId = lua.ToInteger(2);
        return 0;
    }
    /// <summary>
    /// Integer getter for m_nActivityLogCategory; it pushes exactly one value.
    /// </summary>
    private static int Get_m_nActivityLogCategory(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_nActivityLogCategory is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_nActivityLogCategory);
        return 1;
    }
    /// <summary>
    /// Integer setter for m_nActivityLogCategory; no value is returned to Lua.
    /// </summary>
    private static int Set_m_nActivityLogCategory(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_nActivityLogCategory is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_nActivityLogCategory = lua.ToInteger(2);
        return 0;
    }
    /// <summary>
    /// Integer getter for m_nActivityLogType, following the same guard and unwrap as the others.
    /// </summary>
    private static int Get_m_nActivityLogType(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_nActivityLogType is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_nActivityLogType);
        return 1;
    }
    /// <summary>
    /// Integer setter for m_nActivityLogType, which takes its value from stack index 2.
    /// </summary>
    private static int Set_m_nActivityLogType(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_nActivityLogType is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_nActivityLogType = lua.ToInteger(2);
        return 0;
    }
    /// <summary>
    /// Integer getter for m_nTutorialStep.
    /// </summary>
    private static int Get_m_nTutorialStep(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_nTutorialStep is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_nTutorialStep);
        return 1;
    }
    /// <summary>
    /// Integer setter for m_nTutorialStep; no bounds are enforced at this layer.
    /// </summary>
    private static int Set_m_nTutorialStep(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_nTutorialStep is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_nTutorialStep = lua.ToInteger(2);
        return 0;
    }
    /// <summary>
    /// This getter is the one accessor in this part that uses the UInt64 push and read pair instead
    /// of the integer pair. That keeps the field on an unsigned 64-bit path rather than routing it
    /// through PushInteger.
    /// </summary>
    private static int Get_m_nAdditionalTutorialStep(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_nAdditionalTutorialStep is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        // PushUInt64 matches the ToUInt64 used by the setter below, so a value written from Lua
        // and read back goes through the same conversion both ways.
        lua.PushUInt64(param.m_nAdditionalTutorialStep);
        return 1;
    }
    /// <summary>
    /// This setter reads argument 2 as an unsigned 64-bit value. It must stay paired with
    /// PushUInt64 in the getter above if the field type changes.
    /// </summary>
    private static int Set_m_nAdditionalTutorialStep(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_nAdditionalTutorialStep is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_nAdditionalTutorialStep = lua.ToUInt64(2);
        return 0;
    }
    /// <summary>
    /// Integer getter for m_nGuerrilaDungeonId. The Lua-visible name is the field name as spelled,
    /// so scripts must use it unchanged.
    /// </summary>
    private static int Get_m_nGuerrilaDungeonId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_nGuerrilaDungeonId is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_nGuerrilaDungeonId);
        return 1;
    }
    /// <summary>
    /// Integer setter for m_nGuerrilaDungeonId.
    /// </summary>
    private static int Set_m_nGuerrilaDungeonId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_nGuerrilaDungeonId is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_nGuerrilaDungeonId = lua.ToInteger(2);
        return 0;
    }
    /// <summary>
    /// Integer getter for m_version.
    /// </summary>
    private static int Get_m_version(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_version is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_version);
        return 1;
    }
    /// <summary>
    /// Integer setter for m_version.
    /// </summary>
    private static int Set_m_version(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_version is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_version = lua.ToInteger(2);
        return 0;
    }
    /// <summary>
    /// This getter is the string accessor in this part, and it needs a null check that the integer
    /// getters do not.
    /// </summary>
    private static int Get_m_anarizeData(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_anarizeData is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        // A null string is pushed as nil rather than passed to PushString, so Lua scripts can test
        // the result with a plain "if v then" check.
        if (param.m_anarizeData == null) {
            lua.PushNil();
        } else {
            lua.PushString(param.m_anarizeData);
        }
        return 1;
    }
    /// <summary>
    /// String setter: argument 2 is read with ToString and stored as is.
    /// </summary>
    private static int Set_m_anarizeData(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_anarizeData is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_anarizeData = lua.ToString(2);
        return 0;
    }
    /// <summary>
    /// Integer getter for m_prizeId.
    /// </summary>
    private static int Get_m_prizeId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_prizeId is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_prizeId);
        return 1;
    }
    /// <summary>
    /// Integer setter for m_prizeId.
    /// </summary>
    private static int Set_m_prizeId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_prizeId is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_prizeId = lua.ToInteger(2);
        return 0;
    }
    /// <summary>
    /// Integer getter for m_prizeCategory.
    /// </summary>
    private static int Get_m_prizeCategory(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_prizeCategory is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_prizeCategory);
        return 1;
    }
    /// <summary>
    /// Integer setter for m_prizeCategory.
    /// </summary>
    private static int Set_m_prizeCategory(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_prizeCategory is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_prizeCategory = lua.ToInteger(2);
        return 0;
    }
    /// <summary>
    /// Integer getter for m_stageId.
    /// </summary>
    private static int Get_m_stageId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_stageId is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_stageId);
        return 1;
    }
    /// <summary>
    /// Integer setter for m_stageId.
    /// </summary>
    private static int Set_m_stageId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_stageId is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_stageId = lua.ToInteger(2);
        return 0;
    }
    /// <summary>
    /// Integer getter for m_reserveStatus.
    /// </summary>
    private static int Get_m_reserveStatus(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_reserveStatus is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_reserveStatus);
        return 1;
    }
    /// <summary>
    /// Integer setter for m_reserveStatus.
    /// </summary>
    private static int Set_m_reserveStatus(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_reserveStatus is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_reserveStatus = lua.ToInteger(2);
        return 0;
    }
    /// <summary>
    /// Integer getter for m_reserveItemId.
    /// </summary>
    private static int Get_m_reserveItemId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_reserveItemId is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_reserveItemId);
        return 1;
    }
    /// <summary>
    /// Integer setter for m_reserveItemId.
    /// </summary>
    private static int Set_m_reserveItemId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_reserveItemId is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_reserveItemId = lua.ToInteger(2);
        return 0;
    }
    /// <summary>
    /// Integer getter for m_nShopVipCardMerchantInfoStageId.
    /// </summary>
    private static int Get_m_nShopVipCardMerchantInfoStageId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_nShopVipCardMerchantInfoStageId is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_nShopVipCardMerchantInfoStageId);
        return 1;
    }
    /// <summary>
    /// Integer setter for m_nShopVipCardMerchantInfoStageId.
    /// </summary>
    private static int Set_m_nShopVipCardMerchantInfoStageId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_nShopVipCardMerchantInfoStageId is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_nShopVipCardMerchantInfoStageId = lua.ToInteger(2);
        return 0;
    }
    /// <summary>
    /// Integer getter for m_nMerchantPopupViewId.
    /// </summary>
    private static int Get_m_nMerchantPopupViewId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Get_m_nMerchantPopupViewId is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        lua.PushInteger(param.m_nMerchantPopupViewId);
        return 1;
    }
    /// <summary>
    /// Integer setter for m_nMerchantPopupViewId. Like every setter here, it leaves the Lua stack
    /// result count at 0.
    /// </summary>
    private static int Set_m_nMerchantPopupViewId(UniLua.ILuaState lua) {
        if (!lua.IsTable(1)) {
            return lua.L_Error("Set_m_nMerchantPopupViewId is function not static.", new object[0]);
        }
        APIAccessParameter param = SELLEVIK.Chopin.Script.CpLuaStackControl.ToInstance(lua, 1) as APIAccessParameter;
        param.m_nMerchantPopupViewId = lua.ToInteger(2);
        return 0;
    }
}

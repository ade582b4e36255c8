/*
 * Lets Lua scripts running on UniLua create and read WeaponActionSkillTable.WeaponActionSkillData
 * records. OpenLib registers every accessor and New into one library table and makes that table
 * its own __index, so a table that has it as metatable finds these functions through it. Each Get_
 * accessor takes the instance as argument 1 and unwraps it with CpLuaStackControl.ToInstance. It
 * then pushes one field back: integer fields with PushInteger, and string fields as a string or
 * nil. No function here writes to the record, so the fields an object shows in Lua are the ones it
 * already had when it reached the Lua stack.
 */
using System;
using AOT;
using UniLua;
using SELLEVIK.Chopin.Script;

/// <summary>
/// Holds no state of its own. The module is identified by Name and OriginalType, and every Lua
/// entry point is static and marked MonoPInvokeCallback so it can be handed to UniLua as a callback
/// under AOT compilation.
/// </summary>
public sealed class LuaBind_WeaponActionSkillData : ICpLuaModule
{
    public LuaBind_WeaponActionSkillData(){}
    /// <summary>
    /// Module name for the library. __New passes the same literal to PushInstance, so renaming one
    /// without the other makes the two differ.
    /// </summary>
    public string Name
    {
        get
        {
            return "WeaponActionSkillData";
        }
    }

    /// <summary>
    /// The record type these bindings read. Every accessor casts its first argument to this type.
    /// </summary>
    public Type OriginalType
    {
        get
        {
            return typeof(WeaponActionSkillTable.WeaponActionSkillData);
        }
    }

    /// <summary>
    /// Runs when the module is opened and returns the library table as its single result.
    /// </summary>
    public int OpenLib(ILuaState lua)
    {
        // Maps each Lua-visible name to its static callback. The names match the method names one
        // for one, except New, which maps to __New.
        NameFuncPair[] define_funcs = new NameFuncPair[]
        {
            new NameFuncPair("Get_WeaponActionSkillId" , Get_WeaponActionSkillId)
            , new NameFuncPair("Get_Description" , Get_Description)
            , new NameFuncPair("Get_SkillGroupId" , Get_SkillGroupId)
            , new NameFuncPair("Get_SkillAttribute" , Get_SkillAttribute)
            , new NameFuncPair("Get_Width" , Get_Width)
            , new NameFuncPair("Get_Height" , Get_Height)
            , new NameFuncPair("Get_PuzzleParam" , Get_PuzzleParam)
            , new NameFuncPair("Get_MonsterActionSkillPuzzleParamGroupId" , Get_MonsterActionSkillPuzzleParamGroupId)
            , new NameFuncPair("Get_ProcType" , Get_ProcType)
            , new NameFuncPair("Get_FastAttackFlag" , Get_FastAttackFlag)
            , new NameFuncPair("Get_ChargeTurn" , Get_ChargeTurn)
            , new NameFuncPair("Get_Turn" , Get_Turn)
            , new NameFuncPair("Get_Rate" , Get_Rate)
            , new NameFuncPair("Get_LimitNum" , Get_LimitNum)
            , new NameFuncPair("Get_AddType" , Get_AddType)
            , new NameFuncPair("Get_AddPoint" , Get_AddPoint)
            , new NameFuncPair("Get_ArenaAddPoint" , Get_ArenaAddPoint)
            , new NameFuncPair("Get_IconType" , Get_IconType)
            , new NameFuncPair("Get_IconColor" , Get_IconColor)
            , new NameFuncPair("Get_AnimationId" , Get_AnimationId)
            , new NameFuncPair("Get_SearchGroup1" , Get_SearchGroup1)
            , new NameFuncPair("Get_SearchGroup2" , Get_SearchGroup2)
            , new NameFuncPair("Get_TargetType" , Get_TargetType)
            , new NameFuncPair("Get_TargetAttribute" , Get_TargetAttribute)
            , new NameFuncPair("Get_TargetTribe" , Get_TargetTribe)
            , new NameFuncPair("Get_Value" , Get_Value)
            , new NameFuncPair("Get_ConditionType" , Get_ConditionType)
            , new NameFuncPair("Get_ConditionValue" , Get_ConditionValue)
            , new NameFuncPair("Get_OptionTargetType" , Get_OptionTargetType)
            , new NameFuncPair("Get_OptionTargetAttribute" , Get_OptionTargetAttribute)
            , new NameFuncPair("Get_OptionTargetTribe" , Get_OptionTargetTribe)
            , new NameFuncPair("Get_OptionValue" , Get_OptionValue)
            , new NameFuncPair("Get_ArenaValue" , Get_ArenaValue)
            , new NameFuncPair("Get_ArenaOptionValue" , Get_ArenaOptionValue)
            , new NameFuncPair("New" , __New)
        };

        // Creates a fresh table holding all the pairs and leaves it on top of the stack.
        lua.L_NewLib(define_funcs);
        // Duplicates the table so that SetField below can use up one copy and still leave the
        // other to be returned.
        lua.PushValue(-1);
        // Sets lib.__index = lib and pops the copy, so the stack goes from [lib, lib] to [lib].
        // With this self-reference, a missed key on a table whose metatable is lib, such as
        // obj:Get_Width, is looked up in lib.
        lua.SetField(-2, "__index");
            
        // One result: the library table still on the stack.
        return 1;
    }
    /// <summary>
    /// Ignores any arguments. Builds a record with default field values and pushes it wrapped under
    /// the module name as the single result.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    public static int __New(ILuaState lua)
    {
        CpLuaStackControl.PushInstance(lua, "WeaponActionSkillData", new WeaponActionSkillTable.WeaponActionSkillData());
        return 1;
    }
    
    /// <summary>
    /// Every accessor follows the same three steps: check that argument 1 is a table, unwrap it to
    /// the record, and push exactly one value. For example, data:Get_WeaponActionSkillId() passes
    /// data in slot 1 and returns its id.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_WeaponActionSkillId(ILuaState lua)
    {
        // A dot call without the object, such as WeaponActionSkillData.Get_WeaponActionSkillId(),
        // leaves nil in slot 1 and fails this check.
        if (!lua.IsTable(1))
        {
            // L_Error raises a Lua error carrying this message, so the return only satisfies the
            // C# signature.
            return lua.L_Error("Get_WeaponActionSkillId is function not static.");
        }
        // ToInstance maps the table back to its C# object. The as-cast yields the record only when
        // the table holds this type, so argument 1 must be an object pushed as a
        // WeaponActionSkillData, for example by New.
        WeaponActionSkillTable.WeaponActionSkillData Get_WeaponActionSkillId = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_WeaponActionSkillId.WeaponActionSkillId);
        return 1;
    }
    
    /// <summary>
    /// Returns Description, the first of the two string fields read here.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_Description(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Description is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_Description = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        // A null string is turned into Lua nil, so scripts test for absence with == nil. Any other
        // value is pushed as its text.
        if( Get_Description.Description == null)
        {
            lua.PushNil();
        }
        else
        {
            lua.PushString(Get_Description.Description);
        }
        return 1;
    }
    
    /// <summary>
    /// Reads SkillGroupId with the same table check and unwrapping as Get_WeaponActionSkillId.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_SkillGroupId(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_SkillGroupId is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_SkillGroupId = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_SkillGroupId.SkillGroupId);
        return 1;
    }
    
    /// <summary>
    /// Reads SkillAttribute as a Lua integer, following the same steps.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_SkillAttribute(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_SkillAttribute is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_SkillAttribute = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_SkillAttribute.SkillAttribute);
        return 1;
    }
    
    /// <summary>
    /// Width and Height are read by two separate accessors, so a script needs two calls to get
    /// both.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_Width(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Width is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_Width = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_Width.Width);
        return 1;
    }
    
    /// <summary>
    /// Reads Height. The steps are the same as for Width.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_Height(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Height is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_Height = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_Height.Height);
        return 1;
    }
    
    /// <summary>
    /// Second string accessor. Like Get_Description, it returns nil when PuzzleParam is null.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_PuzzleParam(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_PuzzleParam is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_PuzzleParam = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        // The null check keeps a missing PuzzleParam as nil in Lua rather than passing null to
        // PushString.
        if( Get_PuzzleParam.PuzzleParam == null)
        {
            lua.PushNil();
        }
        else
        {
            lua.PushString(Get_PuzzleParam.PuzzleParam);
        }
        return 1;
    }
    
    /// <summary>
    /// Reads MonsterActionSkillPuzzleParamGroupId as a plain integer. This is separate from the
    /// PuzzleParam string above.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_MonsterActionSkillPuzzleParamGroupId(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_MonsterActionSkillPuzzleParamGroupId is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_MonsterActionSkillPuzzleParamGroupId = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_MonsterActionSkillPuzzleParamGroupId.MonsterActionSkillPuzzleParamGroupId);
        return 1;
    }
    
    /// <summary>
    /// Reads ProcType as an integer. Any mapping of the number to a meaning is left to the script.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_ProcType(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ProcType is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_ProcType = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_ProcType.ProcType);
        return 1;
    }
    
    /// <summary>
    /// FastAttackFlag is pushed as an integer, not a Lua boolean. In Lua, 0 is truthy, so "if
    /// d:Get_FastAttackFlag() then" passes even for 0. Scripts must compare with ~= 0 instead.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_FastAttackFlag(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_FastAttackFlag is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_FastAttackFlag = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_FastAttackFlag.FastAttackFlag);
        return 1;
    }
    
    /// <summary>
    /// Reads ChargeTurn. It is exposed separately from Turn below, and both come from the same
    /// record.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_ChargeTurn(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ChargeTurn is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_ChargeTurn = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_ChargeTurn.ChargeTurn);
        return 1;
    }
    
    /// <summary>
    /// Reads Turn as an integer, with the same check on argument 1.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_Turn(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Turn is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_Turn = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_Turn.Turn);
        return 1;
    }
    
    /// <summary>
    /// Reads Rate as an integer. No scaling or conversion is applied before it is pushed.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_Rate(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Rate is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_Rate = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_Rate.Rate);
        return 1;
    }
    
    /// <summary>
    /// Reads LimitNum and passes the stored integer through unchanged.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_LimitNum(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_LimitNum is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_LimitNum = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_LimitNum.LimitNum);
        return 1;
    }
    
    /// <summary>
    /// Reads AddType as an integer.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_AddType(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_AddType is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_AddType = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_AddType.AddType);
        return 1;
    }
    
    /// <summary>
    /// Reads AddPoint. Get_ArenaAddPoint reads a separate field, so scripts pick which one applies.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_AddPoint(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_AddPoint is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_AddPoint = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_AddPoint.AddPoint);
        return 1;
    }
    
    /// <summary>
    /// Reads ArenaAddPoint, kept apart from AddPoint.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_ArenaAddPoint(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ArenaAddPoint is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_ArenaAddPoint = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_ArenaAddPoint.ArenaAddPoint);
        return 1;
    }
    
    /// <summary>
    /// Reads IconType as an integer.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_IconType(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_IconType is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_IconType = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_IconType.IconType);
        return 1;
    }
    
    /// <summary>
    /// Reads IconColor, pushed as an integer like the other non-string fields.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_IconColor(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_IconColor is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_IconColor = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_IconColor.IconColor);
        return 1;
    }
    
    /// <summary>
    /// Reads AnimationId as an integer.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_AnimationId(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_AnimationId is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_AnimationId = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_AnimationId.AnimationId);
        return 1;
    }
    
    /// <summary>
    /// SearchGroup1 and SearchGroup2 are two distinct fields, each with its own accessor.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_SearchGroup1(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_SearchGroup1 is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_SearchGroup1 = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_SearchGroup1.SearchGroup1);
        return 1;
    }
    
    /// <summary>
    /// Reads SearchGroup2, using the same steps as Get_SearchGroup1.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_SearchGroup2(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_SearchGroup2 is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_SearchGroup2 = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_SearchGroup2.SearchGroup2);
        return 1;
    }
    
    /// <summary>
    /// First of the Target fields: TargetType, TargetAttribute and TargetTribe, each read on its
    /// own.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_TargetType(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_TargetType is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_TargetType = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_TargetType.TargetType);
        return 1;
    }
    
    /// <summary>
    /// Reads TargetAttribute as an integer.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_TargetAttribute(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_TargetAttribute is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_TargetAttribute = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_TargetAttribute.TargetAttribute);
        return 1;
    }
    
    /// <summary>
    /// Reads TargetTribe as an integer.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_TargetTribe(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_TargetTribe is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_TargetTribe = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_TargetTribe.TargetTribe);
        return 1;
    }
    
    /// <summary>
    /// Reads Value, which has an Arena counterpart in Get_ArenaValue.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_Value(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_Value is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_Value = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_Value.Value);
        return 1;
    }
    
    /// <summary>
    /// Reads ConditionType. It is paired with ConditionValue below, and each needs its own call.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_ConditionType(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ConditionType is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_ConditionType = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_ConditionType.ConditionType);
        return 1;
    }
    
    /// <summary>
    /// Reads ConditionValue as an integer.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_ConditionValue(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ConditionValue is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_ConditionValue = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_ConditionValue.ConditionValue);
        return 1;
    }
    
    /// <summary>
    /// The Option fields parallel the Target fields above. Each is stored and read separately.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_OptionTargetType(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_OptionTargetType is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_OptionTargetType = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_OptionTargetType.OptionTargetType);
        return 1;
    }
    
    /// <summary>
    /// Reads OptionTargetAttribute as an integer.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_OptionTargetAttribute(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_OptionTargetAttribute is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_OptionTargetAttribute = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_OptionTargetAttribute.OptionTargetAttribute);
        return 1;
    }
    
    /// <summary>
    /// Reads OptionTargetTribe as an integer.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_OptionTargetTribe(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_OptionTargetTribe is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_OptionTargetTribe = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_OptionTargetTribe.OptionTargetTribe);
        return 1;
    }
    
    /// <summary>
    /// Reads OptionValue, which has an Arena counterpart in Get_ArenaOptionValue.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_OptionValue(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_OptionValue is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_OptionValue = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_OptionValue.OptionValue);
        return 1;
    }
    
    /// <summary>
    /// Reads ArenaValue, stored apart from Value.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_ArenaValue(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ArenaValue is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_ArenaValue = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_ArenaValue.ArenaValue);
        return 1;
    }
    
    /// <summary>
    /// Last accessor in the table. It reads ArenaOptionValue with the same check and unwrapping as
    /// the rest.
    /// </summary>
    [MonoPInvokeCallback(typeof(CSharpFunctionDelegate))]
    private static int Get_ArenaOptionValue(ILuaState lua)
    {
        if (!lua.IsTable(1))
        {
            return lua.L_Error("Get_ArenaOptionValue is function not static.");
        }
        WeaponActionSkillTable.WeaponActionSkillData Get_ArenaOptionValue = CpLuaStackControl.ToInstance(lua, 1) as WeaponActionSkillTable.WeaponActionSkillData;
        lua.PushInteger(Get_ArenaOptionValue.ArenaOptionValue);
        return 1;
    }
}

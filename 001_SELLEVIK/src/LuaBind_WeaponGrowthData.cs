/*
 * Exposes the fields of a WeaponGrowthTable.WeaponGrowthData record to Lua scripts as a read-only
 * library named "WeaponGrowthData". OpenLib builds one table that holds a constructor and one
 * getter per field, and makes that table its own __index, so lookups fall through to it when it
 * serves as a metatable. New creates a default record and hands it to
 * CpLuaStackControl.PushInstance. Each getter takes that instance back from stack slot 1 through
 * CpLuaStackControl.ToInstance and pushes a single field. None of the functions write to a record.
 */
using System;

using SELLEVIK.Chopin.Script;
using UniLua;

public sealed class LuaBind_WeaponGrowthData : ICpLuaModule {

    public LuaBind_WeaponGrowthData(){
    }

    /// <summary>
    /// The same string is passed to PushInstance in __New, so a rename has to touch both places.
    /// </summary>
    public string Name{
        get{ return "WeaponGrowthData";}
    }

    public Type OriginalType{
        get{ return typeof(WeaponGrowthTable.WeaponGrowthData);}
    }

    /// <summary>
    /// L_NewLib leaves a new table holding the listed functions on top of the stack. PushValue(-1)
    /// copies it, and SetField(-2, "__index") stores the copy into the original and pops it, so one
    /// table is left. Returning 1 makes that table the library's single result.
    /// </summary>
    public Int32 OpenLib(ILuaState lua) {

        // Keys here are the names scripts call, and each one maps to the C# function below. A new
        // getter needs both a method and an entry in this array.
        var array = new NameFuncPair[] {

            new NameFuncPair("Get_WeaponGrowthId" , Get_WeaponGrowthId),
            new NameFuncPair("Get_WeaponId" , Get_WeaponId),
            new NameFuncPair("Get_Soul" , Get_Soul),
            new NameFuncPair("Get_WeaponName" , Get_WeaponName),
            new NameFuncPair("Get_WeaponSkillId" , Get_WeaponSkillId),
            new NameFuncPair("Get_Version" , Get_Version),

            new NameFuncPair("New", __New),
        };
        lua.L_NewLib(array);
        lua.PushValue(-1);  /* push metatable */
        lua.SetField(-2, "__index");  /* metatable.__index = metatable */
        return 1;
    }

    /// <summary>
    /// Arguments are ignored, and every call pushes a fresh record with default field values. It
    /// returns 1 because exactly one value is pushed.
    /// </summary>
    public static Int32 __New(ILuaState lua) {

        CpLuaStackControl.PushInstance(lua, "WeaponGrowthData", new WeaponGrowthTable.WeaponGrowthData());

        return 1;
    }

    private static Int32 Get_WeaponGrowthId(ILuaState lua){

        // The instance must sit in slot 1, which the colon form obj:Get_WeaponGrowthId() supplies.
        // If slot 1 is not a table, the call raises a Lua error with this message instead of
        // returning.
        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_WeaponGrowthId is function not static.");
        }

        WeaponGrowthTable.WeaponGrowthData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WeaponGrowthTable.WeaponGrowthData;

        // The field goes to Lua as an integer, and the 1 returned is the count of results.
        lua.PushInteger(self.WeaponGrowthId);
        return 1;
    }

    private static Int32 Get_WeaponId(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_WeaponId is function not static.");
        }

        WeaponGrowthTable.WeaponGrowthData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WeaponGrowthTable.WeaponGrowthData;

        lua.PushInteger(self.WeaponId);
        return 1;
    }

    private static Int32 Get_Soul(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_Soul is function not static.");
        }

        WeaponGrowthTable.WeaponGrowthData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WeaponGrowthTable.WeaponGrowthData;

        lua.PushInteger(self.Soul);
        return 1;
    }

    private static Int32 Get_WeaponName(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_WeaponName is function not static.");
        }

        WeaponGrowthTable.WeaponGrowthData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WeaponGrowthTable.WeaponGrowthData;

        // A null name reaches Lua as nil rather than a string, so a script can test for it with a
        // plain truth check.
        if (self.WeaponName == null) {
            lua.PushNil();
        } else {
            lua.PushString(self.WeaponName);
        }
        return 1;
    }

    private static Int32 Get_WeaponSkillId(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_WeaponSkillId is function not static.");
        }

        WeaponGrowthTable.WeaponGrowthData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WeaponGrowthTable.WeaponGrowthData;

        lua.PushInteger(self.WeaponSkillId);
        return 1;
    }

    private static Int32 Get_Version(ILuaState lua){

        if(!lua.IsTable(1)) {
            return lua.L_Error("Get_Version is function not static.");
        }

        WeaponGrowthTable.WeaponGrowthData self = 
                      CpLuaStackControl.ToInstance(lua, 1) as WeaponGrowthTable.WeaponGrowthData;

        lua.PushInteger(self.Version);
        return 1;
    }
}

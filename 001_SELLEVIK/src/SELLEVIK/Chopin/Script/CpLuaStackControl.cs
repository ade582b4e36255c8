/*
 * Converts between CLR objects and Lua values on a UniLua stack. PushValue chooses a Lua form from
 * the runtime type, and ToValue maps back, trying a table in turn as a module instance, as a keyed
 * DictionaryTable and then as an array. A module instance is a table holding the object as light
 * userdata in "this", with the module's table from package.loaded as its metatable. Conversions do
 * not round-trip exactly: every Lua number comes back as double, and arrays come back as object
 * arrays.
 */
using System;
using System.Reflection;

using UnityEngine;

namespace SELLEVIK.Chopin.Script
{
    public static class CpLuaStackControl
    {
        public static void SetGlobalValue(UniLua.ILuaState lua_state, string name, object value)
        {
            // SetGlobal pops the pushed value, leaving the stack unchanged.
            PushValue(lua_state, value);
            lua_state.SetGlobal(name);
        }

        public static object GetGlobalValue(UniLua.ILuaState lua_state, string name)
        {
            if (lua_state == null ||
                string.IsNullOrEmpty(name))
            {
                return null;
            }

            lua_state.GetGlobal(name);
            var result = ToValue(lua_state, -1, false);
            // The pushed global is popped after conversion, so the stack is balanced.
            lua_state.Pop(1);

            return result;
        }

        public static void PushValue(UniLua.ILuaState lua_state, object value)
        {
            if (lua_state == null)
            { 
                return;
            }

            if (value == null)
            {
                lua_state.PushNil();
            }
            else if (value is float || value is double)
            {
                lua_state.PushNumber(Convert.ToDouble(value));
            }
            else if (value is sbyte || value is short || value is int || value.GetType().IsEnum == true)
            {
                lua_state.PushInteger(Convert.ToInt32(value));
            }
            else if (value is long || value is ulong)
            {
                // long is reinterpreted as ulong, so a negative long keeps its bit pattern.
                lua_state.PushUInt64(value is long ? unchecked((ulong)(long)value) : (ulong)value);
            }
            else if (value is byte || value is ushort || value is uint)
            {
                // byte, ushort and uint all fit in an unsigned 32-bit value.
                lua_state.PushUnsigned(Convert.ToUInt32(value));
            }
            else if (value is UniLua.CSharpFunctionDelegate)
            {
                lua_state.PushCSharpFunction(value as UniLua.CSharpFunctionDelegate);
            }
            else if (value is bool)
            {
                lua_state.PushBoolean(Convert.ToBoolean(value));
            }
            else if (value is string)
            {
                lua_state.PushString(Convert.ToString(value));
            }
            else if (value is DictionaryTable)
            {
                PushTable(lua_state, value as DictionaryTable);
            }
            else if (value.GetType().IsArray == true)
            {
                // The elements are copied into an object array, boxing value types, and pushed as
                // a 1-based sequence; e.g. int[] {5, 6} becomes {5, 6}, and nested arrays are
                // converted recursively.
                var array = value as Array;

                object[] buffer = new object[array.Length];
                Array.Copy(array, buffer, array.Length);

                PushArray(lua_state, buffer);
            }
            else
            {
                // Types for which CpLuaModuleManager returns a module become instance tables;
                // everything else is pushed as light userdata.
                var module = CpLuaModuleManager.GetModule(value.GetType());
                if (module != null)
                {
                    PushInstance(lua_state, module.Name, value);
                }
                else
                {
                    lua_state.PushLightUserData(value);
                }
            }
        }

        public static object ToValue(UniLua.ILuaState lua_state, int index, bool type_name_to_string = false)
        {
            if (lua_state == null)
            {
                return null;
            }

            var lua_type = lua_state.Type(index);
            switch (lua_type)
            {
                case UniLua.LuaType.LUA_TBOOLEAN:
                    return lua_state.ToBoolean(index);
                case UniLua.LuaType.LUA_TNUMBER:
                    // Numbers come back as double, whatever type was pushed.
                    return lua_state.ToNumber(index);
                case UniLua.LuaType.LUA_TSTRING:
                    return lua_state.ToString(index);
                case UniLua.LuaType.LUA_TUINT64:
                    return lua_state.ToUInt64(index);
                case UniLua.LuaType.LUA_TLIGHTUSERDATA:
                    return lua_state.ToObject(index);
                case UniLua.LuaType.LUA_TNIL:
                    return null;
                case UniLua.LuaType.LUA_TTABLE:
                    {
                        // Any table with a non-null "this" field counts as an instance, before the
                        // dictionary and array checks.
                        var instance = ToInstance(lua_state, index);
                        if (instance != null)
                        {
                            return instance;
                        }

                        var table = ToTable(lua_state, index);
                        if (table != null)
                        {
                            return table;
                        }

                        var array = ToArray(lua_state, index);
                        if (array != null)
                        {
                            return array;
                        }

                        return type_name_to_string == true ? lua_state.TypeName(lua_type) : null;
                    }
                default:
                    return type_name_to_string == true ? lua_state.TypeName(lua_type) : null;
            }
        }

        public static void PushTable(UniLua.ILuaState lua_state, DictionaryTable table)
        {
            if (lua_state == null ||
                table == null)
            {
                return;
            }

            lua_state.NewTable();

            // Each value is stored as a field under its string key, and nested tables and arrays
            // are converted recursively.
            foreach (var pair in table)
            {
                PushValue(lua_state, pair.Value);
                lua_state.SetField(-2, pair.Key);
            }
        }

        public static DictionaryTable ToTable(UniLua.ILuaState lua_state, int index)
        {
            if (lua_state == null)
            {
                return null;
            }

            if (index < 0)
            {
                // Made absolute because Next pushes values, which would shift a negative index;
                // e.g. top 3 and index -1 give 3.
                index = lua_state.GetTop() + index + 1;
            }

            if (lua_state.IsTable(index) == false)
            {
                return null;
            }

            int array_size = lua_state.RawLen(index);
            // Tables with a sequence part are left to ToArray, so a table holding both kinds of
            // keys comes back as an array of its sequence only.
            if (array_size > 0)
            {
                return null;
            }

            var new_table = new DictionaryTable();

            lua_state.PushNil();
            while (lua_state.Next(index) == true)
            {
                // The key is copied before ToString, because converting a number key in place
                // would break Next.
                lua_state.PushValue(-2);
                var key_name = lua_state.ToString(-1);
                lua_state.Pop(1);
                // These keys are skipped because _G holds itself under "_G" and "__index", and
                // converting it without the skip would recurse without end.
                if (key_name != "_G" && key_name != "package" && key_name != "__index")
                {
                    new_table[key_name] = ToValue(lua_state, -1, false);
                }

                lua_state.Pop(1);
            }

            return new_table;
        }

        public static void PushInstance(UniLua.ILuaState lua_state, string module_name, object instance)
        {
            if (lua_state == null || string.IsNullOrEmpty(module_name) == true)
            {
                return;
            }

            if (instance == null)
            {
                lua_state.PushNil();
                return;
            }

            // Every failure path restores this top and pushes nil, so the call always adds exactly
            // one value.
            int current_top = lua_state.GetTop();

            lua_state.GetGlobal("package");                     // package.
            if (lua_state.IsTable(-1) == false)
            {
                lua_state.SetTop(current_top);

                lua_state.PushNil();
                return;
            }

            lua_state.GetField(-1, "loaded");                   // package, loaded.
            if (lua_state.IsTable(-1) == false)
            {
                lua_state.SetTop(current_top);

                lua_state.PushNil();
                return;
            }

            lua_state.GetField(-1, module_name);                // package, loaded, module table.
            if (lua_state.IsTable(-1) == false)
            {
                lua_state.SetTop(current_top);

                lua_state.PushNil();
                return;
            }

            // Net effect is the module table alone in the first slot above the original top.
            lua_state.Replace(current_top + 1);                 // __index, loaded.
            lua_state.SetTop(current_top + 1);                  // __index.

            lua_state.NewTable();                               // __index, new table.
            lua_state.PushLightUserData(instance);              // __index, new table, this.
            // ToInstance later reads this field back to recover the object.
            lua_state.SetField(-2, "this");                     // __index, new table.

            lua_state.PushValue(-2);                            // __index, new table, __index.
            lua_state.SetMetaTable(-2);                         // __index, new table.

            lua_state.Remove(-2);                               // new table.
        }

        public static object ToInstance(UniLua.ILuaState lua_state, int index)
        {
            if (lua_state == null)
            {
                return null;
            }

            if (lua_state.IsTable(index) == false)
            {
                return null;
            }

            // GetField uses an index that is still valid before anything is pushed; the "this"
            // value is then read from the top and popped.
            lua_state.GetField(index, "this");      // table, this.
            var result = lua_state.ToObject(-1);
            lua_state.Pop(1);

            return result;
        }

        public static void PushArray(UniLua.ILuaState lua_state, object[] array)
        {
            if (lua_state == null || array == null)
            {
                return;
            }

            lua_state.NewTable();

            int size = array.Length;
            for (int i = 0; i < size; ++i)
            {
                PushValue(lua_state, array[i]);
                // Indices start at 1; a null element becomes nil, leaving a hole that can change
                // the length RawLen reports on the way back.
                lua_state.RawSetI(-2, i + 1);
            }
        }

        public static object[] ToArray(UniLua.ILuaState lua_state, int index)
        {
            if (lua_state == null)
            {
                return null;
            }

            if (lua_state.IsTable(index) == false)
            {
                return null;
            }

            int array_size = lua_state.RawLen(index);
            var result = new object[array_size];
            for (int i = 0; i < array_size; ++i)
            {
                // Each element is popped before the next RawGetI, so a negative index still points
                // at the table.
                lua_state.RawGetI(index, i + 1);

                result[i] = ToValue(lua_state, -1, false);

                lua_state.Pop(1);
            }

            return result;
        }
    }
}

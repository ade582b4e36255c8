/*
 * Diagnostic helpers that render the Lua stack, or the table on top of it, either as text or as
 * arrays of info records. Each string overload calls the matching out overload and then formats
 * the records. Values are converted with CpLuaStackControl.ToValue with type names enabled, so
 * functions and other unconvertible values show as their type name. Assert is compiled only when
 * LUA_DEBUG is defined.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace SELLEVIK.Chopin.Script
{
    public static class CpLuaDebug
    {
        /// <summary>
        /// When LUA_DEBUG is undefined the compiler removes every call, arguments included;
        /// otherwise a false condition logs an exception and pauses the Unity editor.
        /// </summary>
        [Conditional("LUA_DEBUG")]
        public static void Assert(bool condition, string message)
        {
            if (condition == true) return;

            UnityEngine.Debug.LogException(new Exception(message));
            UnityEngine.Debug.Break();
        }

        [Conditional("LUA_DEBUG")]
        public static void Assert(bool condition)
        {
        }

        public static string DumpStack(UniLua.ILuaState lua_state)
        {
            if (lua_state == null)
            {
                return string.Empty;
            }

            CpLuaStackInfo[] stack_info;
            DumpStack(lua_state, out stack_info);

            // After a non-null state the array is never null, so this branch is taken only for an
            // empty stack.
            if (stack_info == null || stack_info.Length == 0)
            {
                return "Stack is empty.";
            }

            StringBuilder str_buffer = new StringBuilder();
            str_buffer.Append("=============== Stack Dump ===============\n");
            // Printed from the top of the stack down, e.g. "[  3][ -1] LUA_TNUMBER ... = 5".
            for (int i = stack_info.Length - 1; i >= 0; --i)
            {
                str_buffer.AppendFormat("[{0,3}][{1,3}] {2,-19} = {3}\n", stack_info[i].Index, stack_info[i].NegativeIndex, stack_info[i].Type, stack_info[i].Value);
            }

            return str_buffer.ToString();
        }

        public static void DumpStack(UniLua.ILuaState lua_state, out CpLuaStackInfo[] stack_info)
        {
            stack_info = null;

            if (lua_state == null)
            {
                return;
            }

            int max_size = lua_state.GetTop();

            stack_info = new CpLuaStackInfo[max_size];

            for (int i = 0; i < max_size; ++i)
            {
                var current_info = new CpLuaStackInfo();
                current_info.Index = i + 1;
                // With three values on the stack, slot 1 gets negative index -3 and slot 3 gets
                // -1.
                current_info.NegativeIndex = -(max_size - i);

                current_info.Type = lua_state.Type(current_info.Index);
                current_info.Value = CpLuaStackControl.ToValue(lua_state, current_info.Index, true);

                stack_info[i] = current_info;
            }
        }

        /// <summary>
        /// Expects the table on top of the stack and returns an empty string when the top value is
        /// not a table.
        /// </summary>
        public static string DumpTable(UniLua.ILuaState lua_state)
        {
            if(lua_state == null)
            {
                return string.Empty;
            }

            DictionaryTableInfo[] dump_table;
            DumpTable(lua_state, out dump_table);

            if (dump_table == null)
            {
                return string.Empty;
            }

            StringBuilder str_buffer = new StringBuilder();
            str_buffer.Append("=============== Table Dump ===============\n");

            bool is_array = true;
            for (int i = 0, max_size = dump_table.Length; i < max_size; ++i)
            {
                var current_object = dump_table[i];

                // Sequence entries come first and carry Index 1 or more; the first entry with
                // Index 0 starts the keyed section, so a separator line is printed before it, and
                // first of all when the table has no sequence part.
                if (current_object.Index == 0 && is_array)
                {
                    str_buffer.Append("==========================================\n");
                    is_array = false;
                }

                if (is_array == true)
                {
                    str_buffer.AppendFormat("[{0,3}] {1} = {2}\n", current_object.Index, current_object.Type, current_object.Value);
                }
                else
                {
                    str_buffer.AppendFormat("[{0,-19}] {1,-20} = {2}\n", current_object.Type, current_object.Name, current_object.Value);
                }
            }

            return str_buffer.ToString();
        }

        /// <summary>
        /// Needs a non-null state; every value it pushes is popped again, so the stack is unchanged
        /// on return.
        /// </summary>
        public static void DumpTable(UniLua.ILuaState lua_state, out DictionaryTableInfo[] table_info)
        {
            table_info = null;

            if (lua_state.IsTable(-1) == false)
            {
                return;
            }

            List<DictionaryTableInfo> info_list = new List<DictionaryTableInfo>(128);
            // RawLen gives the sequence length without calling metamethods, so entries 1..n are
            // read with RawGetI.
            int array_max_size = lua_state.RawLen(-1);
            for (int i = 0; i < array_max_size; ++i)
            {
                lua_state.RawGetI(-1, i + 1);

                var table_object = new DictionaryTableInfo();
                table_object.Index = i + 1;
                table_object.Name = string.Empty;
                table_object.Type = lua_state.Type(-1);
                table_object.Value = CpLuaStackControl.ToValue(lua_state, -1, true);

                info_list.Add(table_object);

                lua_state.Pop(1);
            }

            lua_state.PushNil();
            // Next walks every key, sequence keys included, so sequence elements appear again in
            // the keyed section with their number converted to a string as the name.
            while (lua_state.Next(-2))
            {
                var table_object = new DictionaryTableInfo();
                table_object.Index = 0;

                // The key is copied before ToString, because converting a number key in place
                // would break the next call to Next.
                lua_state.PushValue(-2);
                table_object.Name = lua_state.ToString(-1);
                lua_state.Pop(1);
                table_object.Type = lua_state.Type(-1);
                table_object.Value = CpLuaStackControl.ToValue(lua_state, -1, true);

                info_list.Add(table_object);

                lua_state.Pop(1);
            }

            table_info = info_list.ToArray();
        }
    }
}

/*
 * Keeps named coroutine threads of a state in a table stored under kThreadTableName at index
 * -1001000. CreateThread makes a new thread and stores it under its name, GetThread looks one up,
 * and DeleteThread clears the entry, which CpLua queues from its finalizer. A name used twice
 * replaces the earlier thread. RegisterThreadManager has to run first; the other methods return
 * false or null otherwise.
 */
using System.Collections.Generic;

namespace SELLEVIK.Chopin.Script
{
    internal static class CpLuaThreadManager
    {
        public  const string kThreadTableName = "_CpLuaThread";

        public static void RegisterThreadManager(UniLua.ILuaState lua_state)
        {
            lua_state.NewTable();
            // SetField pops the new table into the manager key.
            lua_state.SetField(-1001000, kThreadTableName);
        }

        public static bool GetThreadManagerTable(UniLua.ILuaState lua_state)
        {
            if (lua_state == null) return false;

            lua_state.GetField(-1001000, kThreadTableName);
            if (lua_state.IsTable(-1)) return true;

            lua_state.Pop(1);
            return false;
        }

        public static bool GetThreadList(UniLua.ILuaState lua_state, out string[] thread_list)
        {
            if (lua_state == null)
            {
                thread_list = new string[0];
                return false;
            }

            if (GetThreadManagerTable(lua_state) == false)
            {
                thread_list = new string[0];
                return false;
            }

            var thread_name_buffer = new List<string>();

            lua_state.PushNil();
            while (lua_state.Next(-2))
            {
                // The name is read at -2 and only the value is popped, so the key stays for the
                // next call to Next.
                thread_name_buffer.Add(lua_state.ToString(-2));
                lua_state.Pop(1);
            }

            thread_list = thread_name_buffer.ToArray();

            return true;
        }

        public static UniLua.ILuaState CreateThread(UniLua.ILuaState lua_state, string name)
        {
            if (lua_state == null ||
                string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (GetThreadManagerTable(lua_state) == false)
            {
                return null;
            }

            // NewThread pushes the thread above the manager table; SetField stores and pops it,
            // and the following Pop removes the manager table, leaving the stack balanced.
            var sub_thread = lua_state.NewThread();
            lua_state.SetField(-2, name);
            
            lua_state.Pop(1);

            return sub_thread;
        }

        public static UniLua.ILuaState GetThread(UniLua.ILuaState lua_state, string name)
        {
            if (lua_state == null ||
                string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (GetThreadManagerTable(lua_state) == false)
            {
                return null;
            }

            lua_state.GetField(-1, name);
            // Null when nothing thread-like is stored under the name.
            var sub_thread = lua_state.ToThread(-1);

            // Both the looked-up value and the manager table are popped.
            lua_state.Pop(2);       // table, thread.

            return sub_thread;
        }

        public static void DeleteThread(UniLua.ILuaState lua_state, string name)
        {
            if (lua_state == null ||
                string.IsNullOrEmpty(name))
            {
                return;
            }

            // table.

            if (GetThreadManagerTable(lua_state) == false)
            {
                return;
            }

            lua_state.PushNil();                    // table, nil.
            // Assigning nil removes the entry; an unknown name changes nothing.
            lua_state.SetField(-2, name);           // table.

            lua_state.Pop(1);
        }
    }
}

/*
 * Keeps named sandbox tables in a table stored under kSandboxTableName at index -1001000 of a
 * state. A sandbox is an empty table whose metatable is _G, so names it lacks are looked up in the
 * globals, while new keys are written into the sandbox unless _G has a __newindex field.
 * SetEnvironment installs a sandbox as the first upvalue of a function on the stack.
 * RegisterSandboxManager has to run before the other methods, which report false otherwise.
 */
using System.Collections.Generic;

namespace SELLEVIK.Chopin.Script
{
    internal static class CpLuaSandboxManager
    {
        public  const string kSandboxTableName = "_CpLuaSandbox";

        public static void RegisterSandboxManager(UniLua.ILuaState lua_state)
        {
            if (lua_state == null) return;

            lua_state.NewTable();
            // SetField pops the new table, leaving it stored only under the manager key.
            lua_state.SetField(-1001000, kSandboxTableName);

            lua_state.GetGlobal("_G");
            // Index -1 is _G itself, so _G is stored in its own __index field; this is what lets a
            // sandbox with _G as metatable read globals.
            lua_state.SetField(-1, "__index");
        }

        public static bool GetSandboxManagerTable(UniLua.ILuaState lua_state)
        {
            if (lua_state == null) return false;

            lua_state.GetField(-1001000, kSandboxTableName);
            // On success the manager table stays on top for the caller to use and pop.
            if (lua_state.IsTable(-1)) return true;

            lua_state.Pop(1);
            return false;
        }

        public static bool GetSandboxList(UniLua.ILuaState lua_state, out string[] sandbox_list)
        {
            if (lua_state == null)
            {
                sandbox_list = new string[0];
                return false;
            }

            if (GetSandboxManagerTable(lua_state) == false)
            {
                sandbox_list = new string[0];
                return false;
            }

            List<string> sandbox_name_buffer = new List<string>();

            lua_state.PushNil();
            while (lua_state.Next(-2))
            {
                // The key is read at -2 and only the value is popped, so the key remains for the
                // next call to Next.
                sandbox_name_buffer.Add(lua_state.ToString(-2));
                lua_state.Pop(1);
            }

            sandbox_list = sandbox_name_buffer.ToArray();

            return true;
        }

        public static bool CreateSandbox(UniLua.ILuaState lua_state, string name)
        {
            if (lua_state == null ||
                string.IsNullOrEmpty(name))
            {
                return false;
            }

            if (GetSandboxManagerTable(lua_state) == false)
            {
                return false;
            }

            lua_state.NewTable();

            lua_state.GetGlobal("_G");
            lua_state.SetMetaTable(-2);

            // Pops the sandbox into the manager table; an existing sandbox with the same name is
            // replaced.
            lua_state.SetField(-2, name);
            lua_state.Pop(1);

            return true;
        }

        public static bool GetSandbox(UniLua.ILuaState lua_state, string name)
        {
            if (lua_state == null ||
                string.IsNullOrEmpty(name))
            {
                return false;
            }

            if (GetSandboxManagerTable(lua_state) == false)
            {
                return false;
            }

            lua_state.GetField(-1, name);
            if (lua_state.IsTable(-1) == false)
            {
                lua_state.Pop(2);       // table, sandbox.
                return false;
            }

            // Success leaves only the sandbox on top, with the manager table removed below it.
            lua_state.Remove(-2);   // table.

            return true;
        }

        public static void DeleteSandbox(UniLua.ILuaState lua_state, string name)
        {
            if (lua_state == null ||
                string.IsNullOrEmpty(name))
            {
                return;
            }

            // table.

            if (GetSandboxManagerTable(lua_state) == false)
            {
                return;
            }

            lua_state.PushNil();                    // table, nil.
            // Assigning nil removes the entry; an unknown name changes nothing.
            lua_state.SetField(-2, name);           // table.
            lua_state.Pop(1);
        }

        public static bool SetEnvironment(UniLua.ILuaState lua_state, string name)
        {
            if (lua_state == null ||
                string.IsNullOrEmpty(name))
            {
                return false;
            }

            // Expects the target function on top before the call; GetSandbox then puts the sandbox
            // directly above it.
            bool result = GetSandbox(lua_state, name); 
            if (result == false)
            {
                return false;
            }

            // Pops the sandbox into the first upvalue of the function below it; for a Lua 5.2 main
            // chunk that upvalue is _ENV, so the chunk's globals resolve in the sandbox.
            lua_state.SetUpvalue(-2, 1);

            return true;
        }
    }
}

/*
 * Loads Lua chunks and runs them on a given state or coroutine thread. Each Load method pushes the
 * compiled chunk, or pops the error and returns its text on failure; the Do methods chain one load
 * into CallFunction. CallFunction pushes the arguments above the function already on top, runs a
 * protected call asking for exactly rets.Length results, copies them into rets and pops them.
 * CallResume does the same through Resume and also reports whether the thread yielded again.
 */
namespace SELLEVIK.Chopin.Script
{
    internal static class CpLuaExecuter
    {
        public static bool LoadFile(UniLua.ILuaState lua_state, string file_path, out string error_text)
        {
            var lua_status = lua_state.L_LoadFile(file_path);
            if (lua_status != UniLua.ThreadStatus.LUA_OK)
            {
                error_text = lua_state.ToString(-1);
                lua_state.Pop(1);

                return false;
            }

            error_text = string.Empty;
            return true;
        }

        public static bool LoadString(UniLua.ILuaState lua_state, string lua_code, out string error_text)
        {
            var lua_status = lua_state.L_LoadString(lua_code);
            if (lua_status != UniLua.ThreadStatus.LUA_OK)
            {
                error_text = lua_state.ToString(-1);
                lua_state.Pop(1);

                return false;
            }

            error_text = string.Empty;
            return true;
        }

        public static bool LoadBytes(UniLua.ILuaState lua_state, byte[] lua_bytecode, out string error_text)
        {
            // Bytecode chunks are always loaded under the chunk name "main".
            var lua_status = lua_state.L_LoadBytes(lua_bytecode, "main");
            if (lua_status != UniLua.ThreadStatus.LUA_OK)
            {
                error_text = lua_state.ToString(-1);
                lua_state.Pop(1);

                return false;
            }

            error_text = string.Empty;
            return true;
        }

        public static bool DoFile(UniLua.ILuaState lua_state, string file_path, out string error_text, object[] rets, object[] args)
        {
            if (LoadFile(lua_state, file_path, out error_text) == false)
            {
                return false;
            }

            return CallFunction(lua_state, out error_text, rets, args);
        }

        public static bool DoString(UniLua.ILuaState lua_state, string lua_code, out string error_text, object[] rets, object[] args)
        {
            if (LoadString(lua_state, lua_code, out error_text) == false)
            {
                return false;
            }

            return CallFunction(lua_state, out error_text, rets, args);
        }

        public static bool DoBytes(UniLua.ILuaState lua_state, byte[] lua_bytecode, out string error_text, object[] rets, object[] args)
        {
            if (LoadBytes(lua_state, lua_bytecode, out error_text) == false)
            {
                return false;
            }

            return CallFunction(lua_state, out error_text, rets, args);
        }

        public static bool CallFunction(UniLua.ILuaState lua_state, out string error_text, object[] rets, object[] args = null)
        {
            // With not_function_remove false, a non-function value on top is left on the stack.
            return CallFunction(lua_state, out error_text, rets, args, false);
        }

        /// <summary>
        /// Expects the function on top of the stack; not_function_remove decides whether a
        /// non-function value found there is popped.
        /// </summary>
        public static bool CallFunction(UniLua.ILuaState lua_state, out string error_text, object[] rets, object[] args, bool not_function_remove)
        {
            if (lua_state.IsFunction(-1) == false)
            {
                if (not_function_remove == true)
                {
                    lua_state.Pop(1);
                }

                error_text = "Not function";
                return false;
            }

            // Arguments are pushed in order, so args[0] becomes the first parameter, each
            // converted by PushValue.
            int argc = (args == null) ? 0 : args.Length;
            for (int i = 0; i < argc; ++i)
            {
                CpLuaStackControl.PushValue(lua_state, args[i]);
            }

            int retc = (rets == null) ? 0 : rets.Length;
            // Asking for retc results makes Lua pad with nil or drop extras, so exactly retc
            // values sit on top afterwards; message handler 0 returns the error without a
            // traceback.
            var lua_status = lua_state.PCall(argc, retc, 0);
            if (lua_status != UniLua.ThreadStatus.LUA_OK)
            {
                // On failure the error value replaces the function and its arguments and is popped
                // after being read.
                error_text = lua_state.ToString(-1);
                lua_state.Pop(1);

                return false;
            }

            // The results occupy the top retc slots, e.g. with top 5 and retc 2 they are read from
            // indices 4 and 5.
            int retc_index = lua_state.GetTop() - retc + 1;
            for (int i = 0; i < retc; ++i)
            {
                rets[i] = CpLuaStackControl.ToValue(lua_state, retc_index + i, false);
            }
            lua_state.Pop(retc);

            error_text = string.Empty;
            return true;
        }

        public static bool CallResume(UniLua.ILuaState lua_state, out bool is_resume, out string error_text, object[] rets, object[] args)
        {
            return CallResume(lua_state, out is_resume, out error_text, rets, args, false);
        }

        public static bool CallResume(UniLua.ILuaState lua_state, out bool is_resume, out string error_text, object[] rets, object[] args, bool not_function_remove)
        {
            // A thread suspended at a yield needs no function on the stack; a new run does.
            if (lua_state.Status != UniLua.ThreadStatus.LUA_YIELD && lua_state.IsFunction(-1) == false)
            {
                if (not_function_remove == true)
                {
                    lua_state.Pop(1);
                }

                error_text = "Not function";
                is_resume = false;
                return false;
            }

            int argc = (args == null) ? 0 : args.Length;
            for (int i = 0; i < argc; ++i)
            {
                CpLuaStackControl.PushValue(lua_state, args[i]);
            }

            int retc = (rets == null) ? 0 : rets.Length;
            // The result of Resume is not used; the outcome is read from Status afterwards.
            lua_state.Resume(null, argc);

            // On an error the message is read from the top and left on the thread's stack.
            if (lua_state.Status != UniLua.ThreadStatus.LUA_OK && lua_state.Status != UniLua.ThreadStatus.LUA_YIELD)
            {
                error_text = lua_state.ToString(-1);
                is_resume = false;
                return false;
            }

            int full_stack_size = lua_state.GetTop();
            // Resume does not fix the result count, so up to retc values are taken from the top;
            // with one value on the stack and retc 3, rets[0] gets that value and rets[1] and
            // rets[2] get null.
            int retc_index = System.Math.Max(0, lua_state.GetTop() - retc);
            for (int i = 0; i < retc; ++i)
            {
                int rets_index = retc_index + i;
                if (rets_index < full_stack_size)
                {
                    rets[i] = CpLuaStackControl.ToValue(lua_state, rets_index + 1, false);
                }
                else
                {
                    rets[i] = null;
                }
            }

            error_text = string.Empty;
            // True when the thread yielded again and can be resumed, false when it ran to the end.
            is_resume = lua_state.Status == UniLua.ThreadStatus.LUA_YIELD;
            return true;
        }
    }
}

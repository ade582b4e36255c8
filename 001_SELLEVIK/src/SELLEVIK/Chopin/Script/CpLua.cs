/*
 * Wraps a UniLua state, or a named coroutine thread made from one, and forwards loading and calls
 * to CpLuaExecuter, keeping the error text of the most recent call. Create builds a main state
 * with the standard libraries and the module, thread and sandbox tables. CreateThread makes a
 * child wrapper whose thread is stored by name in the parent's thread table. Thread entries
 * released by finalizers are removed only when FlushDeletes runs, and CreateThread runs it before
 * adding a new thread. CallLuaResume keeps is_yield_ so that a suspended coroutine is continued
 * rather than started again.
 */
namespace SELLEVIK.Chopin.Script
{
    public class CpLua : ICpLua
    {
        /// <summary>
        /// The main state for objects from Create, or the coroutine thread for objects from
        /// CreateThread.
        /// </summary>
        private UniLua.ILuaState    lua_state_;

        /// <summary>
        /// Null for a main state, which is how DeleteThread knows there is no thread entry to
        /// remove.
        /// </summary>
        private UniLua.ILuaState    parent_state_;

        /// <summary>
        /// Set by CallLuaResume: true while the thread is suspended at a yield, so the next
        /// CallLuaResume resumes it without pushing a global.
        /// </summary>
        private bool                is_yield_;

        /// <summary>
        /// Key of this thread in the parent's thread table; creating a second thread with the same
        /// name replaces the entry, and deleting either wrapper clears whatever is stored under
        /// that name.
        /// </summary>
        private string              thread_name_;

        /// <summary>
        /// Overwritten through out parameters by every Do and Call method; empty after a successful
        /// call.
        /// </summary>
        private string              last_error_message_ = string.Empty;

        // Deletions that finalizers queue on the GC thread, run on the main thread by FlushDeletes
        private static readonly System.Collections.Generic.Queue<System.Action> pending_deletes_ =
            new System.Collections.Generic.Queue<System.Action>();

        private CpLua()
        {
        }

        public UniLua.ILuaState LuaState
        {
            get { return this.lua_state_; }
        }

        /// <summary>
        /// Reads and writes Lua globals through CpLuaStackControl, so a table read back may come
        /// out as a wrapped instance, a DictionaryTable or an object array.
        /// </summary>
        public object this[string name]
        {
            get
            {
                return CpLuaStackControl.GetGlobalValue(lua_state_, name);
            }

            set
            {
                CpLuaStackControl.SetGlobalValue(lua_state_, name, value);
            }
        }

        public string LastErrorMessage
        {
            get { return last_error_message_; }
        }

        public bool IsYield
        {
            get { return is_yield_; }
        }

        public int UsedStackSize
        {
            get { return ((UniLua.LuaState)lua_state_).Top.Index - 1; }
        }

        public int MaxStackSize
        {
            get { return ((UniLua.LuaState)lua_state_).Stack.Length; }
        }

        /// <summary>
        /// The finalizer runs on the GC thread, so the thread entry is only queued there and is
        /// removed from the parent state on the main thread by the next FlushDeletes.
        /// </summary>
        ~CpLua()
        {
            DeleteThread();
        }

        public static CpLua Create()
        {
            var lua_state = UniLua.LuaAPI.NewState();

            lua_state.L_OpenLibs();
            CpLuaModuleManager.RegisterModuleManager(lua_state);
            CpLuaThreadManager.RegisterThreadManager(lua_state);
            CpLuaSandboxManager.RegisterSandboxManager(lua_state);

            // The object has no parent state, so its finalizer queues nothing.
            return new CpLua { lua_state_ = lua_state };
        }

        public CpLua CreateThread(string name)
        {
            // Queued deletions run first, so a pending delete for the same name cannot run later
            // and remove the thread created here.
            FlushDeletes();

            // Returns null for an empty name or a missing thread table, and the wrapper then holds
            // a null state.
            var sub_thread = CpLuaThreadManager.CreateThread(lua_state_, name);

            var cp_lua = new CpLua();
            cp_lua.parent_state_ = lua_state_;
            cp_lua.lua_state_ = sub_thread;
            cp_lua.thread_name_ = name;

            return cp_lua;
        }

        private void DeleteThread()
        {
            if (parent_state_ == null)
            {
                return;
            }

            // Copied into locals so the queued action holds the values themselves rather than a
            // reference to this object.
            var parent_state = parent_state_;
            var thread_name = thread_name_;
            DeleteLater(() => CpLuaThreadManager.DeleteThread(parent_state, thread_name));
        }

        /// <summary>
        /// Queues a deletion from a finalizer, for the main thread's next FlushDeletes.
        /// </summary>
        internal static void DeleteLater(System.Action delete)
        {
            // Finalizers and the main thread both use the queue, so every access takes the same
            // lock.
            lock (pending_deletes_)
            {
                pending_deletes_.Enqueue(delete);
            }
        }

        internal static void FlushDeletes()
        {
            lock (pending_deletes_)
            {
                // Runs the deletions in the order they were queued; if one throws, the exception
                // leaves FlushDeletes and the remaining entries stay queued.
                while (pending_deletes_.Count > 0)
                {
                    pending_deletes_.Dequeue()();
                }
            }
        }

        public bool DoFile(string file_path, object[] rets)
        {
            // The loaded chunk gets no arguments, and the length of rets sets how many results are
            // requested.
            bool result = CpLuaExecuter.DoFile(lua_state_, file_path, out last_error_message_, rets, null);

            return result;
        }

        public bool DoString(string lua_code, object[] rets)
        {
            bool result = CpLuaExecuter.DoString(lua_state_, lua_code, out last_error_message_, rets, null);

            return result;
        }

        public bool DoBytes(byte[] lua_bytecode, object[] rets)
        {
            bool result = CpLuaExecuter.DoBytes(lua_state_, lua_bytecode, out last_error_message_, rets, null);

            return result;
        }

        public bool CallLuaFunction(string name, object[] rets, object[] args)
        {
            // Pushes the global's value; CallFunction then checks that it is a function before
            // calling it.
            lua_state_.GetGlobal(name);

            bool result = CpLuaExecuter.CallFunction(lua_state_, out last_error_message_, rets, args);

            return result;
        }

        public bool CallLuaResume(string name, object[] rets, object[] args)
        {
            // A suspended thread resumes from its yield point, so the global is pushed only when a
            // new run starts, and name is ignored otherwise.
            if (is_yield_ == false)
            {
                lua_state_.GetGlobal(name);
            }
            
            bool result = CpLuaExecuter.CallResume(lua_state_, out is_yield_, out last_error_message_, rets, args);

            return result;
        }
    }
}

/*
 * Unity component that creates the main Lua state in Awake and hands out threads and sandboxes
 * derived from it, each named from a running counter. Awake also grows the stack to the serialized
 * size and throws if that fails. The logging helpers write only in debug builds. A file loader
 * that opens Lua sources under a directory is defined here as well.
 */
using UnityEngine;
using System;
using System.IO;
using UniLua;

namespace SELLEVIK.Chopin.Script
{
    [AddComponentMenu("Chopin/基本/スクリプトエンジン")]
    public class CpScriptEngine : MonoBehaviour
    {
        #region data mamber
        CpLua main_thread_;
        /// <summary>
        /// Both counters start at 0, so the first thread is named "0" and the next "1"; threads and
        /// sandboxes count separately, so a thread and a sandbox can share a name.
        /// </summary>
        ulong thread_counter_;
        ulong sandbox_counter_;

        [SerializeField]
        string editor_script_root_ = "Lua";

        [SerializeField]
        int max_stack_size_ = 512;

        #endregion
        #region Property

        public int UsedMainStackSize
        {
            get { return main_thread_.UsedStackSize; }
        }

        public int MaxMainStackSize
        {
            get { return main_thread_.MaxStackSize; }
        }

        #endregion

        void Awake()
        {
            // メインスレッドを作成
            main_thread_ = CpLua.Create();

            // スタックサイズを変更
            if (!main_thread_.LuaState.CheckStack(max_stack_size_))
            {
                throw new Exception("Script engine exception : Not allocate stack.");
            }
        }

        /// <summary>
        /// メインスレッドから派生したスレッドへの参照を取得します。
        /// </summary>
        /// <returns>メインスレッドから派生したスレッド</returns>
        public CpLua GetNewThread()
        {
            CpLua result = main_thread_.CreateThread(thread_counter_.ToString());
            thread_counter_++;
            return result;
        }

        public CpLuaSandbox GetNewSandbox()
        {
            CpLuaSandbox result = CpLuaSandbox.Create(main_thread_, sandbox_counter_.ToString());
            sandbox_counter_++;
            return result;
        }

        public void DumpSandbox(CpLuaSandbox sandbox)
        {
            // GetSandbox leaves one value on the owner's stack for the dump, and the Pop
            // afterwards removes it so the stack returns to its earlier size.
            CpLuaSandboxManager.GetSandbox(sandbox.OwnerThread.LuaState, sandbox.Name);
            Log(CpLuaDebug.DumpTable(sandbox.OwnerThread.LuaState));
            sandbox.OwnerThread.LuaState.Pop(1);
        }

        public void Log(string log_text)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log(log_text);
            }
        }

        public void LogError(string log_text)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogError(log_text);
            }
        }
    }

    internal class CpDefaultLuaFileLoader : ICpLuaFileLoader
    {
        string dir_path_ = string.Empty;

        public CpDefaultLuaFileLoader(string dir_path)
        {
            dir_path_ = dir_path;
        }

        public Stream OpenFile(string file_name)
        {
            // For example, directory "Lua" and file "main.lua" give "Lua/main.lua"; no separators
            // are normalised.
            string file_path = string.Format("{0}/{1}", dir_path_, file_name);
            // The caller owns the returned stream; FileMode.Open throws if the file is missing, so
            // Readable can be checked first.
            return new FileStream(file_path, FileMode.Open, FileAccess.Read);
        }

        public bool Readable(string file_name)
        {
            string file_path = string.Format("{0}/{1}", dir_path_, file_name);
            return File.Exists(file_path);
        }
    }
}

/*
 * Finds every loaded class that implements ICpLuaModule by reflection, creates an instance of each
 * and indexes them both by Lua module name and by the C# type they wrap. RegisterModuleManager
 * appends SearchModuleFunction to Lua's package.searchers, so require can fall back to these
 * modules. The searcher returns LoadModuleFunction together with the module as light userdata, and
 * require then calls that loader, which opens the module's library. Both GetModule overloads build
 * the tables on first use.
 */
using UnityEngine;
using System.Reflection;
using System;
using UniLua;
using System.Collections.Generic;

namespace SELLEVIK.Chopin.Script
{
    /// <summary>
    /// 公開するモジュール情報の管理を行います。
    /// </summary>
    static class CpLuaModuleManager
    {
        /// <summary>
        /// SetupLuaModule rebuilds both tables together; each module appears once in each table.
        /// </summary>
        static Dictionary<string, ICpLuaModule> name_module_table_ = null;
        static Dictionary<Type, ICpLuaModule> original_type_module_table_;

        /// <summary>
        /// Luaステートにモジュールマネージャを登録します。
        /// </summary>
        /// <param name="lua_state">登録するLuaステート</param>
        public static void RegisterModuleManager(ILuaState lua_state)
        {
            if (lua_state == null)
            {
                return;
            }

            // モジュールを調査
            if (name_module_table_ == null || original_type_module_table_ == null)
            {
                // Assemblies are scanned only on the first registration; later calls reuse the
                // tables.
                SetupLuaModule();
            }

            // テーブルのキーにCSharpコールバックを追加
            //   package.searchers に C#で定義したモジュールを探す関数を追加する
            int top_index = lua_state.GetTop();
            lua_state.GetGlobal("package");
            lua_state.GetField(-1, "searchers");
            int length = lua_state.RawLen(-1);
            lua_state.PushCSharpFunction(new CSharpFunctionDelegate(SearchModuleFunction));
            // RawLen gives the current number of searchers, so length + 1 appends this one after
            // them; with four present, for example, it becomes entry 5 and is tried last.
            lua_state.RawSetI(-2, length + 1);
            
            // テーブルから戻す
            lua_state.SetTop(top_index);
        }

        /// <summary>
        /// C#で定義したモジュールを探す関数
        /// </summary>
        /// <param name="lua_state">Luaステート</param>
        /// <returns>関数の戻り値</returns>
        static private int SearchModuleFunction(ILuaState lua_state)
        {
            if (lua_state == null)
            {
                return 1;
            }

            // モジュールを探す
            string module_name = lua_state.ToString(1);
            // The arguments are cleared so the values pushed below are the only entries on the
            // stack.
            lua_state.SetTop(0); // clear all
            ICpLuaModule module = GetModule(module_name);
            if(module == null)
            {
                // A single nil means no module is registered under this name.
                lua_state.PushNil();
                return 1;
            }

            lua_state.PushCSharpFunction(new CSharpFunctionDelegate(LoadModuleFunction));
            // require passes this second value to the loader as its second argument, which is why
            // LoadModuleFunction reads index 2.
            lua_state.PushLightUserData(module);
            return 2;
        }

        /// <summary>
        /// モジュールをロードする関数
        /// </summary>
        /// <param name="lua_state">Luaステート</param>
        /// <returns>関数の戻り値</returns>
        static private int LoadModuleFunction(ILuaState lua_state)
        {
            if (lua_state == null)
            {
                return 0;
            }

            // Index 1 holds the module name and index 2 the light userdata pushed by the searcher.
            ICpLuaModule module = lua_state.ToObject(2) as ICpLuaModule;
            lua_state.SetTop(0);
            // The number OpenLib returns is the loader's count of results.
            return module.OpenLib(lua_state);
        }

        public static void SetupLuaModule()
        {
            // Any earlier tables are dropped, so calling this again rebuilds them from the
            // assemblies currently loaded.
            if (name_module_table_ != null)
            {
                name_module_table_.Clear();
                name_module_table_ = null;
            }

            if (original_type_module_table_ != null)
            {
                original_type_module_table_.Clear();
                original_type_module_table_ = null;
            }

            name_module_table_ = new Dictionary<string, ICpLuaModule>();
            original_type_module_table_ = new Dictionary<Type, ICpLuaModule>();

            // LuaModuleを持つクラスのリストを作る
            Type interface_type = typeof(ICpLuaModule);

            // アセンブリからモジュールを探す
            Assembly[] assemblys = AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < assemblys.Length; ++i)
            {
                Type[] types = assemblys[i].GetTypes();
                for (int j = 0; j < types.Length; ++j)
                {
                    // クラスでないか、モジュールでない場合はスキップ
                    if (!types[j].IsClass || !interface_type.IsAssignableFrom(types[j]))
                    {
                        continue;
                    }

                    // Activator.CreateInstance needs a parameterless constructor on each module
                    // class.
                    ICpLuaModule module = Activator.CreateInstance(types[j]) as ICpLuaModule;
                    // Add throws on a repeated Name or OriginalType, so both must be unique across
                    // all modules.
                    name_module_table_.Add(module.Name, module);
                    original_type_module_table_.Add(module.OriginalType, module);
                }
            }
        }

        public static ICpLuaModule GetModule(string module_name)
        {
            // Only this table is checked, because SetupLuaModule always builds both together.
            if (original_type_module_table_ == null)
            {
                SetupLuaModule();
            }

            ICpLuaModule result;
            if (!name_module_table_.TryGetValue(module_name, out result))
            {
                return null;
            }

            return result;
        }

        public static ICpLuaModule GetModule(Type original_type)
        {
            if (original_type == null)
            {
                return null;
            }

            if (original_type_module_table_ == null)
            {
                SetupLuaModule();
            }

            ICpLuaModule result;
            if (!original_type_module_table_.TryGetValue(original_type, out result))
            {
                return null;
            }

            return result;
        }
    }
}

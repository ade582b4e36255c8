/*
 * Class-level attribute that marks types exposed to Lua and can carry a module name; the
 * parameterless constructor and the field default both leave the name empty, and each class may
 * carry it once.
 */
using UnityEngine;
using System;

namespace SELLEVIK.Chopin.Script
{
    /// <summary>
    /// Lua に公開するクラスに付ける属性。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class CpLuaClassAttribute : System.Attribute
    {
        string module_name_ = string.Empty;

        public string ModuleName
        {
            get { return module_name_; }
        }

        public CpLuaClassAttribute()
        {
            module_name_ = string.Empty;
        }

        public CpLuaClassAttribute(string module_name)
        {
            module_name_ = module_name;
        }
    }

}

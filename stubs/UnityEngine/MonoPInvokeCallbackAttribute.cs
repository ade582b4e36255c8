// Stand-in for the Unity engine's AOT.MonoPInvokeCallbackAttribute: marks a method that native code calls back; nothing to do on .NET.
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}

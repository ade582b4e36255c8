// Part of the engine stand-in (no Unity type): the named children a prefab held, read from its script's own code: each constant path the script finds under its own object (transform.Find("wrap/Title")), with the component it then asks of that child (.GetComponent<UILabel>()).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    internal static class PrefabPaths
    {
        static readonly Dictionary<Type, Dictionary<string, Type>> s_byType = new Dictionary<Type, Dictionary<string, Type>>();

        // Adds the children the script of c finds by path (blank, as its other placeholders), each with the component asked of it.
        internal static void Build(Component c)
        {
            foreach (KeyValuePair<string, Type> path in For(c.GetType()))
            {
                Transform t = c.transform;
                foreach (string part in path.Key.Split('/', StringSplitOptions.RemoveEmptyEntries))
                {
                    Transform next = t.Find(part);
                    if (next == null)
                    {
                        GameObject child = new GameObject(part, c.gameObject.m_isAsset);
                        child.transform.SetParent(t, false);
                        next = child.transform;
                    }
                    t = next;
                }
                if (path.Value != null && t != c.transform && t.GetComponent(path.Value) == null)
                {
                    t.gameObject.AddComponent(path.Value);
                }
            }
        }

        static Dictionary<string, Type> For(Type type)
        {
            Dictionary<string, Type> paths;
            if (!s_byType.TryGetValue(type, out paths))
            {
                paths = new Dictionary<string, Type>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
                {
                    Scan(t, paths);
                }
                s_byType[type] = paths;
            }
            return paths;
        }

        static void Scan(Type type, Dictionary<string, Type> paths)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (MethodInfo m in type.GetMethods(all))
            {
                byte[] il;
                try
                {
                    MethodBody body = m.GetMethodBody();
                    il = body == null ? null : body.GetILAsByteArray();
                }
                catch (Exception)
                {
                    il = null;
                }
                if (il != null)
                {
                    ScanBody(m, il, paths);
                }
            }
            foreach (Type nested in type.GetNestedTypes(all))
            {
                Scan(nested, paths);
            }
        }

        // Finds "ldarg.0 (ldfld <>4__this); call get_transform; ldstr PATH; call Find" and a "call GetComponent<T>" right after.
        static void ScanBody(MethodBase method, byte[] il, Dictionary<string, Type> paths)
        {
            int selfEnd = -1;
            int transformEnd = -1;
            int pathEnd = -1;
            int foundEnd = -1;
            string path = null;
            int pos = 0;
            while (pos < il.Length)
            {
                int start = pos;
                short value = il[pos++];
                if (value == 0xFE && pos < il.Length)
                {
                    value = (short)(0xFE00 | il[pos++]);
                }
                OpCode op;
                if (!ArrayLengths.s_opcodes.TryGetValue(value, out op))
                {
                    return;
                }
                int operand = pos;
                pos += ArrayLengths.OperandSize(op, il, pos);
                bool call = op == OpCodes.Call || op == OpCodes.Callvirt;
                if (op == OpCodes.Ldarg_0 && !method.IsStatic)
                {
                    selfEnd = pos;
                }
                else if (op == OpCodes.Ldfld && start == selfEnd && IsThisField(method, BitConverter.ToInt32(il, operand)))
                {
                    selfEnd = pos;
                }
                else if (call && start == selfEnd && Called(method, il, operand, "get_transform") != null)
                {
                    transformEnd = pos;
                }
                else if (op == OpCodes.Ldstr && start == transformEnd)
                {
                    path = Resolve(method, BitConverter.ToInt32(il, operand));
                    pathEnd = pos;
                }
                else if (call && start == pathEnd && path != null)
                {
                    MethodBase find = Called(method, il, operand, "Find") ?? Called(method, il, operand, "FindChild");
                    if (find != null && find.DeclaringType == typeof(Transform))
                    {
                        foundEnd = pos;
                        if (!paths.ContainsKey(path))
                        {
                            paths[path] = null;
                        }
                    }
                }
                else if (call && start == foundEnd)
                {
                    MethodBase get = Called(method, il, operand, "GetComponent");
                    if (get != null && get.IsGenericMethod && typeof(Component).IsAssignableFrom(get.GetGenericArguments()[0]) && !get.GetGenericArguments()[0].IsAbstract)
                    {
                        paths[path] = get.GetGenericArguments()[0];
                    }
                }
            }
        }

        static bool IsThisField(MethodBase method, int token)
        {
            try
            {
                FieldInfo f = method.Module.ResolveField(token, Args(method.DeclaringType), method.IsGenericMethod ? method.GetGenericArguments() : null);
                return f != null && f.Name.EndsWith("__this", StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        static MethodBase Called(MethodBase method, byte[] il, int operand, string name)
        {
            try
            {
                MethodBase called = method.Module.ResolveMethod(BitConverter.ToInt32(il, operand), Args(method.DeclaringType), method.IsGenericMethod ? method.GetGenericArguments() : null);
                return called != null && called.Name == name ? called : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        static string Resolve(MethodBase method, int token)
        {
            try
            {
                return method.Module.ResolveString(token);
            }
            catch (Exception)
            {
                return null;
            }
        }

        static Type[] Args(Type type)
        {
            return type != null && type.IsGenericType ? type.GetGenericArguments() : null;
        }
    }
}

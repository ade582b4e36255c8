// Part of the engine stand-in (no Unity type): what a prefab held, read from its script's own code: the components the script asks of its own object (GetComponent<UIWidget>(), or its shortcut: animation), and the
// named children: each constant path the script finds under its own object (transform.Find("wrap/Title"), or a path under a child it found so and keeps in a variable), with the
// component it then asks of that child (.GetComponent<UILabel>(), at once or from the variable that keeps the child or its gameObject).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for the children and components a Unity prefab would bring from its saved data, by
    /// inferring them from the script's method bodies. Build asks For, which scans the type, its
    /// base types up to MonoBehaviour or the engine's own assembly, and their nested types, and
    /// caches the result per type in s_byType. In ScanBody, a later step of a pattern counts only
    /// when its instruction starts at the recorded end of the step before. Build adds the missing
    /// "|" components to the script's object and creates placeholder objects for missing path
    /// segments. Children the code never finds by a constant string are never created, unlike in
    /// Unity.
    /// </summary>
    internal static class PrefabPaths
    {
        static readonly Dictionary<Type, Dictionary<string, Type>> s_byType = new Dictionary<Type, Dictionary<string, Type>>();

        // Adds the components the script of c asks of its own object (the path "") and the children it finds by path (blank, as its other placeholders), each with the component asked of it.
        internal static void Build(Component c)
        {
            foreach (KeyValuePair<string, Type> path in For(c.GetType()))
            {
                if (path.Key.StartsWith("|", StringComparison.Ordinal))
                {
                    if (c.gameObject.FindComponent(path.Value) == null)
                    {
                        c.gameObject.AddComponent(path.Value, true);
                    }
                    continue;
                }
                Transform t = c.transform;
                foreach (string part in path.Key.Split('/', StringSplitOptions.RemoveEmptyEntries))
                {
                    Transform next = t.Find(part);
                    if (next == null)
                    {
                        GameObject child = new GameObject(part, c.gameObject.m_isAsset);
                        child.m_placeholder = true;
                        child.transform.SetParent(t, false);
                        next = child.transform;
                    }
                    t = next;
                }
                if (path.Value != null && t != c.transform && t.GetComponent(path.Value) == null)
                {
                    t.gameObject.AddComponent(path.Value, true);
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

        // Finds "ldarg.0 (ldfld <>4__this); call get_transform; ldstr PATH; call Find" (then maybe "call get_gameObject") and a "call GetComponent<T>" right after, a found
        // child kept in a local ("stloc N"; one local may keep several, found in turn), found under again ("ldloc N; ldstr PATH; call Find": under each) or asked for a component
        // ("ldloc N; call GetComponent<T>"), and "ldarg.0 (ldfld <>4__this) (call get_gameObject); call GetComponent<T>" or a component shortcut of Component or GameObject
        // ("call get_animation") (kept under "|T").
        static void ScanBody(MethodBase method, byte[] il, Dictionary<string, Type> paths)
        {
            int selfEnd = -1;
            int gameObjectEnd = -1;
            int transformEnd = -1;
            int pathEnd = -1;
            int foundEnd = -1;
            List<string> path = null;
            List<string> under = null;
            Dictionary<int, List<string>> locals = new Dictionary<int, List<string>>();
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
                    under = null;
                }
                else if (call && start == selfEnd && Called(method, il, operand, "get_gameObject") != null)
                {
                    gameObjectEnd = pos;
                }
                else if (call && (start == selfEnd || start == gameObjectEnd))
                {
                    MethodBase get = Called(method, il, operand, "GetComponent");
                    Type asked = get != null && get.IsGenericMethod ? get.GetGenericArguments()[0] : null;
                    MethodInfo shortcut = Called(method, il, operand, null) as MethodInfo;
                    if (asked == null && shortcut != null && shortcut.Name.StartsWith("get_", StringComparison.Ordinal) && (shortcut.DeclaringType == typeof(Component) || shortcut.DeclaringType == typeof(GameObject)))
                    {
                        asked = shortcut.ReturnType;
                    }
                    if (asked != null && !asked.IsGenericParameter && typeof(Component).IsAssignableFrom(asked) && !asked.IsAbstract && asked != typeof(Transform))
                    {
                        paths["|" + asked.FullName] = asked;
                    }
                }
                else if (Local(op, il, operand) >= 0 && start == foundEnd && path != null && IsStore(op))
                {
                    List<string> kept;
                    if (!locals.TryGetValue(Local(op, il, operand), out kept))
                    {
                        kept = locals[Local(op, il, operand)] = new List<string>();
                    }
                    kept.AddRange(path);
                }
                else if (Local(op, il, operand) >= 0 && !IsStore(op) && locals.ContainsKey(Local(op, il, operand)))
                {
                    transformEnd = pos;
                    under = locals[Local(op, il, operand)];
                    foundEnd = pos;
                    path = under;
                }
                else if (op == OpCodes.Ldstr && start == transformEnd)
                {
                    string found = Resolve(method, BitConverter.ToInt32(il, operand));
                    path = found == null ? null : under == null ? new List<string> { found } : under.ConvertAll(u => u + "/" + found);
                    pathEnd = pos;
                }
                else if (call && start == pathEnd && path != null)
                {
                    MethodBase find = Called(method, il, operand, "Find") ?? Called(method, il, operand, "FindChild");
                    if (find != null && find.DeclaringType == typeof(Transform))
                    {
                        foundEnd = pos;
                        foreach (string p in path)
                        {
                            if (!paths.ContainsKey(p))
                            {
                                paths[p] = null;
                            }
                        }
                    }
                }
                else if (call && start == foundEnd && Called(method, il, operand, "get_gameObject") != null)
                {
                    foundEnd = pos;
                }
                else if (call && start == foundEnd)
                {
                    MethodBase get = Called(method, il, operand, "GetComponent");
                    if (get != null && get.IsGenericMethod && typeof(Component).IsAssignableFrom(get.GetGenericArguments()[0]) && !get.GetGenericArguments()[0].IsAbstract)
                    {
                        foreach (string p in path)
                        {
                            paths[p] = get.GetGenericArguments()[0];
                        }
                    }
                }
            }
        }

        static bool IsStore(OpCode op)
        {
            return op == OpCodes.Stloc_0 || op == OpCodes.Stloc_1 || op == OpCodes.Stloc_2 || op == OpCodes.Stloc_3 || op == OpCodes.Stloc_S || op == OpCodes.Stloc;
        }

        // The local a stloc or ldloc names, or -1.
        static int Local(OpCode op, byte[] il, int operand)
        {
            if (op == OpCodes.Stloc_0 || op == OpCodes.Ldloc_0) return 0;
            if (op == OpCodes.Stloc_1 || op == OpCodes.Ldloc_1) return 1;
            if (op == OpCodes.Stloc_2 || op == OpCodes.Ldloc_2) return 2;
            if (op == OpCodes.Stloc_3 || op == OpCodes.Ldloc_3) return 3;
            if (op == OpCodes.Stloc_S || op == OpCodes.Ldloc_S) return il[operand];
            if (op == OpCodes.Stloc || op == OpCodes.Ldloc) return BitConverter.ToUInt16(il, operand);
            return -1;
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
                return called != null && (name == null || called.Name == name) ? called : null;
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

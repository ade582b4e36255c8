// Part of the engine stand-in (no Unity type): Instantiate's copy of an object tree, its components and their serialized fields, with references inside the tree pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        class RefComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object x, Object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(Object o) { return RuntimeHelpers.GetHashCode(o); }
        }

        const int MaxDepth = 8;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? comp.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefComparer());
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CopyTree(source, map, pairs);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (parent != null)
            {
                clone.transform.SetParent(parent, worldPositionStays);
            }
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation.Value;
            }
            List<GameObject> all = new List<GameObject>();
            foreach (Object o in map.Values)
            {
                if (o is GameObject)
                {
                    ((GameObject)o).m_isAsset = false;
                }
            }
            Engine.ActivateTree(clone);
            return go != null ? (Object)clone : map[comp];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject clone = new GameObject(source.name, true);
            clone.m_activeSelf = source.m_activeSelf;
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.m_placeholder = source.m_placeholder;
            map[source] = clone;
            Transform st = source.transform;
            Transform ct = clone.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            map[st] = ct;
            foreach (Component c in source.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                Component cc = Engine.CreateComponent(c.GetType());
                cc.m_gameObject = clone;
                clone.m_components.Add(cc);
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)cc).m_enabled = b.m_enabled;
                }
                Engine.ComponentAdded(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in st.m_children)
            {
                if (child.m_destroyed)
                {
                    continue;
                }
                GameObject cchild = CopyTree(child.gameObject, map, pairs);
                cchild.transform.m_parent = ct;
                ct.m_children.Add(cchild.transform);
            }
            return clone;
        }

        static bool Copied(FieldInfo f, bool engineType)
        {
            if (f.IsStatic || f.IsLiteral || f.IsNotSerialized)
            {
                return false;
            }
            return engineType || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType));
        }

        // The field types the engine serializes; others keep what the new component's constructor gave them.
        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !IsFrameworkType(t);
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Copied(f, engineType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null in the copy, whereas Unity's Instantiate goes through its
            // serializer, which gives a null array, list or serializable class field a new empty
            // or default instance in the clone; and past MaxDepth levels of nesting a value is
            // passed on as the same reference, so original and clone share it where Unity copies
            // nested serializable data by value.
            if (value == null || depth > MaxDepth)
            {
                return value;
            }
            Object obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                if (array.Rank == 1)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                    }
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, depth + 1));
                }
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType && !IsFrameworkType(type))
            {
                // The copy keeps the value's runtime type, whereas Unity serializes a plain field
                // by its declared type, so a derived-class instance comes back in the clone as the
                // base class without its extra fields.
                object copy = MemberwiseCopy(value);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsStatic && !f.IsLiteral && !f.IsNotSerialized)
                        {
                            f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                        }
                    }
                }
                return copy;
            }
            return value;
        }

        // A .NET library type (Hashtable, Dictionary ...) is not one the engine serializes.
        internal static bool IsFrameworkType(Type type)
        {
            string assembly = type.Assembly.GetName().Name;
            return type.Assembly == typeof(object).Assembly || assembly.StartsWith("System") || assembly == "netstandard";
        }

        static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object MemberwiseCopy(object value)
        {
            return s_memberwiseClone.Invoke(value, null);
        }
    }
}

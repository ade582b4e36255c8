// Part of the engine stand-in (no Unity type): a placeholder (an object a prefab's serialized field stands for, or one of its copies) holds what its script looks for in it: a child it finds by name, a component it gets from it, made blank as the other placeholders when first asked for.
using System;

namespace UnityEngine
{
    internal static class Placeholders
    {
        internal static Transform GrowChild(Transform parent, string name)
        {
            GameObject child = new GameObject(name, parent.gameObject.m_isAsset);
            child.m_placeholder = true;
            child.transform.SetParent(parent, false);
            return child.transform;
        }

        internal static Component Grow(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.IsGenericTypeDefinition
                || type == typeof(Transform) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
            {
                return null;
            }
            // The engine's 2D collider is abstract: a blank one is its plainest kind, a box.
            return go.AddComponent(type == typeof(Collider2D) ? typeof(BoxCollider2D) : type, true);
        }
    }
}

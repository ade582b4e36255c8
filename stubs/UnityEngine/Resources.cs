// Stand-in for the Unity engine's Resources: loads files under EngineHost.DataPath/Resources (an untyped load gives the file's own type: a sound file is a blank audio clip, another file a TextAsset); prefabs named after a component class are built from that class, data assets (ScriptableObject) are read from their JSON file, art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        internal static string Root
        {
            get { return Path.Combine(EngineHost.DataPath, "Resources"); }
        }

        internal static void ClearCache()
        {
            s_cache.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            string key = systemTypeInstance.FullName + "|" + path;
            Object cached;
            if (s_cache.TryGetValue(key, out cached) && cached != null)
            {
                return cached;
            }
            Object result = Assets.LoadFrom(Root, path, systemTypeInstance);
            if (result != null)
            {
                s_cache[key] = result;
            }
            return result;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            List<T> result = new List<T>();
            foreach (Object o in all)
            {
                if (o is T)
                {
                    result.Add((T)o);
                }
            }
            return result.ToArray();
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> result = new List<Object>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
                    int dot = rel.LastIndexOf('.');
                    Object o = Load(dot > rel.LastIndexOf('/') ? rel.Substring(0, dot) : rel, systemTypeInstance);
                    if (o != null)
                    {
                        result.Add(o);
                    }
                }
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest();
            // The load finishes before the request is returned, so asset is set at once; in Unity
            // it may still be null until the request is done.
            request.m_asset = Load(path, type);
            return request;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            string path = assetPath;
            int dot = path.LastIndexOf('.');
            if (dot > path.LastIndexOf('/'))
            {
                path = path.Substring(0, dot);
            }
            return Load(path, type);
        }

        /// <summary>
        /// Empty body: the asset stays loaded and cached, while Unity unloads it.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        /// <summary>
        /// Unloads nothing and returns a new operation; Unity frees assets that are no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }
}

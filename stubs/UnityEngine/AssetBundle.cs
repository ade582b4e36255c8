// Stand-in for the Unity engine's AssetBundle: a bundle is a zip archive (or a folder) whose entries are its assets by name; a relative path is looked up under EngineHost.DataPath/AssetBundles.
// A text or data entry loads as a TextAsset, a data asset (ScriptableObject) from its JSON entry; prefabs and art the bundle does not hold are blank placeholders, as with Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        [NonSerialized] Dictionary<string, byte[]> m_entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        [NonSerialized] List<string> m_names = new List<string>();

        internal static string Root
        {
            get { return Path.Combine(EngineHost.DataPath, "AssetBundles"); }
        }

        public Object mainAsset
        {
            get { return m_names.Count > 0 ? Load(m_names[0]) : null; }
        }

        public static AssetBundle CreateFromFile(string path)
        {
            return LoadFromFile(path);
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (path == null)
            {
                return null;
            }
            string full = Path.IsPathRooted(path) ? path : Path.Combine(Root, path);
            if (Directory.Exists(full))
            {
                AssetBundle bundle = new AssetBundle();
                bundle.name = Path.GetFileName(full);
                foreach (string file in Directory.GetFiles(full, "*", SearchOption.AllDirectories))
                {
                    bundle.Add(Path.GetRelativePath(full, file).Replace('\\', '/'), File.ReadAllBytes(file));
                }
                return bundle;
            }
            if (!File.Exists(full))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return FromBytes(File.ReadAllBytes(full), Path.GetFileNameWithoutExtension(full));
        }

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
        {
            return LoadFromMemory(binary);
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            return binary == null ? null : FromBytes(binary, "");
        }

        static AssetBundle FromBytes(byte[] data, string name)
        {
            AssetBundle bundle = new AssetBundle();
            bundle.name = name;
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/"))
                        {
                            continue;
                        }
                        MemoryStream m = new MemoryStream();
                        using (Stream s = e.Open())
                        {
                            s.CopyTo(m);
                        }
                        bundle.Add(e.FullName, m.ToArray());
                    }
                }
            }
            catch (InvalidDataException)
            {
                // Bytes that are not a zip archive become a single entry under the bundle's name
                // (empty from LoadFromMemory), where Unity gives null for data it cannot read as a
                // bundle.
                bundle.Add(name, data);
            }
            return bundle;
        }

        void Add(string path, byte[] data)
        {
            m_names.Add(path);
            m_entries[path] = data;
            string bare = StripExtension(Path.GetFileName(path));
            if (!m_entries.ContainsKey(bare))
            {
                m_entries[bare] = data;
            }
            string noExt = StripExtension(path);
            if (!m_entries.ContainsKey(noExt))
            {
                m_entries[noExt] = data;
            }
        }

        static string StripExtension(string path)
        {
            int dot = path.LastIndexOf('.');
            return dot > path.LastIndexOf('/') ? path.Substring(0, dot) : path;
        }

        public bool Contains(string name)
        {
            return name != null && m_entries.ContainsKey(name);
        }

        public Object Load(string name)
        {
            return Load(name, typeof(Object));
        }

        public Object Load(string name, Type type)
        {
            if (name == null)
            {
                return null;
            }
            if (type == null)
            {
                type = typeof(Object);
            }
            byte[] data;
            string key = m_entries.ContainsKey(name) ? name : Path.GetFileName(name);
            // Any entry the bundle holds loads as a TextAsset of its raw bytes for an untyped or
            // TextAsset load, where Unity gives the asset's imported type.
            if (m_entries.TryGetValue(key, out data) && (type == typeof(Object) || type == typeof(TextAsset)))
            {
                return new TextAsset(StripExtension(Path.GetFileName(key)), data);
            }
            if (data != null && typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return Assets.LoadData(type, StripExtension(Path.GetFileName(key)), data);
            }
            return Assets.LoadFrom(null, name, type);
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return Load(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name)
        {
            return Load(name, typeof(Object));
        }

        public Object LoadAsset(string name, Type type)
        {
            return Load(name, type);
        }

        public AssetBundleRequest LoadAsync(string name, Type type)
        {
            AssetBundleRequest request = new AssetBundleRequest();
            // The asset is loaded before the request is handed back, not over later frames as in
            // Unity.
            request.m_asset = Load(name, type);
            return request;
        }

        public Object[] LoadAll()
        {
            return LoadAll(typeof(Object));
        }

        public Object[] LoadAll(Type type)
        {
            List<Object> result = new List<Object>();
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (string n in m_names)
                {
                    result.Add(new TextAsset(StripExtension(Path.GetFileName(n)), m_entries[n]));
                }
            }
            return result.ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // The argument is ignored and objects already loaded stay as they were, while Unity
            // given true destroys them too.
            m_entries.Clear();
            m_names.Clear();
            m_destroyed = true;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_asset;

        public Object asset
        {
            get { return m_asset; }
        }
    }
}

// Stand-in for UnityEngine.Resources, TextAsset, AssetBundle (a zip archive of named assets) and Caching: text assets are read from a folder on disk that the host
// sets (Resources.Root) or that its Provider hook supplies; a ScriptableObject is filled from a JSON file of its fields there; art that is missing comes back
// as a blank placeholder object of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text => Encoding.UTF8.GetString(m_Bytes);
        public byte[] bytes => m_Bytes;
        public override string ToString() => text;
    }

    public static class Resources
    {
        static string s_Root;
        /// <summary>Folder that Resources.Load reads from (default: EngineLoop.DataRoot/Resources).</summary>
        public static string Root { get => s_Root ?? Path.Combine(EngineLoop.DataRoot, "Resources"); set => s_Root = value; }
        /// <summary>Host hook asked first for any asset (path, asked type); null lets the folder / placeholder rules apply.</summary>
        public static Func<string, Type, Object> Provider;
        static readonly string[] s_TextExt = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt", "" };
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();

        static string FindFile(string path)
        {
            var basePath = Path.Combine(Root, path.Replace('\\', '/'));
            foreach (var ext in s_TextExt) { var f = basePath + ext; if (File.Exists(f)) return f; }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue((path, type), out var cached) && cached) return cached;
                return s_Cache[(path, type)] = LoadNew(path, type);
            }
        }

        static Object LoadNew(string path, Type type)
        {
            var provided = Provider?.Invoke(path, type);
            if (provided != null) return provided;
            // a component type is the component on the prefab at that path, as Unity loads it
            if (typeof(Component).IsAssignableFrom(type) && s_Cache.TryGetValue((path, typeof(GameObject)), out var prefab)
                && prefab is GameObject prefabObject && prefabObject.GetComponent(type) is Component onPrefab && onPrefab)
                return onPrefab;
            var name = Path.GetFileName(path);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                var file = FindFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = name };
                if (type == typeof(TextAsset)) return null;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // a ScriptableObject asset comes from a JSON file of its fields when the folder has one
                var so = ScriptableObject.CreateInstance(type);
                so.name = name;
                var file = FindFile(path);
                if (file != null)
                {
                    try { JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so); }
                    catch (Exception e) { Debug.LogWarning($"Resources: {path}: {e.Message}"); }
                }
                return so;
            }
            // Unity's Resources.Load gives null when nothing exists at the path, but this stub
            // gives a blank object for every other type that can be built, so a null check after
            // Load will not catch missing art.
            return Placeholder(type, name);
        }

        /// <summary>A blank object of the asked type (a prefab is an inactive-asset GameObject; a component type comes on one).</summary>
        internal static Object Placeholder(Type type, string name)
        {
            if (type == typeof(Object) || type == typeof(GameObject)) return new GameObject(name, true);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var go = new GameObject(name, true);
                return go.AddComponent(type);
            }
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            var o = (Object)Activator.CreateInstance(type);
            o.name = name;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).OfType<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type type)
        {
            var dir = Path.Combine(Root, path ?? "");
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta"))
                .Select(f => Load(Path.Combine(path ?? "", Path.GetFileNameWithoutExtension(f)), type)).Where(o => o != null).ToArray();
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The asset is loaded at once, before the request is returned, unlike Unity, which
            // loads in the background; only the completion is deferred to a later frame through
            // EngineLoop.Post.
            var r = new ResourceRequest { m_Asset = Load(path, type) };
            EngineLoop.Post(r.Complete);
            return r;
        }
        public static void UnloadAsset(Object asset) { lock (s_Cache) foreach (var k in s_Cache.Where(p => ReferenceEquals(p.Value, asset)).Select(p => p.Key).ToArray()) s_Cache.Remove(k); }
        /// <summary>
        /// This completes at once and frees nothing, unlike Unity: the load cache keeps every asset
        /// until UnloadAsset removes it.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
    }

    /// <summary>A bundle is read as a plain zip archive of named assets; text assets come from its entries, other art is a placeholder.</summary>
    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? Read(File.ReadAllBytes(path), Path.GetFileName(path)) : null;
        public static AssetBundle LoadFromMemory(byte[] binary) => binary == null ? null : Read(binary, null);
        static AssetBundle Read(byte[] binary, string name)
        {
            var bundle = new AssetBundle { name = name };
            try
            {
                using (var zip = new System.IO.Compression.ZipArchive(new MemoryStream(binary), System.IO.Compression.ZipArchiveMode.Read))
                    foreach (var entry in zip.Entries)
                        using (var stream = entry.Open())
                        using (var copy = new MemoryStream())
                        {
                            stream.CopyTo(copy);
                            bundle.m_Entries[entry.FullName] = copy.ToArray();
                        }
            }
            catch (InvalidDataException) { return null; }
            return bundle;
        }
        byte[] Find(string name)
        {
            if (m_Entries.TryGetValue(name, out var bytes)) return bytes;
            var key = m_Entries.Keys.FirstOrDefault(k => string.Equals(Path.GetFileNameWithoutExtension(k), Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase));
            return key == null ? null : m_Entries[key];
        }
        /// <summary>
        /// This does nothing here, while Unity unloads every loaded bundle.
        /// </summary>
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { }
        public bool isStreamedSceneAssetBundle => false;
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public Object LoadAsset(string name, Type type)
        {
            var bytes = Find(name);
            // Unity gives null for a name the bundle lacks or a type that does not match its
            // entry, while this stub falls back to a placeholder in both cases.
            if (bytes != null && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(bytes) { name = Path.GetFileNameWithoutExtension(name) };
            return Resources.Placeholder(type, Path.GetFileNameWithoutExtension(name));
        }
        public T[] LoadAllAssets<T>() where T : Object => m_Entries.Keys.Select(k => LoadAsset(k, typeof(T))).OfType<T>().ToArray();
        public Object[] LoadAllAssets() => LoadAllAssets<Object>();
        public string[] GetAllAssetNames() => m_Entries.Keys.ToArray();
        public string[] GetAllScenePaths() => new string[0];
        public bool Contains(string name) => Find(name) != null;
        /// <summary>
        /// This does nothing, unlike Unity, which releases the bundle's data.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public static class Caching
    {
        /// <summary>
        /// This always reports success and clears nothing, and IsVersionCached below always gives
        /// false.
        /// </summary>
        public static bool ClearCache() => true;
        public static bool ready => true;
        public static bool compressionEnabled { get; set; }
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
        public static bool IsVersionCached(string url, int version) => false;
    }
}

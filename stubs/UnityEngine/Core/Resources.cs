// Stand-in for UnityEngine.Resources and TextAsset (engine not available here): assets are read
// from the game's Resources folder (EngineHost.ResourcesPath), by path without extension and
// without regard to case: text files as TextAsset, .prefab files as prefabs (see Prefabs.cs), and
// art that is not there (textures, materials, sounds …) as a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] _bytes = new byte[0];

        public string text
        {
            get { return new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return _bytes; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public sealed class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml" };

        private static Dictionary<string, List<string>> _index;
        private static string _indexedRoot;
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        internal static void Forget()
        {
            _index = null;
            _loaded.Clear();
        }

        internal static IEnumerable<Object> LoadedAssets()
        {
            List<Object> assets = new List<Object>();
            foreach (Object asset in _loaded.Values)
            {
                if (asset != null && !(asset is GameObject))
                {
                    assets.Add(asset);
                }
            }
            return assets;
        }

        private static string Key(string pPath)
        {
            return pPath.Replace('\\', '/').Trim('/').ToLowerInvariant();
        }

        private static Dictionary<string, List<string>> Index
        {
            get
            {
                if (_index == null || _indexedRoot != EngineHost.ResourcesPath)
                {
                    _indexedRoot = EngineHost.ResourcesPath;
                    _index = new Dictionary<string, List<string>>();
                    if (Directory.Exists(_indexedRoot))
                    {
                        foreach (string file in Directory.GetFiles(_indexedRoot, "*", SearchOption.AllDirectories))
                        {
                            string relative = Path.GetRelativePath(_indexedRoot, file);
                            string key = Key(Path.Combine(Path.GetDirectoryName(relative), Path.GetFileNameWithoutExtension(relative)));
                            if (!_index.ContainsKey(key))
                            {
                                _index[key] = new List<string>();
                            }
                            _index[key].Add(file);
                        }
                    }
                }
                return _index;
            }
        }

        public static Object Load(string pPath)
        {
            return Load(pPath, typeof(Object));
        }

        public static Object Load(string pPath, Type pType)
        {
            if (pPath == null)
            {
                return null;
            }
            string key = Key(pPath);
            Object asset;
            if (_loaded.TryGetValue(key + "|" + pType.FullName, out asset) && asset != null)
            {
                return asset;
            }
            asset = LoadFile(key, pType);
            if (asset != null)
            {
                _loaded[key + "|" + pType.FullName] = asset;
            }
            return asset;
        }

        private static Object LoadFile(string pKey, Type pType)
        {
            List<string> files;
            Index.TryGetValue(pKey, out files);
            string name = pKey.Substring(pKey.LastIndexOf('/') + 1);
            foreach (string file in files ?? new List<string>())
            {
                string extension = Path.GetExtension(file).ToLowerInvariant();
                if (extension == ".prefab" && (pType.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(pType)))
                {
                    GameObject prefab = Prefabs.Build(Path.GetFileNameWithoutExtension(file), File.ReadAllLines(file));
                    return pType.IsAssignableFrom(typeof(GameObject)) ? (Object)prefab : prefab.GetComponent(pType);
                }
                if (Array.IndexOf(TextExtensions, extension) >= 0 && pType.IsAssignableFrom(typeof(TextAsset)))
                {
                    return new TextAsset { name = Path.GetFileNameWithoutExtension(file), _bytes = File.ReadAllBytes(file) };
                }
            }
            // Unity's Resources.Load gives null for any path with no asset behind it, but this
            // stub returns null only for the types tested here. For any other concrete type it
            // builds a blank placeholder named after the path's last part, so asking for
            // "ui/icons/sword" as a texture with no such file gives an empty texture named
            // "sword".
            if (pType == typeof(Object) || pType == typeof(GameObject) || pType == typeof(TextAsset) || typeof(Component).IsAssignableFrom(pType) || pType.IsAbstract)
            {
                return null;
            }
            Object placeholder = (Object)Activator.CreateInstance(pType, true);
            placeholder.name = name;
            return placeholder;
        }

        public static Object[] LoadAll(string pPath, Type pType)
        {
            string folder = Key(pPath);
            List<Object> assets = new List<Object>();
            List<string> keys = new List<string>(Index.Keys);
            keys.Sort(StringComparer.Ordinal);
            foreach (string key in keys)
            {
                if (folder.Length == 0 || key.StartsWith(folder + "/", StringComparison.Ordinal))
                {
                    Object asset = Load(key, pType);
                    if (asset != null)
                    {
                        assets.Add(asset);
                    }
                }
            }
            return assets.ToArray();
        }

        public static Object[] FindObjectsOfTypeAll(Type pType)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject gameObject in EngineHost.SceneObjects())
            {
                if (pType.IsInstanceOfType(gameObject))
                {
                    found.Add(gameObject);
                }
                foreach (Component component in gameObject._components)
                {
                    if (pType.IsInstanceOfType(component))
                    {
                        found.Add(component);
                    }
                }
            }
            foreach (Object asset in _loaded.Values)
            {
                if (pType.IsInstanceOfType(asset) && !found.Contains(asset))
                {
                    found.Add(asset);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Unity frees the asset's data from memory. This stub only drops the asset from its own
        /// cache, so a later Load reads the file again into a new object.
        /// </summary>
        public static void UnloadAsset(Object pAsset)
        {
            foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(_loaded))
            {
                if (ReferenceEquals(pair.Value, pAsset))
                {
                    _loaded.Remove(pair.Key);
                }
            }
        }

        /// <summary>
        /// Unlike Unity, which frees assets that nothing refers to any longer, this stub unloads
        /// nothing and hands back an operation already marked done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { _isDone = true };
        }
    }
}

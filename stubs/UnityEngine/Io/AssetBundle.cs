// Stand-in for UnityEngine.AssetBundle and Caching (engine not available here): a bundle is a
// folder of the game's Resources folder, and a bundle file is a small text file whose first line
// is that folder's path (for example "bundles/arctic"); the cache is kept in memory.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        private static readonly HashSet<string> _loadedFolders = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        [NonSerialized] private readonly string _folder;

        private AssetBundle(string pFolder)
        {
            _folder = pFolder;
            name = pFolder;
        }

        // The Resources folder a bundle file names, or null when the bytes name none.
        internal static string FolderIn(byte[] pBytes)
        {
            if (pBytes == null || pBytes.Length == 0 || pBytes.Length > 4096 || Array.IndexOf(pBytes, (byte)0) >= 0)
            {
                return null;
            }
            string text = Encoding.UTF8.GetString(pBytes).TrimStart('\uFEFF');
            string folder = text.Split('\n')[0].Trim().Trim('/');
            foreach (char character in folder)
            {
                if (char.IsControl(character))
                {
                    return null;
                }
            }
            return folder.Length > 0 ? folder : null;
        }

        // As in Unity, the files of a bundle can be loaded by one bundle at a time.
        internal static AssetBundle Open(byte[] pBytes, string pUrl)
        {
            string folder = FolderIn(pBytes);
            if (folder == null)
            {
                Debug.LogError("The file can not be loaded because it was created for another build target that is not compatible with this platform: " + pUrl);
                return null;
            }
            if (!_loadedFolders.Add(folder))
            {
                Debug.LogError("The asset bundle '" + pUrl + "' can't be loaded because another asset bundle with the same files are already loaded");
                return null;
            }
            return new AssetBundle(folder);
        }

        internal static void Forget()
        {
            _loadedFolders.Clear();
        }

        public bool Contains(string pName)
        {
            return !_destroyed && Resources.Load(_folder + "/" + pName) != null;
        }

        public Object Load(string pName)
        {
            return _destroyed ? null : Resources.Load(_folder + "/" + pName);
        }

        public Object Load(string pName, Type pType)
        {
            return _destroyed ? null : Resources.Load(_folder + "/" + pName, pType);
        }

        public Object[] LoadAll(Type pType)
        {
            return _destroyed ? new Object[0] : Resources.LoadAll(_folder, pType);
        }

        // The bundle becomes null; assets already loaded stay, even with true, because they are
        // the Resources folder's own assets here.
        public void Unload(bool pUnloadAllLoadedObjects)
        {
            if (!_destroyed)
            {
                _loadedFolders.Remove(_folder);
                _destroyed = true;
            }
        }
    }

    public sealed class Caching
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<string, byte[]> _cached = new Dictionary<string, byte[]>();

        public static bool IsVersionCached(string pUrl, int pVersion)
        {
            return Find(pUrl, pVersion) != null;
        }

        internal static byte[] Find(string pUrl, int pVersion)
        {
            lock (_lock)
            {
                byte[] bytes;
                return _cached.TryGetValue(pUrl + "\n" + pVersion, out bytes) ? bytes : null;
            }
        }

        internal static void Store(string pUrl, int pVersion, byte[] pBytes)
        {
            lock (_lock)
            {
                _cached[pUrl + "\n" + pVersion] = pBytes;
            }
        }

        internal static void Forget()
        {
            lock (_lock)
            {
                _cached.Clear();
            }
        }
    }
}

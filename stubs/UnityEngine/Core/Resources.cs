// Stand-in for the Unity engine: Resources and TextAsset. Tables come from the Resources/ folder
// beside the program, prefabs from the layout (Resources/layout.txt), and art (sprites, clips,
// materials, textures) is a blank placeholder named after its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            m_bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        internal TextAsset(byte[] bytes, string name)
        {
            m_bytes = bytes;
            this.name = name;
        }

        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;

        public Object asset
        {
            get { return m_asset; }
        }
    }

    public static class Resources
    {
        private static readonly string[] s_textExtensions = { ".txt", ".csv", ".json", ".bytes", ".xml", "" };
        private static readonly Dictionary<string, GameObject> s_blankPrefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

        internal static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        internal static void Reset()
        {
            s_blankPrefabs.Clear();
            s_index = null;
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
            Type type = systemTypeInstance ?? typeof(Object);
            bool any = type == typeof(Object);
            if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Layout.Prefab(path);
                if (prefab != null)
                {
                    return any || type == typeof(GameObject) ? (Object)prefab : prefab.GetComponent(type);
                }
            }
            if (any || type == typeof(TextAsset))
            {
                TextAsset asset = LoadText(path);
                if (asset != null || !any)
                {
                    return asset;
                }
            }
            // A path that is neither a prefab nor a text file ends here, so a GameObject or
            // Component load never gives null in this stub, unlike Unity, which returns null for a
            // missing path.
            if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // Missing art: a blank prefab named after the path.
                GameObject blank = BlankPrefab(path);
                return any || type == typeof(GameObject) ? (Object)blank : blank.GetComponent(type);
            }
            if (type.IsAbstract)
            {
                return null;
            }
            // Other concrete types likewise get an empty instance even when no file exists, where
            // Unity would return null.
            Object placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = LastPart(path);
            return placeholder;
        }

        private static string LastPart(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash >= 0 ? path.Substring(slash + 1) : path;
        }

        private static GameObject BlankPrefab(string path)
        {
            GameObject go;
            if (!s_blankPrefabs.TryGetValue(path, out go) || go.m_destroyed)
            {
                go = new GameObject(LastPart(path), false, true);
                go.m_isBlank = true;
                s_blankPrefabs[path] = go;
            }
            return go;
        }

        private static Dictionary<string, string> s_index;

        // Every file under Resources/ by its path without extension, letter case ignored.
        private static Dictionary<string, string> Index()
        {
            if (s_index == null)
            {
                s_index = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (Directory.Exists(Folder))
                {
                    foreach (string file in Directory.GetFiles(Folder, "*", SearchOption.AllDirectories))
                    {
                        string rel = Path.GetRelativePath(Folder, file).Replace('\\', '/');
                        string noExt = Path.ChangeExtension(rel, null);
                        if (!s_index.ContainsKey(noExt))
                        {
                            s_index[noExt] = file;
                        }
                    }
                }
            }
            return s_index;
        }

        private static TextAsset LoadText(string path)
        {
            foreach (string ext in s_textExtensions)
            {
                string file = Path.Combine(Folder, path + ext);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllBytes(file), LastPart(path));
                }
            }
            // Resources paths ignore letter case, as in Unity.
            string found;
            if (Index().TryGetValue(path, out found))
            {
                return new TextAsset(File.ReadAllBytes(found), LastPart(path));
            }
            return null;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        // The asset is ready at once; isDone turns true a frame later, as a short load would.
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest req = new ResourceRequest();
            req.m_asset = Load(path, type);
            req.m_progress = 0.9f;
            MainThread.Post(() => req.Finish());
            return req;
        }

        /// <summary>
        /// Frees nothing and is finished at once in this stub; Unity's unloads unused assets and
        /// completes on a later frame.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Finish();
            return op;
        }
    }
}

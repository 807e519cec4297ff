// Stand-in for the Unity engine: SceneManager and Scene. A load (done at the end of the frame, as
// Unity does) destroys the roots not kept by DontDestroyOnLoad and builds the scene from the
// layout (Resources/layout.txt); the build index is the scene's place in that file.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single is defined in this stub; Unity's LoadSceneMode also has Additive.
    /// </summary>
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene
    {
        private readonly string m_name;

        internal Scene(string name)
        {
            m_name = name;
        }

        public string name
        {
            get { return m_name; }
        }

        // The scene's root objects, active or not (not prefab templates, not DontDestroyOnLoad ones).
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in World.Roots())
            {
                if (!go.m_isTemplate && !go.m_dontDestroy)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        internal static string s_activeName;
        private static string s_pending;
        private static AsyncOperation s_pendingOp;
        private static readonly List<KeyValuePair<string, AsyncOperation>> s_async = new List<KeyValuePair<string, AsyncOperation>>();

        public static Scene GetActiveScene()
        {
            return new Scene(s_activeName);
        }

        private static bool Known(string name)
        {
            if (name != null && Layout.SceneNames().Contains(name))
            {
                return true;
            }
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (Known(sceneName))
            {
                s_pending = sceneName;
                s_pendingOp = null;
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName))
            {
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            s_async.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        // Called at the end of each frame: an async load reads for one frame (progress 0.9),
        // then activates once allowSceneActivation is true.
        internal static void ProcessPending()
        {
            if (s_pending == null && s_async.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> first = s_async[0];
                AsyncOperation op = first.Value;
                if (op.m_progress < 0.9f)
                {
                    op.m_progress = 0.9f;
                }
                else if (op.allowSceneActivation)
                {
                    s_async.RemoveAt(0);
                    s_pending = first.Key;
                    s_pendingOp = op;
                }
            }
            if (s_pending != null)
            {
                string name = s_pending;
                AsyncOperation op = s_pendingOp;
                s_pending = null;
                s_pendingOp = null;
                Load(name);
                if (op != null)
                {
                    op.Finish();
                }
            }
        }

        internal static void Load(string name)
        {
            foreach (GameObject root in World.Roots())
            {
                if (!root.m_dontDestroy)
                {
                    World.DestroyNow(root);
                }
            }
            World.ProcessDestroys();
            s_activeName = name;
            Layout.BuildScene(name);
            World.SendLevelLoaded(Layout.SceneNames().IndexOf(name));
        }

        internal static void Reset()
        {
            s_activeName = null;
            s_pending = null;
            s_pendingOp = null;
            s_async.Clear();
        }
    }
}

// Stand-in for the Unity engine: the object registry and the frame loop (lifecycle calls by
// reflection in Unity's order, Destroy at frame end, blank nodes for missing art, exception report).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Runs actions on the main thread at the next frame (for callbacks of worker threads).
    public static class MainThread
    {
        private static readonly ConcurrentQueue<Action> s_queue = new ConcurrentQueue<Action>();

        public static void Post(Action action)
        {
            s_queue.Enqueue(action);
        }

        internal static void Run()
        {
            int n = s_queue.Count;
            Action a;
            while (n-- > 0 && s_queue.TryDequeue(out a))
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    World.Report(e);
                }
            }
        }

        internal static void Clear()
        {
            Action a;
            while (s_queue.TryDequeue(out a))
            {
            }
        }
    }

    internal static class World
    {
        internal static int s_building;
        internal static bool s_makingTemplate;
        internal static int s_exceptions;

        private static readonly List<GameObject> s_objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> s_destroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> s_timedDestroy = new List<KeyValuePair<Object, float>>();

        private sealed class Life
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
            public MethodInfo OnApplicationQuit, OnLevelWasLoaded;
        }

        private static readonly Dictionary<Type, Life> s_life = new Dictionary<Type, Life>();

        private static Life LifeOf(MonoBehaviour mb)
        {
            Type type = mb.GetType();
            Life l;
            if (!s_life.TryGetValue(type, out l))
            {
                l = new Life();
                l.Awake = Find(type, "Awake", 0);
                l.OnEnable = Find(type, "OnEnable", 0);
                l.Start = Find(type, "Start", 0);
                l.Update = Find(type, "Update", 0);
                l.LateUpdate = Find(type, "LateUpdate", 0);
                l.FixedUpdate = Find(type, "FixedUpdate", 0);
                l.OnDisable = Find(type, "OnDisable", 0);
                l.OnDestroy = Find(type, "OnDestroy", 0);
                l.OnApplicationQuit = Find(type, "OnApplicationQuit", 0);
                l.OnLevelWasLoaded = Find(type, "OnLevelWasLoaded", 1);
                s_life[type] = l;
            }
            return l;
        }

        private static MethodInfo Find(Type type, string name, int args)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == args && !m.IsAbstract && !m.ContainsGenericParameters)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        // ---- exceptions ----
        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            s_exceptions++;
            StringBuilder sb = new StringBuilder();
            foreach (string line in e.ToString().Split('\n'))
            {
                // The reflection frames of the engine's own calls are left out.
                if (!line.Contains(" System.Reflection.") && !line.Contains(" System.RuntimeMethodHandle.") && !line.Contains(" InvokeStub_"))
                {
                    sb.Append(line.TrimEnd('\r')).Append('\n');
                }
            }
            Console.Write("Exception: " + sb);
            Application.RaiseLog(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(mb, args);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        // ---- registry ----
        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static List<GameObject> Objects()
        {
            List<GameObject> list = new List<GameObject>(s_objects.Count);
            foreach (GameObject go in s_objects)
            {
                if (!go.m_destroyed)
                {
                    list.Add(go);
                }
            }
            return list;
        }

        internal static List<GameObject> Roots()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in s_objects)
            {
                if (!go.m_destroyed && go.m_transform.m_parent == null)
                {
                    list.Add(go);
                }
            }
            return list;
        }

        internal static int RootIndex(GameObject go)
        {
            return Roots().IndexOf(go);
        }

        // ---- lifecycle ----
        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            GameObject go = c.m_gameObject;
            if (mb == null || go.m_isTemplate)
            {
                return;
            }
            s_behaviours.Add(mb);
            if (s_building == 0 && go.activeInHierarchy)
            {
                Wake(mb);
            }
        }

        // Awake (once) and OnEnable (when enabled) for a script whose object is active.
        private static void Wake(MonoBehaviour mb)
        {
            if (mb.m_destroyed || !mb.m_gameObject.activeInHierarchy)
            {
                return;
            }
            Life l = LifeOf(mb);
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Call(mb, l.Awake, null);
            }
            if (mb.m_enabled && !mb.m_enableCalled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
            {
                mb.m_enableCalled = true;
                Call(mb, l.OnEnable, null);
            }
        }

        private static void Sleep(MonoBehaviour mb)
        {
            if (mb.m_enableCalled)
            {
                mb.m_enableCalled = false;
                Call(mb, LifeOf(mb).OnDisable, null);
            }
        }

        internal static void Activate(GameObject root)
        {
            // Scripts given an earlier execution order (Unity's Script Execution Order settings, the
            // layout's "order" lines) wake first, lowest number first; then the hierarchy in order.
            List<MonoBehaviour> early = new List<MonoBehaviour>();
            foreach (GameObject go in root.Descendants(false))
            {
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour && !go.m_isTemplate && Layout.OrderOf(c.GetType()) < 0)
                    {
                        early.Add((MonoBehaviour)c);
                    }
                }
            }
            foreach (MonoBehaviour mb in early.OrderBy(m => Layout.OrderOf(m.GetType())).ToList())
            {
                Wake(mb);
            }
            foreach (GameObject go in root.Descendants(false))
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !go.m_isTemplate)
                    {
                        Wake(mb);
                    }
                }
            }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in root.Descendants(true))
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        Sleep(mb);
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (s_building > 0 || mb.m_gameObject == null || !mb.m_gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.m_enabled)
            {
                Wake(mb);
            }
            else
            {
                Sleep(mb);
            }
        }

        internal static void ParentChanged(GameObject go, bool wasActive)
        {
            if (s_building > 0)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (now && !wasActive)
            {
                Activate(go);
            }
            else if (!now && wasActive)
            {
                Deactivate(go);
            }
        }

        internal static void LeaveTemplate(GameObject go)
        {
            foreach (GameObject g in go.Descendants(true))
            {
                g.m_isTemplate = false;
                Register(g);
                foreach (Component c in g.m_components)
                {
                    if (c is MonoBehaviour)
                    {
                        s_behaviours.Add((MonoBehaviour)c);
                    }
                }
            }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f)
            {
                s_timedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
                return;
            }
            if (!s_destroyQueue.Contains(obj))
            {
                s_destroyQueue.Add(obj);
            }
        }

        internal static void ProcessDestroys()
        {
            for (int i = s_timedDestroy.Count - 1; i >= 0; i--)
            {
                if (Time.time >= s_timedDestroy[i].Value)
                {
                    ScheduleDestroy(s_timedDestroy[i].Key, 0f);
                    s_timedDestroy.RemoveAt(i);
                }
            }
            while (s_destroyQueue.Count > 0)
            {
                Object o = s_destroyQueue[0];
                s_destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Sleep(mb);
                    if (mb.m_awoken)
                    {
                        Call(mb, LifeOf(mb).OnDestroy, null);
                    }
                    Forget(mb);
                }
                if (c.m_gameObject != null)
                {
                    c.m_gameObject.m_components.Remove(c);
                }
                c.m_destroyed = true;
                return;
            }
            obj.m_destroyed = true;
        }

        private static void DestroyObject(GameObject go)
        {
            if (go.m_destroyed)
            {
                return;
            }
            List<GameObject> all = new List<GameObject>(go.Descendants(true));
            if (go.activeInHierarchy)
            {
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_components.ToArray())
                    {
                        if (c is MonoBehaviour)
                        {
                            Sleep((MonoBehaviour)c);
                        }
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_awoken && !mb.m_destroyed)
                    {
                        Call(mb, LifeOf(mb).OnDestroy, null);
                    }
                }
            }
            Transform p = go.m_transform.m_parent;
            if (p != null)
            {
                p.m_children.Remove(go.m_transform);
                go.m_transform.m_parent = null;
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.m_components)
                {
                    if (c is MonoBehaviour)
                    {
                        Forget((MonoBehaviour)c);
                    }
                    c.m_destroyed = true;
                }
                g.m_destroyed = true;
                s_objects.Remove(g);
            }
        }

        private static void Forget(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            mb.CancelInvoke();
            s_behaviours.Remove(mb);
        }

        // ---- find / blank nodes ----
        internal static GameObject FindOrBlank(string name)
        {
            GameObject found = FindActive(name);
            if (found != null)
            {
                return found;
            }
            if (FindAny(name) != null)
            {
                // The object is there but inactive: Unity's Find does not see it.
                return null;
            }
            string path = name.TrimStart('/');
            if (path.Length == 0 || Layout.IsRuntimeName(path))
            {
                return null;
            }
            int slash = path.IndexOf('/');
            if (slash > 0 && !name.StartsWith("/"))
            {
                // Keep the longest part of the path that exists and add the rest below it.
                for (int i = path.LastIndexOf('/'); i > 0; i = path.LastIndexOf('/', i - 1))
                {
                    GameObject head = FindActive(path.Substring(0, i));
                    if (head != null)
                    {
                        return MakeBlankPath(head.transform, path.Substring(i + 1)).gameObject;
                    }
                }
            }
            string first = slash > 0 ? path.Substring(0, slash) : path;
            GameObject root = null;
            foreach (GameObject r in Roots())
            {
                if (r.name == first && r.activeInHierarchy)
                {
                    root = r;
                    break;
                }
            }
            if (root == null)
            {
                root = new GameObject(first, false, false);
                root.m_isBlank = true;
            }
            return slash > 0 ? MakeBlankPath(root.transform, path.Substring(slash + 1)).gameObject : root;
        }

        // GameObject.Find: active objects only; a name with '/' is a path (from a root if it starts with '/').
        internal static GameObject FindActive(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool fromRoot = name.StartsWith("/");
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash >= 0 ? path.Substring(0, slash) : path;
            string rest = slash >= 0 ? path.Substring(slash + 1) : string.Empty;
            foreach (GameObject go in s_objects)
            {
                if (go.m_destroyed || go.name != first || !go.activeInHierarchy)
                {
                    continue;
                }
                if (fromRoot && go.m_transform.m_parent != null)
                {
                    continue;
                }
                Transform t = go.m_transform.FindPath(rest);
                if (t != null && t.m_gameObject.activeInHierarchy)
                {
                    return t.m_gameObject;
                }
            }
            return null;
        }

        // Any live object (active or not) at that path: a root name, or a path from some object.
        internal static GameObject FindAny(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash >= 0 ? path.Substring(0, slash) : path;
            string rest = slash >= 0 ? path.Substring(slash + 1) : string.Empty;
            foreach (GameObject go in s_objects)
            {
                if (!go.m_destroyed && go.name == first)
                {
                    Transform t = go.m_transform.FindPath(rest);
                    if (t != null)
                    {
                        return t.m_gameObject;
                    }
                }
            }
            return null;
        }

        internal static Transform MakeBlankPath(Transform from, string path)
        {
            Transform t = from;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = t.FindPath(part);
                if (next == null)
                {
                    GameObject go = new GameObject(part, t is RectTransform, t.m_gameObject.m_isTemplate);
                    go.m_isBlank = true;
                    go.m_transform.SetParent(t, false);
                    next = go.m_transform;
                }
                t = next;
            }
            return t;
        }

        // ---- frame loop ----
        private static float s_fixedAccumulator;

        internal static void Frame()
        {
            Time.BeginFrame();
            Input.BeginFrame();
            MainThread.Run();

            RunStarts();

            s_fixedAccumulator += Time.deltaTime;
            int steps = 0;
            // The catch-up is capped at 10 fixed steps a frame, and the time left over stays in
            // s_fixedAccumulator for later frames. Unity caps the catch-up by
            // Time.maximumDeltaTime instead.
            while (Time.fixedDeltaTime > 0f && s_fixedAccumulator >= Time.fixedDeltaTime && steps < 10)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                steps++;
                Time.s_inFixed = true;
                foreach (MonoBehaviour mb in s_behaviours.ToArray())
                {
                    if (mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled)
                    {
                        Call(mb, LifeOf(mb).FixedUpdate, null);
                    }
                }
                Time.s_inFixed = false;
                Coroutines.Run(Coroutines.Phase.Fixed);
            }

            // Update, LateUpdate and FixedUpdate run in the order the scripts were added to
            // s_behaviours. The layout's execution order only shapes waking in Activate, whereas
            // Unity's Script Execution Order applies to these calls as well.
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled)
                {
                    Call(mb, LifeOf(mb).Update, null);
                }
            }
            Invokes.Run();
            Coroutines.Run(Coroutines.Phase.Update);
            Ticks.Frame(Time.deltaTime);

            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled)
                {
                    Call(mb, LifeOf(mb).LateUpdate, null);
                }
            }
            Coroutines.Run(Coroutines.Phase.EndOfFrame);
            ProcessDestroys();
            SceneManager.ProcessPending();
            Input.EndFrame();
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_started && mb.m_awoken && !mb.m_destroyed && mb.isActiveAndEnabled)
                {
                    mb.m_started = true;
                    object r = Call(mb, LifeOf(mb).Start, null);
                    if (r is IEnumerator && !mb.m_destroyed && mb.isActiveAndEnabled)
                    {
                        mb.StartCoroutine((IEnumerator)r);
                    }
                }
            }
        }

        internal static void SendLevelLoaded(int index)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_destroyed && mb.isActiveAndEnabled && LifeOf(mb).OnLevelWasLoaded != null)
                {
                    Call(mb, LifeOf(mb).OnLevelWasLoaded, new object[] { index });
                }
            }
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_destroyed && LifeOf(mb).OnApplicationQuit != null)
                {
                    Call(mb, LifeOf(mb).OnApplicationQuit, null);
                }
            }
        }

        // Destroys every object (DontDestroyOnLoad ones too) and clears all pending work.
        internal static void Reset()
        {
            foreach (GameObject root in Roots())
            {
                DestroyObject(root);
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_destroyQueue.Clear();
            s_timedDestroy.Clear();
            s_building = 0;
            s_makingTemplate = false;
            s_fixedAccumulator = 0f;
            Coroutines.Clear();
            Invokes.Clear();
            MainThread.Clear();
        }
    }
}

// Stand-in for the Unity engine: GameObject (components, active state, tags and layers, Find,
// SendMessage family, the legacy shortcuts like .renderer) and SendMessageOptions.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_active = true;
        internal bool m_isTemplate;
        internal bool m_isBlank;
        internal bool m_dontDestroy;
        private string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, World.s_makingTemplate)
        {
        }

        internal GameObject(string name, bool rect, bool template)
        {
            this.name = name;
            m_isTemplate = template;
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!template)
            {
                World.Register(this);
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for others.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_tag; }
            // Any string is accepted here and null turns into Untagged; Unity throws for a tag its
            // tag manager does not define.
            set { m_tag = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag)
        {
            // A tag that is not defined simply compares unequal here, while Unity logs an error
            // for it.
            return m_tag == tag;
        }

        public bool activeSelf
        {
            get { return m_active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_isTemplate || m_destroyed)
                {
                    return false;
                }
                Transform t = m_transform;
                while (t != null)
                {
                    if (!t.m_gameObject.m_active)
                    {
                        return false;
                    }
                    t = t.m_parent;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_active == value || m_destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_active = value;
            bool now = activeInHierarchy;
            if (was != now && World.s_building == 0)
            {
                if (now)
                {
                    World.Activate(this);
                }
                else
                {
                    World.Deactivate(this);
                }
            }
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                return m_transform;
            }
            if (type == typeof(RectTransform))
            {
                return MakeRect();
            }
            if (type.Namespace == "UnityEngine.UI" || type.Name == "Canvas")
            {
                // UI parts need a RectTransform, as their RequireComponent makes in Unity.
                MakeRect();
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            World.Added(c);
            return c;
        }

        internal RectTransform MakeRect()
        {
            RectTransform rt = m_transform as RectTransform;
            if (rt != null)
            {
                return rt;
            }
            rt = new RectTransform();
            rt.m_gameObject = this;
            rt.TakeOver(m_transform);
            int i = m_components.IndexOf(m_transform);
            m_transform.m_destroyed = true;
            m_components[i] = rt;
            m_transform = rt;
            return rt;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            // A blank (missing art) node grows the engine parts the code asks for.
            if (m_isBlank && !m_destroyed && IsEngineType(type))
            {
                return AddComponent(type);
            }
            return null;
        }

        internal static bool IsEngineType(Type type)
        {
            return type.Namespace != null && type.Namespace.StartsWith("UnityEngine") && !type.IsAbstract
                && !type.IsInterface && typeof(Component).IsAssignableFrom(type);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(this, typeof(T), list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, Type type, List<T> list)
        {
            foreach (Component c in go.m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    list.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject go in Descendants(includeInactive))
            {
                foreach (Component c in go.m_components)
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Descendants(includeInactive))
            {
                Collect(go, typeof(T), list);
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (!t.m_gameObject.activeInHierarchy && !m_isTemplate)
                {
                    continue;
                }
                foreach (Component c in t.m_gameObject.m_components)
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        // Pre-order walk of this object and everything below it (inactive ones only when asked).
        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !m_isTemplate)
            {
                yield break;
            }
            yield return this;
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                if (!includeInactive && !child.m_gameObject.m_active)
                {
                    continue;
                }
                foreach (GameObject go in child.m_gameObject.Descendants(includeInactive))
                {
                    yield return go;
                }
            }
        }

        // ---- legacy shortcuts ----
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        // ---- find ----
        public static GameObject Find(string name)
        {
            return World.FindOrBlank(name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined finds nothing here, unlike Unity, which throws for it.
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in World.Objects())
            {
                if (go.m_tag == tag && go.activeInHierarchy)
                {
                    list.Add(go);
                }
            }
            return list.ToArray();
        }

        // ---- messages ----
        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Messages.Send(this, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    // SendMessage: calls the named method (any access level, 0 or 1 parameter) on every
    // MonoBehaviour of an active object.
    internal static class Messages
    {
        internal static bool Send(GameObject go, string methodName, object value)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed)
                {
                    continue;
                }
                MethodInfo m = Find(mb.GetType(), methodName, value);
                if (m == null)
                {
                    continue;
                }
                received = true;
                object[] args = m.GetParameters().Length == 0 ? null : new object[] { Convert(value, m.GetParameters()[0].ParameterType) };
                object r = World.Call(mb, m, args);
                if (r is System.Collections.IEnumerator)
                {
                    mb.StartCoroutine((System.Collections.IEnumerator)r);
                }
            }
            return received;
        }

        private static object Convert(object value, Type to)
        {
            if (value == null || to.IsInstanceOfType(value))
            {
                return value;
            }
            if (value is string && to != typeof(object))
            {
                string s = (string)value;
                if (to.IsEnum)
                {
                    return Enum.Parse(to, s);
                }
                return System.Convert.ChangeType(s, to, System.Globalization.CultureInfo.InvariantCulture);
            }
            return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static MethodInfo Find(Type type, string name, object value)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo best = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                    {
                        continue;
                    }
                    int n = m.GetParameters().Length;
                    // Without a value the method without parameters is taken before an overload with one.
                    if (n == 1 ? value != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value) : n == 0 && value == null)
                    {
                        return m;
                    }
                    if (n == 0 || n == 1)
                    {
                        best = best ?? m;
                    }
                }
                if (best != null)
                {
                    return best;
                }
            }
            return null;
        }
    }
}

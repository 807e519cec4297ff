// Stand-in for the Unity engine: what Instantiate copies. A GameObject is copied with its whole
// hierarchy and components; serialized field values are copied the way Unity serializes them
// (public or [SerializeField] fields of serializable types; every field of engine parts), and
// references into the copied hierarchy point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly MethodInfo s_memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                // Any other object is copied field by field with MemberwiseClone, so its reference
                // fields still point at what the original holds; Unity copies only the object's
                // serialized data.
                Object copy = (Object)s_memberwise.Invoke(original, null);
                copy.m_instanceId = new Object().m_instanceId;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go ?? comp.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            World.s_building++;
            bool wasTemplate = World.s_makingTemplate;
            World.s_makingTemplate = false;
            GameObject root;
            try
            {
                root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    Component from = pair.Key as Component;
                    if (from != null && !(from is Transform))
                    {
                        CopyFields(from, (Component)pair.Value, map);
                    }
                }
                if (position != null)
                {
                    root.m_transform.position = position.Value;
                    root.m_transform.rotation = rotation.Value;
                }
            }
            finally
            {
                World.s_building--;
                World.s_makingTemplate = wasTemplate;
            }
            if (World.s_building == 0 && root.activeInHierarchy)
            {
                World.Activate(root);
            }
            return comp != null ? (Object)map[comp] : root;
        }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, src.m_transform is RectTransform, false);
            map[src] = dst;
            map[src.m_transform] = dst.m_transform;
            dst.m_active = src.m_active;
            dst.m_isBlank = src.m_isBlank;
            dst.tag = src.tag;
            dst.layer = src.layer;
            Transform st = src.m_transform;
            Transform dt = dst.m_transform;
            dt.m_localPosition = st.m_localPosition;
            dt.m_localRotation = st.m_localRotation;
            dt.m_localScale = st.m_localScale;
            RectTransform sr = st as RectTransform;
            if (sr != null)
            {
                RectTransform dr = (RectTransform)dt;
                dr.anchorMin = sr.anchorMin;
                dr.anchorMax = sr.anchorMax;
                dr.sizeDelta = sr.sizeDelta;
                dr.pivot = sr.pivot;
            }
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = dst;
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)copy).m_enabled = b.m_enabled;
                }
                dst.m_components.Add(copy);
                map[c] = copy;
                World.Added(copy);
            }
            foreach (Transform child in st.m_children)
            {
                GameObject cc = CopyTree(child.m_gameObject, map);
                cc.m_transform.m_parent = dt;
                dt.m_children.Add(cc.m_transform);
            }
            return dst;
        }

        private static bool IsEngine(Type t)
        {
            return t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = IsEngine(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (!engine && !f.IsPublic && !HasAttribute(f, "SerializeField"))
                    {
                        continue;
                    }
                    if (!engine && !Serializable(f.FieldType))
                    {
                        continue;
                    }
                    object value;
                    if (CloneValue(f.GetValue(from), map, engine, 0, out value))
                    {
                        f.SetValue(to, value);
                    }
                }
            }
        }

        private static bool HasAttribute(FieldInfo f, string name)
        {
            foreach (object a in f.GetCustomAttributes(true))
            {
                string n = a.GetType().Name;
                if (n == name || n == name + "Attribute")
                {
                    return true;
                }
            }
            return false;
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            // Element types are checked one level at a time, so nested collections such as int[][]
            // or List<List<int>> count as serializable and are copied here, while Unity does not
            // serialize them.
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Serializable(t.GetGenericArguments()[0]);
            }
            if (t.IsValueType && IsEngine(t))
            {
                return true;
            }
            return t.IsSerializable && !t.IsGenericType && !t.IsInterface && !t.IsAbstract;
        }

        // Copies one value; false when the value is not copied (the new part keeps its own).
        private static bool CloneValue(object v, Dictionary<Object, Object> map, bool engine, int depth, out object result)
        {
            result = v;
            // A null field stays null in the copy here; Unity does not keep null for its own
            // serializable classes, lists or arrays and gives the copy a default-built or empty
            // one instead.
            if (v == null)
            {
                return true;
            }
            Type t = v.GetType();
            Object uo = v as Object;
            if (uo != null)
            {
                Object mapped;
                if (map.TryGetValue(uo, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType)
            {
                return true;
            }
            Events.UnityEventBase ev = v as Events.UnityEventBase;
            if (ev != null)
            {
                Events.UnityEventBase copy = (Events.UnityEventBase)Activator.CreateInstance(t, true);
                foreach ((Component target, string method, object arg) call in ev.m_persistent)
                {
                    Object target;
                    map.TryGetValue(call.target, out target);
                    copy.m_persistent.Add(((Component)(target ?? call.target), call.method, call.arg));
                }
                result = copy;
                return true;
            }
            if (depth > 8 || v is Delegate)
            {
                return false;
            }
            if (t.IsArray)
            {
                Array src = (Array)v;
                if (src.Rank != 1)
                {
                    return false;
                }
                Array arr = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    object e;
                    CloneValue(src.GetValue(i), map, engine, depth + 1, out e);
                    arr.SetValue(e, i);
                }
                result = arr;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in src)
                {
                    object e;
                    CloneValue(item, map, engine, depth + 1, out e);
                    list.Add(e);
                }
                result = list;
                return true;
            }
            if (t.IsSerializable && !(v is IDictionary))
            {
                // Every field of a nested serializable object is carried over here, including
                // private ones without SerializeField; fields that CloneValue declines keep the
                // shallow reference from MemberwiseClone. Unity copies only the fields it
                // serializes.
                object copy = s_memberwise.Invoke(v, null);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object e;
                        if (CloneValue(f.GetValue(v), map, engine, depth + 1, out e))
                        {
                            f.SetValue(copy, e);
                        }
                    }
                }
                result = copy;
                return true;
            }
            return false;
        }
    }
}

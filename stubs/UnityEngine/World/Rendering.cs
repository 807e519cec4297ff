// Stand-in for the Unity engine: cameras (real perspective/orthographic projection on the 1280x720 screen), renderers, materials, shaders, sprites, GUI colour. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> s_All = new List<Camera>();

        public Camera()
        {
            s_All.Add(this);
        }

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float depth;
        public bool orthographic;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        private static bool IsLive(Camera c)
        {
            return c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;
        }

        // The enabled camera tagged MainCamera; failing that one named "Main Camera"; failing that the first enabled one.
        public static Camera main
        {
            get
            {
                s_All.RemoveAll(c => c == null);
                foreach (Camera c in s_All)
                {
                    if (IsLive(c) && c.gameObject.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                // Unity's Camera.main gives null once no enabled camera is tagged MainCamera. This
                // fallback to the name, and then to any live camera, is the stub's own.
                foreach (Camera c in s_All)
                {
                    if (IsLive(c) && c.gameObject.name == "Main Camera")
                    {
                        return c;
                    }
                }
                foreach (Camera c in s_All)
                {
                    if (IsLive(c))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        public float aspect
        {
            get
            {
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float z = local.z;
            float vx;
            float vy;
            if (orthographic)
            {
                float h = orthographicSize;
                vx = local.x / (h * aspect) * 0.5f + 0.5f;
                vy = local.y / h * 0.5f + 0.5f;
            }
            else
            {
                float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                float zz = Math.Abs(z) < 1e-6f ? 1e-6f : z;
                vx = local.x / (zz * tanHalf * aspect) * 0.5f + 0.5f;
                vy = local.y / (zz * tanHalf) * 0.5f + 0.5f;
            }
            return new Vector3(vx, vy, z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float z = position.z;
            float lx;
            float ly;
            if (orthographic)
            {
                lx = (position.x - 0.5f) * 2f * orthographicSize * aspect;
                ly = (position.y - 0.5f) * 2f * orthographicSize;
            }
            else
            {
                float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
                lx = (position.x - 0.5f) * 2f * z * tanHalf * aspect;
                ly = (position.y - 0.5f) * 2f * z * tanHalf;
            }
            Transform t = transform;
            return t.position + t.rotation * new Vector3(lx, ly, z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        // Each property name gets its own id, the same on every call.
        public static int PropertyToID(string name)
        {
            lock (s_Ids)
            {
                int id;
                if (!s_Ids.TryGetValue(name, out id))
                {
                    id = s_Ids.Count + 1;
                    s_Ids[name] = id;
                }
                return id;
            }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        private readonly Dictionary<int, Color> m_Colors = new Dictionary<int, Color>();

        /// <summary>
        /// Unity has no parameterless Material constructor, since it needs a shader or a material
        /// to copy. This one makes an empty material with no shader.
        /// </summary>
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            foreach (KeyValuePair<int, float> p in source.m_Floats)
            {
                m_Floats[p.Key] = p.Value;
            }
            foreach (KeyValuePair<int, Color> p in source.m_Colors)
            {
                m_Colors[p.Key] = p.Value;
            }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(int nameID, float value)
        {
            m_Floats[nameID] = value;
        }

        public void SetColor(string name, Color value)
        {
            m_Colors[Shader.PropertyToID(name)] = value;
        }

        public Color GetColor(string name)
        {
            Color v;
            return m_Colors.TryGetValue(Shader.PropertyToID(name), out v) ? v : Color.white;
        }
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material[] m_Shared;
        [NonSerialized]
        private Material[] m_Own;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // A placeholder renderer has one blank material; the layout may set "materials".
        private Material[] Shared
        {
            get
            {
                if (m_Shared == null)
                {
                    Material m = new Material();
                    m.name = "Default-Material";
                    m_Shared = new Material[] { m };
                }
                return m_Shared;
            }
        }

        // Like Unity, the first read gives this renderer its own copies of the materials.
        public Material[] materials
        {
            get
            {
                if (m_Own == null)
                {
                    Material[] shared = Shared;
                    m_Own = new Material[shared.Length];
                    for (int i = 0; i < shared.Length; i++)
                    {
                        if (shared[i] != null)
                        {
                            m_Own[i] = new Material(shared[i]);
                            m_Own[i].name = shared[i].name + " (Instance)";
                        }
                    }
                    m_Shared = m_Own;
                }
                return (Material[])m_Own.Clone();
            }
            set
            {
                m_Own = (Material[])value.Clone();
                m_Shared = m_Own;
            }
        }

        public Material material
        {
            get
            {
                Material[] m = materials;
                return m.Length > 0 ? m[0] : null;
            }
            set
            {
                Material[] m = materials;
                if (m.Length == 0)
                {
                    m = new Material[1];
                }
                m[0] = value;
                materials = m;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    // Immediate-mode GUI: only its global tint is read.
    public class GUI
    {
        public static Color color { get; set; } = Color.white;
    }
}

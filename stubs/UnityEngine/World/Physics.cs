// Stand-in for the Unity engine: physics (Ray, RaycastHit, LayerMask, Physics queries against collider bounds, trigger messages), colliders, Rigidbody, Collision.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }

        public override string ToString()
        {
            return "Origin: " + m_Origin + ", Dir: " + m_Direction;
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;

        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
    }

    public struct LayerMask
    {
        private int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m = new LayerMask();
            m.m_Mask = intVal;
            return m;
        }

        // Unity's built-in layers plus the user layers a stand-in scene may name (set by the layout or tests).
        private static readonly string[] s_Names = new string[32];

        static LayerMask()
        {
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
        }

        public static void SetLayerName(int layer, string name)
        {
            s_Names[layer] = name;
        }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++)
            {
                if (s_Names[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer > 31)
            {
                return "";
            }
            return s_Names[layer] ?? "";
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l != -1)
                {
                    mask |= 1 << l;
                }
            }
            return mask;
        }
    }

    public class Collider : Component
    {
        internal static readonly List<Collider> s_All = new List<Collider>();
        private bool m_Enabled = true;

        public Collider()
        {
            s_All.Add(this);
        }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger;
        public Material sharedMaterial;
        public Material material;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        public Bounds bounds
        {
            get { return WorldBounds(); }
        }

        // World axis-aligned box around a local box given by its centre and size.
        internal Bounds BoxToWorld(Vector3 localCenter, Vector3 localSize)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Vector3 c = t.TransformPoint(localCenter);
            Vector3 half = Vector3.Scale(localSize, scale) * 0.5f;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            Quaternion r = t.rotation;
            Vector3 ax = r * new Vector3(half.x, 0f, 0f);
            Vector3 ay = r * new Vector3(0f, half.y, 0f);
            Vector3 az = r * new Vector3(0f, 0f, half.z);
            Vector3 ext = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(c, ext * 2f);
        }

        internal virtual Bounds WorldBounds()
        {
            return BoxToWorld(Vector3.zero, Vector3.one);
        }

        internal bool IsLive()
        {
            if (this == null || !m_Enabled)
            {
                return false;
            }
            GameObject go = gameObject;
            return go != null && go.activeInHierarchy;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Physics.RayAgainst(this, ray, 0f, maxDistance, out hitInfo);
        }

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Bounds WorldBounds()
        {
            return BoxToWorld(center, size);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float m = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            float r = radius * m;
            return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override Bounds WorldBounds()
        {
            Vector3 size = new Vector3(radius * 2f, radius * 2f, radius * 2f);
            size[direction] = Math.Max(height, radius * 2f);
            return BoxToWorld(center, size);
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public bool isGrounded { get { return true; } }
        public Vector3 velocity { get; private set; }

        internal override Bounds WorldBounds()
        {
            Vector3 size = new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f);
            return BoxToWorld(center, size);
        }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
            return CollisionFlags.None;
        }

        public bool SimpleMove(Vector3 speed)
        {
            transform.position = transform.position + new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
            return true;
        }
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> s_All = new List<Rigidbody>();

        public Rigidbody()
        {
            s_All.Add(this);
        }

        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool detectCollisions = true;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
            {
                return;
            }
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Impulse:
                    velocity += force / m;
                    break;
                case ForceMode.VelocityChange:
                    velocity += force;
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.fixedDeltaTime;
                    break;
                default:
                    velocity += force / m * Time.fixedDeltaTime;
                    break;
            }
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 d = position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius)
            {
                return;
            }
            float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
            AddForce(d.normalized * f + Vector3.up * upwardsModifier, mode);
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        public void Sleep()
        {
            velocity = Vector3.zero;
            angularVelocity = Vector3.zero;
        }

        public void WakeUp()
        {
        }

        // A free body falls under gravity and moves with its velocity (no collision response).
        internal static void TickAll(float dt)
        {
            s_All.RemoveAll(b => b == null);
            foreach (Rigidbody b in s_All.ToArray())
            {
                if (b.isKinematic || b.gameObject == null || !b.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (b.useGravity)
                {
                    b.velocity += Physics.gravity * dt;
                }
                if (b.drag > 0f)
                {
                    b.velocity *= Math.Max(0f, 1f - b.drag * dt);
                }
                b.transform.position = b.transform.position + b.velocity * dt;
            }
        }
    }

    public struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal Collider m_ThisCollider;
        internal Collider m_OtherCollider;

        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
        public Collider thisCollider { get { return m_ThisCollider; } }
        public Collider otherCollider { get { return m_OtherCollider; } }
    }

    public class Collision
    {
        internal Collider m_Collider;
        internal ContactPoint[] m_Contacts = new ContactPoint[0];

        public Collider collider { get { return m_Collider; } }
        public GameObject gameObject { get { return m_Collider != null ? m_Collider.gameObject : null; } }
        public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
        public Rigidbody rigidbody { get { return m_Collider != null ? m_Collider.attachedRigidbody : null; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
        public Vector3 relativeVelocity { get { return Vector3.zero; } }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers = true;

        private static bool Selects(Collider c, int layerMask, QueryTriggerInteraction q)
        {
            if (!c.IsLive())
            {
                return false;
            }
            if ((layerMask & (1 << c.gameObject.layer)) == 0)
            {
                return false;
            }
            if (c.isTrigger)
            {
                if (q == QueryTriggerInteraction.Ignore || (q == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers))
                {
                    return false;
                }
            }
            return true;
        }

        // Ray (grown by radius for sphere casts) against the collider's world bounds.
        internal static bool RayAgainst(Collider c, Ray ray, float radius, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Bounds b = c.WorldBounds();
            if (radius > 0f)
            {
                b.extents = b.extents + new Vector3(radius, radius, radius);
            }
            float d;
            if (!b.IntersectRay(ray, out d) || d > maxDistance)
            {
                return false;
            }
            Vector3 p = ray.GetPoint(d);
            Vector3 local = p - b.center;
            Vector3 e = b.extents;
            Vector3 n = Vector3.zero;
            float best = -1f;
            for (int i = 0; i < 3; i++)
            {
                float f = e[i] > 0f ? Math.Abs(local[i]) / e[i] : 0f;
                if (f > best)
                {
                    best = f;
                    n = Vector3.zero;
                    n[i] = local[i] >= 0f ? 1f : -1f;
                }
            }
            if (d == 0f)
            {
                n = -ray.direction;
            }
            hit.m_Collider = c;
            hit.m_Distance = d;
            hit.m_Normal = n;
            hit.m_Point = radius > 0f ? p - n * radius : p;
            return true;
        }

        private static List<RaycastHit> CastAll(Ray ray, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Collider.s_All.RemoveAll(IsDestroyed);
            foreach (Collider c in Collider.s_All.ToArray())
            {
                RaycastHit h;
                if (Selects(c, layerMask, q) && RayAgainst(c, ray, radius, maxDistance, out h))
                {
                    hits.Add(h);
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        internal static bool IsDestroyed(Collider c)
        {
            return c == null;
        }

        private static bool CastFirst(Ray ray, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q, out RaycastHit hitInfo)
        {
            List<RaycastHit> hits = CastAll(ray, radius, maxDistance, layerMask, q);
            if (hits.Count == 0)
            {
                hitInfo = new RaycastHit();
                return false;
            }
            hitInfo = hits[0];
            return true;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastFirst(ray, 0f, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit h;
            return CastFirst(ray, 0f, maxDistance, layerMask, queryTriggerInteraction, out h);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastFirst(new Ray(origin, direction), 0f, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit h;
            return CastFirst(new Ray(origin, direction), 0f, maxDistance, layerMask, queryTriggerInteraction, out h);
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastAll(ray, 0f, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastAll(new Ray(origin, direction), 0f, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastFirst(new Ray(start, end - start), 0f, (end - start).magnitude, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit h;
            return Linecast(start, end, out h, layerMask, queryTriggerInteraction);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastFirst(ray, radius, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastFirst(new Ray(origin, direction), radius, maxDistance, layerMask, queryTriggerInteraction, out hitInfo);
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastAll(ray, radius, maxDistance, layerMask, queryTriggerInteraction).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> found = new List<Collider>();
            Collider.s_All.RemoveAll(IsDestroyed);
            foreach (Collider c in Collider.s_All.ToArray())
            {
                if (Selects(c, layerMask, queryTriggerInteraction) && c.WorldBounds().SqrDistance(position) <= radius * radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return OverlapSphere(position, radius, layerMask, queryTriggerInteraction).Length > 0;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
        }

        // Trigger pairs overlapping at the last step.
        private static readonly HashSet<KeyValuePair<Collider, Collider>> s_Touching = new HashSet<KeyValuePair<Collider, Collider>>();

        // Fires OnTriggerEnter/OnTriggerExit(Collider) when the bounds of a trigger start/stop overlapping another collider.
        internal static void Step()
        {
            Collider.s_All.RemoveAll(IsDestroyed);
            List<Collider> live = new List<Collider>();
            List<Bounds> bounds = new List<Bounds>();
            foreach (Collider c in Collider.s_All)
            {
                if (c.IsLive())
                {
                    live.Add(c);
                    bounds.Add(c.WorldBounds());
                }
            }
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i];
                    Collider b = live[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && bounds[i].Intersects(bounds[j]))
                    {
                        now.Add(new KeyValuePair<Collider, Collider>(a, b));
                    }
                }
            }
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            List<KeyValuePair<Collider, Collider>> exited = new List<KeyValuePair<Collider, Collider>>();
            foreach (KeyValuePair<Collider, Collider> p in now)
            {
                if (!s_Touching.Contains(p))
                {
                    entered.Add(p);
                }
            }
            foreach (KeyValuePair<Collider, Collider> p in s_Touching)
            {
                if (!now.Contains(p))
                {
                    exited.Add(p);
                }
            }
            s_Touching.Clear();
            s_Touching.UnionWith(now);
            foreach (KeyValuePair<Collider, Collider> p in exited)
            {
                Send(p.Key, "OnTriggerExit", p.Value);
                Send(p.Value, "OnTriggerExit", p.Key);
            }
            foreach (KeyValuePair<Collider, Collider> p in entered)
            {
                Send(p.Key, "OnTriggerEnter", p.Value);
                Send(p.Value, "OnTriggerEnter", p.Key);
            }
            foreach (KeyValuePair<Collider, Collider> p in now)
            {
                if (!entered.Contains(p))
                {
                    Send(p.Key, "OnTriggerStay", p.Value);
                    Send(p.Value, "OnTriggerStay", p.Key);
                }
            }
        }

        private static void Send(Collider to, string message, Collider other)
        {
            if (!to.IsLive() || !other.IsLive())
            {
                return;
            }
            to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}

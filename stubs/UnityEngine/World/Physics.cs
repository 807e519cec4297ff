// Stand-in for the Unity engine: physics queries (rays and spheres tested against the world bounds of active colliders on the layers in the mask), trigger messages, colliders, Rigidbody, Collision, Ray, RaycastHit.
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
        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
    }

    public class Collider : Component
    {
        internal static readonly List<Collider> s_All = new List<Collider>();
        private bool m_Enabled = true;
        public bool isTrigger;

        public Collider()
        {
            s_All.Add(this);
        }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // World axis-aligned box around a local box given by its centre and size.
        internal Bounds BoxToWorld(Vector3 localCenter, Vector3 localSize)
        {
            Transform t = transform;
            Vector3 c = t.TransformPoint(localCenter);
            Vector3 half = Vector3.Scale(localSize, t.lossyScale) * 0.5f;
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

        // A plain collider (a placeholder) is a unit box.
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

        /// <summary>
        /// Sphere bounds become the cube around the sphere, scaled by the largest axis of the lossy
        /// scale. Every query in this stub tests these axis-aligned boxes, unlike Unity, which
        /// tests the true sphere, capsule or rotated box. A ray here can therefore hit a corner
        /// Unity would miss.
        /// </summary>
        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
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
            // A capsule becomes a box of its full height and diameter, turned with the transform,
            // unlike Unity, which tests the rounded shape. Rays passing near its ends or edges can
            // hit empty corners here.
            Vector3 size = new Vector3(radius * 2f, radius * 2f, radius * 2f);
            size[direction] = Math.Max(height, radius * 2f);
            return BoxToWorld(center, size);
        }
    }

    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> s_All = new List<Rigidbody>();

        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public Vector3 velocity;

        public Rigidbody()
        {
            s_All.Add(this);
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
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius)
            {
                return;
            }
            float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
            // This stub adds the upward term to the force vector, unlike Unity, where
            // upwardsModifier moves the apparent explosion point down by that amount so that the
            // push tilts upward.
            AddForce(d.normalized * f + Vector3.up * upwardsModifier, mode);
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

    // Solid contacts are not simulated, so no Collision is ever sent; the type is named by handlers.
    public class Collision
    {
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        private static bool Selects(Collider c, int layerMask)
        {
            return c.IsLive() && (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        // Ray (grown by radius for sphere casts) against the collider's world bounds.
        private static bool RayAgainst(Collider c, Ray ray, float radius, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Bounds b = c.WorldBounds();
            if (radius > 0f)
            {
                b.extents = b.extents + new Vector3(radius, radius, radius);
            }
            // As in Unity, a cast does not detect a collider its origin is inside (a shot from
            // inside the shooter's own body goes on through it).
            Vector3 o = ray.origin;
            Vector3 lo = b.min;
            Vector3 hi = b.max;
            if (o.x > lo.x && o.x < hi.x && o.y > lo.y && o.y < hi.y && o.z > lo.z && o.z < hi.z)
            {
                return false;
            }
            float d;
            if (!b.IntersectRay(ray, out d) || d > maxDistance)
            {
                return false;
            }
            Vector3 p = ray.GetPoint(d);
            Vector3 local = p - b.center;
            Vector3 e = b.extents;
            Vector3 n = -ray.direction;
            if (d > 0f)
            {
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
            }
            hit.m_Collider = c;
            hit.m_Distance = d;
            hit.m_Normal = n;
            hit.m_Point = radius > 0f ? p - n * radius : p;
            return true;
        }

        private static bool IsDestroyed(Collider c)
        {
            return c == null;
        }

        private static bool CastFirst(Ray ray, float radius, float maxDistance, int layerMask, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            Collider.s_All.RemoveAll(IsDestroyed);
            foreach (Collider c in Collider.s_All.ToArray())
            {
                RaycastHit h;
                if (Selects(c, layerMask) && RayAgainst(c, ray, radius, maxDistance, out h) && (!found || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return CastFirst(ray, 0f, maxDistance, layerMask, out hitInfo);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return CastFirst(new Ray(origin, direction), 0f, maxDistance, layerMask, out hitInfo);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return CastFirst(ray, radius, maxDistance, layerMask, out hitInfo);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return CastFirst(new Ray(origin, direction), radius, maxDistance, layerMask, out hitInfo);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            Collider.s_All.RemoveAll(IsDestroyed);
            foreach (Collider c in Collider.s_All.ToArray())
            {
                // The distance is measured to the collider's axis-aligned world bounds. A collider
                // whose box corner lies within the radius is returned, even where Unity, testing
                // the real shape, would leave it out.
                if (Selects(c, layerMask) && c.WorldBounds().SqrDistance(position) <= radius * radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        // Trigger pairs overlapping at the last step.
        private static readonly HashSet<KeyValuePair<Collider, Collider>> s_Touching = new HashSet<KeyValuePair<Collider, Collider>>();

        // Sends OnTriggerEnter/OnTriggerStay/OnTriggerExit(Collider) to both objects while the bounds of a
        // trigger start to, go on and stop overlapping another collider's.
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
                    // Pairs here need no Rigidbody, unlike Unity, which sends trigger messages
                    // only when at least one of the two colliders has a Rigidbody. The overlap is
                    // also judged on world bounds rather than on the shapes.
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

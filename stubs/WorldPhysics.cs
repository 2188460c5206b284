// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run outside Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// With no collider, as in a default hit from a missed cast, this throws here; Unity gives
        /// null.
        /// </summary>
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Transform transform => rigidbody ? rigidbody.transform : collider.transform;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(center - size / 2), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - .5f, (i >> 1 & 1) - .5f, (i >> 2) - .5f))));
                return b;
            }
        }
    }

    [System.Flags]
    public enum RigidbodyConstraints { FreezePositionY = 4 }

    public class Rigidbody : Component
    {
        public float mass = 1, drag;
        public bool isKinematic;
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
        internal Vector3 acceleration;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
                return;
            switch (mode)
            {
                case ForceMode.Force: acceleration += force / mass; break;
                case ForceMode.Acceleration: acceleration += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static List<(Collider t, Collider o)> touching = new List<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity) => Cast(ray, 0, out hit, maxDistance);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) => Cast(new Ray(origin, direction), 0, out hit, maxDistance);

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance) => Cast(ray, radius, out hit, maxDistance);

        // Casts test colliders' world AABBs (grown by the radius), nearest first. Triggers are never hit
        // (a stand-in choice), and a collider the cast starts inside is skipped, as in Unity.
        static bool Cast(Ray ray, float radius, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            Vector3 o = ray.origin, d = ray.direction.normalized;
            if (d == Vector3.zero)
                return false;
            ray = new Ray(o, d);
            float best = maxDistance;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || c.isTrigger)
                    continue;
                var b = c.bounds;
                b.Expand(radius * 2);
                if (b.Contains(o) || !b.IntersectRay(ray, out float dist) || dist > best)
                    continue;
                best = dist;
                Vector3 p = o + d * dist, q = p - b.center, e = b.extents;
                float x = Mathf.Abs(q.x) / e.x, y = Mathf.Abs(q.y) / e.y, z = Mathf.Abs(q.z) / e.z;
                var n = x >= y && x >= z ? new Vector3(Mathf.Sign(q.x), 0, 0) : y >= z ? new Vector3(0, Mathf.Sign(q.y), 0) : new Vector3(0, 0, Mathf.Sign(q.z));
                hit = new RaycastHit { point = p - n * radius, normal = n, distance = dist, collider = c };
            }
            return hit.collider != null;
        }

        // Called by the host after each fixed step's FixedUpdate. No gravity and no collisions: bodies
        // just follow their forces; trigger enter/exit come from AABB overlap changes.
        internal static void Simulate(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb.isKinematic)
                    continue;
                rb.velocity += rb.acceleration * dt;
                rb.velocity *= 1 / (1 + rb.drag * dt);
                if ((rb.constraints & RigidbodyConstraints.FreezePositionY) != 0)
                    rb.velocity.y = 0;
                rb.transform.position += rb.velocity * dt;
                rb.acceleration = Vector3.zero;
            }
            var all = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.enabled)
                    all.Add(c);
            var now = new List<(Collider t, Collider o)>();
            foreach (var t in all)
                if (t.isTrigger)
                    foreach (var o in all)
                        if (!o.isTrigger && o.gameObject != t.gameObject && t.bounds.Intersects(o.bounds))
                            now.Add((t, o));
            var before = touching;
            touching = now;
            foreach (var p in now)
                if (!before.Exists(q => ReferenceEquals(q.t, p.t) && ReferenceEquals(q.o, p.o)))
                    Send(p, "OnTriggerEnter");
            foreach (var p in before)
                if (!now.Exists(q => ReferenceEquals(q.t, p.t) && ReferenceEquals(q.o, p.o)))
                    Send(p, "OnTriggerExit");
        }

        static void Send((Collider t, Collider o) p, string message)
        {
            if (p.t)
                p.t.gameObject.SendMessage(message, p.o);
            if (p.o)
                p.o.gameObject.SendMessage(message, p.t);
        }
    }
}

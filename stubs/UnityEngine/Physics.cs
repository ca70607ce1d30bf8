// Stand-in for Unity's physics, plain: each collider's bounds come from its transform and size; when two start to
// overlap in a frame, OnCollisionEnter (or OnTriggerEnter when either is a trigger) runs on both, with
// contacts[0].point; OnTriggerExit when they part. Physics.Raycast tests the same bounds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial material;

        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

        protected static Vector3 Abs(Vector3 v) { return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The box turned with its transform, held in the smallest upright box around it.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 x = transform.TransformVector(new Vector3(size.x, 0, 0)), y = transform.TransformVector(new Vector3(0, size.y, 0)), z = transform.TransformVector(new Vector3(0, 0, size.z));
                return new Bounds(transform.TransformPoint(center), Abs(x) + Abs(y) + Abs(z));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Abs(transform.lossyScale * (radius * 2f))); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = new Vector3(radius * 2f, radius * 2f, radius * 2f);
                if (direction == 0) s.x = height;
                else if (direction == 1) s.y = height;
                else s.z = height;
                return new Bounds(transform.TransformPoint(center), Abs(Vector3.Scale(transform.lossyScale, s)));
            }
        }
    }

    public class MeshCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;

        /// <summary>
        /// Adds force divided by mass straight to velocity, as Unity's Impulse mode does, whereas
        /// Unity's default Force mode also scales it by the fixed time step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force * (1f / mass); }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider thisCollider;
        public Collider otherCollider;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;

        public GameObject gameObject { get { return collider.gameObject; } }

        public Transform transform { get { return collider.transform; } }

        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider == null ? null : collider.transform; } }

        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        static List<Collider> Colliders()
        {
            return Engine.AllSceneObjects().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();
        }

        internal static void Step()
        {
            List<Collider> all = Colliders();
            var now = new HashSet<Tuple<Collider, Collider>>();
            // Pairs are tested by upright bounds only and need no Rigidbody, unlike Unity, which
            // tests the exact shapes and sends these messages only when a Rigidbody is involved.
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (all[i].gameObject != all[j].gameObject && all[i].bounds.Intersects(all[j].bounds))
                        now.Add(Tuple.Create(all[i], all[j]));
            foreach (Tuple<Collider, Collider> pair in now)
            {
                if (touching.Contains(pair)) continue;
                Collider a = pair.Item1, b = pair.Item2;
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter", b);
                    Send(b, "OnTriggerEnter", a);
                }
                else
                {
                    Vector3 point = Closest(b.bounds, a.bounds.center);
                    Send(a, "OnCollisionEnter", Hit(b, a, point));
                    Send(b, "OnCollisionEnter", Hit(a, b, point));
                }
            }
            // Only trigger pairs get an exit message, and no OnCollisionExit, OnCollisionStay or
            // OnTriggerStay is sent, unlike Unity.
            foreach (Tuple<Collider, Collider> pair in touching)
            {
                if (now.Contains(pair)) continue;
                Collider a = pair.Item1, b = pair.Item2;
                if (a.isTrigger || b.isTrigger)
                {
                    if (b.Live) Send(a, "OnTriggerExit", b);
                    if (a.Live) Send(b, "OnTriggerExit", a);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static Collision Hit(Collider other, Collider self, Vector3 point)
        {
            // relativeVelocity stays zero, unlike Unity.
            return new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, thisCollider = self, otherCollider = other, normal = (self.bounds.center - point).normalized } } };
        }

        static Vector3 Closest(Bounds b, Vector3 p)
        {
            return new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
        }

        static void Send(Collider to, string message, object arg)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy) return;
            foreach (MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (m.isActiveAndEnabled) Engine.CallMessage(m, message, arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            var ray = new Ray(origin, direction);
            float best = maxDistance;
            bool any = false;
            foreach (Collider c in Colliders())
            {
                // Triggers are always skipped, unlike Unity, where queries hit triggers by
                // default.
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.isTrigger) continue;
                float d;
                if (!c.bounds.IntersectRay(ray, out d) || d < 0f || d > best) continue;
                best = d;
                any = true;
                // The normal is the reverse of the ray, not the surface normal that Unity returns.
                hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
            }
            return any;
        }
    }
}

// Stand-in for Unity's physics: sphere and box colliders (boxes axis-aligned, no scale), the character
// controller, rigidbodies moved by forces in the physics step, raycasts, trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
        internal virtual Vector3 halfExtents { get { return Vector3.zero; } }
        internal virtual bool IsSphere { get { return false; } }
        internal virtual float Radius { get { return 0f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override bool IsSphere { get { return true; } }
        internal override float Radius { get { return radius; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 halfExtents { get { return size * 0.5f; } }
    }

    /// <summary>Treated as a box of its radius and height; Move moves the transform.</summary>
    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        internal override Vector3 halfExtents { get { return new Vector3(radius, Math.Max(height * 0.5f, radius), radius); } }
        /// <summary>
        /// The controller moves by the full motion and stops at no collider, unlike Unity, whose
        /// Move slides along colliders in its way and returns collision flags.
        /// </summary>
        public void Move(Vector3 motion) { transform.position += motion; }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
        Vector3 angularVelocity;
        Vector3 force;
        Vector3 torque;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public void AddForce(Vector3 f) { force += f; }
        public void AddTorque(Vector3 t) { torque += t; }

        internal void Integrate(float dt)
        {
            if (!isKinematic)
            {
                velocity += ((useGravity ? Physics.gravity : Vector3.zero) + force / mass) * dt;
                // Torque is divided by mass, not applied through an inertia tensor as in Unity, so
                // the turn rate does not depend on the body's shape or size.
                angularVelocity += torque / mass * dt;
                transform.position += velocity * dt;
                if (angularVelocity != Vector3.zero)
                {
                    transform.rotation = Quaternion.Euler(angularVelocity * Mathf.Rad2Deg * dt) * transform.rotation;
                }
            }
            force = torque = Vector3.zero;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
        /// <summary>
        /// This gives the collider's own transform, whereas in Unity it gives the transform of the
        /// attached rigidbody when there is one.
        /// </summary>
        public Transform transform { get { return collider ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

        static List<Collider> Live(bool triggers)
        {
            return World.objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.GetComponents<Collider>())
                .Where(c => c.enabled && (triggers || !c.isTrigger)).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }

        /// <summary>Nearest solid collider along the ray; one the ray starts inside is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            // Trigger colliders are never hit here, whereas Unity's raycasts hit triggers by
            // default.
            foreach (Collider c in Live(false))
            {
                float t;
                if (Intersect(c, origin, d, out t) && t <= best)
                {
                    best = t;
                    found = true;
                    hitInfo = new RaycastHit { point = origin + d * t, collider = c };
                }
            }
            return found;
        }

        static bool Intersect(Collider c, Vector3 o, Vector3 d, out float t)
        {
            Vector3 center = c.worldCenter;
            t = 0;
            if (c.IsSphere)
            {
                Vector3 m = o - center;
                float b = Vector3.Dot(m, d);
                float k = m.sqrMagnitude - c.Radius * c.Radius;
                float disc = b * b - k;
                if (k <= 0 || b > 0 || disc < 0)
                {
                    return false;
                }
                t = -b - (float)Math.Sqrt(disc);
                return true;
            }
            Vector3 h = c.halfExtents;
            float[] min = { center.x - h.x, center.y - h.y, center.z - h.z };
            float[] max = { center.x + h.x, center.y + h.y, center.z + h.z };
            float[] po = { o.x, o.y, o.z };
            float[] pd = { d.x, d.y, d.z };
            bool inside = true;
            float tmin = 0, tmax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                inside &= po[i] > min[i] && po[i] < max[i];
                if (Math.Abs(pd[i]) < 1e-8f)
                {
                    if (po[i] < min[i] || po[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - po[i]) / pd[i], t2 = (max[i] - po[i]) / pd[i];
                if (t1 > t2)
                {
                    float s = t1;
                    t1 = t2;
                    t2 = s;
                }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax)
                {
                    return false;
                }
            }
            if (inside)
            {
                return false;
            }
            t = tmin;
            return true;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (!a.IsSphere && b.IsSphere)
            {
                return Overlap(b, a);
            }
            Vector3 ca = a.worldCenter, cb = b.worldCenter;
            if (a.IsSphere && b.IsSphere)
            {
                return Vector3.Distance(ca, cb) < a.Radius + b.Radius;
            }
            Vector3 h = b.halfExtents;
            if (a.IsSphere)
            {
                var closest = new Vector3(Mathf.Clamp(ca.x, cb.x - h.x, cb.x + h.x), Mathf.Clamp(ca.y, cb.y - h.y, cb.y + h.y), Mathf.Clamp(ca.z, cb.z - h.z, cb.z + h.z));
                return Vector3.Distance(closest, ca) < a.Radius;
            }
            Vector3 g = a.halfExtents;
            return Math.Abs(ca.x - cb.x) < g.x + h.x && Math.Abs(ca.y - cb.y) < g.y + h.y && Math.Abs(ca.z - cb.z) < g.z + h.z;
        }

        static bool Related(Transform a, Transform b)
        {
            for (Transform t = a; !ReferenceEquals(t, null); t = t.parentTransform)
            {
                if (t == b)
                {
                    return true;
                }
            }
            for (Transform t = b; !ReferenceEquals(t, null); t = t.parentTransform)
            {
                if (t == a)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Moves the rigidbodies, then sends the trigger and collision messages of new and ended contacts.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in World.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Rigidbody>()).ToArray())
            {
                body.Integrate(dt);
            }
            List<Collider> all = Live(true);
            var now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A pair with a trigger gets messages even when neither side has a rigidbody,
                    // unlike Unity, which sends trigger messages only when one of the two has a
                    // rigidbody or character controller.
                    if (Related(a.transform, b.transform) || !trigger && a.attachedRigidbody == null && b.attachedRigidbody == null)
                    {
                        continue;
                    }
                    if (Overlap(a, b))
                    {
                        now.Add(Tuple.Create(a, b));
                    }
                }
            }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToArray())
            {
                // Only Enter messages are sent for new contacts, and ended collisions get no
                // OnCollisionExit, while Unity also sends OnCollisionExit and the Stay messages
                // each physics step.
                Contact(pair, pair.Item1.isTrigger || pair.Item2.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
            }
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToArray())
            {
                if (pair.Item1 && pair.Item2 && pair.Item1.enabled && pair.Item2.enabled && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy && (pair.Item1.isTrigger || pair.Item2.isTrigger))
                {
                    Contact(pair, "OnTriggerExit");
                }
            }
            touching = now;
        }

        static void Contact(Tuple<Collider, Collider> pair, string message)
        {
            Send(pair.Item1, pair.Item2, message);
            Send(pair.Item2, pair.Item1, message);
        }

        static void Send(Collider self, Collider other, string message)
        {
            if (!self || !other)
            {
                return;
            }
            object arg = message == "OnCollisionEnter" ? (object)new Collision { collider = other } : other;
            foreach (MonoBehaviour mb in self.gameObject.GetComponents<MonoBehaviour>())
            {
                World.Send(mb, message, arg);
            }
        }

        internal static void Reset() { touching.Clear(); }
    }
}

// Stand-in for the engine's physics, kept plain: rigidbodies move in fixed steps with gravity onto what
// lies below; colliders are boxes; when two meet, OnTriggerEnter (either is a trigger) or OnCollisionEnter
// goes to both sides' scripts, and solid bodies do not pass through each other. Raycast, OverlapSphere
// and WheelCollider.GetGroundHit query the same boxes. No rotation from contacts, no joints.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1, angularDrag = 0.05f;
        public bool useGravity = true;
        internal Vector3 force, angularVelocity, prevPosition;
        internal bool grounded, driven;

        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        public void AddForce(Vector3 f) => force += f;
        /// <summary>
        /// Divides by mass and adds to the angular velocity at once, while Unity scales torque by
        /// the body's inertia tensor, not its mass, and applies it in the next physics step.
        /// </summary>
        public void AddRelativeTorque(float x, float y, float z) =>
            angularVelocity += rotation * new Vector3(x, y, z) / mass * Time.fixedDeltaTime;

        /// <summary>A push away from the explosion, falling off with distance to nothing at explosionRadius;
        /// upwardsModifier moves the explosion's centre down, so the push lifts.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            float distance = Vector3.Distance(transform.position, explosionPosition);
            if (explosionRadius > 0 && distance > explosionRadius) return;
            Vector3 dir = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            if (dir == Vector3.zero) dir = Vector3.up;
            force += dir * (explosionRadius > 0 ? explosionForce * (1 - distance / explosionRadius) : explosionForce);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.par)
                {
                    Rigidbody rb = t.go.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        internal Physics.Box WorldBox()
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 half = Vector3.Scale(size, t.lossyScale) / 2, c = t.TransformPoint(center);
            Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward, e = Vector3.zero;
            // A rotated box becomes the axis-aligned box that encloses it, so overlaps, rays and
            // contact normals use a shape larger than Unity's oriented box collider.
            for (int i = 0; i < 3; i++) e[i] = Math.Abs(ax[i]) * Math.Abs(half.x) + Math.Abs(ay[i]) * Math.Abs(half.y) + Math.Abs(az[i]) * Math.Abs(half.z);
            return new Physics.Box { min = c - e, max = c + e };
        }
    }

    public struct WheelHit
    {
        public Collider collider;
    }

    public class WheelCollider : Collider
    {
        /// <summary>
        /// The radius is fixed here, while in Unity a WheelCollider's radius is a property that can
        /// be set.
        /// </summary>
        const float radius = 0.5f;

        /// <summary>The collider under the wheel, within its radius and a little suspension.</summary>
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            if (!Physics.Raycast(transform.position, -Vector3.up, out RaycastHit rh, radius + 0.5f)) return false;
            hit.collider = rh.collider;
            return true;
        }
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
        public GameObject gameObject;
        public Transform transform;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        internal struct Box
        {
            public Vector3 min, max;
            public Vector3 center => (min + max) / 2;
            public Box Shift(Vector3 d) => new Box { min = min + d, max = max + d };
            public bool Overlaps(Box b) => min.x < b.max.x && b.min.x < max.x && min.y < b.max.y && b.min.y < max.y && min.z < b.max.z && b.min.z < max.z;
            public bool Contains(Vector3 p) => p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }

        sealed class Entry { public BoxCollider collider; public Box box; public Rigidbody rb; }

        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static List<Entry> cache;
        static (int, int) cacheKey;
        static int steps;

        internal static void Reset() { contacts.Clear(); cache = null; steps = 0; }

        static List<Entry> Entries() => Host.physical.OfType<BoxCollider>().Where(c => c.enabled && c.gameObject.activeInHierarchy)
            .Select(c => new Entry { collider = c, box = c.WorldBox(), rb = c.attachedRigidbody }).ToList();

        static List<Entry> Query()
        {
            if (cache == null || cacheKey != (Host.frame, steps)) { cache = Entries(); cacheKey = (Host.frame, steps); }
            return cache;
        }

        internal static void Step(float dt)
        {
            steps++;
            Rigidbody[] bodies = Host.physical.OfType<Rigidbody>().Where(rb => rb.gameObject.activeInHierarchy).ToArray();
            foreach (Rigidbody rb in bodies)
            {
                bool wasGrounded = rb.grounded;
                rb.grounded = false;
                rb.prevPosition = rb.transform.position;
                rb.velocity += rb.force / rb.mass * dt;
                rb.force = Vector3.zero;
                if (rb.useGravity) rb.velocity += gravity * dt;
                // Ground friction is a fixed decay of horizontal velocity that is the same for
                // every surface; with dt 0.02 each step keeps 0.94 of it. Unity takes friction
                // from the colliders' physic materials.
                if (wasGrounded && !rb.driven) rb.velocity = new Vector3(rb.velocity.x * (1 - 3 * dt), rb.velocity.y, rb.velocity.z * (1 - 3 * dt));
                rb.transform.position += rb.velocity * dt;
                if (rb.angularVelocity.sqrMagnitude > 1e-8f)
                {
                    if (wasGrounded) rb.angularVelocity = new Vector3(0, rb.angularVelocity.y, 0);
                    rb.transform.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg, rb.angularVelocity) * rb.transform.rotation;
                    rb.angularVelocity /= 1 + rb.angularDrag * dt;
                }
            }

            List<Entry> all = Entries();
            var now = new HashSet<(Collider, Collider)>();
            var messages = new List<Action>();
            for (int i = 0; i < all.Count; i++)
            {
                Entry a = all[i];
                if (a.rb == null) continue;
                for (int j = 0; j < all.Count; j++)
                {
                    Entry b = all[j];
                    if (j == i || b.rb == a.rb || b.rb != null && j < i || !a.box.Overlaps(b.box)) continue;
                    var key = (a.collider, b.collider);
                    now.Add(key);
                    bool enter = !contacts.Contains(key);
                    // Only entry messages are sent, with no OnTriggerStay, OnTriggerExit,
                    // OnCollisionStay or OnCollisionExit, which Unity sends while contacts last
                    // and when they end.
                    if (a.collider.isTrigger || b.collider.isTrigger)
                    {
                        if (enter) messages.Add(() => { Send(a, "OnTriggerEnter", b.collider); Send(b, "OnTriggerEnter", a.collider); });
                        continue;
                    }
                    Vector3 rel = a.rb.velocity - (b.rb != null ? b.rb.velocity : Vector3.zero);
                    Resolve(a, b, all);
                    if (enter) messages.Add(() =>
                    {
                        Send(a, "OnCollisionEnter", new Collision { relativeVelocity = rel, gameObject = b.collider.gameObject, transform = b.collider.transform });
                        Send(b, "OnCollisionEnter", new Collision { relativeVelocity = -rel, gameObject = a.collider.gameObject, transform = a.collider.transform });
                    });
                }
            }
            contacts = now;
            foreach (Action m in messages) m();
        }

        static void Send(Entry e, string message, object arg)
        {
            e.collider.gameObject.SendMessage(message, arg);
            if (e.rb != null && e.rb.gameObject != e.collider.gameObject) e.rb.gameObject.SendMessage(message, arg);
        }

        static void Resolve(Entry a, Entry b, List<Entry> all)
        {
            Box pa = a.box.Shift(a.rb.prevPosition - a.rb.transform.position);
            Box pb = b.rb != null ? b.box.Shift(b.rb.prevPosition - b.rb.transform.position) : b.box;
            int axis = -1;
            float sign = 0;
            foreach (int k in new[] { 1, 0, 2 })
            {
                if (pa.min[k] >= pb.max[k] - 1e-3f) { axis = k; sign = 1; break; }
                if (pb.min[k] >= pa.max[k] - 1e-3f) { axis = k; sign = -1; break; }
            }
            if (axis < 0)
            {
                float best = float.MaxValue;
                for (int k = 0; k < 3; k++)
                {
                    float up = b.box.max[k] - a.box.min[k], down = a.box.max[k] - b.box.min[k];
                    if (k == 1 && b.rb == null) down = float.MaxValue; // what starts inside the static world comes out above
                    if (Math.Min(up, down) < best) { best = Math.Min(up, down); axis = k; sign = up < down ? 1 : -1; }
                }
            }
            float depth = sign > 0 ? b.box.max[axis] - a.box.min[axis] : a.box.max[axis] - b.box.min[axis];
            Vector3 n = Vector3.zero;
            n[axis] = sign;
            float ma = a.rb.mass, mb = b.rb != null ? b.rb.mass : float.PositiveInfinity;
            float shareA = b.rb != null ? mb / (ma + mb) : 1;
            Move(a.rb, n * depth * shareA, all);
            if (b.rb != null) Move(b.rb, -n * depth * (1 - shareA), all);
            Vector3 va = a.rb.velocity;
            float vb = b.rb != null ? b.rb.velocity[axis] : 0;
            if ((va[axis] - vb) * sign < 0)
            {
                float common = b.rb != null ? (ma * va[axis] + mb * vb) / (ma + mb) : 0;
                va[axis] = common;
                a.rb.velocity = va;
                if (b.rb != null) { Vector3 v = b.rb.velocity; v[axis] = common; b.rb.velocity = v; }
            }
            if (axis == 1 && sign > 0) a.rb.grounded = true;
            if (axis == 1 && sign < 0 && b.rb != null) b.rb.grounded = true;
        }

        static void Move(Rigidbody rb, Vector3 d, List<Entry> all)
        {
            rb.transform.position += d;
            foreach (Entry e in all) if (e.rb == rb) e.box = e.box.Shift(d);
        }

        /// <summary>
        /// Only BoxColliders are tested here, while Unity's Raycast also hits sphere, capsule, mesh
        /// and other colliders.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Entry e in Query())
            {
                if (e.box.Contains(origin)) continue;
                float tmin = 0, tmax = best;
                int hitAxis = -1;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    if (Math.Abs(d[k]) < 1e-8f) { miss = origin[k] < e.box.min[k] || origin[k] > e.box.max[k]; continue; }
                    float t1 = (e.box.min[k] - origin[k]) / d[k], t2 = (e.box.max[k] - origin[k]) / d[k];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tmin) { tmin = t1; hitAxis = k; }
                    if (t2 < tmax) tmax = t2;
                    miss = tmin > tmax;
                }
                if (miss || hitAxis < 0 || tmin > best) continue;
                best = tmin;
                found = true;
                Vector3 normal = Vector3.zero;
                normal[hitAxis] = d[hitAxis] > 0 ? -1 : 1;
                hitInfo = new RaycastHit { point = origin + d * tmin, normal = normal, collider = e.collider };
            }
            return found;
        }

        /// <summary>
        /// Like Raycast, this finds BoxColliders only, measuring from the sphere's centre to the
        /// nearest point of each one's enclosing axis-aligned box.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Query().Where(e =>
            {
                Vector3 closest = Vector3.zero;
                for (int k = 0; k < 3; k++) closest[k] = Mathf.Clamp(position[k], e.box.min[k], e.box.max[k]);
                return Vector3.Distance(closest, position) <= radius;
            }).Select(e => (Collider)e.collider).ToArray();
    }
}

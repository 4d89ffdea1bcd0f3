// Stand-in for Unity's engine (UnityEngine): written from what src/ calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // On this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public float drag;
        public float angularDrag = 0.05f;
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }

        public Collider collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;

        /// <summary>
        /// Gives the hit collider's own transform in this stub, unlike Unity, which gives the
        /// transform of the collider's Rigidbody when it has one.
        /// </summary>
        public Transform transform { get { return collider is null ? null : collider.transform; } }
    }

    public static class Physics
    {
        // Overlapping pairs from the last step, keyed by the colliders' ids.
        internal static Dictionary<(int, int), (SphereCollider a, SphereCollider b, bool trigger)> contacts =
            new Dictionary<(int, int), (SphereCollider, SphereCollider, bool)>();

        // Nearest enabled sphere collider of an active scene object (triggers included); layer 2 ignores rays.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = ~4)
        {
            hitInfo = default(RaycastHit);
            bool hit = false;
            // Only SphereColliders are tested in this stub, unlike Unity's Raycast, which hits
            // colliders of every shape.
            foreach (var c in EngineHost.Scene<SphereCollider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 center = c.WorldCenter, oc = ray.origin - center;
                float r = c.WorldRadius, b = Vector3.Dot(oc, ray.direction);
                float disc = b * b - (oc.sqrMagnitude - r * r);
                if (disc < 0) continue;
                float t = -b - Mathf.Sqrt(disc);
                if (t < 0 || t > maxDistance || (hit && t >= hitInfo.distance)) continue;
                hit = true;
                Vector3 p = ray.GetPoint(t);
                hitInfo = new RaycastHit { collider = c, point = p, normal = (p - center).normalized, distance = t };
            }
            return hit;
        }

        internal static void Simulate(float dt)
        {
            foreach (var rb in EngineHost.Scene<Rigidbody>())
            {
                if (rb.useGravity) rb.velocity += new Vector3(0, -9.81f * dt, 0);
                rb.velocity *= Mathf.Clamp01(1 - rb.drag * dt);
                rb.transform.position += rb.velocity * dt;
            }

            var cols = EngineHost.Scene<SphereCollider>().FindAll(c => c.enabled);
            var now = new Dictionary<(int, int), (SphereCollider a, SphereCollider b, bool trigger)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    SphereCollider a = cols[i], b = cols[j];
                    if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra != null && ReferenceEquals(ra, rb)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A trigger pair with no Rigidbody on either side still counts here, unlike
                    // Unity, which sends trigger messages only when one of the two colliders has a
                    // Rigidbody.
                    if (!trigger && ra == null && rb == null) continue;
                    // Overlaps only raise messages in this stub: unlike Unity, no contact pushes
                    // bodies apart or changes their velocity.
                    if ((a.WorldCenter - b.WorldCenter).magnitude > a.WorldRadius + b.WorldRadius) continue;
                    now[(Mathf.Min(a.id, b.id), Mathf.Max(a.id, b.id))] = (a, b, trigger);
                }

            var before = contacts;
            contacts = now;
            // Only Enter and Exit messages are sent in this stub, unlike Unity, which also sends
            // OnTriggerStay and OnCollisionStay on each step while a pair keeps overlapping.
            foreach (var p in now)
                if (!before.ContainsKey(p.Key)) Notify(p.Value.a, p.Value.b, p.Value.trigger, true);
            // Unity sends no exit for a collider that was disabled, deactivated or destroyed.
            foreach (var p in before)
                if (!now.ContainsKey(p.Key) && Present(p.Value.a) && Present(p.Value.b)) Notify(p.Value.a, p.Value.b, p.Value.trigger, false);
        }

        static bool Present(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

        static void Notify(Collider a, Collider b, bool trigger, bool enter)
        {
            string message = trigger ? (enter ? "OnTriggerEnter" : "OnTriggerExit") : (enter ? "OnCollisionEnter" : "OnCollisionExit");
            EngineHost.SendToObject(a.gameObject, message, trigger ? (object)b : new Collision(b));
            EngineHost.SendToObject(b.gameObject, message, trigger ? (object)a : new Collision(a));
        }
    }
}

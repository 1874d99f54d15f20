// Stand-in for Unity: plain physics. A collider is the box of its object's position and scale;
// rays meet boxes, a trigger overlap calls OnTriggerEnter once, and rigidbodies fall.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStub;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        internal Vector3 min => transform.position - Half;
        internal Vector3 max => transform.position + Half;
        Vector3 Half
        {
            get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2; }
        }
        internal bool Contains(Vector3 p) => p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
    }

    public class CharacterController : Collider
    {
        public void Move(Vector3 motion)
        {
            // Adds the full motion with no collision or sliding, unlike Unity's
            // CharacterController.Move, which stops at colliders in the way.
            if (enabled) transform.position += motion;
        }
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 linearVelocity, angularVelocity;
        public bool isKinematic;

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            Vector3 impulse = transform.rotation * force;
            // Mass is ignored here, whereas Unity divides the force by the rigidbody's mass in
            // both Force and Impulse modes.
            linearVelocity += mode == ForceMode.Impulse ? impulse : impulse * Time.fixedDeltaTime;
        }
    }

    public class Collision { }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Collider[] Colliders() =>
            Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToArray();

        /// <summary>Colliders the ray meets within maxDistance, nearest first; one it starts inside is not met.</summary>
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                if (c.Contains(ray.origin)) continue;
                float near = 0, far = maxDistance;
                if (Slab(ray.origin.x, ray.direction.x, c.min.x, c.max.x, ref near, ref far) &&
                    Slab(ray.origin.y, ray.direction.y, c.min.y, c.max.y, ref near, ref far) &&
                    Slab(ray.origin.z, ray.direction.z, c.min.z, c.max.z, ref near, ref far))
                    hits.Add(new RaycastHit { collider = c, distance = near });
            }
            int count = Math.Min(hits.Count, results.Length);
            // Hits come back sorted by distance; Unity leaves the order of RaycastNonAlloc results
            // undefined.
            hits.OrderBy(h => h.distance).Take(count).ToArray().CopyTo(results, 0);
            return count;
        }

        static bool Slab(float origin, float dir, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(dir) < 1e-6f) return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        internal static void Simulate()
        {
            foreach (GameObject g in Engine.Live().Where(g => g.activeInHierarchy))
                foreach (Rigidbody rb in g.components.OfType<Rigidbody>())
                {
                    if (rb.isKinematic) continue;
                    rb.linearVelocity += gravity * Time.fixedDeltaTime;
                    rb.transform.position += rb.linearVelocity * Time.fixedDeltaTime;
                }
            Collider[] colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // A trigger pair fires even when neither object has a rigidbody, which Unity
                    // requires, and non-trigger pairs never collide, so rigidbodies fall through
                    // everything.
                    if (!(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (Component c in a.gameObject.components.ToArray()) Engine.Call(c, "OnTriggerEnter", b);
                    foreach (Component c in b.gameObject.components.ToArray()) Engine.Call(c, "OnTriggerEnter", a);
                }
            touching = now;
        }

        static bool Overlap(Collider a, Collider b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
    }
}

// Stand-in for the Unity engine (not Unity's code): plain physics. Colliders are boxes aligned to the
// world axes; rays, sphere casts and overlaps find them; triggers report enter and exit; bodies move
// by their velocity. There is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();
        internal abstract Vector3 HalfSize { get; }
        internal abstract Vector3 LocalCenter { get; }
        /// <summary>The collider's box in the world.</summary>
        internal (Vector3 min, Vector3 max) Box
        {
            get
            {
                Vector3 centre = transform.TransformPoint(LocalCenter), half = HalfSize;
                return (centre - half, centre + half);
            }
        }
        internal bool Active => !destroyed && enabled && gameObject.activeInHierarchy;
        protected Vector3 Scaled(Vector3 size)
        {
            Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2;
            return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize => Scaled(size);
        internal override Vector3 LocalCenter => center;
    }

    /// <summary>The player's capsule, as a box around it.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        internal override Vector3 HalfSize => Scaled(new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));
        internal override Vector3 LocalCenter => center;

        /// <summary>True while a solid collider lies within 0.1 below the capsule.</summary>
        public bool isGrounded
        {
            // Unity sets isGrounded from the collisions of the last Move call; this stub instead
            // tests for overlap each time it is read, whether or not the controller has moved.
            get
            {
                var (min, max) = Box;
                var below = (min - new Vector3(0, 0.1f, 0), new Vector3(max.x, min.y, max.z));
                return Physics.Colliders(~0).Any(c => c != this && !c.isTrigger && Physics.Overlap(below, c.Box));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public void AddForce(Vector3 force) => velocity += force / mass * Time.deltaTime;
        /// <summary>
        /// The position is ignored and no torque results, unlike Unity, where a force applied away
        /// from the centre of mass also spins the body.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);
        /// <summary>Asleep while the kinetic energy per unit of mass is under 0.005.</summary>
        public bool IsSleeping() => 0.5f * velocity.sqrMagnitude < 0.005f;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static List<Collider> Colliders(int layerMask) =>
            Host.components.OfType<Collider>().Where(c => c.Active && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();

        internal static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) =>
            Cast(ray.origin, 0, ray.direction, out hit, maxDistance, layerMask);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, radius, direction, out hit, maxDistance, layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Colliders(layerMask).Where(c =>
            {
                var (min, max) = c.Box;
                return (Vector3.Max(min, Vector3.Min(max, position)) - position).sqrMagnitude <= radius * radius;
            }).ToArray();

        /// <summary>
        /// The nearest box that a sphere of the radius meets along the ray; a cast that starts inside a
        /// box passes through it.
        /// </summary>
        static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            direction = direction.normalized;
            Vector3 grow = Vector3.one * radius;
            foreach (Collider c in Colliders(layerMask))
            {
                var (min, max) = c.Box;
                min -= grow;
                max += grow;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector3 normal = Vector3.zero;
                bool missed = false;
                for (int i = 0; i < 3 && !missed; i++)
                {
                    float o = origin[i], d = direction[i];
                    if (Math.Abs(d) < 1e-9f) { missed = o < min[i] || o > max[i]; continue; }
                    float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near)
                    {
                        near = t1;
                        normal = i == 0 ? new Vector3(-Math.Sign(d), 0, 0) : i == 1 ? new Vector3(0, -Math.Sign(d), 0) : new Vector3(0, 0, -Math.Sign(d));
                    }
                    far = Math.Min(far, t2);
                    missed = near > far;
                }
                if (missed || near < 0 || near > maxDistance || (hit.collider != null && near >= hit.distance)) continue;
                hit = new RaycastHit { collider = c, distance = near, normal = normal, point = origin + direction * near - normal * radius };
            }
            return hit.collider != null;
        }

        /// <summary>Moves the bodies, then reports triggers that began or ceased to overlap.</summary>
        internal static void Simulate()
        {
            foreach (Rigidbody body in Host.components.OfType<Rigidbody>().Where(b => b.gameObject.activeInHierarchy).ToList())
                body.transform.position += body.velocity * Time.deltaTime;

            List<Collider> all = Colliders(~0);
            var boxes = all.Select(c => c.Box).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && (HasBody(a) || HasBody(b)) && Overlap(boxes[i], boxes[j]))
                        now.Add((a, b));
                }
            // Only enter and exit are reported; Unity also sends OnTriggerStay for each frame that
            // a pair keeps overlapping.
            foreach (var pair in now.Where(p => !touching.Contains(p))) Report(pair, "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1.Active && p.Item2.Active)) Report(pair, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static bool HasBody(Collider c) => c is CharacterController || c.attachedRigidbody != null;

        /// <summary>
        /// Messages go only to the two colliders' own objects, while Unity also sends trigger
        /// messages to the object that holds the attached rigidbody.
        /// </summary>
        static void Report((Collider a, Collider b) pair, string message)
        {
            foreach (MonoBehaviour m in pair.a.GetComponents<MonoBehaviour>().Where(m => m.awoken)) Host.Send(m, message, pair.b);
            foreach (MonoBehaviour m in pair.b.GetComponents<MonoBehaviour>().Where(m => m.awoken)) Host.Send(m, message, pair.a);
        }
    }
}

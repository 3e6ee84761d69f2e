// Plain stand-in of the Unity engine (Unity is not on these machines): rigidbodies keep the velocity their
// forces give and move by it; colliders have bounds for raycasts; contacts are delivered by the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        public bool isKinematic, useGravity = true;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // Velocity changes at once. Unity applies queued forces at the next physics step, so
            // velocity read right after AddForce is still unchanged there.
            velocity += mode switch
            {
                ForceMode.Force => force / mass * Time.fixedDeltaTime,
                ForceMode.Acceleration => force * Time.fixedDeltaTime,
                ForceMode.Impulse => force / mass,
                _ => force,
            };
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
        // Pushes away from the explosion, stronger nearer its centre, lifted by upwardsModifier.
        public void AddExplosionForce(float force, Vector3 at, float radius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            var d = position - (at - Vector3.up * upwardsModifier);
            float dist = d.magnitude;
            if (radius > 0 && dist > radius) return;
            AddForce((dist > 1e-5f ? d / dist : Vector3.up) * force * (radius > 0 ? 1 - dist / radius : 1), mode);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Vector3 LocalSize => Vector3.one;
        internal virtual Vector3 LocalCenter => Vector3.zero;
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(System.Math.Abs(s.x * LocalSize.x), System.Math.Abs(s.y * LocalSize.y), System.Math.Abs(s.z * LocalSize.z)));
            }
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Vector3 LocalSize => size;
        internal override Vector3 LocalCenter => center;
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 LocalSize => Vector3.one * radius * 2;
    }
    public class WheelCollider : Collider
    {
        public float steerAngle, radius = 0.5f;
        /// <summary>
        /// Derived from the body's speed with no slip: at 10 units per second and radius 0.5, 10 /
        /// (2π·0.5) · 60 ≈ 191. Unity reports the wheel's own simulated spin.
        /// </summary>
        public float rpm { get { var rb = attachedRigidbody; return rb == null ? 0 : rb.velocity.magnitude / (2 * Mathf.PI * radius) * 60; } }
    }

    /// <summary>A contact the host delivers with SendMessage("OnCollisionEnter", new Collision(other)).</summary>
    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); } else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }
        public static bool GetIgnoreCollision(Collider a, Collider b) => ignored.Contains((a, b));

        // Moves each non-kinematic body by its velocity: no forces, no contacts.
        internal static void Simulate(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
                if (!rb.isKinematic && rb.velocity != Vector3.zero) rb.transform.position += rb.velocity * dt;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);
        // The nearest enabled collider whose bounds the ray meets; a collider the ray starts inside is not hit, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hit = default;
            var ray = new Ray(origin, direction);
            float best = maxDistance;
            bool found = false;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var b = c.bounds;
                // Every collider, spheres and wheels included, is tested as its axis-aligned
                // bounds box, not its real shape as in Unity.
                if (b.Contains(origin) || !b.IntersectRay(ray, out float d) || d > best) continue;
                best = d; found = true;
                // The normal is the reversed ray direction, not the surface normal Unity gives.
                hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
            }
            return found;
        }
    }
}

// Plain stand-in of the Unity engine (Unity is not on these machines): rigidbodies keep the velocity their
// forces give and move by it; colliders have bounds for raycasts; contacts are delivered by the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7;
        public bool isKinematic, useGravity = true, detectCollisions = true;
        public RigidbodyConstraints constraints;
        public CollisionDetectionMode collisionDetectionMode;
        public RigidbodyInterpolation interpolation;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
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
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
        // Pushes away from the explosion, stronger nearer its centre, lifted by upwardsModifier.
        public void AddExplosionForce(float force, Vector3 at, float radius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            var d = position - (at - Vector3.up * upwardsModifier);
            float dist = d.magnitude;
            if (radius > 0 && dist > radius) return;
            AddForce((dist > 1e-5f ? d / dist : Vector3.up) * force * (radius > 0 ? 1 - dist / radius : 1), mode);
        }
        public void MovePosition(Vector3 p) => position = p;
        public void MoveRotation(Quaternion r) => rotation = r;
        public void Sleep() => velocity = angularVelocity = Vector3.zero;
        public void WakeUp() { }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public PhysicMaterial material, sharedMaterial;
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
    public class PhysicMaterial : Object { }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Vector3 LocalSize => size;
        internal override Vector3 LocalCenter => center;
    }
    public class SphereCollider : Collider
    {
        public Vector3 center; public float radius = 0.5f;
        internal override Vector3 LocalSize => Vector3.one * radius * 2;
        internal override Vector3 LocalCenter => center;
    }
    public class CapsuleCollider : Collider { public float radius = 0.5f, height = 2; }
    public class MeshCollider : Collider { public bool convex; }
    public class WheelCollider : Collider
    {
        public float motorTorque, brakeTorque, steerAngle, radius = 0.5f, suspensionDistance = 0.3f;
        public float rpm { get { var rb = attachedRigidbody; return rb == null ? 0 : rb.velocity.magnitude / (2 * Mathf.PI * radius) * 60; } }
        public bool isGrounded => true;
        public void GetWorldPose(out Vector3 pos, out Quaternion quat) { pos = transform.position; quat = transform.rotation; }
    }

    public class ContactPoint { public Vector3 point, normal; }

    /// <summary>A contact the host delivers with SendMessage("OnCollisionEnter", new Collision(other)).</summary>
    public class Collision
    {
        public Collision(Collider other) { collider = other; contacts = new[] { new ContactPoint { point = other.transform.position, normal = Vector3.up } }; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public ContactPoint[] contacts { get; }
        public Vector3 relativeVelocity => Vector3.zero;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = -5, AllLayers = -1;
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
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        // The nearest enabled collider whose bounds the ray meets; a collider the ray starts inside is not hit, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hit = default;
            var ray = new Ray(origin, direction);
            float best = maxDistance;
            bool found = false;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var b = c.bounds;
                if (b.Contains(origin) || !b.IntersectRay(ray, out float d) || d > best) continue;
                best = d; found = true;
                hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
            }
            return found;
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var ray = new Ray(origin, direction);
            return Object.FindObjectsOfType<Collider>()
                .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)
                .Select(c => (c, ok: c.bounds.IntersectRay(ray, out float d), d)).Where(x => x.ok && x.d <= maxDistance)
                .Select(x => new RaycastHit { collider = x.c, distance = x.d, point = ray.GetPoint(x.d), normal = -ray.direction }).ToArray();
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 &&
                (Vector3.Max(c.bounds.min, Vector3.Min(position, c.bounds.max)) - position).magnitude <= radius).ToArray();
    }
}

// Stand-in for Unity's physics (UnityEngine): rigidbodies with forces, drag and gravity, box and
// sphere contacts, raycasts, the character controller, and the camera's rays. Plain: spheres are
// the only moving shapes; boxes and spheres are what they collide with.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity physics for spheres moving among box and sphere colliders. Each step first
    /// applies kinematic moves, then integrates each free rigidbody's force, gravity and drag,
    /// carries it along with a kinematic body it rests on, and pushes its sphere out of overlapping
    /// live colliders, removing the velocity that points into each contact. Raycasts, CheckSphere
    /// and the character controller all reuse the per-collider ray and nearest-point tests.
    /// </summary>
    public class PhysicMaterial : Object
    {
        public float dynamicFriction = 0.6f;
        public PhysicMaterial() { }
        public PhysicMaterial(string n) { name = n; }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        PhysicMaterial instance;
        public PhysicMaterial sharedMaterial;
        public PhysicMaterial material
        {
            get => instance ??= sharedMaterial == null ? new PhysicMaterial("Default") :
                new PhysicMaterial(sharedMaterial.name) { dynamicFriction = sharedMaterial.dynamicFriction };
            set => instance = value;
        }
        /// <summary>
        /// Only this collider's own GameObject is searched, whereas Unity also finds a Rigidbody on
        /// a parent.
        /// </summary>
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
        /// <summary>
        /// Triggers are left out of every query here, whereas Unity's raycasts hit triggers unless
        /// Physics.queriesHitTriggers is turned off.
        /// </summary>
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy && !isTrigger;

        // Where a ray meets this collider (distance along the unit direction), or -1; a ray that
        // starts inside misses.
        internal virtual float Ray(Vector3 o, Vector3 d, out Vector3 normal) { normal = Vector3.zero; return -1; }
        // The point of this collider nearest to p, and whether p lies inside.
        internal virtual Vector3 Closest(Vector3 p, out bool inside, out Vector3 outward) { inside = false; outward = Vector3.up; return p; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        Vector3 Half { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }

        internal override float Ray(Vector3 o, Vector3 d, out Vector3 normal)
        {
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 lo = inv * (o - transform.TransformPoint(center)), ld = inv * d, h = Half;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1; float sign = 0;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ld[i]) < 1e-8f) { if (Math.Abs(lo[i]) > h[i]) return -1; continue; }
                float t1 = (-h[i] - lo[i]) / ld[i], t2 = (h[i] - lo[i]) / ld[i];
                float s = -1;
                if (t1 > t2) { float tt = t1; t1 = t2; t2 = tt; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0 || axis < 0) return -1;
            Vector3 n = Vector3.zero; n[axis] = sign;
            normal = transform.rotation * n;
            return tmin;
        }

        internal override Vector3 Closest(Vector3 p, out bool inside, out Vector3 outward)
        {
            Quaternion rot = transform.rotation;
            Vector3 c = transform.TransformPoint(center), l = Quaternion.Inverse(rot) * (p - c), h = Half, q = l;
            for (int i = 0; i < 3; i++) q[i] = Mathf.Clamp(l[i], -h[i], h[i]);
            inside = q == l;
            outward = Vector3.up;
            if (inside)
            {
                int best = 0; float least = float.MaxValue;
                for (int i = 0; i < 3; i++) if (h[i] - Math.Abs(l[i]) < least) { least = h[i] - Math.Abs(l[i]); best = i; }
                Vector3 n = Vector3.zero; n[best] = l[best] >= 0 ? 1 : -1;
                q[best] = h[best] * n[best];
                outward = rot * n;
            }
            return c + rot * q;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

        internal override float Ray(Vector3 o, Vector3 d, out Vector3 normal)
        {
            normal = Vector3.zero;
            Vector3 m = o - WorldCenter;
            float r = WorldRadius, b = Vector3.Dot(m, d), c = Vector3.Dot(m, m) - r * r;
            if (c <= 0) return -1;
            float disc = b * b - c;
            if (disc < 0 || b > 0) return -1;
            float t = -b - (float)Math.Sqrt(disc);
            normal = (o + d * t - WorldCenter).normalized;
            return t;
        }

        internal override Vector3 Closest(Vector3 p, out bool inside, out Vector3 outward)
        {
            Vector3 c = WorldCenter, d = p - c;
            inside = d.magnitude < WorldRadius;
            outward = d.magnitude > 1e-6f ? d.normalized : Vector3.up;
            return c + outward * WorldRadius;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1, drag, angularDrag = 0.05f;
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic;
        internal Vector3 force, lastPosition;
        internal Vector3? movePosition;
        internal Quaternion? moveRotation;
        internal Quaternion lastRotation;
        internal Rigidbody ground;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        // As Unity's ForceMode.Force: applied over the next physics step.
        public void AddForce(Vector3 f) => force += f;
        // A kinematic body moves there at the next physics step; a free one is put there at once.
        public void MovePosition(Vector3 p) { if (isKinematic) movePosition = p; else position = p; }
        public void MoveRotation(Quaternion q) => moveRotation = q;
        public void Sleep() { velocity = angularVelocity = Vector3.zero; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 o, Vector3 d) { origin = o; direction = d.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static IEnumerable<Collider> Colliders() =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
        {
            // On a miss the hit keeps this distance of float.MaxValue, whereas Unity leaves it at
            // its default, with distance 0.
            hit = new RaycastHit { distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (Collider c in Colliders())
            {
                float t = c.Ray(origin, d, out Vector3 n);
                if (t >= 0 && t <= distance && t < hit.distance) hit = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
            }
            return hit.collider != null;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(origin, direction, out hit, float.PositiveInfinity);
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) => Raycast(origin, direction, out _, distance);
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) => Raycast(ray.origin, ray.direction, out hit, distance);

        public static bool CheckSphere(Vector3 p, float r) =>
            Colliders().Any(c => { Vector3 q = c.Closest(p, out bool inside, out _); return inside || (q - p).magnitude < r; });

        // Pushes a sphere out of the colliders it overlaps; returns the contact normals and colliders.
        internal static List<(Vector3, Collider)> Resolve(ref Vector3 p, float r, Func<Collider, bool> skip)
        {
            var normals = new List<(Vector3, Collider)>();
            foreach (Collider c in Colliders())
            {
                if (skip(c)) continue;
                Vector3 q = c.Closest(p, out bool inside, out Vector3 outward);
                Vector3 d = p - q;
                if (!inside && d.magnitude >= r) continue;
                Vector3 n = inside ? outward : d.normalized;
                p = q + n * r;
                normals.Add((n, c));
            }
            return normals;
        }

        // One physics step: kinematic moves, then each free body: forces, gravity, drag, motion
        // and contacts; a sphere loses its speed into what it touches and, rolling on a collider,
        // slows by its angularDrag.
        internal static void Step(float dt)
        {
            var bodies = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList();
            foreach (Rigidbody rb in bodies)
            {
                rb.lastPosition = rb.transform.position;
                rb.lastRotation = rb.transform.rotation;
                if (rb.movePosition.HasValue) { rb.transform.position = rb.movePosition.Value; rb.movePosition = null; }
                if (rb.moveRotation.HasValue) { rb.transform.rotation = rb.moveRotation.Value; rb.moveRotation = null; }
            }
            foreach (Rigidbody rb in bodies)
            {
                if (rb.isKinematic || rb.destroyed) { rb.force = Vector3.zero; continue; }
                rb.velocity += rb.force / rb.mass * dt;
                rb.force = Vector3.zero;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.velocity *= Mathf.Clamp01(1 - rb.drag * dt);
                Vector3 p = rb.transform.position;
                // A body resting on a moving kinematic body is carried with it.
                Rigidbody g = rb.ground;
                if (g != null && g.isKinematic && !g.destroyed)
                    p = g.transform.position + g.transform.rotation * (Quaternion.Inverse(g.lastRotation) * (p - g.lastPosition));
                rb.ground = null;
                p += rb.velocity * dt;
                SphereCollider sc = rb.GetComponent<SphereCollider>();
                if (sc != null && sc.Live)
                {
                    Vector3 offset = sc.WorldCenter - rb.transform.position;
                    Vector3 c = p + offset;
                    foreach (var (n, hit) in Resolve(ref c, sc.WorldRadius, x => x.gameObject == rb.gameObject))
                    {
                        float into = Vector3.Dot(rb.velocity, n);
                        if (into < 0) rb.velocity -= n * into;
                        if (n.y > 0.5f)
                        {
                            rb.velocity *= 1f / (1f + rb.angularDrag * dt);
                            rb.ground = hit.attachedRigidbody ?? rb.ground;
                        }
                    }
                    p = c - offset;
                }
                rb.transform.position = p;
                // Angular velocity only decays here and never turns the body, and dynamicFriction
                // is never read, unlike Unity, which rotates bodies and applies friction.
                rb.angularVelocity *= Mathf.Clamp01(1 - rb.angularDrag * dt);
            }
        }
    }

    /// <summary>
    /// Collides as a sphere of radius at the transform's position, ignoring height and center where
    /// Unity uses a capsule. Its ray test always misses, so raycasts pass through it, unlike
    /// Unity's.
    /// </summary>
    public class CharacterController : Collider
    {
        public float height = 2, radius = 0.5f;
        public Vector3 center = Vector3.zero, velocity;
        public bool isGrounded;

        public void Move(Vector3 motion)
        {
            Vector3 start = transform.position, p = start + motion;
            var normals = Physics.Resolve(ref p, radius, c => c.gameObject == gameObject);
            isGrounded = normals.Any(n => n.Item1.y > 0.5f);
            if (Physics.Raycast(p, Vector3.down, out RaycastHit hit, height * 0.5f + 0.05f) && motion.y <= 0)
            {
                p.y = hit.point.y + height * 0.5f;
                isGrounded = true;
            }
            transform.position = p;
            velocity = Time.deltaTime > 0 ? (p - start) / Time.deltaTime : Vector3.zero;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Ray ScreenPointToRay(Vector3 sp)
        {
            float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (sp.x / Screen.width * 2 - 1) * h * Screen.width / Screen.height, y = (sp.y / Screen.height * 2 - 1) * h;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }
}

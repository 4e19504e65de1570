// Stand-in for the Unity engine: only what this game's scripts call (plain physics, raycasts, camera).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Moves every active, non-kinematic Rigidbody by gravity, its ConstantForce and its angular
    /// velocity in one explicit Euler step. It then tests each pair of enabled colliders on active
    /// objects, pushes spheres out of colliders that have no Rigidbody, and sends Enter messages
    /// for pairs that were not already in contact. Raycasts and the camera's screen mapping use the
    /// same world-space, axis-aligned shapes.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        /// <summary>
        /// Step never reads drag, so a body keeps its speed, unlike Unity, which slows a body by
        /// its drag every physics step.
        /// </summary>
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;

        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }
    }

    public class ConstantForce : Component
    {
        public Vector3 force { get; set; }
    }

    public class Collider : Component
    {
        static int count;
        internal readonly int id = ++count;

        public bool isTrigger { get; set; }
        public bool enabled { get; set; } = true;

        // The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var r = t.gameObject.rigidbody;
                    if (r != null)
                    {
                        return r;
                    }
                }
                return null;
            }
        }

        // Scale is the object's own localScale; rotation is ignored.
        internal Vector3 World(Vector3 local)
        {
            var s = transform.localScale;
            return transform.position + new Vector3(local.x * s.x, local.y * s.y, local.z * s.z);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal Vector3 WorldCenter => World(center);

        internal float WorldRadius
        {
            get
            {
                var s = transform.localScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        // Axis-aligned world box.
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            var s = transform.localScale;
            var half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2;
            var c = World(center);
            min = c - half;
            max = c + half;
        }
    }

    public class Collision
    {
        public GameObject gameObject => collider.gameObject;
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        const float Skin = 0.01f, Restitution = 0.5f, BounceThreshold = 2;
        static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        internal static void Reset()
        {
            contacts.Clear();
            gravity = new Vector3(0, -9.81f, 0);
        }

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (var o in Engine.objects)
            {
                if (o.activeInHierarchy)
                {
                    foreach (var c in o.components)
                    {
                        if (c is Collider col && col.enabled)
                        {
                            list.Add(col);
                        }
                    }
                }
            }
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (var o in Engine.objects.ToArray())
            {
                var r = o.rigidbody;
                if (r == null || r.isKinematic || !o.activeInHierarchy)
                {
                    continue;
                }
                var acc = r.useGravity ? gravity : Vector3.zero;
                if (o.constantForce != null)
                {
                    acc += o.constantForce.force / r.mass;
                }
                r.velocity += acc * dt;
                r.position += r.velocity * dt;
                var w = r.angularVelocity;
                if (w.sqrMagnitude > 0)
                {
                    o.transform.rotation = (Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * o.transform.rotation).Normalized;
                }
            }

            // Pairs stay in contact while within Skin, so a resting or rolling ball sends Enter only once.
            var cols = Colliders();
            var touching = new HashSet<(int, int)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == rb)
                    {
                        continue;
                    }
                    float depth = Overlap(a, b, out var normal);
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    if (depth > 0 || depth > -Skin && contacts.Contains(key))
                    {
                        touching.Add(key);
                    }
                    if (depth <= 0)
                    {
                        continue;
                    }
                    if (!contacts.Contains(key))
                    {
                        entered.Add((a, b));
                    }
                    // Only a sphere with a Rigidbody is moved out of a solid collider that has
                    // none; two bodies, or a box body, are left overlapping, unlike Unity, which
                    // separates every pair of solid colliders.
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        PushOut(a, ra, rb, normal, depth);
                        PushOut(b, rb, ra, -normal, depth);
                    }
                }
            }
            contacts = touching;

            // Only Enter messages are sent; Unity also sends OnTriggerStay, OnTriggerExit,
            // OnCollisionStay and OnCollisionExit, which never come here.
            foreach (var (a, b) in entered)
            {
                Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
                else if (ra != null && !ra.isKinematic || rb != null && !rb.isKinematic)
                {
                    var va = ra != null ? ra.velocity : Vector3.zero;
                    var vb = rb != null ? rb.velocity : Vector3.zero;
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b, relativeVelocity = va - vb });
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a, relativeVelocity = vb - va });
                }
            }
        }

        // A moving sphere leaves a solid collider that has no Rigidbody and bounces off it.
        static void PushOut(Collider c, Rigidbody r, Rigidbody other, Vector3 normal, float depth)
        {
            if (!(c is SphereCollider) || r == null || r.isKinematic || other != null)
            {
                return;
            }
            r.position += normal * depth;
            float vn = Vector3.Dot(r.velocity, normal);
            if (vn < 0)
            {
                // Slow impacts do not bounce (Unity's bounce threshold), so a ball comes to rest.
                r.velocity -= normal * (vn * (-vn < BounceThreshold ? 1 : 1 + Restitution));
            }
        }

        // Penetration depth (negative: the gap) and the normal pointing from b towards a.
        static float Overlap(Collider a, Collider b, out Vector3 normal)
        {
            normal = Vector3.zero;
            if (a is SphereCollider sa && b is SphereCollider sb)
            {
                var d = sa.WorldCenter - sb.WorldCenter;
                float m = d.magnitude;
                normal = m > 0 ? d / m : Vector3.up;
                return sa.WorldRadius + sb.WorldRadius - m;
            }
            if (a is SphereCollider s && b is BoxCollider box)
            {
                return SphereBox(s, box, out normal);
            }
            if (a is BoxCollider box2 && b is SphereCollider s2)
            {
                float depth = SphereBox(s2, box2, out normal);
                normal = -normal;
                return depth;
            }
            if (a is BoxCollider ba && b is BoxCollider bb)
            {
                ba.Bounds(out var minA, out var maxA);
                bb.Bounds(out var minB, out var maxB);
                float depth = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    depth = Math.Min(depth, Math.Min(maxA[i], maxB[i]) - Math.Max(minA[i], minB[i]));
                }
                return depth;
            }
            return float.NegativeInfinity;
        }

        static float SphereBox(SphereCollider s, BoxCollider b, out Vector3 normal)
        {
            var c = s.WorldCenter;
            b.Bounds(out var min, out var max);
            var d = c - new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
            float m = d.magnitude;
            if (m > 0)
            {
                normal = d / m;
                return s.WorldRadius - m;
            }
            // The centre is inside the box: leave through the nearest face.
            float best = float.MaxValue;
            normal = Vector3.up;
            for (int i = 0; i < 3; i++)
            {
                var axis = new Vector3(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0);
                if (c[i] - min[i] < best)
                {
                    best = c[i] - min[i];
                    normal = -axis;
                }
                if (max[i] - c[i] < best)
                {
                    best = max[i] - c[i];
                    normal = axis;
                }
            }
            return s.WorldRadius + best;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit, maxDistance, DefaultRaycastLayers);

        // Nearest hit, triggers included; a ray starting inside a collider does not hit it.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            bool found = false;
            foreach (var c in Colliders())
            {
                if (((1 << c.gameObject.layer) & layerMask) == 0)
                {
                    continue;
                }
                float t = c is SphereCollider s ? RaySphere(ray, s) : c is BoxCollider b ? RayBox(ray, b) : -1;
                if (t >= 0 && t <= maxDistance && (!found || t < hit.distance))
                {
                    found = true;
                    hit = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = c };
                }
            }
            return found;
        }

        static float RaySphere(Ray ray, SphereCollider s)
        {
            var m = ray.origin - s.WorldCenter;
            float r = s.WorldRadius, b = Vector3.Dot(m, ray.direction), c = m.sqrMagnitude - r * r, disc = b * b - c;
            if (c <= 0 || b > 0 || disc < 0)
            {
                return -1;
            }
            return -b - (float)Math.Sqrt(disc);
        }

        static float RayBox(Ray ray, BoxCollider box)
        {
            box.Bounds(out var min, out var max);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < min[i] || o > max[i])
                    {
                        return -1;
                    }
                    continue;
                }
                float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : -1;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;

        // The enabled camera on an active object tagged "MainCamera", looked up on each call.
        public static Camera main
        {
            get
            {
                foreach (var o in Engine.objects)
                {
                    if (o.tag == "MainCamera" && o.activeInHierarchy && o.camera is Camera c && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        float TanHalfFov => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 p)
        {
            var dir = new Vector3((2 * p.x / Screen.width - 1) * TanHalfFov * Aspect, (2 * p.y / Screen.height - 1) * TanHalfFov, 1);
            // The ray starts at the camera's position and nearClipPlane is not used, unlike Unity,
            // whose ScreenPointToRay starts the ray on the near clip plane.
            return new Ray(transform.position, transform.rotation * dir);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((l.x / (l.z * TanHalfFov * Aspect) + 1) * Screen.width / 2, (l.y / (l.z * TanHalfFov) + 1) * Screen.height / 2, l.z);
        }
    }
}

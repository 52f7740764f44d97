// Stand-in for Unity's physics API (UnityEngine): plain box physics written from the callers' needs;
// not Unity's code. Every collider is a world axis-aligned box (rotation is ignored).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Models Unity physics with world axis-aligned boxes, each built from a collider's local
    /// center and size, its transform's lossy scale and position. Ray queries test every enabled
    /// collider on live objects and keep the nearest hit. CharacterController.Move shifts the
    /// transform by the whole motion, lands on any box it crossed going down, then probes the
    /// ground and checks overlaps to set its flags and send hit messages. FixedStep moves
    /// non-kinematic rigidbodies by their velocity. Step compares this frame's overlapping pairs
    /// with the set kept from the last call to choose between Enter and Stay.
    /// </summary>
    public struct Bounds
    {
        internal Vector3 center;

        internal Bounds(Vector3 center, Vector3 extents)
        {
            this.center = center;
            this.extents = extents;
        }

        public Vector3 extents { get; set; }
    }

    public struct LayerMask
    {
        private int mask;

        // The layer names known to NameToLayer: Unity's built-in ones plus the one src names.
        internal static readonly Dictionary<string, int> hostLayers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
            { "StreetLight", 8 },
        };

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        // Host setting: lets a host fill LayerMask inspector fields (Unity has this conversion too).
        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { mask = value };
        }

        public static int NameToLayer(string layerName)
        {
            return layerName != null && hostLayers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    public struct RaycastHit
    {
        internal float distance;

        public Collider collider { get; internal set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Transform transform { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
    }

    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4,
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }    // host setting (Unity's inspector "Is Trigger")

        public Bounds bounds
        {
            get
            {
                // A disabled collider still reports its box here, unlike Unity, whose bounds is
                // empty when the collider is disabled or its object is inactive.
                GetBox(out Vector3 min, out Vector3 max);
                return new Bounds((min + max) * 0.5f, (max - min) * 0.5f);
            }
        }

        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.zero;

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (!ReferenceEquals(body, null) && !body.destroyed)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        // World box: local center/size scaled by the world scale, placed at the position.
        internal void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 center = transform.position + Vector3.Scale(LocalCenter, scale);
            Vector3 size = Vector3.Scale(LocalSize, scale);
            Vector3 half = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
            min = center - half;
            max = center + half;
        }

        internal bool InHierarchyOf(Transform root)
        {
            for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
            {
                if (ReferenceEquals(t, root))
                {
                    return true;
                }
            }
            return false;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center;               // host setting
        public Vector3 size = Vector3.one;   // host setting

        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center;        // host setting
        public float radius = 0.5f;   // host setting
        public float height = 2f;     // host setting (total height, caps included)

        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// Unity's capsule can lie along X or Z through its direction setting, but here it always
        /// stands along Y.
        /// </summary>
        internal override Vector3 LocalSize => new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius);
    }

    public class CharacterController : Collider
    {
        internal const float skinWidth = 0.08f;

        public Vector3 center;        // host setting
        public float radius = 0.5f;   // host setting
        public float height = 2f;     // host setting

        [NonSerialized] private bool grounded;

        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => new Vector3(2f * radius, Math.Max(height, 2f * radius), 2f * radius);

        public bool isGrounded => grounded;

        bool IsSolidOther(Collider c) => !c.isTrigger && !c.InHierarchyOf(transform);

        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled || destroyed || !gameObject.activeInHierarchy)
            {
                return CollisionFlags.None;
            }
            // The whole motion is applied without a sweep, so the controller can end up inside a
            // wall, which is only reported as Sides; Unity's controller stops at colliders in its
            // way and slides along them.
            transform.position = transform.position + motion;
            GetBox(out Vector3 min, out Vector3 max);
            List<Collider> others = Physics.Colliders().FindAll(IsSolidOther);

            // A downward move that crossed the top of a solid box under the controller stops on it.
            if (motion.y < 0f)
            {
                float previousBottom = min.y - motion.y;
                float top = float.NegativeInfinity;
                foreach (Collider c in others)
                {
                    c.GetBox(out Vector3 cmin, out Vector3 cmax);
                    if (min.x < cmax.x && max.x > cmin.x && min.z < cmax.z && max.z > cmin.z
                        && cmax.y > min.y && cmax.y <= previousBottom + 1e-4f)
                    {
                        top = Math.Max(top, cmax.y);
                    }
                }
                if (!float.IsNegativeInfinity(top))
                {
                    transform.position = transform.position + new Vector3(0f, top - min.y, 0f);
                    GetBox(out min, out max);
                }
            }

            var hits = new List<Collider>();
            Vector3 foot = new Vector3((min.x + max.x) * 0.5f, min.y + 0.05f, (min.z + max.z) * 0.5f);
            grounded = Physics.Cast(foot, Vector3.down, 0.05f + 0.1f + skinWidth, ~0, IsSolidOther, out RaycastHit ground);
            CollisionFlags flags = CollisionFlags.None;
            if (grounded)
            {
                hits.Add(ground.collider);
                flags |= CollisionFlags.Below;
            }
            foreach (Collider c in others)
            {
                if (!hits.Contains(c) && Physics.Overlap(this, c, false))
                {
                    hits.Add(c);
                    flags |= CollisionFlags.Sides;
                }
            }
            foreach (Collider c in hits)
            {
                if (destroyed || !gameObject.activeInHierarchy)
                {
                    break;
                }
                gameObject.SendMessageInternal("OnControllerColliderHit", new ControllerColliderHit(c));
            }
            return flags;
        }
    }

    public class Rigidbody : Component
    {
        [NonSerialized] internal Vector3 velocity;

        public bool isKinematic { get; set; }

        // Unity's ForceMode.Force over one fixed step with mass 1.
        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
            {
                velocity = velocity + force * 0.02f;
            }
        }
    }

    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
            gameObject = other.gameObject;
        }

        public Collider collider { get; }
        public GameObject gameObject { get; }
    }

    public class ControllerColliderHit
    {
        internal ControllerColliderHit(Collider hit)
        {
            collider = hit;
        }

        public Collider collider { get; }
    }

    public class Physics
    {
        // Unity's default mask for queries: every layer but "Ignore Raycast" (2).
        internal const int DefaultRaycastLayers = ~(1 << 2);

        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(PairComparer.Instance);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(origin, direction, maxDistance, DefaultRaycastLayers, null, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Cast(ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers, null, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Cast(ray.origin, ray.direction, maxDistance, DefaultRaycastLayers, null, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, maxDistance, layerMask, null, out hitInfo);
        }

        // Enabled colliders on live objects, in creation order.
        internal static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in GameObject.Live())
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider col && col.enabled && !col.destroyed)
                    {
                        list.Add(col);
                    }
                }
            }
            return list;
        }

        // Nearest box the ray crosses; as in Unity, a box that holds the ray's origin is not hit.
        internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask,
            Func<Collider, bool> accept, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float length = direction.magnitude;
            if (length < 1e-8f || maxDistance < 0f)
            {
                return false;
            }
            Vector3 dir = direction * (1f / length);
            bool found = false;
            foreach (Collider c in Colliders())
            {
                int layer = c.gameObject.layer;
                if (layer < 0 || layer > 31 || (layerMask & (1 << layer)) == 0 || (accept != null && !accept(c)))
                {
                    continue;
                }
                c.GetBox(out Vector3 min, out Vector3 max);
                if (RayBox(origin, dir, min, max, out float t, out Vector3 normal) && t <= maxDistance
                    && (!found || t < hitInfo.distance))
                {
                    found = true;
                    Rigidbody body = c.attachedRigidbody;
                    hitInfo = new RaycastHit
                    {
                        distance = t,
                        point = origin + dir * t,
                        normal = normal,
                        collider = c,
                        rigidbody = body,
                        transform = ReferenceEquals(body, null) ? c.transform : body.transform,
                    };
                }
            }
            return found;
        }

        // Slab test against an axis-aligned box; dir is normalized.
        static bool RayBox(Vector3 o, Vector3 dir, Vector3 min, Vector3 max, out float t, out Vector3 normal)
        {
            t = 0f;
            normal = -dir;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = Axis(o, i), di = Axis(dir, i), lo = Axis(min, i), hi = Axis(max, i);
                if (Math.Abs(di) < 1e-8f)
                {
                    if (oi < lo || oi > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                }
                if (t1 > near)
                {
                    near = t1;
                    axis = i;
                }
                far = Math.Min(far, t2);
                if (near > far || far < 0f)
                {
                    return false;
                }
            }
            if (near < 0f)
            {
                return false;   // starts inside
            }
            t = near;
            float side = Axis(dir, axis) > 0f ? -1f : 1f;
            normal = new Vector3(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f);
            return true;
        }

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        internal static bool Overlap(Collider a, Collider b, bool touchingCounts)
        {
            a.GetBox(out Vector3 amin, out Vector3 amax);
            b.GetBox(out Vector3 bmin, out Vector3 bmax);
            if (touchingCounts)
            {
                return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y
                    && amin.z <= bmax.z && amax.z >= bmin.z;
            }
            return amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y
                && amin.z < bmax.z && amax.z > bmin.z;
        }

        internal static void FixedStep(float dt)
        {
            foreach (GameObject go in GameObject.Live())
            {
                foreach (Component c in go.components)
                {
                    if (c is Rigidbody body && !body.destroyed && !body.isKinematic)
                    {
                        // No gravity and no collision response are applied here, unlike a Unity
                        // Rigidbody, which uses gravity by default and is pushed out of other
                        // colliders.
                        body.transform.position = body.transform.position + body.velocity * dt;
                    }
                }
            }
        }

        // Trigger messages (Enter, then Stay) and OnCollisionEnter for this frame's overlapping pairs.
        // Pairs on one object or one rigidbody do not interact; pairs that part are simply forgotten
        // (src has no OnTriggerExit).
        internal static void Step()
        {
            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>(PairComparer.Instance);
            var messages = new List<(Collider, Collider, bool, bool)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ReferenceEquals(a.gameObject, b.gameObject) || (!ReferenceEquals(ra, null) && ReferenceEquals(ra, rb)))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Trigger pairs get messages even when neither side has a rigidbody, and a
                    // kinematic rigidbody is enough for OnCollisionEnter. Unity sends trigger
                    // messages only when one side has a Rigidbody or CharacterController, and
                    // collision messages only when one side has a non-kinematic Rigidbody.
                    if (!trigger && ReferenceEquals(ra, null) && ReferenceEquals(rb, null))
                    {
                        continue;
                    }
                    if (Overlap(a, b, true))
                    {
                        now.Add((a, b));
                        bool first = !touching.Contains((a, b));
                        if (trigger || first)
                        {
                            messages.Add((a, b, trigger, first));
                        }
                    }
                }
            }
            touching = now;
            foreach ((Collider a, Collider b, bool trigger, bool first) in messages)
            {
                if (trigger)
                {
                    string method = first ? "OnTriggerEnter" : "OnTriggerStay";
                    Send(a, method, b);
                    Send(b, method, a);
                }
                else
                {
                    Send(a, "OnCollisionEnter", new Collision(b));
                    Send(b, "OnCollisionEnter", new Collision(a));
                }
            }
        }

        static void Send(Collider target, string method, object arg)
        {
            GameObject go = target.gameObject;
            if (!ReferenceEquals(go, null) && !go.destroyed && go.activeInHierarchy)
            {
                go.SendMessageInternal(method, arg);
            }
        }

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            internal static readonly PairComparer Instance = new PairComparer();

            public bool Equals((Collider, Collider) x, (Collider, Collider) y)
            {
                return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
            }

            public int GetHashCode((Collider, Collider) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
            }
        }
    }
}

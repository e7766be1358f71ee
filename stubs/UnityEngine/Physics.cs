// Stand-in for the Unity engine (UnityEngine): axis-aligned box physics (colliders, character controller, raycasts, trigger and collision messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent) {
                    var r = t.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return BoxMath.Of(transform, center, size); } }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2f;
        public Vector3 center;
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        /// <summary>
        /// The controller is an upright box as wide as twice the radius here, where Unity uses a
        /// capsule.
        /// </summary>
        public override Bounds bounds { get { return BoxMath.Of(transform, center, new Vector3(2 * radius, height, 2 * radius)); } }

        public CollisionFlags Move(Vector3 motion)
        {
            var solids = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && !c.isTrigger && c.gameObject != gameObject && !Physics.Ignored(this, c)) solids.Add(c);
            Bounds start = bounds;
            Vector3 moved = Vector3.zero;
            var flags = CollisionFlags.None;
            var hits = new List<ControllerColliderHit>();
            // Motion is resolved against boxes one axis at a time (x, then y, then z), with none
            // of the slope limit, step offset or sliding that Unity's controller applies.
            for (int axis = 0; axis < 3; axis++) {
                float d = BoxMath.Get(motion, axis);
                if (d == 0) continue;
                var b = new Bounds(start.center + moved, start.size);
                float best = Math.Abs(d);
                var blockers = new List<KeyValuePair<Collider, Bounds>>();
                foreach (var c in solids) {
                    Bounds o = c.bounds;
                    if (!BoxMath.OverlapExcept(b, o, axis)) continue;
                    float gap = d > 0 ? BoxMath.Get(o.min, axis) - BoxMath.Get(b.max, axis) : BoxMath.Get(b.min, axis) - BoxMath.Get(o.max, axis);
                    if (gap < -Physics.Skin) continue;
                    float free = Math.Max(0f, gap - Physics.Skin);
                    if (free >= Math.Abs(d) || free > best + 1e-5f) continue;
                    if (free < best - 1e-5f) blockers.Clear();
                    best = Math.Min(best, free);
                    blockers.Add(new KeyValuePair<Collider, Bounds>(c, o));
                }
                moved += BoxMath.Axis(axis, Math.Sign(d) * best);
                if (blockers.Count == 0) continue;
                flags |= axis != 1 ? CollisionFlags.Sides : d < 0 ? CollisionFlags.Below : CollisionFlags.Above;
                Vector3 c0 = b.center + moved;
                foreach (var kv in blockers) {
                    Bounds o = kv.Value;
                    var p = new Vector3(Mathf.Clamp(c0.x, o.min.x, o.max.x), Mathf.Clamp(c0.y, o.min.y, o.max.y), Mathf.Clamp(c0.z, o.min.z, o.max.z));
                    p = BoxMath.With(p, axis, BoxMath.Get(d > 0 ? o.min : o.max, axis));
                    hits.Add(new ControllerColliderHit { collider = kv.Key, point = p });
                }
            }
            transform.position = transform.position + moved;
            collisionFlags = flags;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            foreach (var h in hits) gameObject.SendMessage("OnControllerColliderHit", h, SendMessageOptions.DontRequireReceiver);
            return flags;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get { return transform.position; } }
        /// <summary>
        /// The position changes at once here, while Unity moves the body during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal const float Skin = 0.001f;
        static readonly HashSet<long> ignored = new HashSet<long>();
        static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

        static long Key(Collider a, Collider b)
        {
            int i = a.GetInstanceID(), j = b.GetInstanceID();
            return i < j ? ((long)i << 32) | (uint)j : ((long)j << 32) | (uint)i;
        }

        static readonly HashSet<int> ignoredLayers = new HashSet<int>();

        internal static bool Ignored(Collider a, Collider b)
        {
            return ignored.Contains(Key(a, b)) || ignoredLayers.Contains(LayerKey(a.gameObject.layer, b.gameObject.layer));
        }

        static int LayerKey(int a, int b) { return a < b ? a * 32 + b : b * 32 + a; }

        /// <summary>Host side: the project's layer collision matrix.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignoredLayers.Add(LayerKey(layer1, layer2)); else ignoredLayers.Remove(LayerKey(layer1, layer2));
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore) ignored.Add(Key(collider1, collider2)); else ignored.Remove(Key(collider1, collider2));
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            float len = direction.magnitude;
            if (len == 0) return false;
            Vector3 d = direction / len;
            bool found = false;
            float best = maxDistance;
            foreach (var c in Object.FindObjectsOfType<Collider>()) {
                // Triggers are always skipped here, while Unity's raycasts hit triggers by default
                // (Physics.queriesHitTriggers).
                if (!c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (BoxMath.Contains(b, origin)) continue;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int nearAxis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++) {
                    float o = BoxMath.Get(origin, i), di = BoxMath.Get(d, i), lo = BoxMath.Get(b.min, i), hi = BoxMath.Get(b.max, i);
                    if (di == 0) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / di, t2 = (hi - o) / di;
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > near) { near = t1; nearAxis = i; }
                    far = Math.Min(far, t2);
                    miss = near > far;
                }
                if (miss || nearAxis < 0 || near < 0 || near > best || (found && near == best)) continue;
                found = true;
                best = near;
                hitInfo = new RaycastHit { point = origin + d * near, normal = BoxMath.Axis(nearAxis, -Math.Sign(BoxMath.Get(d, nearAxis))), collider = c };
            }
            return found;
        }

        static bool Alive(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

        internal static void Step()
        {
            var all = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>()) if (c.enabled) all.Add(c);
            int n = all.Count;
            var box = new Bounds[n];
            var body = new bool[n];
            var dynamic = new bool[n];
            for (int i = 0; i < n; i++) {
                box[i] = all[i].bounds;
                body[i] = all[i].attachedRigidbody != null;
                dynamic[i] = body[i] || all[i].GetComponent<CharacterController>() != null;
            }
            var now = new Dictionary<long, Collider[]>();
            var enters = new List<Collider[]>();
            for (int i = 0; i < n; i++) {
                for (int j = i + 1; j < n; j++) {
                    Collider a = all[i], b = all[j];
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? !dynamic[i] && !dynamic[j] : !body[i] && !body[j]) continue;
                    if (!BoxMath.Overlap(box[i], box[j]) || a.gameObject == b.gameObject || Ignored(a, b)) continue;
                    long k = Key(a, b);
                    now[k] = new[] { a, b };
                    if (!touching.ContainsKey(k)) enters.Add(now[k]);
                }
            }
            var exits = new List<Collider[]>();
            foreach (var kv in touching)
                if (!now.ContainsKey(kv.Key) && (kv.Value[0].isTrigger || kv.Value[1].isTrigger) && Alive(kv.Value[0]) && Alive(kv.Value[1]) && !Ignored(kv.Value[0], kv.Value[1]))
                    exits.Add(kv.Value);
            touching = now;
            // Only OnTriggerEnter, OnCollisionEnter and OnTriggerExit are ever sent by this step;
            // Unity also sends the Stay messages and OnCollisionExit.
            foreach (var p in enters) {
                if (p[0].isTrigger || p[1].isTrigger) {
                    Send(p[0], "OnTriggerEnter", p[1]);
                    Send(p[1], "OnTriggerEnter", p[0]);
                } else {
                    Bounds b0 = p[0].bounds, b1 = p[1].bounds;
                    Send(p[0], "OnCollisionEnter", Contact(p[1], b0, b1));
                    Send(p[1], "OnCollisionEnter", Contact(p[0], b1, b0));
                }
            }
            foreach (var p in exits) {
                Send(p[0], "OnTriggerExit", p[1]);
                Send(p[1], "OnTriggerExit", p[0]);
            }
        }

        static void Send(Collider to, string message, object arg)
        {
            if (Alive(to)) to.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static Collision Contact(Collider other, Bounds a, Bounds b)
        {
            int axis = 0;
            float least = float.PositiveInfinity;
            for (int i = 0; i < 3; i++) {
                float pen = Math.Min(BoxMath.Get(a.max, i) - BoxMath.Get(b.min, i), BoxMath.Get(b.max, i) - BoxMath.Get(a.min, i));
                if (pen < least) { least = pen; axis = i; }
            }
            Vector3 lo = Vector3.Max(a.min, b.min), hi = Vector3.Min(a.max, b.max);
            var normal = BoxMath.Axis(axis, BoxMath.Get(a.center, axis) >= BoxMath.Get(b.center, axis) ? 1 : -1);
            return new Collision {
                collider = other,
                contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = normal } }
            };
        }

        internal static void ResetForHost()
        {
            ignored.Clear();
            ignoredLayers.Clear();
            touching.Clear();
        }
    }

    // Axis-aligned box helpers shared by the physics and rendering stand-ins.
    internal static class BoxMath
    {
        internal static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        internal static Vector3 With(Vector3 v, int i, float s)
        {
            if (i == 0) v.x = s; else if (i == 1) v.y = s; else v.z = s;
            return v;
        }

        internal static Vector3 Axis(int i, float s) { return With(Vector3.zero, i, s); }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

        internal static Bounds Of(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 s = t.lossyScale;
            // Rotation is ignored: the box keeps its size times scale, while Unity's bounds
            // enclose the rotated shape.
            return new Bounds(t.position + Vector3.Scale(center, s), Abs(Vector3.Scale(size, s)));
        }

        const float Eps = 1e-5f;

        static bool Overlaps(Bounds a, Bounds b, int i)
        {
            return Get(a.min, i) < Get(b.max, i) - Eps && Get(b.min, i) < Get(a.max, i) - Eps;
        }

        internal static bool Overlap(Bounds a, Bounds b) { return Overlaps(a, b, 0) && Overlaps(a, b, 1) && Overlaps(a, b, 2); }

        internal static bool OverlapExcept(Bounds a, Bounds b, int axis)
        {
            for (int i = 0; i < 3; i++) if (i != axis && !Overlaps(a, b, i)) return false;
            return true;
        }

        internal static bool Contains(Bounds b, Vector3 p)
        {
            return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y && p.z >= b.min.z && p.z <= b.max.z;
        }
    }
}

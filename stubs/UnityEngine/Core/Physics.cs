// Stand-in for the Unity engine: plain physics with axis-aligned boxes (colliders, rigidbodies, raycasts,
// trigger and collision messages). Solid boxes stop bodies at their faces; no rotation solving, friction or bounce.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colliders and rigidbodies live in static lists. Step moves each participating non-kinematic
    /// body by gravity, drag and velocity, lifts it onto the highest box its collider was above
    /// before the move, and pushes it back out of boxes it entered from the side, using the boxes
    /// from before the move to tell which face was crossed. UpdateContacts then gathers the
    /// overlaps of body colliders with other solid colliders, keyed by the pair ordered by id, and
    /// compares them with the last step's set to send enter and exit messages.
    /// </summary>
    public class Collider : Component
    {
        private bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set { enabledFlag = value; }
        }

        public bool isTrigger { get; set; }

        // A unit box scaled by the object's scale, around its position (BoxCollider overrides).
        internal virtual void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 half = Abs(transform.lossyScale) * 0.5f;
            Vector3 c = transform.position;
            min = c - half;
            max = c + half;
        }

        internal static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        }

        internal bool Participates
        {
            get { return enabledFlag && !destroyed && go.activeInHierarchy; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 c = transform.position + Transform.Mul(center, scale);
            Vector3 half = Abs(Transform.Mul(size, scale)) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }

    public class Collider2D : Component
    {
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public float mass { get; set; } = 1f;

        public float drag { get; set; }

        public bool useGravity { get; set; } = true;

        public bool isKinematic { get; set; }

        public bool detectCollisions { get; set; } = true;

        /// <summary>
        /// Stored only: Move ignores it, so frozen axes still move, unlike Unity, which holds the
        /// frozen position and rotation axes.
        /// </summary>
        public RigidbodyConstraints constraints { get; set; }

        /// <summary>
        /// Changes velocity at once rather than in the next simulation step as Unity does, and also
        /// on a kinematic body, where Unity ignores the force.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * (Time.fixedDeltaTime / mass);
        }

        internal bool Participates
        {
            get { return !destroyed && go.activeInHierarchy; }
        }

        // Its colliders: on its object and on children that have no rigidbody of their own.
        internal List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in go.GetComponentsInChildren<Collider>())
            {
                if (c.Participates && c.go.GetComponentInParent<Rigidbody>() == this)
                {
                    list.Add(c);
                }
            }
            return list;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }

        public Rigidbody rigidbody { get; internal set; }

        /// <summary>
        /// Unity gives the hit rigidbody's object and transform here when there is one; this stub
        /// always gives the collider's.
        /// </summary>
        public GameObject gameObject
        {
            get { return collider != null ? collider.gameObject : null; }
        }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        /// <summary>
        /// Setting direction keeps its length here, unlike Unity, which normalizes it; Raycast then
        /// measures distance in units of that length.
        /// </summary>
        public Vector3 origin { get; set; }

        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Vector3 point { get; internal set; }

        public float distance { get; internal set; }

        /// <summary>
        /// Unity gives the transform of the hit collider's rigidbody when it has one; this stub
        /// gives the collider's own.
        /// </summary>
        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics
    {
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        private static readonly Dictionary<(Collider, Collider), (Collider, Collider, bool)> contacts = new Dictionary<(Collider, Collider), (Collider, Collider, bool)>();
        private const float Epsilon = 0.01f;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        internal static void Clear()
        {
            colliders.Clear();
            bodies.Clear();
            contacts.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(origin, direction), out hitInfo);
        }

        // Nearest hit over enabled colliders on active objects, triggers included; a box that holds
        // the origin is not hit (as in Unity).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            float best = float.PositiveInfinity;
            foreach (Collider c in colliders.ToArray())
            {
                if (!c.Participates)
                {
                    continue;
                }
                c.WorldBox(out Vector3 min, out Vector3 max);
                if (Slab(ray.origin, ray.direction, min, max, out float t) && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * t, distance = t };
                }
            }
            return hitInfo.collider != null;
        }

        private static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter)
        {
            float[] os = { o.x, o.y, o.z };
            float[] ds = { d.x, d.y, d.z };
            float[] mins = { min.x, min.y, min.z };
            float[] maxs = { max.x, max.y, max.z };
            float t0 = float.NegativeInfinity;
            float t1 = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i])
                    {
                        tEnter = 0f;
                        return false;
                    }
                    continue;
                }
                float a = (mins[i] - os[i]) / ds[i];
                float b = (maxs[i] - os[i]) / ds[i];
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
            }
            tEnter = t0;
            return t0 >= 0f && t0 <= t1;
        }

        private static bool Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax, float eps)
        {
            return amin.x < bmax.x + eps && amax.x > bmin.x - eps
                && amin.y < bmax.y + eps && amax.y > bmin.y - eps
                && amin.z < bmax.z + eps && amax.z > bmin.z - eps;
        }

        // One fixed step: move the bodies, rest them on boxes below, stop them at the sides of boxes, then
        // send contact messages.
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in bodies.ToArray())
            {
                if (rb.Participates && !rb.isKinematic)
                {
                    Move(rb, dt);
                }
            }
            UpdateContacts();
        }

        private static void Move(Rigidbody rb, float dt)
        {
            Vector3 v = rb.velocity;
            if (rb.useGravity)
            {
                v = v + gravity * dt;
            }
            if (rb.drag > 0f)
            {
                v = v * Math.Max(0f, 1f - rb.drag * dt);
            }
            List<Collider> own = rb.detectCollisions ? rb.Colliders().FindAll(c => !c.isTrigger) : new List<Collider>();
            List<(Vector3, Vector3)> before = new List<(Vector3, Vector3)>();
            foreach (Collider c in own)
            {
                c.WorldBox(out Vector3 min, out Vector3 max);
                before.Add((min, max));
            }
            rb.transform.position = rb.transform.position + v * dt;
            if (v.y < 0f && own.Count > 0)
            {
                float lift = 0f;
                bool landed = false;
                for (int i = 0; i < own.Count; i++)
                {
                    own[i].WorldBox(out Vector3 min, out Vector3 max);
                    foreach (Collider other in colliders)
                    {
                        if (!Blocks(other, own))
                        {
                            continue;
                        }
                        other.WorldBox(out Vector3 omin, out Vector3 omax);
                        if (Overlap(min, max, omin, omax, 0f) && before[i].Item1.y >= omax.y - Epsilon)
                        {
                            landed = true;
                            lift = Math.Max(lift, omax.y - min.y);
                        }
                    }
                }
                if (landed)
                {
                    rb.transform.position = rb.transform.position + new Vector3(0f, lift, 0f);
                    v.y = 0f;
                }
            }
            for (int i = 0; i < own.Count; i++)
            {
                foreach (Collider other in colliders)
                {
                    if (!Blocks(other, own))
                    {
                        continue;
                    }
                    own[i].WorldBox(out Vector3 min, out Vector3 max);
                    other.WorldBox(out Vector3 omin, out Vector3 omax);
                    if (Overlap(min, max, omin, omax, 0f) && min.y < omax.y - Epsilon && max.y > omin.y + Epsilon)
                    {
                        StopAtSide(rb, ref v, before[i], min, max, omin, omax);
                    }
                }
            }
            rb.velocity = v;
        }

        // A body that moved into the side of a solid box stops at the face it crossed (on x or z, the
        // one it crossed last in the step) and loses its velocity along that axis.
        private static void StopAtSide(Rigidbody rb, ref Vector3 v, (Vector3, Vector3) before, Vector3 min, Vector3 max, Vector3 omin, Vector3 omax)
        {
            var (pmin, pmax) = before;
            float pushX = pmax.x <= omin.x + Epsilon ? omin.x - max.x : pmin.x >= omax.x - Epsilon ? omax.x - min.x : float.NaN;
            float pushZ = pmax.z <= omin.z + Epsilon ? omin.z - max.z : pmin.z >= omax.z - Epsilon ? omax.z - min.z : float.NaN;
            // The share of the step's move spent inside the box on each axis; the smaller came last.
            float inX = Math.Abs(pushX) / Math.Max(Math.Abs(min.x - pmin.x), 1e-6f);
            float inZ = Math.Abs(pushZ) / Math.Max(Math.Abs(min.z - pmin.z), 1e-6f);
            if (!float.IsNaN(pushX) && (float.IsNaN(pushZ) || inX <= inZ))
            {
                rb.transform.position = rb.transform.position + new Vector3(pushX, 0f, 0f);
                v.x = 0f;
            }
            else if (!float.IsNaN(pushZ))
            {
                rb.transform.position = rb.transform.position + new Vector3(0f, 0f, pushZ);
                v.z = 0f;
            }
        }

        // A solid box in the way of a body whose own colliders are own.
        private static bool Blocks(Collider other, List<Collider> own)
        {
            return !other.isTrigger && other.Participates && !own.Contains(other) && Solid(other);
        }

        // A collider of a body that does not detect collisions takes no part.
        private static bool Solid(Collider c)
        {
            Rigidbody owner = c.go.GetComponentInParent<Rigidbody>();
            return owner == null || owner.detectCollisions;
        }

        private static void UpdateContacts()
        {
            Dictionary<(Collider, Collider), (Collider, Collider, bool)> now = new Dictionary<(Collider, Collider), (Collider, Collider, bool)>();
            List<(Collider, Collider, bool)> entered = new List<(Collider, Collider, bool)>();
            foreach (Rigidbody rb in bodies.ToArray())
            {
                // Kinematic bodies are not skipped, so a kinematic body touching a static collider
                // gets collision messages, which Unity does not send.
                if (!rb.Participates || !rb.detectCollisions)
                {
                    continue;
                }
                foreach (Collider a in rb.Colliders())
                {
                    a.WorldBox(out Vector3 amin, out Vector3 amax);
                    foreach (Collider b in colliders)
                    {
                        if (!b.Participates || b.go.GetComponentInParent<Rigidbody>() == rb || !Solid(b))
                        {
                            continue;
                        }
                        bool trigger = a.isTrigger || b.isTrigger;
                        var key = a.id < b.id ? (a, b) : (b, a);
                        if (now.ContainsKey(key))
                        {
                            continue;
                        }
                        b.WorldBox(out Vector3 bmin, out Vector3 bmax);
                        if (Overlap(amin, amax, bmin, bmax, trigger ? 0f : Epsilon))
                        {
                            now[key] = (a, b, trigger);
                            if (!contacts.ContainsKey(key))
                            {
                                entered.Add((a, b, trigger));
                            }
                        }
                    }
                }
            }
            List<(Collider, Collider, bool)> exited = new List<(Collider, Collider, bool)>();
            foreach (var pair in contacts)
            {
                var (a, b, trigger) = pair.Value;
                if (!now.ContainsKey(pair.Key) && a.Participates && b.Participates)
                {
                    exited.Add((a, b, trigger));
                }
            }
            contacts.Clear();
            foreach (var pair in now)
            {
                contacts[pair.Key] = pair.Value;
            }
            foreach (var (a, b, trigger) in entered)
            {
                Notify(a, b, trigger, true);
            }
            foreach (var (a, b, trigger) in exited)
            {
                Notify(a, b, trigger, false);
            }
        }

        // Both sides hear of it: the collider's object and, if apart, its rigidbody's object.
        private static void Notify(Collider a, Collider b, bool trigger, bool enter)
        {
            Send(a, b, trigger, enter);
            Send(b, a, trigger, enter);
        }

        private static void Send(Collider self, Collider other, bool trigger, bool enter)
        {
            List<GameObject> targets = new List<GameObject> { self.go };
            Rigidbody body = self.go.GetComponentInParent<Rigidbody>();
            if (body != null && body.go != self.go)
            {
                targets.Add(body.go);
            }
            object arg = trigger
                ? (object)other
                : new Collision { collider = other, rigidbody = other.go.GetComponentInParent<Rigidbody>() };
            foreach (GameObject g in targets)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    {
                        MessageTable m = mb.messages;
                        Messages.Call(mb, trigger ? (enter ? m.OnTriggerEnter : m.OnTriggerExit) : (enter ? m.OnCollisionEnter : m.OnCollisionExit), arg);
                    }
                }
            }
        }
    }
}

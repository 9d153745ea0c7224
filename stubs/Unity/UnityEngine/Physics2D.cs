// Stand-in for Unity's 2D physics: Collider2D / BoxCollider2D (axis-aligned boxes from the transform's position and
// scale), RaycastHit2D, and Physics2D casts that test the live, enabled colliders of active objects. Once a frame,
// before Update, overlapping pairs where one collider is a trigger get OnTriggerEnter2D / Stay2D / Exit2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Collider2D()
        {
            Physics2D.EnsureStepping();
        }

        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        // Size and centre in local units; the box is scaled by the transform.
        internal virtual Vector2 LocalSize => Vector2.zero;
        internal virtual Vector2 LocalCenter => offset;

        public Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                var center = transform.position + new Vector3(LocalCenter.x * scale.x, LocalCenter.y * scale.y, 0f);
                var size = new Vector3(Math.Abs(LocalSize.x * scale.x), Math.Abs(LocalSize.y * scale.y), 0f);
                return new Bounds(center, size);
            }
        }

        internal bool Live => this != null && enabled && gameObject.activeInHierarchy;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Vector2 LocalSize => size;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static bool _stepping;
        static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// No layer mask is taken, so colliders on every layer can be hit; Unity's default mask
        /// skips the Ignore Raycast layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity) =>
            Cast(origin, Vector2.zero, direction, distance).FirstOrDefault();

        // The box is axis-aligned: the angle is not applied.
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity) =>
            Cast(origin, size, direction, distance).ToArray();

        // Sweeps a box of the given size (a point when zero) from origin along direction; a zero direction tests overlap at origin.
        static IEnumerable<RaycastHit2D> Cast(Vector2 origin, Vector2 size, Vector2 direction, float distance)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var collider in LiveColliders())
            {
                var b = collider.bounds;
                var min = new Vector2(b.min.x - size.x / 2f, b.min.y - size.y / 2f);
                var max = new Vector2(b.max.x + size.x / 2f, b.max.y + size.y / 2f);
                if (Enter(origin, dir, min, max, out var t) && t <= distance)
                {
                    hits.Add(new RaycastHit2D { collider = collider, distance = t, point = origin + dir * t });
                }
            }
            return hits.OrderBy(h => h.distance);
        }

        // Slab test: the distance along dir at which the point enters the box (0 when it starts inside).
        static bool Enter(Vector2 origin, Vector2 dir, Vector2 min, Vector2 max, out float t)
        {
            float near = 0f, far = float.PositiveInfinity;
            t = 0f;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y;
                float d = axis == 0 ? dir.x : dir.y;
                float lo = axis == 0 ? min.x : min.y;
                float hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            t = near;
            return true;
        }

        static List<Collider2D> LiveColliders() => UnityStandIn.Engine.FindComponents(typeof(Collider2D)).Cast<Collider2D>().Where(c => c.Live).ToList();

        internal static void EnsureStepping()
        {
            if (_stepping)
            {
                return;
            }
            _stepping = true;
            // Trigger messages here go out once per rendered frame, at its start. Unity sends them
            // from the fixed-timestep physics step, so their count per frame and their order
            // relative to Update can differ.
            UnityStandIn.PlayerLoop.FrameStarted += SendTriggerMessages;
        }

        static void SendTriggerMessages()
        {
            var colliders = LiveColliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    // No Rigidbody2D is needed for a pair to trigger. In Unity, at least one of
                    // the two colliders must have a Rigidbody2D attached for trigger messages to
                    // be sent.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a.bounds, b.bounds))
                    {
                        now.Add(Key(a, b));
                    }
                }
            }
            var before = _touching;
            _touching = now;
            foreach (var pair in now)
            {
                Send(pair, before.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            }
            foreach (var pair in before)
            {
                if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null)
                {
                    Send(pair, "OnTriggerExit2D");
                }
            }
        }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) =>
            a.GetHashCode() <= b.GetHashCode() ? (a, b) : (b, a);

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;

        static void Send((Collider2D, Collider2D) pair, string message)
        {
            Deliver(pair.Item1, pair.Item2, message);
            Deliver(pair.Item2, pair.Item1, message);
        }

        static void Deliver(Collider2D to, Collider2D other, string message)
        {
            if (to != null && other != null)
            {
                to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}

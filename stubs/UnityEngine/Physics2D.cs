// Stand-in for Unity's 2D physics: colliders as axis-aligned bounds, raycasts/overlaps over the existing colliders, trigger and contact callbacks, plain rigidbody motion.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset = Vector2.zero;
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        internal virtual Vector2 LocalExtents => Vector2.zero;
        internal virtual Vector2 LocalCenter => offset;
        public Bounds bounds => WorldBounds();
        internal virtual Bounds WorldBounds()
        {
            // Extents are scaled but not rotated, so a rotated collider keeps its unrotated box,
            // while in Unity the bounds enclose the rotated shape.
            var s = transform.lossyScale; var e = LocalExtents;
            return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Mathf.Abs(e.x * s.x) * 2, Mathf.Abs(e.y * s.y) * 2, 0));
        }
        internal virtual IEnumerable<Bounds> Shapes { get { yield return bounds; } }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        internal override Vector2 LocalExtents => size / 2 + Vector2.one * edgeRadius;
    }
    public abstract class PointsCollider2D : Collider2D
    {
        internal abstract IEnumerable<Vector2> Points { get; }
        internal Vector2 Min => Points.Aggregate(new Vector2(float.MaxValue, float.MaxValue), Vector2.Min);
        internal Vector2 Max => Points.Aggregate(new Vector2(float.MinValue, float.MinValue), Vector2.Max);
        /// <summary>
        /// The points collapse to their bounding box, so a collider made of points is tested as a
        /// filled box, while Unity tests the edges themselves.
        /// </summary>
        internal override Vector2 LocalExtents => Points.Any() ? (Max - Min) / 2 : Vector2.zero;
        internal override Vector2 LocalCenter => offset + (Points.Any() ? (Max + Min) / 2 : Vector2.zero);
    }
    public class EdgeCollider2D : PointsCollider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public float edgeRadius { get; set; }
        internal override IEnumerable<Vector2> Points => points;
        internal override Vector2 LocalExtents => base.LocalExtents + Vector2.one * edgeRadius;
    }

    public enum RigidbodyType2D { Dynamic, Static }
    [Flags] public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, gravityScale = 1, drag;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;
        public bool simulated = true, freezeRotation;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
        internal void Step(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static) return;
            // Bodies only move by their velocity, and overlaps found in Simulate never push them
            // apart or change their velocity, unlike Unity's solver, which resolves contacts.
            if (bodyType == RigidbodyType2D.Dynamic) velocity = (velocity + Physics2D.gravity * gravityScale * dt) * (1 - Mathf.Clamp01(drag * dt));
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0;
            position += velocity * dt;
            if (!freezeRotation && (constraints & RigidbodyConstraints2D.FreezeRotation) == 0 && angularVelocity != 0) rotation += angularVelocity * dt;
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Vector2 centroid { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get; set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly bool[,] ignored = new bool[32, 32];

        internal static IEnumerable<Collider2D> Live() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);
        static IEnumerable<Collider2D> Query(int mask, float minDepth, float maxDepth) => Live().Where(c =>
            (mask & 1 << c.gameObject.layer) != 0 && (queriesHitTriggers || !c.isTrigger) && c.transform.position.z >= minDepth && c.transform.position.z <= maxDepth);
        internal static bool Overlaps(Bounds a, Bounds b) => a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
        internal static bool Overlaps(Collider2D a, Bounds b) => a.Shapes.Any(s => Overlaps(s, b));
        internal static bool Overlaps(Collider2D a, Collider2D b) => Overlaps(a.bounds, b.bounds) && a.Shapes.Any(s => Overlaps(b, s));

        // Slab test of a ray against a box; the entry normal is the face crossed.
        static bool Cast(Bounds b, Vector2 o, Vector2 d, float maxDist, out float t, out Vector2 n)
        {
            t = 0; n = -d;
            if (o.x >= b.min.x && o.x <= b.max.x && o.y >= b.min.y && o.y <= b.max.y) return queriesStartInColliders;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float oi = o[i], di = d[i], lo = b.min[i], hi = b.max[i];
                if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) return false; continue; }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; n = i == 0 ? new Vector2(-Math.Sign(di), 0) : new Vector2(0, -Math.Sign(di)); }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0 || tmin > maxDist) return false;
            t = tmin; return true;
        }
        static bool Nearest(Collider2D c, Vector2 o, Vector2 d, float maxDist, Vector2 grow, out float t, out Vector2 n)
        {
            t = float.MaxValue; n = Vector2.zero;
            foreach (var s in c.Shapes)
            {
                var b = s; b.extents += (Vector3)grow;
                if (Cast(b, o, d, maxDist, out var st, out var sn) && st < t) { t = st; n = sn; }
            }
            return t != float.MaxValue;
        }
        static RaycastHit2D Hit(Collider2D c, Vector2 o, Vector2 d, float t, Vector2 n, float maxDist) =>
            new RaycastHit2D { collider = c, point = o + d * t, normal = n, distance = t, fraction = float.IsInfinity(maxDist) ? 0 : t / maxDist, centroid = o + d * t };

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            var d = direction.normalized; var hits = new List<RaycastHit2D>();
            foreach (var c in Query(layerMask, minDepth, maxDepth))
                if (Nearest(c, origin, d, distance, Vector2.zero, out var t, out var n)) hits.Add(Hit(c, origin, d, t, n, distance));
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
            RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth).FirstOrDefault();

        // Called by the frame loop after FixedUpdate: moves bodies, then sends Enter/Stay/Exit for overlapping pairs.
        internal static void Simulate()
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>()) rb.Step(Time.fixedDeltaTime);
            var cols = Live().ToArray(); var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // A pair with a trigger is tested even when neither collider has a
                    // Rigidbody2D, unlike Unity, which sends trigger messages only when one of the
                    // two has a rigidbody.
                    if (!trigger && !(Dynamic(a) || Dynamic(b))) continue;
                    if (Overlaps(a, b)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            foreach (var p in now) Send(p, touching.Contains(p) ? "Stay" : "Enter");
            foreach (var p in touching.ToArray()) if (!now.Contains(p)) Send(p, "Exit");
            touching.Clear(); touching.UnionWith(now);
        }
        static bool Dynamic(Collider2D c) { var rb = c.attachedRigidbody; return rb != null && rb.bodyType == RigidbodyType2D.Dynamic; }
        static void Send((Collider2D a, Collider2D b) p, string phase)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            foreach (var (self, other) in new[] { (p.a, p.b), (p.b, p.a) })
            {
                if (!self || !other || !self.gameObject) continue;
                object arg = trigger ? other : new Collision2D { collider = other, otherCollider = self, relativeVelocity = (other.attachedRigidbody?.velocity ?? Vector2.zero) - (self.attachedRigidbody?.velocity ?? Vector2.zero) };
                foreach (var m in self.gameObject.GetComponents<MonoBehaviour>())
                    if (m.isActiveAndEnabled || phase == "Exit") EngineLoop.Message(m, (trigger ? "OnTrigger" : "OnCollision") + phase + "2D", arg);
            }
        }
    }
}

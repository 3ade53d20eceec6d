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
            var s = transform.lossyScale; var e = LocalExtents;
            return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Mathf.Abs(e.x * s.x) * 2, Mathf.Abs(e.y * s.y) * 2, 0));
        }
        internal virtual IEnumerable<Bounds> Shapes { get { yield return bounds; } }
        public bool OverlapPoint(Vector2 point) => Shapes.Any(b => Physics2D.Overlaps(b, new Bounds(point, Vector3.zero)));
        public bool IsTouching(Collider2D other) => Physics2D.Overlaps(this, other);
        public bool IsTouchingLayers(int layerMask = -1) => Physics2D.Live().Any(c => c != this && (layerMask & 1 << c.gameObject.layer) != 0 && IsTouching(c));
        public Vector2 ClosestPoint(Vector2 position) => bounds.ClosestPoint(position);
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public float edgeRadius;
        public bool autoTiling { get; set; }
        internal override Vector2 LocalExtents => size / 2 + Vector2.one * edgeRadius;
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 LocalExtents => Vector2.one * radius;
    }
    public abstract class PointsCollider2D : Collider2D
    {
        internal abstract IEnumerable<Vector2> Points { get; }
        internal Vector2 Min => Points.Aggregate(new Vector2(float.MaxValue, float.MaxValue), Vector2.Min);
        internal Vector2 Max => Points.Aggregate(new Vector2(float.MinValue, float.MinValue), Vector2.Max);
        internal override Vector2 LocalExtents => Points.Any() ? (Max - Min) / 2 : Vector2.zero;
        internal override Vector2 LocalCenter => offset + (Points.Any() ? (Max + Min) / 2 : Vector2.zero);
    }
    public class EdgeCollider2D : PointsCollider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public float edgeRadius { get; set; }
        public int pointCount => points.Length;
        public int edgeCount => Math.Max(0, points.Length - 1);
        public bool SetPoints(List<Vector2> p) { points = p.ToArray(); return true; }
        internal override IEnumerable<Vector2> Points => points;
        internal override Vector2 LocalExtents => base.LocalExtents + Vector2.one * edgeRadius;
    }
    public class PolygonCollider2D : PointsCollider2D
    {
        List<Vector2[]> paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };
        public Vector2[] points { get => paths[0]; set => paths[0] = value; }
        public int pathCount { get => paths.Count; set { while (paths.Count < value) paths.Add(new Vector2[0]); if (paths.Count > value) paths.RemoveRange(value, paths.Count - value); } }
        public Vector2[] GetPath(int index) => paths[index];
        public void SetPath(int index, Vector2[] points) { pathCount = Math.Max(pathCount, index + 1); paths[index] = points; }
        public int GetTotalPointCount() => paths.Sum(p => p.Length);
        internal override IEnumerable<Vector2> Points => paths.SelectMany(p => p);
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, gravityScale = 1, mass = 1, drag, angularDrag = 0.05f;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;
        public bool simulated = true, freezeRotation;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
        public void MovePosition(Vector2 p) => position = p;
        public void MoveRotation(float angle) => rotation = angle;
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) { if (bodyType == RigidbodyType2D.Dynamic) velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime; }
        public void Sleep() { }
        public void WakeUp() { }
        internal void Step(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static) return;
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
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
        public Rigidbody2D rigidbody => collider?.attachedRigidbody;
        public Vector2 relativeVelocity { get; internal set; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1, IgnoreRaycastLayer = 1 << 2;
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly bool[,] ignored = new bool[32, 32];
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignored[layer1, layer2] = ignored[layer2, layer1] = ignore; }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored[layer1, layer2];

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
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers) => Raycast(start, end - start, (end - start).magnitude, layerMask);
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // The box is swept by growing each collider by the box's half size and casting its centre.
            var d = direction.normalized; var hits = new List<RaycastHit2D>();
            foreach (var c in Query(layerMask, float.NegativeInfinity, float.PositiveInfinity))
            {
                if (Nearest(c, origin, d, distance, size / 2, out var t, out var n)) { var h = Hit(c, origin, d, t, n, distance); h.point = c.bounds.ClosestPoint(origin + d * t); hits.Add(h); }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            BoxCastAll(origin, size, angle, direction, distance, layerMask).FirstOrDefault();
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            BoxCast(origin, Vector2.one * radius * 2, 0, direction, distance, layerMask);

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) =>
            Query(layerMask, float.NegativeInfinity, float.PositiveInfinity).Where(c => Overlaps(c, new Bounds(point, size))).ToArray();
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) => OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) => OverlapBoxAll(point, Vector2.zero, 0, layerMask);
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) => OverlapPointAll(point, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Query(layerMask, float.NegativeInfinity, float.PositiveInfinity).Where(c => c.Shapes.Any(b => ((Vector2)b.ClosestPoint(point) - point).sqrMagnitude <= radius * radius)).ToArray();
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
        public static Collider2D[] OverlapAreaAll(Vector2 a, Vector2 b, int layerMask = DefaultRaycastLayers) => OverlapBoxAll((a + b) / 2, Vector2.Max(a, b) - Vector2.Min(a, b), 0, layerMask);
        public static Collider2D OverlapArea(Vector2 a, Vector2 b, int layerMask = DefaultRaycastLayers) => OverlapAreaAll(a, b, layerMask).FirstOrDefault();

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

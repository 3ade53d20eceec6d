// Stand-in for DOTween (DG.Tweening): tweens interpolate over their duration on the engine's frame loop, then fire their callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, InSine, InCubic, InCirc, OutQuad, OutBounce }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D, Sidescroller2D }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal Ease ease = Ease.OutQuad;
        internal bool active = true, playing = true, nested;
        internal TweenCallback onComplete;

        // Shows the state at t seconds into the current loop.
        internal abstract void Render(float t);
        internal virtual void Rewind() { }

        // Advances one frame; loops restart from the beginning (SetLoops(-1) never ends).
        internal void Step(float dt)
        {
            elapsed += dt;
            while (active)
            {
                if (elapsed < duration) { Render(elapsed); return; }
                Render(duration);
                if (!active) { return; }
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops)
                {
                    active = false;
                    if (onComplete != null) { onComplete(); }
                    return;
                }
                elapsed -= duration;
                Rewind();
                if (duration <= 0f) { return; }
            }
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Func<float, Vector3>> _begin;
        readonly Action<Vector3> _set;
        Func<float, Vector3> _at;

        // begin reads the start value when the tween first runs and returns the value at eased progress p.
        internal Tweener(object target, float duration, Func<Func<float, Vector3>> begin, Action<Vector3> set)
        {
            this.target = target;
            this.duration = duration;
            _begin = begin;
            _set = set;
        }

        internal override void Render(float t)
        {
            if (target is UnityEngine.Object o && o == null) { active = false; return; }
            if (_at == null) { _at = _begin(); }
            _set(_at(duration > 0f ? Curve(ease, t / duration) : 1f));
        }

        static float Curve(Ease e, float x)
        {
            switch (e)
            {
                case Ease.InSine: return 1f - Mathf.Cos(x * Mathf.PI / 2f);
                case Ease.InCubic: return x * x * x;
                case Ease.InCirc: return 1f - Mathf.Sqrt(1f - x * x);
                case Ease.OutQuad: return x * (2f - x);
                case Ease.OutBounce:
                    if (x < 1f / 2.75f) { return 7.5625f * x * x; }
                    if (x < 2f / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
                    if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
                    x -= 2.625f / 2.75f; return 7.5625f * x * x + 0.984375f;
                default: return x;
            }
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<float> _at = new List<float>();
        readonly List<Tween> _tweens = new List<Tween>();
        readonly List<TweenCallback> _calls = new List<TweenCallback>();
        int _done;

        internal Sequence() { ease = Ease.Linear; }

        Sequence Add(Tween t, TweenCallback c)
        {
            _at.Add(duration);
            _tweens.Add(t);
            _calls.Add(c);
            if (t != null) { t.nested = true; duration += t.duration; }
            return this;
        }

        public Sequence Append(Tween t) { return Add(t, null); }
        public Sequence AppendCallback(TweenCallback callback) { return Add(null, callback); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        // Items run in order; an item is left alone once finished in this loop.
        internal override void Render(float t)
        {
            while (active && _done < _at.Count && t >= _at[_done])
            {
                Tween tw = _tweens[_done];
                if (tw != null)
                {
                    float local = Mathf.Min(t - _at[_done], tw.duration);
                    tw.Render(local);
                    if (local < tw.duration) { return; }
                    _done++;
                    if (tw.onComplete != null) { tw.onComplete(); }
                }
                else
                {
                    _done++;
                    _calls[_done - 1]();
                }
            }
        }

        internal override void Rewind()
        {
            _done = 0;
            foreach (Tween t in _tweens) { if (t != null) { t.Rewind(); } }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> _tweens = new List<Tween>();
        static Runner _runner;

        public static void Init() { Add<Tween>(null); }  // starts the runner early

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T t) where T : Tween
        {
            if (_runner == null)
            {
                _tweens.Clear();  // the runner only goes when the engine's world was reset
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<Runner>();
            }
            if (t != null) { _tweens.Add(t); }
            return t;
        }

        // Advances every running tween by deltaTime; the hidden runner calls it once per frame.
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            int count = _tweens.Count;
            for (int i = 0; i < count; i++)
            {
                Tween t = _tweens[i];
                if (t.active && t.playing && !t.nested) { t.Step(deltaTime); }
            }
            _tweens.RemoveAll(t => !t.active || t.nested);
        }

        // Runs f on the running top-level tweens of target and returns how many there were.
        internal static int ForTarget(object target, Action<Tween> f)
        {
            int n = 0;
            foreach (Tween t in _tweens.ToArray())
            {
                if (t.active && !t.nested && ReferenceEquals(t.target, target)) { f(t); n++; }
            }
            return n;
        }

        sealed class Runner : MonoBehaviour
        {
            void Update() { ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime); }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        // complete: jump to the end of the current loop and fire OnComplete first.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) { return; }
            if (complete)
            {
                t.Render(t.duration);
                if (t.onComplete != null) { t.onComplete(); }
            }
            t.active = false;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Move(Transform tr, float duration, bool local, Func<Vector3, Func<float, Vector3>> path)
        {
            return DOTween.Add(new Tweener(tr, duration,
                () => path(local ? tr.localPosition : tr.position),
                v => { if (local) { tr.localPosition = v; } else { tr.position = v; } }));
        }

        /// <summary>
        /// snapping is ignored here and in the other shortcuts, whereas DOTween rounds the tweened
        /// values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, duration, false, s => p => s + (endValue - s) * p);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Move(target, duration, true, s => p => s + (endValue - s) * p);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Move(target, duration, true, s => p => new Vector3(s.x, s.y + (endValue - s.y) * p, s.z));
        }

        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return Move(target, duration, false, s => PathAt(s, path, pathType, resolution)).SetEase(Ease.Linear);
        }

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return Move(target, duration, true, s => PathAt(s, path, pathType, resolution)).SetEase(Ease.Linear);
        }

        // Jumps along an arc of the given height per jump while moving to endValue.
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Sequence seq = DOTween.Sequence();
            seq.target = target;
            seq.Append(Move(target, duration, true, s => p =>
            {
                float u = p * numJumps;
                u = u >= numJumps ? 0f : u - Mathf.Floor(u);
                return s + (endValue - s) * p + Vector3.up * (jumpPower * 4f * u * (1f - u));
            }).SetEase(Ease.Linear));
            return seq;
        }

        // Shakes in x/y about the start point, vibrato times a second, and ends back on it.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            var rnd = new System.Random();
            return Move(target, duration, true, s =>
            {
                var offsets = new Vector3[Mathf.Max(1, (int)(vibrato * duration) + 1)];
                for (int i = 0; i < offsets.Length; i++)
                {
                    double a = rnd.NextDouble() * Math.PI * 2;
                    offsets[i] = new Vector3((float)Math.Cos(a), (float)Math.Sin(a), 0f) * strength;
                }
                return p => (p >= 1f || vibrato <= 0) ? s : s + offsets[Mathf.Min((int)(p * duration * vibrato), offsets.Length - 1)] * (fadeOut ? 1f - p : 1f);
            }).SetEase(Ease.Linear);
        }

        public static int DOPause(this Component target) { return DOTween.ForTarget(target, t => t.playing = false); }
        public static int DOPlay(this Component target) { return DOTween.ForTarget(target, t => t.playing = true); }
        public static int DOKill(this Component target, bool complete = false) { return DOTween.ForTarget(target, t => t.Kill(complete)); }

        // The path starts at s and runs through the waypoints at constant speed; CatmullRom is sampled resolution times a segment.
        static Func<float, Vector3> PathAt(Vector3 s, Vector3[] way, PathType type, int resolution)
        {
            var pts = new List<Vector3> { s };
            pts.AddRange(way);
            var line = pts;
            if (type == PathType.CatmullRom && pts.Count > 2)
            {
                line = new List<Vector3> { s };
                int n = pts.Count;
                for (int i = 0; i < n - 1; i++)
                {
                    Vector3 a = pts[Math.Max(i - 1, 0)], b = pts[i], c = pts[i + 1], d = pts[Math.Min(i + 2, n - 1)];
                    for (int k = 1; k <= resolution; k++)
                    {
                        float u = (float)k / resolution;
                        line.Add(0.5f * (2f * b + (c - a) * u + (2f * a - 5f * b + 4f * c - d) * (u * u) + (3f * b - a - 3f * c + d) * (u * u * u)));
                    }
                }
            }
            var len = new float[line.Count];
            for (int i = 1; i < line.Count; i++) { len[i] = len[i - 1] + Vector3.Distance(line[i - 1], line[i]); }
            float total = len[line.Count - 1];
            return p =>
            {
                if (total <= 0f) { return line[line.Count - 1]; }
                float at = p * total;
                int i = 1;
                while (i < line.Count - 1 && len[i] < at) { i++; }
                float seg = len[i] - len[i - 1];
                return seg > 0f ? line[i - 1] + (line[i] - line[i - 1]) * ((at - len[i - 1]) / seg) : line[i];
            };
        }
    }
}

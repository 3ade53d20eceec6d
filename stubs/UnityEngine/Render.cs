// Stand-in for Unity's rendering, animation and particle components: plain state holders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name };
        internal static Sprite Blank(string name) => Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
    }

    public class Shader : Object
    {
    }
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
        public void SetColor(string n, Color v) => props[n] = v;
        public void SetFloat(string n, float v) => props[n] = v;
    }

    public class Renderer : Component
    {
        bool _enabled = true;
        Material[] mats = { new Material((Shader)null) };
        bool instanced;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public int sortingOrder { get; set; }
        public Material material { get { if (!instanced) { mats[0] = new Material(mats[0]); instanced = true; } return mats[0]; } set { mats[0] = value; instanced = true; } }
    }
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public SpriteMaskInteraction maskInteraction { get; set; }
    }
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public void SetPosition(int index, Vector3 p) => points[index] = p;
        public void SetPositions(Vector3[] p) { if (p.Length > points.Length) Array.Resize(ref points, p.Length); Array.Copy(p, points, p.Length); }
    }

    public class TrailRenderer : Renderer { public float time { get; set; } = 5; }
    public class Camera : Behaviour
    {
    }
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
        public float range { get; set; } = 10;
        public float spotAngle { get; set; } = 30;
    }

    public struct AnimatorStateInfo
    {
        internal int hash; internal float time, len;
        public int shortNameHash => hash;
        public float normalizedTime => len > 0 ? time / len : time;
        public float length => len;
        public bool IsName(string name) => Animator.StringToHash(name) == hash || Animator.StringToHash(name.Substring(name.LastIndexOf('.') + 1)) == hash;
    }
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<int, (int hash, float time)> states = new Dictionary<int, (int, float)>();
        public float speed { get; set; } = 1;
        public static int StringToHash(string name) { unchecked { int h = (int)2166136261; foreach (var c in name) h = (h ^ c) * 16777619; return h; } }
        public void SetBool(string n, bool v) => parameters[StringToHash(n)] = v;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0) { states[Math.Max(layer, 0)] = (stateNameHash, float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime); playStart = Time.time; }
        float playStart;
        // The transitions a scene's controller asset holds: the state an ended state moves on to.
        public Dictionary<string, string> transitions { get; } = new Dictionary<string, string>();
        // A played state is a one-second clip; when it has run it moves on by its transition, or without one ends (leaves for the empty entry state).
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!states.TryGetValue(layerIndex, out var s)) return default;
            int hash = s.hash; float time = s.time + (Time.time - playStart) * speed; string next;
            while (time > 1 && (next = transitions.FirstOrDefault(t => StringToHash(t.Key) == hash).Value) != null) { hash = StringToHash(next); time -= 1; }
            return time <= 1 ? new AnimatorStateInfo { hash = hash, time = time, len = 1 } : default;
        }
        // The bool keys a scene's clips hold: for a state, the field its clip keys and the part of its one-second clip in which the key is on.
        public Dictionary<string, (string field, float from, float to)> keys { get; } = new Dictionary<string, (string, float, float)>();
        // Run by the frame loop after Update: while a keyed state plays, its field on this object's components is on inside that part, off outside.
        internal void Animate()
        {
            if (keys.Count == 0) return;
            var s = GetCurrentAnimatorStateInfo(0);
            foreach (var k in keys.Where(k => s.IsName(k.Key)))
            {
                bool on = s.normalizedTime >= k.Value.from && s.normalizedTime <= k.Value.to;
                foreach (var c in gameObject.components.ToArray()) c.GetType().GetField(k.Value.field)?.SetValue(c, on);
            }
        }
        /// <summary>
        /// This is always empty here, while Unity returns the clips of the layer's current state.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
    }

    public class ParticleSystem : Component
    {
        bool playing;
        /// <summary>
        /// Play and Stop only set flags, and no particles are emitted or simulated as they are in
        /// Unity.
        /// </summary>
        public void Play(bool withChildren = true) { playing = true; foreach (var p in Kids(withChildren)) p.playing = true; }
        public void Stop(bool withChildren = true) { playing = false; foreach (var p in Kids(withChildren)) p.playing = false; }
        IEnumerable<ParticleSystem> Kids(bool on) => on ? GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this) : Enumerable.Empty<ParticleSystem>();
    }

}

namespace UnityEngine
{
    public class ShaderVariantCollection : Object
    {
        public bool isWarmedUp { get; private set; }
        /// <summary>
        /// This only sets the flag, while Unity compiles the collection's shader variants.
        /// </summary>
        public void WarmUp() => isWarmedUp = true;
    }
    public struct AnimatorClipInfo
    {
    }
}

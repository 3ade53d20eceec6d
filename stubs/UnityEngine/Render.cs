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
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit), new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit));
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name };
        internal static Sprite Blank(string name) => Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public Material(Material source) { shader = source.shader; name = source.name; props = new Dictionary<string, object>(source.props); }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public int renderQueue { get; set; }
        T Get<T>(string n, T def) => props.TryGetValue(n, out var v) && v is T t ? t : def;
        public void SetColor(string n, Color v) => props[n] = v;
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => Get(n, 0f);
        public void SetInt(string n, int v) => props[n] = v;
        public int GetInt(string n) => Get(n, 0);
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public void SetTexture(string n, Texture v) => props[n] = v;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public bool HasProperty(string n) => props.ContainsKey(n);
    }

    public class Renderer : Component
    {
        bool _enabled = true;
        Material[] mats = { new Material((Shader)null) };
        bool instanced;
        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool isVisible => _enabled && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public Material sharedMaterial { get => mats[0]; set => mats[0] = value; }
        public Material[] sharedMaterials { get => mats; set => mats = value; }
        public Material material { get { if (!instanced) { mats[0] = new Material(mats[0]); instanced = true; } return mats[0]; } set { mats[0] = value; instanced = true; } }
        public Material[] materials { get => mats; set => mats = value; }
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
        public SpriteDrawMode drawMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
        public new Bounds bounds => sprite == null ? new Bounds(transform.position, Vector3.zero) : new Bounds(transform.position + sprite.bounds.center, Vector3.Scale(sprite.bounds.size, transform.lossyScale));
    }
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public float widthMultiplier { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public void SetPosition(int index, Vector3 p) => points[index] = p;
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] p) { if (p.Length > points.Length) Array.Resize(ref points, p.Length); Array.Copy(p, points, p.Length); }
        public int GetPositions(Vector3[] p) { var n = Math.Min(p.Length, points.Length); Array.Copy(points, p, n); return n; }
    }

    public class TrailRenderer : Renderer { public float time { get; set; } = 5; }
    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera") && c.isActiveAndEnabled);
        public static Camera current => main;
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5;
        public float fieldOfView { get; set; } = 60;
        public float aspect { get; set; } = 16f / 9f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public Color backgroundColor { get; set; } = Color.black;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
    }
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1;
        public float range { get; set; } = 10;
        public float spotAngle { get; set; } = 30;
    }

    public class AnimationClip : Object { public float length { get; set; } }
    public struct AnimatorStateInfo
    {
        internal int hash; internal float time, len;
        public int shortNameHash => hash;
        public int fullPathHash => hash;
        public float normalizedTime => len > 0 ? time / len : time;
        public float length => len;
        public bool IsName(string name) => Animator.StringToHash(name) == hash || Animator.StringToHash(name.Substring(name.LastIndexOf('.') + 1)) == hash;
    }
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<int, (int hash, float time)> states = new Dictionary<int, (int, float)>();
        public float speed { get; set; } = 1;
        public bool applyRootMotion { get; set; }
        public static int StringToHash(string name) { unchecked { int h = (int)2166136261; foreach (var c in name) h = (h ^ c) * 16777619; return h; } }
        T Get<T>(int id) => parameters.TryGetValue(id, out var v) && v is T t ? t : default;
        public void SetBool(string n, bool v) => parameters[StringToHash(n)] = v;
        public void SetBool(int id, bool v) => parameters[id] = v;
        public bool GetBool(string n) => Get<bool>(StringToHash(n));
        public bool GetBool(int id) => Get<bool>(id);
        public void SetInteger(string n, int v) => parameters[StringToHash(n)] = v;
        public void SetInteger(int id, int v) => parameters[id] = v;
        public int GetInteger(string n) => Get<int>(StringToHash(n));
        public int GetInteger(int id) => Get<int>(id);
        public void SetFloat(string n, float v) => parameters[StringToHash(n)] = v;
        public void SetFloat(int id, float v) => parameters[id] = v;
        public float GetFloat(string n) => Get<float>(StringToHash(n));
        public float GetFloat(int id) => Get<float>(id);
        public void SetTrigger(string n) => parameters[StringToHash(n)] = true;
        public void SetTrigger(int id) => parameters[id] = true;
        public void ResetTrigger(string n) => parameters.Remove(StringToHash(n));
        public void ResetTrigger(int id) => parameters.Remove(id);
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0) { states[Math.Max(layer, 0)] = (stateNameHash, float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime); playStart = Time.time; }
        float playStart;
        // No controller: a played state is a one-second clip that ends (leaves for the empty entry state) when it has run.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            states.TryGetValue(layerIndex, out var s) && s.time + (Time.time - playStart) * speed <= 1 ? new AnimatorStateInfo { hash = s.hash, time = s.time + (Time.time - playStart) * speed, len = 1 } : default;
        public bool IsInTransition(int layerIndex) => false;
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
        public int layerCount => 1;
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public bool isEmitting => playing;
        public int particleCount { get; private set; }
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        internal float duration = 5, startLifetime = 5, simulationSpeed = 1; internal bool loop = true, emit = true; internal Color startColor = Color.white;
        public void Play(bool withChildren = true) { playing = true; foreach (var p in Kids(withChildren)) p.playing = true; }
        public void Stop(bool withChildren = true) { playing = false; foreach (var p in Kids(withChildren)) p.playing = false; }
        public void Pause(bool withChildren = true) => Stop(withChildren);
        public void Clear(bool withChildren = true) => particleCount = 0;
        public void Emit(int count) => particleCount += count;
        public bool IsAlive(bool withChildren = true) => playing;
        IEnumerable<ParticleSystem> Kids(bool on) => on ? GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this) : Enumerable.Empty<ParticleSystem>();
        public struct MinMaxGradient { public Color color; public MinMaxGradient(Color c) { color = c; } public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c); }
        public struct MinMaxCurve { public float constant; public MinMaxCurve(float c) { constant = c; } public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c); }
        public struct MainModule
        {
            readonly ParticleSystem p; internal MainModule(ParticleSystem p) { this.p = p; }
            public float duration { get => p.duration; set => p.duration = value; }
            public bool loop { get => p.loop; set => p.loop = value; }
            public MinMaxCurve startLifetime { get => p.startLifetime; set => p.startLifetime = value.constant; }
            public MinMaxGradient startColor { get => p.startColor; set => p.startColor = value.color; }
            public float simulationSpeed { get => p.simulationSpeed; set => p.simulationSpeed = value; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem p; internal EmissionModule(ParticleSystem p) { this.p = p; }
            public bool enabled { get => p.emit; set => p.emit = value; }
        }
    }

}

namespace UnityEngine
{
    public class ShaderVariantCollection : Object
    {
        public bool isWarmedUp { get; private set; }
        public int shaderCount => 0;
        public void WarmUp() => isWarmedUp = true;
    }
    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }
}

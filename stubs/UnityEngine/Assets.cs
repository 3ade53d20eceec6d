// Stand-in for Unity's asset loading (Resources, AssetBundle), text/font assets and audio.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        public string text { get; }
        public byte[] bytes { get; }
        public override string ToString() => text;
    }
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Awake and OnEnable are not called on the new instance in this stub, unlike Unity, which
        /// calls them when it creates a ScriptableObject.
        /// </summary>
        public static ScriptableObject CreateInstance(Type t) => (ScriptableObject)Activator.CreateInstance(t, true);
    }

    public static class Resources
    {
        // Scenes are not written, so nothing is stored: loads give a blank placeholder of the asked type.
        internal static Object Blank(Type type, string path)
        {
            var name = Path.GetFileName(path ?? "");
            if (type == typeof(GameObject)) return new GameObject(name, new Transform(), true);
            if (type == typeof(Sprite)) return Sprite.Blank(name);
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(4, 4) { name = name };
            if (type == typeof(AudioClip)) return AudioClip.Create(name, 0, 1, 44100, false);
            if (type == typeof(TextAsset)) return new TextAsset(ReadText(path)) { name = name };
            if (type == typeof(Material)) return new Material((Shader)null) { name = name };
            if (typeof(ScriptableObject).IsAssignableFrom(type)) { var s = ScriptableObject.CreateInstance(type); s.name = name; return s; }
            if (typeof(Component).IsAssignableFrom(type)) return ((GameObject)Blank(typeof(GameObject), path)).AddComponent(type);
            return type == typeof(Object) ? new TextAsset("") { name = name } : null;
        }
        // A text asset reads <dataPath>/Resources/<path>.<any extension> when such a file exists.
        static string ReadText(string path)
        {
            var dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path ?? "") ?? "");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? "" : File.ReadAllText(file);
        }
        /// <summary>
        /// Any path gives a blank placeholder of a type Blank knows in this stub, unlike Unity,
        /// which returns null when no asset is at the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object => (T)Blank(typeof(T), path);
    }

    public class AssetBundle : Object
    {
        // A stand-in bundle is UTF-8 text naming one asset a line ('#' starts a comment, a name
        // ending in .unity is a scene); data that is not such text fails to load, as a damaged
        // bundle does. Its assets come back as blank placeholders of their kind; a text asset reads
        // the game's Resources file at the listed path.
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        string[] names = new string[0];
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null || binary.Length == 0 || Array.IndexOf(binary, (byte)0) >= 0) return null;
            var b = new AssetBundle { name = "memory", names = System.Text.Encoding.UTF8.GetString(binary).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && l[0] != '#').ToArray() };
            loaded.Add(b);
            return b;
        }
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { var r = new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) }; r.Complete(); return r; }
        static Type Kind(string n) => Path.GetExtension(n) switch { ".wav" or ".ogg" or ".mp3" => typeof(AudioClip), ".png" => typeof(Texture2D), _ => typeof(TextAsset) };
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public Object LoadAsset(string name, Type type)
        {
            string n = names.FirstOrDefault(l => l == name || Path.GetFileNameWithoutExtension(l) == name);
            return n == null ? null : Resources.Blank(type == typeof(Object) ? typeof(TextAsset) : type, Path.ChangeExtension(n, null));
        }
        public Object[] LoadAllAssets() => names.Where(n => !n.EndsWith(".unity")).Select(n => Resources.Blank(Kind(n), Path.GetFileNameWithoutExtension(n))).ToArray();
        public string[] GetAllScenePaths() => names.Where(n => n.EndsWith(".unity")).ToArray();
    }
    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
    }
    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> sources = new List<AudioSource>();
        bool playing, paused;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public float time { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => playing && !paused;
        public void Play() { if (clip == null) return; if (!paused) time = 0; playing = true; paused = false; if (!sources.Contains(this)) sources.Add(this); }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which plays the clip once over whatever the
        /// source is playing; isPlaying and time stay as they were.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { }
        public void Stop() { playing = paused = false; time = 0; sources.Remove(this); }
        internal static void Advance()
        {
            foreach (var s in sources.ToArray())
            {
                if (!s || s.clip == null) { sources.Remove(s); continue; }
                if (!s.isPlaying) continue;
                s.time += Time.deltaTime * s.pitch;
                if (s.time >= s.clip.length) { if (s.loop && s.clip.length > 0) s.time %= s.clip.length; else s.Stop(); }
            }
        }
    }
}

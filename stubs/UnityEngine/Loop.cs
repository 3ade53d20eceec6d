// Stand-in for Unity's player loop, time, coroutines, Application, Debug and scene manager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Host loop of the stand-in (not Unity API): runs frames of the engine.</summary>
    public static class EngineLoop
    {
        internal class Routine : Coroutine
        {
            public MonoBehaviour owner; public IEnumerator root; public string method;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait; public float until; public int frame;
        }
        internal class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }
        internal static readonly List<Routine> coroutines = new List<Routine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        public const float FrameStep = 1f / 60f;

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }
        internal static void Message(Behaviour b, string name, object arg = null)
        {
            if (!(b is MonoBehaviour mb)) return;
            var m = Method(b.GetType(), name);
            if (m == null) return;
            object r;
            try { r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
            if (r is IEnumerator e2) mb.StartCoroutine(e2);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator e, string method)
        {
            var r = new Routine { owner = owner, root = e, method = method };
            r.stack.Push(e);
            coroutines.Add(r);
            Step(r);
            return r;
        }
        static bool Ready(Routine r)
        {
            switch (r.wait)
            {
                case WaitForSeconds _: return Time.time >= r.until;
                case WaitForSecondsRealtime _: return Time.unscaledTime >= r.until;
                case WaitForEndOfFrame _: case WaitForFixedUpdate _: return false;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Routine c: return c.done;
                case AsyncOperation a: return a.isDone;
                default: return Time.frameCount > r.frame;
            }
        }
        static void Step(Routine r)
        {
            r.wait = null; r.frame = Time.frameCount;
            while (r.stack.Count > 0 && !r.done)
            {
                bool more;
                try { more = r.stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; r.stack.Clear(); }
                if (!more) { if (r.stack.Count > 0) r.stack.Pop(); continue; }
                var cur = r.stack.Peek().Current;
                if (cur is IEnumerator inner) { r.stack.Push(inner); continue; }
                r.wait = cur;
                if (cur is WaitForSeconds w) r.until = Time.time + w.seconds;
                else if (cur is WaitForSecondsRealtime wr) r.until = Time.unscaledTime + wr.waitTime;
                return;
            }
            r.done = true; coroutines.Remove(r);
        }
        static void RunCoroutines(Func<Routine, bool> ready)
        {
            foreach (var r in coroutines.ToArray())
            {
                if (r.done || !coroutines.Contains(r)) continue;
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) { r.done = true; coroutines.Remove(r); continue; }
                if (ready(r)) Step(r);
            }
        }

        static IEnumerable<MonoBehaviour> Live() =>
            GameObject.all.ToArray().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>();
        static void Broadcast(string name) { foreach (var b in Live().ToArray()) if (b.isActiveAndEnabled && !b.destroyed && b.started) Message(b, name); }

        /// <summary>Runs one frame: Start, FixedUpdate (+triggers), Update, coroutines, Invoke, LateUpdate, end of frame, destroys, scene loads.</summary>
        public static void Frame()
        {
            Time.Advance();
            Input.NextFrame();
            foreach (var b in Live().ToArray()) if (b.isActiveAndEnabled && !b.started && !b.destroyed) { b.started = true; Message(b, "Start"); }
            Broadcast("FixedUpdate");
            RunCoroutines(r => r.wait is WaitForFixedUpdate);
            Physics2D.Simulate();
            Broadcast("Update");
            RunCoroutines(r => !(r.wait is WaitForEndOfFrame || r.wait is WaitForFixedUpdate) && Ready(r));
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.at) continue;
                if (!i.owner) { invokes.Remove(i); continue; }
                if (i.repeat < 0) invokes.Remove(i); else i.at += Math.Max(i.repeat, 1e-4f);
                Message(i.owner, i.method);
            }
            Broadcast("LateUpdate");
            AudioSource.Advance();
            RunCoroutines(r => r.wait is WaitForEndOfFrame);
            foreach (var d in pendingDestroy.ToArray()) if (Time.time >= d.at) { pendingDestroy.Remove(d); if (d.obj) DestroyNow(d.obj); }
            SceneManager.FinishLoads();
        }

        /// <summary>Runs frames until Application.Quit was called or maxFrames ran; returns the frames run.</summary>
        public static int Run(int maxFrames)
        {
            int n = 0;
            while (n < maxFrames && !Application.quitRequested) { Frame(); n++; }
            return n;
        }

        /// <summary>Destroys every object and resets time, scene, input and the quit flag.</summary>
        public static void Reset()
        {
            foreach (var g in GameObject.all.ToArray()) if (g.transform.parent == null && !g.destroyed) DestroyNow(g);
            GameObject.all.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            Time.Reset(); Input.Reset(); SceneManager.Reset(); Application.quitRequested = false;
            EventSystems.EventSystem.current = null; PlayerPrefs.DeleteAll();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform ch in go.transform.Children()) DestroyNow(ch.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToArray()) Kill(c, active);
                go.destroyed = true;
                go.transform.SetParentRaw(null);
                GameObject.all.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { Kill(c, c.gameObject.activeInHierarchy); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }
        static void Kill(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (active && b.enabled) b.ActiveChanged(false);
                if (b.awoken) Message(b, "OnDestroy");
            }
            c.destroyed = true;
            coroutines.RemoveAll(r => r.owner == c);
            invokes.RemoveAll(i => i.owner == c);
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static float fixedTime => time;
        public static float fixedDeltaTime { get; set; } = EngineLoop.FrameStep;
        public static float fixedUnscaledDeltaTime => EngineLoop.FrameStep;
        public static float smoothDeltaTime => deltaTime;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static float levelLoadTime;
        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = EngineLoop.FrameStep; unscaledTime += unscaledDeltaTime; realtimeSinceStartup = unscaledTime;
            deltaTime = EngineLoop.FrameStep * timeScale; time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = realtimeSinceStartup = levelLoadTime = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = EngineLoop.FrameStep; }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction { internal bool done; }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        float end = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting { get { if (end < 0) end = Time.unscaledTime + waitTime; if (Time.unscaledTime < end) return true; end = -1; return false; } }
    }
    public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> p; public WaitUntil(Func<bool> predicate) { p = predicate; } public override bool keepWaiting => !p(); }
    public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> p; public WaitWhile(Func<bool> predicate) { p = predicate; } public override bool keepWaiting => p(); }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone => done;
        public float progress => done ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { done = true; completed?.Invoke(this); }
    }

    public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        internal static bool quitRequested;
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isFocused => true;
        public static string version = "1.0";
        public static string productName = "Game";
        public static string companyName = "";
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.Japanese;
        static string Dir(string sub) => System.IO.Path.Combine(AppContext.BaseDirectory, sub).Replace('\\', '/');
        public static string dataPath => Dir("Data");
        public static string streamingAssetsPath => Dir("Data/StreamingAssets");
        public static string persistentDataPath => System.IO.Directory.CreateDirectory(Dir("PersistentData")).FullName.Replace('\\', '/');
        public static string temporaryCachePath => System.IO.Path.GetTempPath();
        public static void Quit() => quitRequested = true;
        public static void Quit(int exitCode) => quitRequested = true;
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }


    public static class Debug
    {
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
        public static void Assert(bool condition, object message = null) { if (!condition) LogError("Assertion failed " + message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
        public static void Break() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string _name;
        internal Scene(string name) { _name = name; }
        public string name => _name ?? "";
        public int buildIndex => SceneManager.IndexOf(_name);
        public bool isLoaded => _name != null && (SceneManager.loaded.Contains(_name) || _name == "DontDestroyOnLoad");
        public bool IsValid() => _name != null;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects() { var n = _name; return GameObject.all.Where(g => g.transform.parent == null && g.sceneName == n && !g.destroyed).ToArray(); }
        public static bool operator ==(Scene a, Scene b) => a._name == b._name;
        public static bool operator !=(Scene a, Scene b) => a._name != b._name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        internal static string active = "";
        internal static readonly List<string> loaded = new List<string> { "" };
        /// <summary>Scene names by build index; the stand-in has no build settings, so hosts may fill it.</summary>
        public static readonly List<string> buildScenes = new List<string>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op, bool unload)> pending = new List<(string, LoadSceneMode, AsyncOperation, bool)>();
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityEngine.Events.UnityAction<Scene> sceneUnloaded;
        public static event UnityEngine.Events.UnityAction<Scene, Scene> activeSceneChanged;
        public static int sceneCount => loaded.Count;
        public static int sceneCountInBuildSettings => buildScenes.Count;

        internal static int IndexOf(string name) => buildScenes.IndexOf(name);
        static string NameOf(int i) => i >= 0 && i < buildScenes.Count ? buildScenes[i] : "Scene" + i;
        public static Scene GetActiveScene() => new Scene(active);
        public static Scene GetSceneByName(string name) => loaded.Contains(name) ? new Scene(name) : default;
        public static Scene GetSceneAt(int index) => new Scene(loaded[index]);
        public static bool SetActiveScene(Scene s) { if (!s.isLoaded) return false; var old = GetActiveScene(); active = s.name; activeSceneChanged?.Invoke(old, s); return true; }
        // A scene path (a bundle's "Assets/.../Name.unity") loads the scene of that name.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => pending.Add((sceneName.EndsWith(".unity") ? System.IO.Path.GetFileNameWithoutExtension(sceneName) : sceneName, mode, new AsyncOperation(), false));
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(NameOf(sceneBuildIndex), mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { var op = new AsyncOperation(); pending.Add((sceneName, mode, op, false)); return op; }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(NameOf(sceneBuildIndex), mode);
        public static AsyncOperation UnloadSceneAsync(string sceneName) { var op = new AsyncOperation(); pending.Add((sceneName, LoadSceneMode.Additive, op, true)); return op; }
        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.name);

        static void DropScene(string name)
        {
            foreach (var g in new Scene(name).GetRootGameObjects()) EngineLoop.DestroyNow(g);
            loaded.Remove(name);
            sceneUnloaded?.Invoke(new Scene(name));
        }
        internal static void FinishLoads()
        {
            foreach (var p in pending.ToArray())
            {
                pending.Remove(p);
                if (p.unload) { if (loaded.Contains(p.name)) DropScene(p.name); p.op.Complete(); continue; }
                var old = GetActiveScene();
                if (p.mode == LoadSceneMode.Single)
                {
                    foreach (var s in loaded.ToArray()) DropScene(s);
                    active = p.name; Time.levelLoadTime = Time.time;
                }
                if (!loaded.Contains(p.name)) loaded.Add(p.name);
                if (p.mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, GetActiveScene());
                sceneLoaded?.Invoke(new Scene(p.name), p.mode);
                p.op.Complete();
            }
        }
        internal static void Reset() { active = ""; loaded.Clear(); loaded.Add(""); pending.Clear(); }
    }
}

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
        internal static readonly List<Routine> coroutines = new List<Routine>();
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

        static IEnumerable<T> Live<T>() =>
            GameObject.all.ToArray().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<T>();
        static void Broadcast(string name) { foreach (var b in Live<MonoBehaviour>().ToArray()) if (b.isActiveAndEnabled && !b.destroyed && b.started) Message(b, name); }

        /// <summary>Runs one frame: Start, FixedUpdate (+triggers), Update, coroutines, clip keys, LateUpdate, destroys, scene loads.</summary>
        public static void Frame()
        {
            Time.Advance();
            Input.NextFrame();
            foreach (var b in Live<MonoBehaviour>().ToArray()) if (b.isActiveAndEnabled && !b.started && !b.destroyed) { b.started = true; Message(b, "Start"); }
            // FixedUpdate runs exactly once per frame here, whatever fixedDeltaTime holds, and
            // fixedTime equals time. Unity runs FixedUpdate as many times as fixed steps fit into
            // the elapsed time.
            Broadcast("FixedUpdate");
            Physics2D.Simulate();
            Broadcast("Update");
            RunCoroutines(Ready);
            foreach (var a in Live<Animator>().ToArray()) if (a.enabled && !a.destroyed) a.Animate();
            Broadcast("LateUpdate");
            AudioSource.Advance();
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
            GameObject.all.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            Time.Reset(); Input.Reset(); SceneManager.Reset(); Application.quitRequested = false;
            EventSystems.EventSystem.current = null;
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
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float fixedTime => time;
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = EngineLoop.FrameStep;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        internal static float levelLoadTime;
        /// <summary>
        /// Each frame adds the fixed FrameStep of 1/60 s, so unscaledTime and realtimeSinceStartup
        /// count frames, not the wall clock that Unity's realtimeSinceStartup follows. With
        /// timeScale 0.5, time grows by about 0.00833 s per frame.
        /// </summary>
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

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone => done;
        internal void Complete() { done = true; }
    }

    public static class Application
    {
        internal static bool quitRequested;
        static string Dir(string sub) => System.IO.Path.Combine(AppContext.BaseDirectory, sub).Replace('\\', '/');
        public static string dataPath => Dir("Data");
        public static string streamingAssetsPath => Dir("Data/StreamingAssets");
        public static string persistentDataPath => System.IO.Directory.CreateDirectory(Dir("PersistentData")).FullName.Replace('\\', '/');
        /// <summary>
        /// Quit only sets the flag that EngineLoop.Run checks before each frame, so the process
        /// keeps going; in Unity the player closes.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }


    /// <summary>
    /// Messages go to the standard console. A null message prints an empty line here, where Unity
    /// logs the text Null.
    /// </summary>
    public static class Debug
    {
        // The game's scripts end lines with "\r" for the engine's log: each is a line of its own here.
        public static void Log(object message) => Console.WriteLine(message?.ToString().Replace("\r\n", "\n").Replace('\r', '\n'));
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
        /// <summary>
        /// The body is empty, so no line is drawn, unlike Unity, which draws the ray in the Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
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
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op, bool unload)> pending = new List<(string, LoadSceneMode, AsyncOperation, bool)>();
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(active);
        // A scene path (a bundle's "Assets/.../Name.unity") loads the scene of that name.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => pending.Add((sceneName.EndsWith(".unity") ? System.IO.Path.GetFileNameWithoutExtension(sceneName) : sceneName, mode, new AsyncOperation(), false));
        public static AsyncOperation UnloadSceneAsync(string sceneName) { var op = new AsyncOperation(); pending.Add((sceneName, LoadSceneMode.Additive, op, true)); return op; }

        static void DropScene(string name)
        {
            foreach (var g in new Scene(name).GetRootGameObjects()) EngineLoop.DestroyNow(g);
            loaded.Remove(name);
        }
        /// <summary>
        /// Loading only records scene names and builds no objects here, so any name loads. A Single
        /// load destroys the root objects of every loaded scene, and then sceneLoaded fires. Unity
        /// reports an error for a scene that is not in the build.
        /// </summary>
        internal static void FinishLoads()
        {
            foreach (var p in pending.ToArray())
            {
                pending.Remove(p);
                if (p.unload) { if (loaded.Contains(p.name)) DropScene(p.name); p.op.Complete(); continue; }
                if (p.mode == LoadSceneMode.Single)
                {
                    foreach (var s in loaded.ToArray()) DropScene(s);
                    active = p.name; Time.levelLoadTime = Time.time;
                }
                if (!loaded.Contains(p.name)) loaded.Add(p.name);
                sceneLoaded?.Invoke(new Scene(p.name), p.mode);
                p.op.Complete();
            }
        }
        internal static void Reset() { active = ""; loaded.Clear(); loaded.Add(""); pending.Clear(); }
    }
}

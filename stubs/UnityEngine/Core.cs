// Stand-in for Unity's core object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        internal bool destroyed;
        string _name;
        public virtual string name { get => _name ?? ""; set => _name = value; }
        public int GetInstanceID() => id;
        public override int GetHashCode() => id;
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
        public override string ToString() => name + " (" + GetType().FullName + ")";
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);

        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.destroyed = false; o.id = ++nextId; return o; }

        public static void Destroy(Object obj, float t = 0f) { if (Alive(obj)) EngineLoop.pendingDestroy.Add((obj, Time.time + t)); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.sceneName = "DontDestroyOnLoad";
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);

        static Object Clone(Object original, Transform parent, bool stays, Vector3? pos, Quaternion? rot)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) { var c = original.ShallowCopy(); c.name = original.name + "(Clone)"; return c; }
            var map = new Dictionary<Object, Object>();
            var go = GameObject.CloneTree(srcGo, map);
            go.name = srcGo.name + "(Clone)";
            foreach (var pair in map) if (pair.Value is Component comp && !(comp is Transform)) GameObject.Remap(comp, map);
            var t = go.transform;
            if (parent != null) t.SetParent(parent, stays);
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            go.Activate(go.activeInHierarchy);
            return original is GameObject ? go : map[original];
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Find(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Find(type, false).ToArray();
        static IEnumerable<Object> Find(Type type, bool inactive)
        {
            foreach (var go in GameObject.all.ToArray())
            {
                if (go.destroyed || !(inactive || go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal string sceneName;
        bool _active = true;
        public int layer;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform())
        {
            foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }
        internal GameObject(string name, Transform t, bool asset = false)
        {
            this.name = name; sceneName = SceneManager.active; isAsset = asset;
            Attach(t); if (!asset) all.Add(this);
        }
        internal readonly bool isAsset; // a loaded prefab: outside the world, only cloned
        void Attach(Component c) { c.gameObject = this; if (c is Transform t) { transform = t; components.Insert(0, t); } else components.Add(c); }

        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && !destroyed && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy; _active = value;
            if (was != activeInHierarchy) Activate(!was);
        }
        internal void Activate(bool on)
        {
            if (!(on ? activeInHierarchy : !activeInHierarchy)) return;
            foreach (var c in components.ToArray()) if (c is Behaviour b) b.ActiveChanged(on);
            foreach (Transform ch in transform.Children()) if (ch.gameObject._active) ch.gameObject.Activate(on);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || (type.IsSubclassOf(typeof(EventSystems.UIBehaviour)) && !(transform is RectTransform)))
            {
                if (transform is RectTransform r) return r;
                var rt = new RectTransform();
                rt.CopyFrom(transform); components.Remove(transform); Attach(rt);
                if (type == typeof(RectTransform)) return rt;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 }) if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour b && activeInHierarchy) b.ActiveChanged(true);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        // The object itself is searched even while inactive (the bosses find the hidden orb this way).
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponents<T>().Concat(GetComponentsInChildren<T>(includeInactive)).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public T GetComponentInParent<T>(bool includeInactive = false) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            for (var t = transform; t != null; t = t.parent) if (includeInactive || t.gameObject.activeInHierarchy) r.AddRange(t.gameObject.GetComponents<T>());
            return r.ToArray();
        }
        IEnumerable<Component> InChildren(Type type, bool inactive)
        {
            if (!inactive && !activeInHierarchy) yield break;
            foreach (var c in GetComponents(type)) yield return c;
            foreach (Transform ch in transform.Children()) foreach (var c in ch.gameObject.InChildren(type, inactive)) yield return c;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split('/', 2);
                foreach (var go in all.ToArray()) if (go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy) { var t = go.transform.Find(parts[1]); if (t != null && t.gameObject.activeInHierarchy) return t.gameObject; }
                return null;
            }
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var t = (Transform)src.transform.ShallowCopy();
            t.ResetHierarchy();
            var go = new GameObject(src.name, t) { layer = src.layer, tag = src.tag, _active = src._active };
            map[src] = go; map[src.transform] = t;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                // MemberwiseClone copies every field, private unserialized ones included, so the
                // clone keeps the source's runtime state; Unity copies only serialized fields and
                // leaves the others at their initial values.
                var copy = (Component)c.ShallowCopy();
                if (copy is Behaviour b) b.ResetState();
                go.Attach(copy); map[c] = copy;
            }
            foreach (Transform ch in src.transform.Children()) CloneTree(ch.gameObject, map).transform.SetParent(t, false);
            return go;
        }
        internal static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var type = c.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component) && type != null; type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        var arr = (Array)a.Clone();
                        for (int i = 0; i < arr.Length; i++) if (arr.GetValue(i) is Object e && map.TryGetValue(e, out var ne)) arr.SetValue(ne, i);
                        f.SetValue(c, arr);
                    }
                    else if (v is Array a2 && !f.IsInitOnly) f.SetValue(c, a2.Clone());
                    else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var nl = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in l) nl.Add(e is Object eo && map.TryGetValue(eo, out var ne) ? ne : e);
                        f.SetValue(c, nl);
                    }
                }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject?.name ?? base.name; set { if (gameObject != null) gameObject.name = value; else base.name = value; } }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => gameObject.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, started, onEnabledCalled;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; if (gameObject != null && gameObject.activeInHierarchy) { if (value) Enable(); else Disable(); } }
        }
        public bool isActiveAndEnabled => _enabled && onEnabledCalled;
        internal void ResetState() { awoken = started = onEnabledCalled = false; }
        internal void ActiveChanged(bool on)
        {
            if (on)
            {
                if (!awoken) { awoken = true; EngineLoop.Message(this, "Awake"); }
                if (_enabled && !destroyed && gameObject.activeInHierarchy) Enable();
            }
            else if (_enabled) Disable();
        }
        void Enable() { if (onEnabledCalled) return; onEnabledCalled = true; EngineLoop.Message(this, "OnEnable"); }
        void Disable() { if (!onEnabledCalled) return; onEnabledCalled = false; EngineLoop.Message(this, "OnDisable"); }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = EngineLoop.Method(GetType(), methodName);
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return EngineLoop.Start(this, e, methodName);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}

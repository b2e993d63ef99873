// Stand-in for the Unity engine's core: objects, components, lifecycle, coroutines, scenes, time, input,
// prefs and log. Host is the small driver that a host program (example/, tests/) uses to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject._name : _name;
            set { if (this is Component c) c.gameObject._name = value; else _name = value; }
        }

        static bool Alive(Object o) => o is not null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool x = !Alive(a), y = !Alive(b);
            return x || y ? x && y : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Host.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Host.Clone(original, parent, true, position, rotation);

        public static void Destroy(Object obj) { if (obj) Host.doomed.Add(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? ((Component)obj).gameObject;
            // Whatever object is passed, its root is kept. Unity keeps only root objects and, for
            // a child, ignores the call with a warning.
            go.transform.root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            // Results follow creation order here, while Unity promises no order, so a click index
            // can pick a different script there.
            foreach (var go in Host.objects.ToList())
            {
                if (!go || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.components.Where(type.IsInstanceOfType));
            }
            var array = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
            return (Object[])array;
        }

        public override string ToString() => name;
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool selfActive = true, asset, persistent;
        public string tag = "Untagged";
        public Transform transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.objects.Add(this);
            foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => selfActive && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (was != activeInHierarchy) Host.Propagate(this, !was);
        }

        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m && activeInHierarchy) Host.Wake(m);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Hierarchy().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// A message that no script answers is silently ignored here, whereas Unity's default
        /// SendMessage logs an error.
        /// </summary>
        public void SendMessage(string method, object value = null)
        {
            foreach (var m in components.OfType<MonoBehaviour>().ToList()) Host.Call(m, method, value);
        }

        /// <summary>
        /// Matches the whole name only; Unity's Find also accepts a slash-separated path.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g && g.activeInHierarchy && g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string method, object value = null) => gameObject.SendMessage(method, value);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy) Host.Call(m, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal double until;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine };
            routines.Add(c);
            Host.Advance(this, c);
            return c;
        }

        public void Invoke(string method, float delay) => StartCoroutine(Delayed(method, delay));

        IEnumerator Delayed(string method, float delay)
        {
            yield return new WaitForSeconds(delay);
            Host.Call(this, method);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public static class Time
    {
        public static float deltaTime;
        /// <summary>
        /// Gives frame time even inside FixedUpdate, where Unity returns the fixed time.
        /// </summary>
        public static float time => (float)now;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
        internal static double now, fixedNow;
    }

    /// <summary>
    /// Only these keys exist here, unlike Unity's full key list.
    /// </summary>
    public enum KeyCode { None, Escape, G }

    public static class Input
    {
        internal static bool down, held, up;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        /// <summary>
        /// Only the left button (0) is modelled; any other button always reads false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;

        /// <summary>Host side: reads prefs saved by Save(file), one "key, type, value" line each.</summary>
        public static void Load(string file)
        {
            if (!File.Exists(file)) return;
            foreach (var parts in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : parts[2];
        }

        public static void Save(string file) =>
            File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : "string") + "\t" + kv.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log.WriteLine(message);
        public static void LogError(object message) => Host.Log.WriteLine("ERROR: " + message);
        public static void LogException(Exception e) => Host.Log.WriteLine("EXCEPTION: " + e);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0, bool depthTest = true) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string productName = "Game";
        /// <summary>
        /// Only sets Host.Quit, so frames stop at the host's next check. It also takes effect where
        /// Unity's editor would ignore it.
        /// </summary>
        public static void Quit() => Host.Quit = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 portrait size, where Unity reports the real screen.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    /// <summary>
    /// The engine's side for a host program: scenes registered by name, frames, input, prefabs, reset.
    /// </summary>
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<Action> later = new List<Action>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static bool building;
        internal static string pending;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static bool Quit { get; internal set; }
        public static string Scene { get; private set; } = "";
        public static IEnumerable<GameObject> Objects => objects.ToList();
        public static TextWriter Log { get; set; } = Console.Error;

        public static void Register(string name, Action build) => builders[name] = build;

        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); doomed.Clear(); builders.Clear();
            pending = null; Scene = ""; Quit = false; building = false;
            Time.now = Time.fixedNow = 0; Time.frameCount = 0; Time.deltaTime = 0;
            Input.down = Input.held = Input.up = false; Input.keys.Clear();
            PlayerPrefs.values.Clear();
            AudioListener.pause = false;
            later.Clear();
            Physics.Reset();
            iTween.running.Clear();
            IronSourceEvents.Reset();
            IronSource.Agent = new IronSource();
            Facebook.Unity.FB.IsInitialized = Facebook.Unity.FB.Activated = false;
            Facebook.Unity.FB.Events.Clear();
            AndroidJavaObject.calls.Clear();
            MoreMountains.NiceVibrations.MMVibrationManager.lastHaptic = default;
            Handheld.vibrations = 0;
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, builds the named scene, then wakes it.</summary>
        public static void LoadScene(string name)
        {
            pending = null;
            foreach (var go in objects.Where(g => !g.transform.root.gameObject.persistent && g.transform.parent is null).ToList()) Kill(go);
            Scene = name;
            var before = new HashSet<GameObject>(objects);
            building = true;
            try { builders[name](); } finally { building = false; }
            foreach (var go in objects.Where(g => !before.Contains(g) && g.transform.parent is null).ToList())
                if (go.activeInHierarchy) Propagate(go, true);
        }

        /// <summary>Marks a built object as an asset: not live, found by nothing, kept across loads; its clones are live.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            var go = obj as GameObject ?? ((Component)(Object)obj).gameObject;
            foreach (var g in go.transform.Hierarchy()) { g.asset = true; objects.Remove(g); }
            return obj;
        }

        public static void Press() { Input.down = Input.held = true; }
        public static void Release() { Input.held = false; Input.up = true; }
        public static void Key(KeyCode key) => Input.keys.Add(key);

        /// <summary>Runs one frame of dt seconds: fixed steps with physics, Start, Update, coroutines, LateUpdate, destroys, scene load.</summary>
        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.now += dt;
            foreach (var a in later.ToList()) { later.Remove(a); a(); }
            while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                StartAll();
                Each("FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = dt;
            StartAll();
            Each("Update");
            iTween.Tick(dt);
            foreach (var m in Live()) foreach (var c in m.routines.ToList())
                    if (c.frame < Time.frameCount && Time.now >= c.until - 1e-6 && m.routines.Contains(c)) Advance(m, c);
            Each("LateUpdate");
            Input.down = Input.up = false;
            Input.keys.Clear();
            while (doomed.Count > 0)
            {
                var list = doomed.ToList();
                doomed.Clear();
                foreach (var o in list) Kill(o);
            }
            if (pending != null) LoadScene(pending);
        }

        static List<MonoBehaviour> Live() => objects.Where(g => g && g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m && m.enabled && m.awoken).ToList();

        static void StartAll()
        {
            foreach (var m in Live()) if (!m.started) { m.started = true; Call(m, "Start"); }
        }

        static void Each(string message)
        {
            foreach (var m in Live()) if (m && m.enabled && m.gameObject.activeInHierarchy) Call(m, message);
        }

        internal static void Advance(MonoBehaviour m, Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { m.routines.Remove(c); return; }
                c.frame = Time.frameCount;
                // Only WaitForSeconds delays a coroutine. Null or any other yielded value, a
                // nested IEnumerator or Coroutine included, waits just one frame, where Unity
                // waits for the nested one to finish.
                c.until = c.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
            }
            catch (Exception e) { m.routines.Remove(c); Debug.LogException(e); }
        }

        internal static void Wake(MonoBehaviour m)
        {
            if (building || m.gameObject.asset || !m.gameObject.activeInHierarchy) return;
            if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
            if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, "OnEnable");
        }

        internal static void Propagate(GameObject go, bool on)
        {
            if (building || go.asset) return;
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (on) Wake(m);
                else if (m.awoken) { m.routines.Clear(); if (m.enabled) Call(m, "OnDisable"); }
            }
            foreach (var c in go.transform.children.ToList()) if (c.gameObject.selfActive) Propagate(c.gameObject, on);
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var g in go.transform.Hierarchy().Reverse().ToList())
                {
                    g.destroyed = true;
                    foreach (var c in g.components.ToList()) Kill(c);
                    objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
                return;
            }
            var comp = (Component)o;
            if (comp is MonoBehaviour m && m.awoken)
            {
                if (m.enabled && m.gameObject.activeInHierarchy) Call(m, "OnDisable");
                Call(m, "OnDestroy");
                m.routines.Clear();
            }
            if (comp is Transform t && !comp.gameObject.destroyed) { Kill(t.gameObject); return; }
            comp.destroyed = true;
            comp.gameObject.components.Remove(comp);
        }

        /// <summary>Calls a message by name, public or not, with no or one parameter; does nothing where it is missing.</summary>
        internal static void Call(object target, string name, object arg = null)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method is null && t != null && t != typeof(object); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method is null) return;
            try { method.Invoke(target, method.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        /// <summary>Clones a hierarchy with its components and fields; references inside it point at the clones.</summary>
        internal static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            var root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (var g in root.transform.Hierarchy())
            {
                map[g] = Copy(g);
                foreach (var c in g.components) map[c] = Copy(c);
            }
            foreach (var copy in map.Values.ToList()) RemapFields(copy, map);
            var clone = (GameObject)map[root];
            foreach (var g in clone.transform.Hierarchy())
            {
                g.asset = g.persistent = false;
                objects.Add(g);
                foreach (var m in g.components.OfType<MonoBehaviour>()) { m.awoken = m.started = false; m.routines = new List<Coroutine>(); }
            }
            clone.transform._parent = null;
            if (parent) clone.transform.SetParent(parent, false);
            if (place) { clone.transform.position = position; clone.transform.rotation = rotation; }
            if (clone.activeInHierarchy) Propagate(clone, true);
            return (T)map[original];
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object Copy(object o) => memberwise.Invoke(o, null);

        static void RemapFields(object o, Dictionary<object, object> map)
        {
            for (var t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.FieldType.IsPrimitive) f.SetValue(o, Remap(f.GetValue(o), map));
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v is null || v is string || v is Object && !map.ContainsKey(v)) return v;
            if (map.TryGetValue(v, out var mapped)) return mapped;
            var t = v.GetType();
            if (t.IsValueType || v is Delegate) return v;
            // A cloned UnityEvent starts with no listeners. Unity's Instantiate keeps persistent
            // listeners, though not those added with AddListener.
            if (v is UnityEventBase) return Activator.CreateInstance(t);
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList list && t.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in list) n.Add(Remap(x, map));
                return n;
            }
            if (t.IsSerializable && !(t.Namespace ?? "").StartsWith("System"))
            {
                var n = Copy(v);
                RemapFields(n, map);
                return n;
            }
            return v;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string name) => Host.pending = name;
        public static Scene GetActiveScene() => new Scene { name = Host.Scene };
    }
}

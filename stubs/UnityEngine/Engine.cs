// Stand-in for Unity's player loop: object registry, life-cycle messages, the frame loop, coroutines, Invoke,
// Destroy at the end of the frame, Instantiate (copies a hierarchy) and scene loading. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>();
        static readonly HashSet<Behaviour> enabledCalled = new HashSet<Behaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static int loading;
        static readonly List<Component> pendingAwake = new List<Component>();
        static string pendingScene;
        internal static string activeScene = "";
        internal static int activeSceneIndex = -1;

        /// <summary>Every exception a message or coroutine throws is logged here and the frame goes on, as in Unity.</summary>
        public static Action<Exception> OnException = e => Console.WriteLine("Exception: " + e);

        /// <summary>An exception that ends one of the game's own threads (the UDP client's) is logged, and the player
        /// goes on, as Unity's does.</summary>
        static Engine()
        {
            System.Runtime.ExceptionServices.ExceptionHandling.SetUnhandledExceptionHandler(e =>
            {
                Console.WriteLine("Exception in a thread: " + e);
                return true;
            });
        }

        class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
            public float Repeat;
        }

        // ---------- scenes ----------

        /// <summary>Registers a scene, built in code by its builder; the order of registration is the build index.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            if (!sceneBuilders.ContainsKey(name)) sceneOrder.Add(name);
            sceneBuilders[name] = builder;
        }

        public static bool HasScene(string name) { return sceneBuilders.ContainsKey(name); }

        internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

        internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }

        internal static void RequestScene(string name)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                // A scene that is not registered gives a plain log message here and nothing is
                // loaded, whereas Unity reports this case as an error.
                Debug.Log("[Engine] LoadScene(\"" + name + "\"): scene not in the build");
                return;
            }
            if (inFrame) pendingScene = name;
            else LoadSceneNow(name);
        }

        /// <summary>Destroys what is not DontDestroyOnLoad and builds the named scene.</summary>
        public static void LoadSceneNow(string name)
        {
            Debug.Log("[Engine] loading scene " + name);
            foreach (GameObject go in roots.ToList())
                if (!go.dontDestroy) DestroyNow(go);
            activeScene = name;
            activeSceneIndex = SceneIndex(name);
            BeginLoad();
            try { sceneBuilders[name](); }
            finally { EndLoad(); }
        }

        /// <summary>While loading, components are registered but woken only at EndLoad, after the builder set their fields.</summary>
        public static void BeginLoad() { loading++; }

        public static void EndLoad()
        {
            if (--loading > 0) return;
            var list = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (Component c in list)
                if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }

        // ---------- registry ----------

        internal static void Register(GameObject go)
        {
            roots.Add(go);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!go.destroyed && !roots.Contains(go)) roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            var all = new List<GameObject>();
            foreach (GameObject r in roots.ToList())
                if (!r.isAsset) AddTree(r, all);
            return all;
        }

        static void AddTree(GameObject go, List<GameObject> all)
        {
            if (go.destroyed) return;
            all.Add(go);
            foreach (Transform c in go.transform.children.ToList()) AddTree(c.gameObject, all);
        }

        internal static GameObject Find(string path)
        {
            string[] parts = path.TrimStart('/').Split('/');
            foreach (GameObject r in roots.ToList())
            {
                if (r.isAsset || r.destroyed) continue;
                if (path.Contains('/'))
                {
                    if (r.name != parts[0]) continue;
                    Transform t = r.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else
                {
                    GameObject hit = AllUnder(r).FirstOrDefault(g => g.name == path && g.activeInHierarchy);
                    if (hit != null) return hit;
                }
            }
            return null;
        }

        static IEnumerable<GameObject> AllUnder(GameObject go)
        {
            var all = new List<GameObject>();
            AddTree(go, all);
            return all;
        }

        internal static void PromoteToRect(GameObject go)
        {
            Transform old = go.transform;
            var rect = new RectTransform();
            rect.localPosition = old.localPosition;
            rect.localRotation = old.localRotation;
            rect.localScale = old.localScale;
            rect.parentValue = old.parentValue;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rect;
            foreach (Transform c in old.children)
            {
                rect.children.Add(c);
                c.parentValue = rect;
            }
            go.ReplaceTransform(rect);
        }

        // ---------- life cycle ----------

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour m) behaviours.Add(m);
            if (loading > 0 || c.gameObject.isAsset) { pendingAwake.Add(c); return; }
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            var b = c as Behaviour;
            if (b == null) return;
            if (!awoken.Contains(b))
            {
                awoken.Add(b);
                if (b is MonoBehaviour) CallMessage(b, "Awake", null);
            }
            if (b.enabledValue && !b.destroyed && b.gameObject.activeInHierarchy && !enabledCalled.Contains(b))
            {
                enabledCalled.Add(b);
                if (b is MonoBehaviour) CallMessage(b, "OnEnable", null);
            }
        }

        static void Sleep(Behaviour b)
        {
            if (!enabledCalled.Remove(b)) return;
            if (b is MonoBehaviour m)
            {
                CallMessage(b, "OnDisable", null);
                // As in Unity, a disabled script's coroutines go on; they stop when its object goes inactive.
                if (!m.gameObject.activeInHierarchy) StopCoroutines(m, c => true);
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (loading > 0 && active) { pendingAwake.AddRange(AllUnder(go).SelectMany(g => g.components)); return; }
            foreach (GameObject g in AllUnder(go))
            {
                if (g != go && !g.activeSelf) continue;
                foreach (Component c in g.components.ToList())
                {
                    if (!(c is Behaviour b) || c.destroyed) continue;
                    if (active && g.activeInHierarchy) Wake(b);
                    else if (!active) Sleep(b);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy || loading > 0) return;
            if (b.enabledValue) Wake(b);
            else Sleep(b);
        }

        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, object value)
        {
            string key = type.FullName + ":" + name + ":" + (value == null);
            MethodInfo m;
            if (methodCache.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name) continue;
                    int n = mi.GetParameters().Length;
                    if (n == 0 || (n == 1 && value != null)) { m = mi; break; }
                    if (n == 1 && m == null) m = mi;
                }
                if (m != null) break;
            }
            methodCache[key] = m;
            return m;
        }

        internal static bool HasMessage(Component c, string name) { return FindMethod(c.GetType(), name, null) != null; }

        /// <summary>Calls a message method (public or not) by name; returns what it returned.</summary>
        public static object CallMessage(Component c, string name, object value)
        {
            MethodInfo m = FindMethod(c.GetType(), name, value);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
                // Only Start, OnEnable and Awake are run as coroutines when they return an
                // IEnumerator. Unity does not run Awake as a coroutine, but it does run collision
                // and trigger messages that return one. Here such a message's enumerator is
                // returned unstarted.
                if (result is IEnumerator e && (name == "Start" || name == "OnEnable" || name == "Awake") && c is MonoBehaviour mb)
                    StartCoroutine(mb, e, name);
                return result;
            }
            catch (TargetInvocationException e)
            {
                OnException(e.InnerException);
                return null;
            }
        }

        // ---------- destroy ----------

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                // Parent first, as Unity: a parent's OnDestroy still finds its children.
                foreach (Component c in go.components.ToList()) DestroyComponent(c);
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                go.destroyed = true;
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) DestroyNow(c.gameObject);
                else
                {
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                }
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                Sleep(b);
                if (awoken.Remove(b) && b is MonoBehaviour) CallMessage(b, "OnDestroy", null);
            }
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                behaviours.Remove(m);
                started.Remove(m);
                StopCoroutines(m, x => true);
                invokes.RemoveAll(i => i.Target == m);
            }
        }

        // ---------- instantiate ----------

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            BeginLoad();
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
                copy.name = source.name + "(Clone)";
                copy.isAsset = false;
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { EndLoad(); }
            return original is GameObject ? (Object)copy : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelfValue;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(nc);
                map[c] = nc;
            }
            // Parent first, as Unity wakes an instantiated hierarchy.
            foreach (Component nc in go.components)
                if (!(nc is Transform)) ComponentAdded(nc);
            foreach (Transform child in source.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CopyTree(child.gameObject, map);
                roots.Remove(cc);
                cc.transform.parentValue = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && t.Assembly != engineAssembly) continue;
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == engineAssembly;
                    if (!serialized || f.Name == "owner") continue;
                    if (f.FieldType.IsSubclassOf(typeof(Delegate)) && t.Assembly != engineAssembly) continue;
                    // Remap remaps engine objects, UnityEvents, arrays and List<T>. It hands any
                    // other reference back as it is, so the clone shares that instance with the
                    // original. Unity instead deep-copies serializable classes and leaves
                    // non-serializable ones at their defaults.
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            to.enabledFrom(from);
        }

        static void enabledFrom(this Component to, Component from)
        {
            if (to is Behaviour b) b.enabledValue = ((Behaviour)from).enabledValue;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Events.UnityEventBase ev)
            {
                var copy = (Events.UnityEventBase)Activator.CreateInstance(value.GetType());
                foreach (Events.UnityEventBase.PersistentCall call in ev.persistentCalls) copy.AddPersistentCall((Object)Remap(call.target, map), call.method, call.argument);
                return copy;
            }
            if (value is Array a && !(value is string))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        // ---------- coroutines and invokes ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (routine == null) return null;
            if (owner == null)
            {
                Debug.LogError("Coroutine couldn't be started because the behaviour is destroyed");
                return null;
            }
            var c = new Coroutine { Owner = owner, Root = routine, MethodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(x => x.Owner == owner && which(x)).ToList())
            {
                c.Done = true;
                coroutines.Remove(c);
            }
        }

        static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                if (c.Owner == null || c.Owner.destroyed || !c.Owner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    return;
                }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    OnException(e);
                    Finish(c);
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.Waiting = y;
                if (y is WaitForSeconds w) c.WaitUntilTime = (w is WaitForSecondsRealtime ? Time.realtimeSinceStartup : Time.time) + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.Done = true;
            coroutines.Remove(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object y = c.Waiting;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            // WaitForFixedUpdate resumes in the same coroutine pass as a null yield, after Update.
            // Unity resumes it after the physics step.
            if (y == null || y is WaitForFixedUpdate) return true;
            if (y is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= c.WaitUntilTime;
            if (y is WaitForSeconds) return Time.time >= c.WaitUntilTime;
            if (y is Coroutine other) return other.Done;
            if (y is CustomYieldInstruction custom) return !custom.keepWaiting;
            if (y is AsyncOperation op) return op.isDone;
            if (y is IWaitable wait) return wait.IsDone;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.Done || !Ready(c, endOfFrame)) continue;
                c.Waiting = null;
                Advance(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { Target = target, Method = method, Time = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.Target == target && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.Target == target && (method == null || i.Method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.ToList())
            {
                if (!invokes.Contains(i) || Time.time < i.Time) continue;
                if (i.Target.destroyed) { invokes.Remove(i); continue; }
                if (i.Repeat > 0f) i.Time += i.Repeat;
                else invokes.Remove(i);
                if (i.Target.gameObject.activeInHierarchy || i.Repeat <= 0f) CallMessage(i.Target, i.Method, null);
            }
        }

        // ---------- the frame ----------

        static bool inFrame;

        /// <summary>Runs one frame: FixedUpdate, physics, Start, Update, coroutines, LateUpdate, end of frame, destroys, scene loads.</summary>
        public static void Step()
        {
            inFrame = true;
            try
            {
                Time.Advance();
                foreach (Coroutine c in coroutines.ToList())
                    if (c.Waiting is IWaitable w && !w.IsDone) w.Wait();
                // FixedUpdate and Physics.Step run exactly once per Step, whatever the frame time.
                // Unity runs them zero or more times per frame on a fixed timestep.
                foreach (MonoBehaviour m in Live()) if (started.Contains(m)) CallIf(m, "FixedUpdate");
                Physics.Step();
                foreach (MonoBehaviour m in Live())
                {
                    if (started.Contains(m) || !awoken.Contains(m)) continue;
                    started.Add(m);
                    CallMessage(m, "Start", null);
                }
                foreach (MonoBehaviour m in Live()) CallIf(m, "Update");
                TickAnimators();
                TickRenderers();
                RunInvokes();
                RunCoroutines(false);
                foreach (MonoBehaviour m in Live()) CallIf(m, "LateUpdate");
                RunCoroutines(true);
                foreach (KeyValuePair<Object, float> d in pendingDestroy.ToList())
                {
                    if (d.Value > Time.time) continue;
                    pendingDestroy.Remove(d);
                    DestroyNow(d.Key);
                }
                Input.EndFrame();
            }
            finally { inFrame = false; }
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadSceneNow(s);
            }
        }

        /// <summary>Application.Quit: OnApplicationQuit on every live behaviour.</summary>
        internal static void ApplicationQuit()
        {
            foreach (MonoBehaviour m in Live()) CallMessage(m, "OnApplicationQuit", null);
        }

        /// <summary>The animators of live objects run their controllers after Update; one not live starts again when it is.</summary>
        static void TickAnimators()
        {
            foreach (GameObject go in AllSceneObjects())
                foreach (Animator a in go.components.OfType<Animator>().ToList())
                {
                    if (a.destroyed) continue;
                    if (a.enabledValue && go.activeInHierarchy) a.Tick(Time.deltaTime);
                    else a.Sleep();
                }
        }

        /// <summary>A renderer that comes into or leaves the main camera's view sends OnBecameVisible or OnBecameInvisible
        /// to its object's scripts (its position against the camera's frustum, or the orthographic box).</summary>
        static void TickRenderers()
        {
            Camera camera = Camera.main;
            foreach (GameObject go in AllSceneObjects())
                foreach (Renderer r in go.components.OfType<Renderer>().ToList())
                {
                    bool visible = camera != null && r.isVisible && InView(camera, r.transform.position);
                    if (visible == r.seen) continue;
                    r.seen = visible;
                    go.SendMessage(visible ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
                }
        }

        static bool InView(Camera camera, Vector3 p)
        {
            Vector3 local = camera.transform.InverseTransformPoint(p);
            float aspect = (float)Screen.width / Screen.height;
            float halfHeight = camera.orthographic ? camera.orthographicSize : local.z * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            if (!camera.orthographic && local.z < camera.nearClipPlane) return false;
            return Mathf.Abs(local.y) <= halfHeight && Mathf.Abs(local.x) <= halfHeight * aspect;
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        static List<MonoBehaviour> Live()
        {
            return behaviours.Where(m => !m.destroyed && m.enabledValue && m.gameObject.activeInHierarchy).ToList();
        }

        static void CallIf(MonoBehaviour m, string name)
        {
            if (!m.destroyed && m.enabledValue && m.gameObject.activeInHierarchy && started.Contains(m)) CallMessage(m, name, null);
        }

        /// <summary>Forgets every object and scene; the tests start each case from nothing.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            roots.Clear();
            behaviours.Clear();
            awoken.Clear();
            enabledCalled.Clear();
            started.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            pendingAwake.Clear();
            pendingScene = null;
            loading = 0;
            Resources.ClearCache();
        }
    }

    /// <summary>Something a coroutine can wait on until it is done (WWW, web requests).</summary>
    public interface IWaitable
    {
        bool IsDone { get; }

        /// <summary>Blocks until done (or a time-out), so that a frame after it sees the answer.</summary>
        void Wait();
    }
}

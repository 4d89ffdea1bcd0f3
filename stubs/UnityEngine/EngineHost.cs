// Stand-in for Unity's engine (UnityEngine): written from what src/ calls; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // The host's side of the engine: scenes, the frame loop, the device's inputs and the activity's result.
    public static class EngineHost
    {
        const float Frame = 1f / 60f;
        const double Eps = 1e-6;

        internal static readonly List<GameObject> objects = new List<GameObject>();   // creation order
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static string pendingScene;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> toDestroy = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), (MethodInfo method, bool withArg)> messages =
            new Dictionary<(Type, string), (MethodInfo, bool)>();
        static bool loading;
        static double time, realtime, fixedTime;

        public static event Action<string> SceneLoaded;
        public static event Action TweenStep;
        public static event Action<string> Logged;

        public static bool HasQuit { get; private set; }
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.WindowsEditor;
        public static Dictionary<string, string> LaunchExtras { get; } = new Dictionary<string, string>();
        public static int? ResultCode { get; internal set; }

        // The result intent is the launch intent, so extras put after setResult show too.
        public static IReadOnlyDictionary<string, string> ResultExtras
        {
            get { return ResultCode == null ? new Dictionary<string, string>() : LaunchExtras; }
        }

        public static Touch[] Touches { get; set; } = new Touch[0];
        public static HashSet<KeyCode> HeldKeys { get; } = new HashSet<KeyCode>();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string name)
        {
            pendingScene = null;
            Unload();
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (var go in objects.ToArray())
                foreach (var c in go.components.ToArray())
                    if (!c.awoken && !c.destroyed && !go.IsAsset && go.activeInHierarchy) Wake(c);
            SceneLoaded?.Invoke(name);
        }

        // Marks go and its children as an asset: outside the scene until instantiated.
        public static void Prefab(GameObject go) { go.assetMark = true; }

        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go) Prefab(go);
            resources[path] = asset;
        }

        public static GameObject Find(string name)
        {
            foreach (var go in objects) if (!go.IsAsset && go.name == name) return go;
            return null;
        }

        // First component of type T on a scene object, active or not.
        public static T FindComponent<T>() where T : Component
        {
            foreach (var go in objects)
                if (!go.IsAsset)
                    foreach (var c in go.components) if (c is T t && !c.destroyed) return t;
            return null;
        }

        // One frame of 1/60 s.
        public static void Step()
        {
            if (HasQuit) return;
            Time.frameCount++;
            Time.unscaledDeltaTime = Frame;
            Time.deltaTime = Frame * Time.timeScale;
            time += Time.deltaTime;
            // realtime advances by the fixed Frame too, so realtimeSinceStartup and
            // WaitForSecondsRealtime follow the count of frames, not the wall clock as in Unity.
            realtime += Frame;
            Time.time = (float)time;
            Time.realtimeSinceStartup = (float)realtime;

            RunStarts();
            // Fixed steps of Time.fixedDeltaTime catch up with the game time, as many as are due.
            while (fixedTime + Time.fixedDeltaTime <= time + Eps && !HasQuit)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Call("FixedUpdate");
                if (!HasQuit) Physics.Simulate(Time.fixedDeltaTime);
                Time.deltaTime = Frame * Time.timeScale;
            }
            if (!HasQuit) Call("Update");
            if (!HasQuit) RunCoroutines();
            if (!HasQuit) TweenStep?.Invoke();
            if (!HasQuit) Call("LateUpdate");
            if (!HasQuit) RunDestroys();
            if (!HasQuit && pendingScene != null) LoadScene(pendingScene);
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Frame); n > 0 && !HasQuit; n--) Step();
        }

        public static void Reset()
        {
            Unload();
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            resources.Clear();
            PlayerPrefs.strings.Clear();
            pendingScene = null;
            time = realtime = fixedTime = 0;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Time.frameCount = 0;
            Touches = new Touch[0];
            HeldKeys.Clear();
            HasQuit = false;
            LaunchExtras.Clear();
            ResultCode = null;
            Platform = RuntimePlatform.WindowsEditor;
            EventSystem.current = null;
            AudioListener.pause = false;
            AudioListener.volume = 1;
        }

        internal static void Log(string line)
        {
            Console.Out.WriteLine(line);
            Logged?.Invoke(line);
        }

        // Unity logs a script's exception and carries on; so does this.
        internal static void LogException(Exception e)
        {
            Console.Error.WriteLine(e);
            Log(e.GetType().FullName + ": " + e.Message);
        }

        // The activity pauses: OnApplicationPause(true) to every script of the scene.
        public static void Pause()
        {
            foreach (var c in Scene<MonoBehaviour>()) Send(c, "OnApplicationPause", true);
        }

        internal static void Quit()
        {
            if (HasQuit) return;
            // Quitting only sends OnApplicationPause(true); no OnApplicationQuit goes out, though
            // Unity sends it to scripts when the application quits.
            Pause();
            HasQuit = true;
        }

        // Components of type T on active scene objects, in creation order.
        internal static List<T> Scene<T>() where T : Component
        {
            var r = new List<T>();
            foreach (var go in objects)
                if (!go.IsAsset && go.activeInHierarchy)
                    foreach (var c in go.components) if (c is T t && !c.destroyed) r.Add(t);
            return r;
        }

        // ---- object life ----

        internal static bool CanWake(GameObject go) { return !loading && !go.IsAsset && go.activeInHierarchy; }

        internal static void Wake(Component c)
        {
            c.awoken = true;
            if (c is MonoBehaviour mb) toStart.Add(mb);
            Send(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (loading || go.destroyed || go.IsAsset || was == go.activeInHierarchy) return;
            if (was) Deactivate(go);
            else Activate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c.destroyed) continue;
                if (!c.awoken) Wake(c);
                else if (c is Behaviour b && b.enabled) Send(c, "OnEnable");
            }
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeInHierarchy) Activate(t.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c.awoken && !c.destroyed && c is Behaviour b && b.enabled) Send(c, "OnDisable");
            foreach (var co in coroutines)
                if (ReferenceEquals(co.owner.gameObject, go)) co.finished = true;
            foreach (var t in go.transform.children.ToArray())
                if (t.gameObject.activeSelf) Deactivate(t.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (loading || !b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) return;
            Send(b, b.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void DestroyLater(Object obj, float t)
        {
            if (!(obj is null)) toDestroy.Add((obj, time + t));
        }

        static void RunDestroys()
        {
            var due = toDestroy.FindAll(d => d.at <= time + Eps);
            toDestroy.RemoveAll(d => d.at <= time + Eps);
            foreach (var d in due) DestroyNow(d.obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject>();
                Subtree(go, tree);
                foreach (var g in tree)
                {
                    bool active = g.activeInHierarchy;
                    foreach (var c in g.components.ToArray())
                    {
                        if (!c.awoken || c.destroyed) continue;
                        if (active && c is Behaviour b && b.enabled) Send(c, "OnDisable");
                        Send(c, "OnDestroy");
                    }
                }
                Transform p = go.transform.parentT;
                if (!(p is null)) p.children.RemoveAll(t => ReferenceEquals(t, go.transform));
                go.transform.parentT = null;
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                }
                objects.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component c)
            {
                // A Transform is skipped without a word here; Unity also refuses to destroy a
                // Transform, but logs an error saying so.
                if (c is Transform) return;
                if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
                if (c.awoken) Send(c, "OnDestroy");
                c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Subtree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var t in go.transform.children) Subtree(t.gameObject, into);
        }

        static void Unload()
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && !go.IsAsset && go.transform.parentT is null) DestroyNow(go);
            toStart.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            Physics.contacts.Clear();
        }

        // A copy of the hierarchy and its components; references into the original's hierarchy point at the copy's parts.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, null, map);
            root.name = src.name + "(Clone)";
            root.transform.position = position ?? src.transform.position;
            root.transform.rotation = rotation ?? src.transform.rotation;
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                {
                    var to = (Component)pair.Value;
                    // Every instance field is copied, private and non-serialized ones included,
                    // whereas Unity's Instantiate carries over only serialized fields and leaves
                    // the rest at their defaults.
                    for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(to, Remap(f.GetValue(from), map));
                    to.AfterClone();
                }
            if (CanWake(root)) Activate(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
            if (src.transform is RectTransform) go.AddComponent(typeof(RectTransform));
            go.transform.CopyPose(src.transform);
            if (!(parent is null))
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var t in src.transform.children) CopyTree(t.gameObject, go.transform, map);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            // Only Object references and arrays of them are remapped; a List or other class object
            // comes back as is, so the clone shares that one instance with the original, while
            // Unity copies serialized lists and classes.
            return value;
        }

        // ---- frame phases ----

        static void RunStarts()
        {
            foreach (var c in toStart.ToArray())
            {
                if (HasQuit) return;
                if (c.started || c.destroyed || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                c.started = true;
                Send(c, "Start");
            }
            toStart.RemoveAll(c => c.started || c.destroyed);
        }

        // Update-like messages: started, enabled components of active scene objects.
        static void Call(string message)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || go.IsAsset) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour b && b.started && !b.destroyed && b.enabled && go.activeInHierarchy && !HasQuit)
                        Send(b, message);
            }
        }

        // ---- messages ----

        // Private or public, with or without the parameter; a returned IEnumerator runs as a coroutine.
        internal static void Send(Component c, string message, object arg = null)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out var m)) messages[key] = m = FindMessage(c.GetType(), message);
            if (m.method == null) return;
            try
            {
                object result = m.method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.withArg ? new[] { arg } : null, null);
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e) { LogException(e); }
        }

        static (MethodInfo, bool) FindMessage(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) return (m, m.GetParameters().Length == 1);
            return (null, false);
        }

        // To every script on the object, enabled or not (as Unity does for physics messages).
        internal static void SendToObject(GameObject go, string message, object arg)
        {
            if (go == null) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Send(c, message, arg);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // An inactive or destroyed owner gives null with nothing logged; Unity logs an error
            // when a coroutine is started on an inactive object.
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) return null;
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine to its next yield.
        static void Advance(Coroutine co)
        {
            try
            {
                while (!co.finished)
                {
                    IEnumerator e = co.stack.Peek();
                    if (!e.MoveNext())
                    {
                        co.stack.Pop();
                        if (co.stack.Count == 0) co.finished = true;
                        continue;
                    }
                    object y = e.Current;
                    if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                    co.wait = y;
                    co.frame = Time.frameCount;
                    co.until = y is WaitForSeconds w ? time + w.seconds : y is WaitForSecondsRealtime r ? realtime + r.seconds : 0;
                    return;
                }
            }
            catch (Exception ex)
            {
                co.finished = true;
                LogException(ex);
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.frame >= Time.frameCount) return false;
            if (co.wait is WaitForSeconds) return time >= co.until - Eps;
            if (co.wait is WaitForSecondsRealtime) return realtime >= co.until - Eps;
            if (co.wait is Coroutine other) return other.finished;
            // Any other yielded value, null included, resumes in the next frame's coroutine phase
            // after Update; Unity resumes WaitForEndOfFrame and WaitForFixedUpdate at other points
            // of the frame.
            return true;
        }

        // A coroutine that ends lets the ones waiting on it go on in the same frame.
        static void Resume(Coroutine co)
        {
            Advance(co);
            if (!co.finished) return;
            foreach (var w in coroutines.ToArray())
                if (!w.finished && ReferenceEquals(w.wait, co)) Resume(w);
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (HasQuit) return;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.finished = true;
                if (!co.finished && Ready(co)) Resume(co);
            }
            coroutines.RemoveAll(co => co.finished);
        }
    }
}

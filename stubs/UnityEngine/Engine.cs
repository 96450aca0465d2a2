// Stand-in for the Unity engine's player loop: scenes in build order, the messages it sends by
// name (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy, OnApplicationQuit), Invoke,
// coroutines, level loads and time. A host registers the scenes and calls Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public Action action;
            public IEnumerator routine;
            public double due;
            public long frame;
        }

        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Pending> pending = new List<Pending>();
        static bool building;
        static int? pendingLevel;
        static double now;
        static long frame;

        public static int LoadedLevel { get; private set; } = -1;
        public static int LevelCount => scenes.Count;
        public static string LevelName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : null;

        /// <summary>Registers a scene at the next build index: its name and the method that builds its objects.</summary>
        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>A fresh engine: no scenes, objects, timers or input, time at zero, PlayerPrefs read from the given file.</summary>
        public static void Reset(string playerPrefsFile = null)
        {
            scenes.Clear(); Objects.Clear(); behaviours.Clear(); pending.Clear();
            pendingLevel = null; LoadedLevel = -1; now = 0; frame = 0;
            Time.Set(0, 0);
            Input.Reset();
            Screen.width = 1280; Screen.height = 720;
            Application.isEditor = false;
            Resources.Clear();
            PlayerPrefs.Open(playerPrefsFile);
        }

        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Level " + index + " is not in the build"); return; }
            pendingLevel = index;
        }

        public static int LevelIndex(string name) => scenes.FindIndex(s => s.name == name);

        /// <summary>Loads a level at once, as at the program's start.</summary>
        public static void Start(int level)
        {
            LoadLevel(level);
            DoPendingLoad();
        }

        static void DoPendingLoad()
        {
            if (pendingLevel is not int index) return;
            pendingLevel = null;
            foreach (var g in Objects.Where(g => g.transform.parent is null).ToArray()) DestroyObject(g);
            pending.Clear();
            LoadedLevel = index;
            Console.WriteLine("Level loaded: " + index + " " + scenes[index].name);
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (var b in behaviours.ToArray()) Refresh(b);
        }

        /// <summary>One frame: time advances, a pending level load is done, then Start, Update, due Invokes and coroutines, and OnGUI.</summary>
        public static void Step(float deltaTime)
        {
            frame++;
            now += deltaTime;
            Time.Set((float)now, deltaTime);
            DoPendingLoad();
            foreach (var b in behaviours.ToArray())
                if (!b.started && !b.destroyed && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
            foreach (var b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "Update");
            foreach (var p in pending.Where(p => p.frame < frame && p.due <= now + 1e-6).OrderBy(p => p.due).ToArray())
            {
                if (!pending.Remove(p)) continue;
                if (p.owner is not null && p.owner.destroyed) continue;
                if (p.routine != null) Resume(p.owner, p.routine);
                else if (p.action != null) p.action();
                else Call(p.owner, p.method);
            }
            // Step never sends FixedUpdate or LateUpdate, which Unity's loop sends. OnGUI runs
            // once a frame here, while Unity calls it once per GUI event, such as layout and
            // repaint, so several times a frame.
            foreach (var b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Call(b, "OnGUI");
            Input.EndFrame();
        }

        /// <summary>The program ends: OnApplicationQuit on the live behaviours, then PlayerPrefs saved.</summary>
        public static void Quit()
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>The first live, active component of the type in the loaded scene.</summary>
        public static Component FindActive(Type type) =>
            Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c) && (c is not Behaviour b || b.enabled));

        /// <summary>The object of that name in the loaded scene, an active one first.</summary>
        public static GameObject FindObject(string name) =>
            Objects.Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();

        internal static void Register(GameObject g) => Objects.Add(g);

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b) { behaviours.Add(b); Refresh(b); }
        }

        internal static void Refresh(GameObject g)
        {
            foreach (var d in g.Descendants().ToArray())
                foreach (var b in d.components.OfType<MonoBehaviour>().ToArray()) Refresh(b);
        }

        internal static void Refresh(Behaviour behaviour)
        {
            if (building || behaviour is not MonoBehaviour b || b.destroyed) return;
            if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
            bool on = b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
            if (on && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
            else if (!on && b.onEnabled)
            {
                b.onEnabled = false;
                Call(b, "OnDisable");
                if (!b.gameObject.activeInHierarchy) pending.RemoveAll(p => ReferenceEquals(p.owner, b) && p.routine != null);
            }
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            var all = go.Descendants().ToArray();
            foreach (var d in all)
                foreach (var b in d.components.OfType<MonoBehaviour>().ToArray())
                    if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
            foreach (var d in all)
                foreach (var b in d.components.OfType<MonoBehaviour>().ToArray())
                    if (b.awoken) Call(b, "OnDestroy");
            foreach (var d in all)
            {
                d.destroyed = true;
                foreach (var c in d.components) c.destroyed = true;
                behaviours.RemoveAll(b => ReferenceEquals(b.gameObjectRef, d));
                Objects.Remove(d);
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                if (b.awoken) Call(b, "OnDestroy");
                behaviours.Remove(b);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static void Schedule(float delay, Action action) =>
            pending.Add(new Pending { action = action, due = now + delay, frame = frame });

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) =>
            pending.Add(new Pending { owner = owner, method = method, due = now + delay, frame = frame });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            pending.RemoveAll(p => ReferenceEquals(p.owner, owner) && p.routine == null && p.action == null && p.method == method);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine != null) Resume(owner, routine);
            return new Coroutine();
        }

        static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e.ToString()); return; }
            if (!more || owner.destroyed) return;
            // Any yielded value other than WaitForSeconds waits just one frame here, even a nested
            // coroutine, while Unity waits for that coroutine to finish.
            double wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
            pending.Add(new Pending { owner = owner, routine = routine, due = now + wait, frame = frame });
        }

        /// <summary>Calls a message by name, as the engine does; an exception is logged and the frame goes on.</summary>
        public static object Call(MonoBehaviour target, string method, object arg = null)
        {
            var key = (target.GetType(), method, arg != null);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = target.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == method && x.GetParameters().Length <= 1)
                        .OrderBy(x => (arg == null) == (x.GetParameters().Length == 0) ? 0 : 1).FirstOrDefault();
                methods[key] = m;
            }
            if (m == null) return null;
            var ps = m.GetParameters();
            if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) return null;
            try { return m.Invoke(target, ps.Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); return null; }
        }

        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// This equals the frame-stepped game time here, while Unity's realtimeSinceStartup counts
        /// real time since the start, unaffected by time scale.
        /// </summary>
        public static float realtimeSinceStartup => time;
        internal static void Set(float t, float dt) { time = t; deltaTime = dt; }
    }

    public static class Application
    {
        public static bool isEditor { get; set; }
        public static int loadedLevel => Engine.LoadedLevel;
        public static string loadedLevelName => Engine.LevelName(Engine.LoadedLevel);
        public static int levelCount => Engine.LevelCount;
        public static void LoadLevel(int index) => Engine.LoadLevel(index);
        public static void LoadLevel(string name) => Engine.LoadLevel(Engine.LevelIndex(name));
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Debug
    {
        /// <summary>
        /// This is always true here, while in Unity it is true only in the editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild => true;
        public static void Log(object message, Object context = null) => Console.WriteLine(message);
        public static void LogWarning(object message, Object context = null) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message, Object context = null) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// These draw nothing here, while Unity draws the lines in the Scene view, and in the Game
        /// view when gizmos are shown.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0, bool depthTest = true) { }
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public static class GUI
    {
        /// <summary>
        /// This draws nothing here, while Unity draws the texture on screen when called from OnGUI.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill) { }
    }
}

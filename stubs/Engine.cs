// Stand-in for the Unity engine's objects, life cycle, coroutines, scenes and frames: a plain
// replacement that lets the project's scripts run, with no rendering and no physics.
// Engine (not Unity's) is the host's side: it registers the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }
    }

    public class GameObject : Object
    {
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public GameObject gameObject => this;

        internal void Destroy()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            // Deactivating stops the coroutines of objects that are no longer active but calls no
            // OnDisable here, while Unity calls OnDisable on each enabled behaviour that becomes
            // inactive.
            if (!value)
                foreach (Coroutine c in Engine.coroutines) c.stopped |= !c.owner.gameObject.activeInHierarchy;
            else if (!Engine.building && activeInHierarchy)
                Wake(this);
        }

        static void Wake(GameObject go)
        {
            if (!go.activeSelf) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) b.Wake();
            foreach (Transform child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if (t == typeof(string) || t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
                    if (f.GetValue(c) == null)
                        f.SetValue(c, t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
            }
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
                if (!Engine.building && activeInHierarchy) b.Wake();
            }
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A method that no behaviour has is skipped silently here; Unity's SendMessage, with its
        /// default options, logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        GameObject owner;
        public GameObject gameObject { get => owner; internal set { owner = value; name = value.name; } }
        public Transform transform => gameObject.transform;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Only the object's activity counts here, since behaviours have no enabled flag; Unity
        /// also requires the component to be enabled.
        /// </summary>
        public bool isActiveAndEnabled => gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal object Call(string method, object arg = null)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m == null) return null;
            try { return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
        }

        internal void Wake()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (isActiveAndEnabled) Call("OnEnable");
        }

        internal void RunStart()
        {
            started = true;
            if (Call("Start") is IEnumerator routine) StartCoroutine(routine);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!this || !isActiveAndEnabled)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.routine == routine) c.stopped = true;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Waits in frame time like WaitForSeconds here; Unity's version waits in unscaled real time.
    /// </summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time) { }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped, endOfFrame;
        internal float resumeAt;
        internal int afterFrame;

        internal void Step()
        {
            try { stopped = stopped || !owner || !owner.isActiveAndEnabled || !routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); stopped = true; }
            if (stopped) return;
            object wait = routine.Current;
            endOfFrame = wait is WaitForEndOfFrame;
            // Any other yielded value, a Coroutine included, resumes on the next frame here; Unity
            // waits for a yielded Coroutine to finish.
            resumeAt = wait is WaitForSeconds w ? Time.time + w.seconds : 0;
            afterFrame = Engine.frame;
        }
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            public static Scene GetActiveScene() => Engine.active;
            /// <summary>
            /// A name that is not registered gives -1, which leaves no load pending, so nothing
            /// happens; Unity logs an error for a scene missing from the build.
            /// </summary>
            public static void LoadScene(string sceneName) => Engine.pending = Engine.scenes.FindIndex(s => s.name == sceneName);
            public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 s per frame here, whatever real time passes, unlike Unity's measured frame
        /// time.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
    }

    /// <summary>The host's side of the stand-in: scenes in build order, launching and the frames.</summary>
    public static class Engine
    {
        internal const float FrameTime = 0.02f;
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static Scene active;
        internal static int pending = -1, frame;
        internal static bool building;
        public static bool QuitRequested { get; internal set; }

        public static void Register(string name, Action build) => scenes.Add((name, build));

        /// <summary>A new launch: nothing of the last one stays but the files; the scripts' statics
        /// start again empty, as a new process has them.</summary>
        public static void Launch()
        {
            foreach (GameObject go in objects) go.Destroy();
            objects.Clear(); behaviours.Clear(); coroutines.Clear();
            Time.time = 0; frame = 0; QuitRequested = false;
            Input.Release();
            PlayerPrefs.Load();
            foreach (Type t in AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(n => n.Name == "UnityEngine"))
                .SelectMany(a => a.GetTypes()).Where(t => t.IsSubclassOf(typeof(MonoBehaviour))))
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        f.SetValue(null, f.GetValue(null) is ICollection c ? Activator.CreateInstance(c.GetType()) : null);
            }
            Load(0);
        }

        static void Load(int index)
        {
            pending = -1;
            foreach (GameObject go in objects.Where(o => !Root(o).kept)) go.Destroy();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => !b);
            active = new Scene { name = scenes[index].name, buildIndex = index };
            building = true;
            int first = behaviours.Count;
            scenes[index].build();
            building = false;
            foreach (MonoBehaviour b in behaviours.Skip(first).ToList())
                if (!b.awoken && b.gameObject.activeInHierarchy) b.Wake();
        }

        static GameObject Root(GameObject go) => go.transform.parent == null ? go : Root(go.transform.parent.gameObject);

        /// <summary>One frame: Start, Update, the coroutines, the end of the frame, then a scene load.</summary>
        public static void Frame()
        {
            frame++;
            Time.time += FrameTime;
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b && b.awoken && !b.started && b.isActiveAndEnabled) b.RunStart();
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b && b.started && b.isActiveAndEnabled) b.Call("Update");
            Resume(c => !c.endOfFrame && Time.time >= c.resumeAt - 1e-4f);
            Resume(c => c.endOfFrame);
            Input.EndFrame();
            if (pending >= 0) Load(pending);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToList())
                if (!c.stopped && c.afterFrame < frame && ready(c)) c.Step();
            coroutines.RemoveAll(c => c.stopped);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        /// <summary>Sends a message to every behaviour of every object (OnApplicationPause, OnApplicationQuit).</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b && b.isActiveAndEnabled) b.Call(message, arg);
        }

        /// <summary>The active objects, roots first, each followed by its children in sibling order.</summary>
        public static IEnumerable<GameObject> ActiveObjects() => objects.Where(o => o.transform.parent == null).SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject go) => go.activeSelf
            ? new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject))) : Enumerable.Empty<GameObject>();

        public static GameObject Find(string name) => ActiveObjects().FirstOrDefault(o => o.name == name);
    }
}

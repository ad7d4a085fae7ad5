// Stand-in for the Unity engine (not Unity's code): the host part. Frames with their messages and
// coroutines, time, input, the screen, logging, and the field defaults of Unity's serializer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Plays Unity's part for whoever drives the scripts: call Step once a frame.
    /// </summary>
    public static class Host
    {
        /// <summary>Keys held, and the mouse position in pixels, during the next frame.</summary>
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        internal const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loaded;

        /// <summary>One frame: Awake and OnEnable, Start, FixedUpdate and physics, Update, coroutines, destroys.</summary>
        public static void Step()
        {
            if (!loaded)
            {
                loaded = true;
                foreach (MethodInfo m in AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine")).SelectMany(a => a.GetTypes())
                    .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))))
                    m.Invoke(null, null);
            }
            Time.frameCount++;
            Time.now += Time.deltaTime;
            Input.NextFrame(keys, mousePosition);

            foreach (Component c in Live().Where(c => !c.awoken && c.gameObject.activeInHierarchy).ToList())
            {
                c.awoken = true;
                Send(c, "Awake");
                if (c is Behaviour b && b.enabled) Send(b, "OnEnable");
            }
            foreach (MonoBehaviour b in Running().Where(b => !b.started).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times a frame on its fixed timestep.
            foreach (MonoBehaviour b in Running().ToList()) Send(b, "FixedUpdate");
            Physics.Simulate();
            // Step itself sends no LateUpdate, unlike Unity, which calls LateUpdate on running
            // behaviours after all Update calls.
            foreach (MonoBehaviour b in Running().ToList()) Send(b, "Update");

            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.yieldedFrame < Time.frameCount && Time.now + 1e-6 >= c.wakeAt && coroutines.Contains(c)) Resume(c);
            }
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
        }

        /// <summary>Steps the given number of frames.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Destroys every object and clears time and input, for a new level.</summary>
        public static void Reset()
        {
            foreach (Component c in components.ToList()) DestroyNow(c.gameObject);
            components.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            keys.Clear();
            mousePosition = Vector3.zero;
            Input.NextFrame(keys, mousePosition);
            Input.NextFrame(keys, mousePosition);
            Time.now = 0;
            Time.frameCount = 0;
            Time.deltaTime = 1f / 60;
        }

        /// <summary>
        /// Sets a field as Unity's serializer does from scene data, private [SerializeField] ones included.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Instance | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        static IEnumerable<Component> Live() => components.Where(c => !c.destroyed);
        static IEnumerable<MonoBehaviour> Running() => Live().OfType<MonoBehaviour>().Where(b => b.awoken && b.isActiveAndEnabled);

        /// <summary>Calls a message method (public or not) by name, when the behaviour has it.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo m))
            {
                m = null;
                for (Type t = target.GetType(); m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    m = t.GetMethods(Instance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                messages[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Resume(Coroutine c)
        {
            c.yieldedFrame = Time.frameCount;
            if (!c.routine.MoveNext()) { coroutines.Remove(c); return; }
            c.wakeAt = c.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go)
            {
                go.transform.parent = null;
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyNow(c);
            }
            else if (o is Component c)
            {
                // OnDestroy is sent without an OnDisable first, unlike Unity, which disables an
                // enabled behaviour before destroying it.
                if (c is MonoBehaviour b && c.awoken) Send(b, "OnDestroy");
                c.gameObject.components.Remove(c);
                components.Remove(c);
                coroutines.RemoveAll(r => r.owner == c);
            }
            o.destroyed = true;
        }

        /// <summary>
        /// As Unity's serializer leaves a new component: serialized strings are "", arrays and lists
        /// empty, UnityEvents and [Serializable] classes created.
        /// </summary>
        internal static void FillSerialized(object target, int depth)
        {
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Instance | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    Type ft = f.FieldType;
                    object value = f.GetValue(target);
                    if (value == null)
                    {
                        if (ft == typeof(string)) value = "";
                        else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
                        else if (Serializable(ft)) value = Activator.CreateInstance(ft);
                        f.SetValue(target, value);
                    }
                    if (value != null && Serializable(ft) && !ft.IsValueType) FillSerialized(value, depth + 1);
                }
        }

        static bool Serializable(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
            && !t.IsAbstract && t != typeof(string) && t.GetConstructor(Type.EmptyTypes) != null;
    }

    public static class Time
    {
        internal static double now;
        /// <summary>
        /// A fixed 1/60 that scripts can overwrite, as they can frameCount. In Unity both are
        /// read-only, and deltaTime is the measured frame time.
        /// </summary>
        public static float deltaTime = 1f / 60;
        public static int frameCount;
    }

    public enum KeyCode
    {
        None, Mouse0, Mouse1, Space, Escape, LeftAlt, LeftShift, LeftControl, UpArrow, DownArrow, LeftArrow, RightArrow,
        Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, A, D, E, F, Q, S, W
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
        internal static void NextFrame(HashSet<KeyCode> keys, Vector3 mouse)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
            mousePosition = mouse;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 and writable here, whereas Unity's Screen.width and height report
        /// the actual window and are read-only.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Application
    {
        /// <summary>
        /// Always true here; in Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>A folder of this machine's temporary files unless the host points it elsewhere.</summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "persistentData");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        // Lines and rays are drawn by Unity's renderer, which is not rebuilt.
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}

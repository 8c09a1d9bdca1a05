// Stand-in of the Unity engine's player loop and of its Time, Input, Screen, Application and
// Debug. Engine is the host's side: the example (or a test) builds the stage, marks prefabs and
// calls Step once a frame; it sets Input, Screen and Application.persistentDataPath itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float frameTime = 0.05f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<Call> invokes = new List<Call>();
        static double clock;

        internal class Call { public MonoBehaviour target; public string method; public float time; }

        // A fresh start, as when the engine loads the game: the scene is emptied and every static
        // field of the engine and of the given scripts goes back to its initial value.
        // (The runtime runs a type initializer once; it is called again through its address.)
        public static unsafe void Reset(Assembly scripts)
        {
            foreach (var type in typeof(Engine).Assembly.GetTypes().Concat(scripts.GetTypes()).Where(t => !t.ContainsGenericParameters))
            {
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (type.TypeInitializer != null) ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
            }
        }

        // Prefabs stay outside the scene: nothing in them is found, awoken or updated.
        public static void Prefab(GameObject root) { root.prefab = true; }

        internal static bool InScene(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null) t = t.parent;
            return !go.destroyed && !t.gameObject.prefab;
        }

        internal static IEnumerable<GameObject> Live() { return objects.Where(g => InScene(g) && g.activeInHierarchy).ToList(); }

        internal static MethodInfo Method(object target, string name, bool oneParameter)
        {
            return target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= (oneParameter ? 1 : 0));
        }

        internal static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Run(b, "Awake");
        }

        // As in Unity, an exception in a script is logged and the frame goes on.
        static void Run(MonoBehaviour b, string method)
        {
            try { Method(b, method, false)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Debug.LogError(e); }
        }

        // One frame: input edges, Awake of what entered the scene, Start before a behaviour's first
        // Update, Update of each active and enabled behaviour, due Invokes, then the Destroys.
        public static void Step()
        {
            Input.NextFrame();
            clock += frameTime;
            Time.time = (float)clock;
            Time.deltaTime = frameTime;
            var live = Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in live.Where(b => !b.awoken)) Awake(b);
            Func<MonoBehaviour, bool> runs = b => b && b.enabled && b.gameObject.activeInHierarchy && InScene(b.gameObject);
            foreach (var b in live.Where(b => !b.started && runs(b))) { b.started = true; Run(b, "Start"); }
            foreach (var b in live.Where(b => runs(b))) Run(b, "Update");
            foreach (var call in invokes.Where(c => c.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.target) Run(call.target, call.method);
            }
            foreach (var o in doomed)
            {
                if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); continue; }
                var root = (GameObject)o;
                foreach (var go in root.Hierarchy().ToList())
                {
                    go.destroyed = true;
                    go.components.ForEach(x => x.destroyed = true);
                    objects.Remove(go);
                }
                root.transform.parent = null;
            }
            doomed.Clear();
        }
    }

    public static class Time
    {
        public static float time, deltaTime;
    }

    public static class Screen
    {
        public static int width = 800, height = 480;
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".sniper");
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool quitRequested;
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum KeyCode { Escape }

    // The host sets what is held (mouse, keys by their lower-case names, touches) before a frame;
    // presses and releases are the changes since the frame before.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static HashSet<string> keysHeld = new HashSet<string>();
        public static List<Touch> touches = new List<Touch>();
        static bool mouseBefore, mouseDown, mouseUp;
        static HashSet<string> keysBefore = new HashSet<string>(), keysDown = new HashSet<string>();

        internal static void NextFrame()
        {
            mouseDown = mouseHeld && !mouseBefore;
            mouseUp = !mouseHeld && mouseBefore;
            mouseBefore = mouseHeld;
            keysDown = new HashSet<string>(keysHeld.Except(keysBefore));
            keysBefore = new HashSet<string>(keysHeld);
        }

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown; }
        public static bool GetMouseButtonUp(int button) { return mouseUp; }
        public static bool GetKey(string name) { return keysHeld.Contains(name); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key.ToString().ToLowerInvariant()); }
    }
}

// Stand-in for the Unity engine's player loop (UnityEngine): the loaded scene's objects, scene
// switching, and one frame at a time of Awake, Start, triggers, Update, coroutines and navigation.
// The start (game/) builds each scene's objects through `buildScene` and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Frame never sends FixedUpdate, LateUpdate, OnEnable or OnDisable, which Unity sends, and
    /// deltaTime is always the fixed step rather than the measured frame time.
    /// </summary>
    public static class Engine
    {
        public static float step = 1f / 30;
        // Build index -> scene name, and what builds a scene's objects, as the editor's scenes do.
        public static string[] scenes = new string[0];
        public static Action<string> buildScene;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        // The loaded scene's objects, for the start.
        public static IEnumerable<GameObject> Objects() => objects.ToList();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loading;
        internal static int pendingScene = -1;
        internal static int activeScene;

        // Forgets everything: a fresh world, for tests.
        public static void Reset()
        {
            objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); touching.Clear();
            pendingScene = -1; Time.time = 0; Application.quitRequested = false;
            PlayerPrefs.DeleteAll();
        }

        // Removes a prefab's objects from the scene: they are copied, never updated.
        public static void MakePrefab(GameObject go)
        {
            objects.Remove(go);
            go.prefab = true;
            foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
        }

        // Unloads the scene but for the kept objects, builds the new one, then wakes and starts it.
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) Remove(go);
            coroutines.RemoveAll(c => c.owner == null);
            touching.Clear();
            activeScene = index;
            loading = true;
            int before = objects.Count;
            buildScene(scenes[index]);
            loading = false;
            foreach (GameObject go in objects.Skip(before).ToList()) if (go.activeInHierarchy) foreach (Component c in go.components.ToList()) Awaken(c);
            Starts();
        }

        // Start, once, for each component that is now running, before its first Update.
        static void Starts()
        {
            foreach (Component c in objects.SelectMany(g => g.components).ToList())
                if (!c.started && c.awoken && Running(c)) { c.started = true; Send(c, "Start"); }
        }

        internal static void Awaken(Component c)
        {
            if (loading || c.awoken || c.gameObject.prefab) return;
            c.awoken = true;
            Send(c, "Awake");
        }

        // An object that became active wakes its components and those of its active children.
        internal static void Activated(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Awaken(c);
            foreach (Transform child in go.transform.children.ToList()) Activated(child.gameObject);
        }

        static bool Running(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        internal static void Send(Component c, string message, params object[] args)
        {
            Type type = c.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
                messages[(type, message)] = m;
            }
            try { m?.Invoke(c, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // Whatever a coroutine yields is ignored: after its first step runs here, each later
            // step waits exactly one frame, so a yielded null and a yielded wait both resume next
            // frame, while Unity honours the wait.
            if (routine.MoveNext()) coroutines.Add((owner, routine));
        }

        // One frame: Start for what is newly running, triggers, Update, coroutines, agents, then
        // the destroys and a requested scene switch.
        public static void Frame()
        {
            Time.deltaTime = step;
            Time.time += step;
            Starts();
            Triggers();
            foreach (Component c in objects.SelectMany(g => g.components).ToList())
                if (c.started && Running(c)) Send(c, "Update");
            foreach (var co in coroutines.ToList())
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy || !co.routine.MoveNext()) coroutines.Remove(co);
            foreach (NavMeshAgent agent in objects.SelectMany(g => g.components).OfType<NavMeshAgent>().ToList())
                if (Running(agent)) agent.Move(step);
            foreach (Object o in destroyQueue.ToList()) Remove(o);
            destroyQueue.Clear();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
                SceneManager.lastLoad.isDone = true;
            }
            Input.NextFrame();
        }

        static void Remove(Object o)
        {
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
                foreach (Component c in go.components) c.destroyed = true;
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        // Each trigger box tells its object of every collider inside it, and of each that left.
        static void Triggers()
        {
            // Unlike Unity, OnTriggerEnter is never sent (the first overlapping frame already gets
            // OnTriggerStay), and only the trigger's object hears of the contact, not the other
            // collider's.
            List<Collider> colliders = Physics.Active().ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
                foreach (Collider other in colliders)
                    if (other != trigger && trigger.Overlaps(other.min, other.max)) now.Add((trigger, other));
            foreach (var pair in now)
                foreach (Component c in pair.Item1.gameObject.components.ToList()) Send(c, "OnTriggerStay", pair.Item2);
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1))
                foreach (Component c in pair.Item1.gameObject.components.ToList()) Send(c, "OnTriggerExit", pair.Item2);
            touching.Clear();
            touching.UnionWith(now);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    // What the pointer and keys do this frame; the start sets it frame by frame.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown, mouseHeld, mouseUp;
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<string> keysDown = new HashSet<string>(), keysUp = new HashSet<string>();

        /// <summary>
        /// Only button 0 is ever reported; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// An unknown key name gives false here, where Unity throws an ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string name) => keysDown.Contains(name);
        public static bool GetKeyUp(string name) => keysUp.Contains(name);

        // Presses and releases last one frame.
        internal static void NextFrame()
        {
            mouseDown = mouseUp = false;
            touches = new Touch[0];
            keysDown.Clear();
            keysUp.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class Application
    {
        public static bool quitRequested;
        /// <summary>
        /// Only raises the flag for the start to read; Unity ends the player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    // Saved progress: in memory, and written to `path` on Save when the start sets one.
    public static class PlayerPrefs
    {
        public static string path;
        public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void DeleteAll() => values.Clear();

        /// <summary>
        /// Nothing reaches disk unless the start has set path, and then only when Save is called;
        /// Unity also writes the preferences when the application quits.
        /// </summary>
        public static void Save()
        {
            if (path != null)
                System.IO.File.WriteAllLines(path, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : "float") + "\t" + ((IFormattable)kv.Value).ToString(null, System.Globalization.CultureInfo.InvariantCulture)));
        }

        public static void Load(string file)
        {
            path = file;
            if (!System.IO.File.Exists(file)) return;
            foreach (string[] p in System.IO.File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                values[p[0]] = p[1] == "int" ? int.Parse(p[2]) : (object)float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static AsyncOperation lastLoad;

        public static Scene GetActiveScene() => new Scene { name = Engine.scenes[Engine.activeScene], buildIndex = Engine.activeScene };

        // The switch is made at the end of the frame.
        public static AsyncOperation LoadSceneAsync(int index)
        {
            Engine.pendingScene = index;
            return lastLoad = new AsyncOperation();
        }

        public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(Array.IndexOf(Engine.scenes, name));
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone;
    }
}

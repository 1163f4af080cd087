// Stand-in for the Unity engine: the player loop (scene loading, Awake/OnEnable/Start/Update,
// coroutines, 2D triggers, destruction) on fixed 0.02 s frames, and the input, time, scene,
// application and debug APIs that the scripts call. Engine is the host's side: the example and the
// tests load scenes, deliver input and run frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<Transform> roots = new List<Transform>();
        private static readonly List<Component> components = new List<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        private static bool building;
        private static int pendingScene = -1;

        // The example's scene table: builds the objects of a build index.
        internal static Action<int> sceneBuilder;
        internal static int activeScene;
        internal static int frameCount;
        internal static bool quitRequested;
        internal static bool pointerOverUI;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly bool[] mouseDown = new bool[3], mouseUp = new bool[3];
        internal static Vector3 mousePosition;

        internal static IEnumerable<GameObject> AllObjects() => roots.ToList().SelectMany(r => r.gameObject.Descendants());

        // Destroys the scene's objects, builds scene `index` from the table, then gives the active
        // objects Awake and OnEnable.
        internal static void LoadScene(int index)
        {
            // The old scene's behaviours get no OnDisable or OnDestroy here. Unity sends both as a
            // scene is unloaded.
            foreach (GameObject g in AllObjects().ToList()) g.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            roots.Clear();
            components.Clear();
            coroutines.Clear();
            touching.Clear();
            activeScene = index;
            building = true;
            try { sceneBuilder(index); }
            finally { building = false; }
            foreach (Component c in AllObjects().ToList().SelectMany(g => g.components.ToList()).Where(c => !c.awoken)) Activate(c);
        }

        internal static void Frame()
        {
            frameCount++;
            Triggers();
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed) Send(b, "Update");
            }
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.done && co.lastStep < frameCount && co.Ready()) Step(co);
            }
            keysDown.Clear();
            Array.Clear(mouseDown, 0, 3);
            Array.Clear(mouseUp, 0, 3);
            pointerOverUI = false;
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        internal static void RequestScene(int index) => pendingScene = index;

        internal static Component AddComponent(GameObject gameObject, Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = gameObject;
            gameObject.components.Add(component);
            components.Add(component);
            FillSerializedFields(component);
            if (!building && gameObject.activeInHierarchy) Activate(component);
            return component;
        }

        // As Unity's loader does: null serialized arrays, lists and strings become empty ones.
        private static void FillSerializedFields(Component component)
        {
            for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
                    if (!serialized || field.IsInitOnly || field.GetValue(component) != null) continue;
                    Type t = field.FieldType;
                    if (t.IsArray) field.SetValue(component, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t == typeof(string)) field.SetValue(component, "");
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(component, Activator.CreateInstance(t));
                }
            }
        }

        private static void Activate(GameObject gameObject)
        {
            foreach (Component c in gameObject.components.ToList()) Activate(c);
        }

        private static void Activate(Component component)
        {
            if (component.destroyed || !component.gameObject.activeInHierarchy) return;
            if (!component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            if (component is Behaviour b && b.isActiveAndEnabled) Send(component, "OnEnable");
        }

        internal static void SetActive(GameObject gameObject, bool value)
        {
            if (gameObject.active == value) return;
            List<GameObject> wereActive = gameObject.Descendants(false).ToList();
            gameObject.active = value;
            if (building) return;
            if (value)
            {
                foreach (GameObject g in gameObject.Descendants(false).ToList()) Activate(g);
                return;
            }
            foreach (GameObject g in wereActive) Deactivate(g);
        }

        // OnDisable for enabled behaviours, and the object's coroutines stop.
        private static void Deactivate(GameObject gameObject)
        {
            foreach (Component c in gameObject.components.ToList())
            {
                if (c is Behaviour b && b.enabled && b.awoken) Send(c, "OnDisable");
                StopCoroutines(c);
            }
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in coroutines.Where(co => co.owner == owner).ToList()) StopCoroutine(co);
        }

        internal static void Destroy(Object obj) => destroyQueue.Add(obj);

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // No OnDestroy message goes to the destroyed components, unlike Unity, which calls
            // OnDestroy on each behaviour that had been awoken. Only the OnDisable sent through
            // SetActive reaches them.
            if (obj is GameObject g)
            {
                List<GameObject> all = g.Descendants().ToList();
                if (g.activeInHierarchy) SetActive(g, false);
                g.transform.Siblings.Remove(g.transform);
                foreach (GameObject d in all)
                {
                    d.destroyed = true;
                    d.components.ForEach(c => c.destroyed = true);
                    components.RemoveAll(c => c.gameObject == d);
                }
            }
            else if (obj is Component c)
            {
                // A destroyed component gets neither OnDisable nor OnDestroy here, unlike Unity,
                // which sends both to a destroyed behaviour.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
                StopCoroutines(c);
            }
        }

        // Calls a message found by name at any access level; an exception is logged and the frame
        // goes on, as in Unity.
        internal static void Send(Component target, string message, object argument = null)
        {
            int count = argument == null ? 0 : 1;
            if (!messages.TryGetValue((target.GetType(), message, count), out MethodInfo method))
            {
                method = target.GetType().GetMethods(AnyInstance).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == count);
                messages[(target.GetType(), message, count)] = method;
            }
            try { method?.Invoke(target, count == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null) return;
            co.done = true;
            coroutines.Remove(co);
        }

        private static void Step(Coroutine co)
        {
            co.lastStep = frameCount;
            try
            {
                if (co.routine.MoveNext())
                {
                    co.Wait(co.routine.Current);
                    return;
                }
            }
            catch (Exception e) { Debug.LogError(e.ToString()); }
            StopCoroutine(co);
        }

        // Each frame, overlapping enabled 2D boxes on active objects send OnTriggerStay2D to both,
        // and OnTriggerExit2D once they part while both are still there.
        private static void Triggers()
        {
            // No OnTriggerEnter2D is ever sent. Neither a Rigidbody2D nor a trigger flag is
            // required, and boxes are compared unrotated and unscaled. Unity, by contrast, sends
            // Enter when a pair starts to overlap, needs one trigger and one Rigidbody2D in the
            // pair, and uses each collider's real shape.
            List<BoxCollider2D> boxes = components.OfType<BoxCollider2D>().Where(b => b.isActiveAndEnabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Vector3 a = boxes[i].transform.position, b = boxes[j].transform.position;
                    if (Math.Abs(a.x - b.x) * 2 < boxes[i].size.x + boxes[j].size.x && Math.Abs(a.y - b.y) * 2 < boxes[i].size.y + boxes[j].size.y)
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            foreach (var (a, b) in now) SendPair(a, b, "OnTriggerStay2D");
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && p.Item1.isActiveAndEnabled && p.Item2.isActiveAndEnabled).ToList()) SendPair(a, b, "OnTriggerExit2D");
            touching.Clear();
            touching.UnionWith(now);
        }

        private static void SendPair(Collider2D a, Collider2D b, string message)
        {
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, message, b);
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, message, a);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int lastStep;
        private Func<bool> ready = () => true;

        // null, 0 and other values wait a frame; WaitForSeconds, WaitUntil and a nested coroutine
        // wait for their own condition.
        internal void Wait(object instruction)
        {
            switch (instruction)
            {
                case WaitForSeconds w:
                    float until = Time.time + w.seconds - 0.0001f;
                    ready = () => Time.time >= until;
                    break;
                case WaitUntil w:
                    ready = w.predicate;
                    break;
                case Coroutine nested:
                    ready = () => nested.done;
                    break;
                default:
                    ready = () => true;
                    break;
            }
        }

        internal bool Ready()
        {
            try { return ready(); }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                Engine.StopCoroutine(this);
                return false;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time => Engine.frameCount * 0.02f;
    }

    public enum KeyCode { None, LeftArrow, RightArrow }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => Engine.mouseDown[button];
        public static bool GetMouseButtonUp(int button) => Engine.mouseUp[button];
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        // A Unity player's layout: the data folder sits beside the program.
        public static string dataPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lesson_Data");
        /// <summary>
        /// This only sets a flag for the host to read, and the program goes on running, unlike a
        /// Unity player, which closes.
        /// </summary>
        public static void Quit() => Engine.quitRequested = true;
    }

    // Reads a local file (a path or a file:// address) at once.
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            // A missing file gives empty bytes and no error, and the read is finished before the
            // constructor returns. Unity's WWW instead loads in the background and reports a
            // failure in its error property.
            bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
        }

        public bool isDone => true;
        public byte[] bytes { get; }
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        // Applied at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}

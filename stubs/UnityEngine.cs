// Stand-in for the Unity engine: only what the project calls, and Engine.Frame, which runs one
// frame as the engine's player loop does. Nothing is rendered.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Rect {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf {
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    }

    public static class Debug {
        public static void Log(object message) { System.Console.WriteLine(message); }
    }

    public static class Random {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Time {
        public static float time, timeScale = 1;
    }

    public static class PlayerPrefs {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        /// <summary>
        /// PlayerPrefs here lives only in memory, and Engine.Reset empties it; Unity keeps it on
        /// disk between runs.
        /// </summary>
        public static int GetInt(string key) { int value; ints.TryGetValue(key, out value); return value; }
        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform {
        public readonly GameObject gameObject;
        public Transform parent;
        public Vector3 position;
        internal Transform(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public class GameObject {
        public string name;
        public readonly Transform transform;
        readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
        bool active = true;

        public GameObject(string name = "New Game Object") {
            this.name = name;
            transform = new Transform(this);
            Engine.objects.Add(this);
        }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// SetActive sends no OnEnable or OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value) { active = value; }
        public static GameObject Find(string name) { return Engine.objects.Find(o => o.name == name && o.activeInHierarchy); }

        public T AddComponent<T>() where T : MonoBehaviour, new() {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.behaviours.Add(component);
            // Awake runs here even on an inactive object, whereas Unity waits until the object is
            // first activated.
            Engine.Call(component, "Awake");
            return component;
        }
        public T GetComponent<T>() { return (T)(object)components.Find(c => c is T); }
    }

    public class MonoBehaviour {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        internal bool started;

        /// <summary>
        /// Coroutines here belong to no behaviour: unlike Unity, they keep running after their
        /// object is destroyed or deactivated.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            if (!Engine.Step(stack)) Engine.routines.Add(stack);
        }
        /// <summary>
        /// Destroy acts at once and leaves child objects in place, whereas Unity destroys at the
        /// end of the frame and takes the children too.
        /// </summary>
        public static void Destroy(GameObject obj) {
            foreach (var b in Engine.behaviours.FindAll(b => b.gameObject == obj)) Engine.Call(b, "OnDestroy");
            Engine.objects.Remove(obj);
            Engine.behaviours.RemoveAll(b => b.gameObject == obj);
        }
        /// <summary>
        /// Unlike Unity, this also finds behaviours on inactive objects.
        /// </summary>
        public static T FindObjectOfType<T>() where T : MonoBehaviour { return (T)Engine.behaviours.Find(b => b is T); }
    }

    public static class Engine {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Stack<IEnumerator>> routines = new List<Stack<IEnumerator>>();
        static readonly Dictionary<Stack<IEnumerator>, float> waits = new Dictionary<Stack<IEnumerator>, float>();

        // A fresh engine, as at a new run: no objects or coroutines, time 0, empty PlayerPrefs.
        public static void Reset() {
            objects.Clear(); behaviours.Clear(); routines.Clear(); waits.Clear(); PlayerPrefs.ints.Clear();
            Time.time = 0;
            UniRx.Observable.everyUpdate = new System.Reactive.Subjects.Subject<long>();
        }

        // Start before a behaviour's first Update, Update on active ones, EveryUpdate, coroutines, then time moves on.
        public static void Frame() {
            foreach (var b in behaviours.ToArray()) {
                if (!b.started && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            }
            foreach (var b in behaviours.ToArray()) {
                if (b.started && b.gameObject.activeInHierarchy) Call(b, "Update");
            }
            UniRx.Observable.everyUpdate.OnNext((long)(Time.time / FrameTime));
            foreach (var routine in routines.ToArray()) if (Step(routine)) routines.Remove(routine);
            Time.time += FrameTime * Time.timeScale;
        }

        // Runs a coroutine to its next wait; a yielded IEnumerator runs nested. True once it is done.
        internal static bool Step(Stack<IEnumerator> stack) {
            float until;
            if (waits.TryGetValue(stack, out until) && Time.time < until) return false;
            waits.Remove(stack);
            while (stack.Count > 0) {
                if (!stack.Peek().MoveNext()) { stack.Pop(); continue; }
                var current = stack.Peek().Current;
                if (current is IEnumerator) { stack.Push((IEnumerator)current); continue; }
                if (current is WaitForSeconds) waits[stack] = Time.time + ((WaitForSeconds)current).seconds;
                return false;
            }
            return true;
        }

        // Awake, Start and Update may be private: the most derived one is called.
        internal static void Call(MonoBehaviour behaviour, string name) {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
                var method = type.GetMethod(name, flags);
                if (method != null) { method.Invoke(behaviour, null); return; }
            }
        }
    }
}

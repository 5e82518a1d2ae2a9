// Stand-in for the Unity engine's core (UnityEngine): objects and components, the frame loop that
// calls Awake, Start, Update, coroutines and Invoke, Instantiate, scene loading with the builders
// that the start registers, Input, Time, Random, Mathf, PlayerPrefs and Debug. Only the members
// the scripts call, plus the frame step, builders and reset that the start and tests need.
// Nothing is rendered: the start prints what a player would see.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed or missing object tests as false.
        public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

        internal Object Copy() { return (Object)MemberwiseClone(); }

        public static GameObject Instantiate(GameObject original) { return Engine.Copy(original); }
        public static void Destroy(Object obj) { Engine.toDestroy.Add(obj); }
        public static void DontDestroyOnLoad(Object obj) { ((obj as Component)?.gameObject ?? (GameObject)obj).keep = true; }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf = true;
        public Transform transform;
        internal bool keep;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this, name = name };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this, name = name };
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    /// <summary>
    /// A child's position follows its parent: localPosition is kept relative to the parent.
    /// </summary>
    public class Transform : Component
    {
        public Transform parent;
        public List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;

        public Vector3 position
        {
            // Position is the parent's position plus localPosition; parent rotation and scale play
            // no part, unlike Unity's Transform.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent)
        {
            // The transform is not removed from an old parent's children, and localPosition is
            // kept, so the world position shifts; Unity detaches it from the old parent and by
            // default keeps the world position.
            parent = newParent;
            newParent.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;

        internal bool isActive { get { return enabled && gameObject.activeInHierarchy; } }

        public void StartCoroutine(IEnumerator routine) { Engine.Resume(new Engine.Routine { owner = this, body = routine }); }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Routine { owner = this, method = methodName, resumeAt = Time.time + time });
        }
    }

    /// <summary>
    /// The engine's part: the frame step, the scene builders and a reset for tests.
    /// </summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string sceneToLoad;
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<Routine> invokes = new List<Routine>();
        static List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string method;
            public float resumeAt;
        }

        public static void Reset()
        {
            objects.Clear();
            scenes.Clear();
            toDestroy.Clear();
            invokes.Clear();
            routines.Clear();
            sceneToLoad = null;
            Time.time = 0;
            Input.held.Clear();
        }

        /// <summary>
        /// Destroys every object not passed to DontDestroyOnLoad and builds the named scene.
        /// </summary>
        public static void Load(string scene)
        {
            foreach (var o in objects.ToList())
            {
                if (!Root(o).keep) DestroyNow(o);
            }
            scenes[scene]();
        }

        /// <summary>
        /// One frame: physics, Start then Update of active behaviours, coroutines and Invoke that
        /// are due, then Destroy and LoadScene.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.NextFrame();
            Physics2D.Simulate(deltaTime);
            var behaviours = objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).ToList();
            foreach (var b in behaviours.Where(b => !b.started && b.isActive))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.Where(b => b.started && b.isActive)) Call(b, "Update");
            foreach (var r in routines.ToList().Where(r => r.resumeAt <= Time.time))
            {
                routines.Remove(r);
                // A routine whose owner is disabled or inactive when due is dropped for good;
                // Unity stops coroutines when the object is deactivated but keeps running them on
                // a disabled behaviour.
                if (r.owner.isActive && !r.owner.destroyed) Resume(r);
            }
            foreach (var r in invokes.ToList().Where(r => r.resumeAt <= Time.time))
            {
                invokes.Remove(r);
                if (!r.owner.destroyed) Call(r.owner, r.method);
            }
            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            if (sceneToLoad != null)
            {
                var scene = sceneToLoad;
                sceneToLoad = null;
                Load(scene);
            }
        }

        internal static void Resume(Routine r)
        {
            if (!r.body.MoveNext()) return;
            // Any yield other than WaitForSeconds, a nested coroutine included, counts as a zero
            // wait here, whereas Unity waits for a yielded coroutine to finish.
            var wait = r.body.Current as WaitForSeconds;
            r.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
            routines.Add(r);
        }

        /// <summary>
        /// Calls a message such as Start, Update or OnTriggerEnter2D by name, as the engine does.
        /// </summary>
        internal static void Call(Component c, string method, params object[] args)
        {
            var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(c, args);
        }

        internal static void Wake(GameObject o)
        {
            if (!o.activeInHierarchy) return;
            foreach (var b in o.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var child in o.transform.children.ToList()) Wake(child.gameObject);
        }

        static GameObject Root(GameObject o)
        {
            return o.transform.parent == null ? o : Root(o.transform.parent.gameObject);
        }

        static void DestroyNow(Object obj)
        {
            var o = obj as GameObject;
            if (o == null)
            {
                obj.destroyed = true;
                ((Component)obj).gameObject.components.Remove((Component)obj);
                return;
            }
            o.destroyed = true;
            foreach (var c in o.components) c.destroyed = true;
            objects.Remove(o);
            foreach (var child in o.transform.children) DestroyNow(child.gameObject);
        }

        /// <summary>
        /// Copies an object with its children and components; references inside the copy to the
        /// original's parts are pointed at the copy's own parts.
        /// </summary>
        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone(original, null, map);
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(c, Remap(f.GetValue(c), map));
                    }
                }
            }
            Wake(copy);
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, where Unity's Instantiate appends "(Clone)".
            var o = new GameObject(original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            o.transform.localPosition = original.transform.localPosition;
            o.transform.rotation = original.transform.rotation;
            if (parent != null) o.transform.SetParent(parent);
            map[original] = o;
            map[original.transform] = o.transform;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                // Every field is copied, private and unserialized ones included, whereas Unity's
                // Instantiate copies serialized state only and leaves other fields at their
                // initial values.
                var copy = (Component)c.Copy();
                var b = copy as MonoBehaviour;
                if (b != null) b.awoken = b.started = false;
                o.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in original.transform.children) Clone(child.gameObject, o.transform, map);
            return o;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            if (obj != null) return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            var list = value as IList;
            var type = value?.GetType();
            var element = type == null ? null : type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
            if (list == null || element == null || !typeof(Object).IsAssignableFrom(element)) return value;
            var items = list.Cast<object>().Select(v => Remap(v, map)).ToArray();
            if (type.IsArray)
            {
                var array = Array.CreateInstance(element, items.Length);
                Array.Copy(items, array, items.Length);
                return array;
            }
            var copy = (IList)Activator.CreateInstance(type);
            foreach (var item in items) copy.Add(item);
            return copy;
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Quaternion { }

    public struct Bounds
    {
        public Vector3 size;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute { }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Vector2 size;
        /// <summary>
        /// bounds carries only the size set here, with no centre, while Unity computes a renderer's
        /// bounds from its sprite and world transform.
        /// </summary>
        public Bounds bounds { get { return new Bounds { size = size }; } }
    }

    public class Animator : Component
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
    }

    public class AudioClip : Object { }

    /// <summary>
    /// No device: a source only keeps whether it plays.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume, pitch;
        public bool loop, isPlaying;
        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop, while Unity's turns
        /// false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class Time
    {
        public static float deltaTime, time;
    }

    public enum KeyCode { UpArrow = 273, Mouse0 = 323 }

    /// <summary>
    /// The start sets what is held before each frame; Down and Up are the frame it changes.
    /// </summary>
    public static class Input
    {
        public static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        internal static void NextFrame()
        {
            before = now;
            now = new HashSet<KeyCode>(held);
        }

        public static bool GetKey(KeyCode key) { return now.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !now.Contains(key) && before.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// This seeds System.Random, so a seed yields different numbers than the same seed gives in
        /// Unity.
        /// </summary>
        public static void InitState(int seed) { random = new System.Random(seed); }

        // The max is excluded.
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

        // The max is included.
        public static float Range(float min, float max) { return min + (max - min) * (float)(random.Next() / (double)(int.MaxValue - 1)); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
    }

    /// <summary>
    /// Values are kept in a plain file, so they outlast the program; a null file keeps them in
    /// memory only.
    /// </summary>
    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        public static void Open(string path)
        {
            file = path;
            values = new Dictionary<string, string>();
            if (file == null || !File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file))
            {
                var parts = line.Split('\t');
                values[parts[0]] = parts[1];
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null) Open(file);
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return HasKey(key) ? int.Parse(Values[key]) : 0; }
        public static string GetString(string key) { return HasKey(key) ? Values[key] : ""; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Each SetString rewrites the file at once, while Unity writes prefs to disk on
            // PlayerPrefs.Save or when the application quits.
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    /// <summary>
    /// Logs go to a file, as a game's player writes them; a null file drops them.
    /// </summary>
    public static class Debug
    {
        public static string logFile = "Player.log";
        static StreamWriter writer;

        public static void Log(object message)
        {
            if (logFile == null) return;
            if (writer == null) writer = new StreamWriter(logFile) { AutoFlush = true };
            writer.WriteLine(message);
        }
    }
}

// Stand-in for the Unity engine (UnityEngine), which can't run here. It holds the scene's objects
// and components, the scripts' lifecycle, coroutines, the player loop, time, input, resources,
// player prefs, a silent sound source and debug output: only the members the game's scripts and
// the example host call. The 2D physics and the camera stand in Physics2D.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool Dead => destroyed;

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b) =>
            a is null || a.Dead ? b is null || b.Dead : !(b is null) && !b.Dead && ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is null)) Engine.destroyQueue.Add(obj);
        }

        /// <summary>
        /// Clones a GameObject with its children and components. Given a component, it returns the
        /// clone's matching component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject clone = source.Clone(null);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.Activate();
            return original is GameObject ? clone as T : clone.components[source.components.IndexOf(original as Component)] as T;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name = "")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating sends nothing here, unlike Unity, which calls OnDisable on the scripts that
        /// become inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy) Activate();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Enable();
            return component;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        /// <summary>
        /// Brings the scripts of this active hierarchy alive: Awake the first time, then OnEnable.
        /// </summary>
        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Enable();
            foreach (Transform child in transform.children.ToList()) child.gameObject.Activate();
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            clone.transform.SetParent(parent, false);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.eulerAngles = transform.eulerAngles;
            foreach (Component component in components.Skip(1)) clone.components.Add(component.CloneFor(clone));
            foreach (Transform child in transform.children) child.gameObject.Clone(clone.transform);
            return clone;
        }

        internal void SendMessage(string method, object argument = null)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Send(method, argument);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        internal override bool Dead => destroyed || gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        /// <summary>
        /// Copies the component's fields onto a new one that belongs to the clone.
        /// </summary>
        internal virtual Component CloneFor(GameObject clone)
        {
            // MemberwiseClone copies every field, private and non-serialized ones included, and
            // shares lists and references with the original, so a clone's fields still point at
            // the prefab's objects. Unity's Instantiate copies only serialized fields, gives the
            // clone its own lists and remaps references within the hierarchy to the clones.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = clone;
            return copy;
        }
    }

    /// <summary>
    /// Position and parenting only; rotation is kept as an angle with no maths behind it.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Transform parent { get; private set; }
        public Transform root => parent is null ? this : parent.root;

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            // A parent's rotation plays no part here, unlike Unity, where the world position is
            // transformed through it.
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        /// <summary>
        /// Only a direct child with exactly this name is found; Unity's Transform.Find also accepts
        /// a path such as "a/b".
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName);

        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awake, started;
        private List<Routine> routines = new List<Routine>();

        /// <summary>
        /// Runs the coroutine up to its first yield; `yield return null` resumes it next frame and
        /// WaitForSeconds once that much scaled time has passed.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Routine r = new Routine { body = routine };
            if (r.Step()) routines.Add(r);
        }

        internal void Enable()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
            if (enabled) Send("OnEnable");
        }

        internal void Resume()
        {
            foreach (Routine r in routines.ToList())
            {
                if (!Dead && r.Due && !r.Step()) routines.Remove(r);
            }
        }

        internal void Send(string method, object argument = null)
        {
            if (!methods.TryGetValue((GetType(), method), out MethodInfo info))
            {
                info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(GetType(), method)] = info;
            }
            if (info != null && !Dead)
            {
                object[] arguments = info.GetParameters().Length == 1 ? new[] { argument } : null;
                info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
            }
        }

        internal override Component CloneFor(GameObject clone)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CloneFor(clone);
            copy.awake = copy.started = false;
            copy.routines = new List<Routine>();
            return copy;
        }

        private class Routine
        {
            public IEnumerator body;
            private double until;
            private int frame;

            public bool Due => frame < Engine.frame && Engine.time >= until;

            public bool Step()
            {
                if (!body.MoveNext()) return false;
                until = body.Current is WaitForSeconds wait ? Engine.time + wait.seconds : 0;
                frame = Engine.frame;
                return true;
            }
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// The stand-in's player loop: a host builds the scene, then calls RunFrame once a frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static double time, unscaledTime;
        internal static int frame;

        /// <summary>
        /// Runs one frame lasting the given seconds: pending Starts, physics, Update, coroutines,
        /// LateUpdate, visibility, then the frame's Destroys.
        /// </summary>
        public static void RunFrame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            unscaledTime += seconds;
            Input.BeginFrame();
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            // Physics steps once per frame by the frame's scaled time, unlike Unity, which steps
            // it at a fixed interval that can run zero or several times in one frame.
            Physics2D.Step(Time.deltaTime);
            foreach (MonoBehaviour b in Behaviours()) b.Send("Update");
            // Coroutines of a disabled script or an inactive object are only paused here and
            // resume once it is enabled again. In Unity, deactivating the object stops them, and
            // disabling the script leaves them running.
            foreach (MonoBehaviour b in Behaviours()) b.Resume();
            foreach (MonoBehaviour b in Behaviours()) b.Send("LateUpdate");
            Camera.CheckVisibility();
            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            Input.EndFrame();
        }

        /// <summary>
        /// Empties the scene and resets time and input, so a fresh scene can be built.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            destroyQueue.Clear();
            time = unscaledTime = 0;
            frame = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            Input.EndFrame();
        }

        internal static IEnumerable<T> Live<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        private static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).Where(b => !b.Dead && b.isActiveAndEnabled);

        private static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                g.destroyed = true;
                objects.Remove(g);
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Input
    {
        private static Vector3? pendingClick;
        private static bool buttonDown;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 can read true; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;

        /// <summary>
        /// The stand-in's own call by which a host clicks at a screen point: GetMouseButtonDown(0)
        /// is true for the whole of the next frame.
        /// </summary>
        public static void Click(Vector3 screenPoint) => pendingClick = screenPoint;

        internal static void BeginFrame()
        {
            buttonDown = pendingClick.HasValue;
            if (buttonDown) mousePosition = pendingClick.Value;
            pendingClick = null;
        }

        internal static void EndFrame() => buttonDown = false;
    }

    public static class Resources
    {
        /// <summary>
        /// A Sprite for each image in the folder Resources/path beside the program, in name order.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder)) return new T[0];
            // Any T that a Sprite can't be cast to gets null entries, unlike Unity, which loads
            // assets of the requested type.
            return Directory.GetFiles(folder, "*.png").Select(Path.GetFileNameWithoutExtension)
                .OrderBy(n => n, StringComparer.Ordinal).Select(n => new Sprite { name = n } as T).ToArray();
        }
    }

    /// <summary>
    /// Kept in memory; Save writes them to PlayerPrefs.txt beside the program, which the next run
    /// reads back.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> prefs;
        private static string FilePath => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, object> Prefs => prefs ??= Load();

        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static int GetInt(string key) => Prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Prefs.TryGetValue(key, out object v) && v is float f ? f : 0f;
        public static string GetString(string key) => Prefs.TryGetValue(key, out object v) && v is string s ? s : string.Empty;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteAll() => prefs = new Dictionary<string, object>();

        public static void Save() => File.WriteAllLines(FilePath, Prefs.Select(p =>
            p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));

        private static Dictionary<string, object> Load()
        {
            Dictionary<string, object> loaded = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return loaded;
            foreach (string[] p in File.ReadAllLines(FilePath).Select(l => l.Split('\t', 3)))
            {
                loaded[p[0]] = p[1] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                    : p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
            }
            return loaded;
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Seconds; set by the scene, as the clip's file would.
        /// </summary>
        public float length;
    }

    /// <summary>
    /// A silent stand-in for the sound device: each Play is one logged line naming the sound.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        private bool playing;
        private double end;

        public bool isPlaying => playing && (loop || Engine.unscaledTime < end);

        public void Play()
        {
            playing = true;
            end = Engine.unscaledTime + (clip is null ? 0 : clip.length);
            Debug.Log("Sound: " + clip?.name);
        }

        public void Stop() => playing = false;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => default;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public class Sprite : Object
    {
    }

    public enum SpriteMaskInteraction
    {
        None,
        VisibleInsideMask,
        VisibleOutsideMask
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public SpriteMaskInteraction maskInteraction;
        internal bool seen;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    public class Canvas : Behaviour
    {
    }
}

// Stand-in for the Unity engine (UnityEngine), not Unity itself: only the members that the scripts and the
// example call, and just enough of a host to run them. Engine is the host's part: the scene, the frame
// (Awake, Start, triggers, Update, due invokes, OnGUI, deferred destroy) and what was drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 right { get { return new Vector2(1, 0); } }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    /// <summary>
    /// Only four keys, unlike Unity's KeyCode, which has many more.
    /// </summary>
    public enum KeyCode { A, D, S, W }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int seed { set { random = new System.Random(value); } }
        // Includes max.
        public static float Range(float min, float max) { return min + (max - min) * random.Next(0x1000001) / 16777216f; }
        // Excludes max.
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Time
    {
        public static float time;
        /// <summary>
        /// Fixed here, so every frame is 0.05 s, whereas Unity's deltaTime varies from frame to
        /// frame.
        /// </summary>
        public static float deltaTime = 0.05f;
    }

    public static class Input
    {
        internal static KeyCode[] pressed = new KeyCode[0];
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
    }

    public static class Application
    {
        // No other scene exists here, so loading one ends the run.
        public static string loadedLevelName;
        public static void LoadLevel(string name)
        {
            Console.WriteLine("LoadLevel " + name);
            loadedLevelName = name;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A missing file throws here, where Unity's Resources.Load returns null, and any path
        /// gives a TextAsset.
        /// </summary>
        public static Object Load(string path)
        {
            return new TextAsset { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt")) };
        }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture2D image) { Engine.drawn.Add(new KeyValuePair<Rect, Texture2D>(position, image)); }
    }

    public class Object
    {
        string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// Unlike Unity, only the root's components are copied, shallowly with MemberwiseClone.
        /// Child objects are not cloned, and references to other objects are not redirected to the
        /// copies.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = ((Component)original).gameObject;
            var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
            foreach (var c in source.components)
                if (!(c is Transform))
                    clone.Add((Component)c.Clone());
            clone.transform.position = position;
            return clone.components.First(c => c.GetType() == original.GetType());
        }

        // Copies an asset such as a texture.
        public static Object Instantiate(Object original) { return original.Clone(); }

        internal Object Clone() { return (Object)MemberwiseClone(); }

        /// <summary>
        /// Only GameObjects are accepted: a component passed here fails the cast, where Unity would
        /// remove just that component.
        /// </summary>
        public static void DestroyObject(Object obj) { Engine.doomed.Add((GameObject)obj); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Texture2D : Object
    {
        public int width, height;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            Engine.objects.Add(this);
        }

        internal T Add<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour)
                Engine.behaviours.Add(c as MonoBehaviour);
            return c;
        }

        public T AddComponent<T>() where T : Component, new() { return Add(new T()); }
        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.tag == tag); }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        Vector3 local;
        Transform _parent;

        // The world position; a child keeps its offset from its parent.
        public Vector3 position
        {
            get { return _parent == null ? local : _parent.position + local; }
            set { local = _parent == null ? value : value - _parent.position; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { Vector3 world = position; _parent = value; position = world; }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size;
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        public void Play() { Console.WriteLine(name + " plays"); }
    }

    public class GUITexture : Component
    {
        public Rect pixelInset;
    }

    public class MonoBehaviour : Component
    {
        internal int stage; // 1 after Awake, 2 after Start

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invoke { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public static void print(object message) { Console.WriteLine(message); }
    }

    public static class Engine
    {
        internal class Invoke { public MonoBehaviour target; public string method; public float due, rate; }

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<KeyValuePair<Rect, Texture2D>> drawn = new List<KeyValuePair<Rect, Texture2D>>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static HashSet<Tuple<BoxCollider, BoxCollider>> touching = new HashSet<Tuple<BoxCollider, BoxCollider>>();
        // Frames run so far; the next frame's time is frames x deltaTime.
        public static int frames { get; private set; }

        // An empty scene at time 0.
        public static void Reset()
        {
            objects.Clear(); drawn.Clear(); behaviours.Clear(); invokes.Clear(); doomed.Clear(); touching.Clear();
            frames = 0;
            Time.time = 0;
            Application.loadedLevelName = null;
        }

        // Runs one frame with these keys pressed in it.
        public static void Frame(params KeyCode[] keys)
        {
            Time.time = frames++ * Time.deltaTime;
            Input.pressed = keys;
            for (int i = 0; i < behaviours.Count; i++)
                Step(behaviours[i], 1, "Awake");
            for (int i = 0; i < behaviours.Count; i++)
            {
                Step(behaviours[i], 1, "Awake");
                Step(behaviours[i], 2, "Start");
            }
            Triggers();
            foreach (var b in behaviours.ToArray())
                Send(b, "Update");
            foreach (var v in invokes)
                for (; v.due <= Time.time + 0.0001f; v.due += v.rate)
                    Send(v.target, v.method);
            drawn.Clear();
            foreach (var b in behaviours.ToArray())
                Send(b, "OnGUI");
            foreach (var o in doomed)
            {
                objects.Remove(o);
                behaviours.RemoveAll(b => b.gameObject == o);
                invokes.RemoveAll(v => v.target.gameObject == o);
            }
            doomed.Clear();
        }

        static void Step(MonoBehaviour b, int stage, string method)
        {
            if (b.stage >= stage)
                return;
            b.stage = stage;
            Send(b, method);
        }

        static void Send(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                m.Invoke(b, args.Length == 0 ? null : args);
        }

        // Enabled box colliders that overlap get Enter on the first frame, Stay on each, and Exit when they part.
        static void Triggers()
        {
            // Unlike Unity, no Rigidbody or trigger flag is needed. Any two enabled boxes that
            // overlap, strictly, exchange messages, and only the first BoxCollider of each object
            // counts.
            var boxes = objects.Select(o => o.GetComponent<BoxCollider>()).Where(c => c != null && c.enabled).ToList();
            var now = new HashSet<Tuple<BoxCollider, BoxCollider>>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (Overlap(boxes[i], boxes[j]))
                    {
                        var pair = Tuple.Create(boxes[i], boxes[j]);
                        now.Add(pair);
                        if (!touching.Contains(pair))
                            Message(pair, "OnTriggerEnter");
                        Message(pair, "OnTriggerStay");
                    }
            foreach (var pair in touching)
                if (!now.Contains(pair))
                    Message(pair, "OnTriggerExit");
            touching = now;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) * 2 < a.size.x + b.size.x && Math.Abs(d.y) * 2 < a.size.y + b.size.y && Math.Abs(d.z) * 2 < a.size.z + b.size.z;
        }

        static void Message(Tuple<BoxCollider, BoxCollider> pair, string method)
        {
            foreach (var b in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Send(b, method, pair.Item2);
            foreach (var b in pair.Item2.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Send(b, method, pair.Item1);
        }
    }
}

// Stand-in for the Unity engine's scripting API (UnityEngine): only the members the game's scripts,
// the start in example/ and the other stand-ins call. Nothing is drawn; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal Object Clone()
        {
            return (Object)MemberwiseClone();
        }

        /// <summary>
        /// Copies a GameObject (or a component's GameObject) with its components and children;
        /// references inside the copied hierarchy are pointed at the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            foreach (Object made in map.Values)
            {
                if (!(made is Component)) continue;
                for (Type t = made.GetType(); t != null; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object value = f.GetValue(made) as Object;
                        if (value != null && map.ContainsKey(value)) f.SetValue(made, map[value]);
                    }
                }
            }
            Engine.Refresh(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go._active = source._active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParent(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.eulerAngles = source.transform.eulerAngles;
            foreach (Component c in source._components)
            {
                if (c is Transform) continue;
                Component made = (Component)c.Clone();
                made.gameObject = go;
                if (made is MonoBehaviour mb) mb._awoken = mb._on = mb._started = false;
                go._components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool _active = true;
        internal List<Component> _components = new List<Component>();
        public Transform transform;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            Engine.Refresh(this);
            if (!value) Engine.Prune();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            _components.Add(c);
            if (transform != null) Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in _components)
            {
                if (c is T found) return found;
            }
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            return _components.FindAll(c => c is T).ConvertAll(c => c as T).ToArray();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _on, _started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Invokes.Add(new Engine.Call { Target = this, Method = methodName, Due = Time.time + time, Repeat = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Invokes.Add(new Engine.Call { Target = this, Method = methodName, Due = Time.time + time, Repeat = repeatRate });
        }

        public void CancelInvoke(string methodName = null)
        {
            Engine.Invokes.RemoveAll(c => c.Target == this && (methodName == null || c.Method == methodName));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(new Engine.Routine { Owner = this, Steps = routine });
        }
    }

    public class WaitUntil
    {
        public Func<bool> Predicate;
        public WaitUntil(Func<bool> predicate) { Predicate = predicate; }
    }

    public class WaitForFixedUpdate
    {
    }

    public class Transform : Component, IEnumerable
    {
        private Vector3 _local;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        public Transform parent { get; private set; }
        private readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get { return _local; } set { _local = value; } }

        public Vector3 position
        {
            get { return parent == null ? _local : parent.position + _local; }
            set { _local = parent == null ? value : value - parent.position; }
        }

        /// <summary>Product of the scales up to the root, used for collider sizes.</summary>
        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = parent == null ? new Vector3(1, 1, 1) : parent.lossyScale;
                return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
            }
        }

        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index) { return _children[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(_children).GetEnumerator(); }

        public Transform FindChild(string childName)
        {
            return _children.Find(c => c.name == childName || c.gameObject.name == childName);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parent != null) parent._children.Remove(this);
            parent = newParent;
            if (parent != null) parent._children.Add(this);
            position = world;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 down { get { return new Vector2(0, -1); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static float Distance(Vector2 a, Vector2 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
        public override string ToString() { return string.Format("({0:F2}, {1:F2})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color red { get { return new Color { r = 1, a = 1 }; } }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Vector3 min { get { return center - size * 0.5f; } }
        public Vector3 max { get { return center + size * 0.5f; } }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Clamp01(float t) { return Math.Max(0, Math.Min(1, t)); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();
        public static int Range(int min, int max) { return _random.Next(min, max); }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
    }

    public enum KeyCode
    {
        Space, LeftArrow, RightArrow, B
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), Down = new HashSet<KeyCode>();

        /// <summary>The host presses or releases a key; a press reads as GetKeyDown for one frame.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held && Held.Add(key)) Down.Add(key);
            if (!held) Held.Remove(key);
        }

        public static bool GetKey(KeyCode key) { return Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Down.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "save");
        public static bool isQuitting;
        public static void Quit() { isQuitting = true; }
    }

    /// <summary>Integer preferences kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static string _file;
        private static Dictionary<string, int> _values;

        private static Dictionary<string, int> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, "prefs.txt");
            if (file != _file)
            {
                _file = file;
                _values = new Dictionary<string, int>();
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] pair = line.Split('=');
                        _values[pair[0]] = int.Parse(pair[1]);
                    }
                }
            }
            return _values;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in _values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(_file, lines);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        /// <summary>A TextAsset from Resources/ beside the build; art is not shipped, so any other kind is blank.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            if (typeof(T) != typeof(TextAsset)) return new T();
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? (T)(Object)new TextAsset { text = File.ReadAllText(file).Trim() } : null;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main;
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;
        public Camera() { main = this; }
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds { get { Vector3 s = transform.lossyScale; return new Bounds { center = transform.position, size = new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y)) }; } }
    }

    public class Animator : Behaviour
    {
        public string state;
        public float stateTime;
        public void Play(string stateName) { if (state != stateName) stateTime = 0; state = stateName; }
        public void Update(float deltaTime) { stateTime += deltaTime; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play() { }
        public void PlayOneShot(AudioClip oneShot) { }
    }
}

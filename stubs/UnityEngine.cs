// A plain stand-in for the Unity engine (UnityEngine), the game's host, which is not on these
// machines. It holds only what the game's scripts call, plus what a host needs to drive them:
// making objects and components, Engine.Frame to advance a frame, Engine.Clear, SendMessage,
// ScriptableObject.CreateInstance and AnimationCurve.Linear. There is no renderer, physics, audio
// or input device: a Transform moves only when code moves it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>Runs the one scene: Awake and OnEnable, Start, FixedUpdate, Update, coroutines.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int frame;
        static float fixedTime;
        internal static bool loaded;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float wait;
            public int frame;
            public bool done;
        }

        /// <summary>Advances one frame by dt seconds of real time.</summary>
        public static void Frame(float dt)
        {
            frame++;
            loaded = true;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            foreach (GameObject go in objects.ToArray()) Refresh(go);
            ForEachActive(mb => { if (mb.onEnabled && !mb.started) { mb.started = true; Call(mb, "Start"); } });
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
                ForEachActive(mb => { if (mb.enabled && mb.started) Call(mb, "FixedUpdate"); });
            ForEachActive(mb => { if (mb.enabled && mb.started) Call(mb, "Update"); });
            foreach (Routine r in routines.ToArray())
            {
                if (r.done || r.frame == frame) continue;
                r.wait -= Time.deltaTime;
                if (r.wait <= 0.0001f) Step(r);
            }
            routines.RemoveAll(r => r.done);
        }

        /// <summary>Destroys every object, so that the next frame starts a new scene.</summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Object.Destroy(go);
            routines.Clear();
            loaded = false;
            Time.timeScale = 1;
        }

        static void ForEachActive(Action<MonoBehaviour> act)
        {
            foreach (GameObject go in objects.ToArray())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (go.activeInHierarchy && !mb.destroyed) act(mb);
        }

        /// <summary>Calls OnEnable (Awake first, once) or OnDisable as the object's active state changed.</summary>
        internal static void Refresh(GameObject go)
        {
            bool on = go.activeInHierarchy;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (on && !mb.onEnabled)
                {
                    mb.onEnabled = true;
                    if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                    Call(mb, "OnEnable");
                }
                else if (!on && mb.onEnabled)
                {
                    mb.onEnabled = false;
                    mb.StopAllCoroutines();
                    Call(mb, "OnDisable");
                }
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            Refresh(go);
            foreach (Transform child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        internal static MethodInfo Find(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            return methods[key] = found;
        }

        internal static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = Find(target.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal static void Start(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            Step(r);
            if (!r.done) routines.Add(r);
        }

        static void Step(Routine r)
        {
            if (!r.body.MoveNext()) { r.done = true; return; }
            WaitForSeconds w = r.body.Current as WaitForSeconds;
            r.wait = w != null ? w.seconds : 0;
            r.frame = frame;
        }

        internal static void Stop(MonoBehaviour owner)
        {
            foreach (Routine r in routines) if (r.owner == owner) r.done = true;
        }
    }

    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>The first active object that has a T.</summary>
        public static T FindObjectOfType<T>() where T : class
        {
            foreach (GameObject go in Engine.objects)
            {
                T c = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (c != null) return c;
            }
            return null;
        }

        /// <summary>A copy of original and its children, with copies of their components' fields.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            // Unlike Unity, no Awake or OnEnable runs during Instantiate: the copy's scripts are
            // reset to not awoken and get those calls at the next Engine.Frame.
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.activeSelfFlag = original.activeSelfFlag;
            copy.transform.localPosition = original.transform.position;
            copy.transform.localRotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies fields shallowly, so a copied script that referred to a
                // component or child of the original still refers to the original's. Unity instead
                // points such references at the matching parts of the copy.
                Component cc = (Component)clone.Invoke(c, null);
                MonoBehaviour mb = cc as MonoBehaviour;
                if (mb != null) mb.awoken = mb.started = mb.onEnabled = false;
                copy.Attach(cc);
            }
            foreach (Transform child in original.transform.children)
            {
                Vector3 local = child.localPosition;
                GameObject cc = Instantiate(child.gameObject);
                cc.transform.SetParent(copy.transform);
                cc.transform.localPosition = local;
            }
            return copy;
        }

        /// <summary>Takes the object and its children out of the scene at once.</summary>
        public static void Destroy(GameObject obj)
        {
            // Unity defers destruction until after the current update loop and can also destroy a
            // single component. This stub takes only a GameObject, and that object is gone before
            // the call returns.
            if (!obj) return;
            foreach (Transform child in obj.transform.children.ToArray()) Destroy(child.gameObject);
            obj.activeSelfFlag = false;
            Engine.Refresh(obj);
            foreach (MonoBehaviour mb in obj.components.OfType<MonoBehaviour>())
                if (mb.awoken) Engine.Call(mb, "OnDestroy");
            obj.transform.SetParent(null);
            foreach (Component c in obj.components) c.destroyed = true;
            obj.destroyed = true;
            Engine.objects.Remove(obj);
        }

        /// <summary>There is only one scene here, so nothing is unloaded.</summary>
        public static void DontDestroyOnLoad(Object obj) { }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return (!a || !b) ? !a && !b : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        /// <summary>A new object in the scene; a RectTransform among the types replaces its Transform.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            // Unity runs Awake, and OnEnable on an active object, inside AddComponent; here both
            // wait for the next Engine.Frame.
            foreach (Type t in types) AddComponent(t);
            Engine.objects.Add(this);
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }

        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            // Unity calls OnEnable or OnDisable inside SetActive. This stub does so only once
            // Engine.loaded is set; before that, the next Engine.Frame makes the calls.
            if (Engine.loaded) Engine.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            // As with the constructor, Awake and OnEnable on the new component are left to the
            // next Engine.Frame, where Unity runs them inside AddComponent.
            Component c = (Component)Activator.CreateInstance(type, true);
            Transform t = c as Transform;
            if (t != null)
            {
                components.Remove(transform);
                transform = t;
            }
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T) return c as T;
            return null;
        }

        /// <summary>Calls the method of that name on each script of the object: the host's way to
        /// deliver trigger messages and animation events.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // With Unity's default options, a message that no script can receive logs an error.
            // Here a missing method is skipped silently, and no options argument is taken.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
                if (value == null) Engine.Call(mb, methodName); else Engine.Call(mb, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        /// <summary>Runs the routine to its first yield now, then on from frame to frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Unity logs an error for a coroutine started on an inactive object and returns a
            // Coroutine handle; here the call is ignored silently and returns nothing.
            if (gameObject.activeInHierarchy) Engine.Start(this, routine);
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Engine.Call(this, methodName));
        }

        public void StopAllCoroutines() { Engine.Stop(this); }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unity calls Awake and OnEnable on a newly created ScriptableObject; here only the
        /// constructor runs.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value); } }

        /// <summary>Keeps the world position and rotation, as the object moves under its new parent.</summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (_parent != null) _parent.children.Remove(this);
            _parent = p;
            if (p != null) p.children.Add(this);
            position = pos;
            rotation = rot;
            if (Engine.loaded) Engine.RefreshTree(gameObject);
        }

        Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 v = Quaternion.Inverse(_parent.rotation) * (value - _parent.position), s = _parent.lossyScale;
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

        /// <summary>Turns about the object's own axes, by degrees.</summary>
        public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }

        public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(Math.Min(index, _parent.children.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public void Set(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        /// <summary>Turns by z degrees about z, then x about x, then y about y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);
        }

        static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            double h = degrees * Math.PI / 360;
            float s = (float)Math.Sin(h);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(h));
        }

        /// <summary>The angles that Euler takes, each from 0 to 360.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                double ex = Math.Asin(Math.Max(-1, Math.Min(1, -2 * (y * z - w * x))));
                double ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                double ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        static float Degrees(double radians) { return (float)((radians * 180 / Math.PI + 360) % 360); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>From min up to, not including, max; min when they are equal.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    /// <summary>The host sets the frame's times; timeScale 0 stops scaled time.</summary>
    public static class Time
    {
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>
        /// Unity opens the URL in the system's browser; this stub only prints it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
    }

    /// <summary>Keeps int values by key in a file outside the project, written by Save.</summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out int v) ? v : defaultValue; }
        /// <summary>
        /// Unity also writes pending values when the application quits; here nothing reaches the
        /// file unless Save is called.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            values = new Dictionary<string, int>();
            File.Delete(path);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class ContextMenuAttribute : Attribute { public ContextMenuAttribute(string itemName) { } }

    public enum RigidbodyInterpolation { None, Interpolate }
    public enum CollisionDetectionMode { Discrete, Continuous }
    public enum ForceMode { Impulse }

    /// <summary>Keeps what is set on it; nothing moves the Transform.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public RigidbodyInterpolation interpolation;
        public CollisionDetectionMode collisionDetectionMode;
        public bool useGravity = true;
        public bool isKinematic;
        /// <summary>An impulse on a body of mass 1.</summary>
        public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force; }
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class Collision { }
    public class MeshRenderer : Behaviour { }
    public class Camera : Behaviour { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop, isPlaying;
        public float pitch = 1;
        /// <summary>
        /// Only sets the flag, so no sound plays, and isPlaying stays true past the end of a clip,
        /// unlike Unity.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying = true;
        public bool isStopped { get { return !isPlaying; } }
        public float startLifetime = 5;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return name == state; }
    }

    /// <summary>Keeps its parameters and state; playing a state sends that state's events to the object.</summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly Dictionary<string, string> events = new Dictionary<string, string>();
        public string state = "";

        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo(state); }

        public void Play(string stateName)
        {
            state = stateName;
            if (events.TryGetValue(stateName, out string method)) gameObject.SendMessage(method);
        }
    }

    /// <summary>Straight from one key to the other, flat outside them.</summary>
    public class AnimationCurve
    {
        float t0, v0, t1, v1;
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };
        }
        public float Evaluate(float time) { return v0 + (v1 - v0) * Mathf.Clamp((time - t0) / (t1 - t0), 0f, 1f); }
    }
}

// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.AI): a plain
// frame loop, object model and math with only the members the game's scripts call. It is not the
// engine: nothing is rendered and there is no physics; contacts are delivered with SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum ForceMode { Force, Impulse }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);

        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta || m == 0 ? target : current + d / m * maxDistanceDelta;
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        /// <summary>
        /// Rotates z degrees around Z, then x around X, then y around Y, as Unity does.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) =>
            Axis(Vector3.up, y) * Axis(Vector3.right, x) * Axis(Vector3.forward, z);

        static Quaternion Axis(Vector3 axis, float degrees)
        {
            double h = degrees * Math.PI / 360;
            float s = (float)Math.Sin(h);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            if (forward.sqrMagnitude == 0)
                return identity;
            Vector3 f = forward / forward.magnitude;
            Vector3 r = Vector3.Cross(up, f);
            if (r.sqrMagnitude == 0)
                r = Vector3.right;
            r = r / r.magnitude;
            Vector3 u = Vector3.Cross(f, r);
            float trace = r.x + u.y + f.z;
            if (trace > 0)
            {
                float s = (float)Math.Sqrt(trace + 1) * 2;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float s2 = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / s2, (f.y + u.z) / s2, s2 / 4, (r.y - u.x) / s2);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }

        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate = -1;

        public static AsyncOperation LoadLevelAsync(string name) => SceneManager.LoadSceneAsync(name);
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this in-memory dictionary and are lost when the process ends,
        /// whereas Unity's PlayerPrefs keeps them on disk between runs; a missing key gives 0 in
        /// both.
        /// </summary>
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string methodName;
        internal object waitingOn;
        internal float wakeTime;
        internal int yieldFrame;
        internal bool done;

        internal bool Ready()
        {
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= wakeTime;
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.done;
                default: return Engine.frame > yieldFrame;
            }
        }

        internal void Step()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Engine.Report(e);
                return;
            }
            waitingOn = routine.Current;
            yieldFrame = Engine.frame;
            if (waitingOn is WaitForSeconds w)
                wakeTime = Time.time + w.seconds;
        }
    }

    public class Object
    {
        string m_Name;
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.name : m_Name;
            set
            {
                if (this is Component c)
                    c.gameObject.name = value;
                else
                    m_Name = value;
            }
        }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Clone(original, Tuple.Create(position, rotation));

        /// <summary>
        /// Destruction here never sends OnDestroy or OnDisable to the scripts being removed, which
        /// Unity does; Engine.Remove only marks the objects destroyed, drops them from the engine
        /// lists and stops their coroutines and invokes.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj)
                Engine.destroys.Add(Tuple.Create(obj, t <= 0 ? float.MinValue : Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .FirstOrDefault(c => type.IsInstanceOfType(c) && c);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject gameObject => this;

        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (value == active)
                return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy && !Engine.loading)
                Engine.AwakeTree(this);
            else if (was && !activeInHierarchy)
                foreach (MonoBehaviour m in GetComponentsInChildren<MonoBehaviour>(true))
                    m.StopAllCoroutines();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Engine.Attach(this, c);
            if (!Engine.loading && activeInHierarchy)
                Engine.AwakeOne(c);
            return c;
        }

        public T GetComponent<T>() where T : class => components.FirstOrDefault(c => c is T && c) as T;

        public T GetComponentInParent<T>() where T : class
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() where T : class => GetComponentsInChildren<T>(false);

        internal T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            List<T> found = new List<T>();
            Engine.Walk(this, g => includeInactive || g.activeInHierarchy, g => found.AddRange(g.components.OfType<T>()));
            return found.ToArray();
        }

        /// <summary>
        /// A message that no component answers is silently ignored here, while Unity's SendMessage
        /// by default logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName, value);
                if (m != null)
                    m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        /// <summary>
        /// Setting enabled only stores the flag; unlike Unity, no OnEnable or OnDisable is called,
        /// and SetActive likewise sends neither message.
        /// </summary>
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = this };
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            Coroutine c = StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName, null).Invoke(this, null));
            c.methodName = methodName;
            return c;
        }

        /// <summary>
        /// Stops only coroutines that were started by name, as in Unity: StartCoroutine(Method())
        /// is not reached.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName))
                c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines)
                c.done = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }

        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Only a direct child whose name matches exactly is found; unlike Unity, a path such as
        /// "a/b" is not followed through grandchildren.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    public class Material : Object { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Camera : Behaviour
    {
        public static Camera main =>
            Engine.objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
                .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Parameters are only stored and no state machine runs, so a trigger set here stays true
        /// and is never consumed, and Play only records the hash, where Unity's Animator resets
        /// used triggers and changes state.
        /// </summary>
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>
        /// Stand-in only: the state last started with Play, -1 before any.
        /// </summary>
        public int playedState = -1;

        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0;
        public void Play(int stateNameHash) { playedState = stateNameHash; }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public float pitch = 1;
        public bool isPlaying;
        /// <summary>
        /// Stand-in only: the clip last given to PlayOneShot.
        /// </summary>
        public AudioClip lastClip;

        /// <summary>
        /// isPlaying stays true until Stop is called, while Unity clears it when a non-looping clip
        /// finishes; no sound is produced.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastClip = clip; }
    }

    public class MeshRenderer : Component
    {
        [SerializeField] Material[] m_Materials = new Material[0];

        /// <summary>
        /// Only the array is copied and the Material objects inside are shared, whereas Unity's
        /// materials getter gives this renderer its own instances of the materials.
        /// </summary>
        public Material[] materials { get => (Material[])m_Materials.Clone(); set => m_Materials = (Material[])value.Clone(); }
    }

    /// <summary>
    /// No gravity, drag or collision acts on this body; the frame loop only moves the transform by
    /// velocity times deltaTime when the body is not kinematic.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float mass = 1;

        /// <summary>
        /// The velocity changes at once, while Unity applies added forces at the next physics step;
        /// with Force mode the change is force / mass × 0.02, for example 10 N on mass 2 giving
        /// 0.1.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic)
                velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Engine.Step);
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class BoxCollider : Collider { }

    public class SphereCollider : Collider { }

    public class MeshCollider : Collider { }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class CharacterController : Collider
    {
        public bool isGrounded;

        /// <summary>
        /// Moves against flat ground at y = 0.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded)
                p.y = 0;
            transform.position = p;
        }
    }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Stand-in only: the wire spheres drawn, with the colour each was drawn in.
        /// </summary>
        public static readonly List<Tuple<Vector3, float, Color>> wireSpheres = new List<Tuple<Vector3, float, Color>>();

        public static void DrawWireSphere(Vector3 center, float radius) { wireSpheres.Add(Tuple.Create(center, radius, color)); }
    }

    /// <summary>
    /// Stand-in only: the frame loop the host runs.
    /// </summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static int frame;
        internal static bool loading;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
        static int invokeOrder;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
            public int order;
        }

        /// <summary>
        /// Runs frames of Step seconds for the given number of seconds.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Step); n > 0; n--)
                Frame();
        }

        static void Frame()
        {
            frame++;
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            bool load = SceneManager.Begin();

            List<MonoBehaviour> toStart;
            while ((toStart = behaviours.Where(b => !b.started && Live(b)).ToList()).Count > 0)
                foreach (MonoBehaviour b in toStart)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // Each frame calls FixedUpdate exactly once and always before Update, with the same
            // scaled deltaTime; Unity instead runs FixedUpdate zero or more times per frame on its
            // own fixed timestep.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour b in behaviours.ToList())
                    if (b.started && Live(b))
                        Call(b, message);

            Invocation next;
            while ((next = invokes.Where(i => i.due <= Time.time).OrderBy(i => i.order).FirstOrDefault()) != null)
            {
                if (next.rate >= 0)
                    next.due += Math.Max(next.rate, Step);
                else
                    invokes.Remove(next);
                Call(next.owner, next.method);
            }

            foreach (MonoBehaviour b in behaviours.ToList())
                foreach (Coroutine c in b.coroutines.ToList())
                    if (!c.done && c.Ready())
                        c.Step();
            foreach (MonoBehaviour b in behaviours)
                b.coroutines.RemoveAll(c => c.done);

            foreach (GameObject g in objects.Where(g => g.activeInHierarchy).ToList())
            {
                Rigidbody rb = g.GetComponent<Rigidbody>();
                if (rb != null && !rb.isKinematic)
                    g.transform.position += rb.velocity * Time.deltaTime;
                NavMeshAgent agent = g.GetComponent<NavMeshAgent>();
                if (agent != null && agent.enabled && !agent.isStopped && agent.hasPath)
                    g.transform.position = Vector3.MoveTowards(g.transform.position, agent.destination, agent.speed * Time.deltaTime);
            }

            foreach (Tuple<Object, float> d in destroys.Where(d => d.Item2 <= Time.time).ToList())
            {
                destroys.Remove(d);
                Remove(d.Item1);
            }
            if (load)
                SceneManager.Switch();
        }

        static bool Live(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Report(Exception e)
        {
            Exception inner = e is TargetInvocationException t ? t.InnerException : e;
            Console.Error.WriteLine(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
        }

        internal static void Call(Component c, string methodName)
        {
            MethodInfo m = FindMethod(c.GetType(), methodName, null);
            if (m == null || !c)
                return;
            try
            {
                m.Invoke(c, null);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static MethodInfo FindMethod(Type type, string methodName, object arg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == methodName).ToArray();
                MethodInfo match = found.FirstOrDefault(m => m.GetParameters().Length == 1 && arg != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                    ?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (match != null)
                    return match;
            }
            return null;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, rate = rate, order = invokeOrder++ });
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.gameObject = g;
            g.components.Add(c);
            if (c is MonoBehaviour m)
                behaviours.Add(m);
        }

        internal static void AwakeOne(Component c)
        {
            if (c is MonoBehaviour m && !m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake");
            }
        }

        internal static void AwakeTree(GameObject root)
        {
            Walk(root, g => g.activeInHierarchy, g => g.components.ToList().ForEach(AwakeOne));
        }

        internal static void Walk(GameObject g, Func<GameObject, bool> enter, Action<GameObject> visit)
        {
            if (!enter(g))
                return;
            visit(g);
            foreach (Transform child in g.transform.children.ToList())
                Walk(child.gameObject, enter, visit);
        }

        internal static void Remove(Object o)
        {
            if (!o)
                return;
            if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Forget(c);
                return;
            }
            GameObject root = (GameObject)o;
            root.transform.parentTransform?.children.Remove(root.transform);
            Walk(root, g => true, g =>
            {
                g.destroyed = true;
                objects.Remove(g);
                foreach (Component part in g.components)
                {
                    part.destroyed = true;
                    Forget(part);
                }
            });
        }

        static void Forget(Component c)
        {
            if (c is MonoBehaviour m)
            {
                m.StopAllCoroutines();
                behaviours.Remove(m);
                invokes.RemoveAll(i => i.owner == m);
            }
        }

        /// <summary>
        /// Copies the whole hierarchy of original, with every reference into it pointed at the copy.
        /// </summary>
        internal static T Clone<T>(T original, Tuple<Vector3, Quaternion> pose) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObjects(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, pair.Value, from.GetType(), map);
            copy.transform.localPosition = pose?.Item1 ?? source.transform.position;
            copy.transform.localRotation = pose?.Item2 ?? source.transform.rotation;
            if (copy.activeInHierarchy)
                AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = g;
            map[source.transform] = g.transform;
            if (parent != null)
            {
                g.transform.parentTransform = parent;
                parent.children.Add(g.transform);
            }
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(g, made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
                CopyObjects(child.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
                return null;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            if (value is Array array && !array.GetType().GetElementType().IsValueType)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && !(value is Object) && !(value is string) && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            return value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly SortedDictionary<int, Tuple<string, Action>> scenes = new SortedDictionary<int, Tuple<string, Action>>();
        static Tuple<string, Action> pending;
        static AsyncOperation operation;
        static int askedAt;

        /// <summary>
        /// Stand-in only: the host registers each scene's builder under its build index and name.
        /// </summary>
        public static void Register(int buildIndex, string name, Action build) { scenes[buildIndex] = Tuple.Create(name, build); }

        public static void LoadScene(int sceneBuildIndex) { Ask(scenes[sceneBuildIndex]); }

        /// <summary>
        /// A name that was never registered throws InvalidOperationException from First here, and
        /// an unknown index in LoadScene throws KeyNotFoundException, where Unity logs an error and
        /// does not load.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Ask(scenes.Values.First(s => s.Item1 == sceneName));

        static AsyncOperation Ask(Tuple<string, Action> scene)
        {
            pending = scene;
            operation = new AsyncOperation();
            askedAt = Engine.frame;
            return operation;
        }

        /// <summary>
        /// On the frame after the request the load is done, and the scene switches at its end.
        /// </summary>
        internal static bool Begin()
        {
            if (pending == null || askedAt >= Engine.frame)
                return false;
            operation.progress = 1;
            operation.isDone = true;
            return true;
        }

        internal static void Switch()
        {
            Tuple<string, Action> scene = pending;
            pending = null;
            foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null).ToList())
                Engine.Remove(g);
            Engine.destroys.Clear();
            Engine.loading = true;
            try
            {
                scene.Item2();
            }
            finally
            {
                Engine.loading = false;
            }
            Debug.Log("Loaded scene " + scene.Item1);
            foreach (GameObject g in Engine.objects.Where(g => g.transform.parent == null).ToList())
                Engine.AwakeTree(g);
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        internal bool hasPath;
        public bool isStopped;
        public float speed = 3.5f;
        public float acceleration = 8;

        /// <summary>
        /// Any enabled agent counts as on the navmesh, since no navmesh exists here.
        /// </summary>
        public bool isOnNavMesh => enabled;

        /// <summary>
        /// A path is granted at once and the call always returns true; the frame loop then moves
        /// the agent in a straight line at constant speed, ignoring acceleration and obstacles,
        /// unlike Unity's pathfinding.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }
    }
}

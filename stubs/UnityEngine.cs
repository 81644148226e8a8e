// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.Events): not the engine, but a
// plain host that lets the game's scripts run. It keeps the scene's objects and components, sends the
// messages by name, runs coroutines, frames, game time, typed input, a small physics step (forces,
// MovePosition, trigger overlaps of unit boxes) and PlayerPrefs kept in a file. Nothing is drawn.
// Members that the scripts don't call, for the start's part only: the class Host (launch and reload
// the scene, run frames, find, click, show, quit, the PlayerPrefs file), GameObject.AddComponent<T>,
// and the Input setters SetAxis, SetHeld, SetMouseButton, SetMousePosition and SetTouch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Num = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Clones the object with its children and components. Public fields are copied as Unity
        /// serializes them: references into the clone point at the clones, arrays and [Serializable]
        /// classes are copied, int[,] and [NonSerialized] fields keep their initial values.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.CloneTree(map, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = original.transform.position;
            copy.transform.localRotation = original.transform.Rotation;
            foreach (var pair in map)
            {
                // Only public fields are walked, so a private field keeps its initial value in the
                // clone even where Unity would copy it because it is marked [SerializeField].
                Host.CopyFields(pair.Key, pair.Value, map);
            }
            if (copy.Active)
            {
                Host.Walk(copy, true);
            }
            return copy;
        }

        /// <summary>
        /// A GameObject goes at the end of the frame, with its children.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only GameObjects are removed at frame end. A component passed here is left in place,
            // unlike Unity, which removes that component.
            Host.doomed.Add(obj);
        }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Host.objects.Where(go => go.Active).SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        /// <summary>
        /// Any string is accepted here. Unity throws when a tag not defined in its tag manager is
        /// set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        internal bool Active
        {
            get { return !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.Active); }
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
            {
                foreach (var go in child.gameObject.Tree())
                {
                    yield return go;
                }
            }
        }

        void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (c is MonoBehaviour mb && Active && !Host.building)
            {
                Host.Enable(mb);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>()
        {
            return Tree().Where(go => go.Active).SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelf == value)
            {
                return;
            }
            bool was = Active;
            activeSelf = value;
            if (was != Active && !Host.building)
            {
                Host.Walk(this, value);
            }
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag found on no active object gives an empty array here, unlike Unity, which
            // throws for an undefined tag.
            return Host.objects.Where(go => go.Active && go.tag == tag).ToArray();
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            map[transform] = copy.transform;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (var c in components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (var child in transform.children)
            {
                child.gameObject.CloneTree(map, copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this to false stops no messages here, since they follow enabledNow. In Unity it
        /// sends OnDisable and stops Update. Physics and Host.Click read it for colliders only.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, enabledNow, started;

        /// <summary>
        /// Runs the routine at once up to its first yield; it then resumes once a frame after Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(c);
            Host.Resume(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Local position and rotation under the parent; unit scale.
    /// </summary>
    public class Transform : Component
    {
        const float Rad = MathF.PI / 180;
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal Num.Quaternion localRotation = Num.Quaternion.Identity;

        internal Num.Quaternion Rotation
        {
            get { return _parent is null ? localRotation : _parent.Rotation * localRotation; }
        }

        Num.Quaternion ParentInverse
        {
            get { return _parent is null ? Num.Quaternion.Identity : Num.Quaternion.Inverse(_parent.Rotation); }
        }

        public Vector3 position
        {
            get { return _parent is null ? localPosition : _parent.position + Apply(_parent.Rotation, localPosition); }
            set { localPosition = _parent is null ? value : Apply(ParentInverse, value - _parent.position); }
        }

        public Vector3 eulerAngles
        {
            get { return ToEuler(Rotation); }
            set { localRotation = ParentInverse * FromEuler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return ToEuler(localRotation); }
            set { localRotation = FromEuler(value); }
        }

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 p = position;
                Num.Quaternion r = Rotation;
                SetParent(value);
                position = p;
                localRotation = ParentInverse * r;
            }
        }

        internal void SetParent(Transform value)
        {
            _parent?.children.Remove(this);
            _parent = value;
            _parent?.children.Add(this);
        }

        public Transform root { get { return _parent is null ? this : _parent.root; } }

        public void Rotate(float x, float y, float z)
        {
            localRotation = Num.Quaternion.Normalize(localRotation * FromEuler(new Vector3(x, y, z)));
        }

        public void Translate(Vector3 translation) { position += Apply(Rotation, translation); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        static Vector3 Apply(Num.Quaternion q, Vector3 v)
        {
            var r = Num.Vector3.Transform(new Num.Vector3(v.x, v.y, v.z), q);
            return new Vector3(r.X, r.Y, r.Z);
        }

        // Unity's order: z, then x, then y.
        static Num.Quaternion FromEuler(Vector3 e) { return Num.Quaternion.CreateFromYawPitchRoll(e.y * Rad, e.x * Rad, e.z * Rad); }

        static Vector3 ToEuler(Num.Quaternion q)
        {
            float sinX = Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1), y, z;
            if (MathF.Abs(sinX) < 0.9999f)
            {
                y = MathF.Atan2(2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y));
                z = MathF.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z));
            }
            else
            {
                y = MathF.Atan2(2 * (q.W * q.Y - q.X * q.Z), 1 - 2 * (q.Y * q.Y + q.Z * q.Z));
                z = 0;
            }
            return new Vector3(Degrees(MathF.Asin(sinX)), Degrees(y), Degrees(z));
        }

        static float Degrees(float radians)
        {
            // The angle is rounded to thousandths of a degree, unlike Unity. A raw 359.9996
            // becomes 360.000 and then 0 after the wrap into [0, 360).
            double d = Math.Round(radians / Rad, 3);
            return (float)((d % 360 + 360) % 360);
        }
    }

    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class MeshRenderer : Behaviour { }
    public class MeshFilter : Component { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// This writes a line instead of playing any sound.
        /// </summary>
        public void Play() { Console.WriteLine("AudioSource on " + gameObject.name + " plays"); }
    }

    /// <summary>
    /// Mass 1, no gravity: forces change the velocity at the next physics step, which moves the body.
    /// </summary>
    public class Rigidbody : Component
    {
        internal Vector3 velocity, force;
        public void AddForce(Vector3 force) { this.force += force; }
    }

    public class Rigidbody2D : Component
    {
        internal Vector2? target;
        public Vector2 position { get { return transform.position; } }
        public void MovePosition(Vector2 position) { target = position; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds nothing else, unlike Unity, which adds the
        /// required component as well.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    public class HideInInspector : Attribute { }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 right { get { return new Vector2(1, 0); } }
        public static Vector2 up { get { return new Vector2(0, 1); } }
        public float magnitude { get { return MathF.Sqrt(x * x + y * y); } }
        public Vector2 normalized { get { return magnitude > 1e-5f ? this * (1 / magnitude) : default; } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }

        public static float DeltaAngle(float current, float target)
        {
            float delta = ((target - current) % 360 + 360) % 360;
            return delta > 180 ? delta - 360 : delta;
        }
    }

    /// <summary>
    /// Only Space exists here, unlike Unity's full key list. GetKey looks it up by the name Space,
    /// which `press Space` holds.
    /// </summary>
    public enum KeyCode { Space = 32 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>
    /// Input as the start sets it. Button changes and touches begun or ended hold for one frame.
    /// </summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static bool mouse, mouseDown, mouseUp;
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// An axis or button never set reads 0 or false here. Unity throws ArgumentException for
        /// names not set up in its Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0; }
        public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
        public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
        /// <summary>
        /// Only button 0 is kept, so buttons 1 and 2 always read false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void SetHeld(string name, bool down)
        {
            if (down) { held.Add(name); } else { held.Remove(name); }
        }

        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        public static void SetMouseButton(bool down)
        {
            mouseDown |= down && !mouse;
            mouseUp |= !down && mouse;
            mouse = down;
        }

        /// <summary>
        /// One finger; as in Unity, the mouse follows it (mouse button 0 held while it touches).
        /// </summary>
        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            touchList = new[] { new Touch { phase = phase, position = position } };
            mousePosition = position;
            SetMouseButton(phase < TouchPhase.Ended);
        }

        internal static void EndFrame()
        {
            mouseDown = mouseUp = false;
            touchList = touchList.Where(t => t.phase < TouchPhase.Ended)
                .Select(t => new Touch { phase = TouchPhase.Stationary, position = t.position }).ToArray();
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            mouse = mouseDown = mouseUp = false;
            touchList = new Touch[0];
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Host.time; } }
        /// <summary>
        /// Here this is always 0.02 × timeScale, set by Host.Frame. In Unity it follows real frame
        /// time.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// The height is fixed at 1920 here. Unity reports the real screen height.
        /// </summary>
        public static int height { get { return 1920; } }
    }

    public static class Application
    {
        public static int loadedLevel { get { return Host.scene; } }
        public static void LoadLevel(int index) { Host.loading = index; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    /// <summary>
    /// Kept in the file Host.PrefsPath, so they outlive a reload and the process.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs
        {
            get
            {
                return prefs ??= File.Exists(Host.PrefsPath)
                    ? File.ReadAllLines(Host.PrefsPath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>();
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key) { return Prefs.TryGetValue(key, out var v) ? v : 0; }

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            // The whole file is rewritten on every SetInt, whereas Unity writes on Save or quit.
            // Only int values exist here, unlike Unity's float and string prefs.
            File.WriteAllLines(Host.PrefsPath, Prefs.Select(p => p.Key + "=" + p.Value));
        }

        internal static void Reset() { prefs = null; }
    }

    /// <summary>
    /// The host's part: what the Unity player does around the scripts. Frames last 0.02 s of game
    /// time, as long as a physics step.
    /// </summary>
    public static class Host
    {
        const float Step = 0.02f;
        public static string PrefsPath = "playerprefs.txt";
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<(double at, Action action)> timers = new List<(double, Action)>();
        static readonly List<Action> scenes = new List<Action>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static bool building;
        internal static int scene, loading = -1, frame;
        internal static double time, fixedTime;

        /// <summary>
        /// A new process: every object, input, game time and service state goes, PlayerPrefs are read
        /// again from their file, and scene 0 of the given ones is built.
        /// </summary>
        public static void Launch(params Action[] sceneBuilders)
        {
            foreach (var go in objects.ToList())
            {
                Kill(go, false);
            }
            timers.Clear();
            scenes.Clear();
            scenes.AddRange(sceneBuilders);
            time = fixedTime = frame = 0;
            loading = -1;
            Time.timeScale = 1;
            Input.Reset();
            PlayerPrefs.Reset();
            Advertisements.Advertisement.Reset();
            Facebook.Unity.FB.Reset();
            CnControls.CnInputManager.Reset();
            Load(0);
        }

        /// <summary>
        /// Builds a scene as Unity loads one: every object is made and wired first, then the active
        /// ones get Awake and OnEnable.
        /// </summary>
        static void Load(int index)
        {
            foreach (var go in objects.Where(g => g.transform.parent is null).ToList())
            {
                Kill(go, true);
            }
            coroutines.Clear();
            touching.Clear();
            scene = index;
            building = true;
            try { scenes[index](); } finally { building = false; }
            foreach (var go in objects.Where(g => g.transform.parent is null && g.Active).ToList())
            {
                Walk(go, true);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = Step * Time.timeScale;
            time += Time.deltaTime;
            foreach (var t in timers.Where(t => t.at <= time + 1e-6).ToList())
            {
                timers.Remove(t);
                t.action();
            }
            foreach (var mb in Behaviours().Where(mb => !mb.started))
            {
                mb.started = true;
                Send(mb, "Start");
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-6; fixedTime -= Time.fixedDeltaTime)
            {
                foreach (var mb in Behaviours().Where(mb => mb.started))
                {
                    Send(mb, "FixedUpdate");
                }
                Physics();
            }
            foreach (var mb in Behaviours().Where(mb => mb.started))
            {
                Send(mb, "Update");
            }
            foreach (var c in coroutines.ToList().Where(c => !c.done && c.frame < frame && c.until <= time + 1e-6))
            {
                Resume(c);
            }
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
            foreach (var go in doomed.OfType<GameObject>().ToList())
            {
                Kill(go, true);
            }
            doomed.Clear();
            if (loading >= 0)
            {
                int next = loading;
                loading = -1;
                Load(next);
            }
        }

        /// <summary>
        /// Runs an action in the first frame at or after the given game time from now.
        /// </summary>
        internal static void After(float seconds, Action action) { timers.Add((time + seconds, action)); }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToList().SelectMany(go => go.components.OfType<MonoBehaviour>().ToList()).Where(mb => mb.enabledNow);
        }

        internal static void Resume(Coroutine c)
        {
            try
            {
                c.done = !c.routine.MoveNext();
                c.until = time + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0);
                c.frame = frame;
            }
            catch (Exception e)
            {
                c.done = true;
                Console.WriteLine(e);
            }
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var method = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList().Where(mb => mb.enabledNow))
            {
                Send(mb, message, args);
            }
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.awake)
            {
                mb.awake = true;
                Send(mb, "Awake");
            }
            if (!mb.enabledNow && mb.gameObject.Active)
            {
                mb.enabledNow = true;
                Send(mb, "OnEnable");
            }
        }

        /// <summary>
        /// Activates or deactivates a hierarchy: Awake and OnEnable, or OnDisable with the
        /// behaviour's coroutines stopped.
        /// </summary>
        internal static void Walk(GameObject go, bool on)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (on)
                {
                    Enable(mb);
                }
                else if (mb.enabledNow)
                {
                    mb.enabledNow = false;
                    coroutines.ForEach(c => c.done |= c.owner == mb);
                    Send(mb, "OnDisable");
                }
            }
            foreach (var child in go.transform.children.ToList().Where(t => t.gameObject.activeSelf))
            {
                Walk(child.gameObject, on);
            }
        }

        static void Kill(GameObject go, bool messages)
        {
            if (go.destroyed)
            {
                return;
            }
            if (messages && go.Active)
            {
                Walk(go, false);
            }
            foreach (var g in go.Tree().ToList())
            {
                if (messages)
                {
                    g.components.OfType<MonoBehaviour>().Where(mb => mb.awake).ToList().ForEach(mb => Send(mb, "OnDestroy"));
                }
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                objects.Remove(g);
            }
            go.transform.SetParent(null);
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsNotSerialized && !(f.FieldType.IsArray && f.FieldType.GetArrayRank() > 1))
                    {
                        f.SetValue(to, Copy(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var clone) ? clone : o;
            }
            if (value is Array a)
            {
                var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    array.SetValue(Copy(a.GetValue(i), map), i);
                }
                return array;
            }
            if (value != null && value.GetType().IsClass && value.GetType().IsSerializable && !(value is string))
            {
                var copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        /// <summary>
        /// One physics step: forces and MovePosition move the bodies, then enabled colliders that
        /// overlap as unit boxes get OnTriggerEnter, OnTriggerStay each step, and OnTriggerExit.
        /// </summary>
        static void Physics()
        {
            float dt = Time.fixedDeltaTime;
            var active = objects.Where(g => g.Active).ToList();
            foreach (var go in active)
            {
                if (go.GetComponent<Rigidbody>() is Rigidbody body)
                {
                    body.velocity += body.force * dt;
                    body.force = default;
                    go.transform.position += body.velocity * dt;
                }
                if (go.GetComponent<Rigidbody2D>() is Rigidbody2D body2D && body2D.target is Vector2 to)
                {
                    go.transform.position = new Vector3(to.x, to.y, go.transform.position.z);
                    body2D.target = null;
                }
            }
            var colliders = active.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Vector3 d = colliders[i].transform.position - colliders[j].transform.position;
                    // Any two enabled colliders within 0.99 on every axis trigger, as unit boxes
                    // whatever their shape. Unity also needs isTrigger on one and a Rigidbody on
                    // one before it sends trigger messages.
                    if (Math.Abs(d.x) < 0.99f && Math.Abs(d.y) < 0.99f && Math.Abs(d.z) < 0.99f)
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach (var (a, b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                SendAll(a.gameObject, message, b);
                SendAll(b.gameObject, message, a);
            }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && p.Item1.gameObject.Active && p.Item2.gameObject.Active))
            {
                SendAll(a.gameObject, "OnTriggerExit", b);
                SendAll(b.gameObject, "OnTriggerExit", a);
            }
            touching = now;
        }

        public static GameObject Find(string name)
        {
            return objects.FirstOrDefault(go => go.Active && go.name == name);
        }

        /// <summary>
        /// A UI Button's onClick while interactable, else OnMouseDown of an object with an enabled
        /// collider. False when no active object has the name.
        /// </summary>
        public static bool Click(string name)
        {
            var go = Find(name);
            if (go == null)
            {
                return false;
            }
            var button = go.GetComponent<UI.Button>();
            if (button != null)
            {
                if (button.interactable)
                {
                    button.onClick.Invoke();
                }
            }
            else if (go.GetComponent<Collider>() is Collider c && c.enabled)
            {
                SendAll(go, "OnMouseDown");
            }
            return true;
        }

        public static void Quit()
        {
            foreach (var mb in Behaviours())
            {
                Send(mb, "OnApplicationQuit");
            }
        }

        /// <summary>
        /// The named active object, or every active root, with its active children: name, position,
        /// rotation, a Text's text and a Button's interactable.
        /// </summary>
        public static string Show(string name)
        {
            var roots = name == null ? objects.Where(g => g.Active && g.transform.parent is null).ToList() : new List<GameObject> { Find(name) };
            if (roots.Contains(null))
            {
                return name + ": no such active object";
            }
            var s = new StringBuilder();
            roots.ForEach(go => Describe(go, "", s));
            return s.ToString().TrimEnd();
        }

        static void Describe(GameObject go, string indent, StringBuilder s)
        {
            s.Append(indent + go.name + " " + go.transform.position + " rot " + go.transform.eulerAngles);
            if (go.GetComponent<UI.Text>() is UI.Text text)
            {
                s.Append(" text \"" + text.text + "\"");
            }
            if (go.GetComponent<UI.Button>() is UI.Button button)
            {
                s.Append(" interactable " + button.interactable);
            }
            s.AppendLine();
            foreach (var child in go.transform.children.Where(t => t.gameObject.activeSelf))
            {
                Describe(child.gameObject, indent + "  ", s);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { calls.ToList().ForEach(call => call()); }
    }

    /// <summary>
    /// This has no AddListener or Invoke, unlike Unity's UnityEvent&lt;T0&gt;.
    /// </summary>
    [Serializable]
    public abstract class UnityEvent<T0> { }
}

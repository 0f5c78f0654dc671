// Engine stand-in: a plain replacement for the parts of the Unity engine that the game's scripts, UICtrl
// and the example call. Frames, messages, coroutines, a small sphere-against-box physics step, tags,
// Instantiate copies, PlayerPrefs and WWW run for real; nothing is drawn or heard. Not the engine itself.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator *(Vector2 a, float k) => new Vector2(a.x * k, a.y * k);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public float magnitude => (float)Math.Sqrt(Dot(this, this));
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds { public Vector3 size; }

    public static class Mathf { public static float Abs(float f) => Math.Abs(f); }

    /// <summary>
    /// Always the fixed step of 0.02 s in this stub, where Unity's deltaTime in Update is the
    /// measured length of the frame.
    /// </summary>
    public static class Time { public static float deltaTime => Engine.step; }

    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    public static class Input { public static bool GetButtonDown(string buttonName) => Engine.fire && buttonName == "Fire1"; }

    public static class Physics { public static Vector3 gravity = new Vector3(0, -9.81f, 0); }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>The host's side of the engine: frames, the fire button, prefabs and the scene's objects.</summary>
    public static class Engine
    {
        public const float step = 0.02f;
        public static bool fire;
        static int frames;
        public static float time => frames * step;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object target, float at)> destroys = new List<(Object, float)>();
        internal static List<(MonoBehaviour owner, IEnumerator body)> routines = new List<(MonoBehaviour, IEnumerator)>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Keeps the object out of the scene: a prefab gets no messages and no tag look-up finds it.</summary>
        public static GameObject Prefab(GameObject gameObject) { gameObject.isPrefab = true; return gameObject; }

        public static void Wait(float seconds) { for (int i = (int)Math.Round(seconds / step); i > 0; i--) Frame(); }

        /// <summary>One frame: Awake and Start, FixedUpdate, physics, Update, coroutines, tweens, due destroys.</summary>
        public static void Frame()
        {
            if (WWW.pending > 0) Thread.Sleep(20);  // a request in flight: run in real time so a time-out means real seconds
            for (bool any = true; any;)
            {
                any = false;
                List<MonoBehaviour> list = Object.FindObjectsOfType<MonoBehaviour>().ToList();
                Wake(list);
                foreach (MonoBehaviour b in list.Where(b => !b.started && !b.destroyed)) { b.started = any = true; Send(b, "Start"); }
            }
            Each("FixedUpdate");
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) body.Step();
            Each("Update");
            foreach (var (owner, body) in routines.ToList())
            {
                if (!routines.Contains((owner, body))) continue;
                if (owner.destroyed || !owner.gameObject.activeInHierarchy) routines.Remove((owner, body));
                else if (body.Current is WaitForSeconds w ? time >= w.until - 1e-4f : !(body.Current is WWW www) || www.isDone) Resume(body);
            }
            DG.Tweening.DOTween.Tick();
            var due = destroys.Where(d => d.at <= time + 1e-4f).ToList();
            destroys.RemoveAll(due.Contains);
            foreach (var d in due) Kill(d.target);
            frames++;
            fire = false;
        }

        /// <summary>Awake, once, for the new behaviours of active objects in the scene.</summary>
        internal static void Wake(IEnumerable<MonoBehaviour> list)
        {
            foreach (MonoBehaviour b in list.Where(b => !b.awoken).ToList()) { b.awoken = true; Send(b, "Awake"); }
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (b.started && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, message);
        }

        internal static void Send(Component c, string message, object arg = null)
        {
            if (!messages.TryGetValue((c.GetType(), message), out MethodInfo m))
                messages[(c.GetType(), message)] = m = c.GetType().GetMethod(message, Members);
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }

        /// <summary>Runs a coroutine on to its next yield; body.Current is what it waits for.</summary>
        internal static void Resume(IEnumerator body)
        {
            if (!body.MoveNext()) routines.RemoveAll(r => r.body == body);
        }

        internal static void Kill(Object target)
        {
            if (target is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); return; }
            GameObject g = (GameObject)target;
            foreach (Transform t in g.transform.Tree().ToList())
            {
                objects.Remove(t.gameObject);
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(k => k.destroyed = true);
            }
            g.transform.parent?.children.Remove(g.transform);
        }

        /// <summary>Ends the scene: every object is destroyed, with its coroutines and tweens.</summary>
        internal static void Clear()
        {
            objects.ToList().ForEach(Kill);
            destroys.Clear();
            routines.Clear();
            DG.Tweening.DOTween.running.Clear();
        }

        /// <summary>Instantiate: a deep copy of the hierarchy; fields that point inside the original point at the copy's counterparts.</summary>
        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, map);
            foreach (Component k in map.Values.OfType<Component>().Where(k => !(k is Transform)))
                for (Type t = k.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                        f.SetValue(k, Remap(f.GetValue(k), map));
            return copy;
        }

        static GameObject CopyTree(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            var c = new GameObject(o.name) { tag = o.tag, active = o.active };
            map[o] = c;
            map[o.transform] = c.transform;
            c.transform.localPosition = o.transform.localPosition;
            c.transform.localScale = o.transform.localScale;
            c.transform.localEulerAngles = o.transform.localEulerAngles;
            if (parent != null) { c.transform.parent = parent; parent.children.Add(c.transform); }
            foreach (Transform child in o.transform.children) CopyTree(child.gameObject, c.transform, map);
            foreach (Component k in o.components.Where(k => !(k is Transform)))
            {
                var clone = (Component)Clone(k);
                c.Attach(clone);
                map[k] = clone;
            }
            return c;
        }

        static object Clone(object o) => typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a && !a.GetType().GetElementType().IsValueType)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
                return b;
            }
            Type t = value?.GetType();
            if (t == null || !t.IsClass || (t.Attributes & TypeAttributes.Serializable) == 0 || t.Assembly == typeof(object).Assembly) return value;
            object copy = Clone(value);
            foreach (FieldInfo f in t.GetFields(Members))
                f.SetValue(copy, Remap(f.GetValue(copy), map));
            return copy;
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Live(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Live(a) ? ReferenceEquals(a, b) : !Live(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Engine.time + t));
        /// <summary>
        /// Only a GameObject can be passed here, and the copy keeps the original's name; Unity also
        /// takes a component, returning the copy's counterpart, and adds (Clone) to the name.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject copy = Engine.Copy((GameObject)(Object)original);
            Engine.Wake(copy.activeInHierarchy ? copy.GetComponentsInChildren<MonoBehaviour>() : new MonoBehaviour[0]);
            return (T)(Object)copy;
        }
        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(g => g.activeInHierarchy && !g.transform.Root().gameObject.isPrefab).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, isPrefab;
        internal List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            Attach(transform = new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;
        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }
        public T AddComponent<T>() where T : Component, new() { var c = new T(); Attach(c); return c; }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Includes components on inactive children, where Unity by default leaves inactive objects
        /// out.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return default;
        }

        /// <summary>
        /// A component with no such method is skipped silently, where Unity by default logs an
        /// error when nothing receives the message.
        /// </summary>
        public void BroadcastMessage(string methodName)
        {
            foreach (Component c in GetComponentsInChildren<Component>()) Engine.Send(c, methodName);
        }

        /// <summary>
        /// Any string works as a tag here, and a tag that no object carries gives null or an empty
        /// array; Unity throws for a tag not defined in its tag list.
        /// </summary>
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public bool enabled = true;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);
        public Transform parent { get; internal set; }
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// Adds only the parent's position, ignoring its rotation and scale, which Unity applies to
        /// local positions.
        /// </summary>
        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }

        public Vector3 lossyScale => parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        /// <summary>
        /// Rotate adds straight to the Euler angles and Translate moves along world axes; Unity
        /// composes the rotation and by default translates along the object's own axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => localEulerAngles += new Vector3(xAngle, yAngle, zAngle);
        public void Translate(Vector3 translation) => position += translation;

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }

        internal Transform Root() => parent is null ? this : parent.Root();
        internal IEnumerable<Transform> Tree() => children.ToList().SelectMany(c => c.Tree()).Prepend(this);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs the routine to its first yield; the engine resumes it once a frame after its wait.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.routines.Add((this, routine));
            Engine.Resume(routine);
        }

        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.body == routine);
    }

    public class WaitForSeconds
    {
        internal float until;
        /// <summary>
        /// The deadline is fixed when the object is made, where Unity starts the wait when it is
        /// yielded, so a reused instance waits again in Unity but not here.
        /// </summary>
        public WaitForSeconds(float seconds) => until = Engine.time + seconds;
    }

    public class Collision { public GameObject gameObject; }
    public class Collider : Component { public bool isTrigger; }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class BoxCollider : Collider { public Vector3 center, size = new Vector3(1, 1, 1); }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        Vector3 force;
        HashSet<Collider> contacts = new HashSet<Collider>();

        /// <summary>A force over one 0.02 s step, for a mass of 1.</summary>
        public void AddForce(Vector3 f) => force += f;

        /// <summary>Moves the body in four sub-steps; its sphere is pushed out of solid boxes; then the contact messages.</summary>
        internal void Step()
        {
            SphereCollider sphere = GetComponent<SphereCollider>();
            List<BoxCollider> boxes = sphere != null && sphere.enabled
                ? FindObjectsOfType<BoxCollider>().Where(b => b.enabled && b.gameObject != gameObject).ToList() : new List<BoxCollider>();
            Vector3 scale = transform.lossyScale, p = transform.position;
            float r = sphere == null ? 0 : sphere.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            var touching = new HashSet<Collider>();
            velocity += force * Engine.step;
            force = default;
            for (int i = 0; i < 4; i++)
            {
                if (useGravity) velocity += Physics.gravity * (Engine.step / 4);
                p += velocity * (Engine.step / 4);
                foreach (BoxCollider box in boxes)
                {
                    Vector3 s = box.transform.lossyScale, c = box.transform.position + Vector3.Scale(box.center, s), h = Vector3.Scale(box.size, s) * 0.5f;
                    var closest = new Vector3(Math.Clamp(p.x, c.x - h.x, c.x + h.x), Math.Clamp(p.y, c.y - h.y, c.y + h.y), Math.Clamp(p.z, c.z - h.z, c.z + h.z));
                    float dist = (p - closest).magnitude;
                    if (dist >= r + (box.isTrigger ? 0 : 0.01f)) continue;
                    touching.Add(box);
                    if (box.isTrigger || dist >= r) continue;
                    Vector3 normal = dist > 0 ? (p - closest) * (1 / dist) : new Vector3(0, 1, 0);
                    p += normal * (dist > 0 ? r - dist : c.y + h.y + r - p.y);
                    float into = Vector3.Dot(velocity, normal);
                    if (into < 0) velocity -= normal * into;
                }
            }
            transform.position = p;
            HashSet<Collider> was = contacts;
            contacts = touching;
            // Only this body's own object hears the messages, and triggers send OnTriggerEnter
            // alone; Unity also tells the other object and sends OnTriggerStay and OnTriggerExit.
            foreach (Collider box in was.Where(b => !b.isTrigger && !touching.Contains(b))) Tell("OnCollisionExit", new Collision { gameObject = box.gameObject });
            foreach (Collider box in touching.Where(b => !b.isTrigger || !was.Contains(b)))
            {
                if (box.isTrigger) Tell("OnTriggerEnter", box);
                else Tell(was.Contains(box) ? "OnCollisionStay" : "OnCollisionEnter", new Collision { gameObject = box.gameObject });
            }
        }

        void Tell(string message, object arg)
        {
            foreach (Component c in gameObject.components.ToList()) Engine.Send(c, message, arg);
        }
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>A plain projection: 100 pixels a unit around the screen centre (400, 300); z is the depth.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(400 + d.x * 100, 300 + d.y * 100, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3((position.x - 400) / 100, (position.y - 300) / 100, position.z);
    }

    public class Material : Object { }
    public class Renderer : Component { public Material material; }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float startWidth; }
    public class SpriteRenderer : Renderer { public Sprite sprite; }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// isPlaying never turns false again, where Unity clears it when the clip ends;
        /// PlayClipAtPoint plays nothing, where Unity makes a temporary source at the point.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class Texture2D : Object
    {
        public int width, height;
        byte[] png;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>From PNG bytes: the size is read from the header.</summary>
        internal Texture2D(byte[] png) : this(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20))) => this.png = png;

        /// <summary>
        /// Returns the bytes the texture was read from, or null for one made by size, where Unity
        /// encodes its pixels.
        /// </summary>
        public byte[] EncodeToPNG() => png;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        /// <summary>100 pixels a unit.</summary>
        public Bounds bounds => new Bounds { size = new Vector3(rect.width / 100, rect.height / 100, 0) };

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    /// <summary>Reads the Resources folder that the build copies beside the program: png is a Sprite, any other file an AudioClip.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
            if (file == null) return null;
            if (!file.EndsWith(".png")) return new AudioClip { name = path };
            var texture = new Texture2D(File.ReadAllBytes(file)) { name = path };
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    /// <summary>Kept in prefs.txt under Application.persistentDataPath, so values last from one start to the next.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");

        static Dictionary<string, int> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();

        public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Written to disk on every call, where Unity saves on PlayerPrefs.Save or on quitting.
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ball-runner");
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Prints the address, where Unity would open it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    /// <summary>A real GET in the background (http, or file:// whose query string is ignored); a coroutine waits on it.</summary>
    public class WWW
    {
        internal static int pending;
        static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        byte[] bytes;
        Task request;
        public string error;

        public WWW(string url)
        {
            Interlocked.Increment(ref pending);
            request = Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://")) bytes = File.ReadAllBytes(new Uri(url.Split('?')[0]).LocalPath);
                    else
                    {
                        HttpResponseMessage answer = await client.GetAsync(url);
                        if (answer.IsSuccessStatusCode) bytes = await answer.Content.ReadAsByteArrayAsync();
                        else error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
                    }
                }
                catch (Exception e) { error = e.Message; }
                finally { Interlocked.Decrement(ref pending); }
            });
        }

        public bool isDone => request.IsCompleted;
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture => new Texture2D(bytes);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(c => c());
    }
}

namespace UnityEngine.UI
{
    public class Button : Component { public Events.UnityEvent onClick = new Events.UnityEvent(); }
    public class Image : Component { public Sprite sprite; }
    public class Text : Component { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host's scene builder.</summary>
        public static Action builder;

        /// <summary>
        /// The index is ignored and the builder runs at once; Unity finishes the load in the next
        /// frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            builder();
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): the player loop that the host drives, with time,
// input, scene requests, physics, cameras and the other scene components that the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's player: the host builds a scene between BeginLoad and EndLoad, then runs frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<(string target, string method, object arg)> posted = new List<(string, string, object)>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static bool loading;

        /// <summary>Unloads the scene; objects made until EndLoad wait for their Awake.</summary>
        public static void BeginLoad()
        {
            foreach (GameObject g in objects.ToArray()) Kill(g);
            destroyQueue.Clear();
            posted.Clear();
            loading = true;
        }

        /// <summary>Awake for every active object, once its fields are set.</summary>
        public static void EndLoad()
        {
            loading = false;
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null) Wake(g);
        }

        /// <summary>Keeps a prefab out of the scene: it is never found or run, only copied.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.isAsset = true;
            return g;
        }

        /// <summary>A message that reaches the named object on the next frame.</summary>
        internal static void Post(string target, string method, object arg) => posted.Add((target, method, arg));

        /// <summary>One frame: messages, Start, triggers, Update, LateUpdate, then destruction.</summary>
        public static void Step()
        {
            // Every frame advances a fixed 1/targetFrameRate seconds, or 1/60 when none is set,
            // unlike Unity, where deltaTime is the real time the frame took.
            Time.unscaledDeltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.unscaledTime += Time.unscaledDeltaTime;

            var messages = posted.ToArray();
            posted.Clear();
            foreach (var m in messages) GameObject.Find(m.target)?.SendMessage(m.method, m.arg);

            foreach (Component c in Live())
                if (!c.started && Runs(c))
                {
                    c.started = true;
                    Call(c, "Start", null);
                }
            Physics.Triggers();
            foreach (Component c in Live()) if (c.started && Runs(c)) Call(c, "Update", null);
            foreach (Component c in Live()) if (c.started && Runs(c)) Call(c, "LateUpdate", null);

            Input.down.Clear();
            Input.touched = false;
            foreach (Object o in destroyQueue.ToArray()) Kill(o);
            destroyQueue.Clear();
        }

        internal static List<Component> Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();

        static bool Runs(Component c) => c && c.enabled && c.gameObject.activeInHierarchy;

        internal static void Wake(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
                if (!c.awoken)
                {
                    c.awoken = true;
                    Call(c, "Awake", null);
                }
            foreach (Transform child in g.transform) Wake(child.gameObject);
        }

        /// <summary>Calls a script's method by name, with the argument when it takes one.</summary>
        internal static void Call(Component c, string method, object arg)
        {
            Type argType = arg?.GetType();
            if (!methods.TryGetValue((c.GetType(), method, argType), out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != typeof(Component); t = t.BaseType)
                    m = (argType == null ? null : t.GetMethod(method, Declared, null, new[] { argType }, null))
                        ?? t.GetMethod(method, Declared, null, Type.EmptyTypes, null);
                methods[(c.GetType(), method, argType)] = m;
            }
            try
            {
                m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Console.Error.WriteLine(c.GetType().Name + "." + method + ": " + e.InnerException);
            }
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject g = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag, layer = source.layer, active = source.active };
            g.transform.parent = parent;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components) g.components.Add(c.CloneFor(g));
            foreach (Transform child in source.transform) Clone(child.gameObject, g.transform);
            if (parent == null) Wake(g);
            return g;
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject g = (GameObject)o;
            foreach (Transform child in g.transform) Kill(child.gameObject);
            foreach (Component k in g.components) k.destroyed = true;
            g.transform.destroyed = true;
            g.transform.parent?.children.Remove(g.transform);
            objects.Remove(g);
        }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, unscaledDeltaTime, unscaledTime;
    }

    /// <summary>
    /// Only three keys exist here, unlike Unity's KeyCode, which names every key and button.
    /// </summary>
    public enum KeyCode { Space, Escape, Home }

    /// <summary>What the host sets for one frame: keys pressed, and a touch at mousePosition.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool touched;
        public static Vector3 mousePosition;
        public static bool anyKeyDown => down.Count > 0 || touched;
        public static bool GetKey(KeyCode key) => down.Contains(key);
        /// <summary>
        /// GetKey answers the same as GetKeyDown: true only in the frame the host presses the key.
        /// In Unity, GetKey stays true while a key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>The scenes asked for, in order, for the host to load after the frame.</summary>
        public static readonly List<string> requests = new List<string>();
        /// <summary>
        /// This only records the request for the host to rebuild after the frame, unlike Unity,
        /// which loads the scene itself.
        /// </summary>
        public static void LoadLevel(int index) => requests.Add(index.ToString());
        public static void LoadLevel(string name) => requests.Add(name);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
        public float distance;
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2) => ignored.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        static List<BoxCollider> Boxes() => Engine.Live().OfType<BoxCollider>().Where(b => b.enabled).ToList();

        /// <summary>The nearest box that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (BoxCollider box in Boxes())
            {
                float t = box.Hit(ray);
                if (t >= 0 && t <= hitInfo.distance)
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, transform = box.transform, distance = t };
            }
            return hitInfo.transform != null;
        }

        /// <summary>OnTriggerEnter, Stay and Exit for overlapping boxes of which one is a trigger.</summary>
        internal static void Triggers()
        {
            List<BoxCollider> boxes = Boxes();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    int la = a.gameObject.layer, lb = b.gameObject.layer;
                    // No Rigidbody is needed for trigger messages here, unlike Unity, where one of
                    // the two colliders must have one.
                    if (!(a.isTrigger || b.isTrigger) || ignored.Contains((Math.Min(la, lb), Math.Max(la, lb))) || !a.Overlaps(b)) continue;
                    var pair = a.id < b.id ? (a, b) : (b, a);
                    now.Add(pair);
                    Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
                }
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2) Send(pair, "OnTriggerExit");
            touching = now;
        }

        static void Send((BoxCollider a, BoxCollider b) pair, string message)
        {
            pair.a.gameObject.SendMessage(message, pair.b);
            pair.b.gameObject.SendMessage(message, pair.a);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box around the object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center, size = new Vector3(1, 1, 1);
        /// <summary>
        /// Min and Max ignore rotation and scale, unlike Unity's BoxCollider, which turns and
        /// scales with its transform.
        /// </summary>
        Vector3 Min => transform.position + center - size / 2;
        Vector3 Max => transform.position + center + size / 2;

        internal bool Overlaps(BoxCollider o) =>
            Min.x < o.Max.x && o.Min.x < Max.x && Min.y < o.Max.y && o.Min.y < Max.y && Min.z < o.Max.z && o.Min.z < Max.z;

        /// <summary>How far along the ray it enters the box, or -1; a ray from inside misses.</summary>
        internal float Hit(Ray ray)
        {
            float near = float.MinValue, far = float.MaxValue;
            Vector3 lo = Min, hi = Max;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i];
                if (Math.Abs(d) < 1e-6f)
                {
                    if (o < lo[i] || o > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o) / d, t2 = (hi[i] - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near > 0 ? near : -1;
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// The screen size is fixed at 800 by 480 pixels, unlike Unity, where pixelWidth and
        /// pixelHeight come from the screen or render target.
        /// </summary>
        public float farClipPlane = 1000, fieldOfView = 60, pixelWidth = 800, pixelHeight = 480;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main => Engine.Live().OfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        public Ray ScreenPointToRay(Vector3 position)
        {
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), w = h * pixelWidth / pixelHeight;
            Vector3 dir = new Vector3((position.x / pixelWidth * 2 - 1) * w, (position.y / pixelHeight * 2 - 1) * h, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public class Light : Component
    {
        public float intensity = 1;
    }

    public class Material : Object
    {
    }

    public class Skybox : Component
    {
        public Material material;
    }
}

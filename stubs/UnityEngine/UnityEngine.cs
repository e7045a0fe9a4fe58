// A stand-in for the Unity engine, written from what the game's scripts and the example call: not Unity's code.
using System.Reflection;

namespace UnityEngine
{
    // The frame loop: the stand-in's own class, not Unity's. It plays the part of Unity's player, which the example and the tests drive.
    public static class Frames
    {
        public static readonly List<GameObject> Objects = new();
        public static Action<string> BuildScene;
        public static bool Quit;
        internal static float time;
        internal static readonly List<(Object o, float at)> destroys = new();
        internal static readonly List<Invoke> invokes = new();

        public static void Step(float step)
        {
            Time.deltaTime = step;
            time += step;
            Each(b => !b.awoken && (b.awoken = true), "Awake");
            Each(b => !b.started && (b.started = true), "Start");
            Each(b => b.started, "FixedUpdate");
            Each(b => b.started, "Update");
            foreach (var i in invokes.ToList())
                if (i.behaviour && time >= i.next)
                {
                    i.next += i.rate;
                    i.behaviour.Call(i.method);
                }
            foreach (var d in destroys.Where(d => time >= d.at).ToList())
                Remove(d.o);
            destroys.RemoveAll(d => time >= d.at);
        }

        static void Each(Func<MonoBehaviour, bool> due, string method)
        {
            foreach (var b in Objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()))
                if (b && b.gameObject.activeInHierarchy && due(b))
                    b.Call(method);
        }

        internal static void Remove(Object o)
        {
            o.gone = true;
            if (o is GameObject g)
            {
                Objects.Remove(g);
                g.components.ForEach(c => c.gone = true);
            }
        }
    }

    internal record Invoke(MonoBehaviour behaviour, string method, float rate)
    {
        public float next;
    }

    public class Object
    {
        public string name;
        internal bool gone;

        public static implicit operator bool(Object o) => o != null && !o.gone;

        /// <summary>
        /// Destroying a GameObject here removes only that object; Unity also destroys its children.
        /// </summary>
        public static void Destroy(Object o, float t = 0f) => Frames.destroys.Add((o, Frames.time + t));

        /// <summary>
        /// Unlike Unity, the copy is active even when the original is not, and it gets no copies of
        /// the original's children and no parent; an original that is not a GameObject fails here,
        /// which Unity accepts.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var from = original as GameObject;
            var copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = from.transform.localScale;
            foreach (var c in from.components.Where(c => c is not Transform))
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            return copy as T;
        }

        public static Object FindObjectOfType(Type type) =>
            Frames.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        bool active = true;
        public string tag;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this, name = name });
            Frames.Objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this, name = name };
            components.Add(c);
            return c;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => Frames.Objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();

        public static GameObject Find(string name) => Frames.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        public void SendMessage(string method) => components.ToList().ForEach(c => c.Call(method));
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Frames.invokes.Add(new Invoke(this, methodName, repeatRate) { next = Frames.time + time });

        public void CancelInvoke() => Frames.invokes.RemoveAll(i => i.behaviour == this);
    }

    public class Transform : Component
    {
        public Vector3 position, localScale = new(1f, 1f, 1f);
        public Quaternion rotation = new(0f, 0f, 0f, 1f);
        public Transform parent;

        /// <summary>
        /// Only the parent link is set: unlike Unity, a child's position, rotation and scale never
        /// follow its parent's, so turning a circle leaves its symbols' transforms unchanged.
        /// </summary>
        public void SetParent(Transform p) => parent = p;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new(0f, 0f, 0f);
        public static Vector3 forward => new(0f, 0f, 1f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        internal static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            var s = MathF.Sin(degrees * MathF.PI / 360f);
            return new(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(degrees * MathF.PI / 360f));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var p = q * new Quaternion(v.x, v.y, v.z, 0f) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new(p.x, p.y, p.z);
        }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white => new(1f, 1f, 1f, 1f);
        public static Color gray => new(0.5f, 0.5f, 0.5f, 1f);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Random
    {
        static readonly System.Random random = new();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Application
    {
        public static void Quit() => Frames.Quit = true;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }

    // The speaker's stand-in: a line naming the source's object.
    public class AudioSource : Component
    {
        public void Play() => Console.WriteLine("sound " + name);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Slider : Component
    {
        /// <summary>
        /// Unlike Unity's Slider, value is not clamped between minValue and maxValue, and maxValue
        /// starts at 0 rather than 1.
        /// </summary>
        public float value, minValue, maxValue;
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        // The named scene is built (by the example) before the current one's objects are destroyed, so that a scene that can't be built leaves the game where it was.
        public static void LoadScene(string sceneName)
        {
            // Unity finishes a LoadScene in the next frame; here the new scene's objects exist and
            // the old ones are gone as soon as this returns.
            var old = Frames.Objects.ToList();
            Frames.BuildScene(sceneName);
            old.ForEach(Frames.Remove);
            Frames.invokes.RemoveAll(i => !i.behaviour);
            active = new(sceneName);
        }
    }
}

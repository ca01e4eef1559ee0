/*
 * Stand-in for the Unity engine, which hosts the game's scripts and is not on these machines.
 * Objects, components, the frame loop, coroutines and 2D triggers behave as the scripts rely on
 * them; Engine is the host's side: it steps frames and starts afresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        [NonSerialized] internal bool destroyed;

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a is null || a.destroyed ? null : a, b is null || b.destroyed ? null : b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        // Copies the object with its children and components; references within the copied
        // hierarchy point to the copies, all others stay.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (var t in original.transform.Walk())
            {
                map[t.gameObject] = RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
                foreach (var c in t.gameObject.components)
                {
                    map[c] = Activator.CreateInstance(c.GetType());
                }
            }
            foreach (var pair in map)
            {
                for (var type = pair.Key.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsNotSerialized)
                        {
                            f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map));
                        }
                    }
                }
                if (pair.Value is GameObject g)
                {
                    Engine.objects.Add(g);
                }
            }
            var copy = (GameObject)map[original];
            copy.name += "(Clone)";
            copy.transform.up_parent = null;
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy)
            {
                Engine.Wake(copy);
            }
            return copy;
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var c) ? c : o;
            }
            if (value is Dictionary<string, object> d)
            {
                return new Dictionary<string, object>(d);
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Copy(item, map));
                }
                return copy;
            }
            return value;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only GameObjects can be destroyed here, because the cast throws for a component,
            // which Unity would remove on its own.
            Engine.doomed.Add((GameObject)obj);
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal bool active = true;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = Add(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            var was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Engine.Wake(this);
            }
            else if (was && !activeInHierarchy)
            {
                foreach (var t in transform.Walk())
                {
                    foreach (var b in t.gameObject.components.OfType<MonoBehaviour>())
                    {
                        b.StopAllCoroutines();
                    }
                }
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = Add(new T());
            if (activeInHierarchy)
            {
                Engine.Wake(this);
            }
            return c;
        }

        T Add<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Matches the whole name only, whereas Unity's Find also takes a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        // The way a host fires a UI button's handler or an animation clip's event.
        public void SendMessage(string method) => Send(method);
        public void SendMessage(string method, object value) => Send(method, value);

        /// <summary>
        /// Throws when no component has the method, whereas Unity's SendMessage only logs an error.
        /// </summary>
        void Send(string method, params object[] args)
        {
            var receivers = components.OfType<MonoBehaviour>().Where(b => Engine.Method(b, method, args.Length) != null).ToList();
            if (receivers.Count == 0)
            {
                throw new MissingMethodException("SendMessage " + method + " has no receiver on " + name);
            }
            foreach (var b in receivers)
            {
                Engine.Call(b, method, args);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        internal Transform up_parent;
        internal List<Transform> children = new List<Transform>();
        internal float angle;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        // Setting it keeps the world position.
        public Transform parent
        {
            get => up_parent;
            set
            {
                var world = position;
                up_parent?.children.Remove(this);
                up_parent = value;
                value?.children.Add(this);
                position = world;
            }
        }
        public Vector3 position
        {
            // Adds only the parent's position, whereas Unity also applies the parents' rotation
            // and scale, so a child of a rotated or scaled parent lands elsewhere here.
            get => up_parent == null ? localPosition : up_parent.position + localPosition;
            set => localPosition = up_parent == null ? value : value - up_parent.position;
        }
        public Quaternion rotation
        {
            // Only the object's own z angle, whereas Unity's rotation includes the parents'
            // rotations. up below likewise ignores them.
            get => Quaternion.Euler(0f, 0f, angle);
            set => angle = value.eulerAngles.z;
        }
        public Vector3 up => new Vector3(-(float)Math.Sin(angle * Math.PI / 180), (float)Math.Cos(angle * Math.PI / 180), 0f);
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Direct children only, by exact name, whereas Unity's Transform.Find also takes a path.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        /// <summary>
        /// x and y are ignored, whereas Unity would rotate about those axes too.
        /// </summary>
        public void Rotate(float x, float y, float z) => angle += z;

        internal IEnumerable<Transform> Walk() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Walk()));
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();

        // Runs to the first yield at once.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine };
            routines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(Coroutine routine) => routine.done = true;
        public void StopAllCoroutines() => routines.ForEach(c => c.done = true);
        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal double resume;
        internal int frame;
        internal bool done;

        internal void Step()
        {
            done = done || !routine.MoveNext();
            resume = Engine.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
            frame = Engine.frame;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static double time;
        internal static int frame;

        // Starts afresh: no objects, time 0, nothing played or opened.
        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            touching.Clear();
            time = frame = 0;
            Input.down = Input.up = false;
            Application.hasQuit = false;
            AudioSource.played.Clear();
            AndroidJavaObject.started.Clear();
        }

        // One frame: Start, Update, coroutines, triggers, then the frame's destroys.
        public static void Frame(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            var live = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var b in live.Where(b => b.awoken && !b.started && b.enabled))
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine)
                {
                    b.StartCoroutine(routine);
                }
            }
            foreach (var b in live.Where(b => b.started && b.enabled && b.gameObject.activeInHierarchy))
            {
                Call(b, "Update");
            }
            foreach (var b in live)
            {
                foreach (var c in b.routines.ToList().Where(c => !c.done && c.frame < frame && c.resume <= time + 1e-6))
                {
                    c.Step();
                }
                b.routines.RemoveAll(c => c.done);
            }
            Triggers();
            Input.down = Input.up = false;
            foreach (var g in doomed.ToList())
            {
                g.transform.parent?.children.Remove(g.transform);
                foreach (var t in g.transform.Walk())
                {
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                    foreach (var c in t.gameObject.components)
                    {
                        c.destroyed = true;
                        (c as MonoBehaviour)?.StopAllCoroutines();
                    }
                }
            }
            doomed.Clear();
        }

        // Enabled circle colliders of active objects that begin to overlap in x and y.
        static void Triggers()
        {
            var colliders = Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Vector3 a = colliders[i].transform.position, b = colliders[j].transform.position;
                    var r = colliders[i].radius + colliders[j].radius;
                    if ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) < r * r)
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList())
            {
                if (Touchable(pair.Item1) && Touchable(pair.Item2))
                {
                    Enter(pair.Item1.gameObject, pair.Item2);
                    Enter(pair.Item2.gameObject, pair.Item1);
                }
            }
            touching = now;
        }

        static bool Touchable(Collider2D c) => c.enabled && c.gameObject.activeInHierarchy;

        static void Enter(GameObject g, Collider2D other)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
            {
                Call(b, "OnTriggerEnter2D", other);
            }
        }

        // Awake for each component that is now active in the hierarchy for the first time.
        internal static void Wake(GameObject g)
        {
            foreach (var t in g.transform.Walk().ToList())
            {
                foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.awoken && t.gameObject.activeInHierarchy)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
                }
            }
        }

        internal static MethodInfo Method(object target, string name, int count)
        {
            var key = (target.GetType(), name, count);
            if (!methods.TryGetValue(key, out var m))
            {
                m = methods[key] = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == count);
            }
            return m;
        }

        internal static object Call(object target, string name, params object[] args)
        {
            try
            {
                return Method(target, name, args.Length)?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }
    }
}

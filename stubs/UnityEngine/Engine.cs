// Stand-in for the Unity engine, which is not rebuilt here: objects, scripts, frames and coroutines,
// only as far as the game's scripts, the start in example/ and the tests call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // False when null or destroyed, as Unity's objects are.
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static void Destroy(Object obj, float t = 0f)
        {
            // A zero delay removes the object at once here, with its children and components;
            // Unity instead destroys it after the current Update loop.
            if (t <= 0f) Engine.Remove(obj);
            else Engine.Add(Engine.Later(t, () => Engine.Remove(obj)));
        }

        public static void DestroyObject(Object obj) => Destroy(obj);

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here: scripts get no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.Frame here, whereas Unity calls Awake inside
            // AddComponent on an active object.
            var c = new T { gameObject = this };
            // A RectTransform takes the place of the Transform.
            if (c is Transform t) { components.Remove(transform); transform = t; }
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Calls the method on each script of this object, as the physics and Unity's SendMessage do.
        public void SendMessage(string method, object value)
        {
            // A script without the method is skipped silently here; Unity's SendMessage by default
            // logs an error when no script receives it.
            foreach (var m in components.OfType<MonoBehaviour>().ToList()) m.Send(method, value);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        /// <summary>
        /// Only a direct child's name matches here; Unity's Find also takes paths such as "a/b".
        /// </summary>
        public Transform Find(string n) => children.Find(c => c.gameObject.name == n);

        public void DetachChildren()
        {
            foreach (var c in children.ToList()) c.parent = null;
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            rotation = Quaternion.Euler(Mathf.Deg(Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z))), Mathf.Deg(Math.Atan2(d.x, d.z)), 0f);
        }
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object message) => Console.WriteLine(message);

        public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, it = routine });

        public void StartCoroutine(string method) => StartCoroutine((IEnumerator)Send(method));

        public void Invoke(string method, float time) => Engine.Add(Engine.Later(time, () => { if (this) Send(method); }));

        internal object Send(string method, params object[] args)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(this, m.GetParameters().Length == 0 ? null : args);
        }
    }

    /// <summary>
    /// The host's side of the stand-in: the scene's objects and the frames that run them.
    /// </summary>
    public static class Engine
    {
        public const float FrameSeconds = 1f / 30f;
        public static List<GameObject> objects = new List<GameObject>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public float at;
        }

        static List<Routine> routines = new List<Routine>();

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameSeconds); i++) Frame();
        }

        // Awake for every new script, then Start, Update, the coroutines and Invokes that are due, LateUpdate.
        public static void Frame()
        {
            Time.deltaTime = FrameSeconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var m in Scripts().Where(m => !m.awoken)) { m.awoken = true; m.Send("Awake"); }
            foreach (var m in Scripts().Where(m => !m.started)) { m.started = true; m.Send("Start"); }
            foreach (var m in Scripts()) if (m.started && Live(m)) m.Send("Update");
            foreach (var r in routines.ToList())
            {
                if (r.owner != null && !Live(r.owner)) routines.Remove(r);
                else if (r.at <= Time.time) Step(r);
            }
            foreach (var m in Scripts()) if (m.started && Live(m)) m.Send("LateUpdate");
        }

        static List<MonoBehaviour> Scripts() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Live(MonoBehaviour m) => m && m.gameObject.activeInHierarchy;

        internal static void Add(IEnumerator it) => Step(new Routine { it = it });

        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.it.MoveNext()) return;
            r.at = Time.time + (r.it.Current is WaitForSeconds w ? w.seconds : 0f);
            routines.Add(r);
        }

        internal static IEnumerator Later(float t, Action action)
        {
            yield return new WaitForSeconds(t);
            action();
        }

        internal static void Remove(Object o)
        {
            o.destroyed = true;
            if (!(o is GameObject g)) return;
            foreach (var c in g.transform.children.ToList()) Remove(c.gameObject);
            foreach (var c in g.components) c.destroyed = true;
            g.transform.parent = null;
            objects.Remove(g);
        }

        internal static void Clear()
        {
            foreach (var g in objects.ToList()) Remove(g);
            routines.Clear();
        }
    }
}

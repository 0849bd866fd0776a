// Plain stand-in for the Unity engine: objects, components, their life cycle and frames; no physics, no rendering.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Calls OnDisable on the object's behaviours and takes it out at once.</summary>
        public static void Destroy(Object obj)
        {
            // Unity delays destruction to the end of the frame, calls OnDestroy, and also destroys
            // a single component; this stub removes the object at once, calls only OnDisable, and
            // passing a component throws on this cast.
            GameObject gameObject = (GameObject)obj;
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send("OnDisable");
            }
            gameObject.destroyed = true;
            GameObject.all.Remove(gameObject);
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed, kept;

        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        /// <summary>
        /// In Unity, changing activation calls OnEnable or OnDisable; this stub only sets the flag.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>Adds the component, then calls its Awake and OnEnable.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            (component as MonoBehaviour)?.Send("Awake");
            (component as MonoBehaviour)?.Send("OnEnable");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send(methodName, value);
            }
        }

        /// <summary>An active object by name, or null.</summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.activeSelf && g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this calls no OnEnable or OnDisable here, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        private readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        /// <summary>Runs the routine to its first yield, then once a frame after Update.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
        }

        public void StartCoroutine(string methodName, object value) => StartCoroutine((IEnumerator)Send(methodName, value));

        /// <summary>Calls the method of that name, if the script has one and its object is active.</summary>
        internal object Send(string methodName, params object[] args)
        {
            if (!gameObject.activeSelf || gameObject.destroyed)
            {
                return null;
            }
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(this, args);
        }

        internal void Resume()
        {
            foreach (IEnumerator routine in coroutines.ToList())
            {
                if (gameObject.destroyed)
                {
                    return;
                }
                if (routine.Current is WaitForSeconds wait && (wait.seconds -= Time.deltaTime) > 0f)
                {
                    continue;
                }
                if (!routine.MoveNext())
                {
                    coroutines.Remove(routine);
                }
            }
        }
    }

    /// <summary>The host's side of the stand-in: it runs the frames.</summary>
    public static class Engine
    {
        /// <summary>One frame of 1/60 s: Start where due, Update, then coroutines.</summary>
        public static void Frame()
        {
            // Each frame here is exactly one sixtieth of a second times the time scale; in Unity
            // deltaTime is read-only and measures the real frame.
            Time.deltaTime = Time.timeScale / 60f;
            foreach (MonoBehaviour behaviour in Live().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (MonoBehaviour behaviour in Live())
            {
                behaviour.Send("Update");
            }
            foreach (MonoBehaviour behaviour in Live())
            {
                behaviour.Resume();
            }
        }

        private static List<MonoBehaviour> Live() =>
            GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime;
    }

    /// <summary>Waits that many seconds of scaled time.</summary>
    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

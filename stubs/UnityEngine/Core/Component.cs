// Stand-in for the Unity engine (UnityEngine): plain, in-process; not the real engine.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    (this as MonoBehaviour)?.Sync();
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal const int AWAKE = 0, ON_ENABLE = 1, ON_DISABLE = 2, START = 3, UPDATE = 4, FIXED_UPDATE = 5, LATE_UPDATE = 6, ON_DESTROY = 7;
        static readonly string[] messages = { "Awake", "OnEnable", "OnDisable", "Start", "Update", "FixedUpdate", "LateUpdate", "OnDestroy" };
        static readonly Dictionary<System.Type, MethodInfo[]> messageCache = new Dictionary<System.Type, MethodInfo[]>();
        static readonly Dictionary<(System.Type, string, bool), MethodInfo> methodCache = new Dictionary<(System.Type, string, bool), MethodInfo>();

        internal readonly MethodInfo[] msgs;
        internal bool awoken, running, started, sleeping;

        public MonoBehaviour()
        {
            System.Type type = GetType();
            if (!messageCache.TryGetValue(type, out msgs))
            {
                messageCache[type] = msgs = System.Array.ConvertAll(messages, m => Find(type, m, false));
            }
        }

        // The script's own instance method of that name (any visibility; no parameter, or one if allowed).
        internal static MethodInfo Find(System.Type type, string name, bool oneParameter)
        {
            var key = (type, name, oneParameter);
            if (methodCache.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (System.Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = System.Array.Find(t.GetMethods(flags), m => m.Name == name && !m.IsGenericMethodDefinition
                    && m.GetParameters().Length <= (oneParameter ? 1 : 0));
            }
            return methodCache[key] = found;
        }

        // Calls a script method; an exception is logged and the frame goes on, as in Unity.
        internal void Send(MethodInfo method, object[] args = null)
        {
            try
            {
                // Any message whose method returns IEnumerator, Update included, is run as a
                // coroutine here. Unity accepts that only for some messages such as Start, and
                // reports an error for Update.
                if (method?.Invoke(this, args) is IEnumerator routine)
                {
                    StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        // Awake once when first active; OnEnable/OnDisable when "active and enabled" changes;
        // deactivation stops coroutines and invokes.
        internal void Sync()
        {
            if (sleeping || destroyed)
            {
                return;
            }
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Send(msgs[AWAKE]);
                active = gameObject.activeInHierarchy;
            }
            if (!active)
            {
                Host.Stop(this);
            }
            if (running != (active && on && !destroyed))
            {
                running = !running;
                Send(msgs[running ? ON_ENABLE : ON_DISABLE]);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Host.Run(this, routine);
        }

        // A timer is a coroutine: scaled time, and it stops when the object is deactivated.
        public void Invoke(string methodName, float time) => Host.Run(this, Delay(Find(GetType(), methodName, false), time));

        IEnumerator Delay(MethodInfo method, float time)
        {
            yield return new WaitForSeconds(time);
            // A name that matched no method leaves method null, and nothing happens here, whereas
            // Unity logs that the invoked method couldn't be called.
            Send(method);
        }

        public static void print(object message) => Debug.Log(message);
    }
}

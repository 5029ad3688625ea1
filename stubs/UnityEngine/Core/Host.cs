// Stand-in for the Unity engine (UnityEngine): plain, in-process; not the real engine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // The host's hooks (not Unity API): plays frames in Unity's order and resets the world.
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> sleeping = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        internal static int defer;
        static float fixedTime;

        public static void Frame(float deltaTime = 1f / 60f)
        {
            SceneManagement.SceneManager.LoadPending();
            Time.unscaledDeltaTime = deltaTime;
            Time.time += Time.deltaTime = deltaTime * Time.timeScale;
            Time.realtimeSinceStartup += deltaTime;
            Time.frameCount++;
            Input.NextFrame();
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                // A script destroyed before its first frame (e.g. in Awake) gets no Start.
                if (b.running && !b.started && !doomed.Exists(d => d.due <= Time.time && (d.obj == b || d.obj == b.gameObject)))
                {
                    b.started = true;
                    b.Send(b.msgs[MonoBehaviour.START]);
                }
            }
            float frameDelta = Time.deltaTime;
            // Inside FixedUpdate only deltaTime switches to the fixed step, and Time.time keeps
            // the frame's value, whereas Unity reports the fixed-step clock there.
            Time.deltaTime = Time.fixedDeltaTime;
            fixedTime += frameDelta;
            // At most eight fixed steps run per frame, and the modulo below drops any backlog
            // beyond them. Unity instead bounds catch-up through Time.maximumDeltaTime.
            for (int steps = 0; fixedTime >= Time.fixedDeltaTime && steps < 8; steps++)
            {
                fixedTime -= Time.fixedDeltaTime;
                Each(MonoBehaviour.FIXED_UPDATE);
                if (Physics2D.autoSimulation)
                {
                    Physics2D.Simulate(Time.fixedDeltaTime);
                }
            }
            fixedTime %= Time.fixedDeltaTime;
            Time.deltaTime = frameDelta;
            Each(MonoBehaviour.UPDATE);
            Resume(false);
            Each(MonoBehaviour.LATE_UPDATE);
            Resume(true);
            for (int i = 0; i < doomed.Count; i++)
            {
                if (doomed[i].due <= Time.time)
                {
                    Object obj = doomed[i].obj;
                    doomed.RemoveAt(i--);
                    Kill(obj);
                }
            }
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            routines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        // Destroys every object at once without calling scripts; scene registrations stay.
        public static void Reset()
        {
            objects.ForEach(g => g.components.ForEach(c => c.destroyed = g.destroyed = true));
            objects.Clear();
            behaviours.Clear();
            sleeping.Clear();
            routines.Clear();
            doomed.Clear();
            defer = 0;
            fixedTime = 0f;
            SceneManagement.SceneManager.pending = -1;
            Time.deltaTime = Time.unscaledDeltaTime = Time.time = Time.realtimeSinceStartup = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Physics2D.autoSimulation = true;
            Input.Reset();
        }

        static void Each(int message)
        {
            for (int i = 0, n = behaviours.Count; i < n; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.running && b.started && b.msgs[message] != null)
                {
                    b.Send(b.msgs[message]);
                }
            }
        }

        // Wakes, in creation order, what was made while waking was held back (scene build, Instantiate).
        internal static void Wake()
        {
            if (--defer > 0)
            {
                return;
            }
            MonoBehaviour[] woken = sleeping.ToArray();
            sleeping.Clear();
            System.Array.ForEach(woken, b => b.sleeping = false);
            System.Array.ForEach(woken, b => b.Sync());
        }

        // OnDisable and OnDestroy, then gone; a GameObject takes its children with it.
        internal static void Kill(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            // Destroying a Transform falls through both branches and does nothing here, where
            // Unity reports an error.
            if (obj is GameObject g)
            {
                KillTree(g);
                g.transform.parentT?.children.Remove(g.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                Farewell(c);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        static void KillTree(GameObject g)
        {
            for (int i = 0; i < g.components.Count; i++)
            {
                Farewell(g.components[i]);
            }
            for (int i = 0; i < g.transform.children.Count; i++)
            {
                KillTree(g.transform.children[i].gameObject);
            }
            g.components.ForEach(c => c.destroyed = g.destroyed = true);
        }

        static void Farewell(Component c)
        {
            if (c is MonoBehaviour m && m.running)
            {
                m.running = false;
                m.Send(m.msgs[MonoBehaviour.ON_DISABLE]);
            }
            if (c is MonoBehaviour d && d.awoken)
            {
                d.Send(d.msgs[MonoBehaviour.ON_DESTROY]);
            }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            routines.Add(c);
            c.Step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner) => routines.ForEach(c => c.done |= ReferenceEquals(c.owner, owner));

        static void Resume(bool endOfFrame)
        {
            for (int i = 0, n = routines.Count; i < n; i++)
            {
                if (!routines[i].done && !routines[i].owner.destroyed && routines[i].Ready(endOfFrame))
                {
                    routines[i].Step();
                }
            }
        }
    }

    // Simulated: unscaled time is what Host.Frame is given, not the wall clock.
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    // A running coroutine (Invoke timers are ones too); nested IEnumerators run on its stack.
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal bool done;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        int frame;
        float due;

        // Yield null and WaitForSeconds (scaled) resume after Update from the next frame on;
        // WaitForEndOfFrame after LateUpdate; a Coroutine when it is over.
        internal bool Ready(bool endOfFrame)
        {
            if (waitingOn is WaitForEndOfFrame || endOfFrame)
            {
                return waitingOn is WaitForEndOfFrame && endOfFrame;
            }
            return waitingOn is Coroutine other ? other.done : frame < Time.frameCount && Time.time >= due;
        }

        internal void Step()
        {
            try
            {
                while (stack.Count > 0)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                    }
                    else if (top.Current is IEnumerator nested)
                    {
                        stack.Push(nested);
                    }
                    else
                    {
                        waitingOn = top.Current;
                        frame = Time.frameCount;
                        due = Time.time + (waitingOn is WaitForSeconds w ? w.seconds : 0f);
                        return;
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }
            done = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<(string name, System.Action build)> scenes = new List<(string, System.Action)>();
        internal static int pending = -1;

        // Host hook: registers a scene builder; its build index is its order of registration.
        public static void AddScene(string name, System.Action build)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i < 0)
            {
                scenes.Add((name, build));
            }
            else
            {
                scenes[i] = (name, build);
            }
        }

        // Applied at the start of the next Host.Frame.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
        /// <summary>
        /// An unregistered name sets pending to -1, so the call is silently ignored, whereas Unity
        /// logs an error that the scene couldn't be loaded.
        /// </summary>
        public static void LoadScene(string sceneName) => pending = scenes.FindIndex(s => s.name == sceneName);

        // Destroys what DontDestroyOnLoad does not keep, then builds; the new scene wakes when built.
        internal static void LoadPending()
        {
            if (pending < 0)
            {
                return;
            }
            int index = pending;
            pending = -1;
            foreach (GameObject g in Host.objects.ToArray())
            {
                if (!g.keep && g.transform.parentT == null)
                {
                    Host.Kill(g);
                }
            }
            Host.defer++;
            scenes[index].build();
            Host.Wake();
        }
    }
}

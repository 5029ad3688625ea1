// Stand-in for the Unity engine (UnityEngine): plain, in-process; not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, keep;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            Attach(transform = new Transform());
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(System.Type type)
        {
            var c = (Component)System.Activator.CreateInstance(type, true);
            // Any Transform type replaces the current Transform, so adding a plain Transform to an
            // object that already has one swaps it here, where Unity refuses with an error.
            if (c is Transform t)
            {
                // A RectTransform takes the place of the Transform.
                Transform old = transform;
                t.gameObject = this;
                t.localPosition = old.localPosition;
                t.localRotation = old.localRotation;
                t.localScale = old.localScale;
                if ((t.parentT = old.parentT) != null)
                {
                    t.parentT.children[t.parentT.children.IndexOf(old)] = t;
                }
                t.children.AddRange(old.children);
                t.children.ForEach(ch => ch.parentT = t);
                components[0] = transform = t;
                old.destroyed = true;
                return t;
            }
            Attach(c);
            return c;
        }

        // A script wakes at once on an active object, or later when waking is held back.
        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                Host.behaviours.Add(m);
                if (Host.defer > 0)
                {
                    m.sleeping = true;
                    Host.sleeping.Add(m);
                }
                else
                {
                    m.Sync();
                }
            }
        }

        public T GetComponent<T>() => components.Find(c => c is T) is T t ? t : default(T);

        public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

        // Depth first, this object included, active objects only.
        public T GetComponentInChildren<T>()
        {
            T found = activeInHierarchy ? GetComponent<T>() : default(T);
            for (int i = 0; found == null && activeInHierarchy && i < transform.children.Count; i++)
            {
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public void SetActive(bool value)
        {
            if (self != value)
            {
                self = value;
                Refresh();
            }
        }

        // Brings the life cycle of this object and its children in line with their active state.
        internal void Refresh()
        {
            for (int i = 0; i < components.Count; i++)
            {
                (components[i] as MonoBehaviour)?.Sync();
            }
            for (int i = 0; i < transform.children.Count; i++)
            {
                transform.children[i].gameObject.Refresh();
            }
        }

        // Calls the method (any visibility, 0 or 1 parameter) on every enabled script of this active object.
        public void SendMessage(string methodName, object value = null)
        {
            for (int i = 0; activeInHierarchy && i < components.Count; i++)
            {
                // Disabled scripts are skipped, and a message nobody handles passes silently.
                // Unity's SendMessage also reaches disabled scripts and, by default, logs an error
                // when no receiver is found.
                if (components[i] is MonoBehaviour m && m.enabled)
                {
                    var method = MonoBehaviour.Find(m.GetType(), methodName, true);
                    m.Send(method, method?.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
        }
    }
}

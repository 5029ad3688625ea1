// Stand-in for the Unity engine (UnityEngine): plain, in-process; not the real engine.
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object => Cloner.Make(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Make(original, parent);

        // Takes effect at the end of the frame (or t seconds of scaled time later).
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!ReferenceEquals(obj, null))
            {
                Host.doomed.Add((obj, Time.time + t));
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = target is GameObject g ? g.transform : ((Component)target).transform;
            while (t.parentT != null)
            {
                t = t.parentT;
            }
            t.gameObject.keep = true;
        }

        // Live components of type T on objects active in the hierarchy, in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

        // Unity's null: a destroyed object equals null.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
    }
}

// Stand-in for the Unity engine (UnityEngine): plain, in-process; not the real engine.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Instantiate's deep copy: references into the original are remapped to the copy.
    static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<System.Type, FieldInfo[]> fieldCache = new Dictionary<System.Type, FieldInfo[]>();

        internal static T Make<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Host.defer++;
            GameObject root = Copy(source, map);
            root.name = source.name + "(Clone)";
            root.transform.SetParent(parent, false);
            if (parent == null)
            {
                root.transform.localPosition = source.transform.position;
                root.transform.localRotation = source.transform.rotation;
            }
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    foreach (FieldInfo f in Fields(pair.Key.GetType()))
                    {
                        f.SetValue(pair.Value, Value(f.GetValue(pair.Key), map));
                    }
                }
            }
            Host.Wake();
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, self = source.self };
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component copy = c != source.transform ? go.AddComponent(c.GetType())
                    : c is RectTransform ? go.AddComponent<RectTransform>() : go.transform;
                map[c] = copy;
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).on = b.on;
                }
            }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        // Serialized fields: public or [SerializeField] in scripts, all in engine stand-ins; never
        // [NonSerialized], readonly, or System collections other than List<T>.
        static FieldInfo[] Fields(System.Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached))
            {
                return cached;
            }
            var fields = new List<FieldInfo>();
            for (System.Type t = type; t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    System.Type ft = f.FieldType;
                    bool otherCollection = ft.IsGenericType && ft.Namespace == "System.Collections.Generic" && ft.GetGenericTypeDefinition() != typeof(List<>);
                    if (!f.IsInitOnly && !f.IsDefined(typeof(System.NonSerializedAttribute), false) && !otherCollection
                        && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        fields.Add(f);
                    }
                }
            }
            return fieldCache[type] = fields.ToArray();
        }

        static object Value(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (map.TryGetValue(v, out object mapped))
            {
                return mapped;
            }
            System.Type t = v.GetType();
            if (v is Object)
            {
                return v;
            }
            // Delegate fields are copied here with their targets remapped to the clone. Real Unity
            // does not serialize delegates, so its clone keeps only the field's initial value.
            if (v is System.Delegate d)
            {
                System.Delegate result = null;
                foreach (System.Delegate one in d.GetInvocationList())
                {
                    object target = Value(one.Target, map);
                    result = System.Delegate.Combine(result, target == one.Target ? one : System.Delegate.CreateDelegate(one.GetType(), target, one.Method));
                }
                return result;
            }
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)(t.IsArray ? ((System.Array)v).Clone() : System.Activator.CreateInstance(t, v));
                for (int i = 0; i < copy.Count; i++)
                {
                    copy[i] = Value(copy[i], map);
                }
                return copy;
            }
            if (t.IsDefined(typeof(CompilerGeneratedAttribute), false))
            {
                // A lambda's closure: copied only when it holds something of the original.
                object closure = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = closure;
                bool changed = false;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    object x = f.GetValue(v);
                    object y = x is Object || x is System.Delegate || (x != null && x.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false)) ? Value(x, map) : x;
                    f.SetValue(closure, y);
                    changed |= y != x;
                }
                map[v] = changed ? closure : v;
                return map[v];
            }
            if (t.IsDefined(typeof(System.SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
            {
                // A [Serializable] object reached twice is copied only once here, so shared
                // references stay shared. Unity's serializer, without SerializeReference, gives
                // each field its own copy. It also turns a null field of such a class into a new
                // instance, which this stub leaves null.
                object copy = map[v] = System.Activator.CreateInstance(t, true);
                foreach (FieldInfo f in Fields(t))
                {
                    f.SetValue(copy, Value(f.GetValue(v), map));
                }
                return copy;
            }
            // Any other reference, such as an instance of a class without [Serializable], is
            // shared with the original here. In Unity such a field is not serialized, and the
            // clone keeps its initial value.
            return v;
        }
    }
}

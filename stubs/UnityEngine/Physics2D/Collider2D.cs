// Stand-in for the Unity engine (UnityEngine): plain, in-process 2D physics; not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box or a circle at the transform's position, sized by its lossyScale
    /// (rotation ignored). Registers itself when created; drops out once destroyed.
    /// </summary>
    public class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> all = new List<Collider2D>();
        static int lastId;
        internal readonly int id = ++lastId;
        internal Rigidbody2D body;
        internal Vector2 center;
        internal Vector2 extent;
        internal bool round;
        internal int layerBit;

        public Vector2 offset;

        public Collider2D()
        {
            all.Add(this);
        }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D b = t.GetComponent<Rigidbody2D>();
                    if (b != null)
                    {
                        return b;
                    }
                }
                return null;
            }
        }

        internal bool IsLive()
        {
            return this != null && gameObject != null && enabled && gameObject.activeInHierarchy;
        }

        internal void Refresh()
        {
            Vector3 p = transform.position;
            Vector3 s = transform.lossyScale;
            center = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            extent = Extent(Mathf.Abs(s.x), Mathf.Abs(s.y));
            layerBit = 1 << gameObject.layer;
        }

        internal virtual Vector2 Extent(float sx, float sy)
        {
            return Vector2.zero;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 Extent(float sx, float sy)
        {
            return new Vector2(size.x * sx * 0.5f, size.y * sy * 0.5f);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public CircleCollider2D()
        {
            round = true;
        }

        internal override Vector2 Extent(float sx, float sy)
        {
            float r = radius * Mathf.Max(sx, sy);
            return new Vector2(r, r);
        }
    }
}

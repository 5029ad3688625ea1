// Stand-in for the Unity engine (UnityEngine): plain, in-process 2D physics; not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    /// <summary>
    /// A body without gravity: dynamic bodies move by velocity and bounce, kinematic bodies move to
    /// their MovePosition target in the next physics step.
    /// </summary>
    public class Rigidbody2D : Component
    {
        internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();
        internal readonly List<Collider2D> colliders = new List<Collider2D>();
        [System.NonSerialized]
        internal Vector2 target;
        [System.NonSerialized]
        internal bool hasTarget;

        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        // Not copied by Instantiate, as in Unity.
        [System.NonSerialized]
        public Vector2 velocity;

        public Rigidbody2D()
        {
            all.Add(this);
        }

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public void MovePosition(Vector2 position)
        {
            target = position;
            hasTarget = true;
        }

        internal void Shift(float x, float y)
        {
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + x, p.y + y, p.z);
            foreach (Collider2D c in colliders)
            {
                c.center = new Vector2(c.center.x + x, c.center.y + y);
            }
        }
    }
}

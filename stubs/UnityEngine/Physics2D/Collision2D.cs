// Stand-in for the Unity engine (UnityEngine): plain, in-process 2D physics; not the real engine.

namespace UnityEngine
{
    /// <summary>
    /// The other side of a contact, as Unity gives it: gameObject and transform are those of the
    /// other's body when it has one, else of its collider.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; private set; }
        public Rigidbody2D rigidbody { get; private set; }

        internal Collision2D(Collider2D other)
        {
            collider = other;
            rigidbody = other.body;
        }

        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    /// <summary>A raycast result; collider is null when nothing was hit.</summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }
}

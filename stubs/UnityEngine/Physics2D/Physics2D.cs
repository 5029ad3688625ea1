// Stand-in for the Unity engine (UnityEngine): plain, in-process 2D physics; not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Plain 2D physics without gravity or friction. Each step kinematic bodies move to their
    /// MovePosition target and touch static colliders; dynamic bodies move by velocity in substeps
    /// no longer than their smallest collider half-size, are pushed out of what they overlap and
    /// bounce (bounciness 1). Contacts send OnCollisionEnter2D on their first step and
    /// OnCollisionStay2D after, to both objects.
    /// </summary>
    public static class Physics2D
    {
        public static bool autoSimulation = true;

        static readonly int[] ignoreMasks = new int[32];
        static readonly List<Collider2D> live = new List<Collider2D>();
        static readonly List<Collider2D> near = new List<Collider2D>();
        static readonly List<Collider2D> pairs = new List<Collider2D>();
        static HashSet<long> touching = new HashSet<long>();
        static HashSet<long> nowTouching = new HashSet<long>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                ignoreMasks[layer1] |= 1 << layer2;
                ignoreMasks[layer2] |= 1 << layer1;
            }
            else
            {
                ignoreMasks[layer1] &= ~(1 << layer2);
                ignoreMasks[layer2] &= ~(1 << layer1);
            }
        }

        public static void Simulate(float step)
        {
            Collider2D.all.RemoveAll(c => c == null || c.gameObject == null);
            Rigidbody2D.all.RemoveAll(b => b == null || b.gameObject == null);
            live.Clear();
            pairs.Clear();
            nowTouching.Clear();
            foreach (Rigidbody2D b in Rigidbody2D.all)
            {
                b.colliders.Clear();
            }
            foreach (Collider2D c in Collider2D.all)
            {
                if (c.IsLive())
                {
                    c.body = c.attachedRigidbody;
                    c.Refresh();
                    live.Add(c);
                    if (c.body != null)
                    {
                        c.body.colliders.Add(c);
                    }
                }
            }

            foreach (Rigidbody2D b in Rigidbody2D.all)
            {
                if (b.bodyType == RigidbodyType2D.Kinematic && b.gameObject.activeInHierarchy)
                {
                    Vector3 p = b.transform.position;
                    if (b.hasTarget)
                    {
                        b.Shift(b.target.x - p.x, b.target.y - p.y);
                    }
                    else
                    {
                        b.Shift(b.velocity.x * step, b.velocity.y * step);
                    }
                    // Here a kinematic body gets contact messages with static colliders. In Unity,
                    // unless useFullKinematicContacts is set, a kinematic body makes contacts only
                    // with dynamic bodies, so none would be sent for these.
                    TouchAll(b, live, true);
                }
                b.hasTarget = false;
            }

            foreach (Rigidbody2D b in Rigidbody2D.all)
            {
                if (b.bodyType != RigidbodyType2D.Dynamic || !b.gameObject.activeInHierarchy)
                {
                    continue;
                }
                float reach = float.MaxValue;
                foreach (Collider2D c in b.colliders)
                {
                    reach = Mathf.Min(reach, Mathf.Min(c.extent.x, c.extent.y));
                }
                float travel = b.velocity.magnitude * step;
                int n = reach > 0f && reach < float.MaxValue ? (int)(travel / reach) + 1 : 1;
                // Only colliders within this step's reach are tested in the substeps.
                near.Clear();
                foreach (Collider2D a in b.colliders)
                {
                    foreach (Collider2D o in live)
                    {
                        if (Mathf.Abs(a.center.x - o.center.x) < a.extent.x + o.extent.x + travel + reach
                            && Mathf.Abs(a.center.y - o.center.y) < a.extent.y + o.extent.y + travel + reach)
                        {
                            near.Add(o);
                        }
                    }
                }
                for (int i = 0; i < n; i++)
                {
                    b.Shift(b.velocity.x * step / n, b.velocity.y * step / n);
                    TouchAll(b, near, false);
                }
            }

            for (int i = 0; i < pairs.Count; i += 2)
            {
                Collider2D a = pairs[i];
                Collider2D o = pairs[i + 1];
                string message = touching.Contains(Key(a, o)) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                a.gameObject.SendMessage(message, new Collision2D(o));
                o.gameObject.SendMessage(message, new Collision2D(a));
            }
            // Pairs that stopped touching just drop out of the set, and no OnCollisionExit2D is
            // ever sent. Unity sends OnCollisionExit2D to both objects when a contact ends.
            HashSet<long> was = touching;
            touching = nowTouching;
            nowTouching = was;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float len = direction.magnitude;
            if (len == 0f)
            {
                return hit;
            }
            float dx = direction.x / len;
            float dy = direction.y / len;
            float best = distance;
            foreach (Collider2D c in Collider2D.all)
            {
                if (!c.IsLive() || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                c.Refresh();
                float t;
                if (RayHit(c, origin.x - c.center.x, origin.y - c.center.y, dx, dy, out t) && t <= best)
                {
                    best = t;
                    hit.collider = c;
                    hit.distance = t;
                    hit.point = new Vector2(origin.x + dx * t, origin.y + dy * t);
                }
            }
            return hit;
        }

        // Tests the colliders of body b against the others: a kinematic body only against static
        // colliders, a dynamic one against every collider not on itself.
        static void TouchAll(Rigidbody2D b, List<Collider2D> others, bool kinematic)
        {
            foreach (Collider2D a in b.colliders)
            {
                int ignored = ignoreMasks[a.gameObject.layer];
                foreach (Collider2D o in others)
                {
                    if ((ignored & o.layerBit) != 0 || ReferenceEquals(o.body, b) || (kinematic && !ReferenceEquals(o.body, null)))
                    {
                        continue;
                    }
                    float nx, ny, depth;
                    if (!Overlap(a, o, out nx, out ny, out depth))
                    {
                        continue;
                    }
                    if (!kinematic)
                    {
                        b.Shift(nx * depth, ny * depth);
                        // Bounce reflects the velocity in full. Unity, with no physics material
                        // set, uses bounciness 0 and friction 0.4, so there the body would not
                        // rebound.
                        Bounce(b, nx, ny);
                        // Another dynamic body only has its velocity reflected about the opposite
                        // normal. It is not moved, and mass plays no part, whereas Unity resolves
                        // such a contact with impulses weighted by both bodies' masses.
                        if (o.body != null && o.body.bodyType == RigidbodyType2D.Dynamic)
                        {
                            Bounce(o.body, -nx, -ny);
                        }
                    }
                    if (nowTouching.Add(Key(a, o)))
                    {
                        pairs.Add(a);
                        pairs.Add(o);
                    }
                }
            }
        }

        static long Key(Collider2D a, Collider2D b)
        {
            return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
        }

        // Reflects the velocity about the normal when it points into the contact.
        static void Bounce(Rigidbody2D b, float nx, float ny)
        {
            float vn = b.velocity.x * nx + b.velocity.y * ny;
            if (vn < 0f)
            {
                b.velocity = new Vector2(b.velocity.x - 2f * vn * nx, b.velocity.y - 2f * vn * ny);
            }
        }

        // The normal (nx, ny) and depth by which a must move to leave o.
        static bool Overlap(Collider2D a, Collider2D o, out float nx, out float ny, out float depth)
        {
            float dx = a.center.x - o.center.x;
            float dy = a.center.y - o.center.y;
            if (a.round && o.round)
            {
                float d = Mathf.Sqrt(dx * dx + dy * dy);
                depth = a.extent.x + o.extent.x - d;
                nx = d > 0f ? dx / d : 0f;
                ny = d > 0f ? dy / d : 1f;
                return depth > 0f;
            }
            if (a.round || o.round)
            {
                Collider2D circle = a.round ? a : o;
                Collider2D box = a.round ? o : a;
                float sign = a.round ? 1f : -1f;
                bool hit = CircleBox(dx * sign, dy * sign, circle.extent.x, box.extent, out nx, out ny, out depth);
                nx *= sign;
                ny *= sign;
                return hit;
            }
            float px = a.extent.x + o.extent.x - Mathf.Abs(dx);
            float py = a.extent.y + o.extent.y - Mathf.Abs(dy);
            return Shallowest(dx, dy, px, py, out nx, out ny, out depth);
        }

        // (dx, dy) is the circle's centre relative to the box's centre.
        static bool CircleBox(float dx, float dy, float r, Vector2 h, out float nx, out float ny, out float depth)
        {
            float ex = dx - Mathf.Clamp(dx, -h.x, h.x);
            float ey = dy - Mathf.Clamp(dy, -h.y, h.y);
            if (ex != 0f || ey != 0f)
            {
                float d = Mathf.Sqrt(ex * ex + ey * ey);
                nx = ex / d;
                ny = ey / d;
                depth = r - d;
                return depth > 0f;
            }
            return Shallowest(dx, dy, h.x - Mathf.Abs(dx) + r, h.y - Mathf.Abs(dy) + r, out nx, out ny, out depth);
        }

        static bool Shallowest(float dx, float dy, float px, float py, out float nx, out float ny, out float depth)
        {
            nx = 0f;
            ny = 0f;
            if (px < py)
            {
                nx = dx < 0f ? -1f : 1f;
                depth = px;
            }
            else
            {
                ny = dy < 0f ? -1f : 1f;
                depth = py;
            }
            return px > 0f && py > 0f;
        }

        // Distance t along the unit direction (dx, dy) from (ox, oy), given relative to the
        // collider's centre, to where the ray enters it; 0 when it starts inside.
        static bool RayHit(Collider2D c, float ox, float oy, float dx, float dy, out float t)
        {
            if (c.round)
            {
                float r = c.extent.x;
                float b = ox * dx + oy * dy;
                float k = ox * ox + oy * oy - r * r;
                float disc = b * b - k;
                t = Mathf.Max(0f, -b - Mathf.Sqrt(Mathf.Max(0f, disc)));
                return disc >= 0f && (k <= 0f || b < 0f);
            }
            float near = 0f;
            float far = float.MaxValue;
            bool hit = Slab(ox, dx, c.extent.x, ref near, ref far) && Slab(oy, dy, c.extent.y, ref near, ref far);
            t = near;
            return hit;
        }

        static bool Slab(float o, float d, float h, ref float near, ref float far)
        {
            if (d == 0f)
            {
                return Mathf.Abs(o) <= h;
            }
            float t1 = (-h - o) / d;
            float t2 = (h - o) / d;
            near = Mathf.Max(near, Mathf.Min(t1, t2));
            far = Mathf.Min(far, Mathf.Max(t1, t2));
            return near <= far;
        }
    }
}

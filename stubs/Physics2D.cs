// Stands in for the Unity engine: 2D colliders, queries and contacts, and layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// The layer names, filled by the scenes as the engine's Tags and Layers settings are.
        /// </summary>
        public static readonly string[] names = new string[32];
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Vector2 centre => transform.position;

        internal abstract bool Overlaps(Vector2 point, float radius);

        /// <summary>
        /// How far along the ray (direction of length 1) it enters, 0 from inside, -1 for a miss.
        /// </summary>
        internal abstract float Enter(Vector2 origin, Vector2 direction);
    }

    /// <summary>
    /// Axis-aligned, its size times its scale.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 half
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
            }
        }

        internal override bool Overlaps(Vector2 point, float radius)
        {
            Vector2 c = centre, h = half;
            float dx = Math.Max(Math.Abs(point.x - c.x) - h.x, 0), dy = Math.Max(Math.Abs(point.y - c.y) - h.y, 0);
            return dx * dx + dy * dy <= radius * radius;
        }

        internal override float Enter(Vector2 origin, Vector2 direction)
        {
            Vector2 c = centre, h = half;
            float near = 0, far = float.MaxValue;
            return Slab(origin.x, direction.x, c.x - h.x, c.x + h.x, ref near, ref far)
                && Slab(origin.y, direction.y, c.y - h.y, c.y + h.y, ref near, ref far) ? near : -1;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-7f)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    /// <summary>
    /// Its radius times its scale.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float worldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
        }

        internal override bool Overlaps(Vector2 point, float r) => Vector2.Distance(point, centre) <= worldRadius + r;

        internal override float Enter(Vector2 origin, Vector2 direction)
        {
            Vector2 m = origin - centre;
            float r = worldRadius, b = m.x * direction.x + m.y * direction.y, c = m.x * m.x + m.y * m.y - r * r;
            if (c <= 0)
            {
                return 0;
            }
            float discriminant = b * b - c;
            return b > 0 || discriminant < 0 ? -1 : -b - (float)Math.Sqrt(discriminant);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>
    /// Queries look at the colliders of active objects, triggers too.
    /// </summary>
    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static bool Seen(Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0 && c.enabled && c.gameObject.activeInHierarchy;

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => OverlapCircleAll(point, radius, -1);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Engine.colliders.FindAll(c => Seen(c, layerMask) && c.Overlaps(point, radius)).ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            Vector2 unit = direction.normalized;
            foreach (Collider2D c in Engine.colliders)
            {
                float along = Seen(c, layerMask) ? c.Enter(origin, unit) : -1;
                if (along >= 0 && along <= distance)
                {
                    distance = along;
                    hit.collider = c;
                    hit.point = origin + unit * along;
                }
            }
            return hit;
        }

        /// <summary>
        /// Overlapping non-trigger colliders are in contact: both sides get OnCollisionEnter2D, then
        /// OnCollisionStay2D each frame, and OnCollisionExit2D when they part.
        /// </summary>
        internal static void Contacts()
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Any two non-trigger colliders get contact messages here, with no Rigidbody2D needed
            // and every layer pair included. Unity needs a Rigidbody2D on one side and honors the
            // layer collision matrix.
            List<Collider2D> solid = Engine.colliders.FindAll(c => !c.isTrigger && Seen(c, -1));
            for (int i = 0; i < solid.Count; i++)
            {
                for (int j = i + 1; j < solid.Count; j++)
                {
                    if (solid[i].gameObject != solid[j].gameObject && Touch(solid[i], solid[j]))
                    {
                        now.Add((solid[i], solid[j]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                Tell(a, b, touching.Contains((a, b)) ? "OnCollisionStay2D" : "OnCollisionEnter2D");
            }
            touching.ExceptWith(now);
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                if (a && b)
                {
                    Tell(a, b, "OnCollisionExit2D");
                }
            }
            touching = now;
        }

        static bool Touch(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D circle)
            {
                return b.Overlaps(circle.centre, circle.worldRadius);
            }
            if (b is CircleCollider2D other)
            {
                return a.Overlaps(other.centre, other.worldRadius);
            }
            Vector2 d = a.centre - b.centre, ha = ((BoxCollider2D)a).half, hb = ((BoxCollider2D)b).half;
            return Math.Abs(d.x) < ha.x + hb.x && Math.Abs(d.y) < ha.y + hb.y;
        }

        static void Tell(Collider2D a, Collider2D b, string message)
        {
            Engine.Send(a.gameObject, message, new Collision2D { gameObject = b.gameObject });
            Engine.Send(b.gameObject, message, new Collision2D { gameObject = a.gameObject });
        }
    }
}

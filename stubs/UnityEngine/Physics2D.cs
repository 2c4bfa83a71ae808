// Part of the plain stand-in for the Unity engine: bodies, box colliders and the 2D queries (no contact solver).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;

        /// <summary>The mass is 1: an impulse adds the force, a force adds force * fixedDeltaTime.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
        }

        /// <summary>One physics step: gravity, then movement on each axis that isn't frozen.</summary>
        internal void Step(float dt)
        {
            velocity.y += Physics2D.gravity.y * gravityScale * dt;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal abstract Rect2 Bounds { get; }
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;

        public Vector2 ClosestPoint(Vector2 position) => Bounds.Clamp(position);

        /// <summary>
        /// The contact filter is ignored, so every other live collider whose box overlaps is
        /// returned, triggers included; Unity applies the filter's settings.
        /// </summary>
        public int OverlapCollider(ContactFilter2D contactFilter, List<Collider2D> results)
        {
            results.Clear();
            results.AddRange(Physics2D.All().Where(c => c != this && c.Bounds.Overlaps(Bounds)));
            return results.Count;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>Position plus offset times lossyScale, size times lossyScale; rotation ignored.</summary>
        internal override Rect2 Bounds
        {
            get
            {
                Vector2 scale = transform.lossyScale;
                Vector2 s = size * scale;
                return new Rect2((Vector2)transform.position + offset * scale, new Vector2(Math.Abs(s.x), Math.Abs(s.y)));
            }
        }
    }

    internal struct Rect2
    {
        public Vector2 min, max;
        public Rect2(Vector2 center, Vector2 size) { min = center - size / 2; max = center + size / 2; }
        public bool Overlaps(Rect2 o) => o.max.x >= min.x && o.min.x <= max.x && o.max.y >= min.y && o.min.y <= max.y;
        public Vector2 Clamp(Vector2 p) => new Vector2(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y));

        /// <summary>Distance along the ray to where it enters the box (0 from inside), or null.</summary>
        public float? Enter(Vector2 origin, Vector2 dir)
        {
            float near = 0, far = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) return null;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }
    }

    public struct ContactFilter2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    /// <summary>Host side: built by the caller for OnCollisionEnter2D, naming the other collider.</summary>
    public class Collision2D
    {
        public Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static IEnumerable<Collider2D> All() =>
            GameObject.scene.ToList().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Live);

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            // The angle is ignored and the box stays axis-aligned; Unity rotates the box by it.
            var box = new Rect2(point, size);
            return All().Where(c => c.Bounds.Overlaps(box)).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            All().Where(c => (c.Bounds.Clamp(point) - point).magnitude <= radius).ToArray();

        /// <summary>Hits along the ray, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            Vector2 dir = direction.normalized;
            return All().Select(c => (c, t: c.Bounds.Enter(origin, dir)))
                .Where(h => h.t != null && h.t <= distance)
                .OrderBy(h => h.t)
                .Select(h => new RaycastHit2D { collider = h.c, point = origin + dir * h.t.Value })
                .ToArray();
        }
    }
}

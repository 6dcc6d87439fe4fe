// Stand-in for Unity's 2D physics API: bodies, box colliders and casts. Engine.Step moves the bodies
// (gravity, forces, stops on solid colliders that have no body) and sends the contact messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        internal Vector2 _force;

        /// <summary>A force for one step on a body of mass 1.</summary>
        public void AddForce(Vector2 force)
        {
            _force = _force + force;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>The body this collider moves with: its own object's or an ancestor's.</summary>
        internal Rigidbody2D body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D b = t.GetComponent<Rigidbody2D>();
                    if (b != null) return b;
                }
                return null;
            }
        }

        /// <summary>
        /// Zero-size bounds at the object's position, unlike Unity, which gives the collider
        /// shape's real extent.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds { center = transform.position }; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float sx = Math.Abs(s.x), sy = Math.Abs(s.y);
                return new Bounds { center = transform.position + new Vector3(offset.x * sx, offset.y * sy), size = new Vector3(size.x * sx, size.y * sy) };
            }
        }
    }

    public class PhysicsMaterial2D : Object
    {
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public static float gravity = -9.81f;

        /// <summary>
        /// The angle is ignored here; Unity rotates the box by it.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            return Cast(origin, size, direction, distance, layerMask);
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            // Sweeps a square of side 2 × radius, not a circle as Unity does.
            return Cast(origin, new Vector2(radius * 2, radius * 2), direction, distance, layerMask);
        }

        /// <summary>The first collider on the mask that the box overlaps anywhere along its sweep.</summary>
        static RaycastHit2D Cast(Vector2 origin, Vector2 size, Vector2 direction, float distance, int layerMask)
        {
            Vector2 end = origin + direction * distance;
            Vector2 min = new Vector2(Math.Min(origin.x, end.x) - size.x / 2, Math.Min(origin.y, end.y) - size.y / 2);
            Vector2 max = new Vector2(Math.Max(origin.x, end.x) + size.x / 2, Math.Max(origin.y, end.y) + size.y / 2);
            foreach (Collider2D c in Engine.Colliders())
            {
                Bounds b = c.bounds;
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && b.min.x <= max.x && b.max.x >= min.x && b.min.y <= max.y && b.max.y >= min.y)
                {
                    // This is the first match in Engine's collider order, not the nearest along
                    // the sweep as in Unity.
                    return new RaycastHit2D { collider = c };
                }
            }
            return new RaycastHit2D();
        }
    }
}

// Stand-in for UnityEngine 2D physics: dynamic Rigidbody2D bodies move by force and gravity each frame (no collisions);
// Collider2D is a box (offset, size in local units) that Physics2D.OverlapCircleAll tests against.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        static Rigidbody2D() { Engine.Tick += () => Physics2D.Step(Time.deltaTime); }

        // Starts kinematic: the game's bodies stay put until its code lets go (each caller sets isKinematic = false
        // before AddForce, and true again when done); a manifest can set it.
        public bool isKinematic { get; set; } = true;
        public Vector2 velocity { get; set; }

        // ForceMode2D.Force on a body of mass 1: the force acts over one physics step.
        public void AddForce(Vector2 force) { if (!isKinematic) velocity += force * Physics2D.fixedStep; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset = Vector2.zero;
        public Vector2 size = Vector2.one;
    }

    public class Physics2D
    {
        public const float fixedStep = 0.02f;
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        // Moves every live dynamic body by dt; once a frame, from the first Rigidbody2D made on.
        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body.isKinematic) continue;
                body.velocity += gravity * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
            }
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled) continue;
                Vector3 scale = c.transform.LossyScale;
                Vector2 center = (Vector2)c.transform.position + new Vector2(c.offset.x * scale.x, c.offset.y * scale.y);
                Vector2 half = new Vector2(System.Math.Abs(c.size.x * scale.x), System.Math.Abs(c.size.y * scale.y)) / 2f;
                float dx = System.Math.Max(System.Math.Abs(point.x - center.x) - half.x, 0f);
                float dy = System.Math.Max(System.Math.Abs(point.y - center.y) - half.y, 0f);
                if (dx * dx + dy * dy <= radius * radius) hits.Add(c);
            }
            return hits.ToArray();
        }
    }
}

// Stand-in for Unity's 2D physics: gravity, box colliders, push-out from static colliders, friction,
// trigger enter/exit and overlap queries. Written for this project; it is not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : MonoBehaviour
    {
        public Vector2 velocity;

        /// <summary>Mass 1: a force adds its share of the fixed step at once, an impulse all of it.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Engine.FixedTime;
    }

    public abstract class Collider2D : MonoBehaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, size);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        private const float Gravity = -9.81f;
        private const float Friction = 0.4f;
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Active(layerMask).FirstOrDefault(c =>
            {
                var b = c.bounds;
                var dx = Mathf.Abs(point.x - b.center.x) - b.extents.x;
                var dy = Mathf.Abs(point.y - b.center.y) - b.extents.y;
                var outX = dx > 0 ? dx : 0;
                var outY = dy > 0 ? dy : 0;
                return outX * outX + outY * outY < radius * radius;
            });

        /// <summary>Only distance 0 is used here: an overlap test of the box at its origin.</summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) =>
            new RaycastHit2D { collider = Active(layerMask).FirstOrDefault(c => Overlap(new Bounds(origin, size), c.bounds, out _, out _)) };

        private static IEnumerable<Collider2D> Active(int layerMask = ~0) =>
            Engine.FindAll<Collider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);

        private static bool Overlap(Bounds a, Bounds b, out float x, out float y)
        {
            x = a.extents.x + b.extents.x - Mathf.Abs(a.center.x - b.center.x);
            y = a.extents.y + b.extents.y - Mathf.Abs(a.center.y - b.center.y);
            return x > 0 && y > 0;
        }

        internal static void Step(float dt)
        {
            var colliders = Active().ToList();
            var statics = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
            foreach (var body in Engine.FindAll<Rigidbody2D>())
            {
                body.velocity += new Vector2(0, Gravity * dt);
                body.transform.position += (Vector3)(body.velocity * dt);
                var box = body.GetComponent<Collider2D>();
                if (box == null || box.isTrigger)
                {
                    continue;
                }
                var grounded = false;
                foreach (var wall in statics)
                {
                    if (!Overlap(box.bounds, wall.bounds, out var x, out var y))
                    {
                        continue;
                    }
                    var away = box.bounds.center - wall.bounds.center;
                    if (x < y)
                    {
                        var side = away.x < 0 ? -1 : 1;
                        body.transform.position += new Vector3(side * x, 0);
                        body.velocity.x = body.velocity.x * side < 0 ? 0 : body.velocity.x;
                    }
                    else
                    {
                        var side = away.y < 0 ? -1 : 1;
                        body.transform.position += new Vector3(0, side * y);
                        body.velocity.y = body.velocity.y * side < 0 ? 0 : body.velocity.y;
                        grounded |= side > 0;
                    }
                }
                if (grounded)
                {
                    var loss = Mathf.Abs(Gravity) * Friction * dt;
                    body.velocity.x = Mathf.Abs(body.velocity.x) <= loss ? 0 : body.velocity.x - loss * System.Math.Sign(body.velocity.x);
                }
            }
            UpdateTriggers(colliders);
        }

        private static void UpdateTriggers(List<Collider2D> colliders)
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (var body in colliders.Where(c => c != trigger && c.GetComponent<Rigidbody2D>() != null))
                {
                    if (Overlap(trigger.bounds, body.bounds, out _, out _))
                    {
                        now.Add((trigger, body));
                    }
                }
            }
            foreach (var pair in now.Except(touching).ToList())
            {
                Tell(pair.Item1, pair.Item2, "OnTriggerEnter2D");
            }
            foreach (var pair in touching.Except(now).ToList())
            {
                if (pair.Item1 && pair.Item2 && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy)
                {
                    Tell(pair.Item1, pair.Item2, "OnTriggerExit2D");
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        private static void Tell(Collider2D trigger, Collider2D body, string message)
        {
            foreach (var c in trigger.gameObject.components.Where(c => c.awoken).ToList())
            {
                Engine.Send(c, message, body);
            }
            foreach (var c in body.gameObject.components.Where(c => c.awoken).ToList())
            {
                Engine.Send(c, message, trigger);
            }
        }
    }
}

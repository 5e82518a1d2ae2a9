// Stand-in for Unity's 2D physics (UnityEngine.Rigidbody2D, BoxCollider2D, Physics2D): boxes only,
// no rotation or scale. A body moves by its velocity and falls by gravity, stops on top of the
// solid boxes it comes down onto, and sends OnTriggerEnter2D when it starts to overlap a trigger.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal float left { get { return transform.position.x - size.x / 2; } }
        internal float right { get { return transform.position.x + size.x / 2; } }
        internal float bottom { get { return transform.position.y - size.y / 2; } }
        internal float top { get { return transform.position.y + size.y / 2; } }

        internal bool Overlaps(BoxCollider2D other)
        {
            return left < other.right && other.left < right && bottom < other.top && other.bottom < top;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        internal List<Collider2D> touching = new List<Collider2D>();

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        static IEnumerable<BoxCollider2D> Colliders()
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>()).ToList();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (var c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var dx = point.x - Clamp(point.x, c.left, c.right);
                var dy = point.y - Clamp(point.y, c.bottom, c.top);
                if (dx * dx + dy * dy <= radius * radius) return c;
            }
            return null;
        }

        static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }

        internal static void Simulate(float deltaTime)
        {
            var colliders = Colliders();
            foreach (var body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                var box = body.GetComponent<BoxCollider2D>();
                var oldBottom = box == null ? 0 : box.bottom;
                body.velocity.y += gravity.y * body.gravityScale * deltaTime;
                body.position = new Vector2(body.position.x + body.velocity.x * deltaTime, body.position.y + body.velocity.y * deltaTime);
                if (box == null || box.isTrigger) continue;
                foreach (var solid in colliders.Where(c => !c.isTrigger && c != box && c.gameObject.activeInHierarchy))
                {
                    // Only a body coming down onto a solid's top is stopped; it passes through
                    // sides and undersides, whereas Unity's 2D physics resolves contacts on every
                    // side.
                    if (body.velocity.y <= 0 && box.left < solid.right && solid.left < box.right && oldBottom >= solid.top - 0.01f && box.bottom < solid.top)
                    {
                        body.position = new Vector2(body.position.x, solid.top + box.size.y / 2);
                        body.velocity.y = 0;
                    }
                }
                foreach (var trigger in colliders.Where(c => c.isTrigger))
                {
                    var overlapping = trigger.gameObject.activeInHierarchy && box.Overlaps(trigger);
                    if (overlapping && !body.touching.Contains(trigger))
                    {
                        body.touching.Add(trigger);
                        // OnTriggerEnter2D goes only to the moving body's behaviours, and no stay
                        // or exit message follows, whereas Unity also notifies the trigger's own
                        // object.
                        foreach (var b in body.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, "OnTriggerEnter2D", trigger);
                    }
                    else if (!overlapping) body.touching.Remove(trigger);
                }
            }
        }
    }
}

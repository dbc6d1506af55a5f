// Stand-in for Unity's 2D physics, plain: a Rigidbody2D moves by its velocity (with linear drag), every
// collider is taken as a circle of radius times its object's scale, and overlapping colliders send
// OnTriggerEnter2D and OnTriggerStay2D (when either is a trigger) or OnCollisionEnter2D to the scripts of
// both objects. Bodies are not pushed apart.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float drag;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.deltaTime;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
        internal float reach => radius * System.Math.Max(System.Math.Abs(transform.localScale.x), System.Math.Abs(transform.localScale.y));
    }

    public class CircleCollider2D : Collider2D { }

    public class EdgeCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        static (int, int) Pair(Collider2D a, Collider2D b) => a.id < b.id ? (a.id, b.id) : (b.id, a.id);

        /// <summary>The pair gives no contacts at all, trigger ones included.</summary>
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) => ignored.Add(Pair(collider1, collider2));

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        internal static void Simulate()
        {
            foreach (Rigidbody2D body in Engine.Active<Rigidbody2D>())
            {
                body.velocity = body.velocity * (1 / (1 + body.drag * Time.deltaTime));
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }

            // Every active collider is tested, with or without a Rigidbody2D, whereas Unity
            // reports no contact between two colliders when neither has a body.
            Collider2D[] colliders = Engine.Active<Collider2D>().ToArray();
            Vector3[] centres = colliders.Select(c => c.transform.position).ToArray();
            float[] reaches = colliders.Select(c => c.reach).ToArray();
            HashSet<(int, int)> now = new HashSet<(int, int)>();
            List<(Collider2D, Collider2D, string)> contacts = new List<(Collider2D, Collider2D, string)>();
            // Sweeps along x: each collider meets only those whose reach starts before its own ends.
            int[] order = Enumerable.Range(0, colliders.Length).OrderBy(i => centres[i].x - reaches[i]).ToArray();
            for (int first = 0; first < order.Length; first++)
            {
                int i = order[first];
                for (int second = first + 1; second < order.Length && centres[order[second]].x - reaches[order[second]] < centres[i].x + reaches[i]; second++)
                {
                    int j = order[second];
                    float dx = centres[i].x - centres[j].x, dy = centres[i].y - centres[j].y, reach = reaches[i] + reaches[j];
                    Collider2D a = colliders[i], b = colliders[j];
                    if (dx * dx + dy * dy >= reach * reach || a.gameObject == b.gameObject) { continue; }
                    (int, int) pair = Pair(a, b);
                    if (ignored.Contains(pair)) { continue; }
                    now.Add(pair);
                    bool before = touching.Contains(pair);
                    // Triggers get only enter and stay here, and solid pairs only enter; Unity
                    // also sends OnTriggerExit2D, OnCollisionStay2D and OnCollisionExit2D.
                    if (a.isTrigger || b.isTrigger) { contacts.Add((a, b, before ? "OnTriggerStay2D" : "OnTriggerEnter2D")); }
                    else if (!before) { contacts.Add((a, b, "OnCollisionEnter2D")); }
                }
            }
            touching = now;

            foreach ((Collider2D a, Collider2D b, string message) in contacts)
            {
                bool trigger = message != "OnCollisionEnter2D";
                Engine.Send(a.gameObject, message, trigger ? b : new Collision2D(b.gameObject));
                Engine.Send(b.gameObject, message, trigger ? a : new Collision2D(a.gameObject));
            }
        }
    }
}

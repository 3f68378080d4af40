// Stand-in for Unity's 2D physics: bodies moved by forces, circle colliders that send their messages
// on overlap (no collision response), and ray casts. Written from the game's callers and ../shared/HOST.md; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Moves each simulated body by its stored force and drag, then checks every pair of in-world
    /// circle colliders by centre distance and sends enter or stay messages to both sides'
    /// MonoBehaviours; ray casts test the same circles.
    /// </summary>
    public class Rigidbody2D : Component
    {
        internal Vector2 force;

        public Vector2 velocity;
        public bool simulated = true;
        public float mass = 1f;
        public float drag;

        // Degrees about z: the body's transform turns with it.
        public float rotation { get => transform.rotation.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }

        // A body left out of the simulation takes no force.
        public void AddForce(Vector2 force)
        {
            if (simulated) this.force += force;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal bool InWorld => enabled && gameObject.activeInHierarchy && (GetComponent<Rigidbody2D>()?.simulated ?? true);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        // The other object.
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class LayerMask
    {
        private static readonly List<string> layers = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            // A name not yet known is added here as a new layer, where Unity returns -1.
            if (!layers.Contains(layerName)) layers.Add(layerName);
            return layers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    public static class Physics2D
    {
        private static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

        private static List<CircleCollider2D> Colliders() =>
            Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.InWorld).ToList();

        // The nearest collider the ray meets within its distance and layer mask (where it starts inside one, there).
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -1)
        {
            Vector2 d = direction * (1 / direction.magnitude);
            var nearest = new RaycastHit2D();
            float best = float.MaxValue;
            foreach (CircleCollider2D c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector2 m = origin - (Vector2)c.transform.position;
                float b = Vector2.Dot(m, d), outside = Vector2.Dot(m, m) - c.radius * c.radius, disc = b * b - outside;
                if ((outside > 0 && b > 0) || disc < 0) continue;
                float t = Math.Max(0, -b - MathF.Sqrt(disc));
                if (t > distance || t >= best) continue;
                best = t;
                nearest = new RaycastHit2D { collider = c, point = origin + d * t };
            }
            return nearest;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>().Where(b => b.simulated))
            {
                body.velocity = (body.velocity + body.force * (dt / body.mass)) * (1 / (1 + dt * body.drag));
                body.force = Vector2.zero;
                body.transform.position += (Vector3)(body.velocity * dt);
            }

            List<CircleCollider2D> colliders = Colliders();
            var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (!a.InWorld || !b.InWorld || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)) continue;
                    if (((Vector2)(a.transform.position - b.transform.position)).magnitude > a.radius + b.radius) continue;
                    now.Add((a, b));
                    bool entered = !touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        // Trigger pairs still in contact get no message here, and no pair gets an
                        // exit message, unlike Unity, which sends OnTriggerStay2D and the Exit
                        // messages.
                        if (!entered) continue;
                        Send(a, "OnTriggerEnter2D", b);
                        Send(b, "OnTriggerEnter2D", a);
                        continue;
                    }
                    string message = entered ? "OnCollisionEnter2D" : "OnCollisionStay2D";
                    Send(a, message, new Collision2D { gameObject = b.gameObject });
                    Send(b, message, new Collision2D { gameObject = a.gameObject });
                }
            }
            touching = now;
        }

        private static void Send(Collider2D to, string message, object argument)
        {
            foreach (MonoBehaviour mb in to.GetComponents<MonoBehaviour>()) mb.Call(message, argument);
        }
    }
}

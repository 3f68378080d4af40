// Stand-in for Unity's 2D physics.
// Written from the game's callers and ../shared/HOST.md; not Unity's code.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
        public float mass = 1f;
        public float drag;

        public float rotation { get; set; }

        public void AddForce(Vector2 force)
        {
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class LayerMask
    {
        public static int GetMask(params string[] layerNames) => 0;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -1) => default;

        internal static void Step(float dt)
        {
        }
    }
}

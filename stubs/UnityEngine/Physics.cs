// Stand-in for the Unity engine: box colliders, trigger enters, box overlap queries and rigidbodies.
// Colliders are axis-aligned boxes; rotations are not applied.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(scale, center), Vector3.Scale(scale, size));
            }
        }
    }

    public enum ForceMode
    {
        VelocityChange = 2
    }

    // The body moves by its velocity, slowed by its drag; no gravity.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;

        // Only VelocityChange is here: the force adds to the velocity at once.
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static List<Collider> Colliders() => Object.FindObjectsOfType<Collider>().ToList();

        // Moves the bodies, then sends OnTriggerEnter to both objects of each pair that starts to
        // overlap with a trigger among them.
        internal static void Step()
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                rb.velocity *= System.Math.Max(0f, 1f - rb.drag * Time.deltaTime);
                rb.transform.position += rb.velocity * Time.deltaTime;
            }
            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider t in all.Where(c => c.isTrigger))
            {
                foreach (Collider c in all)
                {
                    if (c != t && !now.Contains((c, t)) && t.bounds.Intersects(c.bounds))
                    {
                        now.Add((t, c));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                {
                    Enter(a, b);
                    Enter(b, a);
                }
            }
            touching = now;
        }

        private static void Enter(Collider self, Collider other)
        {
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.enabledNow && !other.destroyed)
                {
                    PlayerLoop.Send(b, "OnTriggerEnter", other);
                }
            }
        }

        // Fills results with the colliders on the masked layers that touch the box.
        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int mask)
        {
            var box = new Bounds(center, halfExtents * 2f);
            int n = 0;
            foreach (Collider c in Colliders())
            {
                if (n < results.Length && (mask & (1 << c.gameObject.layer)) != 0 && box.Intersects(c.bounds))
                {
                    results[n++] = c;
                }
            }
            return n;
        }
    }
}

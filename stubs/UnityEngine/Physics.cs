// Stands in for the game engine's physics (not the engine's code): spheres and axis-aligned boxes,
// contact messages after each fixed step, and rays. Nothing integrates a Rigidbody's velocity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// An axis-aligned box centred on its transform.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collision
    {
        public Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Sends OnCollisionEnter to both sides of each pair that touches now and did not at the step
        /// before, where at least one side has a Rigidbody.
        /// </summary>
        internal static void Step()
        {
            var colliders = Engine.Live().OfType<Collider>().ToList();
            var touching = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.rigidbody != null || b.rigidbody != null) && Overlap(a, b)) touching.Add((a, b));
                }
            foreach (var (a, b) in touching.Where(pair => !_touching.Contains(pair)))
            {
                Send(a, b);
                Send(b, a);
            }
            _touching = new HashSet<(Collider, Collider)>(touching);
        }

        /// <summary>
        /// The nearest collider along the ray.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            // A ray that starts inside a sphere hits where it leaves it, and one inside a box hits
            // at distance 0. Unity's Raycast does not detect a collider that holds the origin.
            hitInfo = default;
            float nearest = float.PositiveInfinity;
            foreach (var collider in Engine.Live().OfType<Collider>())
            {
                float distance = collider is SphereCollider sphere ? Along(ray, sphere) : Along(ray, (BoxCollider)collider);
                if (distance < nearest) nearest = distance;
            }
            hitInfo.point = ray.origin + ray.direction * nearest;
            return nearest < float.PositiveInfinity;
        }

        static void Send(Collider to, Collider other)
        {
            var collision = new Collision(other);
            foreach (var component in to.gameObject.components.ToList())
                Engine.Call(component, "OnCollisionEnter", collision);
        }

        static bool Overlap(Collider a, Collider b)
        {
            // Two boxes never touch in this stub, unlike Unity, which collides box colliders with
            // each other.
            if (a is BoxCollider) (a, b) = (b, a);
            if (!(a is SphereCollider sphere)) return false;
            var centre = sphere.transform.position;
            if (b is SphereCollider other)
                return Vector3.Distance(centre, other.transform.position) < sphere.radius + other.radius;
            var box = (BoxCollider)b;
            var low = box.transform.position - box.size * 0.5f;
            var high = box.transform.position + box.size * 0.5f;
            var closest = new Vector3(Clamp(centre.x, low.x, high.x), Clamp(centre.y, low.y, high.y), Clamp(centre.z, low.z, high.z));
            return Vector3.Distance(centre, closest) < sphere.radius;
        }

        static float Clamp(float value, float low, float high) => value < low ? low : value > high ? high : value;

        static float Along(Ray ray, SphereCollider sphere)
        {
            var fromCentre = ray.origin - sphere.transform.position;
            float b = Vector3.Dot(fromCentre, ray.direction);
            float discriminant = b * b - fromCentre.magnitude * fromCentre.magnitude + sphere.radius * sphere.radius;
            if (discriminant < 0) return float.PositiveInfinity;
            float t = -b - Mathf.Sqrt(discriminant);
            if (t < 0) t = -b + Mathf.Sqrt(discriminant);
            return t < 0 ? float.PositiveInfinity : t;
        }

        /// <summary>
        /// Where the ray enters the box, by the slabs between each pair of opposite faces.
        /// </summary>
        static float Along(Ray ray, BoxCollider box)
        {
            float near = 0, far = float.PositiveInfinity;
            var low = box.transform.position - box.size * 0.5f;
            var high = box.transform.position + box.size * 0.5f;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lows = { low.x, low.y, low.z }, highs = { high.x, high.y, high.z };
            for (int axis = 0; axis < 3; axis++)
            {
                if (direction[axis] == 0)
                {
                    if (origin[axis] < lows[axis] || origin[axis] > highs[axis]) return float.PositiveInfinity;
                    continue;
                }
                float t1 = (lows[axis] - origin[axis]) / direction[axis];
                float t2 = (highs[axis] - origin[axis]) / direction[axis];
                near = System.MathF.Max(near, System.MathF.Min(t1, t2));
                far = System.MathF.Min(far, System.MathF.Max(t1, t2));
            }
            return near <= far ? near : float.PositiveInfinity;
        }
    }
}

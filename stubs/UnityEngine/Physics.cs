// Stand-in for Unity's physics: colliders as world-axis boxes, raycasts, overlap tests, collision messages and plain rigidbodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse, Acceleration, VelocityChange }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual Vector3 HalfExtents { get { return Vector3.zero; } }
        internal Vector3 Min { get { return transform.position - HalfExtents; } }
        internal Vector3 Max { get { return transform.position + HalfExtents; } }
        internal bool Live { get { return enabled && !removed && gameObject.activeInHierarchy; } }
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The box ignores the transform's rotation and scale, unlike Unity's box collider, which
        /// turns and scales with its object.
        /// </summary>
        internal override Vector3 HalfExtents { get { return size / 2; } }
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// A sphere is tested as a cube with sides of 2 × radius, unlike Unity, where a sphere
        /// collider has a round surface.
        /// </summary>
        internal override Vector3 HalfExtents { get { return Vector3.one * radius; } }
    }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        internal override Vector3 HalfExtents { get { return new Vector3(radius, Math.Max(height / 2, radius), radius); } }
    }

    public class Rigidbody : Component
    {
        public float mass = 1, drag;
        public bool useGravity = true;
        public Vector3 velocity;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.deltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
                default: velocity += force; break;
            }
        }
        /// <summary>Torque turns nothing here.</summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public class Collision
    {
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Live() { return Engine.objects.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live).ToList(); }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            foreach (var c in Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 min = c.Min, max = c.Max;
                if (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y && origin.z > min.z && origin.z < max.z) continue;
                float tmin = 0, tmax = float.PositiveInfinity;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, v = i == 0 ? d.x : i == 1 ? d.y : d.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
                    miss = tmin > tmax;
                }
                if (!miss && tmin <= best) { best = tmin; hitInfo = new RaycastHit { collider = c, distance = tmin, point = origin + d * tmin }; }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Live().Where(c =>
            {
                Vector3 min = c.Min, max = c.Max;
                var p = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                return Vector3.Distance(p, position) <= radius;
            }).ToArray();
        }

        internal static void Step(float dt)
        {
            var colliders = Live();
            foreach (var body in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList())
            {
                if (body.useGravity) body.velocity += new Vector3(0, -9.81f, 0) * dt;
                body.velocity = body.velocity * (1 / (1 + body.drag * dt));
                body.transform.position += body.velocity * dt;
                var own = body.GetComponents<Collider>().FirstOrDefault(c => c.Live);
                // A body is pushed out only through the top of colliders that have no Rigidbody,
                // and only when gravity is on; Unity resolves contacts in every direction and
                // between rigidbodies too.
                if (own == null || !body.useGravity) continue;
                foreach (var ground in colliders.Where(c => c.GetComponent<Rigidbody>() == null && c.gameObject != body.gameObject))
                {
                    Vector3 min = own.Min, max = own.Max, gmin = ground.Min, gmax = ground.Max;
                    bool above = min.x < gmax.x && gmin.x < max.x && min.z < gmax.z && gmin.z < max.z;
                    if (above && min.y < gmax.y && body.transform.position.y > gmax.y)
                    {
                        body.transform.position += new Vector3(0, gmax.y - min.y, 0);
                        if (body.velocity.y < 0) body.velocity.y = 0;
                    }
                }
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    // Only OnCollisionEnter is sent; Unity also sends OnCollisionStay and
                    // OnCollisionExit.
                    foreach (var m in a.GetComponents<MonoBehaviour>()) if (a.Live) Engine.Send(m, "OnCollisionEnter", new Collision { collider = b });
                    foreach (var m in b.GetComponents<MonoBehaviour>()) if (b.Live) Engine.Send(m, "OnCollisionEnter", new Collision { collider = a });
                }
            contacts.Clear();
            contacts.UnionWith(now);
        }
    }
}

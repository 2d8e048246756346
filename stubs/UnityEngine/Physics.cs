// Stand-in for the Unity engine's physics (not the engine's): it only moves bodies, reports the
// touches of collider boxes and casts rays against them; no gravity, no bounce.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = FreezePositionX | FreezePositionY | FreezePositionZ,
        FreezeAll = FreezePosition | FreezeRotationX | FreezeRotationY | FreezeRotationZ
    }

    /// <summary>
    /// A body of mass 1.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float maxAngularVelocity = 7;
        public RigidbodyConstraints constraints;
        Vector3 force, impulse, torque, twist;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode is ForceMode.Force or ForceMode.Acceleration) this.force += force;
            else impulse += force;
        }

        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            AddForce(new Vector3(x, y, z), mode);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            torque = transform.rotation * torque;
            if (mode is ForceMode.Force or ForceMode.Acceleration) this.torque += torque;
            else twist += torque;
        }

        internal void Step(float dt)
        {
            velocity += force * dt + impulse;
            angularVelocity += torque * dt + twist;
            force = impulse = torque = twist = default;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            if (constraints.HasFlag(RigidbodyConstraints.FreezePositionX)) velocity.x = 0;
            if (constraints.HasFlag(RigidbodyConstraints.FreezePositionY)) velocity.y = 0;
            if (constraints.HasFlag(RigidbodyConstraints.FreezePositionZ)) velocity.z = 0;
            transform.position += velocity * dt;
            // The FreezeRotation flags are never read, so a body still turns about a frozen axis,
            // unlike Unity, which holds its rotation there.
            var turn = angularVelocity.magnitude * dt * 180 / MathF.PI;
            if (turn > 0) transform.rotation = Quaternion.AngleAxis(turn, angularVelocity) * transform.rotation;
        }
    }

    /// <summary>
    /// The box of the object's world scale around its world position, rotation left out.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;

        internal (Vector3 min, Vector3 max) Box()
        {
            var s = transform.lossyScale;
            var half = new Vector3(MathF.Abs(s.x), MathF.Abs(s.y), MathF.Abs(s.z)) * 0.5f;
            return (transform.position - half, transform.position + half);
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new();

        internal static void Step()
        {
            foreach (var body in Engine.Live<Rigidbody>()) body.Step(Time.deltaTime);
            var colliders = Engine.Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.Message("OnTriggerEnter", b);
                        b.gameObject.Message("OnTriggerEnter", a);
                    }
                    else
                    {
                        a.gameObject.Message("OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        b.gameObject.Message("OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            }
            // Pairs that stop touching get no OnTriggerExit or OnCollisionExit, and pairs that
            // keep touching get no Stay messages, unlike Unity, which sends both.
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            var (p, q) = (a.Box(), b.Box());
            return p.min.x < q.max.x && q.min.x < p.max.x && p.min.y < q.max.y && q.min.y < p.max.y
                && p.min.z < q.max.z && q.min.z < p.max.z;
        }

        /// <summary>
        /// The nearest collider box that the ray enters within maxDistance; a box around the origin
        /// is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var d = direction.normalized;
            float nearest = maxDistance;
            foreach (var c in Engine.Live<Collider>())
            {
                var (min, max) = c.Box();
                float enter = 0, leave = nearest;
                bool inside = true;
                foreach (var (o, dk, lo, hi) in new[] { (origin.x, d.x, min.x, max.x), (origin.y, d.y, min.y, max.y), (origin.z, d.z, min.z, max.z) })
                {
                    inside &= o > lo && o < hi;
                    if (MathF.Abs(dk) < 1e-9f)
                    {
                        if (o < lo || o > hi) leave = -1;
                        continue;
                    }
                    var (t1, t2) = ((lo - o) / dk, (hi - o) / dk);
                    enter = MathF.Max(enter, MathF.Min(t1, t2));
                    leave = MathF.Min(leave, MathF.Max(t1, t2));
                }
                if (inside || enter > leave) continue;
                nearest = enter;
                hitInfo.transform = c.transform;
            }
            return hitInfo.transform != null;
        }
    }
}

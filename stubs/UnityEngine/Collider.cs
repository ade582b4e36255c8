// Stand-in for the Unity engine's 3D and 2D colliders and Rigidbody2D: keep their shape and settings; a 2D collider tells whether a world point lies in its shape (scaled, not turned); there is no physics.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
    }

    public class Collider2D : Behaviour
    {
        public bool OverlapPoint(Vector2 point)
        {
            return Holds(point - (Vector2)transform.position, transform.lossyScale);
        }

        internal virtual bool Holds(Vector2 local, Vector3 scale)
        {
            return false;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 center { get; set; }
        public Vector2 offset { get; set; }
        public Vector2 size { get; set; } = Vector2.one;

        internal override bool Holds(Vector2 local, Vector3 scale)
        {
            return Mathf.Abs(local.x - offset.x * scale.x) <= Mathf.Abs(size.x * scale.x) * 0.5f && Mathf.Abs(local.y - offset.y * scale.y) <= Mathf.Abs(size.y * scale.y) * 0.5f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public Vector2 offset { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override bool Holds(Vector2 local, Vector3 scale)
        {
            Vector2 d = local - new Vector2(offset.x * scale.x, offset.y * scale.y);
            return d.magnitude <= radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }

        public void AddTorque(float torque)
        {
            // The velocity changes at once by torque over mass here, whereas Unity applies the
            // torque during the next physics step, scaled by the time step and divided by the
            // body's inertia rather than its mass.
            angularVelocity += torque / mass;
        }
    }
}

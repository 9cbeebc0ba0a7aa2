// Stand-in for UnityEngine's 2D physics components: properties are kept, nothing is simulated.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2,
    }

    public enum RigidbodySleepMode2D
    {
        NeverSleep = 0,
        StartAwake = 1,
        StartAsleep = 2,
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }

    public static partial class Physics2D
    {
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which stops contacts between the two layers.
        /// </summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
        }
    }

    public partial class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType { get; set; }
        public bool freezeRotation { get; set; }
        public float gravityScale { get; set; } = 1f;
        public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
        public float drag { get; set; }
        public float angularDrag { get; set; }
        public bool useAutoMass { get; set; }
        public float mass { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public Vector2 centerOfMass { get; set; }

        /// <summary>
        /// Empty in this stub: Unity applies the force to the body, while here velocity changes
        /// only when set.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
        }
    }

    public partial class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
    }

    public partial class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public partial class PolygonCollider2D : Collider2D
    {
        public void SetPath(int index, Vector2[] points)
        {
        }
    }

    public partial class Collision2D
    {
    }
}

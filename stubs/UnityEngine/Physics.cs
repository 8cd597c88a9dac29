// Stand-in for the Unity engine's physics (UnityEngine): bodies, colliders and joints that hold their values,
// forces that change velocities, and Physics2D's ignore rules. Motion is not simulated: the host reports
// contacts through Engine.Contact, which honours these rules.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1;
        public float gravityScale { get; set; } = 1;
        public bool isKinematic { get; set; }
        public bool fixedAngle { get; set; }
        public Vector2 centerOfMass { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }

        // A force acts for one physics step: it changes the velocity by force / mass * step.
        public void AddForce(Vector2 force) { if (!isKinematic) velocity = velocity + force * (Time.fixedDeltaTime / mass); }
        /// <summary>
        /// The position argument is ignored, so an off-centre force adds no spin here, unlike
        /// Unity, which also applies torque when the point is away from the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position) { AddForce(force); }
        public void AddTorque(float torque) { if (!isKinematic && !fixedAngle) angularVelocity += torque * Time.fixedDeltaTime / mass; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class PhysicsMaterial2D : Object { }

    public struct JointAngleLimits2D
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
    }
    public class AnchoredJoint2D : Joint2D { }
    public class HingeJoint2D : AnchoredJoint2D
    {
        public JointAngleLimits2D limits { get; set; }
    }
    public class SpringJoint2D : AnchoredJoint2D { }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other, Vector2 point)
        {
            collider = other;
            // Only one contact point is ever given, unlike Unity, whose contacts array can hold
            // several points for one collision.
            contacts = new[] { new ContactPoint2D { point = point } };
        }
        public Collider2D collider { get; }
        public ContactPoint2D[] contacts { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        static readonly bool[,] ignoredLayers = new bool[32, 32];
        static readonly HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)>();
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        internal static void Reset()
        {
            System.Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
            ignoredPairs.Clear();
            gravity = new Vector2(0, -9.81f);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31) { Debug.LogWarning("Layer numbers must be between 0 and 31"); return; }
            ignoredLayers[layer1, layer2] = ignore;
            ignoredLayers[layer2, layer1] = ignore;
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) { ignoredPairs.Add((collider1, collider2)); ignoredPairs.Add((collider2, collider1)); }
            else { ignoredPairs.Remove((collider1, collider2)); ignoredPairs.Remove((collider2, collider1)); }
        }

        internal static bool Ignores(Collider2D a, Collider2D b)
        {
            return ignoredLayers[a.gameObject.layer, b.gameObject.layer] || ignoredPairs.Contains((a, b));
        }
    }

    // The 3D physics that a few scripts still touch.
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool freezeRotation { get; set; }
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    /// <summary>
    /// This struct has no members, unlike Unity's RaycastHit, which carries the hit point, normal,
    /// distance and collider.
    /// </summary>
    public struct RaycastHit { }
}

// A stand-in of the Unity engine's physics (Collider, BoxCollider, SphereCollider, Rigidbody, Physics, RaycastHit), keeping state only: no geometry is modelled, rays find nothing and forces move nothing.
namespace UnityEngine
{
    /// <summary>A collider: on or off, trigger or not. Contacts come from the host, not from geometry.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    /// <summary>A rigid body: its settings are kept, forces are accepted and move nothing.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force) { }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f) { }

        public void AddTorque(Vector3 torque) { }

        public void AddTorque(float x, float y, float z) { }
    }

    /// <summary>What a ray hit; the stand-in's rays never hit anything.</summary>
    public struct RaycastHit
    {
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => false;

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => new RaycastHit[0];
    }
}

/// <summary>
/// Chooses which rigidbody velocities are sent when the object is serialized.
/// </summary>
public enum OnSerializeRigidBody
{
    OnlyVelocity = 0,
    OnlyAngularVelocity = 1,
    All = 2,
}

// Stand-in for UnityEngine joints (Joint, HingeJoint, SpringJoint, FixedJoint, CharacterJoint, ConfigurableJoint) and their settings: values held as set.
namespace UnityEngine
{
    public enum ConfigurableJointMotion { Locked = 0, Limited = 1, Free = 2 }

    public struct JointMotor
    {
        public float targetVelocity { get; set; }
        public float force { get; set; }
    }

    public struct JointLimits
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 anchor { get; set; }
        public Vector3 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
        /// <summary>
        /// The joint never breaks in this stub, however large the force; in Unity a force above
        /// breakForce breaks the joint and removes it.
        /// </summary>
        public float breakForce { get; set; } = float.PositiveInfinity;
        public bool enableCollision { get; set; }
    }

    public class HingeJoint : Joint
    {
        public JointMotor motor { get; set; }
        public JointLimits limits { get; set; }
        internal Vector3 axis = Vector3.right;
        // Nothing is simulated, so the hinge stays where it started.
        public float angle { get { return 0f; } }
        // Degrees a second about the hinge axis, from the body's angular velocity.
        public float velocity
        {
            get
            {
                var rb = GetComponent<Rigidbody>();
                return rb == null ? 0f : Vector3.Dot(rb.angularVelocity, transform.TransformDirection(axis)) * Mathf.Rad2Deg;
            }
        }
    }

    public class SpringJoint : Joint
    {
        public float spring { get; set; } = 10f;
        public float minDistance { get; set; }
        public float maxDistance { get; set; }
    }

    public class FixedJoint : Joint { }

    public class CharacterJoint : Joint { }

    public class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion { get; set; }
        public ConfigurableJointMotion yMotion { get; set; }
        public ConfigurableJointMotion zMotion { get; set; }
        public ConfigurableJointMotion angularXMotion { get; set; }
        public ConfigurableJointMotion angularYMotion { get; set; }
        public ConfigurableJointMotion angularZMotion { get; set; }
    }
}
